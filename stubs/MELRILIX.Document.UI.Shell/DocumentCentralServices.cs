// Stand-in for the shell's document module's file operations (its implementation of MELRILIX.Document.UI.DocumentCentral.Interface.Services.IDocumentCentralServices).
namespace MELRILIX.Document.UI.Shell.Services
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Linq;
    using System.Windows.Controls;
    using MELRILIX.Document.UI.DocumentCentral.Interface.Callback;
    using MELRILIX.Document.UI.DocumentCentral.Interface.Entities;
    using MELRILIX.Document.UI.DocumentCentral.Interface.Services;
    using MELRILIX.Pfx.Document.Services.FileService;
    using MELRILIX.Pfx.Services.InMemory;
    using Microsoft.Practices.CompositeUI;
    using LayoutInfo = MELRILIX.Pfx.Document.Services.SearchService.LayoutInfo;

    /// <summary>
    /// The host has none of the document module's file dialogs or menus: its context menus are empty, a request for a
    /// dialog is traced and nothing opens, a column chooser is cancelled. Direct edit marks a file the store does not
    /// hold as not available, as the document module does.
    /// </summary>
    public class DocumentCentralServices : IDocumentCentralServices
    {
        public ContextMenu CreateFileContextMenu(IFileContextMenuCallback<MetadataList, StateInfo> callback, WorkItem workItem)
        {
            return new ContextMenu();
        }

        public ContextMenu CreateFileGroupContextMenu(IFileContextMenuCallback<FileGroupWithDetail, StateInfo> callback, WorkItem workItem)
        {
            return new ContextMenu();
        }

        public void DirectEdit(IFileContextMenuCallback<MetadataList, StateInfo> callback, StateInfo stateInfo)
        {
            foreach (Metadata document in stateInfo.Documents)
            {
                if (!ServiceStore.Files.Any(f => f.FileGUID == document.FileGUID))
                    document.Mode = EntityMode.NotAvailableDummy;
                else
                    Trace.TraceInformation("Shell: edit file {0}.", document.FileGUID);
            }

            if (callback != null)
                callback.OperationCompleted(stateInfo);
        }

        public void DeleteFiles(StateInfo stateInfo)
        {
            Trace.TraceInformation("Shell: delete {0} files.", stateInfo.Documents == null ? 0 : stateInfo.Documents.Count);
        }

        public void RefreshGrid(StateInfo stateInfo)
        {
            Trace.TraceInformation("Shell: refresh the file lists after {0}.", stateInfo.MenuOperation);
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

        public void SyncOfflineFiles(WorkItem workItem, OfflineSyncAccessType accessType)
        {
            Trace.TraceInformation("Shell: no offline files to synchronise ({0}).", accessType);
        }

        /// <summary>Without the dialog, no document's duplicate-name option is changed.</summary>
        public void ShowResolveDuplicateFileNameScreen(MetadataList documents, SourceType sourceType, bool isFromAddDocument)
        {
            Trace.TraceInformation("Shell: resolve {0} duplicate file names.", documents == null ? 0 : documents.Count);
        }

        public BindingList<LayoutInfo> OpenWinChooseColumns(List<LayoutInfo> columns, string gridName, List<LayoutInfo> customColumns, bool isCloudAndLocalManagedBothConfigured)
        {
            return null;
        }
    }
}
