/*
 * Presents the recycle bin to the user by calling the document service to list, delete and restore
 * recycled files, and the search and admin services for grid layouts and firm settings. Fetching
 * the list stores the full result in the shared recycleBinList field, which the delete-all and
 * restore-all calls then act on, so one of the fetch methods must run first for those calls to do
 * anything. Most public calls open a fresh service client per call, dispose it at once, and report
 * failures through the two UI exception handlers instead of throwing. Restores go through a
 * private loop that resends files after the user resolves duplicate names, updates the in-memory
 * metadata, and shows any error or success message.
 */
using MELRILIX.CommonUIFramework.Infrastructure.Interface;
using MELRILIX.Document.UI.Common;
using MELRILIX.Document.UI.Common.Main;
using MELRILIX.Document.UI.Common.ProgressBar;
using MELRILIX.Document.UI.Common.UIClasses;
using MELRILIX.Document.UI.DocumentCentral.Interface.Entities;
using MELRILIX.Document.UI.DocumentCentral.Interface.Services;
using MELRILIX.Pfx.Document.Services.AdminService;
using MELRILIX.Pfx.Document.Services.FileService;
using MELRILIX.Pfx.Document.Services.SearchService;
using Microsoft.Practices.CompositeUI;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Melrilix.Document.Ui.Resources;

namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    public class RecycleBinPresenter : Presenter<IRecycleBin>
    {
        /// <summary>
        /// Gets the RecycleBin File list for the deletemode as out parameter passed
        /// into a list.
        /// </summary>
        /// <param name="deleteMode">The delete mode</param>
        /// <param name="clientStaffAssignmentName">The client staff assignment.</param>
        /// <returns>Returns RecycleBin File list</returns>
        public List<MELRILIX.Pfx.Document.Services.FileService.RecycleBin> GetRecycleBin(DeleteMode deleteMode, out string clientStaffAssignmentName)
        {
            // The field gets every recycled file, not only those of the requested mode, so
            // DeleteAllFiles and RestoreAllFiles later act on all of them. A null result, which
            // GetAllRecycleBinFiles returns on failure, becomes an empty list so the filter below
            // never sees null.
            recycleBinList = GetAllRecycleBinFiles(out clientStaffAssignmentName) ?? new RecycleBinList();
            // Filtering is lazy; ToList below runs it once and gives the caller a separate list of
            // the matching entries.
            var recycleBinListByDeleteMode = recycleBinList.Where(recyclebin => recyclebin.DeleteMode == deleteMode);
            return recycleBinListByDeleteMode.ToList();
        }

        /// <summary>
        /// Get  RecycleBin File list.
        /// </summary>
        /// <param name="clientStaffAssignmentName">Name of the client staff assignment.</param>
        /// <returns>Returns  recycle bin list</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public RecycleBinList GetAllRecycleBinFiles(out string clientStaffAssignmentName)
        {
            // Set before the call so the out parameter holds a value on every path, including the
            // failure path that returns null.
            clientStaffAssignmentName = string.Empty;
            try
            {
                using (var documentServiceClient = new MELRILIX.Pfx.Document.Services.FileService.DocumentServiceClient("DocumentServiceEndpoint"))
                {
                    // The name is passed by ref, so the service can fill it in; the result also
                    // replaces the shared field, which the bulk delete and restore methods read.
                    recycleBinList = documentServiceClient.GetAllRecycleBinFiles(ref clientStaffAssignmentName);
                }

                return recycleBinList;
            }
            catch (Exception ex)
            {
                // Failures go to both handlers; the caller then sees null, and GetRecycleBin turns
                // that into an empty list.
                PfxExceptionService.HandleUIException(ex);
                DocumentExceptionHandler.HandleUIException(ex, Central.FileDeletionLog_Msg_GetAllFailed,
                                                           1055);
            }

            // Reached only after an exception was handled. The field keeps its previous contents
            // in that case.
            return null;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void DeleteFile(Guid fileGuid)
        {
            try
            {
                using (var documentServiceClient = new MELRILIX.Pfx.Document.Services.FileService.DocumentServiceClient("DocumentServiceEndpoint"))
                {
                    // Removes the one file with this GUID from the recycle bin; errors are
                    // reported, not thrown.
                    documentServiceClient.DeleteRecycleBinFile(fileGuid);
                }
            }
            catch (Exception ex)
            {
                PfxExceptionService.HandleUIException(ex);
                DocumentExceptionHandler.HandleUIException(ex, Central.RecycleBin_Msg_DeleteFileFailed,
                                                           1056);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void DeleteFiles(RecycleBinList recycleBinList)
        {
            try
            {
                using (var documentServiceClient = new MELRILIX.Pfx.Document.Services.FileService.DocumentServiceClient("DocumentServiceEndpoint"))
                {
                    // The parameter shadows the field, so this sends the caller's list, not the
                    // last fetched one.
                    documentServiceClient.DeleteRecycleBinFiles(recycleBinList);
                }
            }

            catch (Exception ex)
            {
                PfxExceptionService.HandleUIException(ex);
                DocumentExceptionHandler.HandleUIException(ex, Central.RecycleBin_Msg_DeleteFileFailed,
                                                           1056);
            }
        }

        /// <summary>
        /// Delete all the files
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void DeleteAllFiles()
        {
            try
            {
                // Sends the whole last fetched list, across all delete modes; with no earlier
                // fetch the field is the empty list from its initializer and no call is made.
                if (recycleBinList.Count > 0)
                {
                    using (var documentServiceClient = new MELRILIX.Pfx.Document.Services.FileService.DocumentServiceClient("DocumentServiceEndpoint"))
                    {
                        documentServiceClient.DeleteRecycleBinFiles(recycleBinList);
                    }
                }
            }
            catch (Exception ex)
            {
                PfxExceptionService.HandleUIException(ex);
                DocumentExceptionHandler.HandleUIException(ex, Central.RecycleBin_Msg_RestoreFileFailed,
                                                           1057);
            }
        }

        /// <summary>
        /// Restore the files
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void RestoreFiles(MELRILIX.Document.UI.DocumentCentral.Interface.Entities.StateInfo stateInfo, WorkItem _workItem)
        {
            
            // Error lines build up across every pass of the loop below and are shown together
            // after it ends.
            string fileRestoreErrorList = string.Empty;
            bool isErrorFound, isDuplicateFound, isSuccessFound, isOperationDone;
            FileRestoreResultList fileResult = null;
            var fileRestoreDataList = new FileRestoreDataList();
            var documentList = new MetadataList();

            try
            {
                //Fetch the files to restore
                isErrorFound = isSuccessFound = false;
                // The first pass asks the service to restore every document by GUID alone, with no
                // duplicate option yet.
                stateInfo.Documents.ForEach(x => fileRestoreDataList.Add(new FileRestoreData { FileGuid = x.FileGUID }));
                // Repeats the restore while the user has chosen a duplicate option that needs
                // another service call, such as overwrite or keep both.
                do
                {
                    // The per-pass state is reset here. isErrorFound, isSuccessFound and the error
                    // text are not reset, so they keep any outcome from an earlier pass.
                    isOperationDone = isDuplicateFound = false;
                    // Only the duplicates of the current pass are kept, so the resolve screen sees
                    // just the files that clashed this time.
                    documentList.Clear();
                    // Shown again at the start of each pass because it is ended before the
                    // duplicate screen opens.
                    ProgressBarExecution.ShowProgressBar();
                    using (var documentServiceClient = new MELRILIX.Pfx.Document.Services.FileService.DocumentServiceClient("DocumentServiceEndpoint"))
                    {
                        fileResult = documentServiceClient.RestoreFilesFromRecycleBin(fileRestoreDataList);
                    }
                    // Each result updates the matching document in stateInfo, so later passes and
                    // callers holding stateInfo see the new path, name, duplicate GUID and
                    // creator.
                    foreach (var result in fileResult)
                    {
                        // Finds the one document in stateInfo whose FileGUID matches this result.
                        Metadata document = stateInfo.Documents.Where(m => m.FileGUID == result.FileGuid).SingleOrDefault();
                        // Keeps the existing storage category when the service returns none,
                        // otherwise takes its first element.
                        document.StrgCategory = result.StorageCategory == null ? document.StrgCategory : result.StorageCategory[0];
                        document.FilePath = result.DuplicateFilePath;
                        document.FileName = result.DuplicateFileName;
                        document.DuplicateFileGuid = result.DuplicateFileGuid;
                        document.CreatedBy = stateInfo.CurrentUser.UserIntID;

                        if (result.Result == ValidationResult.DUPLICATE_FILE)
                        {
                            // Duplicates are gathered for the resolve screen instead of being
                            // treated as errors.
                            isDuplicateFound = true;
                            documentList.Add(document);
                        }
                        else if (result.Result == ValidationResult.INVALID)
                        {
                            
                                isErrorFound = true;
                                // Adds one line per failed file, built from the document name and
                                // the service error text resolved through the resource lookup.
                                fileRestoreErrorList += string.Format(CultureInfo.CurrentCulture, Melrilix.Document.Ui.Resources.Common.Format_Msg_FileNameWithMessage, document.Name, CommonHelper.GetServiceResourceMessage(result.ErrorMessage)); 
                                fileRestoreErrorList += Environment.NewLine;
                            
                        }
                        else if (result.Result == ValidationResult.PASSED)
                        {
                            isSuccessFound = true;
                            // True when the chosen option is OVERWRITE_ORIGINAL, KEEP_BOTH or
                            // NONE, and those documents are marked DELETED; for any other option,
                            // such as MOVE_TO_ANOTHER_LOCATION, the document takes the name from
                            // the result and is marked UPDATED with a UTC timestamp.
                            if (!((document.DuplicateFileOption != DuplicateFileOption.OVERWRITE_ORIGINAL) &&
                               (document.DuplicateFileOption != DuplicateFileOption.KEEP_BOTH)) ||
                                (document.DuplicateFileOption == DuplicateFileOption.NONE))
                            {
                                document.Mode = EntityMode.DELETED;
                            }
                            else
                            {
                                document.Name = result.Name;
                                document.Mode = EntityMode.UPDATED;
                                document.LastUpdatedDtTm = DateTime.Now.ToUniversalTime();
                            }
                        }
                    }

                    if (isDuplicateFound)
                    {
                        // The progress bar is closed before the resolve screen opens, and the
                        // screen is given the recycle bin as its source.
                        ProgressBarExecution.EndProgressBar();
                        // The screen sets DuplicateFileOption and possibly Name on the documents
                        // in documentList, which the check and the rebuilt list below read.
                        _workItem.Services.Get<IDocumentCentralServices>().ShowResolveDuplicateFileNameScreen(documentList, SourceType.RECYCLEBIN,false);
                        // Cleared so that the next pass sends only the resolved duplicates and not
                        // the files already handled.
                        fileRestoreDataList.Clear();

                        // If every duplicate was set to move elsewhere, no resend is made and the
                        // loop ends; otherwise all duplicates are resent with their options,
                        // including any set to move.
                        if (!documentList.All(x => x.DuplicateFileOption == DuplicateFileOption.MOVE_TO_ANOTHER_LOCATION))
                        {
                            documentList.ForEach(x => fileRestoreDataList.Add(new FileRestoreData
                                                                                  {
                                                                                      FileGuid = x.FileGUID,
                                                                                      DuplicateFileGuid = x.DuplicateFileGuid,
                                                                                      DuplicateFileOption = x.DuplicateFileOption,
                                                                                      NewFileName = x.Name
                                                                                  }));

                            // Triggers another pass; a new duplicate result on that pass opens the
                            // resolve screen again.
                            isOperationDone = true;
                        }
                    }
                } while (isOperationDone);

                // Ends the progress bar after the last pass; after a duplicate pass it was already
                // ended above.
                ProgressBarExecution.EndProgressBar();

                if (isErrorFound)
                {
                    // Strips the trailing newline added after the last error; for example "a:
                    // x\r\nb: y\r\n" becomes "a: x\r\nb: y". isErrorFound means at least one line
                    // was added, so the index is always found.
                    fileRestoreErrorList = fileRestoreErrorList.Remove(fileRestoreErrorList.LastIndexOf(Environment.NewLine, StringComparison.OrdinalIgnoreCase));
                    ExceptionHelper.DisplayErrorMessage(Central.Recyclebin_Title, fileRestoreErrorList);
                }

                if (isSuccessFound)
                {
                    string message = string.Empty;
                    // Counts only the results of the last pass; for example, three files restored
                    // first and one duplicate resent on a second pass give a count of one and the
                    // singular message.
                    if (fileResult.Count > 1) message = Central.RecycleBin_Msg_FilesRestoredSuccess;
                    else message = Central.RecycleBin_Msg_FileRestoredSuccess;
                    // The success message depends on the user's show-success-prompt option; errors
                    // above are shown either way.
                    if (CacheManager.GetUserOption().IsShowSuccessPrompt)
                    {
                        ExceptionHelper.DisplayInformationMessage(Central.Recyclebin_Title, message);
                    }
                }
            }
            catch (MELRILIX.Document.UI.Common.DocumentUIException)
            {
                // The progress bar is closed before rethrowing, so the public caller's handler
                // runs without it still showing.
                ProgressBarExecution.EndProgressBar();
                throw;
            }
            catch (Exception ex)
            {
                // Any other failure closes the progress bar and is reported here, not passed on.
                ProgressBarExecution.EndProgressBar();
                PfxExceptionService.HandleUIException(ex);
                DocumentExceptionHandler.HandleUIException(ex, Central.RecycleBin_Msg_RestoreFileFailed,
                                                           1058);
            }
        }

        /// <summary>
        /// Restore the files
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void RestoreFiles(RecycleBinList recycleBinList, long restoredBy, WorkItem _workItem)
        {
            try
            {
                if (recycleBinList.Count > 0)
                {
                    // Builds a new state object from the recycle bin entries so the private
                    // restore can work on Metadata documents with the current user attached.
                    StateInfo stateInfo = new StateInfo();
                    stateInfo.CurrentUser = DocumentHelper.GetUser();
                    stateInfo.Documents = new MetadataList();

                    recycleBinList.ForEach(r =>
                                               {
                                                   // EntityType takes the first element of the entry's
                                                   // EntityType; office, business unit and entity GUIDs
                                                   // are copied as well.
                                                   stateInfo.Documents.Add(new Metadata()
                                                    {
                                                        FileGUID = r.FileGUID,
                                                        Name = r.Name,
                                                        FirmIntID = r.FirmIntID,
                                                        EntityType = r.EntityType[0],
                                                        EntityIntID = r.EntityIntID,
                                                        FolderGUID = r.FolderGUID,
                                                        FolderYearIntID = r.YearFolderIntID,
                                                        OfficeGuid = r.OfficeGuid,
                                                        BusinessUnitGuid = r.BusinessUnitGuid,
                                                        EntityGuid = r.EntityGuid
                                                    });
                                               });

                    // A DocumentUIException rethrown by the private restore ends up in the catch
                    // below.
                    RestoreFiles(stateInfo,_workItem);
                    
                }
            }
            catch (Exception ex)
            {
                PfxExceptionService.HandleUIException(ex);
                DocumentExceptionHandler.HandleUIException(ex, Central.RecycleBin_Msg_RestoreFileFailed,
                                                           1058);
            }
        }

        /// <summary>
        /// Restore the files
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void RestoreAllFiles(long firmIntID, WorkItem _workItem)
        {
            try
            {
                // Works on the shared field, so it restores whatever the last fetch returned,
                // across all delete modes.
                if (recycleBinList.Count > 0)
                {
                    StateInfo stateInfo = new StateInfo();
                    stateInfo.CurrentUser = DocumentHelper.GetUser();
                    stateInfo.Documents = new MetadataList();
                    recycleBinList.ForEach(r =>
                    {
                        // Copies fewer fields than RestoreFiles: the office, business unit and
                        // entity GUIDs are not set.
                        stateInfo.Documents.Add(new Metadata()
                        {
                            FileGUID = r.FileGUID,
                            Name = r.Name,
                            FirmIntID = r.FirmIntID,
                            EntityType = r.EntityType[0],
                            EntityIntID = r.EntityIntID,
                            FolderGUID = r.FolderGUID,
                            FolderYearIntID = r.YearFolderIntID
                        });
                    });
                    // A DocumentUIException rethrown by the private restore is reported by the
                    // catch below.
                    RestoreFiles(stateInfo, _workItem);

                }
            }
            catch (Exception ex)
            {
                PfxExceptionService.HandleUIException(ex);
                DocumentExceptionHandler.HandleUIException(ex, Central.RecycleBin_Msg_RestoreFileFailed,
                                                           1059);
            }
        }

        public void ShowAutoPurgeDialog()
        {
            // The purge settings control is the dialog's whole content; the dialog is built fresh
            // on each call.
            RecycleBinAutoPurge autoPurgeFrame = new RecycleBinAutoPurge();
            Window purgeDialog = new Window
            {
                Width = 530,
                Height = 585,
                MinHeight = 565,
                MinWidth = 530,
                Title = Central.RecycleBin_AutomaticPurge_Title,
                Icon = DocumentHelper.GetApplicationIcon() as ImageSource,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                Content = autoPurgeFrame
            };
            // ShowDialog is modal, so this method returns only after the user closes the dialog.
            purgeDialog.ShowDialog();
        }

        #region public method
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public UserSearchDetails GetUserSearchDetails()
        {
            // Reads the saved recycle-bin grid settings from the client cache; no service call is
            // made here.
            return CacheManager.GetUserSearchDetailsForFileList(GridLayoutPages.RecycleBin);           
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void UpdateGridLayout(SearchGridLayout searchGridLayout)
        {
            try
            {
                using (var searchServiceClient = new MELRILIX.Pfx.Document.Services.SearchService.SearchServiceClient("SearchServiceEndpoint"))
                {
                    // Saves the given layout through the search service; failures are reported,
                    // not thrown.
                    searchServiceClient.UpdateSearchGridLayout(searchGridLayout);
                }
            }
            catch (Exception ex)
            {
                PfxExceptionService.HandleUIException(ex);
                DocumentExceptionHandler.HandleUIException(ex, Central.FileDeletionLog_Msg_UpdateLayoutFailed,
                                                           1097);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void DeleteGridLayout(long searchGridLayoutIntID)
        {
            try
            {
                using (var searchServiceClient = new MELRILIX.Pfx.Document.Services.SearchService.SearchServiceClient("SearchServiceEndpoint"))
                {
                    // Removes the saved layout with this ID through the search service.
                    searchServiceClient.DeleteSearchGridLayout(searchGridLayoutIntID);
                }
            }
            catch (Exception ex)
            {
                PfxExceptionService.HandleUIException(ex);
                DocumentExceptionHandler.HandleUIException(ex, Central.FileDeletionLog_Msg_DeleteLayoutFailed,
                                                           1097);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public FirmConfiguration GetFirmConfiguration()
        {
            FirmConfiguration firmConfig = null;

            try
            {
                // Unlike the other clients, this one is built without naming an endpoint.
                using (var adminClient = new MELRILIX.Pfx.Document.Services.AdminService.AdminServiceClient())
                {
                    firmConfig = adminClient.GetFirmConfigurationByFirmIntID();
                }

            }
            catch (Exception ex)
            {
                // Only the document handler is called here, and the method then returns null.
                DocumentExceptionHandler.HandleUIException(ex, Melrilix.Document.Ui.Resources.Common.EX_GetFirmConfigFailed,
                                                        1108);
            }

            return firmConfig;
        }
        #endregion

        #region public method for Cloud Document

        /// <summary>
        /// GetCloudPurgeFilesCountByFirmIntId
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public int GetCloudPurgeFilesCountByFirmIntId()
        {
            try
            {
                using (var documentServiceClient = new MELRILIX.Pfx.Document.Services.FileService.DocumentServiceClient("DocumentServiceEndpoint"))
                {
                    // The count comes straight from the service; the client is disposed as the
                    // return leaves the using block.
                    return documentServiceClient.GetCloudPurgeFilesCountByFirmIntID();
                }

            }
            catch (Exception ex)
            {
                PfxExceptionService.HandleUIException(ex);
                DocumentExceptionHandler.HandleUIException(ex, Central.FileDeletionLog_Msg_GetAllFailed,
                                                           1055);
            }
            // Reached only after a handled failure, so callers cannot tell a failure apart from an
            // empty purge count.
            return 0;
        }

        #endregion
        /// <summary>
        /// Holds the last fetched recycle bin list; it starts empty so the bulk methods can read
        /// Count before any fetch without a null check.
        /// </summary>
        private RecycleBinList recycleBinList = new RecycleBinList();
    }
}
