// Stand-in for MELRILIX.Document.UI.Layout.Interface.Services.IDocumentWorkspaceService and its implementation: the shell's document workspace (its status line).
namespace MELRILIX.Document.UI.Layout.Interface.Services
{
    /// <summary>The document workspace of the shell's layout, which the host registers as a service.</summary>
    public interface IDocumentWorkspaceService
    {
        /// <summary>Shows how many records the current list holds (empty: none shown).</summary>
        void SetFilterDataCount(string filterDataCount);

        /// <summary>Shows the path of the folder the current list shows (empty: none shown).</summary>
        void SetVirtualFolderPath(string virtualFolderPath);
    }

    /// <summary>Keeps what the views tell the workspace to show; the host registers it.</summary>
    public class DocumentWorkspaceService : IDocumentWorkspaceService
    {
        private string filterDataCount = string.Empty;
        private string virtualFolderPath = string.Empty;

        public void SetFilterDataCount(string filterDataCount)
        {
            this.filterDataCount = filterDataCount ?? string.Empty;
        }

        public void SetVirtualFolderPath(string virtualFolderPath)
        {
            this.virtualFolderPath = virtualFolderPath ?? string.Empty;
        }
    }
}
