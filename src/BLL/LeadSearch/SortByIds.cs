/*
 * Declares lead-search filter and sort choices, numbered from 0 by position.
 */
namespace PELVELIN.BLL.LeadSearch
{
    public enum FilterByIds {
        NoFilter,
        ByLeadSource,
        ByStatus,
        ByRep,
        ByLeadType
    }
    public enum SortByIds
    {
        ByDate,
        ByName,
        ByStatus,
        ByRep
    }
}
