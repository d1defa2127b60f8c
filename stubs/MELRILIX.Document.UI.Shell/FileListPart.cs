// Stand-in for the file lists the shell's document module hands the module as smart parts (its implementation of MELRILIX.Document.UI.DocumentCentral.Interface.Views.IFileListGrid).
namespace MELRILIX.Document.UI.Shell.Views
{
    using System.Linq;
    using System.Windows.Controls;
    using MELRILIX.Document.UI.DocumentCentral.Interface.Views;
    using MELRILIX.Pfx.Document.Services.SearchService;

    /// <summary>A plain list of the names of the documents it is given.</summary>
    public class FileListPart : ListBox, IFileListGrid
    {
        public void RefreshDocuments(long id, DocumentSearchResultList documents)
        {
            ItemsSource = (documents ?? new DocumentSearchResultList()).Select(d => d.FileName).ToList();
        }
    }
}
