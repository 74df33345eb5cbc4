/*
 * Gives callers one static place to reach each data provider: every property simply returns that
 * provider's own Instance. Nothing is cached here, so each read goes through the provider's
 * getter. For the procedure, resource-file and referrer providers, that getter creates the
 * configured subclass on first use and returns the same object afterwards.
 */
namespace PELVELIN.DAL
{
    /// <summary>
    /// Being static, this class cannot be instantiated; callers read members directly, as in
    /// SiteProvider.Procedure.
    /// </summary>
    public static class SiteProvider
    {
        public static LeadDetailsProvider LeadDetails
        {
            get
            {
                return LeadDetailsProvider.Instance;
            }
        }

        public static LeadSearchProvider LeadSearch
        {
            get
            {
                return LeadSearchProvider.Instance;
            }
        }

        public static TwilioProvider Twilio
        {
            get
            {
                return TwilioProvider.Instance;
            }
        }

        public static ActivityHistoryProvider ActivityHistory
        {
            get
            {
                return ActivityHistoryProvider.Instance;
            }
        }

        public static MetricProvider Metric
        {
            get
            {
                return MetricProvider.Instance;
            }
        }
        
        public static AccountProvider Account
        {
            get
            {
                return AccountProvider.Instance;
            }
        }

        public static LeadSourceProvider LeadSource
        {
            get
            {
                return LeadSourceProvider.Instance;
            }
        }
        
        public static MemberProvider Member
        {
            get
            {
                return MemberProvider.Instance;
            }
        }
        
        /// <summary>
        /// Returns the same object as ProcedureProvider.Instance. The first read loads the provider
        /// type named in the Procedure configuration section, so this read can throw if that type
        /// cannot be found or created.
        /// </summary>
        public static ProcedureProvider Procedure
        {
            get
            {
                return ProcedureProvider.Instance;
            }
        }

        /// <summary>
        /// Returns ResourceFilesProvider.Instance. The first read creates the type named in the
        /// ResourceFiles configuration section, and later reads return that same object.
        /// </summary>
        public static ResourceFilesProvider ResourceFiles
        {
            get
            {
                return ResourceFilesProvider.Instance;
            }
        }

        public static LocationProvider Locations
        {
            get
            {
                return LocationProvider.Instance;
            }
        }

        /// <summary>
        /// Returns ReferrerProvider.Instance. The first read creates the type named in the Referrer
        /// configuration section, and later reads return that same object.
        /// </summary>
        public static ReferrerProvider Referrer
        {
            get
            {
                return ReferrerProvider.Instance;
            }
        }

        public static PartnerProvider Partner
        {
            get
            {
                return PartnerProvider.Instance;
            }
        }

        public static HL7QueueItemProvider HL7QueueItem
        {
            get
            {
                return HL7QueueItemProvider.Instance;
            }
        }

        public static FeedbackProvider Feedback
        {
            get
            {
                return FeedbackProvider.Instance;
            }
        }

        public static ScheduledCommunicationsProvider ScheduledCommunications
        {
            get
            {
                return ScheduledCommunicationsProvider.Instance;
            }
        }

        public static LeadQueueProvider LeadQueue
        {
            get
            {
                return LeadQueueProvider.Instance;
            }
        }

        public static EmailCampaignProvider EmailCampaign
        {
            get
            {
                return EmailCampaignProvider.Instance;
            }
        }

        public static CampaignProvider Campaign
        {
            get
            {
                return CampaignProvider.Instance;
            }
        }
        public static AccountHL7DetailsProvider AccountHL7Details
        {
            get
            {
                return AccountHL7DetailsProvider.Instance;
            }
        }

        public static CampaignJobProvider CampaignJob
        {
            get
            {
                return CampaignJobProvider.Instance;
            }
        }

        public static RevenueDetailProvider RevenueDetail
        {
            get
            {
                return RevenueDetailProvider.Instance;
            }
        }

        public static CommunicationProvider Communication
        {
            get { return CommunicationProvider.Instance; }
        }

        public static EdmEditorProvider EdmEditor
        {
            get { return EdmEditorProvider.Instance; }
        }

        public static JobProvider Job
        {
            get { return JobProvider.Instance; }
        }

        public static TextingProvider Texting
        {
            get
            {
                return TextingProvider.Instance;
            }
        }

        public static TimeSlotsProvider TimeSlots
        {
            get
            {
                return TimeSlotsProvider.Instance;
            }
        }

        public static AppointmentQueueProvider AppointmentQueue
        {
            get
            {
                return AppointmentQueueProvider.Instance;
            }
        }

        public static OnlineSchedulingProvider OnlineScheduling
        {
            get
            {
                return OnlineSchedulingProvider.Instance;
            }
        }
        
        public static MemberTaskProvider MemberTask
        {
            get
            {
                return MemberTaskProvider.Instance;
            }
        }

        public static ErrorReportProvider ErrorReport
        {
            get
            {
                return ErrorReportProvider.Instance;
            }
        }

        public static LoginLockoutProvider LoginLockout
        {
            get
            {
                return LoginLockoutProvider.Instance;
            }
        }
        public static MediaGalleryProvider MediaGallery
        {
            get
            {
                return MediaGalleryProvider.Instance;
            }
        }
        
        public static CloudApiDataProvider CloudApiData
        {
            get
            {
                return CloudApiDataProvider.Instance;
            }
        }

        public static CallRailProvider CallRail
        {
            get
            {
                return CallRailProvider.Instance;
            }
        }
    }
}
