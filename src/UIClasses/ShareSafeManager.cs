/*
 * Carries out ShareSafe file actions for the UI: a clarification request dialog, deleting,
 * previewing, checking permission, and downloading files to the local disk. Each service call
 * opens its own DocumentServiceClient on the "DocumentFileTransferServiceEndpoint" endpoint and
 * disposes it when the call returns. A download registers the session strategy with the session
 * manager, gets one stream for all selected files, and writes it in chunks either straight to the
 * target file or to a temporary zip. A zip is then unpacked, and its files are copied into the
 * chosen folder. The progress bar is ended and the strategy is removed in a finally block, while
 * failures in the service calls are reported through the exception handlers instead of being
 * thrown.
 */
using System;
using System.Windows;
using System.Windows.Media;
using MELRILIX.CommonUIFramework.Infrastructure.Library.PfxCursors;
using MELRILIX.Document.UI.Common.Main;
using MELRILIX.Document.UI.Common.UIClasses;
using MELRILIX.Document.UI.DocumentCentral.Module.UIClasses;
using MELRILIX.Document.UI.DocumentCentral.Views;
using MELRILIX.Document.UI.DocumentCentral.Interface.Entities;
using System.Collections.Generic;
using System.Linq;
using MELRILIX.Pfx.Document.Services.FileService;
using MELRILIX.Document.UI.Common.Constants;
using System.IO;
using System.Text;
using MELRILIX.Document.UI.Common.ProgressBar;
using Melrilix.ProSystemFx.Security.Sso.Session;
using System.Security;
using Melrilix.Document.Ui.Resources;
using System.Diagnostics.CodeAnalysis;
using Melrilix.ProSystemFx.Security.Authorization;
using MELRILIX.Document.UI.Common;
using Microsoft.Practices.CompositeUI;


namespace MELRILIX.Document.UI.DocumentCentral.UIClasses
{
    /// <summary>
    /// Sealed and disposable; Dispose releases the presenter and drops the references created in
    /// the constructor.
    /// </summary>
    public sealed class ShareSafeManager:IDisposable
    {

        #region Private Members

        /// <summary>
        /// Created in the constructor and disposed in Dispose.
        /// </summary>
        private PendingApprovalPresenter _presenter = null;
        /// <summary>
        /// Its User is filled once, when the manager is constructed.
        /// </summary>
        private ProcessPendingApprovalFilesInfo _processPendingApprovalFilesInfo = null;
        /// <summary>
        /// The same instance is registered and removed around each download, so Remove always
        /// targets the strategy that Register added.
        /// </summary>
        private SessionStrategy _sessionStrategy = null;
        private string _errorMsgTitle = Central.ProcPendingApproval_Title;

        #endregion

        #region Constructor

        public ShareSafeManager()
        {
            _presenter = new PendingApprovalPresenter();

            _processPendingApprovalFilesInfo = new ProcessPendingApprovalFilesInfo();
			_sessionStrategy = new SessionStrategy();
            // The user is resolved once at construction, not on each call.
            _processPendingApprovalFilesInfo.User = MELRILIX.Document.UI.Common.UIClasses.DocumentHelper.GetUser();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Request for clarification on the selected file
        /// </summary>
        /// <param name="fileSearchResult">Selected file</param>
        public void RequestForClarificationFromShareSafe(FileSearchResult fileSearchResult)
        {
            // With no file selected, the method returns at once and no dialog opens.
            if (fileSearchResult == null)
                return;

            // The cursor manager stays in scope for the whole modal dialog, because ShowDialog
            // blocks until the view closes.
            using (PfxCursorManager objCursorManager = new PfxCursorManager())
            {
                // The request is addressed using the file's ModifiedUser value as the email
                // address.
                var requestClarificationObject = new DataForRequestClarification()
                {
                    FileGuid = fileSearchResult.FileGuid,
                    UserEmailAddress = fileSearchResult.ModifiedUser,
                    PortalIntID = fileSearchResult.PortalIntID
                };
                // The view is disposed as soon as ShowDialog returns.
                using (RequestClarificationShareSafe requestClarificationView = new RequestClarificationShareSafe(requestClarificationObject))
                {
                    requestClarificationView.ResizeMode = ResizeMode.NoResize;
                    requestClarificationView.Icon = (ImageSource)DocumentHelper.GetApplicationIcon();
                    requestClarificationView.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Delete the selected files from ShareSafe
        /// </summary>
        /// <param name="fileGuids">unique identifiers of the files to delete</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void DeleteFilesFromShareSafe(guidList fileGuids)
        {
            try
            {
                // The client exists only for this one call and is disposed even when the call
                // throws.
                using (DocumentServiceClient client = new DocumentServiceClient("DocumentFileTransferServiceEndpoint"))
                {
                    client.DeleteFilesFromShareSafe(fileGuids);
                }

            }
            catch (Exception ex)
            {
                // The same pair of handler calls, with EX_FileDownloadFailed and code 1127, is
                // used by DownloadFiles, so a delete failure is reported with that download
                // message text.
                PfxExceptionService.HandleUIException(ex);
                DocumentExceptionHandler.HandleUIException(ex, Melrilix.Document.Ui.Resources.Common.EX_FileDownloadFailed, 1127);
            }
        }


        /// <summary>
        /// previews the file
        /// </summary>
        /// <param name="fileGuid">file unique identifier</param>
        /// <param name="fileName">file name</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void PreviewFileFromShareSafe(Guid fileGuid, string fileName)
        {
            try
            {
                // Preview works from a StateInfo, so the single file is wrapped as a one-entry
                // MetadataList built only from its GUID and name.
                StateInfo state = new StateInfo();
                state.Documents = new MetadataList();
                state.Documents.Add(new Metadata() { FileGUID = fileGuid, Name = fileName });

                FilePreviewManager.PreviewFile(state,false,true);
            }
            catch (Exception ex)
            {
                PfxExceptionService.HandleUIException(ex);
                // Failures are reported rather than thrown, using the PendingApproval add-document
                // text and code 1052.
                DocumentExceptionHandler.HandleUIException(ex, Central.PendingApproval_Msg_AddDocumentFalied, 1052);
            }
        }

        #region Session methods

        /// <summary>
        /// RegisterSessionStrategy
        /// </summary>		
        private void RegisterSessionStrategy()
        {
            // Uses the singleton session manager; each Register must be matched by a Remove, which
            // DownloadFilesFromShareSafe does in its outer finally.
            Melrilix.ProSystemFx.Security.Sso.Session.SessionManager.Instance().Register(_sessionStrategy);
        }

        /// <summary>
        /// UnRegisterSessionStrategy
        /// </summary>
        private void UnRegisterSessionStrategy()
        {
            // Removes the instance held in _sessionStrategy, so it must still be the one that was
            // registered.
            Melrilix.ProSystemFx.Security.Sso.Session.SessionManager.Instance().Remove(_sessionStrategy);
        }

        #endregion

        /// <summary>
        /// download the files using download service and write to local disk.
        /// </summary>
        /// <param name="shareSafeFiles">files to download</param>
        /// <param name="isAddFiles">whether to write the files to the drafts folder</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void DownloadFilesFromShareSafe(List<ShareSafeMetadata> shareSafeFiles, bool isAddFiles)
        {
            // A null or empty list returns here, before registration, so no progress bar, cleanup
            // or success prompt happens.
            if (shareSafeFiles == null || shareSafeFiles.Count() ==0)
                return;

            try
            {
                // Registration sits inside the outer try, so the finally removes the strategy on
                // every later exit, including the early returns below.
                RegisterSessionStrategy();

                // Single-file downloads are written directly to their target, while several files
                // come back as a zip that must be unpacked.
                bool singleFileDownload = shareSafeFiles.Count() == 1;
                string filePath = string.Empty;
                string folderPath = string.Empty;
                ShareSafeMetadata fileEntity = null;
                fileEntity = shareSafeFiles.First();

                //if not zip file use uploaded file else use selected folder
                if (singleFileDownload)
                {
                    // When adding files, the single file goes to the drafts folder under its own
                    // name; otherwise the user picks the destination path.
                    filePath = isAddFiles ? Path.Combine(LocalCacheManager.DraftsFolderpath, fileEntity.FileName) : FileServiceManager.GetFilePathFromUser(fileEntity.FileName);
                    // GetDirectoryName yields an empty string for an invalid path, so the
                    // existence check below fails and the method returns quietly.
                    folderPath = GetDirectoryName(filePath);
                }
                else
                {
                    // With several files, only a folder is needed: the drafts folder when adding,
                    // or one chosen by the user.
                    folderPath = isAddFiles ? LocalCacheManager.DraftsFolderpath : FileServiceManager.GetFolderPathFromUser(Central.ProcPendingApproval_Msg_DownloadSelectedFile);
                }

                //exit if the PADD or client machine folder doesnt exists
                if (!DirectoryExists(folderPath))
                {
                    // This return still runs the outer finally, so EndProgressBar and the removal
                    // run even though no progress bar was shown, and the success prompt is
                    // skipped.
                    return;
                }

                using (PfxCursorManager docUICursor = new PfxCursorManager())
                {

                    // These are declared outside the inner try so the inner finally can delete the
                    // zip and the temporary folder.
                    string zipFilePath = string.Empty;
                    string zipFileName = string.Empty;
                    string tempFilePath = string.Empty;



                    try
                    {
                        //show progress bar
                        ProgressBarExecution.ShowProgressBar();


                        StringBuilder sbFailedFiles = new StringBuilder();


                        //create the zip file path
                        zipFileName = singleFileDownload ? Path.GetFileName(filePath) : Guid.NewGuid() + ".zip";
                        // Example: a single file saved as C:\Out\report.pdf gives the name
                        // report.pdf, and the stream is written straight to C:\Out\report.pdf.
                        // Three files give "<new guid>.zip" inside the chosen folder.
                        zipFilePath = Path.Combine(folderPath, zipFileName);

                        //check if zip file already exists, if exist delete the file
                        if (File.Exists(zipFilePath))
                        {
                            // The ReadOnly flag is cleared first because File.Delete throws on a
                            // read-only file.
                            File.SetAttributes(zipFilePath, File.GetAttributes(zipFilePath) & ~FileAttributes.ReadOnly);
                            File.Delete(zipFilePath);
                        }

                        //open a stream and write the downloaded file in chunk
                        using (System.IO.Stream streamFile = DownloadFiles(shareSafeFiles))
                        {
                            // A null stream means DownloadFiles has already reported the error.
                            // Returning here passes through both finally blocks, and the success
                            // prompt is not shown.
                            if (streamFile == null)
                                return;
                            //write in the zip file                            
                            using (Stream destStream = File.Open(zipFilePath, FileMode.Create, FileAccess.Write, FileShare.None))
                            {

                                #region code to write as chunks
                                //write the file
                                byte[] buffer = new byte[MessageConstants.ChunkSize];
                                // Each Read returns how many bytes it filled, possibly fewer than
                                // ChunkSize on the last pass, and 0 marks the end of the stream.
                                int readSize;

                                while ((readSize = streamFile.Read(buffer, 0, buffer.Length)) != 0)
                                {
                                    // Only readSize bytes are written, so stale bytes from an
                                    // earlier, fuller buffer are never copied.
                                    destStream.Write(buffer, 0, readSize);
                                    // The output is flushed after every chunk, so data reaches the
                                    // file as the download goes.
                                    destStream.Flush();
                                }
                                #endregion
                            }
                        }

                        string filePathInUploadLocation = string.Empty;
                        string fileNameToDownload = string.Empty;
                        string fileNameInUploadLocation = string.Empty;
                        //if only one file is seletected then store the file in that directory
                        if (singleFileDownload)
                        {
                            //no need to unzip single selected file

                        }
                        else
                        {
                            //unzip the file to temp location
                            tempFilePath = CommonHelper.UnZipFiles(zipFilePath);
                            string tempFileName = string.Empty;

                            foreach (var file in shareSafeFiles)
                            {
                                fileNameToDownload = file.FileName;
                                // The destination name comes from GetNextAvailableFileName for
                                // this folder, and filePath is reused for each file in the loop.
                                filePath = Path.Combine(folderPath, FileServiceManager.GetNextAvailableFileName(folderPath,fileNameToDownload));
                                tempFileName = file.FileName;
                                // The source is looked up directly under the unzip folder by the
                                // file's own FileName.
                                filePathInUploadLocation = Path.Combine(tempFilePath, tempFileName);
                                //check if the file already exists if so delete it
                                if (File.Exists(filePath))
                                {
                                    // File.Copy below does not overwrite, so any existing
                                    // destination file is cleared of ReadOnly and deleted first.
                                    File.SetAttributes(filePath,File.GetAttributes(filePath) & ~FileAttributes.ReadOnly);
                                    File.Delete(filePath);
                                }

                                File.Copy(filePathInUploadLocation, filePath);    
                            }
                        }

                    }
                    finally
                    {
                        // Cleanup errors are swallowed so they cannot replace an exception already
                        // leaving the try.
                        try
                        {
                            //zipped files  no more in need
                            if (!singleFileDownload)
                            {
                                // Only the multi-file case cleans up, because in the single-file
                                // case zipFilePath is the final downloaded file.
                                if (File.Exists(zipFilePath))
                                    File.Delete(zipFilePath);
                                if (Directory.Exists(tempFilePath))
                                {
                                    // The recursive delete removes the whole unzip folder along
                                    // with its copied-out files.
                                    Directory.Delete(tempFilePath, true);
                                }
                            }

                        }
                        catch
                        {
                        }
                    }

                }
            }
            finally
            {
                // This runs after any exception or early return once the null/empty check has
                // passed. The success prompt that follows is reached only when the try completes
                // normally.
                ProgressBarExecution.EndProgressBar();
                UnRegisterSessionStrategy();
            }

            //notify only if user option is set to true. default true
            if (CacheManager.GetUserOption().IsShowSuccessPrompt)
            { MELRILIX.Document.UI.Common.UIClasses.ExceptionHelper.DisplayInformationMessage(Melrilix.Document.Ui.Resources.Common.Msg_Title_Download, Melrilix.Document.Ui.Resources.Common.FileServiceManager_Msg_Filesdownloadedsuccessfully); }
            
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private Stream DownloadFiles(List<ShareSafeMetadata> shareSafeFiles)
        {
            // The stream stays null if building the list or calling the service throws.
            System.IO.Stream streamFile = null;
            guidList fileGuids;
            try
            {
                //extension method to convert to GuidList
                fileGuids = shareSafeFiles.Select(p => p.FileGUID).ToCustomList<Guid, guidList>();

                using (DocumentServiceClient client = new DocumentServiceClient("DocumentFileTransferServiceEndpoint"))
                {
                    // The stream is obtained while the client is open; the client is disposed
                    // before the caller reads the stream.
                    streamFile = client.DownloadFilesFromShareSafe(fileGuids);
                }

            }
            catch (Exception ex)
            {
                // Both handlers report the error and nothing is rethrown, so the caller learns of
                // the failure only from the null return.
                PfxExceptionService.HandleUIException(ex);
                DocumentExceptionHandler.HandleUIException(ex, Melrilix.Document.Ui.Resources.Common.EX_FileDownloadFailed, 1127);
            }

            // On failure this returns null after reporting. The caller's using then accepts null,
            // and the caller returns without reading it.
            return streamFile;
        }

        /// <summary>
        /// Gets the directory name of the given file path.
        /// Used instead of try-catch to avoid inspection code violation.
        /// </summary>
        /// <param name="filePath">file path</param>
        /// <returns>the directory name, or empty when the path is invalid</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private string GetDirectoryName(string filePath)
        {
            string strDir;
            try
            {
                // Path.GetDirectoryName throws on an empty or malformed path and returns null for
                // a root such as "C:\"; both cases lead DirectoryExists to report false.
                strDir = System.IO.Path.GetDirectoryName(filePath);
            }
            catch
            {
                strDir = string.Empty;
            }
            return strDir;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private bool DirectoryExists(string folderPath)
        {

            bool isValidFolder;
            try
            {
                // Directory.Exists returns false for null, empty or missing paths; the catch is
                // there for any exception it still raises.
                isValidFolder = System.IO.Directory.Exists(folderPath);
            }
            catch
            {
                isValidFolder = false;
            }
            return isValidFolder;
        }

        #endregion
        #region IDisposable Members
        /// <summary>
        /// Does not touch the session manager, since each download removes its own registration. A
        /// second call finds _presenter null and skips disposing it.
        /// </summary>
        public void Dispose()
        {
            if (_presenter != null)
            {
                _presenter.Dispose();
            }
            _presenter = null;
            _processPendingApprovalFilesInfo = null;

			_sessionStrategy = null;
        }

        #endregion


        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal bool UserHasShareSafePermission()
        {
            // The value defaults to false, so any path that does not reach the service call
            // reports no permission.
            bool isShareSafePermission = false;

            try
            {
                using (DocumentServiceClient client = new DocumentServiceClient("DocumentFileTransferServiceEndpoint"))
                {
                    // One client is used per check, so each call makes a fresh service request
                    // with no cached result.
                    isShareSafePermission = client.UserHasShareSafePermission();
                }
            }
            catch//if its a third party user then we wont have the permission hence exception will thrown in webservice , hence we can treat it as no permission
            {
                // Any exception, including one from a failed connection to the endpoint, is
                // reported as no permission.
                isShareSafePermission = false;
            }

            return isShareSafePermission;
        }
    }

    /// <summary>
    /// Class that holds file exchange file metadata.
    /// </summary>
    public class FileExchangeMetadata
    {
        /// <summary>
        /// Gets and sets the work item.
        /// </summary>
        public WorkItem WorkItem { get; set; }

        /// <summary>
        /// Gets and sets the exchange metadata.
        /// </summary>
        public List<MELRILIX.Pfx.Document.Services.FileService.Metadata> ExchangeMetadata { get; set; }
    }
}
