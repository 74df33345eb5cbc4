/*
 * Data holder for a sent communication record, tying lead, account, activity and communication ids
 * to the sent body, timestamp, rep and attachment count; it holds no logic.
 */
using System;

namespace PELVELIN.BLL.Communication
{
	public class CommunicationSent
	{ 
		public long Id
		{
			get;
			set;
		}

		public string Name
		{
			get;
			set;
		}

		public Int64 LeadId
		{
			get;
			set;
		}

		public int AccountId
		{
			get;
			set;
		}

		public Int64 ActivityId
		{
			get;
			set;
		}

		public int CommunicationId
		{
			get;
			set;
		}

		public int CommunicationTypeId
		{
			get;
			set;
		}

		public string Body
		{
			get;
			set;
		}

		public DateTime TimeStamp
		{
			get;
			set;
		}

		public int RepId
		{
			get;
			set;
		}

		public string RepName
		{
			get;
			set;
		}

		public int NumberOfAttachments
		{
			get;
			set;
		}
		}
	}
