// Stand-in for the file lists the shell's document module hands the module as smart parts (its implementation of MELRILIX.Document.UI.DocumentCentral.Interface.Views.IFileListGrid).
namespace MELRILIX.Document.UI.Shell.Views
{
    using System;
    using System.Linq;
    using System.Windows.Controls;
    using MELRILIX.Document.UI.DocumentCentral.Interface.Views;
    using MELRILIX.Pfx.Document.Services.SearchService;
    using Microsoft.Practices.CompositeUI.SmartParts;

    /// <summary>A view holding a plain list of the names of the documents it is given; disposing it lets go of the list.</summary>
    [SmartPart]
    public class FileListPart : UserControl, IFileListGrid, IDisposable
    {
        private readonly ListBox _list = new ListBox();

        public FileListPart()
        {
            Content = _list;
        }

        public void RefreshDocuments(long id, DocumentSearchResultList documents)
        {
            _list.ItemsSource = (documents ?? new DocumentSearchResultList()).Select(d => d.FileName).ToList();
        }

        public void Dispose()
        {
            _list.ItemsSource = null;
        }
    }
}
