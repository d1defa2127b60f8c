// Stand-in for the search service's advanced search criteria (AdvancedSearchCriteria, AdvancedSearchCriteriaList in MELRILIX.Pfx.Document.Services.SearchService).
namespace MELRILIX.Pfx.Document.Services.SearchService
{
    using System.Collections.Generic;

    /// <summary>One criterion of an advanced search; its members are added by the callers that set them.</summary>
    public partial class AdvancedSearchCriteria
    {
    }

    public class AdvancedSearchCriteriaList : List<AdvancedSearchCriteria>
    {
    }
}
