/*
 * Holds one account's appointment notification template text and its active flag.
 */
namespace PELVELIN.DAL
{
    public class ApptNotificationTemplateContainer
    {
        public int AccountID { get; set; }
        public string ApptNotificationTemplate { get; set; }
        public bool Active { get; set; }
    }
}
