// Stand-in for the document workspace service of the shell's layout module (MELRILIX.Document.UI.Layout.Interface.Services.IDocumentWorkspaceService): the members the module start uses.
namespace MELRILIX.Document.UI.Layout.Interface.Services
{
    /// <summary>
    /// The document workspace of the shell, which the shell registers on its root work item. Partial: each caller's
    /// members stand in the file of its area.
    /// </summary>
    public partial interface IDocumentWorkspaceService
    {
        /// <summary>Brings the document workspace's window to the front.</summary>
        void BringToFocus();

        /// <summary>Whether the quick search also searches inside the files' words (the firm's setting).</summary>
        void SetAllowWordSearchFlag(bool allowWordSearch);
    }
}
