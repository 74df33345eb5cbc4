/*
 * Describes one cloud integration setup: identity, client credentials, time zone, a per-request
 * record limit, a position marker made of the last message id and its time, one endpoint URL
 * string per operation, and stored authorization state. Every member is a settable auto-property
 * with no logic.
 */
using System;

namespace PELVELIN.DAL
{
    public class CloudApiSetupContainer
    {
        public int Id { get; set; }
        public int EMRTypeId { get; set; }
        public string EMRVersion { get; set; }
        public string Name { get; set; }
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
        public int TimeZoneTypeId { get; set; }       
        public string AuthenticationRedirectUrl { get; set; }
        public string AuthenticationResetRedirectUrl { get; set; }
        public int StatusId { get; set; }
        /// <summary>
        /// A plain int, so nothing here enforces a positive value; zero is its default.
        /// </summary>
        public int MaxRecordsPerRequest { get; set; }
        public long LastMessageId { get; set; }
        /// <summary>
        /// A non-nullable DateTime, so it reads DateTime.MinValue until assigned.
        /// </summary>
        public DateTime LastMessageTimeStamp { get; set; }        
        public string URLAuthorize { get; set; }
        public string URLToken { get; set; }
        public string URLTokenReset { get; set; }        
        public string URLPullStaffMembers { get; set; }       
        public string URLPullLocations { get; set; }       
        public string URLPullProcedures { get; set; }       
        public string URLPullAppointmentTypes { get; set; }       
        public string URLPullAppointmentStatus { get; set; }       
        public string URLLeadSources { get; set; }       
        public string URLPullRevenue { get; set; }       
        public string URLPollPatients { get; set; }       
        public string URLPollAppointments { get; set; }       
        public string URLImportAppointments { get; set; }       
        public string URLImportPatients { get; set; }       
        public string URLPushPatients { get; set; }        
        public string URLPushAppointmentConfirmations { get; set; }
        public string AuthCode { get; set; }
        public string RefreshToken { get; set; }
        /// <summary>
        /// Also non-nullable, so an expiration that was never set reads DateTime.MinValue rather
        /// than null.
        /// </summary>
        public DateTime AuthTokenExpiration { get; set; }
        public string Scope { get; set; }
    }
}
