// Stand-in for the shell layout's document workspace service (MELRILIX.Document.UI.Layout.Interface.Services.IDocumentWorkspaceService): the members the list views use.
namespace MELRILIX.Document.UI.Layout.Interface.Services
{
    using MELRILIX.Pfx.Document.Services.SearchService;

    /// <summary>The status texts of the shell's document workspace that a list view sets.</summary>
    public partial interface IDocumentWorkspaceService
    {
        /// <summary>Shows which saved search the search results come from.</summary>
        void SetSavedSearchInfo(SavedSearch savedSearch);

        /// <summary>Shows the folder path of the list (empty for a list without one).</summary>
        void SetVirtualFolderPath(string path);

        /// <summary>Shows the count of the list's records.</summary>
        void SetFilterDataCount(string countText);
    }
}
