/*
 * Holds two serializable data shapes for revenue queue work, a queued revenue item and a revenue
 * transaction, with property storage only and no behavior.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace PELVELIN.DAL
{
    /// <summary>
    /// Container for Revenue Queue items
    /// </summary>
    [Serializable]
    public class RevenueQueueContainer
    {
        #region Properties
        public long QueueId { get; set; }
        public int AccountId { get; set; }
        public string PaymentId { get; set; }
        public string LeadHL7Id { get; set; }
        public double TotalAmount { get; set; }
        public string ProcedureName { get; set; }
        public string ApptHl7Id { get; set; }
        public DateTime PaymentTimestamp { get; set; }
        public int Status { get; set; }
        public int TotalCount { get; set; }
        public bool IsProcessed { get; set; }

        #endregion

        #region Constructors
        /// <summary>
        /// The only constructor takes no parameters, so instances are filled through property
        /// setters or object initializers.
        /// </summary>
        public RevenueQueueContainer() { }
        #endregion
    }

    /// <summary>
    /// Container for Revenue Queue transaction items
    /// </summary>
    [Serializable]
    public class RevenueQueueTransactionContainer
    {
        #region Properties
        public long QueueId { get; set; }
        public int AccountId { get; set; }
        public long LeadId { get; set; }
        public string RevenueHL7Id { get; set; }
        public string LeadHL7Id { get; set; }
        public double PaymentAmount { get; set; }
        public string AppointmentDescription { get; set; }
        public string ApptHl7Id { get; set; }
        public int EMRTypeId { get; set; }
        public DateTime PaymentTimestamp { get; set; }
        /// <summary>
        /// ProcessedStatus is an int here, while RevenueQueueContainer tracks processing with the
        /// IsProcessed bool.
        /// </summary>
        public int ProcessedStatus { get; set; }
        public DateTime ProcessedTimestamp { get; set; }
        /// <summary>
        /// RevenueStatus holds a number and RevenueStatusRaw holds a separate string; nothing in
        /// this class keeps the two in step.
        /// </summary>
        public int RevenueStatus { get; set; }
        public string RevenueStatusRaw { get; set; }
        public DateTime CreateDate { get; set; }

        #endregion
    }
}
