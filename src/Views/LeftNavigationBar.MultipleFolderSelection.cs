/*
 * Handles selection changes in the explorer tree when several folders can be selected at once, and
 * turns each change into a single SelectAction that is passed to the presenter. It first sorts
 * every selected item into flags: entity, portal storage, managed or extended storage root, or
 * folder inside a storage. It then maps the combination of flags to a Selection and a default
 * action. Next it compares the result with the Selection and GUID kept from the previous call,
 * which can narrow the action to adding or removing folders, or widen it to a full reload when
 * portal folders are involved. Because previousSelection and PreviousGuid carry state from one
 * call to the next, every change has to pass through this handler in order.
 */
#region " Imports "
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using MELRILIX.Pfx.Document.Services;
using MELRILIX.Pfx.Document.Services.ClientService;
using MELRILIX.Document.UI.Common;
using MELRILIX.Document.UI.Common.UIEntities;
using Melrilix.Document.Ui.Resources;
using MELRILIX.Document.UI.Common.UIClasses;
using Melrilix.ProSystemFx.Security.Sso;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.SmartParts;
using System.Diagnostics.CodeAnalysis;
using Telerik.Windows.Controls;
using MELRILIX.CommonUIFramework.Controls;
using SearchService = MELRILIX.Pfx.Document.Services.SearchService;
using MELRILIX.Document.UI.DocumentCentral.Interface.Entities;
#endregion

namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    /// <summary>
    /// Interaction logic for LeftNavigationBar.xaml
    /// Worker process dispay the folders in explorer pane
    /// </summary>
    [SmartPart]
    public sealed partial class LeftNavigationBar : System.Windows.Controls.UserControl, ILeftNavigationBar
    {
        /// <summary>
        /// Classification saved from the last change that was handled. It is compared with
        /// currentSelection to decide whether nothing needs reloading or whether adding or removing
        /// folders is enough. Setting it to None makes the next change be treated as a fresh
        /// selection.
        /// </summary>
        Selection previousSelection;
        /// <summary>
        /// Classification of the tree's selection for the change being handled now. It is reset to
        /// None at the start of every non-empty change and stays None if no flag combination below
        /// matches.
        /// </summary>
        Selection currentSelection;
        /// <summary>
        /// Action decided for the current change. NoChangeIsRequired stops the presenter call; any
        /// other value is passed to GetDetails and sent on through the presenter.
        /// </summary>
        SelectAction selectAction;

        /// <summary>
        /// Receives the MultipleEntityChangedDetail built at the end of the handler through
        /// InvokeEntityChangedEvent.
        /// </summary>
        private LeftNavigationBarPresenter _presenter;
        
        /// <summary>
        /// Decides how the file view must change after a multi-select change in the tree.
        /// favouriteEntityDisplayOrder is not examined here; it is only passed through to
        /// SetSelectedEntityItem.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void MultipleFolderSelectionHandling(object sender, SelectionChangedEventArgs e, SearchService.FavouriteEntityDisplayOrder favouriteEntityDisplayOrder)
        {
            // A change flagged for cancellation is skipped entirely and the flag is cleared, so
            // only this one event is ignored and the next change is handled normally.
            if (_isCancelSelectionChangedEvent)
            {
                _isCancelSelectionChangedEvent = false;
                // With the previous selection forgotten, the next change is compared against None.
                // It therefore cannot come out as NoChangeIsRequired or as adding or removing
                // folders, and gets a full get action instead.
                previousSelection = Selection.None;
            }
            else
            {
                // The sender's SelectedItems drive every decision below, while e supplies only the
                // items that this change added and removed.
                var treeView = sender as RadTreeView;
                try
                {
                    // An empty selection, for example after every node is deselected, does
                    // nothing. The flags, the previous state and the presenter are all left
                    // untouched.
                    if (treeView.SelectedItems.Count != 0)
                    {
                        //When selection changed in TreeView, reset storage/folder selection flags
                        this.isPortalStorageSelected = false;
                        this.isEntityNameSelected = false;
                        this.isManagedStorageSelected = false;
                        this.isExtendedStorageSelected = false;
                        this.isExtendedFolderSelected = false;
                        this.isManagedFolderSelected = false;

                        // Both outputs start at None for each change, so no decision from the
                        // previous change leaks into this one.
                        this.selectAction = SelectAction.None;
                        this.currentSelection = Selection.None;

                        #region " Determine the current selection of treeView "
                        // Collects the actions for the presenter. It is sent only when an action
                        // other than NoChangeIsRequired is chosen.
                        MultipleEntityChangedDetail details = new MultipleEntityChangedDetail();
                        // Flags add up across all selected items, so a managed root plus an
                        // extended folder sets two flags at once, and the branch order below
                        // depends on that. uniqueGuid ends up holding the GUID of the last item in
                        // the enumeration.
                        foreach (var item in treeView.SelectedItems)
                        {
                            if (item is UIEntityFolderDetail)
                            {
                                UIEntityFolderDetail ownCollectionSelectedItem = item as UIEntityFolderDetail;
                                this.uniqueGuid = ownCollectionSelectedItem.UniqueGuid;
                                // Storage items are split into a storage root or a folder inside
                                // it by comparing the display Name with the resource constant for
                                // that storage area, ignoring case under the current culture.
                                if (ownCollectionSelectedItem.Type == UIEntityFolderDetailType.Storage)
                                {
                                    if (ownCollectionSelectedItem.StorageAreaType == StorageType.Extended)
                                    {
                                        // A Name equal to Const_ExtStorage marks the extended
                                        // storage root. Any other extended item counts as a folder
                                        // inside extended storage.
                                        if (string.Equals(ownCollectionSelectedItem.Name, Melrilix.Document.Ui.Resources.Common.Const_ExtStorage, StringComparison.CurrentCultureIgnoreCase))
                                        {
                                            this.isExtendedStorageSelected = true;
                                        }
                                        else
                                        {
                                            this.isExtendedFolderSelected = true;
                                        }
                                    }
                                    else if (ownCollectionSelectedItem.StorageAreaType == StorageType.Managed)
                                    {
                                        // A Name equal to Const_MangedStorage marks the managed
                                        // storage root. Any other managed item counts as a folder
                                        // inside managed storage.
                                        if (string.Equals(ownCollectionSelectedItem.Name, Melrilix.Document.Ui.Resources.Common.Const_MangedStorage, StringComparison.CurrentCultureIgnoreCase))
                                        {
                                            this.isManagedStorageSelected = true;
                                        }
                                        else
                                        {
                                            this.isManagedFolderSelected = true;
                                        }
                                    }
                                }
                                else
                                {
                                    //portal storage
                                    if (ownCollectionSelectedItem.FolderGuid == new Guid("55555555-5555-5555-5555-555555555555"))
                                    {
                                        // A non-storage item whose FolderGuid equals the fixed
                                        // GUID in the test above is treated as portal storage, and
                                        // no other flag is set for it.
                                        this.isPortalStorageSelected = true;
                                    }
                                    else
                                    {
                                        //portal Desktop
                                        if (string.Equals(ownCollectionSelectedItem.Name, Melrilix.Document.Ui.Resources.Common.Const_MangedStorage, StringComparison.CurrentCultureIgnoreCase))
                                        {
                                            // All other non-storage items go through the same name
                                            // test as managed storage. They therefore count as the
                                            // managed root or as managed folders in the
                                            // combinations below.
                                            this.isManagedStorageSelected = true;
                                        }
                                        else
                                        {
                                            this.isManagedFolderSelected = true;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Any item that is not a UIEntityFolderDetail is read as an entity
                                // node. It marks the selection as an entity selection and supplies
                                // uniqueGuid.
                                var entitySelectedItem = item as EntityBase;
                                this.uniqueGuid = entitySelectedItem.UniqueGuid;
                                this.isEntityNameSelected = true;
                            }
                        }

                        //selectedEntityName
                        EntityBase singleEntitySelectedItem = null;
                        // The entity name, and the office, business unit and entity data passed to
                        // SetSelectedEntityItem, always come from the first selected item read as
                        // EntityBase, whatever is selected after it.
                        singleEntitySelectedItem = (treeView.SelectedItems[0] as EntityBase);
                        selectedEntityName = CommonHelper.GetEntityName(singleEntitySelectedItem.BaseEntityType, singleEntitySelectedItem.BaseEntityIntID);
                        // With one item selected, the folder GUID passed on depends on the item's
                        // kind. Storage items and plain entities pass Guid.Empty, while other
                        // folders pass their FolderGuid. A plain entity also uses
                        // FolderType.General.
                        if (treeView.SelectedItems.Count == 1)
                        {
                            UIEntityFolderDetail singleEntityFolderSelectedItem = null;
                            singleEntityFolderSelectedItem = treeView.SelectedItems[0] as UIEntityFolderDetail;
                            if (singleEntityFolderSelectedItem != null)
                            {
                                if (singleEntityFolderSelectedItem.Type == UIEntityFolderDetailType.Storage)
                                {
                                    SetSelectedEntityItem(singleEntitySelectedItem.OfficeGuid, singleEntitySelectedItem.BusinessUnitGuid, singleEntitySelectedItem.EntityGuid, (SearchService.EntityType)singleEntitySelectedItem.BaseEntityType, singleEntitySelectedItem.BaseEntityIntID, Guid.Empty, null, favouriteEntityDisplayOrder, singleEntityFolderSelectedItem.FolderType);
                                }
                                else
                                {
                                    SetSelectedEntityItem(singleEntitySelectedItem.OfficeGuid, singleEntitySelectedItem.BusinessUnitGuid, singleEntitySelectedItem.EntityGuid, (SearchService.EntityType)singleEntitySelectedItem.BaseEntityType, singleEntitySelectedItem.BaseEntityIntID, singleEntityFolderSelectedItem.FolderGuid, null, favouriteEntityDisplayOrder, singleEntityFolderSelectedItem.FolderType);
                                }
                            }
                            else
                            {
                                SetSelectedEntityItem(singleEntitySelectedItem.OfficeGuid, singleEntitySelectedItem.BusinessUnitGuid, singleEntitySelectedItem.EntityGuid, (SearchService.EntityType)singleEntitySelectedItem.BaseEntityType, singleEntitySelectedItem.BaseEntityIntID, Guid.Empty, null, favouriteEntityDisplayOrder, FolderType.General);
                            }

                        }
                        else if (treeView.SelectedItems.Count > 1)
                        {
                            UIEntityFolderDetail singleSelectedItem = null;
                            // With several items selected, the last item supplies the folder
                            // template GUID, the favourite folder type and the FolderType, while
                            // the first item supplies the entity data. If the last item is not a
                            // UIEntityFolderDetail, SetSelectedEntityItem is not called at all.
                            singleSelectedItem = treeView.SelectedItems[treeView.SelectedItems.Count() - 1] as UIEntityFolderDetail;
                            if (singleSelectedItem != null)
                            {
                                // The favourite folder type is System when the item has no
                                // CurrentEntityFolderDetail or that detail is not a custom folder,
                                // and Custom otherwise.
                                SetSelectedEntityItem(singleEntitySelectedItem.OfficeGuid, singleEntitySelectedItem.BusinessUnitGuid, singleEntitySelectedItem.EntityGuid, (SearchService.EntityType)singleEntitySelectedItem.BaseEntityType, singleEntitySelectedItem.BaseEntityIntID, singleSelectedItem.FolderTemplateDetailGUID, (singleSelectedItem.CurrentEntityFolderDetail == null || !singleSelectedItem.CurrentEntityFolderDetail.IsCustomFolder) ? SearchService.FavouriteFolderType.System : SearchService.FavouriteFolderType.Custom, favouriteEntityDisplayOrder, singleSelectedItem.FolderType);
                            }
                        }

                        // Flag combinations are tested in priority order: entity, portal storage,
                        // both roots, managed root with extended folders, managed root, extended
                        // root with managed folders, extended root, then any folders. If an entity
                        // is anywhere in the selection, it wins. Example: the managed root plus
                        // two extended folders sets the managed-storage and extended-folder flags
                        // and yields
                        // FilesOfManagedStorageAndFilesOfSelectedFoldersInExtendedStorage.
                        if (this.isEntityNameSelected)
                        {
                            this.currentSelection = Selection.FilesOfAnEntity;
                            //currentSelection is equal to previousSelection
                            if (this.currentSelection == previousSelection &&
                                this.uniqueGuid == PreviousGuid)
                            {
                                // The same classification and the same last GUID as the previous
                                // change mean the shown files are already correct, so nothing is
                                // reloaded.
                                this.selectAction = SelectAction.NoChangeIsRequired;
                            }
                            else
                            {
                                //get files of an entity
                                this.selectAction = SelectAction.GetFilesOfAnEntity;
                            }
                        }
                        else if (this.isPortalStorageSelected)
                        {
                            this.currentSelection = Selection.FilesOfPortalStorage;
                            //currentSelection is equal to previousSelection
                            if (this.currentSelection == previousSelection &&
                                this.uniqueGuid == PreviousGuid)
                            {
                                this.selectAction = SelectAction.NoChangeIsRequired;
                            }
                            else
                            {
                                //get files of portal storage
                                this.selectAction = SelectAction.GetFilesOfPortalStorage;
                            }
                        }
                        else if (this.isManagedStorageSelected &&
                            this.isExtendedStorageSelected)
                        {
                            // Selecting both storage roots is handled like selecting the entity
                            // itself, so all of the entity's files are fetched.
                            this.currentSelection = Selection.FilesOfAnEntity;
                            //currentSelection is equal to previousSelection
                            if (this.currentSelection == previousSelection &&
                                this.uniqueGuid == PreviousGuid)
                            {
                                this.selectAction = SelectAction.NoChangeIsRequired;
                            }
                            else
                            {
                                //get files of an entity
                                this.selectAction = SelectAction.GetFilesOfAnEntity;
                            }
                        }
                        else if (this.isManagedStorageSelected &&
                            this.isExtendedFolderSelected)
                        {
                            // A mixed selection first gets a full get action here. Section 1 may
                            // later narrow it to adding or removing folders when the previous
                            // selection was the same mix.
                            this.currentSelection = Selection.FilesOfManagedStorageAndFilesOfSelectedFoldersInExtendedStorage;
                            this.selectAction = SelectAction.GetFilesOfManagedStorageAndFilesOfSelectedFoldersInExtendedStorage;
                        }
                        else if (this.isManagedStorageSelected)
                        {
                            // Also reached when managed folders are selected together with the
                            // managed root, because the managed-folder flag is not tested in this
                            // branch.
                            this.currentSelection = Selection.FilesOfManagedStorage;
                            //currentSelection is equal to previousSelection
                            if (this.currentSelection == previousSelection &&
                                this.uniqueGuid == PreviousGuid)
                            {
                                this.selectAction = SelectAction.NoChangeIsRequired;
                            }
                            else
                            {
                                //get files of managed storage
                                this.selectAction = SelectAction.GetFilesOfManagedStorage;
                            }
                        }
                        else if (this.isExtendedStorageSelected &&
                            this.isManagedFolderSelected)
                        {
                            this.currentSelection = Selection.FilesOfExtendedStorageAndFilesOfSelectedFoldersInManagedStorage;
                            this.selectAction = SelectAction.GetFilesOfExtendedStorageAndFilesOfSelectedFoldersInManagedStorage;
                        }
                        else if (this.isExtendedStorageSelected)
                        {
                            // Also reached when extended folders are selected together with the
                            // extended root, because the extended-folder flag is not tested in
                            // this branch.
                            this.currentSelection = Selection.FilesOfExtendedStorage;
                            //currentSelection is equal to previousSelection
                            if (this.currentSelection == previousSelection &&
                                this.uniqueGuid == PreviousGuid)
                            {
                                this.selectAction = SelectAction.NoChangeIsRequired;
                            }
                            else
                            {
                                //get files of extended storage
                                this.selectAction = SelectAction.GetFilesOfExtendedStorage;
                            }
                        }
                        else if (this.isManagedFolderSelected ||
                            this.isExtendedFolderSelected)
                        {
                            // A folders-only selection, from either storage, has no
                            // NoChangeIsRequired shortcut. Section 1 decides whether adding or
                            // removing folders is enough.
                            this.currentSelection = Selection.FilesOfSelectedFolders;
                            this.selectAction = SelectAction.GetFilesOfSelectedFolders;
                        }
                        #endregion

                        #region " 1. Determine if folders in Extended storage are added or removed from the list "
                        // In practice only non-entity selections get past this test, because every
                        // branch that sets FilesOfAnEntity also sets an action.
                        if (this.selectAction == SelectAction.None ||
                            this.currentSelection != Selection.FilesOfAnEntity)
                        {
                            // Each branch on previousSelection handles one transition. Going from
                            // a storage root alone to that root plus folders of the other storage
                            // becomes adding those folders, and going back becomes removing them.
                            // Any transition not listed keeps the action chosen above.
                            if (previousSelection == Selection.FilesOfManagedStorageAndFilesOfSelectedFoldersInExtendedStorage)
                            {
                                //managed storage is selected only
                                if (currentSelection == Selection.FilesOfManagedStorage)
                                {
                                    //remove the files of the removed folders in Extended Storage
                                    this.selectAction = SelectAction.RemoveFilesOfRemovedFoldersInExtendedStorage;
                                }
                                else if (currentSelection == previousSelection)
                                {
                                    // Only removals: if any removed item lies in extended storage,
                                    // the action becomes a removal. Otherwise, for example when
                                    // only managed items were deselected, nothing is reloaded.
                                    // Example: deselecting one of three extended folders gives
                                    // RemoveFilesOfRemovedFoldersInExtendedStorage.
                                    if (e.RemovedItems.Count > 0 &&
                                        e.AddedItems.Count == 0)
                                    {
                                        foreach (UIEntityFolderDetail folder in e.RemovedItems)
                                        {
                                            if (folder.StorageAreaType == StorageType.Extended)
                                            {
                                                this.selectAction = SelectAction.RemoveFilesOfRemovedFoldersInExtendedStorage;
                                                break;
                                            }
                                        }

                                        // Before the loop the action still holds the get action
                                        // from the classification, so this test shows whether the
                                        // loop found an extended item.
                                        if (this.selectAction != SelectAction.RemoveFilesOfRemovedFoldersInExtendedStorage)
                                        {
                                            this.selectAction = SelectAction.NoChangeIsRequired;
                                        }
                                    }
                                    else if (e.RemovedItems.Count == 0 &&
                                             e.AddedItems.Count > 0)
                                    {
                                        // Only additions: the action becomes an addition when any
                                        // added item lies in extended storage. Otherwise no reload
                                        // is needed.
                                        foreach (UIEntityFolderDetail folder in e.AddedItems)
                                        {
                                            if (folder.StorageAreaType == StorageType.Extended)
                                            {
                                                this.selectAction = SelectAction.AddFilesOfAddedFoldersInExtendedStorage;
                                                break;
                                            }
                                        }

                                        if (this.selectAction != SelectAction.AddFilesOfAddedFoldersInExtendedStorage)
                                        {
                                            this.selectAction = SelectAction.NoChangeIsRequired;
                                        }
                                    }
                                    else if (e.RemovedItems.Count > 0 &&
                                             e.AddedItems.Count > 0)
                                    {
                                        // When the change both removed and added items but leaves
                                        // just one selected, the files of the selected folders are
                                        // fetched again from scratch.
                                        if ((sender as RadTreeView).SelectedItems.Count == 1)
                                        {
                                            this.selectAction = SelectAction.GetFilesOfSelectedFolders;
                                        }
                                        else
                                        {
                                            bool existRemove = false;
                                            bool existAdd = false;

                                            foreach (UIEntityFolderDetail folder in e.RemovedItems)
                                            {
                                                if (folder.StorageAreaType == StorageType.Extended)
                                                {
                                                    existRemove = true;
                                                    break;
                                                }
                                            }

                                            foreach (UIEntityFolderDetail folder in e.AddedItems)
                                            {
                                                if (folder.StorageAreaType == StorageType.Extended)
                                                {
                                                    existAdd = true;
                                                    break;
                                                }
                                            }

                                            // Both the removed and the added sides are reported in
                                            // one combined action. If neither side touches
                                            // extended storage, the get action from the
                                            // classification stays.
                                            if (existRemove && existAdd)
                                            {
                                                this.selectAction = SelectAction.AddFilesOfAddedFoldersAndRemoveFilesOfRemovedFoldersInExtendedStorage;
                                            }
                                            else if (existRemove)
                                            {
                                                this.selectAction = SelectAction.RemoveFilesOfRemovedFoldersInExtendedStorage;
                                            }
                                            else if (existAdd)
                                            {
                                                this.selectAction = SelectAction.AddFilesOfAddedFoldersInExtendedStorage;
                                            }
                                        }
                                    }
                                }
                            }
                            else if (previousSelection == Selection.FilesOfManagedStorage)
                            {
                                //managed storage and folders in extended storage are selected
                                if (currentSelection == Selection.FilesOfManagedStorageAndFilesOfSelectedFoldersInExtendedStorage)
                                {
                                    //add the files of new added folders in extended storage
                                    this.selectAction = SelectAction.AddFilesOfAddedFoldersInExtendedStorage;
                                }
                            }
                            else if (previousSelection == Selection.FilesOfExtendedStorageAndFilesOfSelectedFoldersInManagedStorage)
                            {
                                //extended storage is selected only
                                if (currentSelection == Selection.FilesOfExtendedStorage)
                                {
                                    //remove the files of the removed folders in Managed Storage
                                    this.selectAction = SelectAction.RemoveFilesOfRemovedFoldersInManagedStorage;
                                }
                                else if (currentSelection == previousSelection)
                                {
                                    // Mirror of the extended-storage handling above, for the
                                    // extended root with managed folders. Here only items whose
                                    // StorageAreaType is Managed decide whether to add, remove or
                                    // do nothing.
                                    if (e.RemovedItems.Count > 0 &&
                                        e.AddedItems.Count == 0)
                                    {
                                        foreach (UIEntityFolderDetail folder in e.RemovedItems)
                                        {
                                            if (folder.StorageAreaType == StorageType.Managed)
                                            {
                                                this.selectAction = SelectAction.RemoveFilesOfRemovedFoldersInManagedStorage;
                                                break;
                                            }
                                        }

                                        if (this.selectAction != SelectAction.RemoveFilesOfRemovedFoldersInManagedStorage)
                                        {
                                            this.selectAction = SelectAction.NoChangeIsRequired;
                                        }
                                    }
                                    else if (e.RemovedItems.Count == 0 &&
                                             e.AddedItems.Count > 0)
                                    {
                                        foreach (UIEntityFolderDetail folder in e.AddedItems)
                                        {
                                            if (folder.StorageAreaType == StorageType.Managed)
                                            {
                                                this.selectAction = SelectAction.AddFilesOfAddedFoldersInManagedStorage;
                                                break;
                                            }
                                        }

                                        if (this.selectAction != SelectAction.AddFilesOfAddedFoldersInManagedStorage)
                                        {
                                            this.selectAction = SelectAction.NoChangeIsRequired;
                                        }
                                    }
                                    else if (e.RemovedItems.Count > 0 &&
                                             e.AddedItems.Count > 0)
                                    {
                                        // A swap that leaves one item selected fetches the
                                        // selected folders again rather than adding or removing
                                        // folders.
                                        if ((sender as RadTreeView).SelectedItems.Count == 1)
                                        {
                                            this.selectAction = SelectAction.GetFilesOfSelectedFolders;
                                        }
                                        else
                                        {
                                            bool existRemove = false;
                                            bool existAdd = false;

                                            foreach (UIEntityFolderDetail folder in e.RemovedItems)
                                            {
                                                if (folder.StorageAreaType == StorageType.Managed)
                                                {
                                                    existRemove = true;
                                                    break;
                                                }
                                            }

                                            foreach (UIEntityFolderDetail folder in e.AddedItems)
                                            {
                                                if (folder.StorageAreaType == StorageType.Managed)
                                                {
                                                    existAdd = true;
                                                    break;
                                                }
                                            }

                                            // As in the extended case, if neither side touches
                                            // managed storage, the get action from the
                                            // classification stays.
                                            if (existRemove && existAdd)
                                            {
                                                this.selectAction = SelectAction.AddFilesOfAddedFoldersAndRemoveFilesOfRemovedFoldersInManagedStorage;
                                            }
                                            else if (existRemove)
                                            {
                                                this.selectAction = SelectAction.RemoveFilesOfRemovedFoldersInManagedStorage;
                                            }
                                            else if (existAdd)
                                            {
                                                this.selectAction = SelectAction.AddFilesOfAddedFoldersInManagedStorage;
                                            }
                                        }
                                    }
                                }
                            }
                            else if (previousSelection == Selection.FilesOfExtendedStorage)
                            {
                                //extended storage and folders in managed storage are selected
                                if (currentSelection == Selection.FilesOfExtendedStorageAndFilesOfSelectedFoldersInManagedStorage)
                                {
                                    //add the files of new added folders in managed storage
                                    this.selectAction = SelectAction.AddFilesOfAddedFoldersInManagedStorage;
                                }
                            }
                            else if (previousSelection == Selection.FilesOfSelectedFolders)
                            {
                                // For a folders-only selection that stays folders-only, only the
                                // counts of added and removed items matter; storage areas are not
                                // checked. Removals only gives a removal, additions only gives an
                                // addition, and both together gives the combined action unless one
                                // item remains.
                                if (currentSelection == previousSelection)
                                {
                                    if (e.RemovedItems.Count > 0 &&
                                        e.AddedItems.Count == 0)
                                    {
                                        this.selectAction = SelectAction.RemoveFilesOfRemovedFolders;
                                    }
                                    else if (e.RemovedItems.Count == 0 &&
                                             e.AddedItems.Count > 0)
                                    {
                                        this.selectAction = SelectAction.AddFilesOfAddedFolders;
                                    }
                                    else if (e.RemovedItems.Count > 0 &&
                                             e.AddedItems.Count > 0)
                                    {
                                        // If one item remains after a swap, it is fetched in full
                                        // instead of adding and removing folders.
                                        if ((sender as RadTreeView).SelectedItems.Count == 1)
                                        {
                                            this.selectAction = SelectAction.GetFilesOfSelectedFolders;
                                        }
                                        else
                                        {
                                            this.selectAction = SelectAction.AddFilesOfAddedFoldersAndRemoveFilesOfRemovedFolders;
                                        }
                                    }
                                }
                            }
                        }
                        #endregion

                        #region " 2. Determine if portal folders are added or removed from realised folder view "
                        // Set when a portal folder is among the selected or removed items. Any
                        // folder addition or removal is then replaced by a full fetch of the
                        // selected folders.
                        bool refreshFolderView = false;
                        // Only the plain-folder and managed-storage actions for adding and
                        // removing folders are checked here. The extended-storage ones are not
                        // examined.
                        if (this.selectAction == SelectAction.RemoveFilesOfRemovedFolders ||
                            this.selectAction == SelectAction.RemoveFilesOfRemovedFoldersInManagedStorage ||
                            this.selectAction == SelectAction.AddFilesOfAddedFolders ||
                            this.selectAction == SelectAction.AddFilesOfAddedFoldersInManagedStorage ||
                            this.selectAction == SelectAction.AddFilesOfAddedFoldersAndRemoveFilesOfRemovedFolders ||
                            this.selectAction == SelectAction.AddFilesOfAddedFoldersAndRemoveFilesOfRemovedFoldersInManagedStorage)
                        {
                            // Every selected item is cast to UIEntityFolderDetail. Example: adding
                            // a normal folder while a portal folder stays selected turns
                            // AddFilesOfAddedFolders into GetFilesOfSelectedFolders.
                            foreach (var selectItem in (sender as RadTreeView).SelectedItems)
                            {
                                UIEntityFolderDetail uIEntityFolderDetail = (UIEntityFolderDetail)selectItem;
                                if (uIEntityFolderDetail.FolderType == FolderType.Portal)
                                {
                                    //detect that whether selected folder is a portal folder
                                    refreshFolderView = true;
                                }
                            }

                            // Removed items are checked too, so deselecting a portal folder also
                            // forces a full fetch of the folders that remain.
                            foreach (UIEntityFolderDetail uIEntityFolderDetail in e.RemovedItems)
                            {
                                if (uIEntityFolderDetail.FolderType == FolderType.Portal)
                                {
                                    //detect that whether deselected folder is a portal folder
                                    refreshFolderView = true;
                                }
                            }

                            if (refreshFolderView)
                            {
                                this.selectAction = SelectAction.GetFilesOfSelectedFolders;
                            }
                        }
                        #endregion

                        #region " Other "
                        // The state is saved on every non-empty change, even when no event is
                        // raised, so the next change is compared with this one.
                        PreviousGuid = uniqueGuid;
                        previousSelection = currentSelection;
                        #endregion

                        #region " 3. Apply acion base on decisions "
                        if (this.selectAction != SelectAction.NoChangeIsRequired)
                        {
                            // GetDetails turns the tree, the chosen action and the added and
                            // removed items into the action list, and the tab title is attached
                            // before the presenter is notified once for this change.
                            details.Actions.AddRange(GetDetails(treeView, this.selectAction, e));
                            details.tabSmartPartInfoTitle = this.tabSmartPartInfoTitle;
                            _presenter.InvokeEntityChangedEvent(details);
                        }
                        #endregion
                    }
                }
                catch { }
            }
        }
    }
}
