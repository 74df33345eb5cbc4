/*
 * Configuration elements for the providers of PELVELINConfigSection, read through the .NET
 * configuration system by ConfigurationElement's string indexer. ProviderElement holds the
 * settings they share and resolves two values on each read: the connection string, by falling back
 * to the section's default name and looking it up in the application's connectionStrings, and the
 * cache duration, by falling back to the section's default. ResourceFilesElement adds two file
 * location settings, and each remaining class is an empty subclass that gives one provider an
 * element type of its own.
 */
namespace PELVELIN.DAL
{
    using System.Configuration;

    /// <summary>
    /// The settings every provider element of PELVELINConfigSection reads: the provider class, its
    /// connection string (named by connectionStringName, else the section's
    /// defaultConnectionStringName, looked up in connectionStrings) and its caching.
    /// </summary>
    public abstract class ProviderElement : ConfigurationElement
    {
        /// <summary>
        /// Marked required, so loading a configuration in which this element lacks providerType
        /// raises a configuration error instead of yielding null.
        /// </summary>
        [ConfigurationProperty("providerType", IsRequired = true)]
        public string ProviderType
        {
            get { return (string)this["providerType"]; }
            set { this["providerType"] = value; }
        }

        [ConfigurationProperty("connectionStringName")]
        public string ConnectionStringName
        {
            get { return (string)this["connectionStringName"]; }
            set { this["connectionStringName"] = value; }
        }

        /// <summary>
        /// The connection string that ConnectionStringName (or the section's default) names; null
        /// when the connectionStrings section has no such entry.
        /// </summary>
        public string ConnectionString
        {
            get
            {
                // Null and empty both fall back: connectionStringName="" uses the section's
                // DefaultConnectionStringName exactly as an absent attribute does. Nothing is
                // cached on the element, so the name and the lookup are resolved again on every
                // read.
                string name = string.IsNullOrEmpty(ConnectionStringName) ? ConfigManager.Settings.DefaultConnectionStringName : ConnectionStringName;
                ConnectionStringSettings settings = System.Web.Configuration.WebConfigurationManager.ConnectionStrings[name];
                return settings == null ? null : settings.ConnectionString;
            }
        }

        [ConfigurationProperty("enableCaching", DefaultValue = false)]
        public bool EnableCaching
        {
            get { return (bool)this["enableCaching"]; }
            set { this["enableCaching"] = value; }
        }

        /// <summary>
        /// Seconds; the section's defaultCacheDuration when the attribute is absent.
        /// </summary>
        [ConfigurationProperty("cacheDuration")]
        public int CacheDuration
        {
            get
            {
                // The attribute has no DefaultValue, so an absent one reads as 0 and takes the
                // fallback below.
                int duration = (int)this["cacheDuration"];
                // Any value not above zero takes the fallback, not only an absent one:
                // cacheDuration="0" or "-5" both return the parsed section default, while "300"
                // returns 300. int.Parse throws FormatException when the section default is not an
                // integer and ArgumentNullException when it is null.
                return duration > 0 ? duration : int.Parse(ConfigManager.Settings.DefaultCacheDuration);
            }
            // A value of zero or less can be stored here but reads back as the section default.
            set { this["cacheDuration"] = value; }
        }
    }

    /// <summary>
    /// Also names the folder that resource files are written to and the URL they are served from.
    /// </summary>
    public class ResourceFilesElement : ProviderElement
    {
        [ConfigurationProperty("fileRootDir")]
        public string FileRootDir
        {
            get { return (string)this["fileRootDir"]; }
            set { this["fileRootDir"] = value; }
        }

        [ConfigurationProperty("fileRootUrl")]
        public string FileRootUrl
        {
            get { return (string)this["fileRootUrl"]; }
            set { this["fileRootUrl"] = value; }
        }
    }

    /// <summary>
    /// Adds nothing to ProviderElement, like each empty class below; every one gives a single
    /// provider its own element type while sharing all the settings above.
    /// </summary>
    public class AccountElement : ProviderElement { }

    public class AccountHL7DetailsElement : ProviderElement { }

    public class ActivityHistoryElement : ProviderElement { }

    public class AppointmentQueueElement : ProviderElement { }

    public class CallRailElement : ProviderElement { }

    public class CampaignElement : ProviderElement { }

    public class CampaignJobElement : ProviderElement { }

    public class CloudApiDataElement : ProviderElement { }

    public class CommunicationElement : ProviderElement { }

    public class EdmEditorElement : ProviderElement { }

    public class EmailCampaignElement : ProviderElement { }

    public class ErrorReportElement : ProviderElement { }

    public class FeedbackElement : ProviderElement { }

    public class HL7QueueItemElement : ProviderElement { }

    public class JobElement : ProviderElement { }

    public class LeadDetailsElement : ProviderElement { }

    public class LeadQueueElement : ProviderElement { }

    public class LeadSearchElement : ProviderElement { }

    public class LeadSourceElement : ProviderElement { }

    public class LocationsElement : ProviderElement { }

    public class LoginLockoutElement : ProviderElement { }

    public class MediaGalleryElement : ProviderElement { }

    public class MemberElement : ProviderElement { }

    public class MemberTaskElement : ProviderElement { }

    public class MetricElement : ProviderElement { }

    public class OnlineSchedulingElement : ProviderElement { }

    public class PartnerElement : ProviderElement { }

    public class ProcedureElement : ProviderElement { }

    public class ReferrerElement : ProviderElement { }

    public class RevenueDetailElement : ProviderElement { }

    public class ScheduledCommunicationsElement : ProviderElement { }

    public class TextingElement : ProviderElement { }

    public class TimeSlotsElement : ProviderElement { }

    public class TwilioElement : ProviderElement { }
}
