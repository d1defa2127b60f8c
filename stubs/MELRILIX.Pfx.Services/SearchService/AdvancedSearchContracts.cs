// Stand-in for the search service's advanced search criteria contracts (MELRILIX.Pfx.Document.Services.SearchService.AdvancedSearchCriteria, AdvancedSearchCriteriaList).
namespace MELRILIX.Pfx.Document.Services.SearchService
{
    using System.Collections.Generic;

    /// <summary>
    /// One line of an advanced search. The document services interface only passes lists of these on; the members
    /// come with the callers that read them.
    /// </summary>
    public class AdvancedSearchCriteria
    {
    }

    public class AdvancedSearchCriteriaList : List<AdvancedSearchCriteria>
    {
    }
}
