using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.SmartParts;

namespace MELRILIX.Document.UI.DocumentCentral.Interface.Services
{
    /// <summary>
    /// Shows the Document Central lists in a workspace of another part of the shell (the dashboard). Each method
    /// adds a new view to the given work item; a null smart part info shows it with the workspace's defaults.
    /// </summary>
    public interface IDashBoardService
    {
        void ShowFileDiscussion(WorkItem workItem, IWorkspace workspace, SmartPartInfo smartPartInfo);
        void ShowCheckedOutFiles(WorkItem workItem, IWorkspace workspace, SmartPartInfo smartPartInfo);
        void ShowPendingApprovalDocuments(WorkItem workItem, IWorkspace workspace, SmartPartInfo smartPartInfo);
        void ShowShareSafeActiveFiles(WorkItem workItem, IWorkspace workspace, SmartPartInfo smartPartInfo);
        void ShowDocumentEntityFileLookup(WorkItem workItem, IWorkspace workspace, SmartPartInfo smartPartInfo);
    }
}
