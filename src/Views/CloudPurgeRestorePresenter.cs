/*
 * Drives a screen for files purged to cloud storage: it loads the firm's purge history from the
 * document service, restores or queues selected entries, and offers a zip download for files the
 * service refuses with a recycle-bin error code. The public entry points turn PurgeHistory rows
 * into Metadata and FileRestoreData lists. They hand these to private workers, which split the
 * work into batches of 1000 through ChunkBy and open a fresh DocumentServiceClient for each
 * service call. Failures from all batches are gathered into one message and shown after the loop
 * ends. LeftoverList and Isclosing are public state shared with the view: the restore worker adds
 * each result GUID to the former and stops between batches when the latter is set.
 */
namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    #region using

    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.IO;
    using System.Text;
    using System.Windows;
    using MELRILIX.CommonUIFramework.Controls;
    using MELRILIX.CommonUIFramework.Infrastructure.Interface;
    using MELRILIX.CommonUIFramework.Infrastructure.Library.PfxCursors;
    using MELRILIX.Document.UI.Common;
    using MELRILIX.Document.UI.Common.Main;
    using MELRILIX.Document.UI.Common.ProgressBar;
    using MELRILIX.Document.UI.Common.UIClasses;
    using MELRILIX.Document.UI.DocumentCentral.Interface;
    using MELRILIX.Document.UI.DocumentCentral.Interface.Entities;
    using MELRILIX.Pfx.Document.Services.FileService;
    using MELRILIX.Pfx.Document.Services.SearchService;
    using Infragistics.Windows.DataPresenter;
    using ELDETEC.Axcess.Document.Common.Models;
    using Melrilix.Document.Ui.Resources;
    using MELRILIX.Pfx.Document.Services.AdminService;
    using MELRILIX.Document.UI.DocumentCentral.UIClasses;
    using ProgressBarExecution = MELRILIX.Document.UI.Common.ProgressBar.ProgressBarExecution;

    #endregion using

    #region CloudPurgeRestorePresenter class

    /// <summary>
    /// Presenter for restoring files purged to cloud storage.
    /// </summary>
    public class CloudPurgeRestorePresenter : Presenter<ICloudPurgeRestore>
    {
        /// <summary>
        /// GUIDs of the files processed by the restore.
        /// </summary>
        public List<Guid> LeftoverList = new List<Guid>();
        /// <summary>
        /// A flag used to know whether the view is closing
        /// </summary>
        public bool Isclosing = false;
        /// <summary>
        /// Session Strategy class
        /// </summary>
        private MELRILIX.Document.UI.DocumentCentral.UIClasses.SessionStrategy _sessionStrategy = null;
        /// <summary>
        /// OnViewReady event.
        /// </summary>
        public override void OnViewReady()
        {
            base.OnViewReady();
            // A new SessionStrategy is created each time the view reports ready, after the base
            // presenter has done its own ready handling, and it replaces any earlier instance.
            _sessionStrategy = new MELRILIX.Document.UI.DocumentCentral.UIClasses.SessionStrategy();
        }
        /// <summary>
        /// Handles CloseView
        /// </summary>
        public void OnCloseView()
        {
            // OnCloseView does not set Isclosing, so a restore in progress stops early only if the
            // view sets that flag itself.
            this.CloseView();
        }

        /// <summary>
        /// Retrieves the files purged to cloud storage for the firm.
        /// </summary>
        /// <wphUsage>
        /// <feature>OnLoad; OnReloadClick</feature>
        /// <wph>1</wph>
        /// <priority>2</priority>
        /// </wphUsage>
        /// <param name="clientStaffAssignmentName"></param>
        /// <returns>Retrieves purge history list</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public PurgeHistoryList GetCloudPurgeFilesByFirmIntId(out string clientStaffAssignmentName)
        {
            // The out parameter is set before the try because a failed call still returns
            // normally, and the caller then reads an empty name.
            clientStaffAssignmentName = String.Empty;
            try
            {
                using (var documentServiceClient = new DocumentServiceClient("DocumentServiceEndpoint"))
                {
                    // The client is disposed when the return leaves the using block, so no
                    // connection is held after the list is handed back.
                    return documentServiceClient.GetCloudPurgeFilesByFirmIntID(out clientStaffAssignmentName, String.Empty);
                }
            }
            catch (Exception ex)
            {
                // The same exception goes to both handlers, and control then falls through to the
                // empty-list return below.
                PfxExceptionService.HandleUIException(ex);
                DocumentExceptionHandler.HandleUIException(ex, Central.FileDeletionLog_Msg_GetAllFailed, DocumentExceptionCode.GetCloudPurgeFilesByFirmIntIdFailed);

            }

            // Reached only after a caught failure, so callers get an empty list they can bind
            // directly.
            return new PurgeHistoryList();
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void RestoreFiles(StateInfo stateInfo, FileRestoreDataList selectedFilesList)
        {
            // These two strings gather one line per failed file: ErrMsgDowld for files flagged
            // with the recycle-bin error code, which are later offered for download, and ErrMsg
            // for every other failure.
            String ErrMsgDowld;
            String ErrMsg;
            // resultList is declared outside the loop so the success message after it can read the
            // count of the last batch.
            FileRestoreResultList resultList = null;
            MetadataList fileRestoreDowldList = null;
            try
            {
                //Boolean that identifies the failed status of some of the files 
                bool isFailureResult = false;

                //Boolean that identifies the sucess status of some of the files 
                bool isSuccessResult = false;
                
                ErrMsg = String.Empty;
                ErrMsgDowld = String.Empty;
                // UI work goes through Application.Current.Dispatcher.Invoke so this worker can
                // run off the UI thread; Invoke blocks until the UI action has finished.
                Application.Current.Dispatcher.Invoke(new Action(() => ProgressBarExecution.ShowProgressBar()));
                // Example: 2500 selected files give three batches of 1000, 1000 and 500, and each
                // batch gets its own service calls.
                List<FileRestoreDataList> FileMetaDatalist = ChunkBy(selectedFilesList, 1000);
                int TotalCount = FileMetaDatalist.Count();
                for (int i = 0; i < TotalCount; i++)
                {
                    // The flag is read only before each batch, so a batch already sent runs to the
                    // end. On close the progress bar is ended and no summary is shown for the
                    // batches already done.
                    if (Isclosing == true)
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() => ProgressBarExecution.EndProgressBar()));
                        return;
                    }
                    
                    using (var documentServiceClient = new DocumentServiceClient("DocumentServiceEndpoint"))
                    {
                        // Each batch is first queued with status 'Q' and then restored through a
                        // second client. The restore call's result replaces the queue result, so
                        // only the restore result drives the loop below.
                        resultList = documentServiceClient.QueueRestoreFromCloud(FileMetaDatalist[i], 'Q');
                    }
                    using (var documentServiceClient = new DocumentServiceClient("DocumentServiceEndpoint"))
                    {
                        resultList = documentServiceClient.RestoreFilesFromCloud(FileMetaDatalist[i]);
                    }
                    foreach (FileRestoreResult fileRestoreResult in resultList)
                    {
                        // Results are matched to the local Metadata by GUID; SingleOrDefault
                        // expects at most one document per GUID.
                        Metadata Metedata = stateInfo.Documents.Where(m => m.FileGUID == fileRestoreResult.FileGuid).SingleOrDefault();
                        // The current storage category is kept when the service returns none;
                        // otherwise the first element of the returned value is taken.
                        Metedata.StrgCategory = (fileRestoreResult.StorageCategory == null) ? Metedata.StrgCategory : fileRestoreResult.StorageCategory[0];
                        Metedata.CreatedBy = stateInfo.CurrentUser.UserIntID;
                        // LeftoverList grows with every result of every batch, failed or
                        // successful, and is not cleared here, so repeated restores on the same
                        // presenter build up GUIDs.
                        LeftoverList.Add(Metedata.FileGUID);
                        if (fileRestoreResult.Result == ValidationResult.Failure)
                        {
                            isFailureResult = true;
                            Metedata.ErrorMessage = fileRestoreResult.ErrorMessage;
                            // Failures whose error code contains "BL_RecycleBin_Invalid" are set
                            // aside for download, and the download list is created on the first
                            // such file.
                            if (fileRestoreResult.ErrorCode.Contains("BL_RecycleBin_Invalid"))
                            {
                                ErrMsgDowld += String.Format(CultureInfo.CurrentCulture, Common.Format_Msg_FileNameWithMessage, Metedata.Name, CommonHelper.GetServiceResourceMessage(fileRestoreResult.ErrorMessage));
                                ErrMsgDowld += Environment.NewLine;
                                if (fileRestoreDowldList == null) fileRestoreDowldList = new MetadataList();
                                fileRestoreDowldList.Add(Metedata);
                            }
                            else
                            {
                                // Other failures only add a line to the error text, and these
                                // files get no download offer.
                                ErrMsg += String.Format(CultureInfo.CurrentCulture, Common.Format_Msg_FileNameWithMessage, Metedata.Name, CommonHelper.GetServiceResourceMessage(fileRestoreResult.ErrorMessage));
                                ErrMsg += Environment.NewLine;
                            }
                        }
                        else if (fileRestoreResult.Result == ValidationResult.Successful)
                        {
                            isSuccessResult = true;
                            // On success the local copy takes the name the service returns and is
                            // marked Edited with a UTC timestamp.
                            Metedata.Name = fileRestoreResult.Name;
                            Metedata.Mode = EntityMode.Edited;
                            Metedata.LastUpdatedDtTm = DateTime.Now.ToUniversalTime();
                        }
                    }
                }

                // The progress bar is ended once all batches are done, before any message is
                // shown.
                Application.Current.Dispatcher.Invoke(new Action(() => ProgressBarExecution.EndProgressBar()));

                if (isFailureResult)
                {
                    if (fileRestoreDowldList != null && fileRestoreDowldList.Count > 0)
                    {
                        // Remove cuts from the last newline to the end, which drops only the
                        // trailing line break, and one newline is then added back. The header and
                        // a blank line go in front, so "a: x\nb: y\n" becomes header, two
                        // newlines, "a: x\nb: y\n".
                        ErrMsgDowld = ErrMsgDowld.Remove(ErrMsgDowld.LastIndexOf(Environment.NewLine, StringComparison.OrdinalIgnoreCase));
                        ErrMsgDowld += Environment.NewLine;
                        ErrMsgDowld = Central.Recyclebin_Download + Environment.NewLine + Environment.NewLine + ErrMsgDowld;
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            // The Yes/No prompt and any download it starts both run inside the
                            // dispatcher call, so the worker waits until the download is finished.
                            PFXMessageBoxResult result = ExceptionHelper.DisplayYesNoMessage(Central.Recyclebin_Title, ErrMsgDowld);

                            if (result == PFXMessageBoxResult.Yes)
                            {
                                DownloadFilesFromCloudPurge(fileRestoreDowldList);
                            }
                        }));
                    }
                    // The general error dialog is separate from the download prompt, so a mixed
                    // result shows the download prompt first and then this dialog.
                    if (ErrMsg != String.Empty)
                    {
                        // The trailing line break is dropped so the dialog text does not end with
                        // an empty line.
                        ErrMsg = ErrMsg.Remove(ErrMsg.LastIndexOf(Environment.NewLine, StringComparison.OrdinalIgnoreCase));
                        Application.Current.Dispatcher.Invoke(new Action(() => ExceptionHelper.DisplayErrorMessage(Central.Recyclebin_Title, ErrMsg)));
                    }
                }

                //Display the message only if some file is restored successfully
                if (isSuccessResult)
                {
                    string infoMessage = string.Empty;
                    // The count comes from the last batch only. With 1500 files the last batch
                    // holds 500 results and the plural text is chosen; with 1001 files it holds
                    // one result and the singular text is chosen.
                    if (resultList.Count > 1)
                        infoMessage = Central.RecycleBin_Msg_FilesRestoredSuccess;
                    else
                        infoMessage = Central.RecycleBin_Msg_FileRestoredSuccess;

                    // The success prompt depends on the user option, while the failure messages
                    // above are shown regardless of it.
                    if (CacheManager.GetUserOption().IsShowSuccessPrompt)
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() => ExceptionHelper.DisplayInformationMessage(Central.Recyclebin_Title, infoMessage)));
                    }
                }

            }
            catch (DocumentUIException)
            {
                // A DocumentUIException is rethrown after the progress bar is ended, so the catch
                // in the public RestoreFiles reports it.
                Application.Current.Dispatcher.Invoke(new Action(() => ProgressBarExecution.EndProgressBar()));
                throw;
            }
            catch (Exception ex)
            {
                // Any other exception ends the progress bar and is shown with its stack trace in a
                // plain MessageBox. It then goes to both handlers and is not rethrown.
                Application.Current.Dispatcher.Invoke(new Action(() => ProgressBarExecution.EndProgressBar()));
                System.Windows.MessageBox.Show(ex.Message + ex.StackTrace);
                PfxExceptionService.HandleUIException(ex);
                DocumentExceptionHandler.HandleUIException(ex, Central.RecycleBin_Msg_RestoreFileFailed, DocumentExceptionCode.FailedToRestoreFiles);
            }
        }

        /// <summary>
        /// Restores the files.
        /// </summary>
        /// <wphUsage>
        /// <feature>RestoreSelectedDocumentsClick</feature>
        /// <wph>9</wph>
        /// <priority>2</priority>
        /// </wphUsage>
        /// <param name="recycleBinList"></param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void RestoreFiles(PurgeHistoryList recycleBinList)
        {
            try
            {
                // An empty list does nothing: no service call, no progress bar and no message.
                if (recycleBinList.Count > 0)
                {
                    // Each purge row feeds two lists with the same GUID. The Metadata list serves
                    // for messages and local updates, and the FileRestoreData list carries the
                    // delete mode to the service.
                    var fileRestoreDataList = new FileRestoreDataList();
                    StateInfo stateInfo = new StateInfo();
                    stateInfo.CurrentUser = DocumentHelper.GetUser();
                    stateInfo.Documents = new MetadataList();
                    recycleBinList.ForEach((PurgeHistory r) =>
                    {
                        stateInfo.Documents.Add(new Metadata()
                        {
                            FileGUID = r.FileGUID,
                            Name = r.DisplayName,
                            FileName = r.PhysicalName,
                            FirmIntID = r.FirmIntID
                        });
                        fileRestoreDataList.Add(new FileRestoreData()
                        {
                            FileGuid = r.FileGUID,
                            DeleteMode = r.DeleteMode
                        });
                    });
                    // Exceptions that escape the worker, such as a rethrown DocumentUIException,
                    // land in the catch below.
                    RestoreFiles(stateInfo, fileRestoreDataList);

                }
            }
            catch (Exception ex)
            {
                PfxExceptionService.HandleUIException(ex);
                DocumentExceptionHandler.HandleUIException(ex, Central.RecycleBin_Msg_RestoreFileFailed, DocumentExceptionCode.FailedToRestoreFiles);
            }
        }

        /// <summary>
        /// Splits the restore list into consecutive batches of at most chunkSize items, keeping the
        /// original order.
        /// </summary>
        public List<FileRestoreDataList> ChunkBy(FileRestoreDataList source, long chunkSize)
        {
            // When the count is at most chunkSize, the source list itself is returned inside a
            // one-item list rather than a copy. An empty source gives one empty batch, so callers
            // still make one round of service calls.
            if (source.Count() > chunkSize)
            {
                // Each item is paired with its index and grouped by integer division. With
                // chunkSize 1000, indices 0–999 form group 0 and 1000–1999 form group 1, so 2500
                // items give lists of 1000, 1000 and 500.
                return source
                .Select((x, i) => new { Index = i, Value = x })
                .GroupBy(x => x.Index / chunkSize)
                .Select(x => x.Select(v => v.Value).ToCustomList<FileRestoreData, FileRestoreDataList>()).ToList();
            }
            else
            {
                return new List<FileRestoreDataList> { source };
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void QueueFiles(StateInfo stateInfo, bool showMessageBox, char status)
        {
            FileRestoreResultList resultList = null;
            var fileRestoreDataList = new FileRestoreDataList();

            try
            {
                //Boolean that identifies the failed status of some of the files 
                bool isFailureResult = false;

                //Boolean that identifies the sucess status of some of the files 
                bool isSuccessResult = false;

                // Only the GUID is sent here; DeleteMode is left unset, unlike on the restore
                // path.
                stateInfo.Documents.ForEach((x) => {
                    fileRestoreDataList.Add(new FileRestoreData()
                    {
                        FileGuid = x.FileGUID
                    });
                }
                );
                string errMsg = string.Empty;
                List<FileRestoreDataList> FileMetaDatalist = ChunkBy(fileRestoreDataList, 1000);
                int TotalCount = FileMetaDatalist.Count();
                for (int i = 0; i < TotalCount; i++)
                {
                    using (var documentServiceClient = new DocumentServiceClient("DocumentServiceEndpoint"))
                    {
                        // The status char is passed through from the caller. Unlike RestoreFiles,
                        // no restore call follows, and there is no Isclosing check and no progress
                        // bar.
                        resultList = documentServiceClient.QueueRestoreFromCloud(FileMetaDatalist[i], status);
                    }
                    foreach (FileRestoreResult fileRestoreResult in resultList)
                    {
                        if (fileRestoreResult.Result == ValidationResult.Failure)
                        {
                            isFailureResult = true;
                            // Failure lines use the name returned by the service, because no local
                            // Metadata is looked up on this path.
                            errMsg += String.Format(CultureInfo.CurrentCulture, Common.Format_Msg_FileNameWithMessage, fileRestoreResult.Name, CommonHelper.GetServiceResourceMessage(fileRestoreResult.ErrorMessage));
                            errMsg += Environment.NewLine;
                        }
                        else if (fileRestoreResult.Result == ValidationResult.Successful)
                        {
                            isSuccessResult = true;
                        }
                    }
                }
                // With showMessageBox false, results are gathered but nothing is shown; the public
                // QueueFiles passes true.
                if (showMessageBox == true)
                {
                    if (isFailureResult)
                    {
                        // The trailing line break is cut before the text is shown, as on the
                        // restore path.
                        errMsg = errMsg.Remove(errMsg.LastIndexOf(Environment.NewLine, StringComparison.OrdinalIgnoreCase));
                        ExceptionHelper.DisplayErrorMessage(Central.Recyclebin_Title, errMsg);
                    }

                    if (isSuccessResult)
                    {
                        string infoMessage = string.Empty;
                        if (resultList.Count > 1)
                            infoMessage = Central.RecycleBin_Msg_FilesRestoredSuccess;
                        else
                            infoMessage = Central.RecycleBin_Msg_FileRestoredSuccess;
                    }
                }

            }
            catch (DocumentUIException)
            {
                // DocumentUIException is passed up unchanged so the public QueueFiles handles it;
                // any other exception is reported here and swallowed.
                throw;
            }
            catch (Exception ex)
            {
                PfxExceptionService.HandleUIException(ex);
                DocumentExceptionHandler.HandleUIException(ex, Central.RecycleBin_Msg_RestoreFileFailed, DocumentExceptionCode.FailedToRestoreFiles);
            }
        }
        /// <summary>
        /// Queues the files for restore with the given status.
        /// </summary>
        /// <wphUsage>
        /// <feature>RestoreSelectedDocumentsClick</feature>
        /// <wph>9</wph>
        /// <priority>2</priority>
        /// </wphUsage>
        /// <param name="recycleBinList"></param>
        /// <param name="status"></param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void QueueFiles(PurgeHistoryList recycleBinList, char status)
        {
            try
            {
                // An empty list makes no service call and shows nothing.
                if (recycleBinList.Count > 0)
                {
                    StateInfo stateInfo = new StateInfo();
                    stateInfo.CurrentUser = DocumentHelper.GetUser();
                    stateInfo.Documents = new MetadataList();
                    recycleBinList.ForEach((PurgeHistory r) =>
                    {
                        // FileName is not set here because the worker reads only FileGUID from
                        // these entries.
                        stateInfo.Documents.Add(new Metadata()
                        {
                            FileGUID = r.FileGUID,
                            Name = r.DisplayName,
                            FirmIntID = r.FirmIntID
                        });
                    });
                    QueueFiles(stateInfo, true, status);

                }
            }
            catch (Exception ex)
            {
                PfxExceptionService.HandleUIException(ex);
                DocumentExceptionHandler.HandleUIException(ex, Central.RecycleBin_Msg_RestoreFileFailed, DocumentExceptionCode.FailedToRestoreFiles);
            }
        }
        #region LoadMethods

        /// <summary>
        /// Retrieves the user search details.
        /// </summary>
        /// <wphUsage>
        /// <feature>OnLoad method </feature>
        /// <wph>1</wph>
        /// <priority>1</priority>
        /// </wphUsage>
        /// <returns>Returns user search details</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public UserSearchDetails GetUserSearchDetails()
        {
            // Returns the cached search details for the CloudPurge grid page, with no service call
            // and no error handling in this method.
            return CacheManager.GetUserSearchDetailsForFileList(GridLayoutPages.CloudPurge);
        }


        /// <summary>
        /// updates the user search details.
        /// </summary>
        /// <wphUsage>
        /// <feature>Onclick method </feature>
        /// <wph>9</wph>
        /// <priority>2</priority>
        /// </wphUsage>

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void UpdateGridLayout(SearchGridLayout searchGridLayout)
        {
            try
            {
                // A search service client is opened for this single update and disposed right
                // after it.
                using (var searchService = new SearchServiceClient("SearchServiceEndpoint"))
                {
                    searchService.UpdateSearchGridLayout(searchGridLayout);
                }
            }
            catch (Exception ex)
            {
                PfxExceptionService.HandleUIException(ex);
                DocumentExceptionHandler.HandleUIException(ex, Central.FileDeletionLog_Msg_UpdateLayoutFailed, DocumentExceptionCode.UpdateSearchGridLayoutFailed);
            }
        }


        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void DeleteGridLayout(long searchGridLayoutIntId)
        {
            try
            {
                using (var searchService = new SearchServiceClient("SearchServiceEndpoint"))
                {
                    // The layout is removed by its numeric id; a failure is reported with the
                    // delete-layout message and not rethrown.
                    searchService.DeleteSearchGridLayout(searchGridLayoutIntId);
                }
            }
            catch (Exception ex)
            {
                PfxExceptionService.HandleUIException(ex);
                DocumentExceptionHandler.HandleUIException(ex, Central.FileDeletionLog_Msg_DeleteLayoutFailed, DocumentExceptionCode.UpdateSearchGridLayoutFailed);
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void DownloadFilesFromCloudPurge(MetadataList fileRestoreDowldList)
        {
            // The folder is chosen before anything else. If it does not exist, the method returns
            // with no service call and no message.
            var downloadFolderPath = FileServiceManager.GetFolderPathFromUser(Central.ProcPendingApproval_Msg_DownloadSelectedFile);
            if (!Directory.Exists(downloadFolderPath)) return;        
            FileDownloadResultInfo downloadResult = null;
            try
            {
                var firmIntID = DocumentHelper.GetUser().UserIntID;
                string unzipFolderPath = String.Empty;
                string zipFilePath = String.Empty;
                string zipFileName = String.Empty;
                // The request asks the service to check permissions and write a file audit entry
                // for the download.
                var fileDownloadData = new FileDownloadData
                {
                    CheckPermission = true,
                    WriteFileAudit = true
                };
                // The cursor manager scope wraps the service call and all file work, and it is
                // disposed after the progress bar has been ended.
                using (new PfxCursorManager())
                {
                    try
                    {
                        ProgressBarExecution.ShowProgressBar();

                        using (var proxy = new DocumentServiceClient("DocumentServiceEndpoint"))
                        {
                            // One call covers the whole list. The service answers with per-file
                            // results and, when HasZipFile is set, the path of a zip.
                            downloadResult = proxy.DownloadFilesFromCloudPurge(fileRestoreDowldList, fileDownloadData);
                        }
                        if (downloadResult.HasZipFile)
                        {
                            try
                            {
                                zipFileName = Path.GetFileName(downloadResult.ZipFilePath);
                                // The zip is written into the chosen folder under the server's
                                // file name and removed again by the finally below.
                                zipFilePath = Path.Combine(downloadFolderPath, zipFileName);
                                using (Stream transmissionStream = FileServiceManager.DownloadDocument(downloadResult.ZipFilePath, null))
                                {
                                    using (Stream destStream = File.Open(zipFilePath, FileMode.Create, FileAccess.Write, FileShare.None))
                                    {
                                        // The zip is copied in buffers of ChunkSize bytes until
                                        // Read returns 0, so the whole archive is never held in
                                        // memory.
                                        byte[] buffer = new byte[MELRILIX.Document.UI.Common.Constants.MessageConstants.ChunkSize];
                                        int bytesRead;
                                        while ((bytesRead = transmissionStream.Read(buffer, 0, buffer.Length)) != 0)
                                        {
                                            destStream.Write(buffer, 0, bytesRead);
                                              //Flush the stream will bogdown memory 
                                            destStream.Flush();
                                        }
                                    }
                                }
                                // UnZipFiles returns the folder the archive was extracted into.
                                // Files inside it are named by GUID plus original extension, which
                                // the loop below relies on.
                                unzipFolderPath = CommonHelper.UnZipFiles(zipFilePath);
                                IEnumerable<Metadata> metadataFiles = from r in downloadResult.FileDownloadResults
                                                                      where r.Result == Result.Successful
                                                                      select r.Metadata;
                                string sourcePath = string.Empty;
                                string guidName = string.Empty;
                                string fileName = string.Empty;
                                string destPath = string.Empty;
                                foreach (var fileMetadata in metadataFiles)
                                {
                                    // Example: a FileName of "report.pdf" makes the loop look for
                                    // "<FileGUID>.pdf" in the extracted folder.
                                    guidName = fileMetadata.FileGUID + Path.GetExtension(fileMetadata.FileName);
                                    sourcePath = Path.Combine(unzipFolderPath, guidName);
                                    // Entries with Source 'H' become ".url" files written from
                                    // SourceFileName instead of being copied from the archive.
                                    fileName = fileMetadata.Source == 'H' ? fileMetadata.Name + ".url" : fileMetadata.Name;
                                    // The target name comes from GetNextAvailableFileName for the
                                    // chosen folder and the display name.
                                    destPath = Path.Combine(downloadFolderPath, FileServiceManager.GetNextAvailableFileName(downloadFolderPath, fileName));
                                    if (fileMetadata.Source == 'H')
                                    {
                                        // The shortcut content is an "[InternetShortcut]" section
                                        // with a "URL=" line, written as UTF-8 bytes.
                                        using (Stream destStream = File.Open(destPath, FileMode.Create, FileAccess.Write, FileShare.None))
                                        {
                                            //Build the .URL file
                                            string urlStr = "[InternetShortcut]" + Environment.NewLine + "URL=" + fileMetadata.SourceFileName;
                                            byte[] urlbytes = System.Text.Encoding.UTF8.GetBytes(urlStr);
                                            destStream.Write(urlbytes, 0, urlbytes.Length);
                                            destStream.Flush();
                                        }
                                    }
                                    else
                                    {
                                        // File.Copy without overwrite throws if destPath already
                                        // exists. The exception passes through both finally blocks
                                        // to the outer catch, and any remaining files are not
                                        // copied.
                                        File.Copy(sourcePath, destPath);
                                    }

                                }


                            }
                            finally
                            {

                                //delete the zip file from temp folder
                                try
                                {
                                    // Cleanup removes the local zip, the extracted folder
                                    // recursively, and the server-side compressed copy through the
                                    // transfer endpoint.
                                    if (File.Exists(zipFilePath)) File.Delete(zipFilePath);
                                    if (Directory.Exists(unzipFolderPath)) Directory.Delete(unzipFolderPath, true);
                                    using (var proxy = new DocumentServiceClient("DocumentFileTransferServiceEndpoint"))
                                    {
                                        proxy.DeleteCompressedDocument(Path.GetFileName(zipFileName));
                                    }
                                }
                                catch
                                {
                                    //no-op
                                    //not crucial, temp file, that we can delete later
                                }
                            }
                        }
                    }
                    finally
                    {
                        // The progress bar is ended here even when the service call, the unzip or
                        // a copy throws.
                        ProgressBarExecution.EndProgressBar();
                    }
                }

                // The summary is built from the service's per-file results, whether or not a zip
                // was returned.
                if (downloadResult.FileDownloadResults.Any(r => r.Result == Result.Failure))
                {
                    string fileName = String.Empty;
                    StringBuilder failureMessage = new StringBuilder();
                    failureMessage.AppendLine(Central.ProcPendingApproval_Msg_FailedtoDownload).AppendLine();
                    downloadResult.FileDownloadResults.Where(r => r.Result == Result.Failure).ForEach(result =>

                    {

                        // The name comes from the result's Metadata when present; otherwise it is
                        // looked up by GUID in the list passed in.
                        if (result.Metadata != null)
                            fileName = result.Metadata.Name;
                        else
                            fileName = (
                        from d in fileRestoreDowldList
                        where d.FileGUID == result.FileGuid
                        select d).SingleOrDefault().Name;
                        // Each failure line reads "name : [message]", under the header and a blank
                        // line added above.
                        failureMessage.AppendLine(string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0} : [{1}]", fileName, CommonHelper.GetServiceResourceMessage(result.ErrorMessage)));
                    });

                    ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Common.Msg_Title_Download, failureMessage.ToString());
                }
                else
                {
                    // The success prompt appears only when no file failed and the user option
                    // allows it.
                    if (CacheManager.GetUserOption().IsShowSuccessPrompt)
                    {
                        ExceptionHelper.DisplayInformationMessage(Melrilix.Document.Ui.Resources.Common.Msg_Title_Download, Melrilix.Document.Ui.Resources.Common.FileServiceManager_Msg_Filesdownloadedsuccessfully);
                    }
                }

            }
            catch (Exception ex)
            {
                // Errors from the service call, file writes or unzip land here after the inner
                // finally blocks have cleaned up and ended the progress bar.
                ExceptionHelper.Handle(ex);
            }
        }


        /// <summary>
        /// Gets the name of the directory.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private String GetDirectoryName(String filePath)
        {
            try
            {
                // Any exception from Path.GetDirectoryName is swallowed, and String.Empty is
                // returned instead.
                return Path.GetDirectoryName(filePath);
            }
            catch
            {
                //No-op
            }

            return String.Empty;
        }

        /// <summary>
        /// This method checks weather the directory exists in the given folder path.
        /// </summary>
        /// <param name="folderPath">This contains the full path of the directory to be checked.</param>
        /// <returns>True if the directory exists, False otherwise.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private Boolean DirectoryExists(String folderPath)
        {
            try
            {
                // Any exception from Directory.Exists is swallowed, and the path is then reported
                // as not existing.
                return Directory.Exists(folderPath);
            }
            catch
            {
                //No-op
            }

            return false;
        }

        #endregion

        /// <summary>
        /// Gets the firm configuration.
        /// </summary>
        /// <wphUsage>
        /// <feature>SetPresenterData()</feature>
        /// <wph>9</wph>
        /// <priority>2</priority>
        /// </wphUsage>
        /// <returns>FirmConfiguration</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public FirmConfiguration GetFirmConfiguration()
        {
            FirmConfiguration firstConfiguration = null;
            try
            {
                // The admin client is built with its default configuration, unlike the document
                // and search clients above, which name an endpoint.
                using (var adminService = new AdminServiceClient())
                {
                    firstConfiguration = adminService.GetFirmConfigurationByFirmIntID();
                    return firstConfiguration;
                }
            }
            catch (Exception ex)
            {
                // On failure only DocumentExceptionHandler is called, not PfxExceptionService, and
                // the method goes on to return null.
                DocumentExceptionHandler.HandleUIException(ex, Common.EX_GetFirmConfigFailed, DocumentExceptionCode.GetFirmConfigFailed);
            }
            // Reached only after a caught failure, where firstConfiguration is still null, so
            // callers must allow for a null configuration.
            return firstConfiguration;
        }

    }
        #endregion
}
