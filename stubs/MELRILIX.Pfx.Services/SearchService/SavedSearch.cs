// Stand-in for the search service's saved search contract (MELRILIX.Pfx.Document.Services.SearchService.SavedSearch).
namespace MELRILIX.Pfx.Document.Services.SearchService
{
    /// <summary>
    /// A search the user saved. ModuleController only passes it on to the document services; its members come with
    /// the callers that read them (saved searches are not written yet).
    /// </summary>
    public partial class SavedSearch
    {
    }
}
