/*
 * Holds one settable string Value and nothing else.
 */
namespace PELVELIN.BLL.LeadQueue
{
    using PELVELIN.DAL;

    public class UniqueItem
    {
        public string Value
        {
            get;
            set;
        }
    }
}
