// Stand-in for the shell's document module as Document Central sees it (its implementation of MELRILIX.Document.UI.DocumentCentral.Interface.Services.IDocumentServices).
namespace MELRILIX.Document.UI.Shell.Services
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using MELRILIX.Document.UI.Common.UIClasses;
    using MELRILIX.Document.UI.DocumentCentral.Interface.Entities;
    using MELRILIX.Document.UI.DocumentCentral.Interface.Services;
    using MELRILIX.Document.UI.DocumentCentral.Interface.Views;
    using MELRILIX.Document.UI.Shell.Views;
    using MELRILIX.Pfx.Document.Services.SearchService;
    using MELRILIX.Pfx.Services.InMemory;
    using Microsoft.Practices.CompositeUI;
    using Microsoft.Practices.CompositeUI.EventBroker;
    using Microsoft.Practices.CompositeUI.Utility;
    using Microsoft.Practices.CompositeUI.Windows;
    using AdminEntityType = MELRILIX.Pfx.Document.Services.AdminService.EntityType;
    using FileService = MELRILIX.Pfx.Document.Services.FileService;

    /// <summary>
    /// The file lists are plain lists (<see cref="FileListPart"/>); the File List tab (<see cref="FileListGridPart"/>)
    /// also shows what a quick search finds. Share Safe files are filed in the store as an upload files them. The host
    /// has no upload, advanced search or task dialogs of the document module: a request for one is traced, and nothing opens.
    /// </summary>
    public class DocumentServices : IDocumentServices
    {
        public void AddDocument(WorkItem workItem, DefaultMetadata defaultMetadata)
        {
            Trace.TraceInformation("Shell: add files to entity {0} ({1}), folder {2}.", defaultMetadata.EntityIntID, defaultMetadata.EntityType, defaultMetadata.FolderGUID);
        }

        /// <summary>
        /// Files each Share Safe file (checked in) under the entity and folder of the default metadata, findable by the
        /// search service, and announces it on DocumentAdded.
        /// </summary>
        public void AddDocumentFromShareSafe(WorkItem workItem, DefaultMetadata defaultMetadata, List<FileService.Metadata> shareSafeFiles)
        {
            char entityType = defaultMetadata.EntityType is AdminEntityType admin ? admin.ToChar()
                : defaultMetadata.EntityType is EntityType search ? search.ToChar() : default(char);
            foreach (FileService.Metadata shareSafeFile in shareSafeFiles ?? new List<FileService.Metadata>())
            {
                FileService.Metadata file = ServiceStore.Copy(shareSafeFile);
                file.FirmIntID = defaultMetadata.FirmIntID;
                file.EntityType = entityType;
                file.EntityIntID = defaultMetadata.EntityIntID;
                file.FolderGUID = defaultMetadata.FolderGUID;
                file.FileStatus = 'I';
                ServiceStore.Change(() =>
                {
                    ServiceStore.Files.Add(file);
                    ServiceStore.SearchDocuments.Add(new DocumentSearchResult { FileGuid = file.FileGUID, FileName = file.FileName, EntityType = entityType.ToString(), EntityIntID = file.EntityIntID, Size = file.FileSize });
                });
                workItem.EventTopics["DocumentAdded"].Fire(this, new DataEventArgs<FileService.Metadata>(ServiceStore.Copy(file)), workItem, PublicationScope.Global);
            }
        }

        public void AdvancedSearch(WorkItem workItem, AdvancedSearchCriteriaList searchCriteriaList, LayoutInfoList layoutDetails)
        {
            Trace.TraceInformation("Shell: advanced search.");
        }

        public void SavedQSearch(WorkItem workItem, SavedSearch savedSearch)
        {
            FileListGridPart.Find(workItem)?.ShowSearch(savedSearch);
        }

        public void Search(WorkItem workItem, SavedSearch savedSearch)
        {
            FileListGridPart.Find(workItem)?.ShowSearch(savedSearch);
        }

        /// <summary>The WorkItem's File List, made the first time it is asked for.</summary>
        public object GetFileListGridSmartPart(WorkItem workItem)
        {
            return workItem.SmartParts.Get<FileListGridPart>(FileListGridPart.SmartPartName)
                ?? workItem.SmartParts.AddNew<FileListGridPart>(FileListGridPart.SmartPartName);
        }

        /// <summary>The signed-in user's recent files (the File entries of the recent list), in the list's order.</summary>
        public object GetRecentAccessFilesSmartPart(WorkItem workItem)
        {
            FileListPart recentFiles = workItem.SmartParts.AddNew<FileListPart>();
            List<Guid?> recent;
            using (FileService.DocumentServiceClient client = new FileService.DocumentServiceClient("DocumentServiceEndpoint"))
            {
                recent = client.GetRecentFiles(false).Where(r => r.ResultType == FileService.ResultType.File).Select(r => r.FileGuid).ToList();
            }

            recentFiles.RefreshDocuments(0, ServiceStore.Read(() => ServiceStore.CopyAll<DocumentSearchResult, DocumentSearchResultList>(
                recent.Select(fileGuid => ServiceStore.SearchDocuments.FirstOrDefault(d => d.FileGuid == fileGuid)).Where(d => d != null))));
            return recentFiles;
        }

        public object GetSyncFileListSmartPart(WorkItem workItem, DocumentSearchResultList offlineSyncSearchResultList)
        {
            FileListPart list = new FileListPart();
            list.RefreshDocuments(0, offlineSyncSearchResultList);
            return list;
        }

        /// <summary>Adds the (empty) task assignment list as the smart part "DocumentTaskAssignments" on a tab of the content workspace.</summary>
        public void GetTaskAssignmentTabFromCentral(WorkItem workItem)
        {
            FileListPart taskAssignments = workItem.SmartParts.AddNew<FileListPart>("DocumentTaskAssignments");
            using (TabSmartPartInfo info = new TabSmartPartInfo())
            {
                info.ActivateTab = false;
                info.Title = "Task Assignments";
                workItem.Workspaces["DocumentContentWorkspace"].Show(taskAssignments, info);
            }
        }

        public IFileListGrid GetFileGroupFileList(WorkItem workItem)
        {
            return new FileListPart();
        }

        /// <summary>The file list of the entity file lookup of that smart part name: it follows that lookup alone.</summary>
        public object GetEntityFileLookupSmartPart(WorkItem workItem, string smartPartName)
        {
            EntityFileListPart fileList = workItem.SmartParts.AddNew<EntityFileListPart>(smartPartName + ".FileList");
            fileList.LookupName = smartPartName;
            return fileList;
        }
    }
}
