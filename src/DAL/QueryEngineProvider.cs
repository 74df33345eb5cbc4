/*
 * Declares two data holders: an empty internal container, and a public filter record holding an
 * account, a status, a public flag, type ids, and two string and two integer data slots.
 */
namespace PELVELIN.DAL
{
    internal class QueryEngineContainer
    {
        
    }

    public class QueryFilterContainer
    {
        public int FilterId { get; set; }
        public int AccountId { get; set; }
        public int Status { get; set; }
        public bool IsPublic { get; set; }
        public int FilterTypeId { get; set; }
        public int EntityTypeId { get; set; }
        public string strDataOne { get; set; }
        public string strDataTwo { get; set; }
        public int intDataOne { get; set; }
        public int intDataTwo { get; set; }
    }
}
