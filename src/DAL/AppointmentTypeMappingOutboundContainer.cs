/*
 * Links an account's mapping text to an appointment type id and derives a display name from that
 * id.
 */
using System.Web.UI.WebControls.WebParts;

namespace PELVELIN.DAL
{
    public class AppointmentTypeMappingOutboundContainer
    {
        public int Id { get; set; }
        public int AccountId { get; set; }
        public string Mapping { get; set; }
        /// <summary>
        /// MappingId is a separate integer from Id, and this class does not link the two.
        /// </summary>
        public int MappingId { get; set; }
        public int AppointmentTypeId { get; set; }

        public string AppointmentType
        {
            get
            {
                // Covers ids 0 to 7 only. Because 8 is not listed here, it falls through to
                // "Consult", whereas AppointmentTypeMappingContainer names it "Minor Procedure".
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
