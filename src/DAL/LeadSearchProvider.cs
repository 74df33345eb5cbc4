/*
 * Defines the row shapes for lead search results and an abstract provider that runs lead searches
 * and turns data reader rows into those shapes. Callers reach a provider through the static
 * Instance property. It creates the concrete subclass named in the LeadSearch configuration
 * section once and reuses it afterwards. The constructor copies that section's connection string
 * and caching settings into inherited DataAdapter properties. Concrete subclasses implement the
 * abstract Query, Export and QueryBy methods. They can pass their readers to the protected
 * mappers, which read each row by column name into a LeadSearchContainer,
 * LeadSearchSummaryContainer or LeadSearchExportContainer and gather the rows into lists.
 */
using System;

namespace PELVELIN.DAL
{
    /// <summary>
    /// Extends the basic lead row with account, status, rep, lead source, procedure and
    /// contact-count data for paged result lists. LeadId, the customer names, phone, email, HL7Id
    /// and DatePosted are inherited from LeadSearchContainer and assigned by both constructors
    /// here.
    /// </summary>
    public class LeadSearchSummaryContainer : LeadSearchContainer
    {
        /// <summary>
        /// Gets or sets the name of the account.
        /// </summary>
        /// <value>
        /// The name of the account.
        /// </value>
        public string AccountName { get; set; }

        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        /// <value>
        /// The status.
        /// </value>
        public int Status { get; set; }

        public int ConsultStatus { get; set; }

        /// <summary>
        /// Holds the display text for the status, read from the strStatusName column. Status itself
        /// holds the numeric value from intLeadStatus.
        /// </summary>
        public string StatusName { get; set; }

        public int LastCallSeconds { get; set; }

        public int OriginalCallSeconds { get; set; }

        public int NumOfInboundCalls { get; set; }

        public int NumOfCalls { get; set; }

        public int NumOfEmails { get; set; }

        /// <summary>
        /// Filled by the provider mapper from the intLeadSourceID column, with LeadSourceName from
        /// strSourceName.
        /// </summary>
        public int LeadSourceId { get; set; }

        /// <summary>
        /// The provider mapper fills this from the intContactID column, so a search on reps matches
        /// against that column's values.
        /// </summary>
        public int RepId { get; set; }

        public string RepFirstName { get; set; }

        public string RepLastName { get; set; }

        public int LeadType { get; set; }

        public string LeadSourceName { get; set; }

        /// <summary>
        /// ProcedureCount comes from intNumOfProcedures and Procedure from strProcedureName, so a
        /// lead with several procedures still shows one name alongside its count.
        /// </summary>
        public int ProcedureCount { get; set; }

        public string Procedure { get; set; }

        /// <summary>
        /// Read from intParentAccountId by the provider mapper. It is 0 when the row is built with
        /// the shorter constructor.
        /// </summary>
        public int ParentAccountId { get; set; }

        /// <summary>
        /// Stays false when the shorter constructor is used. The provider mapper reads it from
        /// bitIsParentCompleted.
        /// </summary>
        public bool ParentCompleted { get; set; }

        /// <summary>
        /// Gets or sets the total count.
        /// </summary>
        /// <value>
        /// The total count.
        /// </value>
        public int TotalCount { get; set; }

        /// <summary>
        /// Gets or sets the name of the location.
        /// </summary>
        /// <value>
        /// The name of the location.
        /// </value>
        public string LocationName { get; set; }

        /// <summary>
        /// Set only by the longer constructor. The shorter one leaves it at 0, just as it leaves
        /// AccountName at null.
        /// </summary>
        public int NumOfText { get; set; }

        /// <summary>
        /// Leaves every property at its type default so that callers can fill the row through
        /// property setters.
        /// </summary>
        public LeadSearchSummaryContainer()
        {
        }

        /// <summary>
        /// Builds a row without account name or text-message count. Parameter order differs from
        /// property order: leadType comes before leadSourceId, and status values sit between the
        /// names and HL7 id. A positional caller must therefore follow this signature rather than
        /// the class layout.
        /// </summary>
        public LeadSearchSummaryContainer(long leadId, int customerId, int accountId, int leadType, int leadSourceId, string leadSourceName, string firstName, string lastName, int status, int consultStatus, string statusName, string hL7Id, int procedureCount, string procedure, string phone, string emailAddress, int numOfCalls, int numOfEmails, int numOfInboundCalls, int lastCallSeconds, int originalCallSeconds, int repId, string repFirstName, string repLastName, DateTime datePosted, int totalCount, string LocationName)
        {
            this.LeadId = leadId;
            this.CustomerId = customerId;
            this.AccountId = accountId;
            this.LeadSourceId = leadSourceId;
            this.LeadType = leadType;
            this.LeadSourceName = leadSourceName;
            this.ProcedureCount = procedureCount;
            this.Procedure = procedure;
            this.FirstName = firstName;
            this.LastName = lastName;
            this.Status = status;
            this.ConsultStatus = consultStatus;
            this.StatusName = statusName;
            this.HL7Id = hL7Id;
            this.Phone = phone;
            this.EmailAddress = emailAddress;
            this.NumOfCalls = numOfCalls;
            this.NumOfEmails = numOfEmails;
            this.NumOfInboundCalls = numOfInboundCalls;
            this.LastCallSeconds = lastCallSeconds;
            this.OriginalCallSeconds = originalCallSeconds;
            this.RepId = repId;
            this.RepFirstName = repFirstName;
            this.RepLastName = repLastName;
            // Sets the no-parent values 0 and false explicitly. These equal the property defaults,
            // so the row reads the same as one built with the parameterless constructor.
            this.ParentAccountId = 0;
            this.ParentCompleted = false;
            this.DatePosted = datePosted;
            this.TotalCount = totalCount;
            this.LocationName = LocationName;
        }


        /// <summary>
        /// Full form used by GetLeadSearchSummaryContainerFromDataReader. It adds account name,
        /// parent account link and text-message count to the shorter form. The LocationName and
        /// NumOfText parameters share their property names, so the body uses this. to reach the
        /// properties; without it, each assignment would write the parameter back to itself.
        /// </summary>
        public LeadSearchSummaryContainer(long leadId, int customerId, int accountId, string accountName, int parentAccountId, bool parentCompleted, int leadType, int leadSourceId, string leadSourceName, string firstName, string lastName, int status, 
            int consultStatus, string statusName, string hL7Id, int procedureCount, string procedure, string phone, string emailAddress, int numOfCalls, 
            int numOfEmails, int numOfInboundCalls, int lastCallSeconds, int originalCallSeconds, int repId, string repFirstName, string repLastName,
            DateTime datePosted, int totalCount, string LocationName, int NumOfText)
        {
            this.LeadId = leadId;
            this.CustomerId = customerId;
            this.AccountId = accountId;
            this.AccountName = accountName;
            this.LeadSourceId = leadSourceId;
            this.LeadType = leadType;
            this.LeadSourceName = leadSourceName;
            this.ProcedureCount = procedureCount;
            this.Procedure = procedure;
            this.FirstName = firstName;
            this.LastName = lastName;
            this.Status = status;
            this.ConsultStatus = consultStatus;
            this.StatusName = statusName;
            this.HL7Id = hL7Id;
            this.Phone = phone;
            this.EmailAddress = emailAddress;
            this.NumOfCalls = numOfCalls;
            this.NumOfEmails = numOfEmails;
            this.NumOfInboundCalls = numOfInboundCalls;
            this.LastCallSeconds = lastCallSeconds;
            this.OriginalCallSeconds = originalCallSeconds;
            this.RepId = repId;
            this.RepFirstName = repFirstName;
            this.RepLastName = repLastName;
            this.ParentAccountId = parentAccountId;
            this.ParentCompleted = parentCompleted;
            this.DatePosted = datePosted;
            this.TotalCount = totalCount;
            this.LocationName = LocationName;
            this.NumOfText = NumOfText;
        }
    }

    /// <summary>
    /// Wide, flat export row carrying address, provider, scheduling, referral, custom-field and
    /// opt-out data, plus computed display names. Unlike the summary row, it does not inherit
    /// LeadSearchContainer and declares its own LeadId as an int.
    /// </summary>
    public class LeadSearchExportContainer
    {
        public int LeadId { get; set; }

        public int CustomerId { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        /// <summary>
        /// The provider mapper fills PostDate from dtLeadPosted and PostDate2 from dtLeadPosted1.
        /// </summary>
        public DateTime PostDate { get; set; }

        public int RepId { get; set; }

        public string RepFirstName { get; set; }

        public string RepLastName { get; set; }

        /// <summary>
        /// Gets the full name of the assigned rep.
        /// </summary>
        /// <value>
        /// The full name of the assigned rep.
        /// </value>
        public string RepFullName { get { return string.Format("{0} {1}", this.RepFirstName, this.RepLastName).Trim(); } }

        /// <summary>
        /// Returns the rep's first name, the first letter of the last name and a period. For
        /// example, RepFirstName Ann and RepLastName Smith give "Ann S.". A RepId of 0 returns an
        /// empty string whatever names are stored.
        /// </summary>
        public string RepAbbrName { 
            get 
            {
                if (this.RepId != 0)
                {
                    // The IsNullOrEmpty guard means Substring(0, 1) only runs on a string of at
                    // least one character. A null first name formats as empty, so a null first
                    // name with RepLastName Lee gives " L.", which Trim turns into "L.".
                    return string.Format("{0} {1}.", this.RepFirstName, string.IsNullOrEmpty(this.RepLastName) ? "" : this.RepLastName.Substring(0, 1)).Trim();
                }
                else
                {
                    return string.Empty;
                }
            } 
        }

        /// <summary>
        /// Gets the full name of the lead.
        /// </summary>
        /// <value>
        /// The full name.
        /// </value>
        public string FullName { get { return string.Format("{0} {1}", this.FirstName, this.LastName).Trim(); } }

        public string Address { get; set; }

        public string City { get; set; }

        public int StateId { get; set; }

        public string StateName { get; set; }

        public string Postal { get; set; }

        /// <summary>
        /// The provider mapper fills PhoneNumber from strPhone1 and CellNumber from strPhone2.
        /// </summary>
        public string PhoneNumber { get; set; }

        public string CellNumber { get; set; }

        public string EmailAddress { get; set; }

        public int LeadSourceId { get; set; }

        public string LeadSourceName { get; set; }

        /// <summary>
        /// Filled from the referrerId constructor argument, which the provider mapper reads from
        /// intReferralId.
        /// </summary>
        public int ReferralId { get; set; }

        public string ReferralName { get; set; }

        public string Keywords { get; set; }

        public string ReferredBy { get; set; }

        public string ProviderTitle { get; set; }

        public string ProviderFirstName { get; set; }

        public string ProviderLastName { get; set; }

        public string ProcedureName { get; set; }

        public int ProcedureCount { get; set; }

        public string StatusName { get; set; }

        public int StatusId { get; set; }

        public DateTime ScheduledDate { get; set; }

        public string ScheduledBy { get; set; }

        /// <summary>
        /// The provider mapper passes the literal 0 for this value, so rows built there carry 0
        /// here.
        /// </summary>
        public int ScheduledById { get; set; }

        public DateTime DOB { get; set; }

        public string Reminder { get; set; }

        public int LeadType { get; set; }

        /// <summary>
        /// Maps only LeadType 6 to "Call". Every other value, including the default 0, reads as
        /// "Web".
        /// </summary>
        public string LeadTypeName { get { return this.LeadType == 6 ? "Call" : "Web"; } }

        public string PSCode { get; set; }

        public DateTime LastAttempt { get; set; }

        public string Note { get; set; }

        public int NumCalls { get; set; }

        public int NumEmails { get; set; }

        public DateTime DateOfConsult { get; set; }

        public string PatientComments { get; set; }

        public string AboutThePatient { get; set; }

        public string CustomOne { get; set; }

        public string CustomTwo { get; set; }

        public string CustomThree { get; set; }

        public string CustomFour { get; set; }

        public string CustomFive { get; set; }

        public string CustomSix { get; set; }

        public string CustomSeven { get; set; }

        public DateTime PostDate2 { get; set; }

        public string HL7PatientID { get; set; }

        public string strGender { get; set; }

        public string LocationName { get; set; }

        public int NumText { get; set; }

        /// <summary>
        /// Read from the boolDontEmail and boolDontText columns by the provider mapper.
        /// </summary>
        public bool DoNotEmail { get; set; }

        public bool DoNotText { get; set; }

        /// <summary>
        /// Leaves every field at its default. The computed name properties then return empty
        /// strings, and LeadTypeName returns "Web".
        /// </summary>
        public LeadSearchExportContainer()
        {
        }

        /// <summary>
        /// Assigns each argument to its property. Several names change on the way: leadTypeId goes
        /// to LeadType, leadPosted to PostDate, status to StatusId, referrerId to ReferralId, state
        /// to StateName and zipCode to Postal. The trailing parameters share property names, which
        /// is why the body qualifies the targets with this.
        /// </summary>
        public LeadSearchExportContainer(int leadId, int customerId, int leadTypeId, string firstName, string lastName, DateTime leadPosted, int repId, 
            string repFirstName, string repLastName, string address, string city, int stateId, string state, string zipCode, string phoneNumber, string cellNumber, 
            string emailAddress, DateTime dob, int status, string statusName, int leadSourceId, string leadSourceName, int referrerId, string referralName, 
            string keywords, string referredBy, string providerTitle, string providerFirstName, string providerLastName, string procedure, int procedureCount, 
            DateTime scheduledDate, DateTime dateOfConsult, int scheduledById, string scheduledBy, string reminder, string patientComments,
            string aboutThePatient, int numCalls, int numEmails, DateTime lastAttempt, string customOne, string customTwo, string customThree, string customFour, string customFive, string customSix, string customSeven, DateTime PostDate2, string HL7PatientID, string strGender, string LocatioName, int NumText, bool doNotEmail, bool doNotText)
        {
            this.LeadId = leadId;
            this.CustomerId = customerId;
            this.FirstName = firstName;
            this.LastName = lastName;
            this.PostDate = leadPosted;
            this.RepId = repId;
            this.RepFirstName = repFirstName;
            this.RepLastName = repLastName;
            this.Address = address;
            this.City = city;
            this.StateId = stateId;
            this.StateName = state;
            this.Postal = zipCode;
            this.PhoneNumber = phoneNumber;
            this.CellNumber = cellNumber;
            this.EmailAddress = emailAddress;
            this.LeadSourceId = leadSourceId;
            this.LeadSourceName = leadSourceName;
            this.ReferralId = referrerId;
            this.ReferralName = referralName;
            this.Keywords = keywords;
            this.ReferredBy = referredBy;
            this.ProviderTitle = providerTitle;
            this.ProviderFirstName = providerFirstName;
            this.ProviderLastName = providerLastName;
            this.ProcedureName = procedure;
            this.ProcedureCount = procedureCount;
            this.StatusId = status;
            this.StatusName = statusName;
            this.ScheduledDate = scheduledDate;
            this.ScheduledById = scheduledById;
            this.ScheduledBy = scheduledBy;
            this.DOB = dob;
            this.Reminder = reminder;
            this.CustomOne = customOne;
            this.CustomTwo = customTwo;
            this.CustomThree = customThree;
            this.LastAttempt = lastAttempt;
            this.DateOfConsult = dateOfConsult;
            this.PatientComments = patientComments;
            this.AboutThePatient = aboutThePatient;
            this.NumCalls = numCalls;
            this.NumEmails = numEmails;
            this.LeadType = leadTypeId;
            this.ProcedureName = procedure;
            this.CustomFour = customFour;
            this.CustomFive = customFive;
            this.CustomSix = customSix;
            this.CustomSeven = customSeven;
            this.PostDate2 = PostDate2;
            this.HL7PatientID = HL7PatientID;
            this.strGender = strGender;
            // The LocatioName parameter feeds the LocationName property. A positional caller
            // supplies it straight after strGender.
            this.LocationName = LocatioName;
            this.NumText = NumText;
            this.DoNotEmail = doNotEmail;
            this.DoNotText = doNotText;
        }
    }

    /// <summary>
    /// Abstract base for lead search data access. The abstract methods list the searches a concrete
    /// provider must supply, while this class supplies configuration, one shared instance and the
    /// row mappers.
    /// </summary>
    public abstract class LeadSearchProvider : PELVELIN.DAL.DataAdapter
    {
        #region Static Members

        /// <summary>
        /// Provider created on the first read of Instance and returned by every later read for the
        /// life of the process.
        /// </summary>
        private static PELVELIN.DAL.LeadSearchProvider instance = null;

        #endregion

        #region Instance Members

        /// <summary>
        /// Takes an account and a free-text fragment and returns basic lead rows. These are the
        /// same type that GetLeadSearchContainerCollectionFromDataReader builds.
        /// </summary>
        public abstract System.Collections.Generic.List<PELVELIN.DAL.LeadSearchContainer> AutoComplete(int accountId, string query);

        public abstract System.Collections.Generic.List<PELVELIN.DAL.LeadSearchContainer> Query(int accountId, string query);

        /// <summary>
        /// Overload of Query that takes separate name and phone values instead of one query string.
        /// </summary>
        public abstract System.Collections.Generic.List<PELVELIN.DAL.LeadSearchContainer> Query(int accountId, string name, string phone);

        /// <summary>
        /// Filtered, sorted, paged summary search. C# requires an implementation to assign
        /// totalCount before it returns normally, so callers receive a full match count alongside
        /// one page. Each row also carries a TotalCount read from intTotalCount.
        /// </summary>
        public abstract System.Collections.Generic.List<PELVELIN.DAL.LeadSearchSummaryContainer> Query(
            int accountId,
            int repId, 
            int leadSourceId,
            int procedureId, 
            int typeId,
            int status,
            int locationid,
            int sortById, 
            bool descending,
            DateTime start, 
            DateTime end,
            int pageIndex,
            int pageSize,
            out int totalCount);

        /// <summary>
        /// Similar to Query, but the SQL is constructed from the client side.
        /// </summary>
        public abstract System.Collections.Generic.List<PELVELIN.DAL.LeadSearchSummaryContainer> QueryWithFinalSql(
            string finalQuery, out int totalCount);


        /// <summary>
        /// Takes the same filter, sort, date and paging arguments as the summary Query. It returns
        /// the wide export rows instead.
        /// </summary>
        public abstract System.Collections.Generic.List<PELVELIN.DAL.LeadSearchExportContainer> Export(
            int accountId,
            int repId, 
            int leadSourceId,
            int procedureId, 
            int typeId,
            int status,
            int locationId,
            int sortById, 
            bool descending,
            DateTime start, 
            DateTime end,
            int pageIndex,
            int pageSize,
            out int totalCount);

        /// <summary>
        /// Export counterpart of QueryWithFinalSql: the caller passes the complete query text and
        /// receives export rows and a total count.
        /// </summary>
        public abstract System.Collections.Generic.List<PELVELIN.DAL.LeadSearchExportContainer> ExportWithFinalSql(
            string finalQuery, out int totalCount);

        /// <summary>
        /// Takes both an account and a child account. Unlike Query, it has no location argument.
        /// </summary>
        public abstract System.Collections.Generic.List<PELVELIN.DAL.LeadSearchSummaryContainer> QueryParent(
            int accountId, 
            int childAccountId, 
            int repId, 
            int leadSourceId, 
            int procedureId, 
            int typeId,
            int status,
            int sortById, 
            bool descending, 
            DateTime start, 
            DateTime end,
            int pageIndex,
            int pageSize,
            out int totalCount);

        /// <summary>
        /// Same arguments as the summary Query except that there is no location filter.
        /// </summary>
        public abstract System.Collections.Generic.List<PELVELIN.DAL.LeadSearchSummaryContainer> QueryCallCenter(
            int accountId,
            int repId, 
            int leadSourceId,
            int procedureId, 
            int typeId,
            int status,
            int sortById, 
            bool descending,
            DateTime start, 
            DateTime end,
            int pageIndex,
            int pageSize,
            out int totalCount);

        /// <summary>
        /// Takes only the account, sort, date range and paging arguments, with no rep, source,
        /// procedure, type or status filter.
        /// </summary>
        public abstract System.Collections.Generic.List<PELVELIN.DAL.LeadSearchSummaryContainer> QueryAll(
            int accountId, 
            int sortById, 
            bool descending, 
            DateTime start, 
            DateTime end,
            int pageIndex,
            int pageSize,
            out int totalCount);

        /// <summary>
        /// This method and each QueryBy method below add exactly one id filter to the QueryAll
        /// arguments.
        /// </summary>
        public abstract System.Collections.Generic.List<PELVELIN.DAL.LeadSearchSummaryContainer> QueryByLeadSource(
            int accountId, 
            int leadSourceId, 
            int sortById, 
            bool descending, 
            DateTime start, 
            DateTime end,
            int pageIndex,
            int pageSize,
            out int totalCount);

        public abstract System.Collections.Generic.List<PELVELIN.DAL.LeadSearchSummaryContainer> QueryByProcedure(
            int accountId, 
            int procedureId, 
            int sortById, 
            bool descending, 
            DateTime start, 
            DateTime end,
            int pageIndex,
            int pageSize,
            out int totalCount);

        public abstract System.Collections.Generic.List<PELVELIN.DAL.LeadSearchSummaryContainer> QueryByLeadType(
            int accountId, 
            int leadTypeId, 
            int sortById, 
            bool descending, 
            DateTime start, 
            DateTime end,
            int pageIndex,
            int pageSize,
            out int totalCount);

        public abstract System.Collections.Generic.List<PELVELIN.DAL.LeadSearchSummaryContainer> QueryByRepId(
            int accountId, 
            int repId, 
            int sortById, 
            bool descending, 
            DateTime start, 
            DateTime end,
            int pageIndex,
            int pageSize,
            out int totalCount);

        public abstract System.Collections.Generic.List<PELVELIN.DAL.LeadSearchSummaryContainer> QueryAllActiveByRepId(
            int accountId, 
            int repId, 
            int sortById, 
            bool descending, 
            DateTime start, 
            DateTime end,
            int pageIndex,
            int pageSize,
            out int totalCount);

        #endregion

        #region Editor Static Properties

        /// <summary>
        /// Creates the provider from the type name in
        /// ConfigManager.Settings.LeadSearch.ProviderType the first time it is read. If that name
        /// cannot be resolved, Type.GetType returns null and Activator.CreateInstance throws
        /// ArgumentNullException. If the type does not derive from LeadSearchProvider, the cast
        /// throws InvalidCastException. In both cases instance stays null, so the next read tries
        /// again.
        /// </summary>
        public static PELVELIN.DAL.LeadSearchProvider Instance
        {
            get
            {
                if (PELVELIN.DAL.LeadSearchProvider.instance == null)
                {
                    // Activator.CreateInstance needs a public parameterless constructor on the
                    // configured type. That constructor chains to this class's constructor, which
                    // loads the connection settings.
                    PELVELIN.DAL.LeadSearchProvider.instance = (PELVELIN.DAL.LeadSearchProvider)Activator.CreateInstance(Type.GetType(ConfigManager.Settings.LeadSearch.ProviderType));
                    return PELVELIN.DAL.LeadSearchProvider.instance;
                }
                else
                {
                    return PELVELIN.DAL.LeadSearchProvider.instance;
                }
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Runs for every concrete provider. It copies the LeadSearch section's connection string,
        /// caching switch and cache duration into the inherited DataAdapter properties, so a
        /// subclass starts configured with no code of its own.
        /// </summary>
        public LeadSearchProvider()
        {
            this.ConnectionString = ConfigManager.Settings.LeadSearch.ConnectionString;
            this.EnableCaching = ConfigManager.Settings.LeadSearch.EnableCaching;
            this.CacheDuration = ConfigManager.Settings.LeadSearch.CacheDuration;
        }

        #endregion

        #region DataReader Methods

        /// <summary>
        /// Maps the current reader row to a basic lead, so the caller must already have advanced
        /// the reader with Read. strPhone1 is passed in the phone position and strPhone2 as the
        /// last argument of the LeadSearchContainer constructor.
        /// </summary>
        protected virtual PELVELIN.DAL.LeadSearchContainer GetLeadSearchContainerFromDataReader(System.Data.IDataReader reader)
        {
            return new PELVELIN.DAL.LeadSearchContainer(
                GetLong(reader, "intLeadId"),
                GetInteger(reader, "intCustomerId"),
                GetInteger(reader, "intAccountId"),
                GetString(reader, "strCustomerFirstName"),
                GetString(reader, "strCustomerLastName"),
                GetString(reader, "HL7PatientId"),
                GetString(reader, "strPhone1"),
                GetString(reader, "strCustomerMail"),
                GetDateTime(reader, "dtLeadPosted"),
                GetString(reader, "strPhone2"));
        }

        /// <summary>
        /// Reads rows until Read returns false, so an empty result gives an empty list rather than
        /// null. The reader is left after its last row and is not closed here; disposing it stays
        /// with the caller.
        /// </summary>
        protected virtual System.Collections.Generic.List<PELVELIN.DAL.LeadSearchContainer> GetLeadSearchContainerCollectionFromDataReader(System.Data.IDataReader reader)
        {
            System.Collections.Generic.List<PELVELIN.DAL.LeadSearchContainer> collection = new System.Collections.Generic.List<PELVELIN.DAL.LeadSearchContainer>();
            while (reader.Read())
                collection.Add(this.GetLeadSearchContainerFromDataReader(reader));
            return collection;
        }


        /// <summary>
        /// Calls the longer summary constructor, so rows built here have account name, parent
        /// account link and text-message count assigned from the reader. RepId comes from
        /// intContactID, and AccountName from strNameOfPractice.
        /// </summary>
        protected virtual PELVELIN.DAL.LeadSearchSummaryContainer GetLeadSearchSummaryContainerFromDataReader(System.Data.IDataReader reader)
        {
            return new PELVELIN.DAL.LeadSearchSummaryContainer(
                GetLong(reader, "intLeadID"),
                GetInteger(reader, "intCustomerID"),
                GetInteger(reader, "intAccountID"),
                GetString(reader, "strNameOfPractice"),
                GetInteger(reader, "intParentAccountId"),
                GetBoolean(reader, "bitIsParentCompleted"),
                GetInteger(reader, "intLeadType"),
                GetInteger(reader, "intLeadSourceID"),
                GetString(reader, "strSourceName"),
                GetString(reader, "strCustomerFirstName"),
                GetString(reader, "strCustomerLastName"),
                GetInteger(reader, "intLeadStatus"),
                GetInteger(reader, "intConsultStatus"),
                 GetString(reader, "strStatusName"),
                GetString(reader, "HL7PatientId"),
                GetInteger(reader, "intNumOfProcedures"),
                GetString(reader, "strProcedureName"),
                GetString(reader, "strPhone1"),
                GetString(reader, "strCustomerMail"),
                GetInteger(reader, "intNumOfCalls"),
                GetInteger(reader, "intNumOfEmails"),
                GetInteger(reader, "intNumOfInboundCalls"),
                GetInteger(reader, "intLastCallSeconds"),
                GetInteger(reader, "intOriginalCallSeconds"),
                GetInteger(reader, "intContactID"),
                GetString(reader, "strRepFirstName"),
                GetString(reader, "strRepLastName"),
                GetDateTime(reader, "dtLeadPosted"),
                GetInteger(reader, "intTotalCount"),
                GetString(reader, "strLocationName"),
                GetInteger(reader, "intNumOfText"));
        }

        /// <summary>
        /// Same read-to-end loop as the basic collection mapper, applied to summary rows.
        /// </summary>
        protected virtual System.Collections.Generic.List<PELVELIN.DAL.LeadSearchSummaryContainer> GetLeadSearchSummaryContainerCollectionFromDataReader(System.Data.IDataReader reader)
        {
            System.Collections.Generic.List<PELVELIN.DAL.LeadSearchSummaryContainer> collection = new System.Collections.Generic.List<PELVELIN.DAL.LeadSearchSummaryContainer>();
            while (reader.Read())
                collection.Add(this.GetLeadSearchSummaryContainerFromDataReader(reader));
            return collection;
        }



        /// <summary>
        /// Builds an export row positionally, so every argument must stay aligned with the long
        /// LeadSearchExportContainer constructor. Adding a column means inserting it at the
        /// matching position in both places. RepId is read from intContactID and DateOfConsult from
        /// DateofConsult.
        /// </summary>
        protected virtual PELVELIN.DAL.LeadSearchExportContainer GetLeadSearchExportContainerFromDataReader(System.Data.IDataReader reader)
        {
            return new PELVELIN.DAL.LeadSearchExportContainer(
                GetInteger(reader, "intLeadID"),
                GetInteger(reader, "intCustomerID"),
                GetInteger(reader, "intLeadType"),
                GetString(reader, "strCustomerFirstName"),
                GetString(reader, "strCustomerLastName"),
                GetDateTime(reader, "dtLeadPosted"),
                GetInteger(reader, "intContactID"),
                GetString(reader, "strRepFirstName"),
                GetString(reader, "strRepLastName"),
                GetString(reader, "strAddress"),
                GetString(reader, "strCity"),
                GetInteger(reader, "intState"),
                GetString(reader, "strStateName"),
                GetString(reader, "strZipCode"),
                GetString(reader, "strPhone1"),
                GetString(reader, "strPhone2"),
                GetString(reader, "strCustomerMail"),
                GetDateTime(reader, "DateOfBirth"),
                GetInteger(reader, "intLeadStatus"),
                GetString(reader, "strStatusName"),
                GetInteger(reader, "intLeadSourceId"),
                GetString(reader, "strSourceName"),
                GetInteger(reader, "intReferralId"),
                GetString(reader, "strReferralName"),
                GetString(reader, "Keywords"),
                GetString(reader, "ReferredBy"),
                GetString(reader, "strProviderTitle"),
                GetString(reader, "strProviderFirstName"),
                GetString(reader, "strProviderLastName"),
                GetString(reader, "strProcedureName"),
                GetInteger(reader, "intNumOfProcedures"),
                GetDateTime(reader, "ScheduleDate"),
                GetDateTime(reader, "DateofConsult"),
                0,
                GetString(reader, "ScheduleBy"),
                GetString(reader, "Reminder"),
                GetString(reader, "PatientComments"),
                GetString(reader, "AboutThePatient"),
                GetInteger(reader, "intNumOfCalls"),
                GetInteger(reader, "intNumOfEmails"),
                GetDateTime(reader, "LastAttempt"),
                GetString(reader, "strCustomFields1"),
                GetString(reader, "strCustomFields2"),
                GetString(reader, "strCustomFields3"),
                GetStringDate(reader, "dtLeadPosted1"),
                GetStringTime(reader, "dtLeadPosted1"),
                GetStringDate(reader, "dtLeadPosted"),
                GetStringTime(reader, "dtLeadPosted"),
                GetDateTime(reader, "dtLeadPosted1"),
                GetString(reader, "HL7PatientID"),
                GetString(reader, "strGender"),
                GetString(reader, "strLocationName"),
                GetInteger(reader, "intNumOfText"),
                GetBoolean(reader, "boolDontEmail"),
                GetBoolean(reader, "boolDontText"));
        }

        /// <summary>
        /// Collects export rows the same way; a reader with no rows yields an empty list.
        /// </summary>
        protected virtual System.Collections.Generic.List<PELVELIN.DAL.LeadSearchExportContainer> GetLeadSearchExportContainerCollectionFromDataReader(System.Data.IDataReader reader)
        {
            System.Collections.Generic.List<PELVELIN.DAL.LeadSearchExportContainer> collection = new System.Collections.Generic.List<PELVELIN.DAL.LeadSearchExportContainer>();
            while (reader.Read())
                collection.Add(this.GetLeadSearchExportContainerFromDataReader(reader));
            return collection;
        }
        #endregion
    }
}
