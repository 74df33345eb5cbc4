/*
 * Defines the shapes for campaign flow-chart items. CampaignFlowChartContainer holds one item with
 * its canvas position and size, message and sender settings, timing and branch details.
 * CampaignFlowChartJsonContainer mirrors it with camelCase names for JSON.
 * CampaignElementPersistResult reports the outcome of persisting elements: the ids involved, a
 * failure flag with its messages, and whether any elements were updated.
 */
using System.Collections.Generic;

namespace PELVELIN.DAL
{
	public class CampaignFlowChartContainer
	{
		public int ItemId { get; set; }

		public int CampaignId { get; set; }

		public string CampaignName { get; set; }

		public int AccountId { get; set; }

		public int StatusId { get; set; }

		public int TypeId { get; set; }

		public string TypeName { get; set; }

		public int MessageId { get; set; }

		public string Description { get; set; }

		public string Message { get; set; }

		public double Left { get; set; }

		public double Top { get; set; }

		public int Width { get; set; }

		public int Height { get; set; }

		public int SignatureId { get; set; }

		public bool UseAssignedRep { get; set; }

		public string FromType { get; set; }

		public string FromEmail { get; set; }

		public string FromPhone { get; set; }

		public string SubjectLine { get; set; }

		/// <summary>
		/// When is a count whose unit comes from WhenMetric. WhenDate is nullable, so an item can
		/// carry no fixed date at all.
		/// </summary>
		public int When { get; set; }

		public int WhenMetric { get; set; }

		public System.DateTime? WhenDate { get; set; }

		public int IfType { get; set; }

		public string IfValue { get; set; }

		public int SortOrder { get; set; }

		public bool IsIfChild { get; set; }

		public string CustomType { get; set; }

		public bool IsMandatory { get; set; }
	}

	/// <summary>
	/// Differs from CampaignFlowChartContainer in more than casing. Here mandatory is a string
	/// where the other class has the bool IsMandatory, and signatureID is spelled with a capital
	/// ID. Copying between the two therefore has to be done field by field.
	/// </summary>
	public class CampaignFlowChartJsonContainer
	{
		public int itemId { get; set; }

		public int campaignId { get; set; }

		public string campaignName { get; set; }

		public int accountId { get; set; }

		public int statusId { get; set; }

		public int typeId { get; set; }

		public string mandatory { get; set; }

		public string typeName { get; set; }

		public int messageId { get; set; }

		public string description { get; set; }

		public string message { get; set; }

		public double left { get; set; }

		public double top { get; set; }

		public int width { get; set; }

		public int height { get; set; }

		public bool useAssignedRep { get; set; }

		public string fromType { get; set; }

		public string fromEmail { get; set; }

		public string fromPhone { get; set; }

		public string subjectLine { get; set; }

		public int when { get; set; }

		public int whenMetric { get; set; }

		public System.DateTime? whenDate { get; set; }

		public int ifType { get; set; }

		public string ifValue { get; set; }

		public int sortOrder { get; set; }

		public bool isIfChild { get; set; }

		public string customType { get; set; }

		public int signatureID { get; set; }
	}

	public class CampaignElementPersistResult
	{
		public int CampaignId { get; set; }

		public int ViewId { get; set; }

		public long Id { get; set; }

		public bool HasFailures { get; set; }

		/// <summary>
		/// Not initialised here, so it stays null until a caller assigns a list. Check for null
		/// before reading it, even when HasFailures is false.
		/// </summary>
		public List<string> ExceptionMessages { get; set; }

		public bool ElementsUpdated { get; set; }
	}
}
