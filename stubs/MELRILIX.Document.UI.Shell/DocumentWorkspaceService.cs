// Stand-in for the shell layout's document workspace (its implementation of MELRILIX.Document.UI.Layout.Interface.Services.IDocumentWorkspaceService).
namespace MELRILIX.Document.UI.Shell.Services
{
    using System.Windows;
    using MELRILIX.Document.UI.Layout.Interface.Services;
    using MELRILIX.Pfx.Document.Services.SearchService;

    /// <summary>The document workspace is the host's main window; it keeps the status texts the views set.</summary>
    public partial class DocumentWorkspaceService : IDocumentWorkspaceService
    {
        private readonly Window _window;
        private bool _allowWordSearch;

        public DocumentWorkspaceService(Window window)
        {
            _window = window;
        }

        public void BringToFocus()
        {
            if (_window.WindowState == WindowState.Minimized)
                _window.WindowState = WindowState.Normal;
            _window.Activate();
        }

        public string VirtualFolderPath { get; private set; }

        public string FilterDataCount { get; private set; }

        public SavedSearch SavedSearch { get; private set; }

        public void SetSavedSearchInfo(SavedSearch savedSearch)
        {
            SavedSearch = savedSearch;
        }

        public void SetVirtualFolderPath(string path)
        {
            VirtualFolderPath = path;
        }

        public void SetFilterDataCount(string countText)
        {
            FilterDataCount = countText;
        }

        /// <summary>The host's quick search is the shell's; the flag is kept for it.</summary>
        public void SetAllowWordSearchFlag(bool allowWordSearch)
        {
            _allowWordSearch = allowWordSearch;
        }
    }
}
