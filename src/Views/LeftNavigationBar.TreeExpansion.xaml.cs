/*
 * Lazily fills the three navigation trees (offices, business units and staff) with folder nodes
 * when a node is expanded. The three handlers share one pattern: expanding a top-level entity node
 * fetches its folder list from the presenter and caches it on the entity, and expanding a folder
 * node reuses the owning entity's cached list to pick the children. After either case, an
 * expansion triggered during load hands the relevant list and the expanded item to
 * SelectFolderDuringLoad. Any failure is shown to the user as an error message instead of escaping
 * the event handler.
 */
using MELRILIX.Document.UI.Common;
using MELRILIX.Document.UI.Common.UIClasses;
using MELRILIX.Pfx.Document.Services.ClientService;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.SmartParts;
using Telerik.Windows;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using MELRILIX.Document.UI.Common.UIEntities;
using Telerik.Windows.Controls;

namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    public sealed partial class LeftNavigationBar : ILeftNavigationBar
    {
        #region ManageLibraries
       
        /// <summary>
        /// Handles expansion in the office tree; the business-unit and staff handlers below mirror
        /// it step for step, so a change to one usually belongs in all three.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void radTreeViewOffices_Expanded(object sender, RadRoutedEventArgs e)
        {
            try
            {
                // The event can bubble from any descendant, so OriginalSource is the item that
                // actually expanded, not the tree that raised the event.
                if (e.OriginalSource == null) return;
                var item = e.OriginalSource as RadTreeViewItem;
                var officeFolderEntity = item.Item as OfficeFolderEntity;
                var uiEntityFolderDetail = item.Item as UIEntityFolderDetail;

                // Stays empty when the item is neither an entity nor a folder, so a load-time
                // selection then searches nothing.
                var selectedFolderDetailEntityList = new List<UIEntityFolderDetail>();

                if (officeFolderEntity != null)
                {
                    // The folder list is fetched again and replaced on every expansion of an
                    // office node, so sub-item expansions below always read the most recent fetch.
                    // Offices pass Guid.Empty where the business-unit handler passes
                    // BusinessUnitGuid.
                    officeFolderEntity.UIEntityFolderDetailList = _presenter.GetEntityFolderList(_firmIntID, EntityType.Office,officeFolderEntity.OfficeIntID,officeFolderEntity.OfficeGuid, Guid.Empty,officeFolderEntity.UniqueGuid, officeFolderEntity.OfficeName, officeFolderEntity.EntityGuid);
                    selectedFolderDetailEntityList = officeFolderEntity.UIEntityFolderDetailList;
                    // When the only storage area is Permanent, that level is skipped and its
                    // level-1 folders hang straight under the office; for example, a list holding
                    // one Permanent entry shows its folders directly, while a list with Permanent
                    // plus another area shows both level-0 entries.
                    if (officeFolderEntity.UIEntityFolderDetailList.Count == 1 && officeFolderEntity.UIEntityFolderDetailList.Any(x => x.StorageAreaType == StorageType.Permanent))
                    {
                        var documentFolders = officeFolderEntity.UIEntityFolderDetailList.FirstOrDefault(x => x.StorageAreaType == StorageType.Permanent).UIEntityFolderDetailList.Where(x => x.FolderLevel == 1);
                        item.ItemsSource = documentFolders.ToList();
                    }
                    else
                    {
                        item.ItemsSource = officeFolderEntity.UIEntityFolderDetailList.Where(x => x.FolderLevel == 0).ToList();
                    }
                }
                else if (uiEntityFolderDetail != null) // sub items
                {
                    // Folder nodes carry no reference to their office, so the owning office is
                    // found by OfficeIntID in the tree's source collection. The cast throws
                    // InvalidCastException if that collection is not a List<OfficeFolderEntity>,
                    // and First throws InvalidOperationException if no office matches; both land
                    // in the general catch.
                    var officeFolderEntityList = (List<OfficeFolderEntity>)radTreeViewOffices.Items.SourceCollection;
                    var currentoffice = officeFolderEntityList.Where(office => office.OfficeIntID == uiEntityFolderDetail.OfficeIntID).First();
                    // The office's cached list from its own earlier expansion is used, not a fresh
                    // fetch.
                    selectedFolderDetailEntityList = currentoffice.UIEntityFolderDetailList;
                    //if the folder clicked is documentfolder
                    if (uiEntityFolderDetail.FolderLevel == 0)
                    {
                        // A level-0 node is a storage area, and its children are its own level-1
                        // folders.
                        item.ItemsSource = uiEntityFolderDetail.UIEntityFolderDetailList.Where(x => x.FolderLevel == 1).ToList();
                    }
                    else
                    {
                        // Deeper folders are looked up in the storage area of the same type, then
                        // filtered to entries whose ParentFolderGUID is this folder's
                        // FolderTemplateDetailGUID. This query has no ToList, so it stays deferred
                        // and runs when the tree enumerates it.
                        var uiEntityFolderDetailList = currentoffice.UIEntityFolderDetailList.FirstOrDefault(x => x.StorageAreaType == uiEntityFolderDetail.StorageAreaType);
                        item.ItemsSource = uiEntityFolderDetailList.UIEntityFolderDetailList.Where(x => x.ParentFolderGUID == uiEntityFolderDetail.FolderTemplateDetailGUID);
                    }
                }
                // Only expansions made while loading restore a saved selection, and only when the
                // saved string differs from the literal compared here. new Guid throws
                // FormatException on malformed text, which the general catch reports.
                if (expandCallFromLoad && documentCentralSettings.SelectedFolderGuids != "00000000-0000-0000-0000-000000000000")
                {
                    SelectFolderDuringLoad(selectedFolderDetailEntityList, new Guid(documentCentralSettings.SelectedFolderGuids), item);
                }
            }
            catch (DocumentUIException documentUiException)
            {
                // DocumentUIException is passed whole so the helper can format it; all other
                // exceptions below show only their Message.
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, documentUiException);
            }
            catch (Exception exception)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, exception.Message);
            }
        }
        /// <summary>
        /// Same flow as the office handler, but items are StaffClientFolderEntity keyed by
        /// EntityIntID and fetched with EntityType.BusinessUnit.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void radTreeViewBusinessUnits_Expanded(object sender, RadRoutedEventArgs e)
        {
            try
            {
                if (e.OriginalSource == null) return;
                var item = e.OriginalSource as RadTreeViewItem;
                var buFolderEntity = item.Item as StaffClientFolderEntity;
                var uiEntityFolderDetail = item.Item as UIEntityFolderDetail;

                var selectedFolderDetailEntityList = new List<UIEntityFolderDetail>();
                if (buFolderEntity != null)
                {
                    // Unlike the office and staff handlers, this passes the unit's
                    // BusinessUnitGuid instead of Guid.Empty.
                    buFolderEntity.UIEntityFolderDetailList = _presenter.GetEntityFolderList(_firmIntID, EntityType.BusinessUnit,buFolderEntity.EntityIntID, buFolderEntity.OfficeGuid,buFolderEntity.BusinessUnitGuid, buFolderEntity.UniqueGuid, buFolderEntity.Name, buFolderEntity.EntityGuid);
                    selectedFolderDetailEntityList = buFolderEntity.UIEntityFolderDetailList;
                    // The same shortcut applies: a single Permanent storage area is collapsed so
                    // its level-1 folders sit directly under the unit.
                    if (buFolderEntity.UIEntityFolderDetailList.Count == 1 && buFolderEntity.UIEntityFolderDetailList.Any(x => x.StorageAreaType == StorageType.Permanent))
                    {
                        var documentFolders = buFolderEntity.UIEntityFolderDetailList.FirstOrDefault(x => x.StorageAreaType == StorageType.Permanent).UIEntityFolderDetailList.Where(x => x.FolderLevel == 1);
                        item.ItemsSource = documentFolders.ToList();
                    }
                    else
                    {
                        item.ItemsSource = buFolderEntity.UIEntityFolderDetailList.Where(x => x.FolderLevel == 0).ToList();
                    }
                }
                else if (uiEntityFolderDetail != null) // sub items
                {
                    // The owning unit is matched on the folder's BusinessUnitIntID against each
                    // unit's EntityIntID, so folders must carry that id for this lookup to
                    // succeed.
                    var buFolderEntityList = (List<StaffClientFolderEntity>)radTreeViewBusinessUnits.Items.SourceCollection;
                    var currentBusinessUnit = buFolderEntityList.Where(businessUnit => businessUnit.EntityIntID == uiEntityFolderDetail.BusinessUnitIntID).First();
                    selectedFolderDetailEntityList = currentBusinessUnit.UIEntityFolderDetailList;
                    //if the folder clicked is documentfolder
                    if (uiEntityFolderDetail.FolderLevel == 0)
                    {
                        item.ItemsSource = uiEntityFolderDetail.UIEntityFolderDetailList.Where(x => x.FolderLevel == 1).ToList();
                    }
                    else
                    {
                        var uiEntityFolderDetailList = currentBusinessUnit.UIEntityFolderDetailList.FirstOrDefault(x=>x.StorageAreaType == uiEntityFolderDetail.StorageAreaType);
                        // The result is deferred just like the office case, so it reads the cached
                        // unit list at the moment the tree enumerates it.
                        item.ItemsSource = uiEntityFolderDetailList.UIEntityFolderDetailList.Where(x => x.ParentFolderGUID == uiEntityFolderDetail.FolderTemplateDetailGUID);
                    }
                }
                // Uses the same load-time restore rule as the office handler.
                if (expandCallFromLoad && documentCentralSettings.SelectedFolderGuids != "00000000-0000-0000-0000-000000000000")
                {
                    SelectFolderDuringLoad(selectedFolderDetailEntityList, new Guid(documentCentralSettings.SelectedFolderGuids), item);
                }
            }
            catch (DocumentUIException documentUiException)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, documentUiException);
            }
            catch (Exception exception)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, exception.Message);
            }
        }
        /// <summary>
        /// Same flow again for staff; entities are StaffClientFolderEntity like business units, but
        /// fetched with EntityType.Staff.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void radTreeViewStaff_Expanded(object sender, RadRoutedEventArgs e)
        {
            try
            {
                if (e.OriginalSource == null) return;
                var item = e.OriginalSource as RadTreeViewItem;
                var staffFolderEntity = item.Item as StaffClientFolderEntity;
                var uiEntityFolderDetail = item.Item as UIEntityFolderDetail;
                var selectedFolderDetailEntityList = new List<UIEntityFolderDetail>();
                if (staffFolderEntity != null)
                {
                    // Staff pass Guid.Empty in the business-unit slot, as offices do.
                    staffFolderEntity.UIEntityFolderDetailList = _presenter.GetEntityFolderList(_firmIntID, EntityType.Staff,staffFolderEntity.EntityIntID,staffFolderEntity.OfficeGuid,Guid.Empty,staffFolderEntity.UniqueGuid, staffFolderEntity.Name, staffFolderEntity.EntityGuid);
                    selectedFolderDetailEntityList = staffFolderEntity.UIEntityFolderDetailList;
                    // The same shortcut applies: a single Permanent storage area is skipped in
                    // favour of its level-1 folders.
                    if (staffFolderEntity.UIEntityFolderDetailList.Count == 1 && staffFolderEntity.UIEntityFolderDetailList.Any(x => x.StorageAreaType == StorageType.Permanent))
                    {
                        var documentFolders = staffFolderEntity.UIEntityFolderDetailList.FirstOrDefault(x => x.StorageAreaType == StorageType.Permanent).UIEntityFolderDetailList.Where(x => x.FolderLevel == 1);
                        item.ItemsSource = documentFolders.ToList();
                    }
                    else
                    {
                        item.ItemsSource = staffFolderEntity.UIEntityFolderDetailList.Where(x => x.FolderLevel == 0).ToList();
                    }
                }
                else if (uiEntityFolderDetail != null) // sub items
                {
                    // The owning staff entry is found by matching the folder's StaffIntID to
                    // EntityIntID. First throws when nothing matches, and the error is reported
                    // through the general catch.
                    var staffFolderEntityEntityList = (List<StaffClientFolderEntity>)radTreeViewStaff.Items.SourceCollection;
                    var currentStaff = staffFolderEntityEntityList.Where(staffFolder => staffFolder.EntityIntID == uiEntityFolderDetail.StaffIntID).First();
                    selectedFolderDetailEntityList = currentStaff.UIEntityFolderDetailList;
                    //if the folder clicked is documentfolder
                    if (uiEntityFolderDetail.FolderLevel == 0)
                    {
                        // Expanding a storage-area node lists its level-1 folders.
                        item.ItemsSource = uiEntityFolderDetail.UIEntityFolderDetailList.Where(x => x.FolderLevel == 1).ToList();
                    }
                    else
                    {
                        // Deeper folders take their children from the matching storage area of the
                        // staff's cached list.
                        var uiEntityFolderDetailList = currentStaff.UIEntityFolderDetailList.FirstOrDefault(x => x.StorageAreaType == uiEntityFolderDetail.StorageAreaType);
                        item.ItemsSource = uiEntityFolderDetailList.UIEntityFolderDetailList.Where(x => x.ParentFolderGUID == uiEntityFolderDetail.FolderTemplateDetailGUID);
                    }
                }
                // Uses the same load-time restore rule as the other two handlers.
                if (expandCallFromLoad && documentCentralSettings.SelectedFolderGuids != "00000000-0000-0000-0000-000000000000")
                {
                    SelectFolderDuringLoad(selectedFolderDetailEntityList, new Guid(documentCentralSettings.SelectedFolderGuids), item);
                }
            }
            catch (DocumentUIException documentUiException)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, documentUiException);
            }
            catch (Exception exception)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, exception.Message);
            }
        }
        #endregion
    }
}
