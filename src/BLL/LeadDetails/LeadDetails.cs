/*
 * Exposes lead operations as static methods that call the SiteProvider.LeadDetails data provider.
 * The DAL containers it returns are turned into LeadDetails, LeadHL7Summary, LeadDetailsView,
 * LeadCommPreferences, LeadIdsByPhoneNo and Results objects. Most methods pass their arguments
 * straight through. The logic lies in the overloads that fill in fixed values before the provider
 * call, the hl7Id and appointment-time branches that choose between provider methods, the early
 * return in MergeLeads, and the mappers at the end. Each single-container mapper returns null for
 * a null container, and each list mapper keeps the provider's order. The static methods keep no
 * state between calls.
 */
using System;
using System.Collections.Generic;
using PELVELIN.DAL;

namespace PELVELIN.BLL.LeadDetails
{
    /// <summary>
    /// Instances carry the lead fields declared on LeadDetailsBase, which the constructors below
    /// and the object initializer in GetLeadDetailsFromContainer fill in.
    /// </summary>
    public class LeadDetails : LeadDetailsBase
    {
        /// <summary>
        /// Leaves every property at the default that LeadDetailsBase gives it.
        /// </summary>
        public LeadDetails()
        {

        }

        /// <summary>
        /// Sets the 28 lead fields from its arguments. It has no parameters for the contact flags
        /// or response time, so it fixes IsOkayToEmail and IsOkayToText to true and ResponseTime to
        /// 0.
        /// </summary>
        public LeadDetails(long leadId, int customerId, int accountId, int leadSourceId, string firstName,
            string lastName, string emailAddress, string homePhone, string phoneExtension, string cellPhone,
            string workNumber, string streetAddress, string streetAddress2, string city, string stateName, int stateId,
            string postalCode, string comments, int gender, string leadSourceName, DateTime dateOfBirth,
            DateTime datePosted, string hL7Id, int statusId, string status, int consultStatus, int repId,
            string repName)
        {
            LeadId = leadId;
            CustomerId = customerId;
            AccountId = accountId;
            LeadSourceId = leadSourceId;
            FirstName = firstName;
            LastName = lastName;
            EmailAddress = emailAddress;
            HomePhone = homePhone;
            PhoneExtension = phoneExtension;
            CellPhone = cellPhone;
            WorkNumber = workNumber;
            StreetAddress = streetAddress;
            StreetAddress2 = streetAddress2;
            City = city;
            StateName = stateName;
            StateId = stateId;
            PostalCode = postalCode;
            Comments = comments;
            Gender = gender;
            LeadSourceName = leadSourceName;
            DateOfBirth = dateOfBirth;
            DatePosted = datePosted;
            HL7Id = hL7Id;
            StatusId = statusId;
            Status = status;
            ConsultStatus = consultStatus;
            RepId = repId;
            RepName = repName;
            // A caller that needs a false contact flag must overwrite it after construction, as
            // GetLeadDetailsFromContainer does with its object initializer.
            IsOkayToEmail = true;
            IsOkayToText = true;
            ResponseTime = 0;
        }

        /// <summary>
        /// Takes the same 28 fields as the overload above plus an explicit response time, and still
        /// forces the contact flags to true. GetLeadDetailsFromContainer uses this overload and
        /// then replaces the flags with the stored values.
        /// </summary>
        public LeadDetails(long leadId, int customerId, int accountId, int leadSourceId, string firstName,
            string lastName, string emailAddress, string homePhone, string phoneExtension, string cellPhone,
            string workNumber, string streetAddress, string streetAddress2, string city, string stateName, int stateId,
            string postalCode, string comments, int gender, string leadSourceName, DateTime dateOfBirth,
            DateTime datePosted, string hL7Id, int statusId, string status, int consultStatus, int repId,
            string repName, int responseTime)
        {
            LeadId = leadId;
            CustomerId = customerId;
            AccountId = accountId;
            LeadSourceId = leadSourceId;
            FirstName = firstName;
            LastName = lastName;
            EmailAddress = emailAddress;
            HomePhone = homePhone;
            PhoneExtension = phoneExtension;
            CellPhone = cellPhone;
            WorkNumber = workNumber;
            StreetAddress = streetAddress;
            StreetAddress2 = streetAddress2;
            City = city;
            StateName = stateName;
            StateId = stateId;
            PostalCode = postalCode;
            Comments = comments;
            Gender = gender;
            LeadSourceName = leadSourceName;
            DateOfBirth = dateOfBirth;
            DatePosted = datePosted;
            HL7Id = hL7Id;
            StatusId = statusId;
            Status = status;
            ConsultStatus = consultStatus;
            RepId = repId;
            RepName = repName;
            IsOkayToEmail = true;
            IsOkayToText = true;
            ResponseTime = responseTime;
        }

        /// <summary>
        /// Takes the two contact flags instead of forcing them to true, but assigns no
        /// ResponseTime, so that property keeps whatever default LeadDetailsBase gives it.
        /// </summary>
        public LeadDetails(long leadId, int customerId, int accountId, int leadSourceId, string firstName,
            string lastName, string emailAddress, string homePhone, string phoneExtension, string cellPhone,
            string workNumber, string streetAddress, string streetAddress2, string city, string stateName, int stateId,
            string postalCode, string comments, int gender, string leadSourceName, DateTime dateOfBirth,
            DateTime datePosted, string hL7Id, int statusId, string status, int consultStatus, int repId,
            string repName, bool isOkayToEmail, bool isOkayToText)
        {
            LeadId = leadId;
            CustomerId = customerId;
            AccountId = accountId;
            LeadSourceId = leadSourceId;
            FirstName = firstName;
            LastName = lastName;
            EmailAddress = emailAddress;
            HomePhone = homePhone;
            PhoneExtension = phoneExtension;
            CellPhone = cellPhone;
            WorkNumber = workNumber;
            StreetAddress = streetAddress;
            StreetAddress2 = streetAddress2;
            City = city;
            StateName = stateName;
            StateId = stateId;
            PostalCode = postalCode;
            Comments = comments;
            Gender = gender;
            LeadSourceName = leadSourceName;
            DateOfBirth = dateOfBirth;
            DatePosted = datePosted;
            HL7Id = hL7Id;
            StatusId = statusId;
            Status = status;
            ConsultStatus = consultStatus;
            RepId = repId;
            RepName = repName;
            IsOkayToEmail = isOkayToEmail;
            IsOkayToText = isOkayToText;
        }

        /// <summary>
        /// Adds the default location and doctor ids and names to the flag overload and, like it,
        /// leaves ResponseTime unassigned. The parameter order is location id, location name,
        /// doctor id, doctor name. Both pairs are int then string, so swapping the location and
        /// doctor arguments still compiles.
        /// </summary>
        public LeadDetails(long leadId, int customerId, int accountId, int leadSourceId, string firstName,
          string lastName, string emailAddress, string homePhone, string phoneExtension, string cellPhone,
          string workNumber, string streetAddress, string streetAddress2, string city, string stateName, int stateId,
          string postalCode, string comments, int gender, string leadSourceName, DateTime dateOfBirth,
          DateTime datePosted, string hL7Id, int statusId, string status, int consultStatus, int repId,
          string repName, bool isOkayToEmail, bool isOkayToText, int defaultLocationId, string defaultLocationName,
         int defaultDoctorId, string defaultDoctorName)
        {
            LeadId = leadId;
            CustomerId = customerId;
            AccountId = accountId;
            LeadSourceId = leadSourceId;
            FirstName = firstName;
            LastName = lastName;
            EmailAddress = emailAddress;
            HomePhone = homePhone;
            PhoneExtension = phoneExtension;
            CellPhone = cellPhone;
            WorkNumber = workNumber;
            StreetAddress = streetAddress;
            StreetAddress2 = streetAddress2;
            City = city;
            StateName = stateName;
            StateId = stateId;
            PostalCode = postalCode;
            Comments = comments;
            Gender = gender;
            LeadSourceName = leadSourceName;
            DateOfBirth = dateOfBirth;
            DatePosted = datePosted;
            HL7Id = hL7Id;
            StatusId = statusId;
            Status = status;
            ConsultStatus = consultStatus;
            RepId = repId;
            RepName = repName;
            DefaultDoctorId = defaultDoctorId;
            DefaultDoctorName = defaultDoctorName;
            DefaultLocationId = defaultLocationId;
            DefaultLocationName = defaultLocationName;
            IsOkayToEmail = isOkayToEmail;
            IsOkayToText = isOkayToText;
        }

        public static List<LeadHL7Summary> FindPushedEMREntities(int accountId, int messageTypeId)
        {
            // Reads HL7 summaries through GetForHL7 for one account and message type and maps each
            // container. If the provider hands back a null list, the mapper's foreach throws
            // NullReferenceException.
            return GetLeadHL7SummaryCollectionFromContainerCollection(SiteProvider.LeadDetails.GetForHL7(accountId, messageTypeId));
        }

        public static List<LeadDetails> FindExistingLead(int accountId, string firstName, string lastName, string phone)
        {
            // The four-argument form goes to the provider's FindExistingTwilioLead query, which
            // matches on names and a single phone. It does not use the general FindExistingLead
            // query that the longer overloads use.
            return GetLeadDetailsCollectionFromContainerCollection(SiteProvider.LeadDetails.FindExistingTwilioLead(accountId, firstName, lastName, phone));
        }

        public static List<LeadDetails> FindExistingLead(int accountId, string firstName, string lastName, string phone, string phone2, string emailAddress)
        {
            // Passing string.Empty as the HL7 id makes this equal to the seven-argument overload
            // called with an empty hl7Id, because that overload routes empty ids to this same
            // general query.
            return GetLeadDetailsCollectionFromContainerCollection(SiteProvider.LeadDetails.FindExistingLead(accountId, firstName, lastName, phone, phone2, emailAddress, string.Empty));
        }

        public static List<LeadDetails> FindExistingLead(int accountId, string firstName, string lastName, string phone, string phone2, string emailAddress, string hl7Id)
        {
            // A null or empty hl7Id chooses the general query and forwards the value unchanged, so
            // null stays null. Any other value, even a single space, chooses FindExistingHL7Lead.
            // For example, "" reaches FindExistingLead, while " " reaches FindExistingHL7Lead.
            if (string.IsNullOrEmpty(hl7Id))
            {
                return GetLeadDetailsCollectionFromContainerCollection(SiteProvider.LeadDetails.FindExistingLead(accountId, firstName, lastName, phone, phone2, emailAddress, hl7Id));
            }
            return GetLeadDetailsCollectionFromContainerCollection(SiteProvider.LeadDetails.FindExistingHL7Lead(accountId, firstName, lastName, phone, phone2, emailAddress, hl7Id));
        }

        public static List<LeadPossibleDuplicateContainer> FindPossibleMatch(int accountId, string firstName, string lastName, string phone, string phone2, string emailAddress, string hl7Id)
        {
            // Unlike the FindExistingLead overloads, this returns the provider's
            // LeadPossibleDuplicateContainer list as is, with no conversion and no branching on
            // hl7Id.
            return SiteProvider.LeadDetails.FindPossibleMatch(accountId, firstName, lastName, phone, phone2, emailAddress, hl7Id);
        }

        public static Results CreateTwilioLead(int accountId, int leadSourceId, int phoneId, string callSid, string firstName, string lastName, string phone, string city, string zipCode, string stateName, int referrerId = 0)
        {
            // referrerId defaults to 0 when omitted. phoneId and callSid go to the provider
            // alongside the caller's name, phone and location fields.
            return GetResultsFromContainer(SiteProvider.LeadDetails.CreateTwilioLead(accountId, leadSourceId, phoneId, callSid, firstName, lastName, phone, city, zipCode, stateName, referrerId));
        }

        public static Results CreateWebLead(int accountId, int leadSourceId, string firstName, string lastName,
            string phone, string phone2, string emailAddress, string address, string city, string zipCode, string stateName,
            string comments, int gender, int referrerId, string referrerUrl, string keywords, string gclid, int repId,
            string procedureData, DateTime dob, DateTime now, int doctorId, int locationId, int leadTypeId)
        {
            // The only CreateWebLead overload that forwards caller-supplied doctorId and
            // locationId. They fill the two int positions between now and leadTypeId in
            // CreateApiLead.
            return GetResultsFromContainer(SiteProvider.LeadDetails.CreateApiLead(accountId, leadSourceId, firstName,
                lastName, phone, phone2, emailAddress, address, city, zipCode, stateName, comments, gender,
                referrerId, referrerUrl, keywords, gclid, repId, procedureData, dob, now, doctorId, locationId, leadTypeId));
        }

        public static Results CreateWebLead(int accountId, int leadSourceId, string firstName, string lastName,
            string phone, string phone2, string emailAddress, string address, string city, string zipCode, string stateName,
            string comments, int gender, int referrerId, string referrerUrl, string keywords, string gclid, int repId,
            string procedureData, DateTime dob, DateTime now, int leadTypeId)
        {
            // Sends 0 for doctor and location while keeping the caller's now value.
            return GetResultsFromContainer(SiteProvider.LeadDetails.CreateApiLead(accountId, leadSourceId, firstName,
                lastName, phone, phone2, emailAddress, address, city, zipCode, stateName, comments, gender,
                referrerId, referrerUrl, keywords, gclid, repId, procedureData, dob, now, 0, 0, leadTypeId));
        }

        public static Results CreateImportedLead(int accountId, int leadSourceId, string firstName, string lastName,
            string phone, string phone2, string emailAddress, string address, string city, string zipCode, string stateName,
            string comments, int gender, int referrerId, string referrerUrl, string keywords, string gclid, int repId,
            string procedureData, DateTime dob, DateTime now, int leadTypeId, int doctorId, int locationId)
        {
            // CreateImportedLead takes its trailing ints as leadTypeId, doctorId, locationId,
            // while the CreateWebLead overloads give CreateApiLead doctorId, locationId,
            // leadTypeId. All three are int, so a mix-up between the two orders compiles without
            // warning.
            return GetResultsFromContainer(SiteProvider.LeadDetails.CreateImportedLead(accountId, leadSourceId, firstName,
                lastName, phone, phone2, emailAddress, address, city, zipCode, stateName, comments, gender,
                referrerId, referrerUrl, keywords, gclid, repId, procedureData, dob, now, leadTypeId, doctorId, locationId));
        }

        public static Results CreateWebLead(int accountId, int leadSourceId, string firstName, string lastName,
            string phone, string phone2, string emailAddress, string address, string city, string zipCode, string stateName,
            string comments, int gender, int referrerId, string referrerUrl, string keywords, string gclid, int repId,
            string procedureData, DateTime dob, int leadTypeId)
        {
            // With no now argument, DateTime.MinValue is sent in its place, together with 0 for
            // doctor and location.
            return GetResultsFromContainer(SiteProvider.LeadDetails.CreateApiLead(accountId, leadSourceId, firstName,
                lastName, phone, phone2, emailAddress, address, city, zipCode, stateName, comments, gender,
                referrerId, referrerUrl, keywords, gclid, repId, procedureData, dob, DateTime.MinValue, 0, 0, leadTypeId));
        }

        public static Results CreateWebLead(int accountId, int leadSourceId, string firstName, string lastName,
            string phone, string phone2, string emailAddress, string address, string city, string zipCode, string stateName,
            string comments, int gender, int referrerId, string referrerUrl, string keywords, string gclid, int repId,
            string procedureData, DateTime dob)
        {
            // The shortest overload gets no leadTypeId from its caller, so it sends post time
            // DateTime.MinValue, doctor and location 0, and a fixed lead type of 2.
            return GetResultsFromContainer(SiteProvider.LeadDetails.CreateApiLead(accountId, leadSourceId, firstName,
                lastName, phone, phone2, emailAddress, address, city, zipCode, stateName, comments, gender,
                referrerId, referrerUrl, keywords, gclid, repId, procedureData, dob, DateTime.MinValue, 0, 0, 2));
        }

        public static Results CreateWebLead(int accountId, int leadSourceId, string firstName, string lastName,
            string phone, string phone2, string emailAddress, string address, string city, string zipCode, string stateName,
            string comments, int gender, int referrerId, string referrerUrl, string keywords, string gclid, int repId,
            string procedureData, DateTime dob, int leadTypeId, DateTime appointmentStartTime, int appointmentDoctorId,
            int appointmentLocationId, int appointmentTypeId)
        {
            // The appointment path is taken only when appointmentStartTime is later than
            // DateTime.MinValue. default(DateTime) equals MinValue, so it falls through to plain
            // lead creation, and the four appointment arguments are then not sent.
            if (appointmentStartTime > DateTime.MinValue)
            {
                // In this branch the post time is DateTime.MinValue and doctor and location are 0.
                // The appointment's own doctor and location are passed separately.
                return GetResultsFromContainer(SiteProvider.LeadDetails.CreateApiAppointment(accountId, leadSourceId, firstName,
                    lastName, phone, phone2, emailAddress, address, city, zipCode, stateName, comments, gender,
                    referrerId, referrerUrl, keywords, gclid, repId, procedureData, dob, DateTime.MinValue, 0, 0, leadTypeId,
                    appointmentStartTime, appointmentDoctorId, appointmentLocationId, appointmentTypeId));
            }

            // The no-appointment path sends the same fixed values as the appointment branch: post
            // time DateTime.MinValue, doctor and location 0.
            return GetResultsFromContainer(SiteProvider.LeadDetails.CreateApiLead(accountId, leadSourceId, firstName,
                lastName, phone, phone2, emailAddress, address, city, zipCode, stateName, comments, gender,
                referrerId, referrerUrl, keywords, gclid, repId, procedureData, dob, DateTime.MinValue, 0, 0, leadTypeId));
        }

        public static Results CreateManualLead(int accountId, int repId, int leadSourceId, int referrerId,
            string keywords, string firstName, string lastName, string phone, string phone2, string emailAddress,
            string comments, DateTime leadPosted)
        {
            // The parameter order differs from the web overloads: repId comes second and keywords
            // come before the names. leadPosted is passed on unchanged as the post time.
            return GetResultsFromContainer(SiteProvider.LeadDetails.CreateManualLead(accountId, repId, leadSourceId, referrerId, keywords,
                firstName, lastName, phone, phone2, emailAddress, comments, leadPosted));
        }

        public static Results CreateUpdateHL7Lead(int accountId, LeadDetailsContainer model)
        {
            return GetResultsFromContainer(SiteProvider.LeadDetails.CreateUpdateHL7Lead(model));
        }

        public static Results InsertFormSubmission(long leadId, int accountId, int leadSourceId, string firstName,
            string lastName, string phone, string phone2, string emailAddress, string address, string city,
            string zipCode, string stateName, string comments, int gender, int referrerId, string referrerUrl,
            string keywords, string gclid, int repId, string procedureData, int doctorId, int locationId, DateTime dob,
            DateTime now)
        {
            // Builds a fresh container from the form values. phone maps to HomePhone, phone2 to
            // CellPhone, address to StreetAddress and zipCode to PostalCode, and doctorId and
            // locationId become the default doctor and location. Container properties not named
            // keep their defaults. The tracking values gclid, procedureData, referrerUrl,
            // referrerId, keywords and now go to UpdateApiLead as separate arguments, in that
            // order.
            return GetResultsFromContainer(SiteProvider.LeadDetails.UpdateApiLead(new LeadDetailsContainer()
            {
                LeadId = leadId,
                AccountId = accountId,
                LeadSourceId = leadSourceId,
                FirstName = firstName,
                LastName = lastName,
                HomePhone = phone,
                CellPhone = phone2,
                EmailAddress = emailAddress,
                StreetAddress = address,
                City = city,
                StateName = stateName,
                Comments = comments,
                Gender = gender,
                PostalCode = zipCode,
                DateOfBirth = dob,
                DefaultDoctorId = doctorId,
                DefaultLocationId = locationId
            }, gclid, procedureData, referrerUrl, referrerId, keywords, now));
        }

        public static LeadDetails RetrieveByLeadId(long leadId, int accountId)
        {
            string cacheKey = "LeadDetailsSingle_Id=" + leadId.ToString();

            // Returns null whenever the provider returns a null container, so callers must check
            // the result before using it.
            return GetLeadDetailsFromContainer(SiteProvider.LeadDetails.GetByLeadId(leadId, accountId));
        }

        public static LeadDetails RetrieveByHL7Id(string hl7Id, int accountId)
        {
            string cacheKey = "LeadDetailsSingle_hl7Id=" + hl7Id.ToString();

            // Looks the lead up by HL7 id within the account and maps the single container.
            return GetLeadDetailsFromContainer(SiteProvider.LeadDetails.RetrieveByHL7Id(hl7Id, accountId));
        }

        public static LeadDetails RetrieveByLeadId_IgnoreStatus(long leadId, int accountId)
        {
            string cacheKey = "LeadDetailsSingle_IgnoreStatus_Id=" + leadId.ToString();

            // Same mapping as RetrieveByLeadId, but through the provider's
            // RetreiveLeadByLeadId_IgnoreStatus call.
            return GetLeadDetailsFromContainer(SiteProvider.LeadDetails.RetreiveLeadByLeadId_IgnoreStatus(leadId, accountId));
        }

        public static LeadDetails RetrieveLeadByPhoneCallDetails(int accountId, string firstName, string lastName, string phoneNumber)
        {
            // Matches on first name, last name and phone number within the account and maps one
            // container. A null container maps to null.
            return GetLeadDetailsFromContainer(SiteProvider.LeadDetails.GetByPhoneCallDetails(accountId, firstName, lastName, phoneNumber));
        }

        public static LeadDetailsView RetrieveDetailsViewByLeadId(long leadId, int accountId)
        {
            string cacheKey = "LeadDetailsSingle_Id=" + leadId.ToString();

            // Returns a LeadDetailsView rather than a LeadDetails. It is built by
            // GetLeadDetailsViewFromContainer, whose LeadName is derived from the first and last
            // names.
            return GetLeadDetailsViewFromContainer(SiteProvider.LeadDetails.GetDetailViewByLeadId(leadId, accountId));
        }

        public static long GetLeadIdFromPhone(string From)
        {
            // Takes only the phone string, with no account id, and returns the provider's long
            // unchanged.
            return SiteProvider.LeadDetails.GetLeadIdFromPhone(From);
        }

        public static bool CheckLeadDeletionPassword(int accountId, string password)
        {
            // Returns the provider's answer for the account and password exactly as given; this
            // method checks nothing itself.
            return SiteProvider.LeadDetails.CheckLeadDeletePassword(accountId, password);
        }

        public static bool MarkLeadAsDeleted(long leadId, int accountId, int userId, int reason, int description)
        {
            // Single-lead form of MarkLeadsAsDeleted that returns the provider's result directly.
            return SiteProvider.LeadDetails.MarkAsDeleted(leadId, accountId, userId, reason, description);
        }

        /// <summary>
        /// Sends one MarkAsDeleted call per id, in array order. An earlier result does not stop the
        /// loop, so every id is always attempted. True when every lead was marked deleted.
        /// </summary>
        public static bool MarkLeadsAsDeleted(long[] leadIds, int accountId, int userId, int reason, int description)
        {
            // Starts at true, so an empty array returns true. A null array throws at the foreach
            // before any provider call.
            bool retVal = true;
            foreach (var leadid in leadIds)
            {
                if (!SiteProvider.LeadDetails.MarkAsDeleted(leadid, accountId, userId, reason, description))
                    retVal = false;
            }
            return retVal;
        }

        public static void UpdateStatus(long leadId, int leadStatus, int consultStatus)
        {
            SiteProvider.LeadDetails.UpdateStatus(leadId, leadStatus, consultStatus);
        }

        public static void UpdateLeadSource(long leadId, int leadSourceId, int referrerId, string referringUrl, string keywords)
        {
            SiteProvider.LeadDetails.UpdateLeadSource(leadId, leadSourceId, referrerId, referringUrl, keywords);
        }

        public static void UpdateReferredBy(long leadId, int accountId, string referredBy)
        {
            SiteProvider.LeadDetails.UpdateReferredBy(leadId, accountId, referredBy);
        }

        public static void UpdateStateOrRegion(long leadID, string state)
        {
            SiteProvider.LeadDetails.UpdateStateOrRegion(leadID, state);
        }

        public static List<LeadDetails> Autocomplete(int accountId, string query)
        {
            // Maps each container the provider matches for the query text, in the provider's
            // order.
            return GetLeadDetailsCollectionFromContainerCollection(SiteProvider.LeadDetails.AutoComplete(accountId, query));
        }

        public static bool UpdateAssignedRep(long leadID, int repId)
        {
            return SiteProvider.LeadDetails.UpdateAssignedRep(leadID, repId);
        }

        public static bool UpdateLeadMaintenanceTable(long leadId, int doctorId, int locationId, DateTime scheduled)
        {
            // Returns the provider's bool. UpdateMaintenanceData below makes the same provider
            // call from a container and drops this result.
            return SiteProvider.LeadDetails.UpdateMaintenanceTable(leadId, doctorId, locationId, scheduled);
        }

        public static void UpdateLeadDetailsValue(long leadID)
        {
            SiteProvider.LeadDetails.UpdateLeadDetailsValue(leadID);
        }

        public static void MergeLeads(string leadIds, string firstName, string lastName, string address, string city, int stateId,
            string postalCode, string emailAddress, string phone1, string phone2, bool isMale, DateTime? dob,
            string hl7Id)
        {
            // leadIds is a pipe-separated list, and fewer than two segments means there is nothing
            // to merge, so the provider is not called. "12|34" splits into 2 segments and
            // proceeds, while "12" gives 1 and returns. Empty segments count, so "12|" also gives
            // 2. A null leadIds throws NullReferenceException here.
            if (leadIds.Split(("|").ToCharArray()).Length < 2)
            {
                return;
            }

            // The whole pipe-separated string, not the split parts, is handed to the provider
            // together with the field values the merged lead should keep.
            SiteProvider.LeadDetails.MergeLeads(leadIds, firstName, lastName, address, city, stateId, postalCode,
                emailAddress, phone1, phone2, isMale, dob, hl7Id);
        }

        public static List<LeadDetails> RetrieveByAccountId(int accountId, bool isDeleted, int pageIndex, int pageSize, out int totalCount)
        {
            // The out argument in the provider call overwrites this zero, so the caller receives
            // whatever count the provider sets.
            totalCount = 0;
            return GetLeadDetailsCollectionFromContainerCollection(SiteProvider.LeadDetails.GetByAccountId(accountId, isDeleted, pageIndex, pageSize, out totalCount));
        }

        public static void UpdateByLeadId(long leadId, LeadDetailsContainer container)
        {
            SiteProvider.LeadDetails.UpdateByLeadId(leadId, container);
        }

        public static List<LeadDetails> RetrieveSimilar(int accountId, string firstName, string lastName, string emailAddress,
                                            string phone1, string phone2, DateTime dob, string hl7Id)
        {
            // Hands every match field, including dob and hl7Id, to GetPossibleDuplicates and maps
            // each returned container.
            return GetLeadDetailsCollectionFromContainerCollection(SiteProvider.LeadDetails.GetPossibleDuplicates(accountId, firstName, lastName, emailAddress, phone1, phone2, dob, hl7Id));
        }

        public static bool InsertPossibleDuplicate(int accountId, long leadId, long dupId)
        {
            SiteProvider.LeadDetails.CreatePossibleDuplicate(accountId, leadId, dupId);
            // The result is a constant true, so a failure reaches the caller only as an exception
            // from the provider call.
            return true;
        }

        public static bool ConvertToHL7(int accountId, long leadId, int repId, string hl7Id, bool wasAutoPushed)
        {
            SiteProvider.LeadDetails.ConvertToHL7(accountId, leadId, repId, hl7Id, wasAutoPushed);
            // As in InsertPossibleDuplicate, true is returned whenever the provider call returns.
            return true;
        }

        public static bool ResetHL7Data(int accountId, long leadId)
        {
            SiteProvider.LeadDetails.ResetHL7Data(accountId, leadId);
            // As in InsertPossibleDuplicate, true is returned whenever the provider call returns.
            return true;
        }

        public static void UpdateLead(PersistDetailsContainer container)
        {
            // Persists the container through PersistLeadDetails and returns nothing to the caller.
            SiteProvider.LeadDetails.PersistLeadDetails(container);
        }

        public static void UpdateMergedLead(MergedLeadContainer container)
        {
            // Persists the merged-lead container through PersistMergedLead and returns nothing.
            SiteProvider.LeadDetails.PersistMergedLead(container);
        }

        public static bool PushToEMR(long leadId, int repId)
        {
            SiteProvider.LeadDetails.PushToEMR(leadId, repId);
            // As in InsertPossibleDuplicate, true is returned whenever the provider call returns.
            return true;
        }

        public static LeadMaintenanceTableContainer RetrieveMaintenanceData(long leadId)
        {
            // Returns the provider's maintenance container directly, with no conversion to a
            // business type.
            return SiteProvider.LeadDetails.MaintenanceDataRetrieve(leadId);
        }

        public static void UpdateMaintenanceData(LeadMaintenanceTableContainer model)
        {
            // Unpacks the container into UpdateMaintenanceTable, the same provider call
            // UpdateLeadMaintenanceTable makes, but discards its bool. A null model throws
            // NullReferenceException.
            SiteProvider.LeadDetails.UpdateMaintenanceTable(model.LeadId, model.DoctorId, model.LocationId,
                model.TimeStamp);
        }

        public static void UpdateConsultationDate(long leadId, DateTime timestamp)
        {
            SiteProvider.LeadDetails.UpdateConsultationDate(leadId, timestamp);
        }

        public static void UpdateResponseTime(long leadId, int responseTime)
        {
            SiteProvider.LeadDetails.UpdateResponseTime(leadId, responseTime);
        }

        public static void UpdateAttachDocument(long leadId, string documentName)
        {
            SiteProvider.LeadDetails.UpdateAttachDocument(leadId, documentName);
        }

        public static void UpdateClickToCallDefaultNo(int RepId, string DefaultNo)
        {
            SiteProvider.LeadDetails.UpdateClickToCallDefaultNo(RepId, DefaultNo);
        }

        public static List<NotQualifiedLeadContainer> NotQualifiedLead(int leadId, int accountId, int Status, int PageNo, int Records, string FromDate, string ToDate, string SortBy, string SortType, string CustomerName)
        {
            // Returns the provider's containers directly. The date range, sort column and sort
            // direction are strings and are passed through untouched.
            return SiteProvider.LeadDetails.NotQualifiedLead(leadId, accountId, Status, PageNo, Records, FromDate, ToDate, SortBy, SortType, CustomerName);
        }

        public static long UpdateLeadDetails(updateleadContainer UpdateleadContainer)
        {
            // This and the two methods below each return the provider's long unchanged.
            return SiteProvider.LeadDetails.UpdateLeadDetails(UpdateleadContainer);
        }

        public static long UpdateLeadDetailsForAppointment(updateleadAppointmentContainer updateleadAppointmentContainer)
        {
            return SiteProvider.LeadDetails.UpdateLeadDetailsForAppointment(updateleadAppointmentContainer);
        }

        public static long UpdateLeadDetailsForReminder(updateleadReminderContainer updateleadReminderContainer)
        {
            return SiteProvider.LeadDetails.UpdateLeadDetailsForReminder(updateleadReminderContainer);
        }

        public static void UpdateLeadDetailsForProcedure(int LeadId, string Procedures)
        {
            // Takes the lead id as int, unlike the long ids elsewhere in this class, so a caller
            // holding a long id must narrow it first.
            SiteProvider.LeadDetails.UpdateLeadDetailsForProcedure(LeadId, Procedures);
        }

        public static List<ProcedureCompletedLeadSearchContainer> ProcedureCompletedLeadSearch(int accountId, string FromDate, string ToDate, string CustomerName)
        {
            return SiteProvider.LeadDetails.ProcedureCompletedLeadSearch(accountId, FromDate, ToDate, CustomerName);
        }

        public static List<HTMLEncodeDecodeContainer> GetHTMLEncodeDecode()
        {
            return SiteProvider.LeadDetails.GetHTMLEncodeDecode();
        }

        public static LeadCommPreferences RetrieveCommPreferencesByLeadId(long leadId, int accountId)
        {
            // Maps one preferences container. A null container gives null.
            return GetLeadCommPreferencesFromContainer(SiteProvider.LeadDetails.RetrieveCommPreferencesByLeadId(leadId, accountId));
        }
        public static List<LeadIdsByPhoneNo> RetrieveLeadIdsByPhoneNo(string phoneno, int accountId)
        {
            // Maps each row to a LeadIdsByPhoneNo that holds only LeadId.
            return GetLeadIdsByPhoneNoFromCollection(SiteProvider.LeadDetails.RetrieveLeadIdsByPhoneNo(phoneno, accountId));
        }

        public static long LeadCommPreference_AddUpdate(LeadCommPreferenceContainer container)
        {
            // Returns the provider's long unchanged.
            return SiteProvider.LeadDetails.LeadCommPreference_AddUpdate(container);
        }

        public static long LeadIdsByPhoneNo_Update(string phoneno, int accountid)
        {
            return SiteProvider.LeadDetails.LeadIdsByPhoneNo_Update(phoneno, accountid);
        }

        #region --- Helper Methods ---

        /// <summary>
        /// Builds a LeadDetails through the overload that takes responseTime, then sets the default
        /// doctor and location ids and the two contact flags in an object initializer. The
        /// initializer runs after the constructor, so the stored flags replace the true values the
        /// constructor sets. The default doctor and location names are not copied and keep their
        /// defaults.
        /// </summary>
        public static LeadDetails GetLeadDetailsFromContainer(LeadDetailsContainer container)
        {
            if (container == null) return null;

            return new LeadDetails(
                container.LeadId,
                container.CustomerId,
                container.AccountId,
                container.LeadSourceId,
                container.FirstName,
                container.LastName,
                container.EmailAddress,
                container.HomePhone,
                container.PhoneExtension,
                container.CellPhone,
                container.WorkNumber,
                container.StreetAddress,
                container.StreetAddress2,
                container.City,
                container.StateName,
                container.StateId,
                container.PostalCode,
                container.Comments,
                container.Gender,
                container.LeadSourceName,
                container.DateOfBirth,
                container.DatePosted,
                container.HL7Id,
                container.StatusId,
                container.Status,
                container.ConsultStatus,
                container.RepId,
                container.RepName,
                container.ResponseTime)
            {
                DefaultLocationId = container.DefaultLocationId,
                DefaultDoctorId = container.DefaultDoctorId,
                IsOkayToEmail = container.IsOkayToEmail,
                IsOkayToText = container.IsOkayToText
            };
        }

        /// <summary>
        /// Maps in provider order. A null container yields a null entry, and a null recordSet
        /// throws NullReferenceException at the foreach.
        /// </summary>
        public static List<LeadDetails> GetLeadDetailsCollectionFromContainerCollection(
            List<LeadDetailsContainer> recordSet)
        {
            List<LeadDetails> detailsCollection = new List<LeadDetails>();

            foreach (LeadDetailsContainer container in recordSet)
            {
                detailsCollection.Add(GetLeadDetailsFromContainer(container));
            }

            return detailsCollection;
        }

        /// <summary>
        /// Copies each summary property by name from the container, with no conversion. A null
        /// container gives null.
        /// </summary>
        public static LeadHL7Summary GetLeadHL7SummaryFromContainer(LeadHL7SummaryContainer container)
        {
            if (container == null) return null;

            return new LeadHL7Summary()
            {
                LeadId = container.LeadId,
                AccountId = container.AccountId,
                EMRTypeId = container.EMRTypeId,
                TimeDifference = container.TimeDifference,
                TimesSent = container.TimesSent,
                FirstName = container.FirstName,
                LastName = container.LastName,
                IsMale = container.IsMale,
                PhoneNumber = container.PhoneNumber,
                PhoneNumber2 = container.PhoneNumber2,
                EmailAddress = container.EmailAddress,
                Address = container.Address,
                City = container.City,
                StateId = container.StateId,
                StateName = container.StateName,
                PostalCode = container.PostalCode,
                DateOfBirth = container.DateOfBirth,
                LeadSourceId = container.LeadSourceId,
                LeadSourceName = container.LeadSourceName,
                ReferringUrl = container.ReferringUrl,
                Keywords = container.Keywords,
                LeadSourceType = container.LeadSourceType,
                Comments = container.Comments,
                HL7Id = container.HL7Id,
                CreateDate = container.CreateDate,
                AppointmentTime = container.AppointmentTime,
                DoctorId = container.DoctorId,
                DoctorLastName = container.DoctorLastName,
                IsConfirmed = container.IsConfirmed,
                LocationId = container.LocationId,
                LocationName = container.LocationName,
                ExceptionMessage = container.ExceptionMessage
            };

        }

        public static List<LeadHL7Summary> GetLeadHL7SummaryCollectionFromContainerCollection(
            List<LeadHL7SummaryContainer> recordSet)
        {
            var detailsCollection = new List<LeadHL7Summary>();
            // Same pattern as GetLeadDetailsCollectionFromContainerCollection: order is kept, and
            // null elements become null entries.
            foreach (var container in recordSet)
            {
                detailsCollection.Add(GetLeadHL7SummaryFromContainer(container));
            }
            return detailsCollection;
        }

        public static Results GetResultsFromContainer(ResultsContainer container)
        {
            if (container == null) return null;
            // Builds Results from six values in constructor order: LeadId, LeadSourceId,
            // ActivityId, AccountId, CallId, TimeStamp. Every Create method here and
            // InsertFormSubmission go through this mapper, so each returns null when the provider
            // returns no container.
            return new Results(container.LeadId, container.LeadSourceId, container.ActivityId, container.AccountId, container.CallId, container.TimeStamp);
        }

        public static LeadCommPreferences GetLeadCommPreferencesFromContainer(LeadCommPreferenceContainer container)
        {
            if (container == null) return null;

            // Copies the contact details and the general, marketing and transactional consent
            // flags for email, text and voice.
            return new LeadCommPreferences()
            {
                LeadId = container.LeadId,
                EmailAddress = container.EmailAddress,
                CellPhone = container.CellPhone,
                OkayToEmail = container.OkayToEmail,
                OkayToText = container.OkayToText,
                OkayToVoice = container.OkayToVoice,
                OkayToEmail_Marketing = container.OkayToEmail_Marketing,
                OkayToEmail_Transactional = container.OkayToEmail_Transactional,
                OkayToText_Marketing = container.OkayToText_Marketing,
                OkayToText_Transactional = container.OkayToText_Transactional,
                OkayToVoice_Marketing = container.OkayToVoice_Marketing,
                OkayToVoice_Transactional = container.OkayToVoice_Transactional
            };
        }

        public static List<LeadIdsByPhoneNo> GetLeadIdsByPhoneNoFromCollection(List<LeadIdsByPhoneNoContainer> recordSet)
        {
            var detailsCollection = new List<LeadIdsByPhoneNo>();

            // Maps in order; a null recordSet throws at the foreach.
            foreach (var container in recordSet)
            {
                detailsCollection.Add(GetLeadIdsByPhoneNoFromContainer(container));
            }

            return detailsCollection;
        }

        public static LeadIdsByPhoneNo GetLeadIdsByPhoneNoFromContainer(LeadIdsByPhoneNoContainer container)
        {
            if (container == null) return null;
            // Only LeadId is carried over from the container.
            return new LeadIdsByPhoneNo()
            {
                LeadId = container.LeadId
            };
        }

        public static List<LeadCommPreferences> GetLeadCommPreferencesCollectionFromContainerCollection(List<LeadCommPreferenceContainer> recordSet)
        {
            var detailsCollection = new List<LeadCommPreferences>();

            // Same mapping for a list of preference containers. Null elements become null entries.
            foreach (var container in recordSet)
            {
                detailsCollection.Add(GetLeadCommPreferencesFromContainer(container));
            }

            return detailsCollection;
        }
        #endregion

        public static LeadDetailsView GetLeadDetailsViewFromContainer(LeadDetailsViewContainer container)
        {
            if (container == null) return null;

            // Copies the view fields one to one, except LeadName, which BuildFullName derives. The
            // rep name stays split into RepFName and RepLName.
            return new LeadDetailsView()
            {
                LeadId = container.LeadId,
                AccountId = container.AccountId,
                LeadSourceId = container.LeadSourceId,
                FirstName = container.FirstName,
                LeadName = BuildFullName(container.FirstName, container.LastName),
                LastName = container.LastName,
                EmailAddress = container.EmailAddress,
                PhoneNumber = container.PhoneNumber,
                PhoneNumber2 = container.PhoneNumber2,
                Address = container.Address,
                City = container.City,
                StateName = container.StateName,
                StateId = container.StateId,
                PostalCode = container.PostalCode,
                Comments = container.Comments,
                Gender = container.Gender,
                LeadSourceName = container.LeadSourceName,
                DateOfBirth = container.DateOfBirth,
                LeadPosted = container.LeadPosted,
                HL7Id = container.HL7Id,
                HL7Sent = container.HL7Sent,
                ConsultStatus = container.ConsultStatus,
                LeadStatus = container.LeadStatus,
                RepId = container.RepId,
                RepFName = container.RepFName,
                RepLName = container.RepLName,
                ReferrerId = container.ReferrerId,
                ReferrerName = container.ReferrerName,
                Keyword = container.Keyword,
                AppointmentCount = container.AppointmentCount,
                OutboundCallCount = container.OutboundCallCount,
                OutboundEmailCount = container.OutboundEmailCount,
                Pref_DoNotEmail = container.Pref_DoNotEmail,
                Pref_DoNotText = container.Pref_DoNotText,
                Pref_Newsletter = container.Pref_Newsletter,
                Pref_SpanishSpeaking = container.Pref_SpanishSpeaking,
                LastCalled = container.LastCalled,
                NextAppointmentTime = container.NextAppointmentTime,
                DefaultDoctorId = container.DefaultDoctorId,
                DefaultDoctorFirstName = container.DefaultDoctorFirstName,
                DefaultDoctorLastName = container.DefaultDoctorLastName,
                DefaultDoctorTitle = container.DefaultDoctorTitle,
                DefaultLocationId = container.DefaultLocationId,
                DefaultLocationName = container.DefaultLocationName
            };
        }

        public static List<LeadDetailsView> GetLeadDetailsViewCollectionFromContainerCollection(
            List<LeadDetailsViewContainer> recordSet)
        {
            var collection = new List<LeadDetailsView>();

            // Same pattern as the other list mappers: order is kept, and a null element maps to
            // null.
            foreach (var container in recordSet)
            {
                collection.Add(GetLeadDetailsViewFromContainer(container));
            }

            return collection;
        }

        static string BuildFullName(string firstName, string lastName)
        {
            // Joins the names with one space and trims the ends, so a missing part leaves no stray
            // space. ("Ann", "Lee") gives "Ann Lee". ("Ann", null) formats as "Ann " and trims to
            // "Ann". Two nulls give an empty string.
            return string.Format("{0} {1}", firstName, lastName).Trim();
        }

        public static bool SetLeadEmailCommunicationPreference(int accountId ,long leadId, bool doNotEmail,string updateFrom)
        {
            // Passes the doNotEmail flag and the updateFrom value to the provider and returns its
            // bool.
            return SiteProvider.LeadDetails.SetLeadEmailCommunicationPreference(accountId,leadId, doNotEmail, updateFrom);
        }

        public static bool SetLeadTextCommunicationPreference(int accountId, long leadId, bool doNotText, string updateFrom)
        {
            // Text counterpart of SetLeadEmailCommunicationPreference, returning the provider's
            // bool.
            return SiteProvider.LeadDetails.SetLeadTextCommunicationPreference(accountId, leadId, doNotText, updateFrom);
        }
    }
}
