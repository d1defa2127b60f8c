// Stand-in for the remote search service's read of a user's saved grid layouts (MELRILIX.Pfx.Document.Services.SearchService.SearchServiceClient); the client cache (CacheManager) calls it.
namespace MELRILIX.Pfx.Document.Services.SearchService
{
    using System.Linq;
    using MELRILIX.Pfx.Services.InMemory;

    public partial class SearchServiceClient
    {
        /// <summary>The layouts the user of the firm saved for the grid page (none: an empty list).</summary>
        public UserSearchDetails GetUserSearchDetails(long firmIntID, long userIntID, GridLayoutPages gridLayoutPage)
        {
            this.EnsureOpen();
            SearchGridLayoutList layouts = ServiceStore.Read(() =>
            {
                SearchGridLayoutList list = new SearchGridLayoutList();
                foreach (SearchGridLayout layout in ServiceStore.SearchGridLayouts.Where(l =>
                    l.FirmIntID == firmIntID && l.UserIntID == userIntID && l.GridLayoutPage == gridLayoutPage))
                {
                    list.Add(CopyLayout(layout));
                }

                return list;
            });
            return new UserSearchDetails { SearchGridLayoutInfo = layouts };
        }
    }
}
