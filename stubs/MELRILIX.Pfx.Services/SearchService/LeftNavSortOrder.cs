// Stand-in for MELRILIX.Pfx.Document.Services.SearchService.LeftNavSortOrder: how a list of the left navigation bar is sorted.
namespace MELRILIX.Pfx.Document.Services.SearchService
{
    public enum LeftNavSortOrder
    {
        SortedRecent,
        SortedAlphabetical,
        Descending,
    }
}
