/*
 * Pairs an account's external id and mapping text with an appointment type id, and turns that id
 * into a display name: ids 0 through 7 map to fixed labels, and any other id falls back to
 * "Consult".
 */
using System.Web.UI.WebControls.WebParts;

namespace PELVELIN.DAL
{
public class AppointmentProfileMappingContainer
{
public int Id { get; set; }
public int AccountId { get; set; }
public string ExternalId { get; set; }
public string Mapping { get; set; }
public int AppointmentTypeId { get; set; }

public string AppointmentType
{
get
{
switch (this.AppointmentTypeId)
{
case 0:
return "Unknown";
case 1:
return "Surgery";
case 2:
return "Consult";
case 3:
return "Office Visit";
case 4:
return "Follow Up";
case 5:
return "Pre-Op";
case 6:
return "Post-Op";
case 7:
return "Non-Patient";
}
return "Consult";
}
}
}
}
