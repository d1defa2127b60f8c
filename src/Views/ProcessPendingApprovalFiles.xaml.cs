#region Using Directives

using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Input;
using Microsoft.Practices.CompositeUI;
using System.Windows.Controls;
using Melrilix.ProSystemFx.Security;
using Melrilix.ProSystemFx.Security.Sso.Session;
using MELRILIX.Document.UI.Common.Main;
using MELRILIX.Pfx.Document.Services.ClientService;
using System.ComponentModel;
using System.Globalization;
using MELRILIX.CommonUIFramework.Controls;
using MELRILIX.Document.UI.Common;
using MELRILIX.Document.UI.Common.UIClasses;
using MELRILIX.Document.UI.Common.ProgressBar;
using MELRILIX.Pfx.Document.Services.AdminService;
using MELRILIX.Pfx.Document.Services.FileService;
using MELRILIX.Document.UI.DocumentCentral.UIClasses;
using MELRILIX.CommonUIFramework.Infrastructure.Library.PfxCursors;
using ELDETEC.Axcess.Document.Services.SDK.Clients;
using Newtonsoft.Json;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using Infragistics.Windows;
using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.DataPresenter.Events;
using Infragistics.Windows.Editors.Events;
using Melrilix.Document.Ui.Resources;

#endregion

namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    #region ProcessPendingApprovalFiles

    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
    public sealed partial class ProcessPendingApprovalFiles : Window, IDisposable
    {
        #region Fields

        /// <summary>
        /// Caption for the message boxes and exception dialogs raised here; HandleExecption is the
        /// exception and shows its errors under the assign-properties title instead.
        /// </summary>
        private string _msgTitle = Central.ProcPendingApproval_Title;
        /// <summary>
        /// Set only while OnGridMetadataSelected adjusts the header checkbox model, so that
        /// OnSelectAllChanged ignores any header toggle caused by that adjustment and does not
        /// overwrite the individual row selections.
        /// </summary>
        private bool _isGridCellUpdating = false;
        /// <summary>
        /// True between the grid's Sorting and Sorted events; while it is set, OnSelectAllChanged
        /// does nothing, so header state changes during a sort neither check nor clear every row.
        /// </summary>
        private bool _isGridSorting = false;
        /// <summary>
        /// Input from the caller: the entity, its pending search results and the WorkItem.
        /// ProcessSuccessFiles edits the search result list and file count in place, so the caller
        /// sees approved or rejected files already removed; Dispose nulls its Entity and WorkItem.
        /// </summary>
        private DataForApproval _dataForApproval = null;
        /// <summary>
        /// Holds the panel values, the lookup lists, the stored metadata and the grid's
        /// PendingFileList; it becomes the DataContext in the Loaded handler and is nulled by
        /// Dispose.
        /// </summary>
        private ProcessPendingApprovalFilesInfo _processPendingApprovalFilesInfo = new ProcessPendingApprovalFilesInfo();
        /// <summary>
        /// Carries out preview, download, In Review, reject and clarification calls; approval does
        /// not go through it but through the service clients in ApproveFiles.
        /// </summary>
        private ProcessPendingApprovalManager _processPendingApprovalManager = new ProcessPendingApprovalManager();
        /// <summary>
        /// Taken from the window's resources in LoadDetails, so it stays null until Loaded has run.
        /// SelectedRecordsCount has to equal the number of rows with IsSelected for the IsSelectAll
        /// comparison in OnGridMetadataSelected to give the right answer.
        /// </summary>
        private PendingApprovalHeaderCheckBoxInfo _headerCheckBoxInfo = null;
        /// <summary>
        /// Registered with SessionManager only for the duration of ApproveFiles and removed in its
        /// finally block.
        /// </summary>
        private SessionStrategy _sessionStrategy = new SessionStrategy();
        /// <summary>
        /// Replaced on every ValidateFile call, so it holds the list fetched for the most recently
        /// validated file.
        /// </summary>
        private DisallowFileTypeList _disallowFileTypeList = null;

        /// <summary>
        /// Outcome of the archived-files permission check in the Loaded handler;
        /// ApplyDefaultMetadata reads it again when firm defaults switch archiving on.
        /// </summary>
        private bool hasPermissionToAddArchivedFiles = false;
        /// <summary>
        /// Read once at construction; its RetentionType value feeds every expiry calculation and
        /// the RetentionBasedOn letter in GenerateMetadataList.
        /// </summary>
        private FirmConfiguration _firmConfiguration = null;
        #endregion

        #region Constructor
        /// <summary>
        /// Stores the input and the firm configuration and wires the handlers; no data is loaded
        /// until the Loaded event fires. The subscriptions are undone in Dispose; the static
        /// PortalServerMonitor one matters most, because a static event keeps its subscribers
        /// reachable until they are removed.
        /// </summary>
        public ProcessPendingApprovalFiles(DataForApproval dataForApproval)
        {
            InitializeComponent();
            _dataForApproval = dataForApproval;
            _firmConfiguration = CacheManager.GetFirmConfiguration();

            this.Loaded += new RoutedEventHandler(ProcessPendingApprovalFiles_Loaded);
            this.Closing += new CancelEventHandler(ProcessPendingApprovalFiles_Closing);
            this.KeyDown += new KeyEventHandler(OnKeyDown);
            this.btnBrowseFolder.Click += new RoutedEventHandler(btnBrowseFolder_Click);
            this.cmbSubclass.SelectionChanged += new SelectionChangedEventHandler(OnSelectionChanged);
            this.cmbYear.SelectionChanged += new SelectionChangedEventHandler(OnSelectionChanged);
            this.chkPermanent.Checked += new RoutedEventHandler(chkPermanentCheckChanged);
            this.chkPermanent.Unchecked += new RoutedEventHandler(chkPermanentCheckChanged);
            this.btnApplyToSelectedFiles.Click += new RoutedEventHandler(btnApplyToSelectedFiles_Click);
            this.btnMarkAsInReview.Click += new RoutedEventHandler(btnMarkAsInReview_Click);
            this.btnApprove.Click += new RoutedEventHandler(btnApprove_Click);
            this.btnRequestForClarification.Click += new RoutedEventHandler(btnRequestForClarification_Click);
            this.btnReject.Click += new RoutedEventHandler(btnReject_Click);

            // The context menu is attached up front; gridPendingFiles_MouseRightButtonUp reassigns
            // it and switches its visibility on every right-click.
            this.gridPendingFiles.ContextMenu = mnuPendingApproval;
            this.gridPendingFiles.CellChanged += new EventHandler<CellChangedEventArgs>(gridPendingFiles_CellChanged);
            this.gridPendingFiles.CellUpdated += new EventHandler<CellUpdatedEventArgs>(gridPendingFiles_CellUpdated);
            this.gridPendingFiles.Sorting += new EventHandler<SortingEventArgs>(gridPendingFiles_Sorting);
            this.gridPendingFiles.Sorted += new EventHandler<SortedEventArgs>(gridPendingFiles_Sorted);
            this.gridPendingFiles.MouseRightButtonUp += new MouseButtonEventHandler(gridPendingFiles_MouseRightButtonUp);
            this.gridPendingFiles.EditModeEnding += new EventHandler<Infragistics.Windows.DataPresenter.Events.EditModeEndingEventArgs>(gridPendingFiles_EditModeEnding);
            this.mnuPendingApproval.Loaded += new RoutedEventHandler(mnuPendingApproval_Loaded);
            this.mnuPreview.Click += new RoutedEventHandler(mnuPreview_Click);
            this.mnuInReview.Click += new RoutedEventHandler(mnuInReview_Click);
            this.mnuDownloadExistingCopy.Click += new RoutedEventHandler(mnuDownloadExistingCopy_Click);
            this.mnuDownloadPreviousCopy.Click += new RoutedEventHandler(mnuDownloadPreviousCopy_Click);
            this.mnuApprove.Click += new RoutedEventHandler(mnuApprove_Click);
            this.mnuRequestClarification.Click += new RoutedEventHandler(mnuRequestClarification_Click);
            this.mnuReject.Click += new RoutedEventHandler(mnuReject_Click);
            this.btnHelp.Click += new RoutedEventHandler(OnHelpButtonClick);

            // Static event: when the portal connection drops,
            // OnPortalServerConnectionStatusChanged closes the window, and Dispose removes this
            // subscription again.
            PortalServerMonitor.PortalServerConnectionStatusChanged += new PortalServerConnectionStatusChangedEventHandler(OnPortalServerConnectionStatusChanged);
        }
        #endregion
        #region Event Handlers

        // Provides datevalidation 
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void XamDateTimeEditor_EditModeEnding(object sender, Infragistics.Windows.Editors.Events.EditModeEndingEventArgs e)
        {
            // Validates a date typed into a row's date editor. The row is found by walking up from
            // the event source to its DataRecordCellArea, and only rows not marked permanent are
            // checked. An empty value, a value that is not a DateTime, or a date earlier than now
            // raises a DocumentApplicationException. The catch below shows it through
            // ExceptionHelper.Handle, which is the only effect, since nothing on the event args is
            // changed.
            try
            {								
				// The editor sits inside the record's cell area, so the record is reached through
				// that ancestor; a source outside any record ends the check silently.
				DependencyObject dependencyObject = Utilities.GetAncestorFromType(e.OriginalSource as DependencyObject, typeof(DataRecordCellArea), true);
				DataRecordCellArea cellValuePresenter = dependencyObject as DataRecordCellArea;
				if (cellValuePresenter == null || cellValuePresenter.Record == null)
				{
					return;
				}
				PendingFile pendingFile = cellValuePresenter.Record.DataItem as PendingFile;
                
                // Rows whose data item is not a PendingFile give null from the as-cast and are
                // skipped.
                if (pendingFile == null) return;
                               
                if (pendingFile.IsPermanent == false)
                {
                        var editor = sender as Infragistics.Windows.Editors.XamDateTimeEditor;

                        if (editor.Value != null)
                        {

                            DateTime newDate = DateTime.MinValue;
                            try
                            {
                                // Unboxing a value that is not a DateTime throws
                                // InvalidCastException, which is turned into the same expiry-date
                                // message as the other failures.
                                newDate = (DateTime)editor.Value;
                            }
                            catch
                            {
                                throw new DocumentApplicationException(Melrilix.Document.Ui.Resources.Common.Msg_InvalidExpriyDate);
                            }

                            // check if expiry date is less that current date
                            if (newDate.CompareTo(DateTime.Now) < 0)
                            {
                                // The comparison includes the time of day: today at midnight,
                                // checked at 10:00 on the same day, is earlier than now and is
                                // rejected.
                                throw new DocumentApplicationException(Melrilix.Document.Ui.Resources.Common.Msg_InvalidExpriyDate);
                            }
                        }
                        else
                        {
                            throw new DocumentApplicationException(Melrilix.Document.Ui.Resources.Common.Msg_InvalidExpriyDate);
                        }                                          
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex, _msgTitle);
            }
        }

        /// <summary>
        /// Same expiry checks as XamDateTimeEditor_EditModeEnding, driven by the grid instead: they
        /// run only when the ExpiryDate cell leaves edit mode with changes accepted, and they use
        /// the cell's own record. A cancelled edit or any other column passes through untouched,
        /// and failures are reported without changing the event args.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void gridPendingFiles_EditModeEnding(object sender, Infragistics.Windows.DataPresenter.Events.EditModeEndingEventArgs e)
        {
            try
            {
                if ((e.Cell.Field.Name == "ExpiryDate") && (e.AcceptChanges))
                {
                    // A direct cast: a data item of another type throws here, and the catch
                    // reports it like a validation failure.
                    var pendingFile = (PendingFile)e.Cell.Record.DataItem;

                    if (pendingFile == null) return;
 
                    if (pendingFile.IsPermanent == false)
                    {
                        if (e.Editor.Value != null)
                        {
                            DateTime newDate = DateTime.MinValue;

                            try
                            {
                                newDate = (DateTime)e.Editor.Value;
                            }
                            catch
                            {
                                throw new DocumentApplicationException(Melrilix.Document.Ui.Resources.Common.Msg_InvalidExpriyDate);
                            }

                            if (newDate.CompareTo(DateTime.Now) < 0)
                            {
                                throw new DocumentApplicationException(Melrilix.Document.Ui.Resources.Common.Msg_InvalidExpriyDate);
                            }
                        }
                        else
                        {
                            throw new DocumentApplicationException(Melrilix.Document.Ui.Resources.Common.Msg_InvalidExpriyDate);
                        }

                    }
                }

            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex, _msgTitle);
            }
        }

        /// <summary>
        /// Closes the window once the portal server reports a disconnect; any error from Close is
        /// swallowed without a message. The Closing handler then skips its confirmation, because
        /// IsPortalServerAvailable is false in that state.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void OnPortalServerConnectionStatusChanged(object sender, PortalServerConnectionStatusEventArgs e)
        {
            try
            {
                if (e.IsPortalServerConnected == false)
                {
                    // close the dialog box
                    Close();
                }
            }
            catch // do not show any error
            {
            }
        }
		
        /// <summary>
        /// Runs the whole load once the window is shown. DataContext is set first so that the panel
        /// controls bind to the same info object that the later steps fill in.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void ProcessPendingApprovalFiles_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                this.DataContext = _processPendingApprovalFilesInfo;

				PfxPermission permission = Melrilix.ProSystemFx.Security.Authorization.Permissions.ProSystemfxDocument.Client.FileManagement.ArchivedFilesAdd.Instance();
                // The permission is checked against the entity's office, business unit, entity and
                // type. IsExtendedFile is read just below, before LoadStorageAreaFoldersForClient
                // has computed it, which is why ApplyDefaultMetadata repeats this checkbox rule
                // when defaults turn archiving on.
                hasPermissionToAddArchivedFiles = MELRILIX.Document.UI.Common.UIClasses.SecurityHelper.HasPermission(permission,
                 _dataForApproval.Entity.OfficeGuid,
                 _dataForApproval.Entity.BusinessUnitGuid,
                 _dataForApproval.Entity.EntityGuid,
                 _dataForApproval.Entity.EntityType);
                _processPendingApprovalFilesInfo.HasPermissionToAddArchivedFiles = hasPermissionToAddArchivedFiles;
                if (!hasPermissionToAddArchivedFiles || _processPendingApprovalFilesInfo.IsExtendedFile)
                {
                    chkArchive.IsChecked = false;
                    chkArchive.IsEnabled = false;
                }

                // Caption is the pending-approval text, a dash and the entity name, for example
                // "<text> - X" for an entity named X.
                Title = String.Format(CultureInfo.CurrentCulture, "{0} - {1}", Central.ProcPendingApproval_Msg_FilesPendingApproval, _dataForApproval.Entity.Name);

                // An error from any service call during loading is shown by HandleExecption, and
                // whatever was loaded before it stays in place.
                LoadDetails(_dataForApproval.Entity);
            }
            catch (Exception ex)
            {
                HandleExecption(ex);
            }
        }

        /// <summary>
        /// Asks for confirmation before closing, but only while the portal is reachable; when it is
        /// not, including the close started by OnPortalServerConnectionStatusChanged, the window
        /// closes without a prompt.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void ProcessPendingApprovalFiles_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                bool isPortalServerAvailable = PortalServerMonitor.IsPortalServerAvailable;

                if (isPortalServerAvailable == false) return;

                string message = Central.FileProperty_Msg_ExitConfirm;


                int messageBoxResult = PFXMessageBox.ShowCustomMessageBox(_msgTitle, message, 2, Melrilix.Document.Ui.Resources.Common.Button_Yes, Melrilix.Document.Ui.Resources.Common.Button_No, string.Empty, 2, null, PFXMessageBoxImage.Question);

                // A result of 2 from the custom box cancels the close and clears DialogResult; any
                // other result lets the window close.
                if (messageBoxResult == 2)
                {
                    e.Cancel = true;
                    DialogResult = null;
                }
            }
            catch (Exception ex)
            {
                HandleExecption(ex);
            }
        }

        /// <summary>
        /// Opens the folder picker for the panel folder; a new pick also reloads the default
        /// metadata for that folder.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void btnBrowseFolder_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ShowFolderBrowser();
            }
            catch (Exception ex)
            {
                HandleExecption(ex);
            }
        }


        /// <summary>
        /// Keeps the panel expiry in step with the Permanent checkbox. Checked shows the
        /// permanent-file description and clears ExpiryDate; unchecked recomputes the date and
        /// description from the panel subclass and year. The return value is ignored here, so
        /// unchecking does not set IsPermanent back even when the subclass yields no expiry date.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void chkPermanentCheckChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_processPendingApprovalFilesInfo.IsPermanent)
                {
                    _processPendingApprovalFilesInfo.ExpirationAndRetention = Melrilix.Document.Ui.Resources.Module.AddFiles_Msg_PermanentFileExpiryDesc;
                    _processPendingApprovalFilesInfo.ExpiryDate = null;
                }
                else
                    CalculateExpiryDate();

            }
            catch (Exception ex)
            {
                HandleExecption(ex);
            }
        }

        /// <summary>
        /// Shared by the Subclass and Year combo boxes. A change recomputes the panel expiry, and
        /// IsPermanent becomes true exactly when CalculateExpiryDate returns no date; nothing
        /// happens while no subclass is set.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                FileSubclass fileSubclass = _processPendingApprovalFilesInfo.FileSubclass;
                if (fileSubclass == null) return;

                _processPendingApprovalFilesInfo.IsPermanent = !CalculateExpiryDate().HasValue;
            }
            catch (Exception ex)
            {
                HandleExecption(ex);
            }
        }

        /// <summary>
        /// Sets the context menu items from the current selection each time the menu loads;
        /// GetSelectedPendingFiles falls back to the active row when no row is highlighted.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void mnuPendingApproval_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                IEnumerable<PendingFile> pendingFiles = GetSelectedPendingFiles();
                int selectedRecordCount = pendingFiles.Count();

                bool hasOnlyOneRecordSelected = (selectedRecordCount == 1);

                // With nothing selected and no active row, the menu is collapsed rather than shown
                // with disabled items.
                this.mnuPendingApproval.Visibility = (selectedRecordCount == 0) ? Visibility.Collapsed : Visibility.Visible;
                this.mnuPreview.IsEnabled = hasOnlyOneRecordSelected;
                // Clarification targets exactly one file and never an SDK-published one;
                // mnuRequestClarification_Click relies on this when it takes only the first
                // selected file.
                this.mnuRequestClarification.IsEnabled = hasOnlyOneRecordSelected && (pendingFiles.Any(p => p.IsPublishedFromPortalSDK)==false);
                // Only the caption depends on the selection size; the item itself stays enabled.
                this.mnuDownloadExistingCopy.Header = hasOnlyOneRecordSelected ? Central.ProcPendingApproval_Msg_DownloadAndReadonly : Central.ProcPendingApproval_Msg_Download;
                // Enabled only when every selected row is disabled, that is, when each already has
                // stored metadata (LoadPendingFiles sets IsEnabled false for those rows).
                this.mnuDownloadPreviousCopy.IsEnabled = (pendingFiles.Any(p => p.IsEnabled)==false);
                
                //if a file which  was not published to portal via SDK is selected, disable 'Mark As In Review' , since we would not let them review it
                this.mnuInReview.IsEnabled = (pendingFiles.Any(p => p.IsPublishedFromPortalSDK)==false);
            }
            catch (Exception ex)
            {
                HandleExecption(ex);
            }

        }

        /// <summary>
        /// The menu enables Preview for a single row only, but the manager receives the whole
        /// selection sequence.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void mnuPreview_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                IEnumerable<PendingFile> pendingFiles = GetSelectedPendingFiles();
                _processPendingApprovalManager.PreviewFile(pendingFiles, _dataForApproval);
            }
            catch (Exception ex)
            {
                HandleExecption(ex);
            }

        }

        /// <summary>
        /// Menu route to In Review. SDK-published files are refused with inline errors before any
        /// service call; otherwise the per-file results go through
        /// ProcessResult_MarkFilesAsInReview. A null result list leaves the grid as it is.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void mnuInReview_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                IEnumerable<PendingFile> pendingFiles = GetSelectedPendingFiles();

                // Validation for file publishied from SDK
                if (!ValidateForFileFromPortalSDK(pendingFiles, true))
                {
                    // Marks the click as handled after the refusal, so the service call below is
                    // not made.
                    e.Handled = true;
                    return;
                }

                FileApprovalActionResultList fileApprovalActionResultList = _processPendingApprovalManager.MarkFilesAsInReview(pendingFiles, _dataForApproval);
                if (fileApprovalActionResultList != null)
                {
                    ProcessResult_MarkFilesAsInReview(fileApprovalActionResultList);
                }
            }
            catch (Exception ex)
            {
                HandleExecption(ex);
            }
        }

        /// <summary>
        /// Passes the grid selection, or the active row, to the manager unchanged.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void mnuDownloadExistingCopy_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                IEnumerable<PendingFile> pendingFiles = GetSelectedPendingFiles();
                _processPendingApprovalManager.DownloadExistingCopy(pendingFiles, _dataForApproval);
            }
            catch (Exception ex)
            {
                HandleExecption(ex);
            }
        }

        /// <summary>
        /// Passes the selection to the manager; the menu enables this item only when every selected
        /// row has stored metadata.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void mnuDownloadPreviousCopy_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                IEnumerable<PendingFile> pendingFiles = GetSelectedPendingFiles();
                _processPendingApprovalManager.DownloadPreviousCopy(pendingFiles, _dataForApproval);
            }
            catch (Exception ex)
            {
                HandleExecption(ex);
            }
        }

        /// <summary>
        /// The menu approves the highlighted grid rows, while btnApprove_Click approves the rows
        /// checked in the checkbox column; both paths end in ApproveFiles.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void mnuApprove_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                IEnumerable<PendingFile> pendingFiles = GetSelectedPendingFiles();
                ApproveFiles(pendingFiles);
            }
            catch (Exception ex)
            {
                HandleExecption(ex);
            }
        }

        /// <summary>
        /// Only the first selected file is used, matching the menu item being enabled for a single
        /// row. The SDK check is repeated here because the menu state was computed when the menu
        /// loaded.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void mnuRequestClarification_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                IEnumerable<PendingFile> pendingFiles = GetSelectedPendingFiles();
                var pendingFile = pendingFiles.FirstOrDefault();

                if (!ValidateForFileFromPortalSDK(new PendingFileList { pendingFile }, false))
                {
                    e.Handled = true;
                    return;
                }

                _processPendingApprovalManager.RequestForClarification(pendingFile, _dataForApproval);
            }
            catch (Exception ex)
            {
                HandleExecption(ex);
            }
        }

        /// <summary>
        /// Menu reject on the grid selection; a non-null result list goes through
        /// ProcessResult_RejectFiles, which removes the rejected rows.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void mnuReject_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                IEnumerable<PendingFile> pendingFiles = GetSelectedPendingFiles();
                FileApprovalActionResultList fileApprovalActionResultList = _processPendingApprovalManager.RejectFiles(pendingFiles, _dataForApproval);
                if (fileApprovalActionResultList != null)
                {
                    ProcessResult_RejectFiles(fileApprovalActionResultList);
                }
            }
            catch (Exception ex)
            {
                HandleExecption(ex);
            }
        }

        /// <summary>
        /// Apply copies the panel values only onto rows that are checked and still editable; rows
        /// with stored metadata (IsEnabled false) keep their values.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void btnApplyToSelectedFiles_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                IEnumerable<PendingFile> pendingFiles = _processPendingApprovalFilesInfo.PendingFileList.Where(f => f.IsSelected && f.IsEnabled);
                ApplyToSelectedFiles(pendingFiles);
            }
            catch (Exception ex)
            {
                HandleExecption(ex);
            }
        }
        /// <summary>
        /// The buttons act on the checkbox column (IsSelected), not on the grid's highlighted rows.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void btnMarkAsInReview_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                IEnumerable<PendingFile> pendingFiles = _processPendingApprovalFilesInfo.PendingFileList.Where(f => f.IsSelected);

                FileApprovalActionResultList fileApprovalActionResultList = _processPendingApprovalManager.MarkFilesAsInReview(pendingFiles, _dataForApproval);
                if (fileApprovalActionResultList != null)
                {
                    ProcessResult_MarkFilesAsInReview(fileApprovalActionResultList);
                }
            }
            catch (Exception ex)
            {
                HandleExecption(ex);
            }
        }

        /// <summary>
        /// Checked rows go to ApproveFiles whether enabled or not; disabled rows are sent with
        /// their stored metadata.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void btnApprove_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                IEnumerable<PendingFile> pendingFiles = _processPendingApprovalFilesInfo.PendingFileList.Where(f => f.IsSelected);
                ApproveFiles(pendingFiles);
            }
            catch (Exception ex)
            {
                HandleExecption(ex);
            }
        }
        /// <summary>
        /// Only the first checked row in list order is sent; when no row is checked nothing
        /// happens.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void btnRequestForClarification_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                PendingFile pendingFile = _processPendingApprovalFilesInfo.PendingFileList.Where(f => f.IsSelected).FirstOrDefault();

                if (pendingFile == null) return;

                _processPendingApprovalManager.RequestForClarification(pendingFile, _dataForApproval);
            }
            catch (Exception ex)
            {
                HandleExecption(ex);
            }
        }

        /// <summary>
        /// Rejects the checked rows; a non-null result list updates the grid through
        /// ProcessResult_RejectFiles.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void btnReject_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                IEnumerable<PendingFile> pendingFiles = _processPendingApprovalFilesInfo.PendingFileList.Where(f => f.IsSelected);
                FileApprovalActionResultList fileApprovalActionResultList = _processPendingApprovalManager.RejectFiles(pendingFiles, _dataForApproval);

                if (fileApprovalActionResultList != null)
                {
                    ProcessResult_RejectFiles(fileApprovalActionResultList);
                }
            }
            catch (Exception ex)
            {
                HandleExecption(ex);
            }
        }

        /// <summary>
        /// F1 and the Help button open the same help topic id.
        /// </summary>
        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F1)
            {
                CommonHelper.ShowPfxHelp("13537");
            }
        }

        private void OnHelpButtonClick(object sender, RoutedEventArgs e)
        {
            CommonHelper.ShowPfxHelp("13537");
        }

        /// <summary>
        /// Applies a click on the header checkbox to every row. Rows are checked or cleared in
        /// bulk, SelectedRecordsCount becomes the row count or 0, and HasFileFromPortalSDK is
        /// recomputed from the checked rows. The guard flags make this skip header changes caused
        /// by a single row's update, by a sort, or by teardown.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void OnSelectAllChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                if (((!_isGridCellUpdating) && (!_isGridSorting)) && !_isDisposing)
                {
                    PFXCheckBox pfxCheckBox = (PFXCheckBox)sender;
                    bool isAllRecordsSelected = pfxCheckBox.IsChecked.Value;
                    // Acts only when the model's IsSelectAll already agrees with the checkbox
                    // state; a mismatch leaves all rows untouched.
                    if (_headerCheckBoxInfo.IsSelectAll == isAllRecordsSelected)
                    {
                        // Commits any open cell edit before every row is changed.
                        if (gridPendingFiles.ActiveCell != null && gridPendingFiles.ActiveCell.IsInEditMode)
                            gridPendingFiles.ExecuteCommand(DataPresenterCommands.EndEditModeAndAcceptChanges);
                        _processPendingApprovalFilesInfo.PendingFileList.ForEach(a => a.IsSelected = isAllRecordsSelected);
                        // The count follows the bulk state: all rows when checking, 0 when
                        // clearing.
                        if (isAllRecordsSelected) _headerCheckBoxInfo.SelectedRecordsCount = _processPendingApprovalFilesInfo.PendingFileList.Count;
                        else _headerCheckBoxInfo.SelectedRecordsCount = 0;
                        _headerCheckBoxInfo.HasFileFromPortalSDK = _processPendingApprovalFilesInfo.PendingFileList.Any(p => p.IsSelected && p.IsPublishedFromPortalSDK);
                    }
                }
            }
            catch (Exception ex)
            {
                HandleExecption(ex);
            }
        }

        /// <summary>
        /// Keeps the header model in step after one row's checkbox changes. Example with 3 rows all
        /// checked: unchecking one gives SelectedRecordsCount 2, so IsSelectAll becomes false, and
        /// checking it again gives 3 and true. _isGridCellUpdating is held until the finally block,
        /// so OnSelectAllChanged ignores the header toggle this may cause instead of clearing every
        /// row.
        /// </summary>
        private void OnGridMetadataSelected(bool isRowSelected)
        {
            try
            {
                _isGridCellUpdating = true;

                if (isRowSelected)
                {
                    _headerCheckBoxInfo.SelectedRecordsCount++;
                }
                else
                {
                    _headerCheckBoxInfo.SelectedRecordsCount--;
                }

                _headerCheckBoxInfo.IsSelectAll = (_headerCheckBoxInfo.SelectedRecordsCount == _processPendingApprovalFilesInfo.PendingFileList.Count);

                _headerCheckBoxInfo.HasFileFromPortalSDK = _processPendingApprovalFilesInfo.PendingFileList.Any(p => p.IsSelected && p.IsPublishedFromPortalSDK);
            }
            finally
            {
                _isGridCellUpdating = false;
            }
        }

        /// <summary>
        /// Sorted and Sorting bracket a grid sort with _isGridSorting.
        /// </summary>
        private void gridPendingFiles_Sorted(object sender, SortedEventArgs e)
        {
            _isGridSorting = false;
        }

        private void gridPendingFiles_Sorting(object sender, SortingEventArgs e)
        {
            _isGridSorting = true;
        }

        /// <summary>
        /// Decides on right-click whether the context menu shows and which row it targets. Clicks
        /// on the grid's Border or ScrollViewer are marked handled and return. A click on a row
        /// outside the current selection clears the selection and makes that row active, so
        /// GetSelectedPendingFiles falls back to it. A click outside any cell, or on a record
        /// without data, collapses the menu, and any exception is swallowed.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void gridPendingFiles_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                DependencyObject uiElement = e.OriginalSource as DependencyObject;
                if (uiElement == null)
                {
                    gridPendingFiles.ContextMenu.Visibility = Visibility.Collapsed;
                    return;
                }

                CellValuePresenter cellValuePresenter = null;

                if (uiElement is Infragistics.Windows.DataPresenter.CellValuePresenter)
                    cellValuePresenter = uiElement as CellValuePresenter;
                else
                {
                    // Empty grid areas are marked handled and return without touching the menu.
                    if (uiElement is System.Windows.Controls.Border || uiElement is System.Windows.Controls.ScrollViewer)
                    {
                        e.Handled = true;
                        return;
                    }
                    else
                        cellValuePresenter = Utilities.GetAncestorFromType(uiElement, typeof(CellValuePresenter), true) as CellValuePresenter;
                }

                if (cellValuePresenter == null)
                {
                    if (gridPendingFiles.ContextMenu != null) gridPendingFiles.ContextMenu.Visibility = Visibility.Collapsed;
                    return;
                }

                //if the row is not selected but is under mouse, make it as active
                if (!gridPendingFiles.SelectedItems.Records.Contains(cellValuePresenter.Record)) gridPendingFiles.SelectedItems.Records.Clear();
                // The selection is cleared only when the clicked row is not part of it, so
                // right-clicking inside a multi-row selection keeps the whole selection as the
                // menu's target.
                gridPendingFiles.ActiveRecord = cellValuePresenter.Record;

                Infragistics.Windows.DataPresenter.DataRecord dataRecord = gridPendingFiles.ActiveRecord as Infragistics.Windows.DataPresenter.DataRecord;
                if (dataRecord == null || dataRecord.DataItem == null)
                    gridPendingFiles.ContextMenu.Visibility = Visibility.Collapsed;
                else
                {
                    // The menu is reattached and made visible because an earlier click may have
                    // collapsed it.
                    gridPendingFiles.ContextMenu = mnuPendingApproval;
                    gridPendingFiles.ContextMenu.Visibility = Visibility.Visible;
                }

            }
            catch { }
        }

        /// <summary>
        /// Applies one changed cell to its PendingFile and recomputes whatever depends on it. A
        /// class change resets the subclass to the class's first subclass. Class, subclass and year
        /// changes recompute the row's expiry and mark the row permanent when none results. A
        /// permanent change clears or recomputes the date, and a type change resolves the FileType
        /// object. Each lookup takes the ID from the editor and uses SingleOrDefault over the
        /// loaded lists.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void gridPendingFiles_CellChanged(object sender, CellChangedEventArgs e)
        {
            try
            {
                string cellFieldName = e.Cell.Field.Name;

                if (cellFieldName == "IsSelected")
                {
                    var pendingFile = (PendingFile)e.Cell.Record.DataItem;

                    if (pendingFile == null) return;

                    // OnGridMetadataSelected moves the header counter by exactly one, so the
                    // counter stays right only if each check or uncheck arrives here once.
                    bool metadataSelected = (bool)e.Editor.Value;
                    pendingFile.IsSelected = metadataSelected;
                    OnGridMetadataSelected(metadataSelected);
                }
                else if (cellFieldName == "ClassIntID")
                {
                    var pendingFile = (PendingFile)e.Cell.Record.DataItem;

                    if (pendingFile == null) return;

                    pendingFile.ClassIntID = (long)e.Editor.Value;
                    pendingFile.FileClass = _processPendingApprovalFilesInfo.FileClassList.Where(c => c.ClassIntID == pendingFile.ClassIntID).SingleOrDefault();
                    // The class's first subclass becomes the row's subclass; a class with no
                    // subclasses throws here, and HandleExecption shows the error.
                    pendingFile.FileSubclass = (pendingFile.FileClass.Subclasses)[0];
                    pendingFile.SubclassIntID = (pendingFile.FileClass.Subclasses)[0].SubClassIntID;
                    // CalculateExpiryDateForRecord also writes its description into the panel's
                    // txtExpirationAndRetention box, not into the row.
                    pendingFile.IsPermanent = (CalculateExpiryDateForRecord(pendingFile) == null);
                }
                else if (cellFieldName == "SubclassIntID")
                {
                    var pendingFile = (PendingFile)e.Cell.Record.DataItem;

                    if (pendingFile == null) return;

                    pendingFile.SubclassIntID = (long)e.Editor.Value;
                    pendingFile.FileSubclass = pendingFile.FileClass.Subclasses.Where(s => s.SubClassIntID == pendingFile.SubclassIntID).SingleOrDefault();
                    pendingFile.IsPermanent = (CalculateExpiryDateForRecord(pendingFile) == null);
                }
                else if (cellFieldName == "YearIntID")
                {
                    var pendingFile = (PendingFile)e.Cell.Record.DataItem;

                    if (pendingFile == null) return;

                    pendingFile.YearIntID = (long)e.Editor.Value;
                    pendingFile.Year = _processPendingApprovalFilesInfo.YearList.Where(y => y.YearIntID == pendingFile.YearIntID).SingleOrDefault();
                    pendingFile.IsPermanent = (CalculateExpiryDateForRecord(pendingFile) == null);
                }
                else if (cellFieldName == "IsPermanent")
                {
                    var pendingFile = (PendingFile)e.Cell.Record.DataItem;

                    if (pendingFile == null) return;

                    pendingFile.IsPermanent = (bool)e.Editor.Value;
                    // Permanent rows lose their date; unchecking recomputes it from the row's
                    // subclass and year.
                    if (pendingFile.IsPermanent)
                        pendingFile.ExpiryDate = null;
                    else
                        CalculateExpiryDateForRecord(pendingFile);
                }
                else if (cellFieldName == "FileTypeIntID")
                {
                    var pendingFile = (PendingFile)e.Cell.Record.DataItem;

                    if (pendingFile == null) return;

                    pendingFile.FileTypeIntID = (long)e.Editor.Value;
                    pendingFile.FileType = _processPendingApprovalFilesInfo.FileTypeList.Where(y => y.FileTypeIntID == pendingFile.FileTypeIntID).SingleOrDefault();
                }
            }
            catch (Exception ex)
            {
                HandleExecption(ex);
            }

        }

        /// <summary>
        /// Keeps an extension on renamed files: a trimmed name with no extension gets the source
        /// file's extension. For example, "Report" with source "scan.pdf" becomes "Report.pdf",
        /// while "Report.v2" already counts as having an extension and is kept as typed. Errors are
        /// swallowed.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void gridPendingFiles_CellUpdated(object sender, CellUpdatedEventArgs e)
        {
            try
            {
                if (e.Cell.Field.Name == "FileName")
                {
                    string fileName = string.Empty;
                    if (e.Cell.Value != null)
                        fileName = e.Cell.Value.ToString().Trim();

                    if (!string.IsNullOrEmpty(fileName) && !Path.HasExtension(fileName))
                    {
                        var pendingFile = e.Record.DataItem as PendingFile;
                        pendingFile.FileName = fileName + Path.GetExtension(pendingFile.SourceFileName);
                    }
                }
            }
            catch { }

        }

        /// <summary>
        /// Opens the folder picker for the active row; rows with stored metadata (IsEnabled false)
        /// keep their folder.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void Folder_Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var pendingFile = GetSelectedPendingFile();
                if (pendingFile == null || !pendingFile.IsEnabled) return;

                ShowFolderBrowser(pendingFile);
            }
            catch (Exception ex)
            {
                HandleExecption(ex);
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Copies every panel value onto each given row, replacing per-row edits. Inline errors are
        /// cleared first, even when no rows are given. ExpiryDate is copied as the panel has it, so
        /// a permanent panel state, whose ExpiryDate is null, reaches every row together with
        /// IsPermanent.
        /// </summary>
        private void ApplyToSelectedFiles(IEnumerable<PendingFile> pendingFiles)
        {
            this.gridPendingFiles.ClearInplaceError();
            if (pendingFiles == null || pendingFiles.Count() == 0) return;

            using (new PfxCursorManager())
            {
                //apply selected properties to selected files...
                foreach (var pendingFile in pendingFiles)
                {
                    pendingFile.ClassIntID = _processPendingApprovalFilesInfo.FileClass.ClassIntID;
                    pendingFile.FileClass = _processPendingApprovalFilesInfo.FileClass;

                    pendingFile.SubclassIntID = _processPendingApprovalFilesInfo.FileSubclass.SubClassIntID;
                    pendingFile.FileSubclass = _processPendingApprovalFilesInfo.FileSubclass;

                    pendingFile.FileTypeIntID = _processPendingApprovalFilesInfo.FileType.FileTypeIntID;
                    pendingFile.FileType = _processPendingApprovalFilesInfo.FileType;

                    pendingFile.YearIntID = _processPendingApprovalFilesInfo.Year.YearIntID;
                    pendingFile.Year = _processPendingApprovalFilesInfo.Year;

                    pendingFile.EntityFolderDetail = _processPendingApprovalFilesInfo.EntityFolderDetail;
                    pendingFile.IsExtendedFile = _processPendingApprovalFilesInfo.IsExtendedFile;
                    pendingFile.IsExtendedStorageEnabled = _processPendingApprovalFilesInfo.IsExtendedStorageEnabled;

                    pendingFile.IsArchived = _processPendingApprovalFilesInfo.IsArchived;
                    pendingFile.IsPermanent = _processPendingApprovalFilesInfo.IsPermanent; //On apply, if perm file is choosen sent perm else send expiry date
                    pendingFile.ExpiryDate = _processPendingApprovalFilesInfo.ExpiryDate;
                    pendingFile.Keywords = _processPendingApprovalFilesInfo.Keywords;
                }
            }
        }

        /// <summary>
        /// Shows inline errors for the failed files and applies the successful ones; a mixed result
        /// does both, errors first.
        /// </summary>
        private void ProcessResult_MarkFilesAsInReview(FileApprovalActionResultList fileApprovalActionResultList)
        {
            this.gridPendingFiles.ClearInplaceError();

            if (fileApprovalActionResultList.Any(r => r.Result == Result.Failed))
                DisplayInLineErrorsInGrid(fileApprovalActionResultList, FileApprovalProcess.MarkAsInReview);

            if (fileApprovalActionResultList.Any(r => r.Result == Result.Success))
                ProcessSuccessFiles(fileApprovalActionResultList, FileApprovalProcess.MarkAsInReview);
        }

        /// <summary>
        /// Same split as ProcessResult_MarkFilesAsInReview, but successful rejections remove their
        /// rows.
        /// </summary>
        private void ProcessResult_RejectFiles(FileApprovalActionResultList fileApprovalActionResultList)
        {
            this.gridPendingFiles.ClearInplaceError();
            if (fileApprovalActionResultList.Any(r => r.Result == Result.Failed))
                DisplayInLineErrorsInGrid(fileApprovalActionResultList, FileApprovalProcess.Reject);

            if (fileApprovalActionResultList.Any(r => r.Result == Result.Success))
                ProcessSuccessFiles(fileApprovalActionResultList, FileApprovalProcess.Reject);
        }


        /// <summary>
        /// Approves the given rows in batches of 40 through the document service. In order, it
        /// registers the session strategy, shows the progress bar, validates the editable rows and
        /// stops on any fault, builds metadata for every row, checks each file against the
        /// disallowed types, then sends the batches and gathers all results before updating the
        /// grid once. The finally block always ends the progress bar and unregisters the session
        /// strategy, including on the early returns.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void ApproveFiles(IEnumerable<PendingFile> pendingFiles)
        {
            try
            {
                RegisterSessionStrategy();
                ProgressBarExecution.ShowProgressBar();
                this.gridPendingFiles.ClearInplaceError();

                // An empty selection still passes through the finally block, so the progress bar
                // shown just above is closed again.
                if (pendingFiles == null || pendingFiles.Count() == 0) return;

                using (new PfxCursorManager())
                {
                    // Inline errors and a message box come from ValidateBeforeApproval; nothing is
                    // sent to the service.
                    if (!ValidateBeforeApproval(pendingFiles))
                        return;

                    try
                    {
                        FileApprovalActionResultList approvalResults = null;
                        FileApprovalActionResultList approvalResultList = new FileApprovalActionResultList();

                        MetadataList collectedMetadata = GenerateMetadataList(pendingFiles);

                        // A disallowed file type throws DocumentApplicationException, caught by
                        // the handler below, so no batch is sent for any of the files.
                        foreach (Metadata document in collectedMetadata)
                        {
                            ValidateFile(document);
                        }

                        
                        MetadataList listInBatch = null;
                        // Batches of 40 are taken until one comes back empty. With 95 files, count
                        // 0 takes 40, count 40 takes 40, count 80 takes 15, and count 120 takes 0
                        // and ends the loop, so three service calls are made.
                        for(int count=0; (listInBatch=collectedMetadata.Skip(count).Take(40).ToCustomList<Metadata, MetadataList>()).Count > 0; count+=40)
                        {
                            // With distributed storage the SDK client is used, and its contract
                            // types differ. JSON serialize and deserialize round trips convert the
                            // batch and the action data into its types, and convert its response
                            // back into a FileApprovalActionResultList.
                            if (FileUploadHelper.IsDocumentDistributedStorageEnabled)
                            {
                                using (var client = new DocServiceClient())
                                {
                                    approvalResults = JsonConvert.DeserializeObject<FileApprovalActionResultList>(JsonConvert.SerializeObject(client.Approve(JsonConvert.DeserializeObject<Pfx.Document.BusinessEntities.Common.BaseList<Pfx.Document.BusinessEntities.Document.Metadata>>(JsonConvert.SerializeObject(listInBatch)),
                                        JsonConvert.DeserializeObject<Pfx.Document.BusinessEntities.Document.FileApprovalActionData>(JsonConvert.SerializeObject(new FileApprovalActionData
                                        {
                                            Entity = _dataForApproval.Entity.ToEntity(),
                                            Comments = string.Empty,
                                            EmailInfo = null,
                                            FileApprovalProcess = FileApprovalProcess.MarkAsInReview,
                                            UserIntID = _processPendingApprovalFilesInfo.User.UserIntID
                                        })))));
                                }
                            }
                            else
                            {
                                // Otherwise the document service client built from the named
                                // endpoint configuration takes the local types directly.
                                using (DocumentServiceClient documentServiceClient = new DocumentServiceClient("DocumentServiceEndpoint"))
                                {
                                    approvalResults = documentServiceClient.Approve(listInBatch, new FileApprovalActionData
                                    {
                                        Entity = _dataForApproval.Entity.ToEntity(),
                                        Comments = string.Empty,
                                        EmailInfo = null,
                                        FileApprovalProcess = FileApprovalProcess.MarkAsInReview,
                                        UserIntID = _processPendingApprovalFilesInfo.User.UserIntID
                                    });
                                }
                            }
                            
                            //equeueng object to list
                            approvalResults.ForEach(item =>
                            {
                                // Each batch's results are appended to one list, so the grid is
                                // updated once after all batches have been sent.
                                approvalResultList.Add(item);
                            });
                        }

                        // No results at all means there is nothing to mark or remove.
                        if (approvalResultList.Count == 0) return;

                        if (approvalResultList.Any(r => r.Result == Result.Failed))
                            DisplayInLineErrorsInGrid(approvalResultList, FileApprovalProcess.Approve);

                        if (approvalResultList.Any(r => r.Result == Result.Success))
                            ProcessSuccessFiles(approvalResultList, FileApprovalProcess.Approve);
                    }
                    catch (Exception ex)
                    {
                        // Validation, conversion and service errors all land here and are reported
                        // through both handlers; the grid is left unchanged.
                        PfxExceptionService.HandleUIException(ex);
                        DocumentExceptionHandler.HandleUIException(ex, Central.PendingApproval_Msg_AddDocumentFalied, 1052);
                    }
                }
            }
            finally
            {
                ProgressBarExecution.EndProgressBar();
                UnRegisterSessionStrategy();
            }
        }

        /// <summary>
        /// Throws when the file's extension is on the firm's disallowed list for the entity type.
        /// The fetched list is matched on the extension with dots trimmed and case ignored, plus
        /// the firm ID, so "a.EXE" matches an entry ".exe". The entity type letter picks which flag
        /// of the match applies, and a letter not in the switch leaves the file allowed. More than
        /// one matching entry makes SingleOrDefault throw.
        /// </summary>
        private void ValidateFile(Metadata document)
        {
            string fileExtension = Path.GetExtension(document.Name);
            _disallowFileTypeList = FileServiceManager.GetDiallowedFileTypes();
            DisallowFileType matchedDisallowedType = _disallowFileTypeList.Where(
                m => m.FileType.Trim('.').Equals(fileExtension.Trim('.'), StringComparison.OrdinalIgnoreCase) && m.FirmIntID == document.FirmIntID).SingleOrDefault();
            if (matchedDisallowedType != null)
            {
                bool isDissalowedFileType = false;
                string entityName = string.Empty;
                switch (document.EntityType)
                {
                    case 'F':
                        isDissalowedFileType = matchedDisallowedType.FirmFlg;
                        entityName = Melrilix.Document.Ui.Resources.Common.Const_Entity_Firm;
                        break;
                    case 'O':
                        isDissalowedFileType = matchedDisallowedType.OfficeFlg;
                        entityName = Melrilix.Document.Ui.Resources.Common.Const_Entity_Office;
                        break;
                    case 'S':
                        isDissalowedFileType = matchedDisallowedType.StaffFlg;
                        entityName = Melrilix.Document.Ui.Resources.Common.Const_Entity_Staff;
                        break;
                    case 'U':
                        isDissalowedFileType = matchedDisallowedType.BusinessUnitFlg;
                        entityName = Melrilix.Document.Ui.Resources.Common.Const_Entity_BU;
                        break;
                    case 'C':
                        isDissalowedFileType = matchedDisallowedType.ClientFlg;
                        entityName = Melrilix.Document.Ui.Resources.Common.Const_Entity_Client;
                        break;
                    case 'N':
                        isDissalowedFileType = matchedDisallowedType.NonClientFlg;
                        entityName = Melrilix.Document.Ui.Resources.Common.Const_Entity_Nonclient;
                        break;

                }

                if (isDissalowedFileType)
                {
                    string disallowedFileErrorMessage = Melrilix.Document.Ui.Resources.Common.Msg_FileTypeDisallowed;
                    // The message is formatted with the entity label and the file name.
                    throw new MELRILIX.Document.UI.Common.DocumentApplicationException(string.Format(CultureInfo.CurrentCulture, disallowedFileErrorMessage, entityName, document.Name));
                }
            }
        }
        /// <summary>
        /// Runs the per-row checks on editable rows only; rows with stored metadata are not
        /// checked. Each failing row becomes a fault record tied to its grid record by FileGuid,
        /// and all of them are shown inline with one message box. When there is no fault, earlier
        /// inline errors are cleared and true is returned.
        /// </summary>
        private bool ValidateBeforeApproval(IEnumerable<PendingFile> pendingFiles)
        {
            List<MELRILIX.CommonUIFramework.Controls.FaultRecords> fault = new List<MELRILIX.CommonUIFramework.Controls.FaultRecords>();
            pendingFiles.ForEach(pendingFile =>
            {
                if (pendingFile.IsEnabled && !ValidateFileBeforeApproval(pendingFile))
                {
                    fault.Add(new MELRILIX.CommonUIFramework.Controls.FaultRecords(gridPendingFiles.Records.Cast<DataRecord>().Where(dr => ((PendingFile)dr.DataItem).FileGuid == pendingFile.FileGuid).SingleOrDefault(), pendingFile.Message));
                }
            });

            if (fault.Count > 0)
            {
                this.gridPendingFiles.ShowInplaceError(fault);
                PFXMessageBox.ShowCustomMessageBox(_msgTitle, Central.ProcessPendingApproval_Msg_ProbleminOneMoreField, Central.ProcPendingApproval_Msg_ResolveToApproveSelectedFile, 1, Melrilix.Document.Ui.Resources.Common.Button_OK, "", "", 1, null, PFXMessageBoxImage.Error);
                return false;
            }
            else
            {
                this.gridPendingFiles.ClearInplaceError();
                return true;
            }
        }

        /// <summary>
        /// Refuses every SDK-published file in the list, with a message chosen by isFromReview (In
        /// Review or clarification). The refusals are shown inline and with a message box; when
        /// there are none, inline errors are cleared and true is returned.
        /// </summary>
        private bool ValidateForFileFromPortalSDK(IEnumerable<PendingFile> pendingFiles, bool isFromReview)
        {
            List<MELRILIX.CommonUIFramework.Controls.FaultRecords> fault = new List<MELRILIX.CommonUIFramework.Controls.FaultRecords>();
            pendingFiles.ForEach(pendingFile =>
            {
                if (pendingFile.IsPublishedFromPortalSDK)
                {
                    fault.Add(new MELRILIX.CommonUIFramework.Controls.FaultRecords(gridPendingFiles.Records.Cast<DataRecord>().Where(dr => ((PendingFile)dr.DataItem).FileGuid == pendingFile.FileGuid).SingleOrDefault(),
                        isFromReview ? Central.ProcessPendingApproval_Msg_FilePunblishedThroughSDKInReview : Central.ProcessPendingApproval_Msg_FilePunblishedThroughSDKclarification));
                }
            });

            if (fault.Count > 0)
            {
                this.gridPendingFiles.ShowInplaceError(fault);
                PFXMessageBox.ShowCustomMessageBox(_msgTitle, Central.ProcessPendingApproval_Msg_ProbleminOneMoreField, Central.ProcPendingApproval_Msg_Resolve, 1, Melrilix.Document.Ui.Resources.Common.Button_OK, "", "", 1, null, PFXMessageBoxImage.Error);
                return false;
            }
            else
            {
                this.gridPendingFiles.ClearInplaceError();
                return true;
            }
        }

        /// <summary>
        /// Collects all problems of one row into a multi-line message instead of stopping at the
        /// first one, then stores the outcome on the row (HasErred and Message), where
        /// ValidateBeforeApproval reads it for the inline display.
        /// </summary>
        private bool ValidateFileBeforeApproval(PendingFile pendingFile)
        {
            StringBuilder erredMessage = new StringBuilder();

            // The trimmed name is written back to the row, so surrounding spaces are removed from
            // what GenerateMetadataList later sends.
            pendingFile.FileName = string.IsNullOrEmpty(pendingFile.FileName) ? string.Empty : pendingFile.FileName.Trim();

            if (string.IsNullOrEmpty(pendingFile.FileName))
                erredMessage.AppendLine(Melrilix.Document.Ui.Resources.Common.Msg_Req_FileName);

            // Also runs for an empty name; an empty string contains no invalid characters, so only
            // the required-name message appears.
            if (pendingFile.FileName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                erredMessage.AppendLine(Central.FileProperty_Msg_InvalidCharsInFileName);

            // An ID of 0 means no class or subclass has been chosen, as with the blank entry that
            // LoadClassSubclassForClient puts first.
            if (pendingFile.ClassIntID == 0)
                erredMessage.AppendLine(Central.ProcPendingApproval_Msg_Req_Class);

            if (pendingFile.SubclassIntID == 0)
                erredMessage.AppendLine(Central.ProcPendingApproval_Msg_Req_SubClass);

            // A non-permanent row needs an expiry date that is not earlier than now.
            if (pendingFile.IsPermanent == false &&
                (!pendingFile.ExpiryDate.HasValue || pendingFile.ExpiryDate.Value.CompareTo(DateTime.Now) < 0))
                erredMessage.AppendLine(Melrilix.Document.Ui.Resources.Common.Msg_ExpiryDateLessThanCurrentDate);

            // The folder is invalid when it has neither a template GUID nor a detail ID, or when
            // adding to the entity root is not allowed and the template GUID is one of the two
            // fixed values; one of these is the value GetRootEntityFolderDetail assigns to the
            // root entry.
            if ((pendingFile.EntityFolderDetail.FolderTemplateDetailGUID == Guid.Empty &&
                  pendingFile.EntityFolderDetail.EntityFolderDetailIntID == 0) ||
                (!_processPendingApprovalFilesInfo.AllowAddToEntityRootFlg && (pendingFile.EntityFolderDetail.FolderTemplateDetailGUID.ToString() == "22222222-2222-2222-2222-222222222222" ||
                  pendingFile.EntityFolderDetail.FolderTemplateDetailGUID.ToString() == "11111111-1111-1111-1111-111111111111")))
                erredMessage.AppendLine(Melrilix.Document.Ui.Resources.Common.FolderPicker_SelectValidFolder);

            // The row's Message keeps one line per failed check, in the order of the checks above.
            if (erredMessage.Length > 0)
            {
                pendingFile.HasErred = true;
                pendingFile.Message = erredMessage.ToString();
                return false;
            }
            else
            {
                pendingFile.HasErred = false;
                pendingFile.Message = string.Empty;
                return true;
            }
        }

        /// <summary>
        /// Applies successful results to the grid rows and to the caller's search results, then
        /// shows one success message. In Review keeps the rows and stamps the reviewer and UTC time
        /// on both the row and the search result (status "R", which LoadPendingFiles reads back).
        /// Approve and Reject remove the row and its search result and decrement the header counter
        /// for checked rows. Approve announces the metadata returned by the service with status
        /// 'I'; Reject does the same with stored metadata, so a rejected file without any is not
        /// announced.
        /// </summary>
        private void ProcessSuccessFiles(FileApprovalActionResultList fileApprovalActionResultList, FileApprovalProcess fileApprovalProcess)
        {
            int successFileCount = 0;

            if (fileApprovalProcess == FileApprovalProcess.MarkAsInReview)
            {
                fileApprovalActionResultList.Where(r => r.Result == Result.Success)
                    .ForEach(result =>
                    {
                        successFileCount++;

                        // SingleOrDefault on FileGuid expects each file to appear once in the
                        // list.
                        var pendingFile = _processPendingApprovalFilesInfo.PendingFileList.Where(f => f.FileGuid == result.FileGuid).SingleOrDefault();
                        pendingFile.InReviewBy = _processPendingApprovalFilesInfo.User.EmailAddress;
                        pendingFile.InReviewDate = DateTime.Now.ToUniversalTime();

                        var pendingFileSearchResult = _dataForApproval.PendingApprovalEntityInfo.FileSearchResultList.Where(f => f.FileGuid == result.FileGuid).SingleOrDefault();
                        pendingFileSearchResult.FileStatus = "R";
                        pendingFileSearchResult.ReviewedUser = _processPendingApprovalFilesInfo.User.EmailAddress;
                        pendingFileSearchResult.ReviewedOn = DateTime.Now.ToUniversalTime();
                    });
            }
            else if (fileApprovalProcess == FileApprovalProcess.Approve || fileApprovalProcess == FileApprovalProcess.Reject)
            {
                fileApprovalActionResultList.Where(r => r.Result == Result.Success)
                    .ForEach(result =>
                    {
                        successFileCount++;
                        var pendingFileSearchResult = _dataForApproval.PendingApprovalEntityInfo.FileSearchResultList.Where(f => f.FileGuid == result.FileGuid).SingleOrDefault();
                        _dataForApproval.PendingApprovalEntityInfo.FileSearchResultList.Remove(pendingFileSearchResult);

                        var pendingFile = _processPendingApprovalFilesInfo.PendingFileList.Where(p => p.FileGuid == result.FileGuid).SingleOrDefault();

                        _processPendingApprovalFilesInfo.PendingFileList.Remove(pendingFile);

                        // Keeps SelectedRecordsCount equal to the number of checked rows that
                        // remain.
                        if (pendingFile.IsSelected) _headerCheckBoxInfo.SelectedRecordsCount--;
                        if (fileApprovalProcess == FileApprovalProcess.Approve)
                        {
                            if (result.ApprovedMetadata != null)
                            {
                                // Status 'I' is set on the metadata before other screens receive
                                // it.
                                result.ApprovedMetadata.FileStatus = 'I';
                                UpdateMetadataInOtherScreens(result.ApprovedMetadata);
                            }
                        }
                        else if (fileApprovalProcess == FileApprovalProcess.Reject)
                        {
                            // Only files that had stored metadata when the window loaded are found
                            // here.
                            var rejectedMetadata = _processPendingApprovalFilesInfo.MetadataList.Where(m => m != null && m.FileGUID == result.FileGuid).SingleOrDefault();
                            if (rejectedMetadata != null)
                            {
                                rejectedMetadata.FileStatus = 'I';
                                rejectedMetadata.LastUpdatedDtTm = DateTime.Now.ToUniversalTime();
                                rejectedMetadata.LastUpdatedBy = _processPendingApprovalFilesInfo.User.UserIntID;
                                rejectedMetadata.LastUpdatedUserName = _processPendingApprovalFilesInfo.User.UserID;
                                UpdateMetadataInOtherScreens(rejectedMetadata);
                            } 
                        }
                    });
            }


            // The file count follows the search list after removals: 5 pending files with 2
            // approved leaves 3.
            _dataForApproval.PendingApprovalEntityInfo.FileCount = _dataForApproval.PendingApprovalEntityInfo.FileSearchResultList.Count;

            string message = string.Empty;

            // The singular or plural message is chosen by the success count.
            if (fileApprovalProcess == FileApprovalProcess.Approve)
                message = successFileCount == 1 ? Central.ProcPendingApproval_Msg_ApproveSuccess : Central.ProcPendingApproval_Msg_ApproveSuccessFiles;
            else if (fileApprovalProcess == FileApprovalProcess.MarkAsInReview)
                message = successFileCount == 1 ? Central.ProcPendingApproval_Msg_InReviewSuccess : Central.ProcPendingApproval_Msg_InReviewSuccessFiles;
            else if (fileApprovalProcess == FileApprovalProcess.Reject)
                message = successFileCount == 1 ? Central.ProcPendingApproval_Msg_RejectSuccess : Central.ProcPendingApproval_Msg_RejectSuccess;

            ExceptionHelper.DisplayInformationMessage(_msgTitle, message);
        }

        /// <summary>
        /// Publishes the metadata on the WorkItem's global DocumentAdded topic so other views
        /// subscribed to it receive it; without a WorkItem nothing is published.
        /// </summary>
        private void UpdateMetadataInOtherScreens(Metadata metadata)
        {
            if (metadata != null && _dataForApproval.WorkItem != null)
            {
                this._dataForApproval.WorkItem.EventTopics["DocumentAdded"].Fire(this,
                        new Microsoft.Practices.CompositeUI.Utility.DataEventArgs<Metadata>(metadata), this._dataForApproval.WorkItem, Microsoft.Practices.CompositeUI.EventBroker.PublicationScope.Global);
            }

        }

        /// <summary>
        /// Maps each failed result to its grid row by FileGuid, translates the service error
        /// through GetServiceResourceMessage, then shows the errors with a message box worded for
        /// the action. Nothing is shown while the portal is unavailable, since
        /// OnPortalServerConnectionStatusChanged closes the window in that state.
        /// </summary>
        private void DisplayInLineErrorsInGrid(FileApprovalActionResultList fileApprovalActionResultList, FileApprovalProcess fileApprovalProcess)
        {
            List<MELRILIX.CommonUIFramework.Controls.FaultRecords> fault = new List<MELRILIX.CommonUIFramework.Controls.FaultRecords>();
            var result = fileApprovalActionResultList.Where(r => r.Result == Result.Failed);
            result.ForEach(erredFile => fault.Add(new MELRILIX.CommonUIFramework.Controls.FaultRecords(gridPendingFiles.Records.Cast<DataRecord>().Where(dr => ((PendingFile)dr.DataItem).FileGuid == erredFile.FileGuid).SingleOrDefault(), CommonHelper.GetServiceResourceMessage(erredFile.ErrorMessage))));

            if (PortalServerMonitor.IsPortalServerAvailable && fault.Count > 0)
            {
                string errorMessage = Central.ProcPendingApproval_Msg_Resolve;
                if (fileApprovalProcess == FileApprovalProcess.Approve)
                    errorMessage = Central.ProcPendingApproval_Msg_ResolveToApproveSelectedFile;
                else if (fileApprovalProcess == FileApprovalProcess.MarkAsInReview)
                    errorMessage = Central.ProcPendingApproval_Msg_ResolveToInReviewSelectedFile;
                else if (fileApprovalProcess == FileApprovalProcess.Reject)
                    errorMessage = Central.ProcessPendingApproval_ResolveToRejectSelectedFiles;
                this.gridPendingFiles.ShowInplaceError(fault);
                PFXMessageBox.ShowCustomMessageBox(_msgTitle, Central.ProcessPendingApproval_Msg_ProbleminOneMoreField, errorMessage, 1, Melrilix.Document.Ui.Resources.Common.Button_OK, "", "", 1, null, PFXMessageBoxImage.Error);

            }
        }


        /// <summary>
        /// Builds one Metadata per row in the order given. Disabled rows reuse their stored
        /// metadata unchanged; editable rows get new metadata built from the row, the entity and
        /// the current user, with Version 0, Source 'D' and the source application name from
        /// GetSourceAppName as Description.
        /// </summary>
        private MetadataList GenerateMetadataList(IEnumerable<PendingFile> pendingFiles)
        {
            MetadataList metadataList = new MetadataList();
            // One variable shared by all iterations; each row's value is added to the list before
            // the next row replaces it.
            Metadata metadata = null;

            pendingFiles.ForEach(pendingFile =>
            {
                // Rows with stored metadata are read-only, so that metadata is sent as it was
                // loaded.
                if (!pendingFile.IsEnabled)
                    metadata = _processPendingApprovalFilesInfo.MetadataList.Where(m => m != null && m.FileGUID == pendingFile.FileGuid).SingleOrDefault();
                else
                {
                    // Retention is the subclass's effective retention, or 0 when unset, with Years
                    // as the default period. RetentionBasedOn uses the first letter pair when the
                    // subclass Retention differs from the effective one and the second pair
                    // otherwise; the firm's calendar retention type chooses within each pair. A
                    // null Retention compared with an effective 0 counts as different, so it takes
                    // 'C' or 'D'. StrgCategory gives archive precedence over extended storage
                    // ('A', then 'E', else 'M'), the same letters LoadPendingFiles reads back.
                    metadata = new Metadata
                    {
                        FirmIntID = this._dataForApproval.Entity.FirmIntID,
                        EntityGuid = _dataForApproval.Entity.EntityGuid,
                        OfficeGuid = _dataForApproval.Entity.OfficeGuid,
                        BusinessUnitGuid = _dataForApproval.Entity.BusinessUnitGuid,
                        EntityIntID = this._dataForApproval.Entity.EntityIntID,
                        EntityType = this._dataForApproval.Entity.EntityType.ToChar(),
                        EntityName = this._dataForApproval.Entity.Name,
                        FileGUID = pendingFile.FileGuid,
                        Name = pendingFile.FileName,
                        SourceFileName = pendingFile.SourceFileName,
                        FileSize = pendingFile.FileSize,
                        PortalFolderGuid = pendingFile.PortalFolderGuid,
                        ClassIntID = pendingFile.ClassIntID,
                        ClassName = pendingFile.FileClass.Name,
                        SubclassIntID = pendingFile.SubclassIntID,
                        SubclassName = pendingFile.FileSubclass.Name,
                        Retention = pendingFile.FileSubclass.EffectiveRetention ?? 0,
                        RetentionperiodType = pendingFile.FileSubclass.EffectivePeriodType ?? Pfx.Document.Services.AdminService.PeriodType.Years,
                        RetentionBasedOn = pendingFile.FileSubclass.Retention != (pendingFile.FileSubclass.EffectiveRetention ?? 0) ?
                            (_firmConfiguration.RetentionType.Value == Pfx.Document.Services.AdminService.RetentionType.Calendar ? 'C' : 'D') :
                             (_firmConfiguration.RetentionType.Value == Pfx.Document.Services.AdminService.RetentionType.Calendar ? 'S' : 'E'),                            
                        YearIntID = pendingFile.YearIntID,
                        Year = pendingFile.Year.DisplayYear,
                        ExpiryDate = pendingFile.ExpiryDate,
                        PermanentFlg = pendingFile.IsPermanent,
                        FileTypeIntID = pendingFile.FileTypeIntID,
                        FileTypeName = pendingFile.FileType.Name,
                        FolderGUID = pendingFile.EntityFolderDetail.FolderGuid,
                        FolderYearIntID = pendingFile.EntityFolderDetail.FolderYearIntID,
                        FolderIntID = pendingFile.EntityFolderDetail.EntityFolderDetailIntID,
                        StrgCategory = pendingFile.IsArchived ? 'A' : pendingFile.IsExtendedFile ? 'E' : 'M',
                        Keyword = pendingFile.Keywords,
                        Description = GetSourceAppName(pendingFile.SourceApp),
                        Source = 'D',                        
                        PublishedFlg = true,
                        PortalReadOnlyModeFlg = false,
                        CreatedBy = _processPendingApprovalFilesInfo.User.UserIntID,
                        LastUpdatedBy = _processPendingApprovalFilesInfo.User.UserIntID,
                        CreatedUserID = _processPendingApprovalFilesInfo.User.UserID,
                        Version = 0
                    };
                
                }
                
                metadataList.Add(metadata);
            });

            return metadataList;

        }

        /// <summary>
        /// Lets the user pick a folder for one row. The picker starts at the row's custom folder
        /// GUID for custom folders and at its template GUID otherwise. Cancelling, or a pick
        /// without a folder, leaves the row unchanged. A row becomes an extended file only when
        /// extended storage is enabled and the folder is extended storage, and an extended file is
        /// never archived.
        /// </summary>
        private void ShowFolderBrowser(PendingFile pendingFile)
        {
            Pfx.Document.Services.ClientService.EntityFolderDetail selectedFolderDetail = null;

            using (FolderPicker folderPicker = new FolderPicker(_dataForApproval.Entity.FirmIntID, _dataForApproval.Entity.EntityIntID, _dataForApproval.Entity.EntityType.ToChar(), _dataForApproval.Entity.Name,
                pendingFile.EntityFolderDetail.IsCustomFolder ? pendingFile.EntityFolderDetail.CustomFolderGUID : pendingFile.EntityFolderDetail.FolderTemplateDetailGUID,
                _processPendingApprovalFilesInfo.EntityFolderList))
            {
                folderPicker.Icon = (System.Windows.Media.ImageSource)DocumentHelper.GetApplicationIcon();
                folderPicker.ShowDialog();

                if (!folderPicker.IsCancelled) selectedFolderDetail = folderPicker.FolderDetail;

                if (selectedFolderDetail != null)
                {
                    pendingFile.EntityFolderDetail = selectedFolderDetail;
                    // Recomputed from the new folder, so moving a row back to managed storage
                    // clears the extended flag.
                    pendingFile.IsExtendedFile = pendingFile.IsExtendedStorageEnabled && pendingFile.EntityFolderDetail.FolderType == FolderType.ExtendedStorage;
                    if (pendingFile.IsExtendedFile) pendingFile.IsArchived = false;
                }
            }
        }

        /// <summary>
        /// Same folder choice for the panel. After a pick, the folder label and icon are refreshed
        /// and ApplyDefaultMetadata reloads the defaults for the new folder, which can overwrite
        /// the panel's class, subclass, type, year, keywords, permanent and archive values.
        /// </summary>
        private void ShowFolderBrowser()
        {
            Pfx.Document.Services.ClientService.EntityFolderDetail selectedFolderDetail = null;

            using (FolderPicker folderPicker = new FolderPicker(_dataForApproval.Entity.FirmIntID, _dataForApproval.Entity.EntityIntID, _dataForApproval.Entity.EntityType.ToChar(), _dataForApproval.Entity.Name,
                _processPendingApprovalFilesInfo.EntityFolderDetail.IsCustomFolder ? _processPendingApprovalFilesInfo.EntityFolderDetail.CustomFolderGUID : _processPendingApprovalFilesInfo.EntityFolderDetail.FolderTemplateDetailGUID,
                _processPendingApprovalFilesInfo.EntityFolderList))
            {
                folderPicker.Icon = (System.Windows.Media.ImageSource)DocumentHelper.GetApplicationIcon();
                folderPicker.ShowDialog();

                if (!folderPicker.IsCancelled) selectedFolderDetail = folderPicker.FolderDetail;

                if (selectedFolderDetail != null)
                {
                    _processPendingApprovalFilesInfo.EntityFolderDetail = selectedFolderDetail;
                    _processPendingApprovalFilesInfo.IsExtendedFile = _processPendingApprovalFilesInfo.IsExtendedStorageEnabled && _processPendingApprovalFilesInfo.EntityFolderDetail.FolderType == FolderType.ExtendedStorage;
                    if (_processPendingApprovalFilesInfo.IsExtendedFile) _processPendingApprovalFilesInfo.IsArchived = false;

                    using (new PfxCursorManager())
                    {
                        SetFolderDetailsToControls();
                        ApplyDefaultMetadata();
                    }
                }
            }
        }

        /// <summary>
        /// Fills the window in dependency order: the current user and the header checkbox model,
        /// then the type, year, folder and class lists, then the panel defaults, which look up
        /// values in those lists and read the folder set by LoadStorageAreaFoldersForClient. The
        /// rows come next, since they copy the panel defaults, and the sort comparers last, since
        /// they need the finished lists. Moving a step ahead of what it reads would leave it
        /// working with nulls or blank entries.
        /// </summary>
        private void LoadDetails(Entity entity)
        {
            _processPendingApprovalFilesInfo.User = DocumentHelper.GetUser();
            _headerCheckBoxInfo = this.Resources["headerCheckBoxInfo"] as PendingApprovalHeaderCheckBoxInfo;

            LoadDocumentTypesForFirm();
            LoadYearsForFirm();
            LoadStorageAreaFoldersForClient(entity);
            LoadClassSubclassForClient(entity);
            ApplyDefaultMetadata();
            LoadPendingFiles();
            SetSortComparersForGridColumns();
        }

        /// <summary>
        /// Maps a source application code to the text stored in Metadata.Description; unknown
        /// codes, including the "D" that LoadPendingFiles assigns when the result has none, give an
        /// empty string.
        /// </summary>
        private string GetSourceAppName(string sourceApp)
        {
            switch (sourceApp)
            {

                case "1":
                    return "Pfxnet Tax";
                case "2":
                    return "Wfx Tax";
                case "3":
                    return "Gfx Tax";
                case "11":
                    return "Engagement Foundation";
                case "12":
                    return "Engagement Nextgen";
                case "21":
                    return "TrialBalance Foundation";
                case "22":
                    return "TrialBalance Nextgen";
                case "31":
                    return "Writeup Foundation";
                case "32":
                    return "Writeup Nextgen";
                case "41":
                    return "Document Nextgen";
                case "51":
                    return "Workstream Nextgen";
                case "62":
                    return "Scan Foundation";
                case "101":
                    return "TPI";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Returns the third character of the file name without extension, used to look up a tax
        /// mapping by return type code. For example, "ABX2021.pdf" gives "ABX2021" and then "X"; a
        /// name shorter than three characters, or an empty one, gives an empty string.
        /// </summary>
        private string GetTaxReturnCodeFromFileName(string fileName)
        {
            string nameWithoutExtension = Path.GetFileNameWithoutExtension(fileName);
            if (string.IsNullOrEmpty(nameWithoutExtension))
                return string.Empty;

            if (nameWithoutExtension.Length < 3)
                return string.Empty;

            return nameWithoutExtension.Substring(2, 1);
        }

        /// <summary>
        /// Overrides a new SDK-published row's defaults with a firm tax mapping. Class, subclass,
        /// type and year are applied only when a matching entry exists, and the subclass is looked
        /// for only inside the mapped class. The year comes from the file name; the permanent and
        /// archive flags and the keywords come from the mapping; and the expiry is recomputed
        /// without changing IsPermanent.
        /// </summary>
        private void ApplyTaxMappingForTheFile(PendingFile pendingFile, TaxMapping taxMapping, Pfx.Document.Services.ClientService.EntityFolderDetail entityFolderDetail, Entity entity)
        {

            var fileClass = _processPendingApprovalFilesInfo.FileClassList.Where(c => c.ClassIntID == (taxMapping.DefaultClass ?? 0)).SingleOrDefault();
            if (fileClass != null)
            {
                pendingFile.ClassIntID = fileClass.ClassIntID;
                pendingFile.FileClass = fileClass;

                var fileSubClass = fileClass.Subclasses.Where(s => s.SubClassIntID == (taxMapping.DefaultSubClass ?? 0)).SingleOrDefault();
                if (fileSubClass != null)
                {
                    pendingFile.SubclassIntID = fileSubClass.SubClassIntID;
                    pendingFile.FileSubclass = fileSubClass;
                }
            }

            var fileType = _processPendingApprovalFilesInfo.FileTypeList.Where(f => f.FileTypeIntID == (taxMapping.DocumentType ?? 0)).SingleOrDefault();
            if (fileType != null)
            {
                pendingFile.FileTypeIntID = fileType.FileTypeIntID;
                pendingFile.FileType = fileType;
            }

            // The year is read from the current file name, before any FileNameFormat renaming
            // below.
            string taxReturnYear = CommonHelper.GetReturnYearFromFileName(pendingFile.FileName, false);

            var fileYear = _processPendingApprovalFilesInfo.YearList.Where(y => y.DisplayYear == taxReturnYear).SingleOrDefault();
            if (fileYear != null)
            {
                pendingFile.YearIntID = fileYear.YearIntID;
                pendingFile.Year = fileYear;
            }

            pendingFile.IsPermanent = taxMapping.PermanentFlg;

            CalculateExpiryDate(pendingFile, false);

            pendingFile.Keywords = taxMapping.Keywords;
            pendingFile.IsArchived = taxMapping.ArchiveFlg;

            /* FileNameFormat */

            if (taxMapping.FileNameFormat != null && taxMapping.FileNameFormat.Trim().Length > 0 && entity != null)
            {
                // Tokens are filled from the entity, the mapping and the current name, and the old
                // extension is appended; the version and copy tokens read FileName before it is
                // overwritten. Example: format "{Client ID} {Return Year}", ID "C100", year "2021"
                // and name "x.pdf" give "C100 2021.pdf". A missing ID or year gives an empty
                // token.
                pendingFile.FileName = taxMapping.FileNameFormat
                            .Replace("{Client ID}", entity.EntityID == null ? string.Empty : entity.EntityID)
                            .Replace("{Entity Name}", entity.Name)
                            .Replace("{Tax Client Type}", taxMapping.ReturnTypeName)
                            .Replace("{Return Year}", pendingFile.Year == null ? string.Empty : pendingFile.Year.DisplayYear)
                            .Replace("{Return Version}", CommonHelper.GetReturnVersionFromFileName(pendingFile.FileName, false))
                            .Replace("{Acct-Govt-Clnt}", CommonHelper.GetTaxCopyNameFromFileName(pendingFile.FileName, false)) + Path.GetExtension(pendingFile.FileName);
            }
        }

        /// <summary>
        /// Computes a row's expiry from its year value, its subclass's effective retention and
        /// period (0 and the default period when missing) and the firm retention type. With
        /// overWritePermanentFlg true, IsPermanent becomes true exactly when no date results;
        /// ApplyTaxMappingForTheFile passes false so the mapping's flag stays.
        /// </summary>
        private void CalculateExpiryDate(PendingFile pendingFile, bool overWritePermanentFlg)
        {
            short year = 0;
            short effectiveRetention = 0;
            Pfx.Document.Services.AdminService.PeriodType effectivePeriodType = default(Pfx.Document.Services.AdminService.PeriodType);

            if (pendingFile.Year != null) year = pendingFile.Year.Value;

            if (pendingFile.FileSubclass != null)
            {
                effectiveRetention = pendingFile.FileSubclass.EffectiveRetention ?? 0;
                effectivePeriodType = pendingFile.FileSubclass.EffectivePeriodType ?? default(Pfx.Document.Services.AdminService.PeriodType);
            }

            pendingFile.ExpiryDate = FileServiceManager.GetExpiryDate(effectiveRetention, effectivePeriodType, null, _firmConfiguration.RetentionType.Value, year);

            if (overWritePermanentFlg)
            {
                pendingFile.IsPermanent = !pendingFile.ExpiryDate.HasValue;
            }
        }

        /// <summary>
        /// Builds one grid row per pending search result. Files that already have stored metadata
        /// become read-only rows filled from it (IsEnabled false); the rest become editable rows
        /// seeded from the panel defaults, and SDK-published ones then receive tax mapping
        /// defaults. Every row starts checked, and class, type or year lookups that find nothing
        /// get blank entries so that later code can read their names. The header model is set to
        /// all selected at the end.
        /// </summary>
        private void LoadPendingFiles()
        {
            TaxMapping taxMapping = null;
            TaxMappingList taxMappingList = null;

            string selectedFolderPath = string.Empty;
            string selectedFolderImageURI = string.Empty;

            using (var adminServiceClient = new AdminServiceClient())
            {
                // A null list from the service becomes an empty list, so the lookups below simply
                // find no mapping.
                taxMappingList = adminServiceClient.GetTaxMappingByFirmIntID();
            }
            if (taxMappingList == null)
                taxMappingList = new TaxMappingList();
            _processPendingApprovalFilesInfo.PendingFileList = new PendingFileList();
            // Metadata is fetched only for results with a non-zero FileIntID; every other result
            // finds no metadata and becomes an editable row.
            _processPendingApprovalFilesInfo.MetadataList = FileServiceManager.GetMetadataByFileGuids(_dataForApproval.PendingApprovalEntityInfo.FileSearchResultList.Where(f => f.FileIntID != 0).Select(@file => @file.FileGuid).ToBindingList());

            _dataForApproval.PendingApprovalEntityInfo.FileSearchResultList.ForEach(@file =>
            {
                // Reset for each file, since the variable is shared by all iterations.
                taxMapping = null;

                var metadata = _processPendingApprovalFilesInfo.MetadataList.Where(m => m != null && m.FileGUID == @file.FileGuid).SingleOrDefault();
                PendingFile pendingFile;
                if (metadata == null)
                {
                    pendingFile = new PendingFile
                    {
                        IsSelected = true,
                        IsEnabled = true,
                        FileName = @file.FileName,
                        FileGuid = @file.FileGuid,
                        SourceFileName = @file.FileName,
                        FileSize = @file.FileSize,
                        PortalFolderGuid = @file.FolderGuid,
                        ClassIntID = _processPendingApprovalFilesInfo.FileClass.ClassIntID,
                        SubclassIntID = _processPendingApprovalFilesInfo.FileSubclass.SubClassIntID,
                        FileTypeIntID = _processPendingApprovalFilesInfo.FileType.FileTypeIntID,
                        YearIntID = _processPendingApprovalFilesInfo.Year.YearIntID,
                        Keywords = _processPendingApprovalFilesInfo.Keywords,
                        IsPermanent = _processPendingApprovalFilesInfo.IsPermanent,
                        IsArchived = _processPendingApprovalFilesInfo.IsArchived,
                    };

                    // Each row gets its own folder detail object, built from the panel folder's
                    // fields.
                    var pendingFileEntityFolderDetail = new Pfx.Document.Services.ClientService.EntityFolderDetail
                    {
                        TemplateIntID = _processPendingApprovalFilesInfo.EntityFolderDetail.TemplateIntID,
                        FolderType = _processPendingApprovalFilesInfo.EntityFolderDetail.FolderType,
                        Name = _processPendingApprovalFilesInfo.EntityFolderDetail.Name,
                        VirtualFolderPath = _processPendingApprovalFilesInfo.EntityFolderDetail.VirtualFolderPath,
                        FolderPath = _processPendingApprovalFilesInfo.EntityFolderDetail.FolderPath,
                        FullFolderPath = _processPendingApprovalFilesInfo.EntityFolderDetail.FullFolderPath,
                        FolderColorFilePath = _processPendingApprovalFilesInfo.EntityFolderDetail.FolderColorFilePath,
                        FolderLevel = _processPendingApprovalFilesInfo.EntityFolderDetail.FolderLevel,
                        FolderImageFilePath = _processPendingApprovalFilesInfo.EntityFolderDetail.FolderImageFilePath,
                        FolderGuid = _processPendingApprovalFilesInfo.EntityFolderDetail.FolderGuid,
                        FolderTemplateDetailGUID = _processPendingApprovalFilesInfo.EntityFolderDetail.FolderTemplateDetailGUID,
                        EntityFolderDetailIntID = _processPendingApprovalFilesInfo.EntityFolderDetail.EntityFolderDetailIntID,
                    };

                    pendingFile.EntityFolderDetail = pendingFileEntityFolderDetail;
                    pendingFile.IsExtendedFile = _processPendingApprovalFilesInfo.IsExtendedFile;

                    // An empty source becomes "D"; IsPublishedFromPortalSDK is read after this
                    // assignment.
                    pendingFile.SourceApp = string.IsNullOrEmpty(@file.SourceAppInfo) ? "D" : @file.SourceAppInfo;
                    if (pendingFile.IsPublishedFromPortalSDK)
                    {
                        string taxReturnCode = GetTaxReturnCodeFromFileName(pendingFile.SourceFileName);
                        // SingleOrDefault throws if two mappings share the same return type code,
                        // compared with case ignored.
                        taxMapping = taxMappingList.SingleOrDefault(t => string.Equals(t.ReturnTypeCd, taxReturnCode, StringComparison.InvariantCultureIgnoreCase));
                        if (taxMapping != null)
                        {
                            // A positive DefaultStorage replaces the copied panel folder with the
                            // folder that ParseFolders resolves for the entity.
                            if (taxMapping.DefaultStorage > 0)
                            {
                                pendingFile.EntityFolderDetail = Common.UIClasses.FileServiceManager.ParseFolders(_dataForApproval.Entity.Name, _dataForApproval.Entity.EntityType,
                                 _processPendingApprovalFilesInfo.EntityFolderList, Guid.Empty, taxMapping.DefaultStorage.Value, ref selectedFolderPath, ref selectedFolderImageURI, string.Empty);
                            }
                            ApplyTaxMappingForTheFile(pendingFile, taxMapping, pendingFile.EntityFolderDetail, _dataForApproval.Entity);
                        }
                    }
                }
                else
                {
                    // A read-only row from stored metadata. Its folder keeps only the entity name,
                    // folder GUID and folder year, and StrgCategory just below sets the archive
                    // and extended flags ('A' and 'E'), overriding IsArchiveFile.
                    pendingFile = new PendingFile
                    {
                        SourceApp = "D",
                        IsSelected=true,
                        IsEnabled = false,
                        FileName = @file.FileName,
                        FileGuid = @file.FileGuid,
                        ClassIntID = metadata.ClassIntID,
                        SubclassIntID = metadata.SubclassIntID,
                        FileTypeIntID = metadata.FileTypeIntID ?? 0,
                        YearIntID = metadata.YearIntID ?? 0,
                        IsPermanent = metadata.PermanentFlg,
                        IsArchived = metadata.IsArchiveFile,
                        ExpiryDate = metadata.ExpiryDate,
                        Keywords = metadata.Keyword,
                        EntityFolderDetail = new Pfx.Document.Services.ClientService.EntityFolderDetail { Name = metadata.EntityName, FolderGuid = metadata.FolderGUID ?? Guid.Empty, FolderYearIntID = metadata.FolderYearIntID ?? 0 },
                    };
                    pendingFile.IsExtendedFile = metadata.StrgCategory == 'E';
                    pendingFile.IsArchived = metadata.StrgCategory == 'A';
                }

                // The upload time shown comes from the search result's modified date.
                pendingFile.UploadedOn = @file.ModifiedDate;

                // Reviewer name and time are shown only for files in status "R".
                if (@file.FileStatus == "R")
                {
                    pendingFile.InReviewBy = @file.ReviewedUser;
                    pendingFile.InReviewDate = @file.ReviewedOn;
                }

                pendingFile.IsExtendedStorageEnabled = _processPendingApprovalFilesInfo.IsExtendedStorageEnabled;


                // The class and subclass objects are resolved by ID; a class not in the list gets
                // a blank class with one blank subclass.
                pendingFile.FileClass = _processPendingApprovalFilesInfo.FileClassList.Where(c => c.ClassIntID == pendingFile.ClassIntID).SingleOrDefault();
                if (pendingFile.FileClass == null)
                {
                    pendingFile.FileClass = new Pfx.Document.Services.AdminService.FileClass { Name = string.Empty, Subclasses = new Pfx.Document.Services.AdminService.FileSubclassList { new Pfx.Document.Services.AdminService.FileSubclass { Name = string.Empty } } };
                    pendingFile.FileSubclass = pendingFile.FileClass.Subclasses[0];
                }
                else pendingFile.FileSubclass = pendingFile.FileClass.Subclasses.Where(s => s.SubClassIntID == pendingFile.SubclassIntID).SingleOrDefault();


                pendingFile.FileType = _processPendingApprovalFilesInfo.FileTypeList.Where(f => f.FileTypeIntID == pendingFile.FileTypeIntID).SingleOrDefault();
                pendingFile.Year = _processPendingApprovalFilesInfo.YearList.Where(y => y.YearIntID == pendingFile.YearIntID).SingleOrDefault();

                // Blank type and year entries keep Name and DisplayYear readable for
                // GenerateMetadataList and the expiry calculations.
                if (pendingFile.FileType == null) pendingFile.FileType = new Pfx.Document.Services.AdminService.FileType { Name = string.Empty };
                if (pendingFile.Year == null) pendingFile.Year = new Pfx.Document.Services.AdminService.Year { Value = 0 };

                _processPendingApprovalFilesInfo.PendingFileList.Add(pendingFile);
            });
            // All rows were created checked, so the header starts as select-all with the full
            // count.
            _headerCheckBoxInfo.IsSelectAll = true;
            _headerCheckBoxInfo.SelectedRecordsCount = _processPendingApprovalFilesInfo.PendingFileList.Count;
            _headerCheckBoxInfo.HasFileFromPortalSDK = _processPendingApprovalFilesInfo.PendingFileList.Any(p => p.IsSelected && p.IsPublishedFromPortalSDK);
        }

        /// <summary>
        /// Loads the file types and puts a blank type at index 0 as the panel's starting choice;
        /// the combo box shows Name and selects by FileTypeIntID.
        /// </summary>
        private void LoadDocumentTypesForFirm()
        {
            _processPendingApprovalFilesInfo.FileTypeList = FileServiceManager.GetFileTypes();
            if (_processPendingApprovalFilesInfo.FileTypeList == null)
                _processPendingApprovalFilesInfo.FileTypeList = new Pfx.Document.Services.AdminService.FileTypeList();

            _processPendingApprovalFilesInfo.FileType = new Pfx.Document.Services.AdminService.FileType() { Name = string.Empty };
            _processPendingApprovalFilesInfo.FileTypeList.Insert(0, _processPendingApprovalFilesInfo.FileType);

            this.cmbDocumentType.DisplayMemberPath = "Name";
            this.cmbDocumentType.SelectedValuePath = "FileTypeIntID";
        }

        /// <summary>
        /// Same pattern for years, with a blank entry of Value 0 at index 0; the entry for the
        /// current UTC year then becomes the panel year when present.
        /// </summary>
        private void LoadYearsForFirm()
        {
            _processPendingApprovalFilesInfo.YearList = FileServiceManager.GetYears();
            if (_processPendingApprovalFilesInfo.YearList == null)
                _processPendingApprovalFilesInfo.YearList = new Pfx.Document.Services.AdminService.YearList();

            _processPendingApprovalFilesInfo.Year = new Pfx.Document.Services.AdminService.Year() { Value = 0 };
            _processPendingApprovalFilesInfo.YearList.Insert(0, _processPendingApprovalFilesInfo.Year);

            // Duplicate entries for the current year make SingleOrDefault throw.
            Pfx.Document.Services.AdminService.Year fileYear = _processPendingApprovalFilesInfo.YearList.Where(y => y.Value == DateTime.Now.ToUniversalTime().Year).SingleOrDefault();
            if (fileYear != null) _processPendingApprovalFilesInfo.Year = fileYear;

            this.cmbYear.DisplayMemberPath = "DisplayYear";
            this.cmbYear.SelectedValuePath = "YearIntID";
        }

        /// <summary>
        /// Loads the classes for the entity and puts a blank class holding one blank subclass at
        /// index 0 as the panel default.
        /// </summary>
        private void LoadClassSubclassForClient(Entity entity)
        {
            _processPendingApprovalFilesInfo.FileClassList = FileServiceManager.GetClasses(entity.FirmIntID, entity.EntityType, entity.EntityIntID);
            if (_processPendingApprovalFilesInfo.FileClassList == null)
                _processPendingApprovalFilesInfo.FileClassList = new Pfx.Document.Services.AdminService.FileClassList();

            _processPendingApprovalFilesInfo.FileClass = new Pfx.Document.Services.AdminService.FileClass
            {
                Name = string.Empty,
                Subclasses = new Pfx.Document.Services.AdminService.FileSubclassList { new Pfx.Document.Services.AdminService.FileSubclass { Name = string.Empty } }
            };

            // The blank subclass becomes the panel subclass, so FileSubclass is set before any
            // defaults are applied.
            _processPendingApprovalFilesInfo.FileSubclass = _processPendingApprovalFilesInfo.FileClass.Subclasses[0];
            _processPendingApprovalFilesInfo.FileClassList.Insert(0, _processPendingApprovalFilesInfo.FileClass);

            this.cmbClass.DisplayMemberPath = "Name";
            this.cmbClass.SelectedValuePath = "ClassIntID";

            this.cmbSubclass.DisplayMemberPath = "Name";
            this.cmbSubclass.SelectedValuePath = "SubClassIntID";
        }

        /// <summary>
        /// Loads the folders, reads the extended-storage and root-add flags from the firm
        /// configuration (false when it is absent), picks the starting folder, derives
        /// IsExtendedFile, and shows the folder. IsArchived is cleared for extended files.
        /// </summary>
        private void LoadStorageAreaFoldersForClient(Entity entity)
        {
            _processPendingApprovalFilesInfo.EntityFolderList = FileServiceManager.GetFolders(entity.EntityType, entity.EntityIntID);

            var firmconfig = CacheManager.GetFirmConfiguration();
            _processPendingApprovalFilesInfo.IsExtendedStorageEnabled = firmconfig?.ExtendedStorageFlg ?? false;
            _processPendingApprovalFilesInfo.AllowAddToEntityRootFlg = firmconfig?.AllowAddToEntityRootFlg ?? false;

            _processPendingApprovalFilesInfo.EntityFolderDetail = GetRootEntityFolderDetail(entity.Name);
            _processPendingApprovalFilesInfo.IsExtendedFile = _processPendingApprovalFilesInfo.IsExtendedStorageEnabled && _processPendingApprovalFilesInfo.EntityFolderDetail.FolderType == FolderType.ExtendedStorage;
             if (_processPendingApprovalFilesInfo.IsExtendedFile) _processPendingApprovalFilesInfo.IsArchived = false;

            SetFolderDetailsToControls();
        }

        /// <summary>
        /// Returns the panel's starting folder. By default this is a blank managed-storage entry;
        /// when root additions are allowed, it is a root entry with a fixed template GUID and the
        /// managed template ID. For an entity named X, FullFolderPath is
        /// "X\&lt;managed&gt;\&lt;root&gt;" with extended storage enabled, otherwise
        /// "X\&lt;root&gt;".
        /// </summary>
        private Pfx.Document.Services.ClientService.EntityFolderDetail GetRootEntityFolderDetail(String entityName)
        {
            var entityFolderDetail = new Pfx.Document.Services.ClientService.EntityFolderDetail { FolderType = FolderType.ManagedStorage, VirtualFolderPath = "" };
            entityFolderDetail.FolderImageFilePath = @"pack://application:,,,/MELRILIX.Document.UI.Common;component/Images/managed_16.png";
            entityFolderDetail.FullFolderPath = string.Empty;
            entityFolderDetail.Name = String.Empty;
            long templateIntId = 0;

            // The managed template ID is looked up only when folders exist, and exactly one
            // managed-storage entry is expected.
            if (this._processPendingApprovalFilesInfo.EntityFolderList != null && this._processPendingApprovalFilesInfo.EntityFolderList.Count > 0)
                templateIntId = _processPendingApprovalFilesInfo.EntityFolderList.Where(f => f.StorageType == StorageType.Managed).SingleOrDefault().TemplateIntID;

            if (this._processPendingApprovalFilesInfo.AllowAddToEntityRootFlg)
            {
                entityFolderDetail = new Pfx.Document.Services.ClientService.EntityFolderDetail
                {
                    TemplateIntID = templateIntId,
                    FolderType = FolderType.ManagedStorage,
                    Name = Melrilix.Document.Ui.Resources.Common.Const_RootFolder,
                    VirtualFolderPath = Melrilix.Document.Ui.Resources.Common.Const_RootFolder,
                    FolderPath = Melrilix.Document.Ui.Resources.Common.Const_RootFolder,
                    FullFolderPath = _processPendingApprovalFilesInfo.IsExtendedStorageEnabled ? entityName + "\\" + Melrilix.Document.Ui.Resources.Common.Const_MangedStorage + "\\" + Melrilix.Document.Ui.Resources.Common.Const_RootFolder : entityName + "\\" + Melrilix.Document.Ui.Resources.Common.Const_RootFolder,
                    FolderColorFilePath = "general",
                    FolderLevel = 1,
                    FolderImageFilePath = @"pack://application:,,,/MELRILIX.CommonUIFramework.Controls.Resources;component/Images/general_16.png",
                    FolderGuid = Guid.Empty,
                    FolderTemplateDetailGUID = Guid.Parse("11111111-1111-1111-1111-111111111111")
                };
            }

            return entityFolderDetail;

        }

        /// <summary>
        /// Replaces the panel values with the firm's default metadata for the current folder. A
        /// result with FirmIntID 0 counts as no defaults and leaves the panel as it is. The lookups
        /// use SingleOrDefault, so an ID that is not in the loaded lists gives null.
        /// </summary>
        private void ApplyDefaultMetadata()
        {

            long templateIntID = _processPendingApprovalFilesInfo.EntityFolderDetail.TemplateIntID;
            Guid folderTemplateDetailGUID = _processPendingApprovalFilesInfo.EntityFolderDetail.FolderTemplateDetailGUID;

            // The two fixed template GUIDs are both turned into Guid.Empty for the query, the
            // first through the second.
            if (folderTemplateDetailGUID == Guid.Parse("22222222-2222-2222-2222-222222222222"))
                folderTemplateDetailGUID = Guid.Parse("11111111-1111-1111-1111-111111111111");

            if (folderTemplateDetailGUID == Guid.Parse("11111111-1111-1111-1111-111111111111"))
                folderTemplateDetailGUID = Guid.Empty;

            DefaultMetadata defaultMetadata = null;
            using (var adminServiceClient = new AdminServiceClient())
            {
                defaultMetadata = adminServiceClient.GetDefaultMetaDataByEntity(templateIntID, folderTemplateDetailGUID, _dataForApproval.Entity.EntityType, _dataForApproval.Entity.EntityIntID);
            }

            if (defaultMetadata != null && defaultMetadata.FirmIntID != 0)
            {
                _processPendingApprovalFilesInfo.FileClass = _processPendingApprovalFilesInfo.FileClassList.Where(c => c.ClassIntID == (defaultMetadata.ClassIntID ?? 0)).SingleOrDefault();
                _processPendingApprovalFilesInfo.FileSubclass = _processPendingApprovalFilesInfo.FileClass.Subclasses.Where(s => s.SubClassIntID == (defaultMetadata.SubclassIntID ?? 0)).SingleOrDefault();
                _processPendingApprovalFilesInfo.FileType = _processPendingApprovalFilesInfo.FileTypeList.Where(f => f.FileTypeIntID == (defaultMetadata.DocumentTypeIntID ?? 0)).SingleOrDefault();
                _processPendingApprovalFilesInfo.Year = _processPendingApprovalFilesInfo.YearList.Where(y => y.YearIntID == (defaultMetadata.YearIntID ?? 0)).SingleOrDefault();
                _processPendingApprovalFilesInfo.Keywords = defaultMetadata.Keywords;
                _processPendingApprovalFilesInfo.IsPermanent = defaultMetadata.PermanentFlg;
                _processPendingApprovalFilesInfo.IsArchived = defaultMetadata.ArchiveFlg;

                // When defaults switch archiving on, the checkbox is again forced off and disabled
                // for users without the permission or for extended files.
                if (defaultMetadata.ArchiveFlg)
                {
                    if (!hasPermissionToAddArchivedFiles || _processPendingApprovalFilesInfo.IsExtendedFile)
                    {
                        chkArchive.IsChecked = false;
                        chkArchive.IsEnabled = false;
                    }
                }

            }
        }

        /// <summary>
        /// Shows the panel folder's name with its full path as tooltip. The icon is hidden for a
        /// non-custom folder with an empty template GUID; otherwise it shows the extended or the
        /// managed image, depending on the folder type.
        /// </summary>
        private void SetFolderDetailsToControls()
        {
            if (this._processPendingApprovalFilesInfo.EntityFolderDetail != null)
            {
                this.imgFolder.Visibility = Visibility.Visible;
                txtFolder.Text = this._processPendingApprovalFilesInfo.EntityFolderDetail.Name;
                txtFolder.ToolTip = this._processPendingApprovalFilesInfo.EntityFolderDetail.FullFolderPath;

                if (!this._processPendingApprovalFilesInfo.EntityFolderDetail.IsCustomFolder && this._processPendingApprovalFilesInfo.EntityFolderDetail.FolderTemplateDetailGUID == System.Guid.Empty)
                    this.imgFolder.Visibility = Visibility.Collapsed;
                else
                {
                    if (this.imgFolder.Visibility == Visibility.Collapsed) this.imgFolder.Visibility = Visibility.Visible;
                    this.imgFolder.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(this._processPendingApprovalFilesInfo.EntityFolderDetail.FolderType == FolderType.ExtendedStorage ? @"pack://application:,,,/MELRILIX.Document.UI.Common;component/Images/extended_16.png" : @"pack://application:,,,/MELRILIX.Document.UI.Common;component/Images/managed_16.png"));
                }
            }

        }

        /// <summary>
        /// The four ID columns get comparers built from the loaded lists; the subclass comparer
        /// receives every subclass of every class flattened into one list. Dispose sets these
        /// comparers back to null.
        /// </summary>
        private void SetSortComparersForGridColumns()
        {
            FileSubclassList fileSubclasses = new FileSubclassList();
            _processPendingApprovalFilesInfo.FileClassList.ForEach(c => { c.Subclasses.ForEach(s => { fileSubclasses.Add(s); }); });

            gridPendingFiles.FieldLayouts[0].Fields["ClassIntID"].Settings.SortComparer = new ClassSortComparer(_processPendingApprovalFilesInfo.FileClassList);
            gridPendingFiles.FieldLayouts[0].Fields["SubclassIntID"].Settings.SortComparer = new SubClassSortComparer(fileSubclasses);
            gridPendingFiles.FieldLayouts[0].Fields["YearIntID"].Settings.SortComparer = new YearSortComparer(_processPendingApprovalFilesInfo.YearList);
            gridPendingFiles.FieldLayouts[0].Fields["FileTypeIntID"].Settings.SortComparer = new FileTypeSortComparer(_processPendingApprovalFilesInfo.FileTypeList);
        }

        /// <summary>
        /// Paired with UnRegisterSessionStrategy in ApproveFiles' finally block.
        /// </summary>
        private void RegisterSessionStrategy()
        {
            SessionManager.Instance().Register(_sessionStrategy);
        }

        private void UnRegisterSessionStrategy()
        {
            SessionManager.Instance().Remove(_sessionStrategy);
        }

        /// <summary>
        /// Returns the grid's highlighted rows, or the active row alone when none is highlighted,
        /// or an empty sequence. The selection query is deferred, so a caller that enumerates it
        /// several times reads the grid selection again each time.
        /// </summary>
        private IEnumerable<PendingFile> GetSelectedPendingFiles()
        {
            IEnumerable<PendingFile> pendingFileList = gridPendingFiles.SelectedItems.Records.Cast<Record>().Select(record => (PendingFile)((DataRecord)record).DataItem);

            if (pendingFileList.Count() == 0 && gridPendingFiles.ActiveRecord != null)
            {
                DataRecord dataRecord = gridPendingFiles.ActiveRecord as DataRecord;
                if (dataRecord != null)
                {
                    PendingFile pendingFile = dataRecord.DataItem as PendingFile;
                    if (pendingFile != null)
                    {
                        return new List<PendingFile> { pendingFile };
                    }
                }
            }

            return pendingFileList;
        }

        private void RemoveRecordFromGrid(IEnumerable<PendingFile> pendingFiles, bool retainErredFiles)
        {
            List<PendingFile> pendingFileList = pendingFiles.ToList();
            pendingFileList.ForEach(pendingFile =>
            {
                if (!retainErredFiles || !pendingFile.HasErred)
                {
                    _processPendingApprovalFilesInfo.PendingFileList.Remove(pendingFile);
                    if (pendingFile.IsSelected) _headerCheckBoxInfo.SelectedRecordsCount--;
                }
            });

        }

        /// <summary>
        /// Returns the active row's PendingFile, or null when there is no active data record.
        /// </summary>
        private PendingFile GetSelectedPendingFile()
        {
            DataRecord dataRecord = (gridPendingFiles.ActiveRecord as DataRecord);
            if (dataRecord == null) return null;
            PendingFile pendingFile = dataRecord.DataItem as PendingFile;
            if (pendingFile == null) return null;

            return pendingFile;
        }

        /// <summary>
        /// Computes a row's expiry through GetExpiryDateDesc, which receives expiryDate by ref,
        /// seeded with now, and may replace it, including with null. The description goes into the
        /// panel's txtExpirationAndRetention box, while the date is stored on the row and returned;
        /// callers treat null as permanent. Without a subclass it returns null and leaves the row
        /// untouched.
        /// </summary>
        private DateTime? CalculateExpiryDateForRecord(PendingFile pendingFile)
        {
            if (pendingFile.FileSubclass == null) return null;

            short retention = pendingFile.FileSubclass.Retention ?? 0;
            short effectiveRetention = pendingFile.FileSubclass.EffectiveRetention ?? 0;
            Pfx.Document.Services.AdminService.PeriodType effectivePeriodType = pendingFile.FileSubclass.EffectivePeriodType ?? Pfx.Document.Services.AdminService.PeriodType.Years;

            DateTime? expiryDate = DateTime.Now;

            this.txtExpirationAndRetention.Text = FileServiceManager.GetExpiryDateDesc(retention, effectiveRetention, effectivePeriodType, null,
                this._firmConfiguration.RetentionType.Value, pendingFile.Year.DisplayYear, ref expiryDate);

            pendingFile.ExpiryDate = expiryDate;
            return expiryDate;
        }

        /// <summary>
        /// Panel counterpart of CalculateExpiryDateForRecord: the same calculation on the panel
        /// subclass and year, storing the description in ExpirationAndRetention and the date in
        /// ExpiryDate; null means no expiry.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private DateTime? CalculateExpiryDate()
        {
            FileSubclass fileSubclass = _processPendingApprovalFilesInfo.FileSubclass;

            if (fileSubclass == null) return null;

            short retention = fileSubclass.Retention ?? 0;
            short effectiveRetention = fileSubclass.EffectiveRetention ?? 0;
            Pfx.Document.Services.AdminService.PeriodType effectivePeriodType = fileSubclass.EffectivePeriodType ?? Pfx.Document.Services.AdminService.PeriodType.Years;

            DateTime? expiryDate = DateTime.Now;

            _processPendingApprovalFilesInfo.ExpirationAndRetention = FileServiceManager.GetExpiryDateDesc(retention, effectiveRetention, effectivePeriodType, null,
                this._firmConfiguration.RetentionType.Value, _processPendingApprovalFilesInfo.Year.DisplayYear, ref expiryDate);

            _processPendingApprovalFilesInfo.ExpiryDate = expiryDate;
            return expiryDate;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private string GetDirectoryName(string filePath)
        {
            string fileName;
            try
            {
                fileName = Path.GetDirectoryName(filePath);
            }
            catch
            {
                fileName = string.Empty;
            }
            return fileName;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private bool DirectoryExists(string folderPath)
        {
            bool result;
            try
            {
                result = Directory.Exists(folderPath);
            }
            catch
            {
                result = false;
            }
            return result;
        }


        /// <summary>
        /// Shows exceptions under the assign-properties title; a DocumentUIException goes through
        /// its typed overload, any other exception shows its message, and null is ignored.
        /// </summary>
        private void HandleExecption(Exception ex)
        {
            if (ex is DocumentUIException)
            {
                ExceptionHelper.DisplayErrorMessage(Central.AssignFileProperties_Title, ex as DocumentUIException);
            }
            else if (ex != null)
            {
                ExceptionHelper.DisplayErrorMessage(Central.AssignFileProperties_Title, ex.Message);
            }
        }

        #endregion

        #region IDisposable Members
        /// <summary>
        /// _isDisposed makes the teardown run only once; _isDisposing stays true during teardown so
        /// that OnSelectAllChanged ignores header changes caused by clearing the grid.
        /// </summary>
        private bool _isDisposed = false;
        private bool _isDisposing = false;
        /// <summary>
        /// Runs the teardown and tells the garbage collector that no finalizer needs to run.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Unhooks the handlers first, so no grid or combo box event runs against state that is
        /// nulled below. It then clears data sources, sort comparers, fault records and resources,
        /// disposes the controls and the manager, and nulls the shared objects, including entries
        /// on the caller's DataForApproval. Any exception ends the teardown silently, and the
        /// window is still marked as disposed.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void Dispose(bool disposing)
        {
            if (_isDisposed)
                return;
            try
            {
                _isDisposing = true;

                //PortalServerMonitor - start
                PortalServerMonitor.PortalServerConnectionStatusChanged -= OnPortalServerConnectionStatusChanged;
                //PortalServerMonitor - end


                this.Loaded -= new RoutedEventHandler(ProcessPendingApprovalFiles_Loaded);
                this.Closing -= new CancelEventHandler(ProcessPendingApprovalFiles_Closing);
                this.KeyDown -= new KeyEventHandler(OnKeyDown);
                this.btnBrowseFolder.Click -= new RoutedEventHandler(btnBrowseFolder_Click);
                this.cmbSubclass.SelectionChanged -= new SelectionChangedEventHandler(OnSelectionChanged);
                this.cmbYear.SelectionChanged -= new SelectionChangedEventHandler(OnSelectionChanged);
                this.chkPermanent.Checked -= new RoutedEventHandler(chkPermanentCheckChanged);
                this.chkPermanent.Unchecked -= new RoutedEventHandler(chkPermanentCheckChanged);
                this.btnApplyToSelectedFiles.Click -= new RoutedEventHandler(btnApplyToSelectedFiles_Click);
                this.btnMarkAsInReview.Click -= new RoutedEventHandler(btnMarkAsInReview_Click);
                this.btnApprove.Click -= new RoutedEventHandler(btnApprove_Click);
                this.btnRequestForClarification.Click -= new RoutedEventHandler(btnRequestForClarification_Click);
                this.btnReject.Click -= new RoutedEventHandler(btnReject_Click);
                this.btnHelp.Click -= new RoutedEventHandler(OnHelpButtonClick);

                this.gridPendingFiles.CellUpdated -= new EventHandler<CellUpdatedEventArgs>(gridPendingFiles_CellUpdated);
                this.gridPendingFiles.CellChanged -= new EventHandler<CellChangedEventArgs>(gridPendingFiles_CellChanged);
                this.gridPendingFiles.Sorting -= new EventHandler<SortingEventArgs>(gridPendingFiles_Sorting);
                this.gridPendingFiles.Sorted -= new EventHandler<SortedEventArgs>(gridPendingFiles_Sorted);
                this.gridPendingFiles.MouseRightButtonUp -= new MouseButtonEventHandler(gridPendingFiles_MouseRightButtonUp);
                this.mnuPendingApproval.Loaded -= new RoutedEventHandler(mnuPendingApproval_Loaded);
                this.mnuPreview.Click -= new RoutedEventHandler(mnuPreview_Click);
                this.mnuInReview.Click -= new RoutedEventHandler(mnuInReview_Click);
                this.mnuDownloadExistingCopy.Click -= new RoutedEventHandler(mnuDownloadExistingCopy_Click);
                this.mnuDownloadPreviousCopy.Click -= new RoutedEventHandler(mnuDownloadPreviousCopy_Click);
                this.mnuApprove.Click -= new RoutedEventHandler(mnuApprove_Click);
                this.mnuRequestClarification.Click -= new RoutedEventHandler(mnuRequestClarification_Click);
                this.mnuReject.Click -= new RoutedEventHandler(mnuReject_Click);


                // Clearing the sources comes after the handlers are removed, so SelectionChanged
                // does not recompute the expiry on half-cleared data.
                cmbSubclass.ItemsSource = null;
                cmbClass.ItemsSource = null;
                cmbDocumentType.ItemsSource = null;
                cmbYear.ItemsSource = null;

                gridPendingFiles.DataSource = null;

                gridPendingFiles.FieldLayouts[0].Fields["ClassIntID"].Settings.SortComparer = null;
                gridPendingFiles.FieldLayouts[0].Fields["SubclassIntID"].Settings.SortComparer = null;
                gridPendingFiles.FieldLayouts[0].Fields["YearIntID"].Settings.SortComparer = null;
                gridPendingFiles.FieldLayouts[0].Fields["FileTypeIntID"].Settings.SortComparer = null;
                if (gridPendingFiles.FaultRecordsCollection != null) gridPendingFiles.FaultRecordsCollection.Clear();
                gridPendingFiles.FieldLayoutSettings = null;
                gridPendingFiles.FieldLayouts.Clear();
                // The grid is disposed only after its data, comparers and layouts have been
                // cleared.
                gridPendingFiles.Dispose();
                Dispose_MELRILIX_Controls();
                mainGrid.Children.RemoveRange(0, mainGrid.Children.Count);
                this.Resources.MergedDictionaries.Clear();
                this.Resources.Clear();
                this.Resources = null;

                this.DataContext = null;

                if (_processPendingApprovalManager != null)
                {
                    _processPendingApprovalManager.Dispose();
                }
                _processPendingApprovalManager = null;

                _processPendingApprovalFilesInfo.FileClass.Subclasses = null;
                _processPendingApprovalFilesInfo.FileClass = null;
                _processPendingApprovalFilesInfo.FileClassList = null;
                _processPendingApprovalFilesInfo.FileSubclass = null;
                _processPendingApprovalFilesInfo.FileType = null;
                _processPendingApprovalFilesInfo.FileTypeList = null;
                _processPendingApprovalFilesInfo.Year = null;
                _processPendingApprovalFilesInfo.YearList = null;
                _processPendingApprovalFilesInfo.User = null;
                _processPendingApprovalFilesInfo.MetadataList = null;
                _processPendingApprovalFilesInfo.EntityFolderDetail = null;
                _processPendingApprovalFilesInfo.EntityFolderList = null;
                _processPendingApprovalFilesInfo.PendingFileList = null;

                // The caller's DataForApproval loses its Entity and WorkItem as well, so it cannot
                // be reused after this window is disposed.
                _dataForApproval.Entity = null;
                _dataForApproval.WorkItem = null;

                _dataForApproval = null;
                _processPendingApprovalFilesInfo = null;
                _headerCheckBoxInfo = null;
                _sessionStrategy = null;
            }
            catch
            {

            }
            // Reached even after a swallowed error, so a second Dispose call returns immediately.
            _isDisposing = false;
            _isDisposed = true;
        }

        /// <summary>
        /// Disposes the panel's labels, combo boxes, text boxes, checkboxes, group box and the
        /// Cancel and Help buttons.
        /// </summary>
        private void Dispose_MELRILIX_Controls()
        {
            this.lblDocumentType.Dispose();
            this.lblClass.Dispose();
            this.lblSubclass.Dispose();
            this.lblYear.Dispose();
            this.cmbClass.Dispose();
            this.cmbSubclass.Dispose();
            this.cmbDocumentType.Dispose();
            this.cmbYear.Dispose();
            this.lblExpirationAndRetention.Dispose();
            this.txtExpirationAndRetention.Dispose();
            this.lblStorageFolder.Dispose();
            this.lblKeywords.Dispose();
            this.txtKeywords.Dispose();
            this.chkPermanent.Dispose();
            this.chkArchive.Dispose();
            this.gpbSetFileProperties.Dispose();
            this.btnCancel.Dispose();
            this.btnHelp.Dispose();
        }
        #endregion

    }

    #endregion
}
