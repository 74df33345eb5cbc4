/*
 * Maps lead-related data reader rows into container objects and declares the abstract data-access
 * contract for leads, covering lookups, duplicate searches, creation, updates and HL7 conversion.
 * Callers get a provider through the static Instance property, which builds the concrete subclass
 * named in configuration once and caches it. Any constructor of that subclass runs the base
 * constructor here, which reads connection and caching settings from the same configuration
 * section. The protected virtual mappers turn one positioned row into one container, and each
 * collection mapper advances the reader and calls its row mapper through this, so a subclass that
 * overrides a row mapper also changes the matching list results.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Web;
using System.Collections.Generic;

namespace PELVELIN.DAL
{
    /// <summary>
    /// A <see cref="LeadDetailsProvider" /> for the Lead entity.
    /// </summary>
    public abstract class LeadDetailsProvider : PELVELIN.DAL.DataAdapter
    {

        #region Instance management

        /// <summary>
        /// Holds the one provider created by Instance; it stays null until the first access and is
        /// then reused for the life of the application domain.
        /// </summary>
        private static LeadDetailsProvider instance;

        /// <summary>
        /// Gets the <see cref="LeadDetailsProvider" /> singleton instance.
        /// </summary>
        public static LeadDetailsProvider Instance
        {
            get
            {
                // The configured type is resolved only on the first call. Every later call returns
                // the cached object without reading configuration again, so a change to
                // ProviderType after that point has no effect on this process.
                if (instance == null)
                {
                    // Type.GetType turns the configured name into a Type, and
                    // Activator.CreateInstance calls that type's public parameterless constructor.
                    // The cast requires the created object to derive from LeadDetailsProvider; an
                    // unrelated type raises an InvalidCastException here.
                    instance = (LeadDetailsProvider)Activator.CreateInstance(Type.GetType(ConfigManager.Settings.LeadDetails.ProviderType));
                    return instance;
                }
                else
                    return instance;
            }
        }

        /// <summary>
        /// Initializes the <see cref="LeadDetailsProvider" /> instance.
        /// </summary>
        public LeadDetailsProvider()
        {
            // Runs for every derived provider, because this parameterless constructor is the only
            // base constructor. The connection string, caching flag and cache duration are read
            // from the LeadDetails settings once, when the instance is built.
            ConnectionString = ConfigManager.Settings.LeadDetails.ConnectionString;
            EnableCaching = ConfigManager.Settings.LeadDetails.EnableCaching;
            CacheDuration = ConfigManager.Settings.LeadDetails.CacheDuration;
        }
        #endregion

        #region Typed DataReaders

        #region CloneDetailsContainer

        /// <summary>
        /// Maps the current row into a CloneDetailsContainer; the caller must already have
        /// positioned the reader with Read. Gender becomes Male when GenderMale reads true and
        /// Female otherwise. The account list starts empty because nothing in this method fills it.
        /// </summary>
        protected virtual CloneDetailsContainer GetCloneDetailsContainerContainerFromDataReader(IDataReader reader)
        {
            CloneDetailsContainer container = new CloneDetailsContainer(base.GetLong(reader, "intLeadId"),
                                                           base.GetInteger(reader, "intCustomerId"),
                                                           base.GetInteger(reader, "intAccountId"),
                                                           base.GetInteger(reader, "intLeadSourceId"),
                                                           base.GetString(reader, "strCustomerFirstName"),
                                                           base.GetString(reader, "strCustomerLastName"),
                                                           base.GetString(reader, "strCustomerMail"),
                                                           base.GetString(reader, "strPhone1"),
                                                           base.GetString(reader, "strExtension"),
                                                           base.GetString(reader, "strPhone2"),
                                                           base.GetString(reader, "strCity"),
                                                           base.GetString(reader, "strStateCode"),
                                                           base.GetInteger(reader, "intState"),
                                                           base.GetString(reader, "strZipCode"),
                                                           base.GetString(reader, "strCustomerComments"),
                                                           base.GetBoolean(reader, "GenderMale") ? GenderType.Male : GenderType.Female,
                                                           base.GetString(reader, "strLeadSourceName"),
                                                           base.GetDateTime(reader, "dtLeadPosted"),
                                                           base.GetString(reader, "HL7PatientId"),
                                                           base.GetInteger(reader, "intLeadStatus"),
                                                           base.GetInteger(reader, "intConsultStatus"),
                                                            new List<AccountContainer>());
			return container;
        }



        /// <summary>
        /// Builds one CloneDetailsContainer per lead from a reader whose rows may repeat a lead.
        /// Only consecutive rows with the same intLeadId are merged, so the rows must arrive
        /// grouped by lead id. Only the first row of each run is kept. Example: ids 5, 5, 7 give
        /// the first row of lead 5 and the row for lead 7, while ids 5, 7, 5 give three entries. An
        /// empty reader returns an empty list.
        /// </summary>
        protected virtual List<CloneDetailsContainer> GetCloneDetailsContainerCollectionFromDataReader(IDataReader reader)
        {
            List<CloneDetailsContainer> container = new List<CloneDetailsContainer>();
            // Tracks the first row of the current run of equal lead ids; null means no row has
            // been read yet.
            CloneDetailsContainer containerN = null;
            while (reader.Read())
            {
                CloneDetailsContainer containerN1 = this.GetCloneDetailsContainerContainerFromDataReader(reader);
                // Seeds the run with the very first row, so the comparison below finds equal ids
                // and nothing is added yet.
                if (containerN == null)
                {
                    containerN = containerN1;
                }
                // A new lead id closes the current run: its kept container is added and the new
                // row starts the next run. A row with the same id falls through and is dropped.
                if (containerN.LeadId != containerN1.LeadId)
                {
                    container.Add(containerN);
                    containerN = containerN1;
                }
            }
            // The last run is never closed inside the loop, so it is added here; the null check
            // keeps an empty reader from adding a null entry.
            if (containerN != null)
            {
                container.Add(containerN);
            }
            return container;

        }

        #endregion

        #region LeadDetailsContainer

        /// <summary>
        /// Maps the current row into a LeadDetailsContainer through its positional constructor and
        /// then sets four more members that constructor does not take. The caller must already have
        /// advanced the reader to a row.
        /// </summary>
        protected virtual LeadDetailsContainer GetLeadDetailsContainerFromDataReader(IDataReader reader)
        {
            // Arguments are positional, so their order must match the constructor exactly. The
            // State and second address slots receive empty strings instead of column values, and
            // gender stays nullable. The two do-not flags are negated, so the container receives
            // true when the stored flag is false.
            LeadDetailsContainer container = new LeadDetailsContainer(
                    base.GetLong(reader, "intLeadId")
                , base.GetInteger(reader, "intCustomerId")
                , base.GetInteger(reader, "intAccountId")
                , base.GetInteger(reader, "intLeadSourceId")
                , base.GetString(reader, "strCustomerFirstName")
                , base.GetString(reader, "strCustomerLastName")
                , base.GetString(reader, "strCustomerMail")
                , base.GetString(reader, "strPhone1")
                , base.GetString(reader, "strExtension")
                , base.GetString(reader, "strPhone2")
                , string.Empty                                      // State
                , base.GetString(reader, "strAddress")
                , string.Empty                                      // strAddress2
                , base.GetString(reader, "strCity")
                , base.GetString(reader, "strStateCode")
                , base.GetInteger(reader, "intState")
                , base.GetString(reader, "strZipCode")
                , base.GetString(reader, "strCustomerComments")
                , base.GetNullableBoolean(reader, "GenderMale")
                , base.GetString(reader, "strLeadSourceName")
                , base.GetDateTime(reader, "dtLeadPosted")
                , base.GetString(reader, "HL7PatientId")
                , base.GetInteger(reader, "intLeadStatus")
                , base.GetString(reader, "strLeadStatus")
                , base.GetInteger(reader, "intAssignUser")
                , !base.GetBoolean(reader, "boolDontEmail")
                , !base.GetBoolean(reader, "boolDontText")
                , base.GetInteger(reader, "ResponseTime")
                );
            // These four values come from columns the constructor above does not accept, so the
            // same row is read again for them after construction.
            container.DateOfBirth = base.GetDateTime(reader, "DateofBirth");
            container.DefaultDoctorId = base.GetInteger(reader, "intRequestDoctorID");
            container.DefaultLocationId = base.GetInteger(reader, "intLocationID");
            container.ConsultStatus = base.GetInteger(reader, "intConsultStatus");
            return container;
        }



        /// <summary>
        /// Returns one container per remaining row in reader order, using the row mapper above; an
        /// empty reader gives an empty list.
        /// </summary>
        protected virtual List<LeadDetailsContainer> GetLeadDetailsContainerCollectionFromDataReader(IDataReader reader)
        {
            List<LeadDetailsContainer> container = new List<LeadDetailsContainer>();
            while (reader.Read())
            {
                container.Add(this.GetLeadDetailsContainerFromDataReader(reader));
            }
            return container;

        }

        #endregion

        #region LeadDetailsContainer -- NEW SP

        /// <summary>
        /// Maps a row from a wider result set through a longer LeadDetailsContainer constructor,
        /// which also takes date of birth, consult status and doctor id directly. Unlike
        /// GetLeadDetailsContainerFromDataReader, it reads gender from the text column strGender
        /// and does not read intLocationID.
        /// </summary>
        protected virtual LeadDetailsContainer GetFullLeadDetailsContainerFromDataReader(IDataReader reader)
        {
            // Gender is lowered and compared to "m": "m" or "M" gives 1, and any other text,
            // including "f", gives 2. The rep name, next appointment time and procedures slots
            // receive empty strings and response time receives 0, so those values are not taken
            // from the row.
            LeadDetailsContainer container = new LeadDetailsContainer(
                    base.GetLong(reader, "intLeadId")
                , base.GetInteger(reader, "intCustomerId")
                , base.GetInteger(reader, "intAccountId")
                , base.GetInteger(reader, "intLeadSourceId")
                , base.GetString(reader, "strCustomerFirstName")
                , base.GetString(reader, "strCustomerLastName")
                , base.GetString(reader, "strCustomerMail")
                , base.GetString(reader, "strPhone1")
                , base.GetString(reader, "strExtension")
                , base.GetString(reader, "strPhone2")
                , string.Empty                                      // State
                , base.GetString(reader, "strAddress")
                , string.Empty                                      // strAddress2
                , base.GetString(reader, "strCity")
                , base.GetString(reader, "strStateCode")
                , base.GetInteger(reader, "intState")
                , base.GetString(reader, "strZipCode")
                , base.GetString(reader, "strCustomerComments")
                , base.GetString(reader, "strGender").ToLower().Equals("m") ? 1 : 2
                , base.GetString(reader, "strLeadSourceName")
                , base.GetDateTime(reader, "DateofBirth")
                , base.GetDateTime(reader, "dtLeadPosted")
                , base.GetString(reader, "HL7PatientId")
                , base.GetInteger(reader, "intLeadStatus")
                , base.GetString(reader, "strLeadStatus")
                , base.GetInteger(reader, "intConsultStatus")
                , base.GetInteger(reader, "intAssignUser")
                , string.Empty                                      // strRepName
                , !base.GetBoolean(reader, "boolDontEmail")
                , !base.GetBoolean(reader, "boolDontText")
                , 0                                                 // intResponsTime
                , string.Empty                                      // sstrNextAppointmentTime
                , base.GetInteger(reader, "intRequestDoctorID")
                , string.Empty                                      // Procedures
                );
            return container;
        }

        /// <summary>
        /// Collects every remaining row through the full-row mapper; because the call goes through
        /// this, an override in a derived provider applies to each element.
        /// </summary>
        protected virtual List<LeadDetailsContainer> GetFullLeadDetailsContainerCollectionFromDataReader(IDataReader reader)
        {
            List<LeadDetailsContainer> container = new List<LeadDetailsContainer>();
            while (reader.Read())
            {
                container.Add(this.GetFullLeadDetailsContainerFromDataReader(reader));
            }
            return container;

        }

        #endregion
        
        #region LeadDetailsViewContainer

        /// <summary>
        /// Builds a LeadDetailsViewContainer by assigning one property per column. It reads more
        /// than the other lead mappers: assigned rep and default doctor names, contact preference
        /// flags, outbound activity counts, next appointment and referrer.
        /// </summary>
        protected virtual LeadDetailsViewContainer GetLeadDetailsViewContainerFromDataReader(IDataReader reader)
        {
            LeadDetailsViewContainer container = new LeadDetailsViewContainer();

            container.LeadId                    = base.GetLong(reader, "intLeadId");
            container.AccountId                 = base.GetInteger(reader, "intAccountId");
            container.FirstName                 = base.GetString(reader, "strCustomerFirstName");
            container.LastName                  = base.GetString(reader, "strCustomerLastName");
            container.PhoneNumber               = base.GetString(reader, "strPhone1");
            container.PhoneNumber2              = base.GetString(reader, "strPhone2");
            container.EmailAddress              = base.GetString(reader, "strCustomerMail");
            container.Address                   = base.GetString(reader, "strAddress");
            container.City                      = base.GetString(reader, "strCity");
            container.StateName                 = base.GetString(reader, "strStateCode");
            container.StateId                   = base.GetInteger(reader, "intState");
            container.PostalCode                = base.GetString(reader, "strZipCode");

            // Gender is stored as text here, and the branches below turn it into a number.
            string gender                       = base.GetString(reader, "strGender");

            // Null or empty text becomes 0, "m" in either case becomes 1, and "f" in either case
            // becomes 2. Any other text matches no branch, so Gender keeps whatever value the new
            // container already held.
            if (string.IsNullOrEmpty(gender))
            {
                container.Gender                = 0;
            }
            else if (gender.ToLower().Equals("m"))
            {
                container.Gender                = 1;
            }
            else if (gender.ToLower().Equals("f"))
            {
                container.Gender = 2;
            }

            container.DateOfBirth               = base.GetDateTime(reader, "DateofBirth");
            container.LeadSourceId              = base.GetInteger(reader, "intLeadSourceID");
            container.LeadSourceName            = base.GetString(reader, "strLeadSourceName");
            container.Comments                  = base.GetString(reader, "strCustomerComments");
            container.HL7Id                     = base.GetString(reader, "HL7PatientID");
            container.HL7Sent                   = base.GetBoolean(reader, "IsHL7Send");            
            container.RepId                     = base.GetInteger(reader, "intAssignUser");
            container.RepFName                  = base.GetString(reader, "strRepFName");
            container.RepLName                  = base.GetString(reader, "strRepLName");
            container.DefaultDoctorId           = base.GetInteger(reader, "intRequestDoctorID");
            container.DefaultDoctorFirstName    = base.GetString(reader, "strDrFName");
            container.DefaultDoctorLastName     = base.GetString(reader, "strDrLName");
            container.DefaultDoctorTitle        = base.GetString(reader, "strDrTitle");
            container.Pref_Newsletter           = base.GetBoolean(reader, "boolNewsletter");
            container.Pref_SpanishSpeaking      = base.GetBoolean(reader, "boolSpanish");
            // Unlike the LeadDetailsContainer mappers, the do-not flags are copied as stored,
            // without negation, so true here means the stored flag is set.
            container.Pref_DoNotEmail           = base.GetBoolean(reader, "boolDontEmail");
            container.Pref_DoNotText            = base.GetBoolean(reader, "boolDontText");

            container.OutboundCallCount         = base.GetInteger(reader, "CallCount");
            container.OutboundEmailCount        = base.GetInteger(reader, "EmailCount");
            container.AppointmentCount          = base.GetInteger(reader, "ApptCount");
            container.LastCalled                = base.GetDateTime(reader, "LastCallDate");
            container.Keyword                   = base.GetString(reader, "Keywords");
            container.ConsultStatus             = base.GetInteger(reader, "intConsultStatus");
            // Lead status is read from a column spelled intLeadsStatus, not the intLeadStatus that
            // the other mappers use, so the result set behind this method has to keep that
            // spelling.
            container.LeadStatus                = base.GetInteger(reader, "intLeadsStatus");
            container.LeadPosted                = base.GetDateTime(reader, "dtLeadPosted");
            container.NextAppointmentTime       = base.GetDateTime(reader, "dtNextApptDate");
            container.ReferrerId                = base.GetInteger(reader, "intReferrer");
            container.ReferrerName              = base.GetString(reader, "strReferrerName");
            
            return container;
        }

        /// <summary>
        /// One view container per remaining row, in reader order; an empty reader gives an empty
        /// list.
        /// </summary>
        protected virtual List<LeadDetailsViewContainer> GetLeadDetailsViewContainerCollectionFromDataReader(IDataReader reader)
        {
            List<LeadDetailsViewContainer> container = new List<LeadDetailsViewContainer>();
            while (reader.Read())
            {
                container.Add(this.GetLeadDetailsViewContainerFromDataReader(reader));
            }
            return container;
        }

        #endregion


        #region LeadHL7SummaryContainer

        /// <summary>
        /// Maps a row shaped for HL7 use into a LeadHL7SummaryContainer. Its column names, such as
        /// strFirstName, bitIsMale, strPostal and dtDob, differ from those the lead mappers above
        /// read, so it fits only result sets that use this naming.
        /// </summary>
        protected virtual LeadHL7SummaryContainer GetLeadHL7SummaryContainerFromDataReader(IDataReader reader)
        {
            LeadHL7SummaryContainer container = new LeadHL7SummaryContainer();

            container.LeadId                = base.GetLong(reader, "intLeadId");
            container.AccountId             = base.GetInteger(reader, "intAccountId");
            container.EMRTypeId             = base.GetInteger(reader, "intEmrTypeId");
            container.TimeDifference        = base.GetInteger(reader, "intTimeDifference");
            container.TimesSent             = base.GetInteger(reader, "intTimesSent");
            container.FirstName             = base.GetString(reader, "strFirstName");
            container.LastName              = base.GetString(reader, "strLastName");
            // Gender stays a plain boolean here instead of the numeric codes the other mappers
            // produce.
            container.IsMale                = base.GetBoolean(reader, "bitIsMale");
            container.PhoneNumber           = base.GetString(reader, "strPhone1");
            container.PhoneNumber2          = base.GetString(reader, "strPhone2");
            container.EmailAddress          = base.GetString(reader, "strEmailAddress");
            container.Address               = base.GetString(reader, "strAddress");
            container.City                  = base.GetString(reader, "strCity");
            container.StateId               = base.GetInteger(reader, "intStateId");
            container.StateName             = base.GetString(reader, "strStateName");
            container.PostalCode            = base.GetString(reader, "strPostal");
            container.DateOfBirth           = base.GetDateTime(reader, "dtDob");
            container.LeadSourceId          = base.GetInteger(reader, "intLeadSourceId");
            container.LeadSourceName        = base.GetString(reader, "strLeadSourceName");
            container.ReferringUrl          = base.GetString(reader, "strReferringUrl");
            container.Keywords              = base.GetString(reader, "strKeywords");
            container.LeadSourceType        = base.GetString(reader, "strLeadSourceType");
            container.Comments              = base.GetString(reader, "strComments");
            container.HL7Id                 = base.GetString(reader, "strHL7Id");
            container.CreateDate            = base.GetDateTime(reader, "dtLeadPosted");
            container.AppointmentTime       = base.GetDateTime(reader, "dtAppointmentTime");
            container.DoctorId              = base.GetInteger(reader, "intDoctorId");
            container.DoctorLastName        = base.GetString(reader, "strDoctorName");
            container.IsConfirmed           = base.GetBoolean(reader, "bitIsConfirmed");
            container.LocationId            = base.GetInteger(reader, "intLocationId");
            container.LocationName          = base.GetString(reader, "strLocationName");
            // The exception message is not read from the row; it starts as an empty string rather
            // than null.
            container.ExceptionMessage      = string.Empty;

            return container;
        }

        /// <summary>
        /// Returns one summary per remaining row; GetForHL7 below declares this same list type.
        /// </summary>
        protected virtual List<LeadHL7SummaryContainer> GetLeadHL7SummaryContainerCollectionFromDataReader(IDataReader reader)
        {
            List<LeadHL7SummaryContainer> container = new List<LeadHL7SummaryContainer>();
            while (reader.Read())
            {
                container.Add(this.GetLeadHL7SummaryContainerFromDataReader(reader));
            }
            return container;

        }

        #endregion

        #region ResultsContainer

        /// <summary>
        /// Unlike the other row mappers, this one advances the reader itself and maps only the
        /// first row. Callers therefore pass a reader that has not been read yet, and any further
        /// rows are left unread.
        /// </summary>
        protected virtual ResultsContainer GetResultsContainerFromDataReader(IDataReader reader)
        {
            reader.Read();
            // Reads the lead, lead source, lead activity, account and call ids plus a timestamp;
            // the Create methods and UpdateApiLead below return this same type.
            ResultsContainer results = new ResultsContainer(
                  base.GetLong(reader, "intLeadId")
                , base.GetInteger(reader, "intLeadSourceId")
                , base.GetInteger(reader, "intLeadActivityId")
                , base.GetInteger(reader, "intAccountId")
                , base.GetInteger(reader, "intCallId")
                , base.GetDateTime(reader, "dtTimeStamp"));
            return results;
        }

        #endregion
        #region LeadCommPreferenceContainer
        /// <summary>
        /// Returns one preference container per remaining row, in reader order.
        /// </summary>
        protected virtual List<LeadCommPreferenceContainer> GetLeadCommPreferenceContainerCollectionFromDataReader(IDataReader reader)
        {
            List<LeadCommPreferenceContainer> container = new List<LeadCommPreferenceContainer>();
            while (reader.Read())
            {
                container.Add(this.GetLeadCommPreferenceContainerFromDataReader(reader));
            }
            return container;

        }
        /// <summary>
        /// Maps one lead's consent flags: a general flag per channel for email, text and voice,
        /// with each channel also split into marketing and transactional consent from separate
        /// columns. These columns carry no type prefix, unlike most lead columns.
        /// </summary>
        protected virtual LeadCommPreferenceContainer GetLeadCommPreferenceContainerFromDataReader(IDataReader reader)
        {
            LeadCommPreferenceContainer container = new LeadCommPreferenceContainer();
            container.LeadId                                = base.GetLong(reader, "LeadId");
            container.CellPhone                             = base.GetString(reader, "CellPhone");
            container.EmailAddress                          = base.GetString(reader, "EmailAddress");
            container.OkayToEmail                           = base.GetBoolean(reader, "OkayToEmail");//email
            container.OkayToText                            = base.GetBoolean(reader, "OkayToText");//text
            container.OkayToVoice                           = base.GetBoolean(reader, "OkayToVoice");//auto dialer
            container.OkayToEmail_Marketing                 = base.GetBoolean(reader, "EmailMarketing");
            container.OkayToEmail_Transactional             = base.GetBoolean(reader, "EmailTransactional");
            container.OkayToText_Marketing                  = base.GetBoolean(reader, "TextMarketing");
            container.OkayToText_Transactional              = base.GetBoolean(reader, "TextTransactional");
            container.OkayToVoice_Marketing                 = base.GetBoolean(reader, "VoiceMarketing");
            container.OkayToVoice_Transactional             = base.GetBoolean(reader, "VoiceTransactional");
            return container;
        }
        #endregion
        #region LeadIdsByPhoneNoContainer
        /// <summary>
        /// Collects only lead ids, one per row; this is the list type that RetrieveLeadIdsByPhoneNo
        /// declares.
        /// </summary>
        protected virtual List<LeadIdsByPhoneNoContainer> GetLeadLeadIdsByPhoneNoCollectionFromDataReader(IDataReader reader)
        {
            List<LeadIdsByPhoneNoContainer> container = new List<LeadIdsByPhoneNoContainer>();
            while (reader.Read())
            {
                container.Add(this.GetLeadLeadIdsByPhoneNoFromDataReader(reader));
            }
            return container;

        }
        /// <summary>
        /// Each container gets only its LeadId; no other column is read.
        /// </summary>
        protected virtual LeadIdsByPhoneNoContainer GetLeadLeadIdsByPhoneNoFromDataReader(IDataReader reader)
        {
            LeadIdsByPhoneNoContainer container = new LeadIdsByPhoneNoContainer();
            container.LeadId = base.GetLong(reader, "intLeadID");
            return container;
        }
        #endregion
        #region LeadMaintenanceTableContainer
        /// <summary>
        /// Maps one row of doctor, location and scheduled time for a lead, and the scheduled date
        /// column lands in TimeStamp. There is no list version, and MaintenanceDataRetrieve returns
        /// a single container.
        /// </summary>
        protected virtual LeadMaintenanceTableContainer GetLeadMaintenanceTableContainerFromDataReader(IDataReader reader)
        {
            LeadMaintenanceTableContainer container = new LeadMaintenanceTableContainer();
            container.LeadId                                = base.GetLong(reader, "intLeadID");
            container.DoctorId                              = base.GetInteger(reader, "intDoctorID");
            container.LocationId                            = base.GetInteger(reader, "intLocationID");
            container.TimeStamp                             = base.GetDateTime(reader, "dtScheduleDateTime");
            return container;
        }
        #endregion
        #region LeadPossibleDuplicateContainer
        /// <summary>
        /// Maps the name, contact and HL7 fields used to compare a lead with a possible duplicate,
        /// plus its account.
        /// </summary>
        protected virtual LeadPossibleDuplicateContainer GetLeadPossibleDuplicateContainerFromDataReader(IDataReader reader)
        {
            LeadPossibleDuplicateContainer container = new LeadPossibleDuplicateContainer();
            container.LeadId                   = base.GetLong(reader, "intLeadId");
            container.FirstName                = base.GetString(reader, "strCustomerFirstName");
            container.LastName                 = base.GetString(reader, "strCustomerLastName");
            container.EmailAddress             = base.GetString(reader, "strCustomerMail");
            container.PhoneNumber              = base.GetString(reader, "strPhone1");
            container.PhoneNumber2             = base.GetString(reader, "strPhone2");
            container.HL7Id                    = base.GetString(reader, "HL7PatientId");
            // WasConverted is read from the IsHL7Send column, the same column the view mapper
            // stores as HL7Sent.
            container.WasConverted             = base.GetBoolean(reader, "IsHL7Send");
            container.AccountId                = base.GetInteger(reader, "intAccountId");
            return container;
        }
        /// <summary>
        /// One possible-duplicate entry per remaining row; FindPossibleMatch declares this list
        /// type.
        /// </summary>
        protected virtual List<LeadPossibleDuplicateContainer> GetLeadPossibleDuplicateContainerCollectionFromDataReader(IDataReader reader)
        {
            List<LeadPossibleDuplicateContainer> container = new List<LeadPossibleDuplicateContainer>();
            while (reader.Read())
            {
                container.Add(this.GetLeadPossibleDuplicateContainerFromDataReader(reader));
            }
            return container;

        }

        #endregion
        #region NotQualifiedLeadContainer 
        /// <summary>
        /// One entry per remaining row of not-qualified leads; an empty reader gives an empty list.
        /// </summary>
        protected virtual List<NotQualifiedLeadContainer> GetNotQualifyLeadDetailsContainerCollectionFromDataReader(IDataReader reader)
        {
            List<NotQualifiedLeadContainer> container = new List<NotQualifiedLeadContainer>();
            while (reader.Read())
            {
                container.Add(this.GetNotQualifyLeadDetailsContainerFromDataReader(reader));
            }
            return container;

        }

        /// <summary>
        /// Maps a row that combines lead, call, rep and practice details with a TOTALRECORD column.
        /// </summary>
        protected virtual NotQualifiedLeadContainer GetNotQualifyLeadDetailsContainerFromDataReader(IDataReader reader)
        {
            NotQualifiedLeadContainer contariner = new NotQualifiedLeadContainer();
            contariner.LeadId                           = base.GetLong(reader, "intLeadID");
            contariner.AccountId                        = base.GetInteger(reader, "intAccountId");
            contariner.PostDate                         = base.GetDateTime(reader, "dtLeadPosted");
            contariner.CallDuration                     = base.GetInteger(reader, "CallDuration");
            contariner.CustomerFirstName                = base.GetString(reader, "strCustomerFirstName");
            contariner.CustomerLasttName                = base.GetString(reader, "strCustomerLastName");
            contariner.PhoneCall                        = base.GetBoolean(reader, "IsPhoneCall");
            contariner.UserName                         = base.GetString(reader, "strRepsName");
            contariner.DeleteDescription                = base.GetString(reader, "DeleteDescription");
            contariner.MainAccountID                    = base.GetInteger(reader, "intMainAccountID");
            contariner.NameOfPractice                   = base.GetString(reader, "strNameOfPractice");
            contariner.SourceName                       = base.GetString(reader, "strLeadSourceName");
            contariner.Phone                            = base.GetString(reader, "strPhone1");
            // Total is copied from each row's TOTALRECORD column, so every element carries the
            // value its own row held rather than a count worked out here.
            contariner.Total                            = base.GetInteger(reader, "TOTALRECORD");
            return contariner;
        }
        #endregion

        #region ProcedureCompletedLeadSearchContainer
        /// <summary>
        /// One entry per remaining row, built by the mapper below.
        /// </summary>
        protected virtual List<ProcedureCompletedLeadSearchContainer> GetProcedureCompletedLeadSearchContainerCollectionFromDataReader(IDataReader reader)
        {
            List<ProcedureCompletedLeadSearchContainer> container = new List<ProcedureCompletedLeadSearchContainer>();
            while (reader.Read())
            {
                container.Add(this.ProcedureCompletedLeadSearchDetailsContainerFromDataReader(reader));
            }
            return container;

        }

        /// <summary>
        /// Reads just three columns per row: first name, last name and first phone.
        /// </summary>
        protected virtual ProcedureCompletedLeadSearchContainer ProcedureCompletedLeadSearchDetailsContainerFromDataReader(IDataReader reader)
        {
            ProcedureCompletedLeadSearchContainer contariner = new ProcedureCompletedLeadSearchContainer();
            contariner.CustomerFirstName                = base.GetString(reader, "strCustomerFirstName");
            contariner.CustomerLasttName                = base.GetString(reader, "strCustomerLastName");
            contariner.Phone                            = base.GetString(reader, "strPhone1");
            return contariner;
        }

        #endregion

        #region HTMLEncodeDecodeContainer
        /// <summary>
        /// One entry per remaining row; GetHTMLEncodeDecode declares this list type.
        /// </summary>
        protected virtual List<HTMLEncodeDecodeContainer> GetHTMLEncodeDecodeContainerCollectionFromDataReader(IDataReader reader)
        {
            List<HTMLEncodeDecodeContainer> container = new List<HTMLEncodeDecodeContainer>();
            while (reader.Read())
            {
                container.Add(this.GetHTMLEncodeDecodeContainerFromDataReader(reader));
            }
            return container;

        }

        /// <summary>
        /// Maps a serial number and a paired encoded and decoded string from each row.
        /// </summary>
        protected virtual HTMLEncodeDecodeContainer GetHTMLEncodeDecodeContainerFromDataReader(IDataReader reader)
        {
            HTMLEncodeDecodeContainer contariner = new HTMLEncodeDecodeContainer();
            contariner.SlNo                             = base.GetInteger(reader, "SlNo");
            contariner.HTMLEncode                       = base.GetString(reader, "HTMLEncode");
            contariner.HTMLDecode                       = base.GetString(reader, "HTMLDecode");
            return contariner;
        }

        #endregion

        #endregion


        #region Abstract Methods

        #region LeadCommPreference

        /// <summary>
        /// Derived providers implement every member below. Callers reach them through Instance, so
        /// each call runs the version in the configured subclass.
        /// </summary>
        public abstract LeadCommPreferenceContainer RetrieveCommPreferencesByLeadId(long leadId, int accountId);
        
		public abstract List<LeadIdsByPhoneNoContainer> RetrieveLeadIdsByPhoneNo(string phoneno, int accountId);

	       public abstract long LeadCommPreference_AddUpdate(LeadCommPreferenceContainer container);

        public abstract long LeadIdsByPhoneNo_Update(string phoneno, int accountid);
        #endregion

        #region LeadMaintenanceTable
	        public abstract LeadMaintenanceTableContainer MaintenanceDataRetrieve(long leadId);
	        #endregion

        #region Retrieve
        /// <summary>
        /// Takes an account and a message type id and returns HL7 summaries, the type that
        /// GetLeadHL7SummaryContainerCollectionFromDataReader builds.
        /// </summary>
        public abstract List<LeadHL7SummaryContainer> GetForHL7(int accountId, int messageTypeId);

        /// <summary>
        /// Three single-lead lookups are declared here, each scoped to an account: by lead id, by
        /// HL7 id, and by lead id with status ignored.
        /// </summary>
        public abstract LeadDetailsContainer GetByLeadId(long leadId, int accountId);

        public abstract LeadDetailsContainer RetrieveByHL7Id(string hl7Id, int accountId);

        public abstract LeadDetailsContainer RetreiveLeadByLeadId_IgnoreStatus(long leadId, int accountId);

        public abstract LeadDetailsContainer GetByPhoneCallDetails(int accountId, string firstName, string lastName, string phoneNumber);

        #endregion

        #region GetDetailsById

        public abstract LeadDetailsViewContainer GetDetailViewByLeadId(long leadId, int accountId);


        #endregion

        #region Get Leads by AccountID

        /// <summary>
        /// Paged query: pageIndex and pageSize choose the slice. totalCount is an out parameter, so
        /// C# requires every implementation to assign it before returning, and callers get the
        /// overall count alongside one page.
        /// </summary>
        public abstract List<LeadDetailsContainer> GetByAccountId(int accountId, bool isDeleted, int pageIndex, int pageSize, out int totalCount);
        #endregion

        #region Get Possible Duplicates  -> WebUI

        /// <summary>
        /// The web duplicate search takes date of birth as a non-nullable DateTime, so a caller
        /// without a birth date still has to pass some DateTime value; the API searches below take
        /// no date.
        /// </summary>
        public abstract List<LeadDetailsContainer> GetPossibleDuplicates(int accountId, string firstName, string lastName, string emailAddress, string phone1, string phone2, DateTime dob, string hl7Id);

        #endregion

        #region Find Possible Duplicates -> API
        /// <summary>
        /// The API searches differ in their inputs. The Twilio variant takes only a name and one
        /// phone, while the other three also take a second phone, email and HL7 id.
        /// FindPossibleMatch returns the smaller LeadPossibleDuplicateContainer instead of full
        /// lead details.
        /// </summary>
        public abstract List<LeadDetailsContainer> FindExistingTwilioLead(int accountId, string firstName, string lastName, string phone);

        public abstract List<LeadDetailsContainer> FindExistingLead(int accountId, string firstName, string lastName, string phone, string phone2, string emailAddress, string hl7Id);

        public abstract List<LeadDetailsContainer> FindExistingHL7Lead(int accountId, string firstName, string lastName, string phone, string phone2, string emailAddress, string hl7Id);

        public abstract List<LeadPossibleDuplicateContainer> FindPossibleMatch(int accountId, string firstName, string lastName, string phone, string phone2, string emailAddress, string hl7Id);

        #endregion

        #region Retrieve Clones
        /// <summary>
        /// Paged like GetByAccountId but also sorted by sortBy and sortDirection; the
        /// implementation must assign totalCount as an out value.
        /// </summary>
        public abstract List<CloneDetailsContainer> RetrieveClonesByAccountId(int accountId, bool isDeleted, string sortBy, string sortDirection, int pageIndex, int pageSize, out int totalCount);
        #endregion

        #region Auto Complete List

        public abstract List<LeadDetailsContainer> AutoComplete(int accountId, string query);
        #endregion
        #region Get Lead List

        /// <summary>
        /// Filter, sort and paging in one call. The long run of int and string parameters means
        /// positional callers must keep this exact order, and totalCount must be assigned as an out
        /// value.
        /// </summary>
        public abstract List<LeadDetailsContainer> GetLeadList(int accountId, int leadId, int customerId, string leadName, int leadStatus, DateTime from, DateTime to, string sort, int orderBy, string filterBy, int leadType, bool isVoiceStar, int hearSourceId, int leadSourceId, int viewOption, int pageIndex, int pageSize, out int totalCount);
        public abstract List<LeadDetailsContainer> RunSql(string sql);

        #endregion

        #region NotQualifiedLead
        /// <summary>
        /// Unlike the other paged queries, paging comes in as PageNo and Records, the dates are
        /// strings, and there is no out total; each NotQualifiedLeadContainer carries its row's
        /// TOTALRECORD value instead.
        /// </summary>
        public abstract List<NotQualifiedLeadContainer> NotQualifiedLead(int leadId, int accountId, int Status, int PageNo, int Records, string FromDate, string ToDate, string SortBy, string SortType,string CustomerName);

        #endregion
         
        #region Update 

        /// <summary>
        /// UpdateLeadDetails
        /// </summary>
        /// <param name="UpdateleadContainer"></param>
        /// <returns></returns>		
        public abstract long UpdateLeadDetails(updateleadContainer UpdateleadContainer);
        /// <summary>
        /// UpdateLeadDetailsForAppointment
        /// </summary>
        /// <param name="updateleadAppointmentContainer"></param>
        /// <returns></returns>
        public abstract long UpdateLeadDetailsForAppointment(updateleadAppointmentContainer updateleadAppointmentContainer);

        /// <summary>
        /// UpdateLeadDetailsForReminder
        /// </summary>
        /// <param name="updateleadReminderContainer"></param>
        /// <returns></returns>
        public abstract long UpdateLeadDetailsForReminder(updateleadReminderContainer updateleadReminderContainer);

        /// <summary>
        /// UpdateLeadDetailsForProcedure
        /// </summary>
        /// <param name="LeadId"></param>
        /// <param name="Procedures"></param>
        public abstract void UpdateLeadDetailsForProcedure(int LeadId, string Procedures);

        #endregion

        /// <summary>
        /// ProcedureCompletedLeadSearch
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="FromDate"></param>
        /// <param name="ToDate"></param>
        /// <param name="CustomerName"></param>
        /// <returns></returns>
        public abstract List<ProcedureCompletedLeadSearchContainer> ProcedureCompletedLeadSearch(int accountId,string FromDate, string ToDate,string CustomerName);

        #region GetHTMLEncodeDecode
        /// <summary>
        /// GetHTMLEncodeDecode
        /// </summary>
        /// <returns>List of Encodes</returns>
        public abstract List<HTMLEncodeDecodeContainer> GetHTMLEncodeDecode();
        #endregion

        /// <summary>
        /// Returns a lead id as a long for the phone number passed in From.
        /// </summary>
        public abstract long GetLeadIdFromPhone(string From);

	#region Create
	    /// <summary>
	    /// referrerId is optional with a default of 0. C# takes the default from the declaration
	    /// the caller compiles against, so a call through a LeadDetailsProvider reference gets 0
	    /// even if an override declares a different default.
	    /// </summary>
	    public abstract ResultsContainer CreateTwilioLead(
            int accountId
            , int leadSourceId
            , int phoneId
            , string callSid
            , string firstName
            , string lastName
            , string phone
            , string city
            , string zipCode
            , string stateName
            , int referrerId = 0);

	    /// <summary>
	    /// Creates a lead from separate API fields. The positional list must be matched in order:
	    /// dob and now are separate DateTime values, and gender is an int.
	    /// </summary>
	    public abstract ResultsContainer CreateApiLead(int accountId
		    , int leadSourceId
		    , string firstName
		    , string lastName
		    , string phone
		    , string phone2
		    , string emailAddress
		    , string address
		    , string city
		    , string zipCode
		    , string stateName
		    , string comments
		    , int gender
		    , int referrerId
		    , string referrerUrl
		    , string keywords
		    , string gclid
		    , int repId
		    , string procedureData
		    , DateTime dob
		    , DateTime now
		    , int doctorId
		    , int locationId
            , int leadTypeId
       );

	    /// <summary>
	    /// Takes every CreateApiLead argument in the same order, followed by the appointment start
	    /// time, doctor, location and appointment type, so one call carries both the lead and its
	    /// appointment.
	    /// </summary>
	    public abstract ResultsContainer CreateApiAppointment(int accountId
		    , int leadSourceId
		    , string firstName
		    , string lastName
		    , string phone
		    , string phone2
		    , string emailAddress
		    , string address
		    , string city
		    , string zipCode
		    , string stateName
		    , string comments
		    , int gender
		    , int referrerId
		    , string referrerUrl
		    , string keywords
		    , string gclid
		    , int repId
		    , string procedureData
		    , DateTime dob
		    , DateTime now
		    , int doctorId
		    , int locationId
            , int leadTypeId
            , DateTime appointmentStartTime
		    , int appointmentDoctorId
		    , int appointmentLocationId
		    ,  int appointmentTypeId
    );

        /// <summary>
        /// Takes a whole LeadDetailsContainer instead of separate fields and returns the same
        /// ResultsContainer shape as the create methods.
        /// </summary>
        public abstract ResultsContainer CreateUpdateHL7Lead(LeadDetailsContainer leadDetails);

        #region Phone at Not Qualify To Lead Received
        /// <summary>
        /// Takes an existing LeadDetailsContainer together with the tracking fields that
        /// CreateApiLead receives separately.
        /// </summary>
        public abstract ResultsContainer UpdateApiLead(LeadDetailsContainer leadDetails, string gclid, string procedureData, string referrerUrl, int referrerId, string keywords, DateTime now);

        #endregion

        /// <summary>
        /// The manual path takes a caller-supplied leadPosted time and no address, gender or birth
        /// date.
        /// </summary>
        public abstract ResultsContainer CreateManualLead(int accountId, int repId, int leadSourceId, int referrerId, string keywords, string firstName, string lastName, string phone, string phone2, string emailAddress, string comments, DateTime leadPosted);

        /// <summary>
        /// The parameter order differs from CreateApiLead near the end: leadTypeId comes before
        /// doctorId and locationId here, so arguments copied from a CreateApiLead call must be
        /// reordered.
        /// </summary>
        public abstract ResultsContainer CreateImportedLead( int accountId,
         int leadSourceId,
         string firstName,
         string lastName,
         string phone,
         string phone2,
         string emailAddress,
         string address,
         string city,
         string zipCode,
         string stateName,
         string comments,
         int gender,
         int referrerId,
         string referrerUrl,
         string keywords,
         string gclid,
         int repId,
         string procedureData,
         DateTime dob,
         DateTime now,
         int leadTypeId,
         int doctorId,
         int locationId);
        


        #endregion
        
        #region Business Rules

        public abstract void UpdateStateOrRegion(long leadID, string state);

        /// <summary>
        /// Sets lead status and consult status together in one call.
        /// </summary>
        public abstract void UpdateStatus(long leadId, int leadStatus, int consultStatus);

        /// <summary>
        /// The email and text setters return a bool and take an updateFrom string. doNotEmail and
        /// doNotText have the stored do-not sense, which is the inverse of what the
        /// LeadDetailsContainer constructor receives from the mapper above.
        /// </summary>
        public abstract bool SetLeadEmailCommunicationPreference(int accountId, long leadId, bool doNotEmail, string updateFrom);

        public abstract bool SetLeadTextCommunicationPreference(int accountId, long leadId, bool doNotText, string updateFrom);

        public abstract void UpdateLeadSource(long leadId, int leadSourceId, int referrerId, string referringUrl, string keywords);
        
        public abstract void UpdateReferredBy(long leadId, int accountId, string referredBy);

        public abstract void UpdateLeadDetailsValue(long leadID);

        public abstract void UpdateByLeadId(long leadId, LeadDetailsContainer container);

        public abstract void CreatePossibleDuplicate(int accountId, long leadId, long dupId);

        /// <summary>
        /// Takes the HL7 id to assign together with the rep and a wasAutoPushed flag; ResetHL7Data
        /// takes only the account and lead.
        /// </summary>
        public abstract void ConvertToHL7(int accountId, long leadId, int repId, string hl7Id, bool wasAutoPushed);

        public abstract void ResetHL7Data(int accountId, long leadId);

        public abstract void PersistLeadDetails(PersistDetailsContainer container);

        public abstract void PersistMergedLead(MergedLeadContainer container);

        public abstract void PushToEMR(long leadId, int repId);

        public abstract void MaintenanceDataUpdate(LeadMaintenanceTableContainer lead);

        /// <summary>
        /// UpdateConsultationDate
        /// </summary>
        /// <param name="leadId"></param>
        /// <param name="timestamp"></param>
        public abstract void UpdateConsultationDate(long leadId, DateTime timestamp);

        /// <summary>
        /// UpdateResponseTime
        /// </summary>
        /// <param name="leadId"></param>
        /// <param name="responseTime"></param>
        public abstract void UpdateResponseTime(long leadId, int responseTime);

        /// <summary>
        /// UpdateAttachDocument
        /// </summary>
        /// <param name="leadId"></param>
        /// <param name="documentName"></param>
        public abstract void UpdateAttachDocument(long leadId, string documentName);
        
        /// <summary>
        /// UpdateClickToCallDefaultNo
        /// </summary>
        /// <param name="RepId"></param>
        /// <param name="DefaultNo"></param>
        public abstract void UpdateClickToCallDefaultNo(int RepId, string DefaultNo);
        
        /// <summary>
        /// CheckLeadDeletePassword
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        public abstract bool CheckLeadDeletePassword(int accountId, string password);

        /// <summary>
        /// Marks the lead as deleted
        /// </summary>
        /// <param name="leadId"></param>
        /// <param name="accountId"></param>
        /// <param name="userId"></param>
        /// <param name="reason"></param>
        /// <param name="description"></param>
        /// <returns></returns>
        public abstract bool MarkAsDeleted(long leadId, int accountId, int userId, int reason, int description);

         /// <summary>
        /// UpdateAssignedRep
        /// </summary>
        /// <param name="leadID"></param>
        /// <param name="repId"></param>
        /// <returns></returns>
        public abstract bool UpdateAssignedRep(long leadID, int repId);

        /// <summary>
        /// UpdateMaintenanceTable
        /// </summary>
        /// <param name="leadId"></param>
        /// <param name="doctorId"></param>
        /// <param name="locationId"></param>
        /// <param name="scheduled"></param>
        /// <returns></returns>
        public abstract bool UpdateMaintenanceTable(long leadId, int doctorId, int locationId, DateTime scheduled);


        /// <summary>
        /// The lead ids arrive as one string and the kept details as separate fields. dob is
        /// nullable, so a merge can go ahead without a birth date, and gender is the bool isMale
        /// instead of the int codes used elsewhere.
        /// </summary>
        public abstract void MergeLeads(string leadIds, string firstName, string lastName, string address, string city, int stateId, string postalCode, string emailAddress, string phone1, string phone2, bool isMale, DateTime? dob, string hl7Id);
        #endregion

        #endregion
    }

}
