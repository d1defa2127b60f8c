using System.Collections.Generic;
using MELRILIX.Document.UI.DocumentCentral.Interface.Entities;
using MELRILIX.Document.UI.DocumentCentral.Interface.Views;
using MELRILIX.Pfx.Document.Services.SearchService;
using Microsoft.Practices.CompositeUI;
using FileService = MELRILIX.Pfx.Document.Services.FileService;

namespace MELRILIX.Document.UI.DocumentCentral.Interface.Services
{
    /// <summary>
    /// The document lists, searches and uploads of the shell's document module, which implements and registers
    /// this service. The smart parts it returns are views to show in a workspace of the given work item.
    /// </summary>
    public interface IDocumentServices
    {
        /// <summary>
        /// Starts adding files, prefilled with the default metadata.
        /// </summary>
        void AddDocument(WorkItem workItem, DefaultMetadata defaultMetadata);
        /// <summary>
        /// Starts adding the given ShareSafe files, prefilled with the default metadata.
        /// </summary>
        void AddDocumentFromShareSafe(WorkItem workItem, DefaultMetadata defaultMetadata, List<FileService.Metadata> shareSafeFiles);
        /// <summary>
        /// Opens the advanced search; with null criteria and layout it opens empty.
        /// </summary>
        void AdvancedSearch(WorkItem workItem, AdvancedSearchCriteriaList searchCriteriaList, LayoutInfoList layoutDetails);
        /// <summary>
        /// Runs a saved quick search.
        /// </summary>
        void SavedQSearch(WorkItem workItem, SavedSearch savedSearch);
        /// <summary>
        /// Runs a quick search.
        /// </summary>
        void Search(WorkItem workItem, SavedSearch savedSearch);
        object GetFileListGridSmartPart(WorkItem workItem);
        object GetRecentAccessFilesSmartPart(WorkItem workItem);
        /// <summary>
        /// The tab of the offline files to synchronise.
        /// </summary>
        object GetSyncFileListSmartPart(WorkItem workItem, DocumentSearchResultList offlineSyncSearchResultList);
        /// <summary>
        /// Adds the task assignment tab.
        /// </summary>
        void GetTaskAssignmentTabFromCentral(WorkItem workItem);
        /// <summary>
        /// The file list of the file group view.
        /// </summary>
        IFileListGrid GetFileGroupFileList(WorkItem workItem);
        /// <summary>
        /// The file list of the entity file lookup, registered under the given smart part name; it is an
        /// <see cref="IFileListGrid"/>.
        /// </summary>
        object GetEntityFileLookupSmartPart(WorkItem workItem, string smartPartName);
    }
}
