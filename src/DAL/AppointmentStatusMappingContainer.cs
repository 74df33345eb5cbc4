/*
 * Ties an account's status mapping text to an appointment status id and derives a status name by
 * grouping the ids.
 */
using System.Web.UI.WebControls.WebParts;

namespace PELVELIN.DAL
{
    public class AppointmentStatusMappingContainer
    {
        public int Id { get; set; }
        public int AccountId { get; set; }
        public string Mapping { get; set; }
        public int AppointmentStatusId { get; set; }

        public string AppointmentStatusName
        {
            get
            {
                // Ids 0, 2 and 5 give "Booked"; 3, 4 and 7 give "Completed"; 6 gives an empty
                // string; and unlisted ids such as 9 or -1 fall through to "Booked".
                switch(this.AppointmentStatusId)
                {
                    case 0:
                    case 2:
                    case 5:
                        return "Booked";
                    case 1:
                        return "Canceled";
                    case 7:
                    case 4:
                    case 3:                    
                        return "Completed";
                    case 8:
                        return "NoShow";
                    case 6:
                        return "";
                }

                return "Booked";
            }
        }
    }
}
