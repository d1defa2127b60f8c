// Stand-in for MELRILIX.Document.UI.Common.UIClasses.CacheManager: the signed-in user's saved grid layouts.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    using System.Linq;
    using MELRILIX.Pfx.Document.Services.AdminService;
    using MELRILIX.Pfx.Document.Services.SearchService;
    using MELRILIX.Pfx.Services.InMemory;

    public static partial class CacheManager
    {
        /// <summary>
        /// The layouts the signed-in user has saved for the grid page (SearchServiceClient.UpdateSearchGridLayout);
        /// an empty list when there are none.
        /// </summary>
        public static UserSearchDetails GetUserSearchDetailsForFileList(GridLayoutPages gridLayoutPage)
        {
            User user = DocumentHelper.GetUser();
            SearchGridLayoutList layouts = new SearchGridLayoutList();
            layouts.AddRange(ServiceStore.SearchGridLayouts.Where(l =>
                l.FirmIntID == user.FirmIntID && l.UserIntID == user.UserIntID && l.GridLayoutPage == gridLayoutPage));

            return new UserSearchDetails { SearchGridLayoutInfo = layouts };
        }
    }
}
