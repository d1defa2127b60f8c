using MELRILIX.Pfx.Document.Services.SearchService;

namespace MELRILIX.Document.UI.DocumentCentral.Interface.Views
{
    /// <summary>
    /// The file list that the document services build for a view of Document Central (the files of a file
    /// group, or of the entity chosen in the entity file lookup).
    /// </summary>
    public interface IFileListGrid
    {
        /// <summary>
        /// Shows the given documents as the files of the given file group or entity; 0 when they belong to none.
        /// </summary>
        void RefreshDocuments(long id, DocumentSearchResultList documents);
    }
}
