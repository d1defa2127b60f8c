// Stand-in for the shell's document module as Document Central sees it (its implementation of MELRILIX.Document.UI.DocumentCentral.Interface.Services.IDocumentServices).
namespace MELRILIX.Document.UI.Shell.Services
{
    using System.Collections.Generic;
    using System.Diagnostics;
    using MELRILIX.Document.UI.DocumentCentral.Interface.Entities;
    using MELRILIX.Document.UI.DocumentCentral.Interface.Services;
    using MELRILIX.Document.UI.DocumentCentral.Interface.Views;
    using MELRILIX.Document.UI.Shell.Views;
    using MELRILIX.Pfx.Document.Services.SearchService;
    using Microsoft.Practices.CompositeUI;
    using Microsoft.Practices.CompositeUI.Windows;
    using FileService = MELRILIX.Pfx.Document.Services.FileService;

    /// <summary>
    /// The file lists are plain lists (<see cref="FileListPart"/>). The host has no upload, search or task dialogs of
    /// the document module: a request for one is traced, and nothing opens.
    /// </summary>
    public class DocumentServices : IDocumentServices
    {
        public void AddDocument(WorkItem workItem, DefaultMetadata defaultMetadata)
        {
            Trace.TraceInformation("Shell: add files to entity {0} ({1}), folder {2}.", defaultMetadata.EntityIntID, defaultMetadata.EntityType, defaultMetadata.FolderGUID);
        }

        public void AddDocumentFromShareSafe(WorkItem workItem, DefaultMetadata defaultMetadata, List<FileService.Metadata> shareSafeFiles)
        {
            Trace.TraceInformation("Shell: add {0} Share Safe files to entity {1}.", shareSafeFiles == null ? 0 : shareSafeFiles.Count, defaultMetadata.EntityIntID);
        }

        public void AdvancedSearch(WorkItem workItem, AdvancedSearchCriteriaList searchCriteriaList, LayoutInfoList layoutDetails)
        {
            Trace.TraceInformation("Shell: advanced search.");
        }

        public void SavedQSearch(WorkItem workItem, SavedSearch savedSearch)
        {
            Trace.TraceInformation("Shell: saved quick search.");
        }

        public void Search(WorkItem workItem, SavedSearch savedSearch)
        {
            Trace.TraceInformation("Shell: quick search.");
        }

        public object GetFileListGridSmartPart(WorkItem workItem)
        {
            return new FileListPart();
        }

        public object GetRecentAccessFilesSmartPart(WorkItem workItem)
        {
            return new FileListPart();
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

        public object GetEntityFileLookupSmartPart(WorkItem workItem, string smartPartName)
        {
            return workItem.SmartParts.AddNew<EntityFileListPart>(smartPartName);
        }
    }
}
