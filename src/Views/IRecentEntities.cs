/*
 * Contract for the recent-entities view: it shows a full document list, adds single documents,
 * removes one recent entity or a list of them, refreshes, and reacts to completed context-menu
 * operations.
 */
using MELRILIX.Document.UI.DocumentCentral.Interface.Entities;
using MELRILIX.Pfx.Document.Services.FileService;
using MELRILIX.Document.UI.Common.UIClasses;

namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    public interface IRecentEntities
    {
        void ShowList(DocumentEntityList resultList);
        void ContextMenu_OperationCompleted(StateInfo completedStateInfo);
        void AddItem(DocumentEntity documentEntity);
        void Refresh();
        void RemoveRecentEntityItem(MELRILIX.Pfx.Document.Services.FileService.RecentEntities recentEntity);
        void RemoveRecentEntityList(MELRILIX.Pfx.Document.Services.FileService.RecentEntitiesList recentEntityList);
    }
}
