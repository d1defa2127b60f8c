// Stand-in for the shell's document workspace service (implements MELRILIX.Document.UI.Layout.Interface.Services.IDocumentWorkspaceService); the host registers it.
namespace MELRILIX.Document.UI.Layout.Interface.Services
{
    /// <summary>
    /// Keeps the texts the active tab gives the document workspace.
    /// </summary>
    public class DocumentWorkspaceService : IDocumentWorkspaceService
    {
        public string FilterDataCount { get; private set; }

        public string VirtualFolderPath { get; private set; }

        public void SetFilterDataCount(string filterDataCount)
        {
            this.FilterDataCount = filterDataCount;
        }

        public void SetVirtualFolderPath(string virtualFolderPath)
        {
            this.VirtualFolderPath = virtualFolderPath;
        }
    }
}
