// Stand-in for MELRILIX.Pfx.Document.Services.SearchService.LeftNavSortOrder: how a list of the left navigation bar is sorted.
namespace MELRILIX.Pfx.Document.Services.SearchService
{
    public enum LeftNavSortOrder
    {
        SortedRecent,
        SortedAlphabetical,
        // The bar stores the alphabetical order and reads it back as Descending: one value.
        Descending = SortedAlphabetical,
    }
}
