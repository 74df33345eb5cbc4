/*
 * Connects a queue of HL7 message rows, a revenue queue and a web API lead queue to the
 * SiteProvider.LeadQueue data provider. Message rows are written with InsertLeadData, fetched with
 * RetrieveLeadDataForProcessing and flagged with MarkLeadQueueAsProcessed. CheckStatus, Query and
 * the retrieval methods read the same rows. Only message rows are converted:
 * GetLeadQueueFromContainer and GetLeadQueueContainerFromLeadQueue copy the same 38 values
 * positionally, and the list converter maps each row in order. The revenue and web API methods
 * hand DAL containers back and forth untouched.
 */
namespace PELVELIN.BLL.LeadQueue
{
    #region Using Directives
    using System;
    using System.Collections.Generic;
    using PELVELIN.DAL;
    #endregion

    /// <summary>
    /// Entity logic for objects retrieved from the LeadQueue table.
    /// </summary>
    public class LeadQueue : LeadQueueBase
    {
        #region Constructors
        /// <summary>
        /// Creates a new <see cref="LeadQueue"/> instance.
        /// </summary>
        public LeadQueue()
        {
        }

        /// <summary>
        /// Creates a new <see cref="LeadQueue"/> instance.
        /// </summary>
        public LeadQueue(
            long queueId, 
            string hl7MessageId, 
            int hl7MessageTypeId, 
            int accountId, 
            string patientHL7Id, 
            string firstName, 
            string lastName, 
            string emailAddress, 
            string phone1, 
            string phone2, 
            string streetAddress, 
            string streetAddress2, 
            string city, 
            string stateName, 
            string postalCode, 
            DateTime dateOfBirth, 
            bool? isMale, 
            string defaultLocation, 
            string defaultDoctor, 
            string patientComments, 
            string appointmentHL7Id, 
            string appointmentHL7Id2, 
            DateTime appointmentStartTime, 
            int appointmentDuration, 
            string appointmentStatus, 
            string appointmentStatus2, 
            string appointmentLocation, 
            string appointmentLocation2, 
            string appointmentDoctor, 
            string appointmentDoctor2, 
            string appointmentType, 
            string appointmentProcedure, 
            string appointmentComments, 
            string hl7CustomNotes, 
            int emrTypeId, 
            DateTime timeStamp, 
            bool isProcessed, 
            DateTime processedTimeStamp)
        {
            // Assigns all 38 arguments one to one. Four properties differ in name from their
            // parameters: Email takes emailAddress, Address and Address2 take the street address
            // parameters, and CustomNotes takes hl7CustomNotes.
            this.QueueId = queueId;
            this.HL7MessageId = hl7MessageId;
            this.HL7MessageTypeId = hl7MessageTypeId;
            this.AccountId = accountId;
            this.PatientHL7Id = patientHL7Id;
            this.FirstName = firstName;
            this.LastName = lastName; 
            this.Email = emailAddress;
            this.Phone1 = phone1; 
            this.Phone2 = phone2;
            this.Address = streetAddress; 
            this.Address2 = streetAddress2; 
            this.City = city;
            this.StateName = stateName; 
            this.PostalCode = postalCode; 
            this.DateOfBirth = dateOfBirth;
            // IsMale is nullable, so a null isMale stays null rather than becoming false.
            this.IsMale = isMale; 
            this.DefaultLocation = defaultLocation;
            this.DefaultDoctor = defaultDoctor; 
            this.PatientComments = patientComments; 
            this.AppointmentHL7Id = appointmentHL7Id;
            this.AppointmentHL7Id2 = appointmentHL7Id2;
            this.AppointmentStartTime = appointmentStartTime; 
            this.AppointmentDuration = appointmentDuration;
            this.AppointmentStatus = appointmentStatus; 
            this.AppointmentStatus2 = appointmentStatus2;
            this.AppointmentLocation = appointmentLocation; 
            this.AppointmentLocation2 = appointmentLocation2;
            this.AppointmentDoctor = appointmentDoctor;
            this.AppointmentDoctor2 = appointmentDoctor2;
            this.AppointmentType = appointmentType; 
            this.AppointmentProcedure = appointmentProcedure;
            this.AppointmentComments = appointmentComments; 
            this.CustomNotes = hl7CustomNotes;
            this.EmrTypeId = emrTypeId; 
            this.TimeStamp = timeStamp; 
            // IsProcessed and ProcessedTimeStamp are copied as given; nothing in the constructor
            // sets or checks them.
            this.IsProcessed = isProcessed;
            this.ProcessedTimeStamp = processedTimeStamp;
        }
        #endregion

        #region Methods
        public static bool InsertLeadData(PELVELIN.DAL.LeadQueueContainer lead)
        {
            // Inserts a container, not a LeadQueue entity, so an entity must first go through
            // GetLeadQueueContainerFromLeadQueue. Returns the provider's bool.
            return SiteProvider.LeadQueue.Insert(lead);
        }

        public static List<LeadQueue> RetrieveLeadDataForProcessing()
        {
            // Maps the provider's rows into LeadQueue objects in the order received. A null list
            // throws at the converter's foreach.
            return GetLeadQueueCollectionFromContainerCollection(PELVELIN.DAL.SiteProvider.LeadQueue.RetrieveForProcessing());
        }

        public static bool MarkLeadQueueAsProcessed(PELVELIN.DAL.LeadQueueContainer lead)
        {
            // Also takes the container form and returns the provider's bool unchanged; CheckStatus
            // below has the same shape.
            return SiteProvider.LeadQueue.MarkAsProcessed(lead);
        }

        public static bool CheckStatus(PELVELIN.DAL.LeadQueueContainer lead)
        {
            return SiteProvider.LeadQueue.CheckStatus(lead);
        }

        public static List<LeadQueue> Query(PELVELIN.DAL.HL7QuerySearchContainer container, out int totalCount)
        {
            // totalCount is set by the provider's out argument before the rows are mapped.
            return GetLeadQueueCollectionFromContainerCollection(SiteProvider.LeadQueue.Query(container, out totalCount));
        }

        public static List<LeadQueue> RetrieveLastTenMessages(int accountId)
        {
            // Maps the rows the provider returns for the account; the number of rows is decided by
            // the provider call, not by this method.
            return GetLeadQueueCollectionFromContainerCollection(SiteProvider.LeadQueue.RetrieveLastTenMessages(accountId));
        }

        public static LeadQueue RetrieveLastHL7MessageForAppointment(int accountId, string appointmentHL7Id)
        {
            // A null container from the provider gives a null LeadQueue, so callers must check the
            // result.
            return GetLeadQueueFromContainer(SiteProvider.LeadQueue.RetrieveLastHL7MessageForAppointment(accountId, appointmentHL7Id));
        }

        public static void ResetHL7Message(int accountId, long messageId)
        {
            // Passes the account and message id to the provider and returns nothing.
            SiteProvider.LeadQueue.ResetHL7Message(accountId, messageId);
        }

        public static long InsertRevenueQueueItem(RevenueQueueContainer container)
        {
            // Revenue queue items stay RevenueQueueContainer objects; none of the revenue methods
            // convert them.
            return SiteProvider.LeadQueue.InsertRevenueQueueItem(container);
        }

        public static List<RevenueQueueContainer> RetrieveRevenueQueueItemsByAccountId(int accountId)
        {
            return SiteProvider.LeadQueue.RetrieveRevenueQueueItemsByAccountId(accountId);
        }

        public static RevenueQueueContainer RetrieveRevenueQueueItemBHL7Id(int accountId, string hl7RevenueId)
        {
            // Looks up one revenue item by account and HL7 revenue id and returns the container as
            // is.
            return SiteProvider.LeadQueue.RetrieveRevenueQueueItemByHL7Id(accountId, hl7RevenueId);
        }

        public static int DeleteRevenueQueueItemsByAccountId(int accountId)
        {
            // Returns the provider's int for the delete unchanged.
            return SiteProvider.LeadQueue.DeleteRevenueQueueItemsByAccountId(accountId);
        }

        public static  long RevenueQueueInsert(RevenueQueueTransactionContainer container)
        {
            // RevenueQueueInsert and RevenueQueueRetreivePending work on
            // RevenueQueueTransactionContainer, a different type from the RevenueQueueContainer
            // used by the methods above.
            return SiteProvider.LeadQueue.RevenueQueueInsert(container);
        }

        public static bool RevenueQueueUpdateStatus(long queueId, int revenueQueueStatus)
        {
            // Sets the status of one queue id and returns the provider's bool.
            return SiteProvider.LeadQueue.RevenueQueueUpdateStatus(queueId, revenueQueueStatus);
        }

        public static List<RevenueQueueTransactionContainer> RevenueQueueRetreivePending()
        {
            return SiteProvider.LeadQueue.RevenueQueueRetrievePending();
        }

        public static long WebApiInsert(WebApiLeadContainer container)
        {
            // Web API queue rows also stay WebApiLeadContainer objects. Insertion returns the
            // provider's long.
            return SiteProvider.LeadQueue.WebApiInsert(container);
        }

        public static bool WebApiMarkAsProcess(long queueId, bool isSPAM, string processingMessage)
        {
            // Records the isSPAM flag and processing message for one queue id and returns the
            // provider's bool.
            return SiteProvider.LeadQueue.WebApiMarkAsProcess(queueId, isSPAM, processingMessage);
        }

        public static List<WebApiLeadContainer> WebApiRetrievePending()
        {
            return SiteProvider.LeadQueue.WebApiRetrievePending();
        }

        public static WebApiLeadContainer RetrieveById(long id)
        {
            // Returns a single WebApiLeadContainer for the id, unconverted.
            return SiteProvider.LeadQueue.RetrieveById(id);
        }

        public static List<UniqueItemContainer> RetrieveUniqueByType(int accountId, int uniqueItemTypeId)
        {
            // Returns the provider's UniqueItemContainer rows directly.
            return SiteProvider.LeadQueue.RetrieveUniqueByType(accountId, uniqueItemTypeId);
        }

        /// <summary>
        /// Gets a LeadQueueContainer object from the LeadQueue entity.
        /// Used for DataAccessLayer communication
        /// </summary>
        public static LeadQueueContainer GetLeadQueueContainerFromLeadQueue(LeadQueue entity)
        {
            if (entity == null)
                return null;

            // The arguments are positional and many are strings, so their order must match the
            // LeadQueueContainer constructor exactly; swapping Phone1 and Phone2, for example,
            // compiles silently. MessageId from LeadQueueBase is not among the 38 values, so it is
            // not carried into the container.
            return new PELVELIN.DAL.LeadQueueContainer(
                    entity.QueueId,
                    entity.HL7MessageId,
                    entity.HL7MessageTypeId,
                    entity.AccountId,
                    entity.PatientHL7Id,
                    entity.FirstName,
                    entity.LastName,
                    entity.Email,
                    entity.Phone1,
                    entity.Phone2,
                    entity.Address,
                    entity.Address2,
                    entity.City,
                    entity.StateName,
                    entity.PostalCode,
                    entity.DateOfBirth,
                    entity.IsMale,
                    entity.DefaultLocation,
                    entity.DefaultDoctor,
                    entity.PatientComments,
                    entity.AppointmentHL7Id,
                    entity.AppointmentHL7Id2,
                    entity.AppointmentStartTime,
                    entity.AppointmentDuration,
                    entity.AppointmentStatus,
                    entity.AppointmentStatus2,
                    entity.AppointmentLocation,
                    entity.AppointmentLocation2,
                    entity.AppointmentDoctor,
                    entity.AppointmentDoctor2,
                    entity.AppointmentType,
                    entity.AppointmentProcedure,
                    entity.AppointmentComments,
                    entity.CustomNotes,
                    entity.EmrTypeId,
                    entity.TimeStamp,
                    entity.IsProcessed,
                    entity.ProcessedTimeStamp);

        }

        /// <summary>
        /// Gets a LeadQueue object from the LeadQueueContainer.
        /// Used for DataAccessLayer communication
        /// </summary>
        public static LeadQueue GetLeadQueueFromContainer(LeadQueueContainer container)
        {
            if (container == null)
                return null;

            // Mirrors the conversion above in the same 38-argument order, so a round trip keeps
            // every constructor value.
            return new LeadQueue(
                    container.QueueId,
                    container.HL7MessageId,
                    container.HL7MessageTypeId,
                    container.AccountId,
                    container.PatientHL7Id,
                    container.FirstName,
                    container.LastName,
                    container.Email,
                    container.Phone1,
                    container.Phone2,
                    container.Address,
                    container.Address2,
                    container.City,
                    container.StateName,
                    container.PostalCode,
                    container.DateOfBirth,
                    container.IsMale,
                    container.DefaultLocation,
                    container.DefaultDoctor,
                    container.PatientComments,
                    container.AppointmentHL7Id,
                    container.AppointmentHL7Id2,
                    container.AppointmentStartTime,
                    container.AppointmentDuration,
                    container.AppointmentStatus,
                    container.AppointmentStatus2,
                    container.AppointmentLocation,
                    container.AppointmentLocation2,
                    container.AppointmentDoctor,
                    container.AppointmentDoctor2,
                    container.AppointmentType,
                    container.AppointmentProcedure,
                    container.AppointmentComments,
                    container.CustomNotes,
                    container.EmrTypeId,
                    container.TimeStamp,
                    container.IsProcessed,
                    container.ProcessedTimeStamp);

        }

        /// <summary>
        /// Gets a List<LeadQueue> collection of LeadQueue objects from a collection of LeadQueueContainer objects.
        /// Used for DataAccessLayer communication
        /// </summary>
        public static List<LeadQueue> GetLeadQueueCollectionFromContainerCollection(List<LeadQueueContainer> recordSet)
        {
            // Maps in order. A null element yields a null entry, and a null recordSet throws
            // NullReferenceException.
            List<LeadQueue> returnLeadQueue = new List<LeadQueue>();

            foreach (LeadQueueContainer container in recordSet)
                returnLeadQueue.Add(GetLeadQueueFromContainer(container));

            return returnLeadQueue;
        }
        #endregion
    }
}
