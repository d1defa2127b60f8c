using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Controls;
using MELRILIX.Document.UI.DocumentCentral.Interface.Callback;
using MELRILIX.Document.UI.DocumentCentral.Interface.Entities;
using MELRILIX.Pfx.Document.Services.FileService;
using Microsoft.Practices.CompositeUI;
using LayoutInfo = MELRILIX.Pfx.Document.Services.SearchService.LayoutInfo;

namespace MELRILIX.Document.UI.DocumentCentral.Interface.Services
{
    /// <summary>
    /// The file operations that Document Central asks of the shell's document module, which implements and
    /// registers this service. Operations on files take a <see cref="StateInfo"/>; those started from a view take
    /// the view as callback, which gives the selected files and learns when the operation has completed.
    /// </summary>
    public interface IDocumentCentralServices
    {
        /// <summary>
        /// The file context menu of a list view.
        /// </summary>
        ContextMenu CreateFileContextMenu(IFileContextMenuCallback<MetadataList, StateInfo> callback, WorkItem workItem);
        /// <summary>
        /// The context menu of the file group list.
        /// </summary>
        ContextMenu CreateFileGroupContextMenu(IFileContextMenuCallback<FileGroupWithDetail, StateInfo> callback, WorkItem workItem);
        /// <summary>
        /// Opens the files of the state for editing in place; the callback may be null.
        /// </summary>
        void DirectEdit(IFileContextMenuCallback<MetadataList, StateInfo> callback, StateInfo stateInfo);
        void DeleteFiles(StateInfo stateInfo);
        /// <summary>
        /// Refreshes the file lists after the operation of the state.
        /// </summary>
        void RefreshGrid(StateInfo stateInfo);
        void ShowProperties(StateInfo stateInfo);
        void ShowHistory(Guid fileGuid, string fileName);
        /// <summary>
        /// Copies or moves the files of the state to the entity and folder of the default metadata.
        /// </summary>
        void CopyMoveFiles(StateInfo stateInfo, DefaultMetadata defaultMetadata, bool isFromLeftNavigationBar);
        void OpenPreviewPane(string fileName, Guid fileGuid);
        void ShowOpenDiscussion(WorkItem workItem, long threadID, bool isClosed, Guid fileGuid, bool isSticky);
        void SyncOfflineFiles(WorkItem workItem, OfflineSyncAccessType accessType);
        /// <summary>
        /// Lets the user choose how to resolve the documents whose names are taken; the choice is written back
        /// to each document (DuplicateFileOption).
        /// </summary>
        void ShowResolveDuplicateFileNameScreen(MetadataList documents, SourceType sourceType, bool isFromAddDocument);
        /// <summary>
        /// Lets the user choose the columns of a grid; null when the user cancels.
        /// </summary>
        BindingList<LayoutInfo> OpenWinChooseColumns(List<LayoutInfo> columns, string gridName, List<LayoutInfo> customColumns, bool isCloudAndLocalManagedBothConfigured);
    }
}
