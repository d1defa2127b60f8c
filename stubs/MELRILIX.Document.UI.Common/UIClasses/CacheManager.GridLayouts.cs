// Stand-in for MELRILIX.Document.UI.Common.UIClasses.CacheManager (grid layouts, document styles): what the client keeps for the signed-in user.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    using System.Windows;
    using MELRILIX.Pfx.Document.Services.SearchService;

    public static partial class CacheManager
    {
        private static object documentStyle;

        /// <summary>
        /// The signed-in user's saved layouts of a grid page, from the search service; <paramref name="refresh"/> asks
        /// for a fresh copy, which every call gives here.
        /// </summary>
        public static UserSearchDetails GetUserSearchDetailsForFileList(GridLayoutPages gridLayoutPage, bool refresh)
        {
            var user = DocumentHelper.GetUser();
            using (var client = new SearchServiceClient("SearchServiceEndpoint"))
            {
                return client.GetUserSearchDetails(user.FirmIntID, user.UserIntID, gridLayoutPage);
            }
        }

        /// <summary>
        /// The shared styles of the document views, by key. No styles ship with the stand-in: the dictionary is
        /// empty, so a looked-up style is null and the grid keeps its own.
        /// </summary>
        public static ResourceDictionary GetResourceFromDocumentStyle()
        {
            if (documentStyle == null)
            {
                documentStyle = new ResourceDictionary();
            }

            return (ResourceDictionary)documentStyle;
        }
    }
}
