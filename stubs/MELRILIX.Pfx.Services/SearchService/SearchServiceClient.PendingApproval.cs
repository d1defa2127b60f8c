// Stand-in for the saved grid layouts lookup of the remote search service (MELRILIX.Pfx.Document.Services.SearchService.SearchServiceClient).
namespace MELRILIX.Pfx.Document.Services.SearchService
{
    using System.Linq;
    using MELRILIX.Pfx.Services.InMemory;

    public partial class SearchServiceClient
    {
        /// <summary>The layouts a user saved for one grid page.</summary>
        public UserSearchDetails GetUserSearchDetails(long firmIntID, long userIntID, GridLayoutPages gridLayoutPage)
        {
            this.EnsureOpen();
            return ServiceStore.Read(() => new UserSearchDetails
            {
                SearchGridLayoutInfo = ServiceStore.CopyAll<SearchGridLayout, SearchGridLayoutList>(ServiceStore.SearchGridLayouts.Where(l =>
                    l.FirmIntID == firmIntID && l.UserIntID == userIntID && l.GridLayoutPage == gridLayoutPage)),
            });
        }
    }
}
