// Stand-in for the shell layout's document workspace (its implementation of MELRILIX.Document.UI.Layout.Interface.Services.IDocumentWorkspaceService).
namespace MELRILIX.Document.UI.Shell.Services
{
    using System.Windows;
    using MELRILIX.Document.UI.Layout.Interface.Services;

    /// <summary>The document workspace is the host's main window.</summary>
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

        /// <summary>The host's quick search is the shell's; the flag is kept for it.</summary>
        public void SetAllowWordSearchFlag(bool allowWordSearch)
        {
            _allowWordSearch = allowWordSearch;
        }
    }
}
