/*
 * Defines the abstract feedback data provider. The concrete class is named in configuration and
 * created once through Instance. The constructor copies the connection and cache settings from the
 * Feedback section into the DataAdapter base. Subclasses implement the abstract persist and query
 * methods for feedback and review reports. They turn reader rows into containers through the
 * protected mappers here, where each collection helper loops over Read and hands every row to its
 * single-row mapper.
 */
namespace PELVELIN.DAL {
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Data.SqlClient;
	
	/// <summary>
	/// This is an abstract class that describes the Feedback Provider
	/// Provider needs to implement the Container Persist methods
	/// </summary>
	public abstract class FeedbackProvider : DataAdapter {
		#region Members
		
		/// <summary>
		/// Set on the first read of Instance and returned by every later read.
		/// </summary>
		private static FeedbackProvider instance;
		#endregion Members
		
		#region Container Persist Methods
		
		public abstract int AddOrUpdateFeedback(FeedbackContainer container);

        public abstract int UpdateFeedbackStatus(int feedbackId, int newStatus);
       
        public abstract FeedbackContainer GetFeedbackById(int feedbackId);

		/// <summary>
		/// Retrieves a list of feedback entries for the doctor
		/// </summary>
		public abstract List<FeedbackContainer> GetByDoctorId(int accountId, int doctorId);

		/// <summary>
		/// Retrieves AccountFeedbackContainer, which includes total accumulative rating of feedback and total count for valid feedback.
		/// </summary>
		public abstract AccountFeedbackContainer GetByAccountId(int accountId);

        public abstract List<FeedbackContainer> GetListByAccountId(int accountId);
		
        public abstract List<FeedbackMailSentReportContainer> RetriveFeedbackMailSentReport(int accountId, string reportDate, int status);

        public abstract List<ReviewReportConsolidateContainer> RetriveReviewReportConsolidate(int accountId, string fromDate, string toDate, int providerID);

        public abstract List<ReviewReportDetailsContainer> RetriveReviewReportDetails(int accountId, string fromDate, string toDate, string ReviewSite, int providerID, int reviewType);

        public abstract int FeedbackAdd(FeedbackContainer container);
        #endregion

        #region Singleton Instance
        
        /// <summary>
        /// On first access, resolves the configured ProviderType name with Type.GetType, builds it
        /// through its parameterless constructor and casts it to FeedbackProvider. If the name
        /// cannot be resolved, Type.GetType returns null and CreateInstance throws. A type that
        /// does not derive from this class fails the cast.
        /// </summary>
        public static FeedbackProvider Instance {
			get {
				if (instance == null) {
					instance = ((FeedbackProvider)(System.Activator.CreateInstance(Type.GetType(ConfigManager.Settings.Feedback.ProviderType))));
					return instance;
				}
				else {
					return instance;
				}
			}
		}
		#endregion
		
		#region Constructors

		/// <summary>
		/// Constructor added to insure this class is initialized from the configuration file
		/// </summary>
		public FeedbackProvider() {
			// Runs before any derived constructor body, so each concrete provider starts with the
			// Feedback section's connection string and caching settings.
			this.ConnectionString = ConfigManager.Settings.Feedback.ConnectionString;
			this.EnableCaching = ConfigManager.Settings.Feedback.EnableCaching;
			this.CacheDuration = ConfigManager.Settings.Feedback.CacheDuration;
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// Maps the legacy column layout into FeedbackContainer's positional constructor. Here the
		/// rating comes from intRating read as a double, and the comment from strComment. Lead last
		/// name and both doctor names are passed as empty strings, and procedure id and lead
		/// activity id as 0. Arguments are matched by position, so their order must follow the
		/// constructor exactly.
		/// </summary>
		protected virtual FeedbackContainer GetLegacyFeedbackContainerFromDataReader(IDataReader reader) {
			return new FeedbackContainer(GetInteger(reader, "intFeedbackId"),
                   GetLong(reader, "intLeadId"),
				   GetInteger(reader, "intAccountId"),
                   GetInteger(reader, "intDoctorId"),
				   GetInteger(reader, "intLeadSourceId"),
				   GetDouble(reader, "intRating"),
				   GetString(reader, "strComment"),
				   GetString(reader, "strLeadFirstName"),
				   string.Empty,string.Empty,string.Empty,
				   GetString(reader, "strLeadSourceName"),
                   GetString(reader, "strName"),
                   GetString(reader, "strEmail"),
				   GetInteger(reader, "intStatus"),
				   GetBoolean(reader, "boolIsPublish"),
				   0,
                   GetString(reader,"STRProcedureName"),
				   0,
				   GetDateTime(reader, "dtFeedbackDate"));
		}

        /// <summary>
        /// Reads forward until Read returns false. An empty result gives an empty list rather than
        /// null, and the reader is left open at its end.
        /// </summary>
        protected virtual List<FeedbackContainer> GetLegacyFeedbackContainerCollectionFromDataReader(IDataReader reader) {
            List<FeedbackContainer> retValue = new List<FeedbackContainer>();
			while(reader.Read()) {
				retValue.Add(this.GetLegacyFeedbackContainerFromDataReader(reader));
			}
			return retValue;
		}

        /// <summary>
        /// Maps the current layout in the same argument order as the legacy mapper. It takes real
        /// values for the lead and doctor names, the procedure id from intProcedureId, the
        /// procedure name from chrProcedureName and the lead activity id, and it reads publish
        /// state from bitIsPublish and the date from dtCreateDate.
        /// </summary>
        protected virtual FeedbackContainer GetFeedbackContainerFromDataReader(IDataReader reader) {

            return new FeedbackContainer(GetInteger(reader, "intFeedbackId"),
                   GetLong(reader, "intLeadId"),
                   GetInteger(reader, "intAccountId"),
                   GetInteger(reader, "intDoctorId"),
                   GetInteger(reader, "intLeadSourceId"),
                   GetDouble(reader, "fltRating"),
                   GetString(reader, "strComments"),
                   GetString(reader, "strLeadFirstName"),
                   GetString(reader, "strLeadLastName"),
                   GetString(reader, "strDoctorFirstName"),
                   GetString(reader, "strDoctorLastName"),
                   GetString(reader, "strSourceName"),
                   GetString(reader, "strFeedbackUserName"),
                   GetString(reader, "strFeedbackUserEmail"),
                   GetInteger(reader, "intStatus"),
                   GetBoolean(reader, "bitIsPublish"),
                   GetInteger(reader, "intProcedureId"),
                   GetString(reader, "chrProcedureName"),
                   GetInteger(reader, "intLeadActivityId"),
                   GetDateTime(reader, "dtCreateDate"));
        }

        /// <summary>
        /// Arguments follow the FeedbackMailSentReportContainer constructor by position, so a new
        /// or reordered column means changing both places; the two date columns are read
        /// separately, DateTime first and dtScheduleDateTime second.
        /// </summary>
        protected virtual FeedbackMailSentReportContainer RetriveFeedbackMailSentReportContainerFromDataReader(IDataReader reader)
        {

            return new FeedbackMailSentReportContainer(GetInteger(reader, "ScheduledCommId"),
                   GetInteger(reader, "AppointmentId"),
                   GetInteger(reader, "intAccountID"),
                   GetInteger(reader, "intLeadID"),
                   GetString(reader, "strCustomerFirstName"),
                   GetString(reader, "strCustomerLastName"),
                   GetDateTime(reader, "DateTime"),
                   GetDateTime(reader, "dtScheduleDateTime"),
                   GetInteger(reader, "intSchedulePhyician"),
                   GetString(reader, "ProviderFirstName"),
                   GetString(reader, "ProviderLastName"),
                   GetInteger(reader, "StatusId"),
                   GetString(reader, "CommStatus")
                   );
        }

        /// <summary>
        /// Uses the current-layout mapper; an empty result gives an empty list.
        /// </summary>
        protected virtual List<FeedbackContainer> GetFeedbackContainerCollectionFromDataReader(IDataReader reader)
        {
            List<FeedbackContainer> retValue = new List<FeedbackContainer>();
            while (reader.Read())
            {
                retValue.Add(this.GetFeedbackContainerFromDataReader(reader));
            }
            return retValue;
        }


        /// <summary>
        /// This function will return a collection of FeedbackMailSentReport Container based on the passed data reader
        /// </summary>
        /// <param name="reader">An IDataReader which contains executed sp results</param>
        protected virtual List<FeedbackMailSentReportContainer> RetriveFeedbackMailSentReportContainerCollectionFromDataReader(IDataReader reader)
        {
            List<FeedbackMailSentReportContainer> retValue = new List<FeedbackMailSentReportContainer>();
            while (reader.Read())
            {
                retValue.Add(this.RetriveFeedbackMailSentReportContainerFromDataReader(reader));
            }
            return retValue;
        }


		/// <summary>
		/// Reads one summary row: account id, the rating as a double and the count as an integer.
		/// </summary>
		protected virtual AccountFeedbackContainer GetAccountFeedbackContainerFromDataReader(IDataReader reader) {
			return new AccountFeedbackContainer(GetInteger(reader, "intAccountId"),
				GetDouble(reader, "fltRating"),
				GetInteger(reader, "intTotalCount"));
		}

		/// <summary>
		/// Returns one summary per row read; GetByAccountId returns a single container, so choosing
		/// among rows is left to the implementation.
		/// </summary>
		protected virtual List<AccountFeedbackContainer> GetAccountFeedbackContainerCollectionFromDataReader(IDataReader reader) {
			List<AccountFeedbackContainer> retValue = new List<AccountFeedbackContainer>();
			while(reader.Read()) {
				retValue.Add(this.GetAccountFeedbackContainerFromDataReader(reader));
			}
			return retValue;
		}

        /// <summary>
        /// Builds one consolidated entry per row in reader order; an empty result gives an empty
        /// list.
        /// </summary>
        protected virtual List<ReviewReportConsolidateContainer> RetriveReviewReportConsolidateContainerCollectionFromDataReader(IDataReader reader)
        {
            List<ReviewReportConsolidateContainer> retValue = new List<ReviewReportConsolidateContainer>();
            while (reader.Read())
            {
                retValue.Add(this.RetriveReviewReportConsolidateContainerFromDataReader(reader));
            }
            return retValue;
        }

        /// <summary>
        /// One row holds a review site's name with its review, email and text counts, plus the SlNo
        /// and ReviewType integers, in this constructor order.
        /// </summary>
        protected virtual ReviewReportConsolidateContainer RetriveReviewReportConsolidateContainerFromDataReader(IDataReader reader)
        {
            return new ReviewReportConsolidateContainer(GetString(reader, "ReviewSite"),
                   GetInteger(reader, "ReviewCount"),
                   GetInteger(reader, "EmailCount"),
                   GetInteger(reader, "TextCount"),
                   GetInteger(reader, "SlNo"),
                   GetInteger(reader, "ReviewType"));

        }

        /// <summary>
        /// Builds one detail entry per row in reader order; an empty result gives an empty list.
        /// </summary>
        protected virtual List<ReviewReportDetailsContainer> RetriveReviewReportDetailContainerCollectionFromDataReader(IDataReader reader)
        {
            List<ReviewReportDetailsContainer> retValue = new List<ReviewReportDetailsContainer>();
            while (reader.Read())
            {
                retValue.Add(this.RetriveReviewReportDetailsContainerFromDataReader(reader));
            }
            return retValue;
        }

        /// <summary>
        /// Maps a detail row to the review site, lead and lead activity ids, the called and posted
        /// times, the customer names and the message type, in constructor order.
        /// </summary>
        protected virtual ReviewReportDetailsContainer RetriveReviewReportDetailsContainerFromDataReader(IDataReader reader)
        {
            return new ReviewReportDetailsContainer(GetString(reader, "ReviewSite"),
                   GetInteger(reader, "intLeadID"),
                   GetInteger(reader, "intLeadActivityID"),
                   GetDateTime(reader, "dtCalled"),
                   GetDateTime(reader, "dtLeadPosted"),
                   GetString(reader, "strCustomerFirstName"),
                   GetString(reader, "strCustomerLastName"),
                   GetString(reader, "MessageType"));

        }
		#endregion

    }
}
