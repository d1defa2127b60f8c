// Stand-in for the document module's File List tab (the smart part IDocumentServices.GetFileListGridSmartPart hands the module): it lists what the module selects.
namespace MELRILIX.Document.UI.Shell.Views
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using MELRILIX.Document.UI.Common.UIEntities;
    using MELRILIX.Document.UI.DocumentCentral.Interface.Entities;
    using MELRILIX.Pfx.Document.Services.SearchService;
    using MELRILIX.Pfx.Services.InMemory;
    using Microsoft.Practices.CompositeUI;
    using Microsoft.Practices.CompositeUI.EventBroker;
    using Microsoft.Practices.CompositeUI.Utility;
    using EntityFolderDetail = MELRILIX.Pfx.Document.Services.ClientService.EntityFolderDetail;

    /// <summary>
    /// Lists the stored documents of what it was last asked to show: the entities or folders the left navigation bar
    /// selects, the entity whose files are viewed, or what a quick search finds. <see cref="Refresh"/> lists them again,
    /// as do files restored from the recycle bin. ActivateFileList and a quick search bring its tab forward.
    /// </summary>
    public class FileListGridPart : FileListPart
    {
        /// <summary>The name the File List has among the smart parts of the module's WorkItem.</summary>
        public const string SmartPartName = "DocumentFileListGrid";

        private readonly List<EntityChangedDetail> _shown = new List<EntityChangedDetail>();
        private Func<DocumentSearchResultList> _documents = () => new DocumentSearchResultList();

        /// <summary>The WorkItem the File List is made in; its DocumentContentWorkspace shows the File List's tab.</summary>
        [ServiceDependency]
        public WorkItem WorkItem { get; set; }

        /// <summary>The File List of the WorkItem or of the nearest WorkItem above it that has one; null when none has.</summary>
        public static FileListGridPart Find(WorkItem workItem)
        {
            for (; workItem != null; workItem = workItem.Parent)
            {
                FileListGridPart fileList = workItem.SmartParts.Get<FileListGridPart>(SmartPartName);
                if (fileList != null)
                    return fileList;
            }

            return null;
        }

        public void Refresh()
        {
            RefreshDocuments(0, _documents());
        }

        /// <summary>The stored documents whose name holds the search's text, of the entity type and entity it names.</summary>
        public void ShowSearch(SavedSearch search)
        {
            _shown.Clear();
            Show(() => Copies(ServiceStore.SearchDocuments.Where(d =>
                (d.FileName ?? string.Empty).IndexOf(search.SearchText ?? string.Empty, StringComparison.CurrentCultureIgnoreCase) >= 0
                && (EntityTypeCodes.ToCode(search.EntityType) == default(char) || EntityTypeCodes.ToCode(d.EntityType) == EntityTypeCodes.ToCode(search.EntityType))
                && (search.EntityIntID == 0 || d.EntityIntID == search.EntityIntID))));
            BringForward();
        }

        /// <summary>
        /// Shows the entity or folder in place of the others, unless it is shown already (the left navigation bar's
        /// MutipleEntityChanged of the same click has just added it): then what is shown stays.
        /// </summary>
        [EventSubscription("EntityChanged", ThreadOption.UserInterface)]
        public void OnEntityChanged(object sender, DataEventArgs<EntityChangedDetail> e)
        {
            if (_shown.Any(s => EntityTypeCodes.ToCode(s.EntityType) == EntityTypeCodes.ToCode(e.Data.EntityType) && s.EntityIntID == e.Data.EntityIntID
                && s.FolderGUID.GetValueOrDefault() == e.Data.FolderGUID.GetValueOrDefault() && s.FileGuid == e.Data.FileGuid))
                return;

            _shown.Clear();
            _shown.Add(e.Data);
            Show(DocumentsOfShown);
        }

        /// <summary>
        /// RemoveExistingDockLayoutPane and Delete take their folder away: the left bar names a removed folder by its own
        /// guid and an added one by its template's (a custom folder by its own), so the stored folder of the removed guid
        /// names the one entry to take, by that guid and its entity; a folder the store does not hold takes the entries of
        /// its guid or of its kind and name. AddNewDockLayoutPane adds its entity or folder, any other action (a new tab, a
        /// favourite, a move) shows its entity or folder in place of the others.
        /// </summary>
        [EventSubscription("MutipleEntityChanged", ThreadOption.UserInterface)]
        public void OnMultipleEntityChanged(object sender, DataEventArgs<MultipleEntityChangedDetail> e)
        {
            foreach (EntityChangedAction action in e.Data.Actions)
            {
                if (action.Action == EntityChangeAction.RemoveExistingDockLayoutPane || action.Action == EntityChangeAction.Delete)
                {
                    EntityChangedDetail removed = action.EntityChangedDetail;
                    var stored = ServiceStore.Read(() => ServiceStore.EntityFolders.SelectMany(f => (f.EntityFolderDetails ?? new List<EntityFolderDetail>())
                        .Where(d => d.FolderGuid == removed.FolderGUID)
                        .Select(d => new { FolderGUID = d.IsCustomFolder ? d.CustomFolderGUID : d.FolderTemplateDetailGUID, EntityType = f.EntityType.ToString(), f.EntityIntID }))
                        .FirstOrDefault());
                    if (stored != null)
                        _shown.RemoveAll(s => s.FolderGUID == stored.FolderGUID && EntityTypeCodes.ToCode(s.EntityType) == EntityTypeCodes.ToCode(stored.EntityType) && s.EntityIntID == stored.EntityIntID);
                    else
                        _shown.RemoveAll(s => s.FolderGUID == removed.FolderGUID
                            || (EntityTypeCodes.ToCode(s.EntityType) == EntityTypeCodes.ToCode(removed.EntityType) && s.DocumentOrFolderName == removed.DocumentOrFolderName));
                    continue;
                }

                if (action.Action != EntityChangeAction.AddNewDockLayoutPane)
                    _shown.Clear();
                _shown.Add(action.EntityChangedDetail);
            }

            Show(DocumentsOfShown);
        }

        [EventSubscription("EntityViewAllFilesClicked", ThreadOption.UserInterface)]
        public void OnEntityViewAllFilesClicked(object sender, DataEventArgs<EntityViewAllFilesDetail> e)
        {
            EntityViewAllFilesDetail entity = e.Data;
            _shown.Clear();
            Show(() =>
            {
                using (SearchServiceClient client = new SearchServiceClient("SearchServiceEndpoint"))
                {
                    return client.GetAllDocumentSearchResultListByEntity(entity.EntityType, entity.EntityIntID, false);
                }
            });
        }

        [EventSubscription("ActivateFileList", ThreadOption.UserInterface)]
        public void OnActivateFileList(object sender, EventArgs e)
        {
            BringForward();
        }

        [EventSubscription("DocumentsRestored", ThreadOption.UserInterface)]
        public void OnDocumentsRestored(object sender, EventArgs e)
        {
            Refresh();
        }

        /// <summary>Brings the File List's tab forward in the module's content workspace.</summary>
        private void BringForward()
        {
            WorkItem.Workspaces["DocumentContentWorkspace"].Activate(this);
        }

        private void Show(Func<DocumentSearchResultList> documents)
        {
            _documents = documents;
            Refresh();
        }

        /// <summary>The stored documents of each entity shown: in its folder when it names one, the one file when it names one.</summary>
        private DocumentSearchResultList DocumentsOfShown()
        {
            return Copies(ServiceStore.SearchDocuments.Where(d => _shown.Any(s =>
                EntityTypeCodes.ToCode(d.EntityType) == EntityTypeCodes.ToCode(s.EntityType) && d.EntityIntID == s.EntityIntID
                && (s.FileGuid == Guid.Empty || d.FileGuid == s.FileGuid)
                && (s.FolderGUID.GetValueOrDefault() == Guid.Empty || ServiceStore.Files.Any(f => f.FileGUID == d.FileGuid && f.FolderGUID == s.FolderGUID)))));
        }

        private static DocumentSearchResultList Copies(IEnumerable<DocumentSearchResult> documents)
        {
            return ServiceStore.Read(() => ServiceStore.CopyAll<DocumentSearchResult, DocumentSearchResultList>(documents));
        }
    }
}
