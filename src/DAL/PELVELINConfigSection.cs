/*
 * Custom configuration section for the application's data layer. Each property maps an XML
 * attribute or child element by the exact name given in its ConfigurationProperty attribute and
 * reads it through the base indexer. Two string attributes carry section-wide defaults, and the
 * remaining properties expose one typed child element per feature area. Elements marked IsRequired
 * must appear in the configuration file or loading the section fails. Optional ones, when absent,
 * come back as default-constructed elements rather than null.
 */
namespace PELVELIN.DAL
{
	using System.Configuration;

	public class PELVELINConfigSection : ConfigurationSection
	{
		/// <summary>
		/// When the attribute is absent, the name LocalSqlServer is returned. The setter writes
		/// into the in-memory section only.
		/// </summary>
		[ConfigurationProperty("defaultConnectionStringName", DefaultValue = "LocalSqlServer")]
		public string DefaultConnectionStringName
		{
			get
			{
				return (string)this["defaultConnectionStringName"];
			}
			set
			{
				this["defaultConnectionStringName"] = value;
			}
		}

		/// <summary>
		/// Kept as a string, with a default of "600", so any caller needing a number must parse it.
		/// The unit is not stated in this section.
		/// </summary>
		[ConfigurationProperty("defaultCacheDuration", DefaultValue = "600")]
		public string DefaultCacheDuration
		{
			get
			{
				return (string)this["defaultCacheDuration"];
			}
			set
			{
				this["defaultCacheDuration"] = value;
			}
		}

		/// <summary>
		/// Optional element. When it is missing from the file, the configuration system still
		/// returns an element instance holding its defaults.
		/// </summary>
		[ConfigurationProperty("LeadDetails", IsRequired = false)]
		public LeadDetailsElement LeadDetails
		{
			get { return (LeadDetailsElement)this["LeadDetails"]; }
		}

		[ConfigurationProperty("LeadSearch", IsRequired = false)]
		public LeadSearchElement LeadSearch
		{
			get { return (LeadSearchElement)this["LeadSearch"]; }
		}

		[ConfigurationProperty("Twilio", IsRequired = false)]
		public TwilioElement Twilio
		{
			get { return (TwilioElement)this["Twilio"]; }
		}

		[ConfigurationProperty("ActivityHistory", IsRequired = false)]
		public ActivityHistoryElement ActivityHistory
		{
			get { return (ActivityHistoryElement)this["ActivityHistory"]; }
		}

		[ConfigurationProperty("Metric", IsRequired = false)]
		public MetricElement Metric
		{
			get { return (MetricElement)this["Metric"]; }
		}

		[ConfigurationProperty("Account", IsRequired = false)]
		public AccountElement Account
		{
			get { return (AccountElement)this["Account"]; }
		}

		[ConfigurationProperty("LeadSource", IsRequired = false)]
		public LeadSourceElement LeadSource
		{
			get { return (LeadSourceElement)this["LeadSource"]; }
		}

		[ConfigurationProperty("Member", IsRequired = false)]
		public MemberElement Member
		{
			get { return (MemberElement)this["Member"]; }
		}

		[ConfigurationProperty("Procedure", IsRequired = false)]
		public ProcedureElement Procedure
		{
			get { return (ProcedureElement)this["Procedure"]; }
		}

		[ConfigurationProperty("ResourceFiles", IsRequired = false)]
		public ResourceFilesElement ResourceFiles
		{
			get { return (ResourceFilesElement)this["ResourceFiles"]; }
		}

		[ConfigurationProperty("Locations", IsRequired = false)]
		public LocationsElement Locations
		{
			get { return (LocationsElement)this["Locations"]; }
		}

		[ConfigurationProperty("Referrer", IsRequired = false)]
		public ReferrerElement Referrer
		{
			get { return (ReferrerElement)this["Referrer"]; }
		}

		/// <summary>
		/// IsRequired makes the configuration system throw when the section is loaded without a
		/// Partner element, and the same holds for each element marked this way below.
		/// </summary>
		[ConfigurationProperty("Partner", IsRequired = true)]
		public PartnerElement Partner
		{
			get { return (PartnerElement)this["Partner"]; }
		}

		[ConfigurationProperty("Feedback", IsRequired = true)]
		public FeedbackElement Feedback
		{
			get { return (FeedbackElement)this["Feedback"]; }
		}

		[ConfigurationProperty("ScheduledCommunications", IsRequired = true)]
		public ScheduledCommunicationsElement ScheduledCommunications
		{
			get { return (ScheduledCommunicationsElement)this["ScheduledCommunications"]; }
		}

		[ConfigurationProperty("HL7QueueItem", IsRequired = true)]
		public HL7QueueItemElement HL7QueueItem
		{
			get { return (HL7QueueItemElement)this["HL7QueueItem"]; }
		}

		[ConfigurationProperty("LeadQueue", IsRequired = true)]
		public LeadQueueElement LeadQueue
		{
			get { return (LeadQueueElement)this["LeadQueue"]; }
		}

		[ConfigurationProperty("EmailCampaign", IsRequired = true)]
		public EmailCampaignElement EmailCampaign
		{
			get { return (EmailCampaignElement)this["EmailCampaign"]; }
		}

		[ConfigurationProperty("AccountHL7Details", IsRequired = true)]
		public AccountHL7DetailsElement AccountHL7Details
		{
			get { return (AccountHL7DetailsElement)this["AccountHL7Details"]; }
		}

		[ConfigurationProperty("RevenueDetail", IsRequired = true)]
		public RevenueDetailElement RevenueDetail
		{
			get { return (RevenueDetailElement)this["RevenueDetail"]; }
		}

		[ConfigurationProperty("Campaign", IsRequired = true)]
		public CampaignElement Campaign
		{
			get { return (CampaignElement)this["Campaign"]; }
		}

		[ConfigurationProperty("CampaignJob", IsRequired = true)]
		public CampaignJobElement CampaignJob
		{
			get { return (CampaignJobElement)this["CampaignJob"]; }
		}

		/// <summary>
		/// Required element of the kind CommunicationProvider reads through
		/// ConfigManager.Settings.Communication for ProviderType, ConnectionString, EnableCaching
		/// and CacheDuration.
		/// </summary>
		[ConfigurationProperty("Communication", IsRequired = true)]
		public CommunicationElement Communication
		{
			get { return (CommunicationElement)this["Communication"]; }
		}

		/// <summary>
		/// The elements from here to the end of the class are optional, so a missing one yields an
		/// element with default values instead of an error.
		/// </summary>
		[ConfigurationProperty("EdmEditor", IsRequired = false)]
		public EdmEditorElement EdmEditor
		{
			get { return (EdmEditorElement)this["EdmEditor"]; }
		}

		[ConfigurationProperty("Job", IsRequired = false)]
		public JobElement Job
		{
			get { return (JobElement)this["Job"]; }
		}

		[ConfigurationProperty("MediaGallery", IsRequired = false)]
		public MediaGalleryElement MediaGallery
		{
			get { return (MediaGalleryElement)this["MediaGallery"]; }
		}

		[ConfigurationProperty("MemberTask", IsRequired = false)]
		public MemberTaskElement MemberTask
		{
			get { return (MemberTaskElement)this["MemberTask"]; }
		}

		[ConfigurationProperty("CloudApiData", IsRequired = false)]
		public CloudApiDataElement CloudApiData
		{
			get { return (CloudApiDataElement)this["CloudApiData"]; }
		}

		[ConfigurationProperty("Texting", IsRequired = false)]
		public TextingElement Texting
		{
			get { return (TextingElement)this["Texting"]; }
		}

		[ConfigurationProperty("TimeSlots", IsRequired = false)]
		public TimeSlotsElement TimeSlots
		{
			get { return (TimeSlotsElement)this["TimeSlots"]; }
		}

		[ConfigurationProperty("AppointmentQueue", IsRequired = false)]
		public AppointmentQueueElement AppointmentQueue
		{
			get { return (AppointmentQueueElement)this["AppointmentQueue"]; }
		}

		[ConfigurationProperty("OnlineScheduling", IsRequired = false)]
		public OnlineSchedulingElement OnlineScheduling
		{
			get { return (OnlineSchedulingElement)this["OnlineScheduling"]; }
		}

		[ConfigurationProperty("ErrorReport", IsRequired = false)]
		public ErrorReportElement ErrorReport
		{
			get { return (ErrorReportElement)this["ErrorReport"]; }
		}


		[ConfigurationProperty("LoginLockout", IsRequired = false)]
		public LoginLockoutElement LoginLockout
		{
			get { return (LoginLockoutElement)this["LoginLockout"]; }
		}

		/// <summary>
		/// The key must match the element name's case exactly, as with every key in this section.
		/// </summary>
		[ConfigurationProperty("CallRail", IsRequired = false)]
		public CallRailElement CallRail
		{
			get { return (CallRailElement)this["CallRail"]; }
		}
	}
}
