/*
 * Defines the integer-backed codes the cloud API data layer uses for sync reporting, for choosing
 * an HL7 integration type, and for naming HL7 message fields and segments. Every member has an
 * explicit value, so casting to or from int yields these numbers however the members are ordered.
 */
using PELVELIN.DAL;
using System.Collections.Generic;

namespace PELVELIN.BLL.CloudApiData
{
    /// <summary>
    /// Zero is Created here, so an unassigned field of this type reads as Created rather than
    /// NoAction.
    /// </summary>
    public enum SyncActionTakenIds
    {
        Created = 0,
        Deleted = 1,
        Updated = 2,
        NoAction = 3,
        Error = 4
    }
    
    public enum SyncReportTypes
    {
        Unknown = 0,
        Locations = 1,
        Members = 2,
        Doctors = 3,
        Procedures = 4,
        AppointmentTypes = 5,
        AppointmentStatus = 6
    }

    /// <summary>
    /// Invalid takes zero, so a default-initialised value is Invalid. Members 5 to 7 each pair one
    /// push method with a different pull method.
    /// </summary>
    public enum HL7IntegrationTypes
    {
        Invalid = 0,
        Mi7 = 1,
        FHIR = 2, 
        FTP = 3,
        JSON = 4,
        FTP_Push_FHIR_Pull = 5,
        FHIR_Push_FTP_Pull = 6,
        JSON_Push_FTP_Pull = 7
    }

    /// <summary>
    /// Values run from 1 to 48 without gaps. Each phone number has a whole-number member plus
    /// separate area code, prefix and suffix members.
    /// </summary>
    public enum HL7MessageProperties
    {
        Unknown = 0,
        MessageTypeId = 1,
        Id = 2,
        LeadHL7Id = 3,
        FirstName = 4,
        LastName = 5,
        FullName = 6,
        Phone1 = 7,
        Phone1_AreaCode = 8,
        Phone1_Prefix = 9,
        Phone1_Suffix = 10,
        Phone2 = 11,
        Phone2_AreaCode = 12,
        Phone2_Prefix = 13,
        Phone2_Suffix = 14,
        EmailAddress = 15,
        Address = 16,
        City = 17,
        State = 18,
        PostalCode = 19,
        DateOfBirth = 20,
        Gender = 21,
        DefaultDoctorId = 22,
        DefaultDoctorName = 23,
        DefaultLocationId = 24,
        DefaultLocationName = 25,
        LeadSourceId = 26,
        LeadSourceName = 27,
        LoggedInRepId = 28,
        LoggedInRepName = 29,
        AppointmentId = 30,
        AppointmentStartTime = 31,
        AppointmentLocationId = 32,
        AppointmentLocationName = 33,
        AppointmentDoctorId = 34,
        AppointmentDoctorName = 35,
        AppointmentProcedureId = 36,
        AppointmentProcedureName = 37,
        AppointmentType = 38,
        AppointmentStatus = 39,
        RevenueHL7Id = 40,
        RevenueTimeStamp = 41,
        RevenueAmount = 42,
        RevenueDescription = 43,
        RevenueLeadHL7Id = 44,
        RevenueAppointmentHL7Id = 45,
        CurrentTimeStamp = 46,
        DravaRenID = 47,
        HL7OutgoingMessageId = 48
    }

    public enum HL7SegmentTypes
    {
        Unknown = 0,
        PID = 1,
        SCH = 2
    }

    public enum HL7BluePrintMessageTypes
    {
        Unknown = 0,
        Patient_New = 1,
        Patient_Updated = 2,
        Appointment_New = 3,
        Appointment_Updated =4,
        Appointment_Canceled = 5,
        Appointment_Rescheduled = 6
    }

}
