// Stand-in for MELRILIX.Document.UI.Layout.Interface.Services.IDocumentWorkspaceService: the shell's document workspace, which shows the path and the count of what a tab lists.
namespace MELRILIX.Document.UI.Layout.Interface.Services
{
    /// <summary>
    /// The status texts of the shell's document workspace.
    /// </summary>
    public interface IDocumentWorkspaceService
    {
        void SetFilterDataCount(string filterDataCount);

        void SetVirtualFolderPath(string virtualFolderPath);
    }
}
