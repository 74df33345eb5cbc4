using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;

namespace PELVELIN.DAL
{

    /// <summary>
    /// A form design that holds the HTML, CSS and JavaScript templates for an account.
    /// </summary>
    public class OnlineFormDesignContainer
    {
        public int Id { get; set; }
        public int AccountId { get; set; }
        public string Name { get; set; }
        public string HtmlTemplate { get; set; }
        public string CssTemplate { get; set; }
        public string JavascriptTemplate { get; set; }
        public int StatusId { get; set; }
    }

    public class OnlineSchedulingContainer
    {

    }

    /// <summary>
    /// The settings for an online booking form: its branding colours, its messages and the domains
    /// it is known on.
    /// </summary>
    public class OnlineFormTemplateContainer
    {
        public long Id { get; set; }
        public string DisplayName { get; set; }
        public string KnownDomains { get; set; }
        public string FormMessage { get; set; }
        public int AccountId { get; set; }
        public string FormId { get; set; }
        public string PrimaryColor { get; set; }
        public string SecondaryColor { get; set; }
        public string BackgroundColor { get; set; }
        public string FontColor { get; set; }
        public string ThankYouMessage { get; set; }
        public string LeadSourceName { get; set; }
        public string TransactionKey { get; set; }
        public long FormDesignId { get; set; }
        public int StatusId { get; set; }
        public DateTime StartDate { get; set; }
    }

    /// <summary>
    /// Data access layer for online scheduling specific data.  Part of the Data access layer
    /// hierarchy.
    /// </summary>
    /// <remarks>This class makes use of the abstract factory pattern to create
    /// the appropriate providers of concrete implementations.  These providers will retrieve
    /// the online scheduling data from the background repository.  The base implementation
    /// relies on a Microsoft SQL Server repository but can be adapted to meet specific needs such
    /// as using Oracle or retreiving the data from an XML file.</remarks>
    public abstract class OnlineSchedulingProvider : DataAdapter
    {
        #region Static Members
        /// <summary>
        /// Shared provider instance, built on first use from the configured OnlineScheduling
        /// provider type.
        /// </summary>
        private static OnlineSchedulingProvider instance = null;

        /// <summary>
        /// Singleton instance of the default concrete implementation.
        /// </summary>
        public static OnlineSchedulingProvider Instance
        {
            get
            {
                // The null check is not synchronised, so concurrent first calls may each create an
                // instance.
                if (instance == null)
                {
                    instance = (OnlineSchedulingProvider)Activator.CreateInstance(Type.GetType(ConfigManager.Settings.OnlineScheduling.ProviderType));
                }

                return instance;
            }
        }
        #endregion

        #region Construction
        /// <summary>
        /// Hidden constructor.  This ensures that only a concrete version is created.
        /// </summary>
        public OnlineSchedulingProvider()
            : base()
        {
            //  Set the connection string to the configured value.  The default
            //  or the override should have been set at the web.config level.
            ConnectionString = ConfigManager.Settings.OnlineScheduling.ConnectionString;

            //  Set the EnableCaching parameter to whatever was specified like 
            //  in the web.config file
            EnableCaching = ConfigManager.Settings.OnlineScheduling.EnableCaching;

            //  Set the CacheDuration parameter to whatever was specified in the
            //  web.config file
            CacheDuration = ConfigManager.Settings.OnlineScheduling.CacheDuration;
        }
        #endregion

        #region Abstract Methods
        #region Create-Update


        public abstract int OnlineFormTemplateCreateUpdate(OnlineFormTemplateContainer container);
        public abstract OnlineFormTemplateContainer OnlineFormTemplateById(long id);
        public abstract List<OnlineFormTemplateContainer> OnlineFormTemplatesByAccountId(int accountId);
        public abstract bool OnlineFormTemplateUpdateStatus(long id, int newStatus);

        public abstract int OnlineFormDesignCreateUpdate(OnlineFormDesignContainer container);
        public abstract OnlineFormDesignContainer OnlineDesignById(long id);
        public abstract List<OnlineFormDesignContainer> OnlineDesignByAccountId(int accountId);
        public abstract bool OnlineFormDesignUpdateStatus(long id, int newStatus);
        #endregion
        #endregion

        #region Data Access Methods
        
        #region OnlineFormTemplateContainer
        protected virtual OnlineFormTemplateContainer
                GetOnlineFormTemplateContainerFromDataReader(IDataReader reader)
        {
            // FormDesignId is read as a 32-bit integer and then widened into the long property.
            // FormMessage, FormId, LeadSourceName and StartDate are not read from the row.
            var item = new OnlineFormTemplateContainer
            {
                Id = base.GetLong(reader, "Id"),
                AccountId = base.GetInteger(reader, "AccountId"),
                DisplayName = base.GetString(reader, "DisplayName"),
                TransactionKey = base.GetString(reader, "TransactionKey"),
                FormDesignId = base.GetInteger(reader, "FormDesignId"),
                StatusId = base.GetInteger(reader, "StatusId"),
                KnownDomains = base.GetString(reader, "KnownDomains"),
                ThankYouMessage = base.GetString(reader, "ThankYouMessage"),
                BackgroundColor = base.GetString(reader, "BackgroundColor"),
                FontColor = base.GetString(reader, "FontColor"),
                PrimaryColor = base.GetString(reader, "PrimaryColor"),
                SecondaryColor = base.GetString(reader, "SecondaryColor")
            };

            return item;
        }

        protected virtual List<OnlineFormTemplateContainer>
                GetOnlineFormTemplateContainerCollectionFromDataReader(IDataReader reader)
        {
            var list = new List<OnlineFormTemplateContainer>();

            while (reader.Read())
            {
                list.Add(GetOnlineFormTemplateContainerFromDataReader(reader));
            }
            return list;
        }
        #endregion

        protected virtual OnlineFormDesignContainer
                GetOnlineDesignContainerFromDataReader(IDataReader reader)
        {
            var item = new OnlineFormDesignContainer
            {
                Id = base.GetInteger(reader, "Id"),
                AccountId = base.GetInteger(reader, "AccountId"),
                Name = base.GetString(reader, "Name"),
                HtmlTemplate = base.GetString(reader, "HtmlTemplate"),
                CssTemplate = base.GetString(reader, "CSSTemplate"),
                JavascriptTemplate = base.GetString(reader, "JavascriptTemplate"),
                StatusId = base.GetInteger(reader, "StatusId")
            };

            return item;
        }


        protected virtual List<OnlineFormDesignContainer>
                        GetOnlineDesignContainerCollectionFromDataReader(IDataReader reader)
        {
            var list = new List<OnlineFormDesignContainer>();

            while (reader.Read())
            {
                list.Add(GetOnlineDesignContainerFromDataReader(reader));
            }
            return list;
        }
        #endregion
    }
}
