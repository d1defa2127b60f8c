/*
 * Builds the ordered list of pane and tab actions that a selection change in the left navigation
 * tree should trigger, and sets the tab title to match. GetDetails takes the tree, a SelectAction
 * chosen by the caller, and the selection-change event args. Each case reads either the current
 * SelectedItems or the event's AddedItems/RemovedItems, turns every affected folder or entity into
 * an EntityChangedAction, and writes the shared tabSmartPartInfoTitle field, usually prefixed by
 * selectedEntityName. The main folder becomes NewTabAndLoadFilesGrid, extra folders become
 * AddNewDockLayoutPane, and deselected folders become RemoveExistingDockLayoutPane.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using Melrilix.Document.Ui.Resources;
using MELRILIX.Document.UI.Common.UIEntities;
using _Common = Melrilix.Document.Ui.Resources.Common;
using StorageType = MELRILIX.Pfx.Document.Services.ClientService.StorageType;

namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    public sealed partial class LeftNavigationBar : UserControl, IDisposable, ILeftNavigationBar
    {
        #region Private Methods

        /// <summary>
        /// Converts one selection change into actions. The action argument picks the case, not the
        /// event args. Only the incremental add/remove cases read e. sender.SelectedItems is the
        /// selection after the change. An action value with no matching case returns an empty list
        /// and leaves tabSmartPartInfoTitle unchanged. Nearly every case reads (sender.SelectedItem
        /// as UIEntityFolderDetail).Type, so those cases expect the tree's current SelectedItem to
        /// be a UIEntityFolderDetail.
        /// </summary>
        private List<EntityChangedAction> GetDetails(RadTreeView sender, SelectAction action, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Actions are appended in the order each case produces them, and the list is returned
            // in that order.
            List<EntityChangedAction> actionDetails = new List<EntityChangedAction>();
            switch (action)
            {
                // Portal root selection opens one new files tab. It is keyed by a fixed GUID
                // literal rather than the folder's template GUID, and its display name is the
                // portal label.
                case SelectAction.GetFilesOfPortalStorage:
                    {
                        UIEntityFolderDetail uIEntityFolderDetail;
                        uIEntityFolderDetail = sender.SelectedItem as UIEntityFolderDetail;

                        // The action is added only when the selected item is a folder detail.
                        // Otherwise the list stays empty, but the title below is still assigned,
                        // so the title changes even when no tab action is produced.
                        if (sender.SelectedItem is UIEntityFolderDetail)
                        {
                            actionDetails.Add(new EntityChangedAction
                            {
                                Action = EntityChangeAction.NewTabAndLoadFilesGrid,
                                EntityChangedDetail = new EntityChangedDetail
                                {
                                    FolderGUID = new Guid("55555555-5555-5555-5555-555555555555"),
                                    EntityType = uIEntityFolderDetail.BaseEntityType,
                                    EntityIntID = uIEntityFolderDetail.BaseEntityIntID,
                                    DocumentOrFolderName = _Common.Const_Portal,
                                    IsDocumentOrPortal = uIEntityFolderDetail.Type
                                }
                            });
                        }
                        // Example: the title becomes "<selectedEntityName> - <portal label>
                        // Files".
                        tabSmartPartInfoTitle = selectedEntityName + " - " + _Common.Const_Portal + " Files";
                    }
                    break;
                // Entity-level selection opens the entity's files in a new tab with an empty
                // folder GUID. It uses the first selected node that is not a folder detail, or
                // falls back to the first selected item when every node is a folder detail.
                case SelectAction.GetFilesOfAnEntity:
                    // Inside the lambda, the as-cast yields null for anything that is not a
                    // UIEntityFolderDetail, so the first non-folder item is picked. The outer as
                    // EntityBase gives null if no such item exists or it is not an EntityBase.
                    EntityBase sourceMangedStorageAndExtendedStorage = sender.SelectedItems.FirstOrDefault(s => (s as UIEntityFolderDetail) == null) as EntityBase;

                    if (sourceMangedStorageAndExtendedStorage != null)
                    {

                        // When the tree's current item is a folder detail, its Type is carried
                        // into IsDocumentOrPortal. Otherwise the detail is marked
                        // UIEntityFolderDetailType.Folder, since there is no folder Type to read.
                        if (sender.SelectedItem is UIEntityFolderDetail)
                        {
                            actionDetails.Add(new EntityChangedAction
                            {
                                Action = EntityChangeAction.NewTabAndLoadFilesGrid,
                                EntityChangedDetail = new EntityChangedDetail
                                {
                                    FolderGUID = Guid.Empty,
                                    EntityType = sourceMangedStorageAndExtendedStorage.BaseEntityType,
                                    EntityIntID = sourceMangedStorageAndExtendedStorage.BaseEntityIntID,
                                    DocumentOrFolderName = sourceMangedStorageAndExtendedStorage.BaseName,
                                    IsDocumentOrPortal = (sender.SelectedItem as UIEntityFolderDetail).Type
                                }
                            });
                        }
                        else
                        {
                            actionDetails.Add(new EntityChangedAction
                        {
                            Action = EntityChangeAction.NewTabAndLoadFilesGrid,
                            EntityChangedDetail = new EntityChangedDetail
                            {
                                FolderGUID = Guid.Empty,
                                EntityType = sourceMangedStorageAndExtendedStorage.BaseEntityType,
                                EntityIntID = sourceMangedStorageAndExtendedStorage.BaseEntityIntID,
                                DocumentOrFolderName = sourceMangedStorageAndExtendedStorage.BaseName,
                                    IsDocumentOrPortal = UIEntityFolderDetailType.Folder
                            }
                        });
                        }
                        // This branch titles the tab with the entity node's own BaseName, without
                        // the selectedEntityName prefix.
                        tabSmartPartInfoTitle = sourceMangedStorageAndExtendedStorage.BaseName;
                    }
                    else
                    {
                        // Fallback when every selected item is a folder detail: the first selected
                        // item supplies the entity fields. SelectedItems[0] is read directly, so
                        // the selection must hold at least one item here.
                        var folder = sender.SelectedItems[0] as EntityBase;

                        actionDetails.Add(new EntityChangedAction
                        {
                            Action = EntityChangeAction.NewTabAndLoadFilesGrid,
                            EntityChangedDetail = new EntityChangedDetail
                            {
                                FolderGUID = Guid.Empty,
                                EntityType = folder.BaseEntityType,
                                EntityIntID = folder.BaseEntityIntID,
                                DocumentOrFolderName = folder.BaseName,
                                IsDocumentOrPortal = (sender.SelectedItem as UIEntityFolderDetail).Type
                            }
                        });
                        // In this fallback the title is the stored selectedEntityName alone, with
                        // no folder suffix.
                        tabSmartPartInfoTitle = selectedEntityName;
                    }
                    break;
                // Managed storage root plus extended-storage folders: the managed root opens the
                // new files tab, and each selected Data-area folder adds a dock pane inside it.
                case SelectAction.GetFilesOfManagedStorageAndFilesOfSelectedFoldersInExtendedStorage:
                    // Finds the managed root by App storage area plus a case-insensitive,
                    // current-culture name match against Const_MangedStorage. The initializer
                    // below dereferences the result directly, so the selection must contain that
                    // node.
                    var managedStorage = sender.SelectedItems.FirstOrDefault(s => s is UIEntityFolderDetail && (s as UIEntityFolderDetail).StorageAreaType == StorageType.App && string.Equals((s as UIEntityFolderDetail).Name, _Common.Const_MangedStorage, StringComparison.CurrentCultureIgnoreCase)) as EntityBase;

                    actionDetails.Add(new EntityChangedAction
                    {
                        Action = EntityChangeAction.NewTabAndLoadFilesGrid,
                        EntityChangedDetail = new EntityChangedDetail
                        {
                            FolderGUID = (managedStorage as UIEntityFolderDetail).FolderTemplateDetailGUID,
                            EntityType = managedStorage.BaseEntityType,
                            EntityIntID = managedStorage.BaseEntityIntID,
                            DocumentOrFolderName = managedStorage.BaseName,
                            IsDocumentOrPortal = (sender.SelectedItem as UIEntityFolderDetail).Type
                        }
                    });
                    // Deferred query over the current selection. The foreach evaluates it and
                    // takes every selected folder in the Data area, in selection order.
                    var extendedFolders = from s in sender.SelectedItems where s is UIEntityFolderDetail && (s as UIEntityFolderDetail).StorageAreaType == StorageType.Data select s;
                    foreach (var n in extendedFolders)
                    {
                        var selectedFolder = n as UIEntityFolderDetail;

                        actionDetails.Add(new EntityChangedAction
                        {
                            Action = EntityChangeAction.AddNewDockLayoutPane,
                            EntityChangedDetail = new EntityChangedDetail
                            {
                                FolderGUID = selectedFolder.FolderTemplateDetailGUID,
                                EntityType = selectedFolder.BaseEntityType,
                                EntityIntID = selectedFolder.BaseEntityIntID,
                                DocumentOrFolderName = selectedFolder.BaseName,
                                IsDocumentOrPortal = (sender.SelectedItem as UIEntityFolderDetail).Type
                            }
                        });
                    }
                    // Several folders are now shown together, so the title uses the
                    // multiple-folder label instead of a folder name.
                    tabSmartPartInfoTitle = selectedEntityName + " - " + Central.LeftNavbar_Const_MulipleFolder;

                    break;
                // Managed storage root alone: one new tab and no extra panes. The title is
                // suffixed with the root's own BaseName.
                case SelectAction.GetFilesOfManagedStorage:
                    // Same App-area, Const_MangedStorage lookup as the combined case above. The
                    // matching node must be selected, because its fields are read without a check.
                    var managedStorageFolder = sender.SelectedItems.FirstOrDefault(s => s is UIEntityFolderDetail && (s as UIEntityFolderDetail).StorageAreaType == StorageType.App && string.Equals((s as UIEntityFolderDetail).Name, _Common.Const_MangedStorage, StringComparison.CurrentCultureIgnoreCase)) as EntityBase;

                    actionDetails.Add(new EntityChangedAction
                    {
                        Action = EntityChangeAction.NewTabAndLoadFilesGrid,
                        EntityChangedDetail = new EntityChangedDetail
                        {
                            FolderGUID = (managedStorageFolder as UIEntityFolderDetail).FolderTemplateDetailGUID,
                            EntityType = managedStorageFolder.BaseEntityType,
                            EntityIntID = managedStorageFolder.BaseEntityIntID,
                            DocumentOrFolderName = managedStorageFolder.BaseName,
                            IsDocumentOrPortal = (sender.SelectedItem as UIEntityFolderDetail).Type
                        }
                    });

                    tabSmartPartInfoTitle = selectedEntityName + " - " + managedStorageFolder.BaseName;
					break;
                // Mirror of the managed combined case with the roles swapped. The extended root
                // (Data area, named Const_ExtStorage) opens the tab, and every selected App-area
                // folder adds a pane.
                case SelectAction.GetFilesOfExtendedStorageAndFilesOfSelectedFoldersInManagedStorage:
                    var extendedStorage = sender.SelectedItems.FirstOrDefault(s => s is UIEntityFolderDetail && (s as UIEntityFolderDetail).StorageAreaType == StorageType.Data && string.Equals((s as UIEntityFolderDetail).Name, _Common.Const_ExtStorage, StringComparison.CurrentCultureIgnoreCase)) as EntityBase;

                    actionDetails.Add(new EntityChangedAction
                    {
                        Action = EntityChangeAction.NewTabAndLoadFilesGrid,
                        EntityChangedDetail = new EntityChangedDetail
                        {
                            FolderGUID = (extendedStorage as UIEntityFolderDetail).FolderTemplateDetailGUID,
                            EntityType = extendedStorage.BaseEntityType,
                            EntityIntID = extendedStorage.BaseEntityIntID,
                            DocumentOrFolderName = extendedStorage.BaseName,
                            IsDocumentOrPortal = (sender.SelectedItem as UIEntityFolderDetail).Type
                        }
                    });
                    // Takes every selected App-area folder, so each App-area item in the selection
                    // gets its own AddNewDockLayoutPane action.
                    var managedFolders = from s in sender.SelectedItems where s is UIEntityFolderDetail && (s as UIEntityFolderDetail).StorageAreaType == StorageType.App select s;
                    foreach (var n in managedFolders)
                    {
                        var selectedFolder = n as UIEntityFolderDetail;

                        actionDetails.Add(new EntityChangedAction
                        {
                            Action = EntityChangeAction.AddNewDockLayoutPane,
                            EntityChangedDetail = new EntityChangedDetail
                            {
                                FolderGUID = selectedFolder.FolderTemplateDetailGUID,
                                EntityType = selectedFolder.BaseEntityType,
                                EntityIntID = selectedFolder.BaseEntityIntID,
                                DocumentOrFolderName = selectedFolder.BaseName,
                                IsDocumentOrPortal = (sender.SelectedItem as UIEntityFolderDetail).Type
                            }
                        });
                    }
                    tabSmartPartInfoTitle = selectedEntityName + " - " + Central.LeftNavbar_Const_MulipleFolder;

                    break;
                // Extended storage root alone: one new tab for the Data-area node named
                // Const_ExtStorage. The title is suffixed with that node's name.
                case SelectAction.GetFilesOfExtendedStorage:
                    var extendedFolder = sender.SelectedItems.FirstOrDefault(s => s is UIEntityFolderDetail && (s as UIEntityFolderDetail).StorageAreaType == StorageType.Data && string.Equals((s as UIEntityFolderDetail).Name, _Common.Const_ExtStorage, StringComparison.CurrentCultureIgnoreCase)) as EntityBase;

                    actionDetails.Add(new EntityChangedAction
                    {
                        Action = EntityChangeAction.NewTabAndLoadFilesGrid,
                        EntityChangedDetail = new EntityChangedDetail
                        {
                            FolderGUID = (extendedFolder as UIEntityFolderDetail).FolderTemplateDetailGUID,
                            EntityType = extendedFolder.BaseEntityType,
                            EntityIntID = extendedFolder.BaseEntityIntID,
                            DocumentOrFolderName = extendedFolder.BaseName,
                            IsDocumentOrPortal = (sender.SelectedItem as UIEntityFolderDetail).Type
                        }
                    });

                    tabSmartPartInfoTitle = selectedEntityName + " - " + extendedFolder.BaseName;

                    break;
                // Plain folder selection: the first selected folder opens the new tab, and each
                // later one adds a dock pane. The foreach casts every selected item to
                // UIEntityFolderDetail, so a selected item of another type throws
                // InvalidCastException.
                case SelectAction.GetFilesOfSelectedFolders:
                    // After the loop, this holds the text of the last folder's Type. The title
                    // logic tests it against "Portal", so the last selected folder decides whether
                    // the portal label is inserted.
                    string entitylIntID = string.Empty;
                    foreach (UIEntityFolderDetail selectedFolder in sender.SelectedItems)
                    {
                        // The comparison with "Portal" below relies on the text that
                        // Convert.ToString produces for the folder's Type.
                        entitylIntID = Convert.ToString(selectedFolder.Type, CultureInfo.CurrentCulture);
                        actionDetails.Add(new EntityChangedAction
                        {
                            Action = selectedFolder == sender.SelectedItems[0] ? EntityChangeAction.NewTabAndLoadFilesGrid : EntityChangeAction.AddNewDockLayoutPane,
                            EntityChangedDetail = new EntityChangedDetail
                            {
                                FolderGUID = selectedFolder.FolderTemplateDetailGUID,
                                EntityType = selectedFolder.BaseEntityType,
                                EntityIntID = selectedFolder.BaseEntityIntID,
                                DocumentOrFolderName = selectedFolder.BaseName,
                                IsDocumentOrPortal = (sender.SelectedItem as UIEntityFolderDetail).Type

                            }
                        });
                    }
                    // Title rules: a single folder shows its own name, several folders show the
                    // multiple-folder label, and a Portal-typed last folder inserts the portal
                    // label between the entity name and that suffix.
                    if (sender.SelectedItems.Count == 1)
                    {
                        if (entitylIntID != null && entitylIntID == "Portal")
                        {
                            // For a single portal folder whose FolderGuid equals the same fixed
                            // GUID used by the portal root case, "Files" replaces the folder name.
                            // Example: "<entity> - <portal label> - Files".
                            tabSmartPartInfoTitle = selectedEntityName + " - " + _Common.Const_Portal + " - " + (((UIEntityFolderDetail)sender.SelectedItems[0]).FolderGuid == new Guid("55555555-5555-5555-5555-555555555555") ? "Files" : ((UIEntityFolderDetail)sender.SelectedItems[0]).BaseName);
                        }
                        else
                            tabSmartPartInfoTitle = selectedEntityName + " - " + ((UIEntityFolderDetail)sender.SelectedItems[0]).BaseName;
                    }
                    else
                    {
                        if (entitylIntID != null && entitylIntID == "Portal")
                        {
                            tabSmartPartInfoTitle = selectedEntityName + " - " + _Common.Const_Portal + " - " + Central.LeftNavbar_Const_MulipleFolder;
                        }
                        else
                            tabSmartPartInfoTitle = selectedEntityName + " - " + Central.LeftNavbar_Const_MulipleFolder;
                    }


                    break;
                // Incremental add: only the event's AddedItems become new dock panes, and folders
                // already shown get no action. Each added item must be a UIEntityFolderDetail
                // because of the foreach cast.
                case SelectAction.AddFilesOfAddedFolders:
                    // Stays null when nothing was added, which sends the title to the plain
                    // multiple-folder form without the portal label.
                    string addedItemEntityIntID = null;
                    foreach (UIEntityFolderDetail addedFolder in e.AddedItems)
                    {
                        addedItemEntityIntID = addedFolder.Type.ToString();
                        actionDetails.Add(new EntityChangedAction
                        {
                            Action = EntityChangeAction.AddNewDockLayoutPane,
                            EntityChangedDetail = new EntityChangedDetail
                            {
                                FolderGUID = addedFolder.FolderTemplateDetailGUID,
                                EntityType = addedFolder.BaseEntityType,
                                EntityIntID = addedFolder.BaseEntityIntID,
                                DocumentOrFolderName = addedFolder.BaseName,
                                IsDocumentOrPortal = (sender.SelectedItem as UIEntityFolderDetail).Type

                            }
                        });
                    }
                    // After an add, the title always ends with the multiple-folder label. Only the
                    // portal prefix depends on the last added folder's Type.
                    if (addedItemEntityIntID != null && addedItemEntityIntID == "Portal")
                    {
                        tabSmartPartInfoTitle = selectedEntityName + " - " + _Common.Const_Portal + " - " + Central.LeftNavbar_Const_MulipleFolder;
                    }
                    else
                        tabSmartPartInfoTitle = selectedEntityName + " - " + Central.LeftNavbar_Const_MulipleFolder;




                    break;
                // Incremental remove: each deselected folder in e.RemovedItems becomes a
                // RemoveExistingDockLayoutPane action, and the title then follows what is still
                // selected.
                case SelectAction.RemoveFilesOfRemovedFolders:
                    string removedItemEntityIntID = null;
                    foreach (UIEntityFolderDetail removedFolder in e.RemovedItems)
                    {
                        removedItemEntityIntID = removedFolder.Type.ToString();
						// Removal details differ from the add paths, which send
						// FolderTemplateDetailGUID and BaseEntityIntID. Here they carry
						// FolderGuid, FolderYearIntID and a StorageCategory from
						// StorageTypeToStorageCategory.
						actionDetails.Add(new EntityChangedAction
                        {
                            Action = EntityChangeAction.RemoveExistingDockLayoutPane,
                            EntityChangedDetail = new EntityChangedDetail
                            {
                                FolderGUID = removedFolder.FolderGuid,
                                EntityType = removedFolder.BaseEntityType,
                                EntityIntID = removedFolder.FolderYearIntID,
                                DocumentOrFolderName = removedFolder.BaseName,
                                StorageCategory = StorageTypeToStorageCategory(removedFolder.StorageAreaType),
                                IsDocumentOrPortal = (sender.SelectedItem as UIEntityFolderDetail).Type
                            }
                        });
                    }

                    // The title follows the selection left after the removal: one remaining folder
                    // shows its name, and more than one shows the multiple-folder label.
                    if (sender.SelectedItems.Count == 1)
                    {
                        if (removedItemEntityIntID != null && removedItemEntityIntID == "Portal")
                        {

                            // Here "Files" replaces the name when the remaining folder's BaseName
                            // equals the portal label text. This is a name test, unlike the GUID
                            // test in the plain folder case.
                            tabSmartPartInfoTitle = selectedEntityName + " - " + _Common.Const_Portal + " - " + (((UIEntityFolderDetail)sender.SelectedItems[0]).BaseName.ToString() == _Common.Const_Portal.ToString() ? "Files" : ((UIEntityFolderDetail)sender.SelectedItems[0]).BaseName);
                        }
                        else
                            tabSmartPartInfoTitle = selectedEntityName + " - " + ((UIEntityFolderDetail)sender.SelectedItems[0]).BaseName;
                    }
                    else
                    {
                        if (removedItemEntityIntID != null && removedItemEntityIntID == "Portal")
                        {
                            tabSmartPartInfoTitle = selectedEntityName + " - " + _Common.Const_Portal + " - " + Central.LeftNavbar_Const_MulipleFolder;
                        }
                        else
                            tabSmartPartInfoTitle = selectedEntityName + " - " + Central.LeftNavbar_Const_MulipleFolder;
                    } break;

                // Mixed change: all removals are queued before any additions, so a consumer
                // applying the list in order closes the old panes before opening new ones.
                case SelectAction.AddFilesOfAddedFoldersAndRemoveFilesOfRemovedFolders:
                    foreach (UIEntityFolderDetail removedFolder in e.RemovedItems)
                    {
                        actionDetails.Add(new EntityChangedAction
                        {
							Action = EntityChangeAction.RemoveExistingDockLayoutPane,
							
							EntityChangedDetail = new EntityChangedDetail
                            {
                                FolderGUID = removedFolder.FolderGuid,
                                EntityType = removedFolder.BaseEntityType,
                                EntityIntID = removedFolder.FolderYearIntID,
                                DocumentOrFolderName = removedFolder.BaseName,
                                StorageCategory = StorageTypeToStorageCategory(removedFolder.StorageAreaType),
                                IsDocumentOrPortal = (sender.SelectedItem as UIEntityFolderDetail).Type
                            }
                        });
                    }
                    // Added folders use the same add-path fields as the pure add case: template
                    // GUID and base entity ID, with no StorageCategory.
                    foreach (UIEntityFolderDetail addedFolder in e.AddedItems)
                    {
                        actionDetails.Add(new EntityChangedAction
                        {
                            Action = EntityChangeAction.AddNewDockLayoutPane,
                            EntityChangedDetail = new EntityChangedDetail
                            {
                                FolderGUID = addedFolder.FolderTemplateDetailGUID,
                                EntityType = addedFolder.BaseEntityType,
                                EntityIntID = addedFolder.BaseEntityIntID,
                                DocumentOrFolderName = addedFolder.BaseName,
                                IsDocumentOrPortal = (sender.SelectedItem as UIEntityFolderDetail).Type
                            }
                        });
                    }
                    // Unlike the pure add and remove cases, this title never carries the portal
                    // label; it uses only the remaining selection count.
                    if (sender.SelectedItems.Count == 1)
                    {
                        tabSmartPartInfoTitle = selectedEntityName + " - " + ((UIEntityFolderDetail)sender.SelectedItems[0]).BaseName;
                    }
                    else
                        tabSmartPartInfoTitle = selectedEntityName + " - " + Central.LeftNavbar_Const_MulipleFolder;
                    break;
                // Remove limited to the managed area: removed folders outside the App storage area
                // produce no action, so their panes get no removal request from this call.
                case SelectAction.RemoveFilesOfRemovedFoldersInManagedStorage:
                    foreach (UIEntityFolderDetail removedFolder in e.RemovedItems)
                    {
                        if (removedFolder.StorageAreaType == StorageType.App)
                            actionDetails.Add(new EntityChangedAction
                            {
								Action = EntityChangeAction.RemoveExistingDockLayoutPane,
								
								
								EntityChangedDetail = new EntityChangedDetail
                                {
                                    FolderGUID = removedFolder.FolderGuid,
                                    EntityType = removedFolder.BaseEntityType,
                                    EntityIntID = removedFolder.FolderYearIntID,
                                    DocumentOrFolderName = removedFolder.BaseName,
                                    StorageCategory = StorageTypeToStorageCategory(removedFolder.StorageAreaType),
                                    IsDocumentOrPortal = (sender.SelectedItem as UIEntityFolderDetail).Type
                                }
                            });
                    }
                    // isManagedFolderSelected and isExtendedStorageSelected are control fields
                    // read as they stand at this point. When no managed folder remains but the
                    // extended root is selected, the title names extended storage instead of
                    // counting folders.
                    if (!isManagedFolderSelected && isExtendedStorageSelected)
                    {
                        tabSmartPartInfoTitle = selectedEntityName + " - " + _Common.Const_ExtStorage;
                    }
                    else
                    {
                        if (sender.SelectedItems.Count == 1)
                        {
                            tabSmartPartInfoTitle = selectedEntityName + " - " + ((UIEntityFolderDetail)sender.SelectedItems[0]).BaseName;
                        }
                        else
                            tabSmartPartInfoTitle = selectedEntityName + " - " + Central.LeftNavbar_Const_MulipleFolder;
                    }


                    break;
                // Add limited to the managed area: only App-area folders among AddedItems get
                // panes. The title is always the multiple-folder label, whatever was added.
                case SelectAction.AddFilesOfAddedFoldersInManagedStorage:
                    foreach (UIEntityFolderDetail addedFolder in e.AddedItems)
                    {
                        if (addedFolder.StorageAreaType == StorageType.App)
                            actionDetails.Add(new EntityChangedAction
                            {
                                Action = EntityChangeAction.AddNewDockLayoutPane,
                                EntityChangedDetail = new EntityChangedDetail
                                {
                                    FolderGUID = addedFolder.FolderTemplateDetailGUID,
                                    EntityType = addedFolder.BaseEntityType,
                                    EntityIntID = addedFolder.BaseEntityIntID,
                                    DocumentOrFolderName = addedFolder.BaseName,
                                    IsDocumentOrPortal = (sender.SelectedItem as UIEntityFolderDetail).Type
                                }
                            });
                    }
                    tabSmartPartInfoTitle = selectedEntityName + " - " + Central.LeftNavbar_Const_MulipleFolder;
                    break;
                // Combined managed-area change: App-area removals first, then App-area additions.
                // Each uses the same fields as the single remove and add cases.
                case SelectAction.AddFilesOfAddedFoldersAndRemoveFilesOfRemovedFoldersInManagedStorage:
                    foreach (UIEntityFolderDetail removedFolder in e.RemovedItems)
                    {
                        if (removedFolder.StorageAreaType == StorageType.App)
                            actionDetails.Add(new EntityChangedAction
                            {
								Action = EntityChangeAction.RemoveExistingDockLayoutPane,
								
								EntityChangedDetail = new EntityChangedDetail
                                {
                                    FolderGUID = removedFolder.FolderGuid,
                                    EntityType = removedFolder.BaseEntityType,
                                    EntityIntID = removedFolder.FolderYearIntID,
                                    DocumentOrFolderName = removedFolder.BaseName,
                                    StorageCategory = StorageTypeToStorageCategory(removedFolder.StorageAreaType),
                                    IsDocumentOrPortal = (sender.SelectedItem as UIEntityFolderDetail).Type

                                }
                            });
                    }
                    foreach (UIEntityFolderDetail addedFolder in e.AddedItems)
                    {
                        if (addedFolder.StorageAreaType == StorageType.App)
                            actionDetails.Add(new EntityChangedAction
                            {
                                Action = EntityChangeAction.AddNewDockLayoutPane,
                                EntityChangedDetail = new EntityChangedDetail
                                {
                                    FolderGUID = addedFolder.FolderTemplateDetailGUID,
                                    EntityType = addedFolder.BaseEntityType,
                                    EntityIntID = addedFolder.BaseEntityIntID,
                                    DocumentOrFolderName = addedFolder.BaseName,
                                    IsDocumentOrPortal = (sender.SelectedItem as UIEntityFolderDetail).Type
                                }
                            });
                    }
                    tabSmartPartInfoTitle = selectedEntityName + " - " + Central.LeftNavbar_Const_MulipleFolder;
                    break;
                // Extended-area counterpart of the managed remove: only removed folders in the
                // Data storage area produce removal actions.
                case SelectAction.RemoveFilesOfRemovedFoldersInExtendedStorage:
                    foreach (UIEntityFolderDetail removedFolder in e.RemovedItems)
                    {
                        if (removedFolder.StorageAreaType == StorageType.Data)
                            actionDetails.Add(new EntityChangedAction
                            {
								Action = EntityChangeAction.RemoveExistingDockLayoutPane,
								
								
								
                                EntityChangedDetail = new EntityChangedDetail
                                {
                                    FolderGUID = removedFolder.FolderGuid,
                                    EntityType = removedFolder.BaseEntityType,
                                    EntityIntID = removedFolder.FolderYearIntID,
                                    DocumentOrFolderName = removedFolder.BaseName,
                                    StorageCategory = StorageTypeToStorageCategory(removedFolder.StorageAreaType),
                                    IsDocumentOrPortal = (sender.SelectedItem as UIEntityFolderDetail).Type
                                }
                            });
                    }
                    // Mirror of the managed rule: with no extended folder left and the managed
                    // root selected, the title names managed storage instead of a folder.
                    if (!isExtendedFolderSelected && isManagedStorageSelected)
                    {
                        tabSmartPartInfoTitle = selectedEntityName + " - " + _Common.Const_MangedStorage;
                    }
                    else
                    {
                        if (sender.SelectedItems.Count == 1)
                        {
                            tabSmartPartInfoTitle = selectedEntityName + " - " + ((UIEntityFolderDetail)sender.SelectedItems[0]).BaseName;
                        }
                        else
                            tabSmartPartInfoTitle = selectedEntityName + " - " + Central.LeftNavbar_Const_MulipleFolder;
                    }
                    break;
                // Only Data-area folders among AddedItems get new panes. Folders from the App area
                // are skipped silently.
                case SelectAction.AddFilesOfAddedFoldersInExtendedStorage:
                    foreach (UIEntityFolderDetail addedFolder in e.AddedItems)
                    {
                        if (addedFolder.StorageAreaType == StorageType.Data)
                            actionDetails.Add(new EntityChangedAction
                            {
                                Action = EntityChangeAction.AddNewDockLayoutPane,
                                EntityChangedDetail = new EntityChangedDetail
                                {
                                    FolderGUID = addedFolder.FolderTemplateDetailGUID,
                                    EntityType = addedFolder.BaseEntityType,
                                    EntityIntID = addedFolder.BaseEntityIntID,
                                    DocumentOrFolderName = addedFolder.BaseName,
                                    IsDocumentOrPortal = (sender.SelectedItem as UIEntityFolderDetail).Type
                                }
                            });
                    }
                    tabSmartPartInfoTitle = selectedEntityName + " - " + Central.LeftNavbar_Const_MulipleFolder;
                    break;
                // Combined extended-area change: removals before additions, and both are filtered
                // to the Data storage area.
                case SelectAction.AddFilesOfAddedFoldersAndRemoveFilesOfRemovedFoldersInExtendedStorage:
                    foreach (UIEntityFolderDetail removedFolder in e.RemovedItems)
                    {
                        if (removedFolder.StorageAreaType == StorageType.Data)
                            actionDetails.Add(new EntityChangedAction
                            {
								Action = EntityChangeAction.RemoveExistingDockLayoutPane,
								
								
								
								EntityChangedDetail = new EntityChangedDetail
                                {
                                    FolderGUID = removedFolder.FolderGuid,
                                    EntityType = removedFolder.BaseEntityType,
                                    EntityIntID = removedFolder.FolderYearIntID,
                                    DocumentOrFolderName = removedFolder.BaseName,
                                    StorageCategory = StorageTypeToStorageCategory(removedFolder.StorageAreaType),
                                    IsDocumentOrPortal = (sender.SelectedItem as UIEntityFolderDetail).Type
                                }
                            });
                    }
                    foreach (UIEntityFolderDetail addedFolder in e.AddedItems)
                    {
                        if (addedFolder.StorageAreaType == StorageType.Data)
                            actionDetails.Add(new EntityChangedAction
                            {
                                Action = EntityChangeAction.AddNewDockLayoutPane,
                                EntityChangedDetail = new EntityChangedDetail
                                {
                                    FolderGUID = addedFolder.FolderTemplateDetailGUID,
                                    EntityType = addedFolder.BaseEntityType,
                                    EntityIntID = addedFolder.BaseEntityIntID,
                                    DocumentOrFolderName = addedFolder.BaseName,
                                    IsDocumentOrPortal = (sender.SelectedItem as UIEntityFolderDetail).Type
                                }
                            });
                    }
                    tabSmartPartInfoTitle = selectedEntityName + " - " + Central.LeftNavbar_Const_MulipleFolder;
                    break;


            }
            // Can be empty. For example, an incremental case whose added or removed folders all
            // fall outside the filtered storage area returns no actions, though the title has
            // still been set.
            return actionDetails;
        }
        #endregion

    }
}
