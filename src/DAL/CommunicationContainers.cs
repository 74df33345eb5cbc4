/*
 * Plain data holders for communication records, with no behaviour beyond auto-properties.
 * CommunicationProvider's reader-mapping methods fill EmailEventContainer and
 * AppointmentCheckEventContainer from result-set columns, and its PersistSent methods take a
 * CommunicationSentContainer as input.
 */
namespace PELVELIN.DAL
{
	using System;


	/// <summary>
	/// One sent email, text or voice record, passed to the PersistSentEmail, PersistSentText and
	/// PersistSentVoice methods.
	/// </summary>
	public class CommunicationSentContainer
	{
		public long Id { get; set; }
		public string Name { get; set; }
		public long LeadId { get; set; }
		public int CampaignId { get; set; }
		public int AccountId { get; set; }
		public int CommunicationId { get; set; }
		public int CommunicationTypeId { get; set; }
		public string Subject { get; set; }
		public string Body { get; set; }
		public DateTime TimeStamp { get; set; }
		public int RepId { get; set; }
		public string RepName { get; set; }
		public string From { get; set; }
		public string To { get; set; }
		public string CC { get; set; }
		public string BCC { get; set; }
		public string Attachments { get; set; }
		public int NumberOfAttachments { get; set; }
	}

	/// <summary>
	/// One tracked email event. When it is read from a row, CampaignItemId comes from the
	/// CampaignMessageId column and EventTypeId from the TypeId column.
	/// </summary>
	public class EmailEventContainer
	{
		public long EventId { get; set; }
		public int AccountId { get; set; }
		public long LeadId { get; set; }
		public int CampaignId { get; set; }
		public int CampaignItemId { get; set; }
		public long EmailId { get; set; }
		public int EventTypeId { get; set; }
		public string SendGridId { get; set; }
		public string EmailAddress { get; set; }
		public string Reason { get; set; }
		public string UserAgent { get; set; }
		public string Ip { get; set; }
		public string Type { get; set; }
		public string Url { get; set; }
		public int Status { get; set; }
		public DateTime TimeStamp { get; set; }
		/// <summary>
		/// Null for an event whose row has no processed time yet.
		/// </summary>
		public DateTime? ProcessedTimeStamp { get; set; }
	}

	/// <summary>
	/// Status is filled from the StatusId column, while the email event reads a column named
	/// Status.
	/// </summary>
	public class AppointmentCheckEventContainer
	{
		public long EventId { get; set; }
		public int AccountId { get; set; }
		public int UserId { get; set; }
		public long LeadId { get; set; }
		public long AppointmentId { get; set; }
		public int EventTypeId { get; set; }
		public int Status { get; set; }
		public DateTime TimeStamp { get; set; }
		public DateTime? ProcessedTimeStamp { get; set; }
	}
}
