using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Windows.DataPresenter;
using System.Diagnostics.CodeAnalysis;
using MELRILIX.Document.UI.Common;
using MELRILIX.Document.UI.Common.UIClasses;
using MELRILIX.Document.UI.DocumentCentral.UIClasses;
using MELRILIX.Pfx.Document.Services.AdminService;
using MELRILIX.Pfx.Document.Services.FileService;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Utility;
using System.Collections;

namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    public partial class PendingApproval
    {
        /// <summary>
        /// Handles the Click event of the mnuInReview control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void mnuInReview_Click(object sender, RoutedEventArgs e)
        {
            // The selection used by every menu action is the list built in the right-click
            // handler, narrowed there to the selected grid rows; it is never re-read from the grid
            // here.
            try
            {
                IEnumerable<PendingFile> selectedPendingFiles = processPendingApprovalFilesInfo.PendingFileList;
                // Passing true marks the call as coming from the in-review action; a false result
                // means a warning was already shown.
                if (!ValidateForFileFromPortalSDK(selectedPendingFiles, true))
                {
                    e.Handled = true;
                    return; //no need to wire the event to the presenter.
                }
                // A null result list means nothing was processed, so no messages are shown and no
                // lists change.
                FileApprovalActionResultList fileApprovalActionResultList = _processPendingApprovalManager.MarkFilesAsInReview(selectedPendingFiles, _dataForApproval);
                if (fileApprovalActionResultList != null)
                {
                    // Success handling updates the cached pending files and grid rows before any
                    // message is shown.
                    ProcessResultFiles(fileApprovalActionResultList, FileApprovalProcess.InReview);
                }
            }
            catch (Exception ex)
            {
                HandleExecption(ex);
            }
        }

        /// <summary>
        /// Handles the Click event of the mnuDownloadExistingCopy control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void mnuDownloadExistingCopy_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                IEnumerable<PendingFile> selectedPendingFiles = processPendingApprovalFilesInfo.PendingFileList;
                _processPendingApprovalManager.DownloadExistingCopy(selectedPendingFiles, _dataForApproval);
            }
            catch (Exception ex)
            {
                HandleExecption(ex);
            }
        }

        /// <summary>
        /// Handles the Click event of the mnuDownloadPreviousCopy control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void mnuDownloadPreviousCopy_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                IEnumerable<PendingFile> selectedPendingFiles = processPendingApprovalFilesInfo.PendingFileList;
                _processPendingApprovalManager.DownloadPreviousCopy(selectedPendingFiles, _dataForApproval);
            }
            catch (Exception ex)
            {
                HandleExecption(ex);
            }
        }

        /// <summary>
        /// Handles the Click event of the mnuRequestClarification control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void mnuRequestClarification_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                IEnumerable<PendingFile> selectedPendingFiles = processPendingApprovalFilesInfo.PendingFileList;
                // Only the first selected file is used; the menu loading step enables this item
                // only for a single selection, and with none the list passed on holds a null
                // entry.
                PendingFile pendingFile = selectedPendingFiles.FirstOrDefault();
                // The single file is wrapped in a new list so the same check used for multiple
                // files can run on it.
                if (!ValidateForFileFromPortalSDK(new PendingFileList() { pendingFile }, false))
                {
                    e.Handled = true;
                    return; //no need to wire the event to the presenter.
                }
                _processPendingApprovalManager.RequestForClarification(pendingFile, _dataForApproval);
            }
            catch (Exception ex)
            {
                HandleExecption(ex);
            }
        }

        /// <summary>
        /// Handles the Click event of the mnuReject control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void mnuReject_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                IEnumerable<PendingFile> selectedPendingFiles = processPendingApprovalFilesInfo.PendingFileList;
                // Reject skips the portal check that in-review runs, so files published from the
                // portal reach the manager unchanged.
                FileApprovalActionResultList fileApprovalActionResultList = _processPendingApprovalManager.RejectFiles(selectedPendingFiles, _dataForApproval);
                if (fileApprovalActionResultList != null)
                {
                    ProcessResultFiles(fileApprovalActionResultList, FileApprovalProcess.Reject);
                }
            }
            catch (Exception ex)
            {
                HandleExecption(ex);
            }
        }

        /// <summary>
        /// Handles the Click event of the mnuPreview control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes"),
        SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope",
            Justification = "It will be disposed in the window close.")]
        public void mnuPreview_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                IEnumerable<PendingFile> selectedPendingFiles = processPendingApprovalFilesInfo.PendingFileList;
                _processPendingApprovalManager.PreviewFile(selectedPendingFiles, _dataForApproval);
            }
            catch (Exception ex)
            {
                // Preview errors go to the general handler rather than the titled message used by
                // the other menu actions.
                ExceptionHelper.Handle(ex);
            }
        }

        /// <summary>
        /// Returns true when no fault records were collected; a false result means a warning box
        /// was already shown and the caller should stop.
        /// </summary>
        public bool ValidateForFileFromPortalSDK(IEnumerable<PendingFile> pendingFiles, bool isFromReview)
        {
            var faultRecordsList = new List<MELRILIX.CommonUIFramework.Controls.FaultRecords>();
            // The loop body adds nothing to the fault list, so with the code as it stands this
            // check always returns true.
            pendingFiles.ForEach(pendingFile =>
            {
                if (pendingFile.IsPublishedFromPortalSDK)
                {
                }
            });
            if (faultRecordsList.Count > 0)
            {
                MELRILIX.CommonUIFramework.Controls.PFXMessageBox.ShowCustomMessageBox(_errorMsgTitle, Melrilix.Document.Ui.Resources.Central.ProcessPendingApproval_Msg_ProbleminOneMoreField, Melrilix.Document.Ui.Resources.Central.ProcPendingApproval_Msg_Resolve, 1, Melrilix.Document.Ui.Resources.Common.Button_OK, string.Empty, string.Empty, 1, null, MELRILIX.CommonUIFramework.Controls.PFXMessageBoxImage.Warning);
                return false;
            }
            else
                return true;
        }

        /// <summary>
        /// Displays the error raised by a context menu action.
        /// </summary>
        /// <param name="ex">The exception.</param>
        private void HandleExecption(Exception ex)
        {
            // A document exception keeps its own message details; any other exception shows only
            // its message, and a null one shows nothing.
            if (ex is DocumentUIException)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.AssignFileProperties_Title, ex as DocumentUIException);
            }
            else if (ex != null)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.AssignFileProperties_Title, ex.Message);
            }
        }
    }
}
