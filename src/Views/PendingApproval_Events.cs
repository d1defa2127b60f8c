/*
 * Handles the grid and menu events of the pending-approval view and turns approval results into
 * updates of its lists. A right-click on a file row builds _dataForApproval and narrows
 * processPendingApprovalFilesInfo to the selected files. The menu's Loaded handler and the click
 * handlers read both of them, so the right-click has to come first. Action results go through
 * ProcessResultFiles, which updates the in-memory lists, recounts the portal's files and raises
 * DocumentAdded for other screens. The process button works on a whole portal row instead. Dispose
 * saves the layout and then releases the managers, the grid and the presenter link.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using MELRILIX.Document.UI.Common;
using MELRILIX.Document.UI.Common.UIClasses;
using MELRILIX.Document.UI.Common.UserControls;
using MELRILIX.Document.UI.DocumentCentral.UIClasses;
using MELRILIX.Pfx.Document.Services.AdminService;
using MELRILIX.Pfx.Document.Services.FileService;
using Infragistics.Windows.DataPresenter;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Utility;
using System.Windows.Threading;
using EntityType = MELRILIX.Pfx.Document.Services.AdminService.EntityType;

namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    public partial class PendingApproval
    {
        /// <summary>
        /// Handles the Grouped event of the xamGridPendingApproval control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Infragistics.Windows.DataPresenter.Events.GroupedEventArgs"/> instance containing the event data.</param>
        private void xamGridPendingApproval_Grouped(object sender, Infragistics.Windows.DataPresenter.Events.GroupedEventArgs e)
        {
            // e.Groups decides whether the top-panel buttons are shown after a grouping change.
            TopPanelHelper.ShowTopButtons(e.Groups, lstTopPanel);
        }

        #region Right Click Functionality

        /// <summary>
        /// Handles the MouseRightButtonUp event of the xamGridPendingApproval control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.MouseButtonEventArgs"/> instance containing the event data.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void xamGridPendingApproval_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Every failure here is shown in a message box that includes the full exception text.
            try
            {
                DependencyObject originalSource = e.OriginalSource as DependencyObject;
                if (null == originalSource)
                {
                    // If the click did not come from a dependency object, the menu is hidden. This
                    // line assumes a menu is already assigned.
                    xamGridPendingApproval.ContextMenu.Visibility = System.Windows.Visibility.Collapsed;
                    return;
                }

                CellValuePresenter cellValuePresenter = null;

                if (originalSource is CellValuePresenter)
                    cellValuePresenter = originalSource as CellValuePresenter;
                else
                {
                    // A click on bare grid chrome such as a Border or ScrollViewer is marked
                    // handled and leaves the menu as it was.
                    if (originalSource is Border || originalSource is ScrollViewer)
                    {
                        e.Handled = true;
                        return;
                    }
                    // Walks up the visual tree from the clicked element to the cell that contains
                    // it.
                    cellValuePresenter = Infragistics.Windows.Utilities.GetAncestorFromType(originalSource, typeof(CellValuePresenter), true) as CellValuePresenter;
                }

                // Portal rows carry a PendingApprovalEntityInfo and get no menu. Only the child
                // file rows can open it.
                if (null == cellValuePresenter || cellValuePresenter.Record.DataItem is PendingApprovalEntityInfo)
                {
                    if (xamGridPendingApproval.ContextMenu != null)
                    {
                        xamGridPendingApproval.ContextMenu.Visibility = System.Windows.Visibility.Collapsed;
                    }
                    return;
                }

                // Right-clicking a row outside the current selection makes that row the only
                // selection. Right-clicking inside a multi-selection keeps the whole selection.
                if (!xamGridPendingApproval.SelectedItems.Records.Contains(cellValuePresenter.Record))
                {
                    xamGridPendingApproval.SelectedItems.Records.Clear();
                    cellValuePresenter.Record.IsSelected = true;
                }
                xamGridPendingApproval.ActiveRecord = cellValuePresenter.Record;


                // The manager builds the approval data from the grid. A null result means there is
                // nothing to act on, so the menu is hidden.
                _dataForApproval = _processPendingApprovalManager.GetDataForApproval(xamGridPendingApproval);
                if (_dataForApproval == null)
                {
                    if (xamGridPendingApproval.ContextMenu != null)
                    {
                        xamGridPendingApproval.ContextMenu.Visibility = System.Windows.Visibility.Collapsed;
                    }
                    return;
                }
                // The manager's own presenter is in no work item: the tab's work item tells the
                // other screens of the files the menu actions change.
                _dataForApproval.WorkItem = _presenter.WorkItem;

                // The manager returns the pending files for the portal, which is later cut down to
                // the selected rows.
                processPendingApprovalFilesInfo =_processPendingApprovalManager.GetSelectedPendingFileList(_dataForApproval);

                DataRecord record = xamGridPendingApproval.ActiveRecord as DataRecord;
                FileSearchResultList selectedFiles = new FileSearchResultList();
                // Collects the data items of every selected record. With two of five files
                // selected, selectedFiles holds two entries.
                if (xamGridPendingApproval.SelectedItems.Count() > 0)
                {
                    for (int i = 0; i < xamGridPendingApproval.SelectedItems.Count(); i++)
                    {
                        record = xamGridPendingApproval.SelectedItems.Records[i] as DataRecord;
                        selectedFiles.Add(record.DataItem as FileSearchResult);
                    }
                }
                // Keeps only the pending files whose FileGuid matches a selected row. The query is
                // lazy but is bound to the old list object.
                IEnumerable<PendingFile> pendingFiles = processPendingApprovalFilesInfo.PendingFileList.Where(list1 => selectedFiles.Any(x => x.FileGuid == list1.FileGuid));

                // Because the query still reads the old list, assigning a new list here does not
                // empty the source before the loop copies the matches.
                processPendingApprovalFilesInfo.PendingFileList = new PendingFileList();
                foreach (var item in pendingFiles)
                {
                    processPendingApprovalFilesInfo.PendingFileList.Add(item);
                }
                // The menu is attached and made visible only at the end of a successful pass. Each
                // earlier exit hides it or leaves it unassigned.
                xamGridPendingApproval.ContextMenu = mnuPendingApproval;
                xamGridPendingApproval.ContextMenu.Visibility = System.Windows.Visibility.Visible;
            }
            catch (Exception ex)
            {
                MELRILIX.CommonUIFramework.Controls.PFXMessageBox.Show(ex.ToString(),
                    MELRILIX.CommonUIFramework.Controls.PFXMessageBoxType.Error);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void mnuPendingApproval_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The license check runs every time the menu loads and may prompt the user to
                // resolve license issues. Its result does not gate the menu.
                IsPortalLicensed();

                // If the right-click hid the menu, its items are left unchanged.
                if (xamGridPendingApproval.ContextMenu.Visibility == Visibility.Collapsed) return;
                var pendingFiles = processPendingApprovalFilesInfo.PendingFileList;
                var pendingFilesCount = pendingFiles.Count();
            
                // An empty selection collapses the menu entirely.
                mnuPendingApproval.Visibility = (pendingFilesCount == 0) ? Visibility.Collapsed : Visibility.Visible;

                bool singleSelection = pendingFilesCount == 1;
                mnuRequestClarification.IsEnabled = singleSelection;
                // The header text differs between a single selected file and several.
                mnuDownloadExistingCopy.Header = (singleSelection) ? Melrilix.Document.Ui.Resources.Central.ProcPendingApproval_Msg_DownloadAndReadonly : Melrilix.Document.Ui.Resources.Central.ProcPendingApproval_Msg_Download;
                // Download previous copy is enabled only when none of the selected files has
                // IsEnabled set.
                mnuDownloadPreviousCopy.IsEnabled = !(pendingFiles.Any(p => p.IsEnabled));
                // This overwrites the single-selection setting made above. Together with the count
                // check below, Request clarification ends up enabled only for a single file that
                // was not published from the Portal SDK.
                mnuRequestClarification.IsEnabled = mnuInReview.IsEnabled= !(pendingFiles.Any(p => p.IsPublishedFromPortalSDK));//mnuRequestForClarification & mnuInReview are diabled when there are any files published from Portal SDK
                mnuPreview.IsEnabled = true;
                // Preview and Request clarification work on one file, so both are disabled when
                // more than one file is selected.
                if (processPendingApprovalFilesInfo.PendingFileList.Count > 1)
                {
                    mnuPreview.IsEnabled = false;
                    mnuRequestClarification.IsEnabled = false;
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.AssignFileProperties_Title, ex as DocumentUIException);
            }
        }

      
        #endregion
        /// <summary>
        /// Handles the Unloaded event of the PendingApproval control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void PendingApproval_Unloaded(object sender, RoutedEventArgs e)
        {
            // Saves the grid layout and the expansion state for this page each time the view
            // unloads. Dispose saves them again.
            GridLayout.UpdateSearchGridLayout(true, userSearchDetails, MELRILIX.Pfx.Document.Services.SearchService.GridLayoutPages.PendingApproval, xamGridPendingApproval, _isExpanded);
        }


        /// <summary>
        /// Called when [portal server connection status changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="MELRILIX.Document.UI.Common.UIClasses.PortalServerConnectionStatusEventArgs"/> instance containing the event data.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void OnPortalServerConnectionStatusChanged(object sender,
            MELRILIX.Document.UI.Common.UIClasses.PortalServerConnectionStatusEventArgs e)
        {
            try
            {
                // When the portal server disconnects, the grid is bound to a new empty list and
                // its selection is cleared. _gridDataSource keeps its rows until the next load.
                if (!e.IsPortalServerConnected)
                {
                    xamGridPendingApproval.DataSource = new PendingApprovalEntityInfoList();
                    xamGridPendingApproval.SelectedItems.Records.Clear();
                }
            }
            catch
            {
                // This event is not going to happen frequently. So do nothing.
            }
        }

        #region Action Processing
        /// <summary>
        /// Handles the Click event of the btnProcessPendingFiles control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void btnProcessPendingFiles_Click(object sender, RoutedEventArgs e)
        {
            // Declared outside the try block so the finally block can clear its references
            // whatever happens.
            MELRILIX.Document.UI.DocumentCentral.UIClasses.DataForApproval dataForApproval = null;
            try
            {
                // The cursor manager lives in a using block, so it is disposed on every exit path,
                // including the early return and any exception.
                using (new MELRILIX.CommonUIFramework.Infrastructure.Library.PfxCursors.PfxCursorManager())
                {
                    dataForApproval = GetDataForApproval();
                    // With no active portal or file row there is nothing to process.
                    if (dataForApproval == null) return;

                    // The dialog is modal and gets the portal's approval data. It is disposed as
                    // soon as it closes.
                    using (ProcessPendingApprovalFiles processPendingApprovalFiles = new ProcessPendingApprovalFiles(dataForApproval))
                    {
                        processPendingApprovalFiles.ShowDialog();
                    }

                    // PendingApprovalEntityInfo is the grid's own row object. When its file list
                    // is empty after the dialog closes, the portal row is removed from the grid's
                    // source.
                    if (dataForApproval.PendingApprovalEntityInfo.FileSearchResultList.Count == 0)
                    {
                        PendingApprovalEntityInfo processedEntityInfo = _gridDataSource.Where<PendingApprovalEntityInfo>(p => p.ID == dataForApproval.PendingApprovalEntityInfo.ID).SingleOrDefault<PendingApprovalEntityInfo>();
                        _gridDataSource.Remove(processedEntityInfo);
                    }
                }
            }
            catch (DocumentUIException documentUIException)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, documentUIException);
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, ex.Message);
            }
            finally
            {
                // Clearing the references leaves the finished dialog's data without links to the
                // grid row or the work item.
                if (dataForApproval != null)
                {
                    dataForApproval.PendingApprovalEntityInfo = null;
                    dataForApproval.Entity = null;
                    dataForApproval.WorkItem = null;
                    dataForApproval = null;
                }
            }
        }

        /// <summary>
        /// Builds approval data for the portal of the active record. The active record can be the
        /// portal row itself or one of its file rows, and for a file row the parent row's portal is
        /// used.
        /// </summary>
        private MELRILIX.Document.UI.DocumentCentral.UIClasses.DataForApproval GetDataForApproval()
        {
            DataRecord record = xamGridPendingApproval.ActiveRecord as DataRecord;
            if (record == null) return null;

            PendingApprovalEntityInfo pendingApprovalEntityInfo = record.DataItem as PendingApprovalEntityInfo;
            if (pendingApprovalEntityInfo == null)
            {
                // A file row with no parent, or a parent that is not a portal row, yields null.
                if (record.ParentDataRecord == null) return null;

                pendingApprovalEntityInfo = record.ParentDataRecord.DataItem as PendingApprovalEntityInfo;

                if (pendingApprovalEntityInfo == null) return null;
            }
            // The portal's cached custom entity supplies the GUIDs and IDs, and the grid row
            // supplies the display name.
            var CustomPortal = CacheManager.GetPortalCustomEntity(pendingApprovalEntityInfo.ID);
            MELRILIX.Document.UI.DocumentCentral.UIClasses.DataForApproval dataForApproval = new MELRILIX.Document.UI.DocumentCentral.UIClasses.DataForApproval()
            {
                Entity = new Entity()
                {
                    BusinessUnitGuid = CustomPortal.BusinessUnitGuid,
                    DisplayName = pendingApprovalEntityInfo.Name,
                    EntityGuid = CustomPortal.EntityGuid,
                    EntityIntID = CustomPortal.EntityIntID,
                    EntityType = EntityType.PortalCustom,
                    FirmIntID = _firmIntID,
                    Name = pendingApprovalEntityInfo.Name,
                    OfficeGuid = CustomPortal.OfficeGuid,
                    EntityID = CustomPortal.EntityID
                },
                PendingApprovalEntityInfo = pendingApprovalEntityInfo,
                WorkItem = this._presenter.WorkItem
            };
            return dataForApproval;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private List<Metadata> GetMetadataForAddFiles()
        {
            // Downloads the selected share-safe files, then describes each one as a new draft in
            // the local drafts folder with size 0 and version 1.
            List<Metadata> metaDataList = new List<Metadata>();
            _shareSafeManager.DownloadFilesFromShareSafe(_selectedShareSafeFiles, true);
            foreach (ShareSafeMetadata shareSafeMetadata in _selectedShareSafeFiles)
            {
                Metadata metaData = new Metadata();
                metaData.Name = shareSafeMetadata.FileName;
                metaData.FileGUID = shareSafeMetadata.FileGUID;
                metaData.LocalSourceFilePath = System.IO.Path.Combine(LocalCacheManager.DraftsFolderpath, shareSafeMetadata.FileName);
                metaData.SourceFileName = shareSafeMetadata.FileName;
                metaData.FileName = shareSafeMetadata.FileName;
                metaData.FileSize = 0;
                metaData.TotFileSize = metaData.FileSize;
                metaData.UploadedFileSize = 0;
                // Temp status and Draft source mark each record as a new local file to upload.
                // DeleteSourceAfterUpload removes the downloaded copy afterwards.
                metaData.FileStatus = UploadFileStatus.Temp;
                metaData.Source = MetadataSource.Draft;
                metaData.IsNewFile = true;
                metaData.IsSelected = true;
                metaData.Version = 1;
                metaData.UploadStatus = true;
                metaData.DeleteSourceAfterUpload = true;
                metaData.IsShareSafe = true;
                Metadata existingMetaData = null;
                // A failed lookup counts the same as a missing document.
                try
                {
                    existingMetaData = FileServiceManager.GetDocumentByFileGUID(shareSafeMetadata.FileGUID);
                }
                catch
                {
                }
                // Only files with no existing document for their GUID are returned. With three
                // files where one already exists, the list has two entries.
                if (existingMetaData == null)
                    metaDataList.Add(metaData);
            }
            return metaDataList;
        }

        #endregion

        #region PendingApproval Buttons Code
        /// <summary>
        /// Event triggered to open the context menu
        /// </summary>
        /// <param name="sender">The Source</param>
        /// <param name="e">The contextmenu event</param>
        private void xamGridPendingApproval_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            MELRILIX.CommonUIFramework.Controls.PFXDataGrid dataGrid = sender as MELRILIX.CommonUIFramework.Controls.PFXDataGrid;
            if (dataGrid == null) return;
        }

        /// <summary>
        /// Event triggered to open the context menu
        /// </summary>
        /// <param name="sender">The Source</param>
        /// <param name="e">The contextmenu event</param>
        private void xamGridFilesExchange_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            MELRILIX.CommonUIFramework.Controls.PFXDataGrid dataGrid = sender as MELRILIX.CommonUIFramework.Controls.PFXDataGrid;
            if (dataGrid == null) return;
        }
        
        #endregion

        #region Methods
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void ProcessEvent(FileApprovalProcess selectedApprovalProcess)
        {
            // Acts on the active record's file. Approve and Reject first look for a local document
            // with the file's GUID. If none exists, they build a draft record from the file and
            // its portal's cached entity, and that record is used for the permission check.
            PortalCustomEntity customPortal = null;
            try
            {

                // A GroupByRecord or portal row is not excluded here, so this code expects the
                // active record to be a file row.
                if (xamGridPendingApproval.ActiveRecord == null) return;
                FileSearchResult file = (xamGridPendingApproval.ActiveRecord as DataRecord).DataItem as FileSearchResult;
                if (selectedApprovalProcess == FileApprovalProcess.Approve)
                {
                    Metadata metaData = FileServiceManager.GetDocumentByFileGUID(file.FileGuid);
                    if (metaData == null)
                    {
                        customPortal = CacheManager.GetPortalCustomEntity(file.PortalIntID);
                        metaData = new Metadata()
                        {
                            EntityGuid = customPortal.EntityGuid,
                            OfficeGuid = customPortal.OfficeGuid,
                            BusinessUnitGuid = customPortal.BusinessUnitGuid,
                            Name = file.FileName,
                            SourceFileName = file.FileName,
                            FileSize = file.FileSize,
                            FileGUID = file.FileGuid,
                            FirmIntID = file.FirmIntID,
                            EntityIntID = customPortal.EntityIntID,
                            EntityType = customPortal.EntityType,
                            EntityName = file.PortalName,
                            Description = string.Empty,
                            Source = MetadataSource.Draft,
                            StrgCategory = StrgCategory.Main,
                            PortalFolderGuid = file.FolderGuid,
                            PublishedFlg = true,
                            PortalReadOnlyModeFlg = false,
                            CreatedBy = this._userIntID,
                            LastUpdatedBy = this._userIntID,
                            Version = 1
                        };
                        // Approval is refused with a message when the user lacks OpenForApproval
                        // permission on the portal's client.
                        if (!SecurityHelper.HasPermission(metaData, MELRILIX.Document.UI.Common.UIEntities.FileOperation.OpenForApproval))
                        {
                            ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, Melrilix.Document.Ui.Resources.Central.PendingApproval_Msg_ApproveDeniedForClient);
                            return;
                        }

                        bool? dialogResult = false;
                        // The dialog receives metaData by ref and may replace the instance. That
                        // is why metaData.FileGUID is read only after the dialog closes.
                        using (AssignFileProperties assignFileProperties = new AssignFileProperties(ref metaData))
                        {
                            assignFileProperties.Title = Melrilix.Document.Ui.Resources.PortalIntegration.PortalIntegration_Title_FileApproval;
                            assignFileProperties.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                            assignFileProperties.ResizeMode = ResizeMode.NoResize;
                            assignFileProperties.Icon = DocumentHelper.GetApplicationIcon();
                            dialogResult = assignFileProperties.ShowDialog();
                        }

                        // ShowDialog returns a nullable bool. Only an explicit true counts as
                        // confirmation.
                        if (dialogResult.HasValue && dialogResult.Value)
                        {
                            ShowSuccessMessage(FileApprovalProcess.Approve);
                            UpdateLists(metaData.FileGUID);
                            // DocumentApproved is published globally, and ProcessApproveEvent
                            // removes the portal row on views that handle it.
                            _presenter.WorkItem.EventTopics[EventTopicNames.DocumentApproved].Fire(this, new PendingApprovalEventArgs { Entity = file, ApprovalProcess = selectedApprovalProcess }, null, PublicationScope.Global);
                        }
                    }
                    else
                    {
                        if (!SecurityHelper.HasPermission(metaData, MELRILIX.Document.UI.Common.UIEntities.FileOperation.OpenForApproval))
                        {
                            ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, Melrilix.Document.Ui.Resources.Central.PendingApproval_Msg_ApproveDeniedForClient);
                            return;
                        }
                        // When the document already exists locally, approval goes straight through
                        // the presenter with no properties dialog.
                        _presenter.ApproveDocument(file, selectedApprovalProcess, string.Empty, null);
                        ShowSuccessMessage(selectedApprovalProcess);
                        UpdateLists(metaData.FileGUID);
                        _presenter.WorkItem.EventTopics[EventTopicNames.DocumentApproved].Fire(this, new PendingApprovalEventArgs { Entity = file, ApprovalProcess = selectedApprovalProcess }, null, PublicationScope.Global);
                    }

                }
                else if (selectedApprovalProcess == FileApprovalProcess.Reject)
                {
                    Metadata metaData = FileServiceManager.GetDocumentByFileGUID(file.FileGuid);
                    if (metaData == null)
                    {
                        customPortal = CacheManager.GetPortalCustomEntity(file.PortalIntID);
                        metaData = new Metadata()
                        {
                            EntityGuid = customPortal.EntityGuid,
                            OfficeGuid = customPortal.OfficeGuid,
                            BusinessUnitGuid = customPortal.BusinessUnitGuid,
                            Name = file.FileName,
                            SourceFileName = file.FileName,
                            FileSize = file.FileSize,
                            FileGUID = file.FileGuid,
                            FirmIntID = file.FirmIntID,
                            EntityIntID = customPortal.EntityIntID,
                            EntityType = customPortal.EntityType,
                            EntityName = file.PortalName,
                            Description = string.Empty,
                            Source = MetadataSource.Draft,
                            StrgCategory = StrgCategory.Main,
                            PortalFolderGuid = file.FolderGuid,
                            PublishedFlg = true,
                            PortalReadOnlyModeFlg = false,
                            CreatedBy = this._userIntID,
                            LastUpdatedBy = this._userIntID,
                            Version = 1
                        };

                    }
                    // For Reject the permission check runs whether the metadata was found or
                    // built.
                    if (!SecurityHelper.HasPermission(metaData, MELRILIX.Document.UI.Common.UIEntities.FileOperation.OpenForApproval))
                    {
                        ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, Melrilix.Document.Ui.Resources.Central.PendingApproval_Msg_RejectDeniedForClient);
                        return;
                    }
                }
                else if (selectedApprovalProcess == FileApprovalProcess.InReview)
                {
                    // In-review is sent without a permission check.
                    _presenter.ApproveDocument(file, selectedApprovalProcess, string.Empty, null);
                    ShowSuccessMessage(selectedApprovalProcess);
                }
            }
            catch (DocumentUIException documentUIException)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, documentUIException);
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, ex.Message);
            }
        }

        #region Actions
        /// <summary>
        /// Sends a clarification request for the active file row and reports success. Failures are
        /// shown with the central title.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void btnRequestClarification_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (xamGridPendingApproval.ActiveRecord == null) return;
                FileSearchResult fileSearchResult = (xamGridPendingApproval.ActiveRecord as DataRecord).DataItem as FileSearchResult;
                _presenter.ApproveDocument(fileSearchResult, FileApprovalProcess.ForClarification, string.Empty, null);
                ShowSuccessMessage(FileApprovalProcess.ForClarification);
            }
            catch (DocumentUIException documentUIException)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, documentUIException);
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, ex.Message);
            }

        }

        private void ShowSuccessMessage(FileApprovalProcess approvalProcess)
        {
            // Each approval step has its own information message. Any other value shows nothing.
            switch (approvalProcess)
            {
                case FileApprovalProcess.Approve:
                    ExceptionHelper.DisplayInformationMessage(Melrilix.Document.Ui.Resources.Central.PendingApproval_Title, Melrilix.Document.Ui.Resources.Central.PendingApproval_Msg_ApproveSuccess);
                    break;
                case FileApprovalProcess.ForClarification:
                    ExceptionHelper.DisplayInformationMessage(Melrilix.Document.Ui.Resources.Central.PendingApproval_Title, Melrilix.Document.Ui.Resources.Central.PendingApproval_Msg_RequestForClarification);
                    break;
                case FileApprovalProcess.Reject:
                    ExceptionHelper.DisplayInformationMessage(Melrilix.Document.Ui.Resources.Central.PendingApproval_Title, Melrilix.Document.Ui.Resources.Central.PendingApproval_Msg_RejectFile);
                    break;
                case FileApprovalProcess.InReview:
                    ExceptionHelper.DisplayInformationMessage(Melrilix.Document.Ui.Resources.Central.PendingApproval_Title, Melrilix.Document.Ui.Resources.Central.PendingApproval_Msg_InReviewSuccess);
                    break;
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void UpdateLists(Guid fileGuid)
        {
            try
            {
                // Re-reads the document by GUID and publishes it with Incomplete status so other
                // screens add it. If the lookup returns null, the resulting exception goes to
                // ExceptionHelper.Handle.
                Metadata metaData = FileServiceManager.GetDocumentByFileGUID(fileGuid);
                metaData.FileStatus = UploadFileStatus.Incomplete;
                _presenter.WorkItem.EventTopics[EventTopicNames.DocumentAdded].Fire(this, new DataEventArgs<Metadata>(metaData), _presenter.WorkItem, PublicationScope.Global);
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        /// <summary>
        /// Refreshes this instance.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void Refresh()
        {
            try
            {
                // The sort is refreshed and the data reloaded synchronously under the cursor
                // manager.
                using (new MELRILIX.CommonUIFramework.Infrastructure.Library.PfxCursors.PfxCursorManager())
                {
                    xamGridPendingApproval.RefreshSorting();
                    LoadPendingapprovalDocuments();
                }

                // The blank label follows the reloaded source and is visible for null or empty
                // results.
                if (_gridDataSource == null || (_gridDataSource != null && _gridDataSource.Count == 0))
                    lblPendingApprovalBlank.Visibility = Visibility.Visible;
                else
                    lblPendingApprovalBlank.Visibility = Visibility.Collapsed;
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        /// <summary>
        /// Expands the all.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void ExpandAll()
        {
            try
            {
                // The expansion state is stored with the layout on Unloaded and in Dispose, so it
                // carries over to the next load.
                xamGridPendingApproval.ExpandAllRecords(true);
                _isExpanded = true;
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        /// <summary>
        /// Collapses the all.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void CollapseAll()
        {
            try
            {
                xamGridPendingApproval.ExpandAllRecords(false);
                _isExpanded = false;
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        #endregion

        #region Context Menu
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void contextMenuInReview_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                // Each context-menu action stops when the portal license has unresolved issues.
                if (!IsPortalLicensed())
                    return;

                ProcessEvent(FileApprovalProcess.InReview);
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }
        /// <summary>
        /// Approval runs only after the license check.
        /// </summary>
        private void contextMenuApprove_Click(object sender, RoutedEventArgs e)
        {
            if (!IsPortalLicensed())
                return;

            ProcessEvent(FileApprovalProcess.Approve);
        }
        private void contextMenuReject_Click(object sender, RoutedEventArgs e)
        {

            if (!IsPortalLicensed())
                return;

            ProcessEvent(FileApprovalProcess.Reject);
        }
        private void contextMenuReassign_Click(object sender, RoutedEventArgs e)
        {
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void contextMenuDownloadPrevApprovedCopy_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!IsPortalLicensed())
                    return;

                // GroupByRecord rows carry no file and are skipped.
                if (xamGridPendingApproval.ActiveRecord == null || (xamGridPendingApproval.ActiveRecord).GetType() == typeof(GroupByRecord)) return;
                FileSearchResult file = (xamGridPendingApproval.ActiveRecord as DataRecord).DataItem as FileSearchResult;
                Metadata metaData = FileServiceManager.GetDocumentByFileGUID(file.FileGuid);
                // A previous copy is downloaded only for files that already have a local document.
                if (metaData != null)
                {
                    MetadataList metaDataList = new MetadataList();
                    metaDataList.Add(metaData);
                    // The download call receives only the state's Documents.
                    MELRILIX.Document.UI.DocumentCentral.Interface.Entities.StateInfo stateinfo = new MELRILIX.Document.UI.DocumentCentral.Interface.Entities.StateInfo() { Documents = metaDataList, CurrentUser = DocumentHelper.GetUser() };
                    FileServiceManager.DownloadPreviousVersionFileFromPortal(stateinfo.Documents);
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void contextMenuPreview_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!IsPortalLicensed())
                    return;

                if (xamGridPendingApproval.ActiveRecord == null || (xamGridPendingApproval.ActiveRecord).GetType() == typeof(GroupByRecord))
                    return;

                FileSearchResult file = (xamGridPendingApproval.ActiveRecord as DataRecord).DataItem as FileSearchResult;
                // The preview pane opens by file name and GUID through the document central
                // services.
                _presenter.GetDocumentCentralServices().OpenPreviewPane(file.FileName, file.FileGuid);
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void contextReqForClarification_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!IsPortalLicensed())
                    return;
                if (xamGridPendingApproval.ActiveRecord == null || (xamGridPendingApproval.ActiveRecord).GetType() == typeof(GroupByRecord)) return;
                // The clarification dialog is given the active row's file.
                FileSearchResult file = (xamGridPendingApproval.ActiveRecord as DataRecord).DataItem as FileSearchResult;
                // The file's ModifiedUser is passed as the clarification addressee.
                DataForRequestClarification dataForRequestClarification = new DataForRequestClarification() { FileGuid = file.FileGuid, UserEmailAddress = file.ModifiedUser, PortalIntID = file.PortalIntID };

                // The dialog is modal and is disposed when it closes.
                using (RequestClarification requestClarification = new RequestClarification(dataForRequestClarification))
                {
                    requestClarification.ResizeMode = ResizeMode.NoResize;
                    requestClarification.Icon = DocumentHelper.GetApplicationIcon();
                    requestClarification.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void Reset()
        {
            try
            {
                using (new MELRILIX.CommonUIFramework.Infrastructure.Library.PfxCursors.PfxCursorManager())
                {
                    // Clearing the sorted fields also removes group-by fields, so the top buttons
                    // are updated before the reload.
                    xamGridPendingApproval.DefaultFieldLayout.SortedFields.Clear();
                    TopPanelHelper.ShowTopButtons(xamGridPendingApproval.DefaultFieldLayout.HasGroupBySortFields, lstTopPanel);
                    Refresh();
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }
        #endregion
        /// <summary>
        /// Clears the provider and listnode from the view
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void Dispose()
        {
            // Guarded by isDisposed so that a second call does nothing.
            if (!isDisposed)
            {
                try
                {
                    // The layout is saved first, while the grid still has its fields and expansion
                    // state.
                    GridLayout.UpdateSearchGridLayout(true, userSearchDetails, MELRILIX.Pfx.Document.Services.SearchService.GridLayoutPages.PendingApproval, xamGridPendingApproval, _isExpanded);

                    PortalServerMonitor.PortalServerConnectionStatusChanged -= new PortalServerConnectionStatusChangedEventHandler(OnPortalServerConnectionStatusChanged);
                    _sfeIncomingFileFilter = SFEIncomingFileFilter.AllFiles;
                    this.Loaded -= new RoutedEventHandler(PendingApproval_Loaded);
                    this.Unloaded -= new RoutedEventHandler(PendingApproval_Unloaded);
                    this.xamGridPendingApproval.Grouped -= new EventHandler<Infragistics.Windows.DataPresenter.Events.GroupedEventArgs>(xamGridPendingApproval_Grouped);

                    this.xamGridPendingApproval.MouseRightButtonUp -= new MouseButtonEventHandler(xamGridPendingApproval_MouseRightButtonUp);
                    this.mnuPendingApproval.Loaded -= new RoutedEventHandler(mnuPendingApproval_Loaded);
                    

                    btnProcessPendingFiles.Click -= new RoutedEventHandler(btnProcessPendingFiles_Click);
                    PortalServerMonitor.PortalServerConnectionStatusChanged -= new PortalServerConnectionStatusChangedEventHandler(OnPortalServerConnectionStatusChanged);

                    this.mnuPreview.Click -= new RoutedEventHandler(mnuPreview_Click);
                    this.mnuInReview.Click -= new RoutedEventHandler(mnuInReview_Click);
                    this.mnuDownloadExistingCopy.Click -= new RoutedEventHandler(mnuDownloadExistingCopy_Click);
                    this.mnuDownloadPreviousCopy.Click -= new RoutedEventHandler(mnuDownloadPreviousCopy_Click);
                    this.mnuRequestClarification.Click -= new RoutedEventHandler(mnuRequestClarification_Click);
                    this.mnuReject.Click -= new RoutedEventHandler(mnuReject_Click);

                    // The managers are disposed and then set to null, together with the selection
                    // state, so later handlers cannot use them.
                    _errorMsgTitle = null;
                    if (_processPendingApprovalManager != null)
                    {
                        _processPendingApprovalManager.Dispose();
                    }


                    if (_shareSafeManager != null)
                    {
                        _shareSafeManager.Dispose();
                    }

                    _shareSafeManager = null;

                    if (groupFieldWorker != null)
                    {
                        groupFieldWorker.Dispose();
                        groupFieldWorker = null;
                    }

                    _processPendingApprovalManager = null;
                    processPendingApprovalFilesInfo = null;
                    _dataForApproval = null;
                    _selectedShareSafeFiles = null;

                    // The grid is unbound and its layouts cleared before it is disposed.
                    lstTopPanel.Dispose();

                    xamGridPendingApproval.DataSource = null;
                    xamGridPendingApproval.FieldLayoutSettings = null;
                    xamGridPendingApproval.FieldLayouts.Clear();
                    xamGridPendingApproval.Tag = null;
                    xamGridPendingApproval.Dispose();
                    _gridDataSource = null;
                    _gridFileExchangeDataSource = null;

                    // Removes the content, the children of the main grid and the resources,
                    // dropping references held by the visual tree.
                    this.Content = null;

                    // Remove Children controls in main grid.
                    mainGrid1.Children.RemoveRange(0, mainGrid1.Children.Count);

                    this.Resources.MergedDictionaries.Clear();
                    this.Resources.Clear();
                    this.Resources = null;



                    // Breaks the two-way link that the Presenter setter created.
                    _presenter.View = null;
                    _presenter = null;

                }
                catch { }

                // Set even when teardown throws. The asynchronous loader reads it to suppress
                // error messages.
                isDisposed = true;
            }
        }
        #endregion
        #region Portal Licensing
        private bool IsPortalLicensed()
        {
            // Returns true when there are no license issues. Otherwise it returns the result of
            // asking the renewal service to resolve them.
            bool license = true;

            // The license module is loaded into the work item so that the renewal service can be
            // resolved from its services.
            Document.UI.PortalLicense.Interface.Loader.LoadPortalLicenseModule(_presenter.WorkItem);
            var portalService = _presenter.WorkItem.Services.Get<PortalLicense.Interface.IPortalLicenseRenewalService>();
            if (portalService.HasPortalLicenseIssues())
            {
                license = portalService.ResolvePortalLicense();
            }
            return license;
        }
        #endregion
        #region ProcessPendingApproval
        /// <summary>
        /// Handles the Process received from context menu.
        /// </summary>
        /// <param name="fileApprovalActionResultList">The file approval action result list.</param>
        /// <param name="fileApprovalProcess">The file approval process.</param>
        private void ProcessResultFiles(FileApprovalActionResultList fileApprovalActionResultList, FileApprovalProcess fileApprovalProcess)
        {
            // IsAnyFileNotZero means some result failed and IsAnyFileZero means some result
            // succeeded. Successes are applied first and failures are then listed. The success
            // message appears only when nothing failed. With two successes and one failure, both
            // successes are applied, the failure is listed, and no success message is shown.
            bool IsAnyFileNotZero = fileApprovalActionResultList.Any(r => r.Result == Result.Failed);
            bool IsAnyFileZero = fileApprovalActionResultList.Any(r => r.Result == Result.Success);
            if (IsAnyFileZero)
            {
                ProcessSuccessFiles(fileApprovalActionResultList, fileApprovalProcess);
            }
            if (IsAnyFileNotZero)
            {
                DisplayErrorFiles(fileApprovalActionResultList, fileApprovalProcess);
            }
            if (!IsAnyFileNotZero && IsAnyFileZero)
            {
                DisplaySuccessFiles(fileApprovalActionResultList, fileApprovalProcess);
            }
        }

        /// <summary>
        /// On Process Error, In-Line Errors will be shown for the Records of Portals Grid.
        /// </summary>
        /// <param name="fileApprovalActionResultList"></param>
        /// <param name="fileApprovalProcess"></param>
        private void DisplayInLineErrorsInGrid1(FileApprovalActionResultList fileApprovalActionResultList, FileApprovalProcess fileApprovalProcess)
        {
            // Maps failed results to file rows by FileGuid and shows each failure inline on its
            // row. File rows sit under the first child collection of each portal row.
            List<MELRILIX.CommonUIFramework.Controls.FaultRecords> files = new List<MELRILIX.CommonUIFramework.Controls.FaultRecords>();
            var errRecordsList = fileApprovalActionResultList.Where(r => r.Result == Result.Failed);
            foreach (Record rec in xamGridPendingApproval.Records)
            {
                DataRecord tempRecord = (rec) as DataRecord;
                if (tempRecord == null)
                    continue;
                foreach (Record ch in tempRecord.ChildRecords[0].ChildRecords)
                {
                    DataRecord dataRecord = (ch) as DataRecord;
                    if (dataRecord == null)
                        continue;
                    FileSearchResult fileRecord = dataRecord.DataItem as FileSearchResult;
                    if (fileRecord != null)
                    {
                        FileApprovalActionResult file = errRecordsList.FirstOrDefault(e => e.FileGuid == fileRecord.FileGuid);
                        if (file != null)
                        {
                            files.Add(new MELRILIX.CommonUIFramework.Controls.FaultRecords(dataRecord, CommonHelper.GetServiceResourceMessage(file.ErrorMessage)));
                        }
                    }
                }
            }
            // Errors are shown only while the portal server is reachable. The follow-up text
            // depends on the action.
            if (PortalServerMonitor.IsPortalServerAvailable && files.Count > 0)
            {
                string actionStr = Melrilix.Document.Ui.Resources.Central.ProcPendingApproval_Msg_Resolve;
                if (fileApprovalProcess == FileApprovalProcess.Approve)
                    actionStr = Melrilix.Document.Ui.Resources.Central.ProcPendingApproval_Msg_ResolveToApproveSelectedFile;
                else if (fileApprovalProcess == FileApprovalProcess.InReview)
                    actionStr = Melrilix.Document.Ui.Resources.Central.ProcPendingApproval_Msg_ResolveToInReviewSelectedFile;
                else if (fileApprovalProcess == FileApprovalProcess.Reject)
                    actionStr = Melrilix.Document.Ui.Resources.Central.ProcessPendingApproval_ResolveToRejectSelectedFiles;

                xamGridPendingApproval.ShowInplaceError(files);
                MELRILIX.CommonUIFramework.Controls.PFXMessageBox.ShowCustomMessageBox(_errorMsgTitle, Melrilix.Document.Ui.Resources.Central.ProcessPendingApproval_Msg_ProbleminOneMoreField, actionStr, 1, Melrilix.Document.Ui.Resources.Common.Button_OK, string.Empty, string.Empty, 1, null, MELRILIX.CommonUIFramework.Controls.PFXMessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// On Process Error, File Names will be shown in Pop_up.
        /// </summary>
        /// <param name="fileApprovalActionResultList"></param>
        /// <param name="fileApprovalProcess"></param>
        private void DisplayErrorFiles(FileApprovalActionResultList fileApprovalActionResultList, FileApprovalProcess fileApprovalProcess)
        {
            // Lists each failed file as its name followed by the service message in brackets, and
            // only while the portal server is reachable.
            var errRecordsList = fileApprovalActionResultList.Where(r => r.Result == Result.Failed).ToList<FileApprovalActionResult>();
            if (PortalServerMonitor.IsPortalServerAvailable && errRecordsList.Count() > 0)
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("An error occurred while processing the following file(s):").AppendLine();
                foreach (var item in errRecordsList)
                {
                    sb.AppendLine(String.Format(System.Globalization.CultureInfo.CurrentCulture, "{0} [{1}]", GetFileNameFromGrid(item.FileGuid), CommonHelper.GetServiceResourceMessage(item.ErrorMessage)));
                }

                ExceptionHelper.DisplayErrorMessage(_errorMsgTitle, sb.ToString());
            }
        }

        /// <summary>
        /// Gets the name of the FileClick on Portal Name.
        /// </summary>
        /// <param name="fileGuid">The file GUID.</param>
        /// <returns></returns>
        private string GetFileNameFromGrid(Guid fileGuid)
        {
            // Looks up the file name by GUID across all portal rows. If the source is null or no
            // file matches, the GUID's text is returned.
            if (_gridDataSource == null)
            {
                return fileGuid.ToString();
            }
            else
            {
                string fileName = _gridDataSource.SelectMany(portal => portal.FileSearchResultList, (portal, file) => new { portal, file }).Where(a => a.file.FileGuid == fileGuid).Select(a => a.file.FileName).FirstOrDefault();
                return fileName ?? fileGuid.ToString();
            }
        }

        /// <summary>
        /// Handles the Result File and shows the status as Success to the user.
        /// </summary>
        /// <param name="fileApprovalActionResultList">The file approval action result list.</param>
        /// <param name="fileApprovalProcess">The file approval process.</param>
        private void DisplaySuccessFiles(FileApprovalActionResultList fileApprovalActionResultList, FileApprovalProcess fileApprovalProcess)
        {
            string successMsgStr = string.Empty;
            // The count of successes chooses between the singular and plural message. Zero
            // successes shows nothing.
            var successCount = fileApprovalActionResultList.Count(r => r.Result == Result.Success);
            if (successCount == 0)
                return;
            if (fileApprovalProcess == FileApprovalProcess.Approve)
            {
                successMsgStr = (successCount == 1) ? Melrilix.Document.Ui.Resources.Central.ProcPendingApproval_Msg_ApproveSuccess
                            : Melrilix.Document.Ui.Resources.Central.ProcPendingApproval_Msg_ApproveSuccessFiles;
            }
            else if (fileApprovalProcess == FileApprovalProcess.InReview)
            {
                successMsgStr = (successCount == 1) ? Melrilix.Document.Ui.Resources.Central.ProcPendingApproval_Msg_InReviewSuccess
                            : Melrilix.Document.Ui.Resources.Central.ProcPendingApproval_Msg_InReviewSuccessFiles;
            }
            else if (fileApprovalProcess == FileApprovalProcess.Reject)
            {
                successMsgStr = (successCount == 1) ? Melrilix.Document.Ui.Resources.Central.ProcPendingApproval_Msg_RejectSuccess
                            : Melrilix.Document.Ui.Resources.Central.ProcPendingApproval_Msg_RejectSuccess;
            }
            ExceptionHelper.DisplayInformationMessage(_errorMsgTitle, successMsgStr);
        }

        /// <summary>
        /// Processes the success files.
        /// </summary>
        /// <param name="fileApprovalActionResultList">The file approval action result list.</param>
        /// <param name="fileApprovalProcess">The file approval process.</param>
        private void ProcessSuccessFiles(FileApprovalActionResultList fileApprovalActionResultList, FileApprovalProcess fileApprovalProcess)
        {
            // Applies successful results to the in-memory lists so the grid matches the server
            // without a reload.
            int successFileCount = 0;
            if (fileApprovalProcess == FileApprovalProcess.InReview)
            {
                // In-review marks each successful file in both the pending list and the grid list
                // with the user's email and the current UTC time, and sets the grid status to R.
                fileApprovalActionResultList.Where(r => r.Result == Result.Success).ForEach(result =>
                {
                    successFileCount++;
                    var inReviewPendingFile = processPendingApprovalFilesInfo.PendingFileList.Where(f => f.FileGuid == result.FileGuid).SingleOrDefault<PendingFile>();
                    inReviewPendingFile.InReviewBy = processPendingApprovalFilesInfo.User.EmailAddress;
                    inReviewPendingFile.InReviewDate = DateTime.Now.ToUniversalTime();
                    var file = _dataForApproval.PendingApprovalEntityInfo.FileSearchResultList.Where(f => f.FileGuid == result.FileGuid).SingleOrDefault<FileSearchResult>();
                    file.FileStatus = "R";
                    file.ReviewedUser = processPendingApprovalFilesInfo.User.EmailAddress;
                    file.ReviewedOn = DateTime.Now.ToUniversalTime();
                });
            }
            else if (fileApprovalProcess == FileApprovalProcess.Approve || fileApprovalProcess == FileApprovalProcess.Reject)
            {
                // Approve and Reject take each successful file out of the portal's grid list and
                // out of the pending list.
                fileApprovalActionResultList.Where(r => r.Result == Result.Success).ForEach(result =>
                {
                    successFileCount++;
                    // Remove it from _dataForApproval, because we have success completion of process.
                    var file = _dataForApproval.PendingApprovalEntityInfo.FileSearchResultList.Where(f => f.FileGuid == result.FileGuid).SingleOrDefault<FileSearchResult>();
                    _dataForApproval.PendingApprovalEntityInfo.FileSearchResultList.Remove(file);

                    // Remove it from processPendingApprovalFilesInfo
                    var processedFile = processPendingApprovalFilesInfo.PendingFileList.Where(p => p.FileGuid == result.FileGuid).SingleOrDefault<PendingFile>();
                    processPendingApprovalFilesInfo.PendingFileList.Remove(processedFile);

                    if (fileApprovalProcess == FileApprovalProcess.Approve)
                    {
                        // If result.ApprovedMetadata is not Null then, update respective lists. else do nothing. 
                        if (result.ApprovedMetadata != null)
                        {
                            result.ApprovedMetadata.FileStatus = UploadFileStatus.Incomplete;
                            UpdateMetadataInOtherScreens(result.ApprovedMetadata, _dataForApproval);
                        }
                    }
                    else if (fileApprovalProcess == FileApprovalProcess.Reject)
                    {
                        // For a reject, the matching record in MetadataList is stamped as updated
                        // by the current user and sent to other screens.
                        var file1 = processPendingApprovalFilesInfo.MetadataList.Where(m => m != null && m.FileGUID == result.FileGuid).SingleOrDefault<Metadata>();
                        if (file1 != null)
                        {
                            file1.FileStatus = UploadFileStatus.Incomplete;
                            file1.LastUpdatedDtTm = DateTime.Now.ToUniversalTime();
                            file1.LastUpdatedBy = processPendingApprovalFilesInfo.User.UserIntID;
                            file1.LastUpdatedUserName = processPendingApprovalFilesInfo.User.UserID;

                            UpdateMetadataInOtherScreens(file1, _dataForApproval);
                        }

                    }
                });
            }
            // The portal's file count is recomputed from its remaining files. With four files and
            // three approved, FileCount becomes 1.
            _dataForApproval.PendingApprovalEntityInfo.FileCount = _dataForApproval.PendingApprovalEntityInfo.FileSearchResultList.Count;
        }

        /// <summary>
        /// Updates the metadata in other screens.
        /// </summary>
        /// <param name="metadata">The metadata.</param>
        /// <param name="_dataForApproval">The _data for approval.</param>
        private void UpdateMetadataInOtherScreens(Metadata metadata, DataForApproval _dataForApproval)
        {
            // The event is raised only when a work item is present. The right-click handler
            // supplies the view's work item.
            if (metadata != null && _dataForApproval.WorkItem != null)
            {
                _dataForApproval.WorkItem.EventTopics[EventTopicNames.DocumentAdded].Fire(this, new DataEventArgs<Metadata>(metadata), _dataForApproval.WorkItem, PublicationScope.Global);
            }
        }

        #endregion
    }
}
