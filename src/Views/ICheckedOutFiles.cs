/*
 * Contract for the checked-out files view: it shows a document list, reacts when a context-menu
 * operation completes, and refreshes.
 */
using MELRILIX.Pfx.Document.Services.FileService;
using MELRILIX.Document.UI.DocumentCentral.Interface.Entities;

namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    public interface ICheckedOutFiles
    {
        void ShowList(DocumentEntityList resultList);
        void ContextMenu_OperationComplete(StateInfo completedSate);
        void Refresh();
    }
}
