/*
 * Creates dashboard panels and places them in a workspace. Each Show method adds a new view of one
 * type to the work item's smart parts under a name made unique by a fresh GUID. It then shows the
 * view with default placement, or with the given SmartPartInfo when one is passed. The checked-out
 * files panel is shown first and filled afterwards by a thread-pool callback. That callback calls
 * the document service and hands the result, or any error, back onto the view's dispatcher.
 */
using MELRILIX.Document.UI.Common.UIClasses;
using MELRILIX.Document.UI.DocumentCentral.Interface.Services;
using MELRILIX.Document.UI.DocumentCentral.Views;
using MELRILIX.Pfx.Document.Services.FileService;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using Resources = Melrilix.Document.Ui.Resources;

namespace MELRILIX.Document.UI.DocumentCentral.Services
{
    public class DashBoardService : IDashBoardService
    {
        #region ctor

        [InjectionConstructor]
        public DashBoardService()
        {
        }

        #endregion
        public void ShowFileDiscussion(WorkItem workItem, IWorkspace workspace, SmartPartInfo smartPartInfo)
        {
            // Appending a new GUID lets repeated calls add separate views instead of colliding on
            // one smart part name.
            var view = workItem.SmartParts.AddNew<Discussions>("DocumentDiscussions" + Guid.NewGuid());
            if (smartPartInfo == null)
                workspace.Show(view);
            else
                workspace.Show(view, smartPartInfo);
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void ShowCheckedOutFiles(WorkItem workItem, IWorkspace workspace, SmartPartInfo smartPartInfo)
        {
            var checkedOutFiles = workItem.SmartParts.AddNew<CheckedOutFiles>("DocumentCheckedOutFiles" + Guid.NewGuid());
            if (smartPartInfo == null)
                workspace.Show(checkedOutFiles);
            else
                workspace.Show(checkedOutFiles, smartPartInfo);
            // The view itself is passed as the callback state and reached through ui, so the
            // service call runs off the UI thread after the empty panel is already visible.
            ThreadPool.QueueUserWorkItem(ui =>
            {
                if (checkedOutFiles == null)
                    return;
                try
                {
                    using (var proxy = new DocumentServiceClient("DocumentServiceEndpoint"))
                    {
                        // Only entries whose ResultType is CheckOut are kept; anything else returned
                        // as recent is dropped before it reaches the list.
                        var documents = proxy.GetRecentFiles(SecurityHelper.IsAccountLicensedForIntegratedPortal()).Where(c => c.ResultType == ResultType.CheckOut).ToCustomList<DocumentEntity, DocumentEntityList>();
                        var view = ((CheckedOutFiles)ui);
                        // Controls must be touched on their own thread, so the list is handed over
                        // through the view's Dispatcher.
                        view.Dispatcher.Invoke(() =>
                            ((CheckedOutFiles)ui).ShowList(documents));
                    }
                }
                catch (Common.DocumentUIException ex)
                {
                    // A DocumentUIException is passed whole to the error display, while any other
                    // exception is reduced to its message text; both are shown on the view's
                    // thread under the central title.
                    checkedOutFiles.Dispatcher.Invoke(() =>
                        ExceptionHelper.DisplayErrorMessage( Resources.Central.Central_Title, ex));
                }
                catch (Exception ex)
                {
                    checkedOutFiles.Dispatcher.Invoke(() =>
                        ExceptionHelper.DisplayErrorMessage( Resources.Central.Central_Title, ex.Message));
                }
            }, checkedOutFiles);
        }

        public void ShowPendingApprovalDocuments(WorkItem workItem, IWorkspace workspace, SmartPartInfo smartPartInfo)
        {
            var view = workItem.SmartParts.AddNew<PendingApproval>("DocumentPendingApproval" + Guid.NewGuid());
            if (smartPartInfo == null)
                workspace.Show(view);
            else
                workspace.Show(view, smartPartInfo);
        }

        public void ShowShareSafeActiveFiles(WorkItem workItem, IWorkspace workspace, SmartPartInfo smartPartInfo)
        {
            var view = workItem.SmartParts.AddNew<ShareSafe>("DocumentShareSafe" + Guid.NewGuid());
            if (smartPartInfo == null)
                workspace.Show(view);
            else
                workspace.Show(view, smartPartInfo);
        }

        public void ShowDocumentEntityFileLookup(WorkItem workItem, IWorkspace workspace, SmartPartInfo smartPartInfo)
        {
            // The generated name is kept in a variable so the view receives the exact key it was
            // added under.
            var smartPartName = "DocumentEntityFileLookup" + Guid.NewGuid();
            var view = workItem.SmartParts.AddNew<EntityFileLookup>(smartPartName);
            view.SmartPartName = smartPartName;
            if (smartPartInfo == null)
                workspace.Show(view);
            else
                workspace.Show(view, smartPartInfo);
        }

    }
}
