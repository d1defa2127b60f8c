// Stand-in for the shell's document module's file operations (its implementation of MELRILIX.Document.UI.DocumentCentral.Interface.Services.IDocumentCentralServices).
namespace MELRILIX.Document.UI.Shell.Services
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Windows.Controls;
    using MELRILIX.Document.UI.Common.UIClasses;
    using MELRILIX.Document.UI.DocumentCentral.Interface.Callback;
    using MELRILIX.Document.UI.DocumentCentral.Interface.Entities;
    using MELRILIX.Document.UI.DocumentCentral.Interface.Services;
    using MELRILIX.Document.UI.Shell.Views;
    using MELRILIX.Pfx.Document.Services.FileService;
    using MELRILIX.Pfx.Document.Services.SearchService;
    using MELRILIX.Pfx.Services.InMemory;
    using Microsoft.Practices.CompositeUI;
    using Microsoft.Practices.CompositeUI.EventBroker;
    using Microsoft.Practices.CompositeUI.Utility;
    using LayoutInfo = MELRILIX.Pfx.Document.Services.SearchService.LayoutInfo;
    using User = MELRILIX.Pfx.Document.Services.AdminService.User;

    /// <summary>
    /// The host has none of the document module's file dialogs: a request for a dialog is traced and nothing opens, a
    /// column chooser is cancelled, a name clash is resolved as "keep both". The context menus, deletion, direct edit
    /// and offline synchronisation work on the store; the menus are disposable. Direct edit marks a file the store does
    /// not hold as not available, as the document module does.
    /// </summary>
    public class DocumentCentralServices : IDocumentCentralServices
    {
        /// <summary>
        /// Check in and undo mark each selected file checked in (<see cref="CheckIn"/>); delete sends it to the recycle
        /// bin (<see cref="DeleteFiles"/>). Each then tells the callback.
        /// </summary>
        public ContextMenu CreateFileContextMenu(IFileContextMenuCallback<MetadataList, StateInfo> callback, WorkItem workItem)
        {
            ContextMenu menu = new FileMenu();
            foreach (ContextMenuOperations operation in new[] { ContextMenuOperations.CheckIn, ContextMenuOperations.Undo, ContextMenuOperations.Delete })
            {
                AddItem(menu, operation, () =>
                {
                    StateInfo state = new StateInfo { CurrentUser = DocumentHelper.GetUser(), WorkItem = workItem, Documents = callback.GetSelectedDocuments(), MenuOperation = operation };
                    if (operation == ContextMenuOperations.Delete)
                        DeleteFiles(state);
                    else
                        CheckIn(state.Documents);
                    callback.OperationCompleted(state);
                });
            }

            return menu;
        }

        /// <summary>
        /// Delete removes the selected file group from the store; recalculate changes nothing there (a group's files are
        /// stored as they are). Each then tells the callback, which lists the groups and files again.
        /// </summary>
        public ContextMenu CreateFileGroupContextMenu(IFileContextMenuCallback<FileGroupWithDetail, StateInfo> callback, WorkItem workItem)
        {
            ContextMenu menu = new FileMenu();
            foreach (ContextMenuOperations operation in new[] { ContextMenuOperations.FileGroupDelete, ContextMenuOperations.FileGroupRecalculate })
            {
                AddItem(menu, operation, () =>
                {
                    FileGroupWithDetail selected = callback.GetSelectedDocuments();
                    if (operation == ContextMenuOperations.FileGroupDelete)
                    {
                        using (DocumentServiceClient client = new DocumentServiceClient("DocumentServiceEndpoint"))
                        {
                            client.DeleteFileGroup(selected.FileGroup.FileGroupIntID, selected.FileGroup.Timestamp);
                        }
                    }

                    callback.OperationCompleted(new StateInfo { CurrentUser = DocumentHelper.GetUser(), WorkItem = workItem, Documents = selected.Documents, MenuOperation = operation });
                });
            }

            return menu;
        }

        /// <summary>
        /// Each stored file is checked out to the signed-in user and opened (<see cref="Edit"/>); the state then holds
        /// its checked-out record, and the other modules are told on ModuleContextMenuOperationCompleted.
        /// </summary>
        public void DirectEdit(IFileContextMenuCallback<MetadataList, StateInfo> callback, StateInfo stateInfo)
        {
            bool checkedOut = false;
            for (int index = 0; index < stateInfo.Documents.Count; index++)
            {
                Metadata document = stateInfo.Documents[index];
                if (!ServiceStore.Files.Any(f => f.FileGUID == document.FileGUID))
                    document.Mode = EntityMode.NotAvailableDummy;
                else
                {
                    stateInfo.Documents[index] = Edit(document.FileGUID);
                    checkedOut = true;
                }
            }

            if (checkedOut)
                stateInfo.WorkItem.EventTopics["ModuleContextMenuOperationCompleted"].Fire(this, new DataEventArgs<StateInfo>(stateInfo), stateInfo.WorkItem, PublicationScope.Global);

            if (callback != null)
                callback.OperationCompleted(stateInfo);
        }

        /// <summary>
        /// Checks the stored file out to the signed-in user (its CheckOut entry on the user's recent list lists it among
        /// the checked-out files), counts it among the files being edited directly, and opens a copy of its stored
        /// content from a folder of its own under the temporary folder with the program registered for its type.
        /// Returns a copy of the checked-out record, in Update mode.
        /// </summary>
        private static Metadata Edit(Guid fileGuid)
        {
            User user = DocumentHelper.GetUser();
            Metadata checkedOut = null;
            string name = null;
            byte[] content = null;
            ServiceStore.Change(() =>
            {
                Metadata file = ServiceStore.Files.First(f => f.FileGUID == fileGuid);
                file.FileStatus = (char)FileStatus.CheckedOut;
                file.CheckOutUser = user.UserIntID;
                file.CheckOutUserName = user.UserID;
                ServiceStore.RecentFilesOfSignedInUser.RemoveAll(r => r.ResultType == ResultType.CheckOut && r.FileGuid == fileGuid);
                ServiceStore.RecentFilesOfSignedInUser.Insert(0, file.ToDocumentEntity());
                ServiceStore.FileContents.TryGetValue(fileGuid, out content);
                name = file.Name ?? file.FileName;
                checkedOut = ServiceStore.Copy(file);
            });
            checkedOut.Mode = EntityMode.Update;
            CommonHelper.DirectEditingFiles.Add(fileGuid);

            string editFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            string editFilePath = Path.Combine(editFolder, Path.GetFileName(name));
            Directory.CreateDirectory(editFolder);
            File.WriteAllBytes(editFilePath, content ?? new byte[0]);
            Process.Start(new ProcessStartInfo(editFilePath) { UseShellExecute = true });
            return checkedOut;
        }

        /// <summary>
        /// Marks each stored file checked in (no checkout user), takes it off the signed-in user's checked-out list and
        /// out of the files being edited directly.
        /// </summary>
        private static void CheckIn(MetadataList documents)
        {
            ServiceStore.Change(() =>
            {
                foreach (Metadata document in documents)
                {
                    Metadata file = ServiceStore.Files.FirstOrDefault(f => f.FileGUID == document.FileGUID);
                    if (file != null)
                    {
                        file.FileStatus = 'I';
                        file.CheckOutUser = null;
                        file.CheckOutUserName = null;
                    }

                    ServiceStore.RecentFilesOfSignedInUser.RemoveAll(r => r.ResultType == ResultType.CheckOut && r.FileGuid == document.FileGUID);
                }
            });
            documents.ForEach(d => CommonHelper.DirectEditingFiles.Remove(d.FileGUID));
        }

        /// <summary>
        /// A user deletion: each file leaves the firm's files, the search service's documents and the user's recent list
        /// for the recycle bin, and is marked deleted; it is no longer among the files being edited directly.
        /// </summary>
        public void DeleteFiles(StateInfo stateInfo)
        {
            string deletedBy = stateInfo.CurrentUser == null ? null : stateInfo.CurrentUser.UserID;
            ServiceStore.Change(() =>
            {
                foreach (Metadata document in stateInfo.Documents)
                {
                    Metadata file = ServiceStore.Files.FirstOrDefault(f => f.FileGUID == document.FileGUID) ?? document;
                    string name = file.Name ?? file.FileName;
                    ServiceStore.Files.Remove(file);
                    ServiceStore.SearchDocuments.RemoveAll(d => d.FileGuid == file.FileGUID);
                    ServiceStore.RecentFilesOfSignedInUser.RemoveAll(r => r.FileGuid == file.FileGUID);
                    ServiceStore.RecycleBinFiles.Add(new RecycleBin
                    {
                        RecycleBinIntID = ServiceStore.RecycleBinFiles.Select(r => r.RecycleBinIntID).DefaultIfEmpty(0).Max() + 1,
                        FileGUID = file.FileGUID,
                        FileIntID = file.FileIntID,
                        Name = name,
                        Type = Path.GetExtension(name),
                        Size = file.FileSize,
                        FirmIntID = file.FirmIntID,
                        EntityType = file.EntityType.ToString(),
                        EntityIntID = file.EntityIntID,
                        EntityName = file.EntityName,
                        EntityGuid = file.EntityGuid,
                        OfficeGuid = file.OfficeGuid,
                        BusinessUnitGuid = file.BusinessUnitGuid,
                        FolderGUID = file.FolderGUID.GetValueOrDefault(),
                        YearFolderIntID = file.FolderYearIntID.GetValueOrDefault(),
                        OriginalLocation = file.VirtualFolder,
                        ClassName = file.ClassName,
                        SubclassName = file.SubclassName,
                        FileTypeName = file.FileTypeName,
                        DeleteMode = DeleteMode.UserDelete,
                        UserID = deletedBy,
                        DateDeleted = DateTime.UtcNow,
                        DateModified = file.LastUpdatedDtTm,
                        DateCreated = file.CreatedDtTm,
                    });
                    document.Mode = EntityMode.Deleted;
                }
            });
            stateInfo.Documents.ForEach(d => CommonHelper.DirectEditingFiles.Remove(d.FileGUID));
        }

        /// <summary>Lists the File List's documents again.</summary>
        public void RefreshGrid(StateInfo stateInfo)
        {
            FileListGridPart.Find(stateInfo.WorkItem)?.Refresh();
        }

        public void ShowProperties(StateInfo stateInfo)
        {
            Trace.TraceInformation("Shell: properties of {0} files.", stateInfo.Documents == null ? 0 : stateInfo.Documents.Count);
        }

        public void ShowHistory(Guid fileGuid, string fileName)
        {
            Trace.TraceInformation("Shell: history of {0}.", fileName);
        }

        public void CopyMoveFiles(StateInfo stateInfo, DefaultMetadata defaultMetadata, bool isFromLeftNavigationBar)
        {
            Trace.TraceInformation("Shell: copy or move files to entity {0}.", defaultMetadata.EntityIntID);
        }

        public void OpenPreviewPane(string fileName, Guid fileGuid)
        {
            Trace.TraceInformation("Shell: preview {0}.", fileName);
        }

        public void ShowOpenDiscussion(WorkItem workItem, long threadID, bool isClosed, Guid fileGuid, bool isSticky)
        {
            Trace.TraceInformation("Shell: discussion {0}.", threadID);
        }

        /// <summary>Synchronises the signed-in user's offline files: they leave the list of files waiting for it.</summary>
        public void SyncOfflineFiles(WorkItem workItem, OfflineSyncAccessType accessType)
        {
            DocumentSearchResultList offlineFiles;
            using (SearchServiceClient client = new SearchServiceClient("SearchServiceEndpoint"))
            {
                offlineFiles = client.GetOfflineSyncDocumentSearchResultList(false);
            }

            ServiceStore.Change(() => ServiceStore.OfflineSyncDocumentsOfSignedInUser.RemoveAll(d => offlineFiles.Any(o => o.FileGuid == d.FileGuid)));
            Trace.TraceInformation("Shell: {0} offline files synchronised ({1}).", offlineFiles.Count, accessType);
        }

        /// <summary>
        /// Answers as a user choosing "keep both": each document keeps both files, under the first name free in its folder
        /// ("Minutes (2).docx", "Minutes (3).docx", ...), among the live files and the other documents.
        /// </summary>
        public void ShowResolveDuplicateFileNameScreen(MetadataList documents, SourceType sourceType, bool isFromAddDocument)
        {
            foreach (Metadata document in documents)
            {
                string name = document.Name;
                for (int number = 2; ServiceStore.Read(() => ServiceStore.FileNamed(document.FolderGUID, name, document.FileGUID) != null)
                    || documents.Any(o => o != document && o.FolderGUID == document.FolderGUID && string.Equals(o.Name, name, StringComparison.OrdinalIgnoreCase)); number++)
                {
                    name = string.Format(CultureInfo.InvariantCulture, "{0} ({1}){2}", Path.GetFileNameWithoutExtension(document.Name), number, Path.GetExtension(document.Name));
                }

                document.DuplicateFileOption = DuplicateFileOption.KEEP_BOTH;
                document.Name = name;
            }
        }

        private static void AddItem(ContextMenu menu, ContextMenuOperations operation, Action click)
        {
            MenuItem item = new MenuItem { Header = operation.ToString() };
            item.Click += (sender, e) => click();
            menu.Items.Add(item);
        }

        public BindingList<LayoutInfo> OpenWinChooseColumns(List<LayoutInfo> columns, string gridName, List<LayoutInfo> customColumns, bool isCloudAndLocalManagedBothConfigured)
        {
            return null;
        }

        /// <summary>
        /// The menu of a file or file group grid: disposing it (as a view does when its tab closes) closes it and lets go
        /// of its items, and with them of the callback.
        /// </summary>
        private sealed class FileMenu : ContextMenu, IDisposable
        {
            public void Dispose()
            {
                IsOpen = false;
                Items.Clear();
            }
        }
    }
}
