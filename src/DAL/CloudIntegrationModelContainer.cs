/*
 * Describes an integration model for one EMR type: identifiers, status, lead push and appointment
 * poll type ids, an account count, authentication settings, and one boolean switch per operation.
 * These switches share their names with the URL properties of CloudApiSetupContainer, for example
 * PullLocations and URLPullLocations.
 */
using System;

namespace PELVELIN.DAL
{
    public class CloudIntegrationModelContainer
    {
        public int Id { get; set; }
        public int EMRTypeId { get; set; }
        public int EMRIntegrationTypeId { get; set; }
        public string EMRIntegrationTypeName { get; set; }
        public string Name { get; set; }
        public int StatusId { get; set; }
        public int PushLeadTypeId { get; set; }
        public int PollAppointmentTypeId { get; set; }
        public int AccountCount { get; set; }
        public int AuthenticationType { get; set; }
        /// <summary>
        /// Like every bool here, it defaults to false, so each switch reads false until assigned.
        /// </summary>
        public bool AccountsHaveIndividualAuthentications { get; set; }
        public bool PullStaffMembers { get; set; }
        public bool PullLocations { get; set; }
        public bool PullProcedures { get; set; }
        public bool PullAppointmentTypes { get; set; }
        public bool LeadSources { get; set; }
        public bool PullRevenue { get; set; }
        public bool PollPatients { get; set; }
        public bool PollAppointments { get; set; }
        public bool ImportAppointments { get; set; }
        public bool ImportPatients { get; set; }
        public bool PushPatients { get; set; }
        public bool PushAppointmentConfirmations { get; set; }
        public DateTime IntegrationDate { get; set; }
    }
}
