// Stand-in for MELRILIX.Document.UI.Layout.Interface.Services.IDocumentWorkspaceService: the document workspace of the shell's layout module.
namespace MELRILIX.Document.UI.Layout.Interface.Services
{
    using MELRILIX.Pfx.Document.Services.SearchService;

    public partial interface IDocumentWorkspaceService
    {
        /// <summary>Shows which saved search the search results come from.</summary>
        void SetSavedSearchInfo(SavedSearch savedSearch);
    }
}
