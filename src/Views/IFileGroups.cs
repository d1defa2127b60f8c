/*
 * Contract for a file-groups view that reacts when context-menu operations complete.
 */
using MELRILIX.Document.UI.DocumentCentral.Interface.Entities;

namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    public interface IFileGroups
    {
        void ContextMenu_OperationComplete(StateInfo stateInfo);
    }
}
