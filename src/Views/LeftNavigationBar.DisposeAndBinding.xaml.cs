/*
 * Tears down the left navigation control, and binds its entity trees and quick-search text.
 * Dispose detaches the event handlers from the trees, filter boxes, lists, buttons, menus and
 * toggles, then releases templates, item sources, resources, child controls and the link to the
 * presenter, guarded by the isDisposed flag. BindLeftNavEntities puts a list of
 * StaffClientFolderEntity into the tree for one result type, sorted or not according to that
 * type's toggle button. UpdateGroupSearchMaskText turns an outlook bar group key into a label and
 * a type code and passes them through SetQuickSearchMaskText to the document workspace service.
 * Both that method and SetEnableDisableDeleteFavorite reach services through _presenter.WorkItem,
 * so they need _presenter, which Dispose clears.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using MELRILIX.Document.UI.Common.UIEntities;
using MELRILIX.Document.UI.DocumentCentral.Interface.Services;
using MELRILIX.Document.UI.Layout.Interface.Services;
using MELRILIX.Pfx.Document.Services;
using Microsoft.Practices.CompositeUI.SmartParts;
using FileService = MELRILIX.Pfx.Document.Services.FileService;

namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    [SmartPart]
    public sealed partial class LeftNavigationBar : UserControl, ILeftNavigationBar, IDisposable
    {
        /// <summary>
        /// Runs the teardown once, because the isDisposed guard skips the body on later calls. The
        /// steps go in this order: detach handlers; empty the outlook bar's groups and resources;
        /// null the templates and item sources; dispose the child controls and context menus; drop
        /// the cached entity lists; and last, cut the presenter link. The whole body sits in a try
        /// with an empty catch, so the first step that throws silently abandons the rest. The
        /// suppression attribute covers that general catch.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void Dispose()
        {
            if (!isDisposed)
            {
                try
                {
                    // Each removal uses -=, which does nothing for a delegate that is not
                    // attached, so this list can run without first checking what was wired up.
                    Loaded -= LeftNavigationBar_Loaded;
                    // The firm, office, business unit, staff and non-client trees share
                    // radTreeView_ContextMenuOpening, while the clients and saved-search trees
                    // have their own handlers. Each tree has to detach the same delegate it was
                    // given.
                    radTreeViewFirm.ContextMenuOpening -= radTreeView_ContextMenuOpening;
                    radTreeViewOffices.ContextMenuOpening -= radTreeView_ContextMenuOpening;
                    radTreeViewBusinessUnits.ContextMenuOpening -= radTreeView_ContextMenuOpening;
                    radTreeViewStaff.ContextMenuOpening -= radTreeView_ContextMenuOpening;
                    radTreeViewClients.ContextMenuOpening -= radTreeViewClients_ContextMenuOpening;
                    radTreeViewNonClients.ContextMenuOpening -= radTreeView_ContextMenuOpening;
                    radTreeViewSavedSearch.ContextMenuOpening -= radTreeViewSavedSearch_ContextMenuOpening;
                    radTreeViewSavedSearch.ItemPrepared -= radTreeViewSavedSearch_ItemPrepared;
                    radTreeViewOffices.Expanded -= radTreeViewOffices_Expanded;
                    radTreeViewOffices.SelectionChanged -= radTreeViewOffices_SelectionChanged;
                    radTreeViewBusinessUnits.Expanded -= radTreeViewBusinessUnits_Expanded;
                    radTreeViewBusinessUnits.SelectionChanged -= radTreeViewBusinessUnits_SelectionChanged;
                    radTreeViewFirm.SelectionChanged -= radTreeViewFirm_SelectionChanged;
                    radTreeViewFirm.Expanded -= radTreeViewFirm_Expanded;
                    radTreeViewFirm.ItemPrepared -= radTreeView_ItemPrepared;
                    radTreeViewClients.ItemPrepared -= radTreeView_ItemPrepared;
                    radTreeViewOffices.ItemPrepared -= radTreeView_ItemPrepared;
                    radTreeViewBusinessUnits.ItemPrepared -= radTreeView_ItemPrepared;
                    radTreeViewStaff.ItemPrepared -= radTreeView_ItemPrepared;
                    radTreeViewNonClients.ItemPrepared -= radTreeView_ItemPrepared;
                    // All six entity trees share On_File_Folder_Drop and, further down,
                    // radTreeViewClients_DragOver despite its name. Each tree has its own
                    // PreviewDragEnter handler.
                    radTreeViewFirm.Drop -= On_File_Folder_Drop;
                    radTreeViewOffices.Drop -= On_File_Folder_Drop;
                    radTreeViewBusinessUnits.Drop -= On_File_Folder_Drop;
                    radTreeViewStaff.Drop -= On_File_Folder_Drop;
                    radTreeViewClients.Drop -= On_File_Folder_Drop;
                    radTreeViewNonClients.Drop -= On_File_Folder_Drop;
                    radTreeViewFirm.PreviewDragEnter -= radTreeViewFirm_PreviewDragEnter;
                    radTreeViewOffices.PreviewDragEnter -= radTreeViewOffices_PreviewDragEnter;
                    radTreeViewBusinessUnits.PreviewDragEnter -= radTreeViewBusinessUnits_PreviewDragEnter;
                    radTreeViewClients.PreviewDragEnter -= radTreeViewClients_PreviewDragEnter;
                    radTreeViewStaff.PreviewDragEnter -= radTreeViewStaff_PreviewDragEnter;
                    radTreeViewNonClients.PreviewDragEnter -= radTreeViewNonClients_PreviewDragEnter;
                    radTreeViewFirm.DragOver -= radTreeViewClients_DragOver;
                    radTreeViewClients.DragOver -= radTreeViewClients_DragOver;
                    radTreeViewOffices.DragOver -= radTreeViewClients_DragOver;
                    radTreeViewBusinessUnits.DragOver -= radTreeViewClients_DragOver;
                    radTreeViewStaff.DragOver -= radTreeViewClients_DragOver;
                    radTreeViewNonClients.DragOver -= radTreeViewClients_DragOver;
                    radTreeViewClients.SelectionChanged -= radTreeViewClients_SelectionChanged;
                    radTreeViewClients.Expanded -= radTreeViewClients_Expanded;
                    radTreeViewStaff.SelectionChanged -= radTreeViewStaff_SelectionChanged;
                    radTreeViewStaff.Expanded -= radTreeViewStaff_Expanded;
                    radTreeViewNonClients.SelectionChanged -= radTreeViewNonClients_SelectionChanged;
                    radTreeViewNonClients.Expanded -= radTreeViewNonClients_Expanded;
                    radTreeViewSavedSearch.SelectionChanged -= radTreeViewSavedSearch_SelectionChanged;
                    radTreeViewSavedSearch.PreviewMouseLeftButtonDown -= PreparedItem_PreviewMouseLeftButtonDown;
                    xamOutlookBarLeftNavigation.SelectedGroupChanged -= xamOutlookBarLeftNavigation_SelectedGroupChanged;
                    // Both group-change handlers are removed here, whichever of them is attached
                    // at the moment.
                    xamOutlookBarLeftNavigation.SelectedGroupChanged -= xamOutlookBarLeftNavigation_SelectedGroupChanged_AfterCustomizationLoad;
                    // The per-group mouse handlers have to be detached here, before RemoveRange
                    // below empties Groups. After that point this loop would find no groups, and
                    // the handlers would stay on the removed group objects.
                    foreach (var item in xamOutlookBarLeftNavigation.Groups)
                    {
                        item.PreviewMouseLeftButtonDown -= this.item_PreviewMouseLeftButtonDown;
                    }
                    this.lbxFavoriteEntities.KeyUp -= this.lbxFavoriteEntities_KeyUp;
                    this.lbxFavoriteEntities.KeyDown -= this.lbxFavoriteEntities_KeyUp;
                    this.lbxFavoriteEntities.MouseLeftButtonUp -= this.lbxFavoriteEntities_MouseLeftButtonUp;
                    this.lbxFavoriteEntities.ContextMenuOpening -= this.lbxFavoriteEntities_ContextMenuOpening;
                    txtClientFilter.PreviewKeyDown -= txtClientFilter_PreviewKeyDown;
                    listClient.PreviewKeyDown -= listClient_PreviewKeyDown;
                    txtClientFilter.TextChanged -= txtClientFilter_TextChanged;
                    listClient.PreviewMouseLeftButtonUp -= listClient_PreviewMouseLeftButtonUp;
                    txtClientFilter.LostFocus -= txtClientFilter_LostFocus;
                    listClient.LostFocus -= listClient_LostFocus;
                    listClient.PreviewMouseLeftButtonDown -= listClient_PreviewMouseLeftButtonDown;
                    txtStaffFilter.PreviewKeyDown -= txtStaffFilter_PreviewKeyDown;
                    listStaff.PreviewKeyDown -= listStaff_PreviewKeyDown;
                    txtStaffFilter.TextChanged -= txtStaffFilter_TextChanged;
                    listStaff.PreviewMouseLeftButtonUp -= listStaff_PreviewMouseLeftButtonUp;
                    txtStaffFilter.LostFocus -= txtStaffFilter_LostFocus;
                    listStaff.LostFocus -= listStaff_LostFocus;
                    listStaff.PreviewMouseLeftButtonDown -= listStaff_PreviewMouseLeftButtonDown;
                    txtNonClientFilter.PreviewKeyDown -= txtNonClientFilter_PreviewKeyDown;
                    listNonclient.PreviewKeyDown -= listNonclient_PreviewKeyDown;
                    txtNonClientFilter.TextChanged -= txtNonClientFilter_TextChanged;
                    listNonclient.PreviewMouseLeftButtonUp -= listNonclient_PreviewMouseLeftButtonUp;
                    txtNonClientFilter.LostFocus -= txtNonClientFilter_LostFocus;
                    listNonclient.LostFocus -= listNonclient_LostFocus;
                    listNonclient.PreviewMouseLeftButtonDown -= listNonclient_PreviewMouseLeftButtonDown;
                    txtOfficeBusinessUnitFilter.LostFocus -= txtOfficeBusinessUnitFilter_LostFocus;
                    listBusinessUnit.LostFocus -= listBusinessUnit_LostFocus;
                    txtOfficeBusinessUnitFilter.PreviewKeyDown -= txtOfficeBusinessUnitFilter_PreviewKeyDown;
                    listBusinessUnit.PreviewKeyDown -= listBusinessUnit_PreviewKeyDown;
                    txtOfficeBusinessUnitFilter.TextChanged -= txtOfficeBusinessUnitFilter_TextChanged;
                    listBusinessUnit.PreviewMouseLeftButtonUp -= listBusinessUnit_PreviewMouseLeftButtonUp;
                    listBusinessUnit.PreviewMouseLeftButtonDown -= listBusinessUnit_PreviewMouseLeftButtonDown;
                    expanderStaffListOptions.Expanded -= this.PFXExpander_Expanded;
                    expanderClientListOptions.Expanded -= this.PFXExpander_Expanded;
                    expanderNonClientListOptions.Expanded -= this.PFXExpander_Expanded;
                    btnRefreshBusinessUnit.Click -= btnRefreshBusinessUnit_Click;
                    btnExpandAllBusinessUnit.Click -= btnExpandAllBusinessUnit_Click;
                    btnCollapseAllBusinessUnit.Click -= btnCollapseAllBusinessUnit_Click;
                    btnRefreshStaff.Click -= btnRefreshStaff_Click;
                    btnExpandAllStaff.Click -= btnExpandAllStaff_Click;
                    btnCollapseAllStaff.Click -= btnCollapseAllStaff_Click;
                    btnRefreshClients.Click -= btnRefreshClients_Click;
                    btnExpandAllClients.Click -= btnExpandAllClients_Click;
                    btnCollapseAllClients.Click -= btnCollapseAllClients_Click;
                    btnRefreshNonClients.Click -= btnRefreshNonClients_Click;
                    btnExpandAllNonClients.Click -= btnExpandAllNonClients_Click;
                    btnCollapseAllNonClients.Click -= btnCollapseAllNonClients_Click;
                    mnuAddDcouments.Click -= mnuAddDcouments_Click;
                    mnuRemoveFavorite.Click -= mnuRemoveFavorite_Click;
                    mnuManagePortal.Click -= mnuManagePortal_Click;
                    mnuViewAllFiles.Click -= mnuViewFiles_Click;
                    // These are the toggles whose IsChecked value BindLeftNavEntities reads to
                    // decide whether a tree is sorted.
                    togglebtnClients.Checked -= togglebtnClients_Checked;
                    togglebtnClients.Unchecked -= togglebtnClients_Unchecked;

                    togglebtnStaff.Checked -= togglebtnStaff_Checked;
                    togglebtnStaff.Unchecked -= togglebtnStaff_Unchecked;

                    togglebtnNonClients.Checked -= togglebtnNonClients_Checked;
                    togglebtnNonClients.Unchecked -= togglebtnNonClients_Unchecked;

                    togglebtnBusinessUnit.Checked -= togglebtnBusinessUnit_Checked;
                    togglebtnBusinessUnit.Unchecked -= togglebtnBusinessUnit_Unchecked;

                    // RemoveRange from index 0 over Count removes all groups in one call. The
                    // bar's merged dictionaries and resources are then emptied and released, along
                    // with its style.
                    xamOutlookBarLeftNavigation.Groups.RemoveRange(0, xamOutlookBarLeftNavigation.Groups.Count);
                    xamOutlookBarLeftNavigation.Resources.MergedDictionaries.Clear();
                    xamOutlookBarLeftNavigation.Resources.Clear();
                    xamOutlookBarLeftNavigation.Resources = null;
                    xamOutlookBarLeftNavigation.Style = null;

                    this.radTreeViewFirm.ItemTemplate = null;
                    this.radTreeViewOffices.ItemTemplate = null;
                    this.radTreeViewBusinessUnits.ItemTemplate = null;
                    this.radTreeViewStaff.ItemTemplate = null;
                    this.radTreeViewClients.ItemTemplate = null;
                    this.radTreeViewNonClients.ItemTemplate = null;
                    this.radTreeViewSavedSearch.ItemTemplate = null;

                    // Setting ItemsSource to null lets each tree and list drop its references to
                    // the entity collections, whose backing fields are nulled further down.
                    this.radTreeViewFirm.ItemsSource = null;
                    this.radTreeViewOffices.ItemsSource = null;
                    this.radTreeViewBusinessUnits.ItemsSource = null;
                    this.radTreeViewStaff.ItemsSource = null;
                    this.radTreeViewClients.ItemsSource = null;
                    this.radTreeViewNonClients.ItemsSource = null;
                    this.radTreeViewSavedSearch.ItemsSource = null;

                    this.listClient.ItemsSource = null;
                    this.listStaff.ItemsSource = null;
                    this.listNonclient.ItemsSource = null;
                    this.listBusinessUnit.ItemsSource = null;

                    // The child controls are disposed in groups by navigation pane. A Dispose that
                    // throws lands in the empty catch and skips every later step, including the
                    // presenter unlink.
                    btnRefreshBusinessUnit.Dispose();
                    btnExpandAllBusinessUnit.Dispose();
                    btnCollapseAllBusinessUnit.Dispose();
                    txtOfficeBusinessUnitFilter.Dispose();

                    btnRefreshStaff.Dispose();
                    btnExpandAllStaff.Dispose();
                    btnCollapseAllStaff.Dispose();
                    listStaff.Dispose();

                    btnRefreshClients.Dispose();
                    btnExpandAllClients.Dispose();
                    btnCollapseAllClients.Dispose();
                    txtClientFilter.Dispose();

                    btnRefreshNonClients.Dispose();
                    btnExpandAllNonClients.Dispose();
                    btnCollapseAllNonClients.Dispose();
                    txtNonClientFilter.Dispose();
                    listNonclient.Dispose();

                    this.lbxFavoriteEntities.ContextMenu = null;
                    this.lbxFavoriteEntities.ItemTemplate = null;
                    this.lbxFavoriteEntities.Dispose();

                    expanderBU.Dispose();
                    expanderStaffListOptions.Dispose();
                    expanderClientListOptions.Dispose();
                    expanderNonClientListOptions.Dispose();

                    // The context menus are disposed first and only then set to null. Swapping
                    // these two blocks would call Dispose on null fields.
                    this.leftTreeViewContextMenuFirm.Dispose();
                    this.leftTreeViewContextMenuOffice.Dispose();
                    this.leftTreeViewContextMenuBusinessUnit.Dispose();
                    this.leftTreeViewContextMenuStaff.Dispose();
                    this.leftTreeViewContextMenuClient.Dispose();
                    this.leftTreeViewContextMenuNonClient.Dispose();

                    this.leftTreeViewContextMenuFirm = null;
                    this.leftTreeViewContextMenuOffice = null;
                    this.leftTreeViewContextMenuBusinessUnit = null;
                    this.leftTreeViewContextMenuStaff = null;
                    this.leftTreeViewContextMenuClient = null;
                    this.leftTreeViewContextMenuNonClient = null;
                    _entities = null;
                    _staffEntities = null;
                    _nonCliententities = null;
                    _businessUnitsList = null;
                    _businessUnitsListComplete = null;

                    this.loadingAnimation.Style = null;
                    // Clearing Content removes the control's visual tree before the control's own
                    // resources are emptied.
                    this.Content = null;

                    this.Resources.MergedDictionaries.Clear();
                    this.Resources.Clear();
                    this.Resources = null;
                    // The presenter's View is cleared while _presenter is still set, so reversing
                    // these two lines would dereference null. If _presenter is already null, the
                    // exception goes to the catch; because this is the last step, nothing is
                    // skipped.
                    _presenter.View = null;
                    _presenter = null;
                }
                catch
                {
                }
            }
            // The flag is set outside the try. A teardown cut short by an exception still counts
            // as done, and a second call will not retry it.
            isDisposed = true;
        }

        /// <summary>
        /// Rebinds the tree for one result type to the given list, and a null list becomes an empty
        /// one so the tree is emptied rather than left with old items. When the type's toggle is
        /// checked, the tree gets a new list ordered by GetEntityDisplayName(Name, EntityID);
        /// otherwise it gets the caller's list itself. For example, display names "Beta" and
        /// "Alpha" show as Alpha, Beta with the toggle on and as Beta, Alpha with it off. Any
        /// ResultType other than these four changes nothing.
        /// </summary>
        private void BindLeftNavEntities(List<StaffClientFolderEntity> entities, FileService.ResultType type)
        {
            if (entities == null)
                entities = new List<StaffClientFolderEntity>();

            switch (type)
            {
                case FileService.ResultType.Client:
                    // ItemsSource is nulled first so the tree rebuilds even when the same list
                    // instance is passed again, since assigning an identical reference raises no
                    // change.
                    radTreeViewClients.ItemsSource = null;
                    // IsChecked.Value throws InvalidOperationException when the toggle is in its
                    // null, indeterminate state, so the toggle has to hold true or false here.
                    // OrderBy is stable, so entities with equal display names keep their incoming
                    // order.
                    radTreeViewClients.ItemsSource = togglebtnClients.IsChecked.Value ? entities.OrderBy((StaffClientFolderEntity c) => GetEntityDisplayName(c.Name, c.EntityID)).ToList() : entities;
                    break;
                case FileService.ResultType.Staff:
                    radTreeViewStaff.ItemsSource = null;
                    radTreeViewStaff.ItemsSource = togglebtnStaff.IsChecked.Value ? entities.OrderBy((StaffClientFolderEntity c) => GetEntityDisplayName(c.Name, c.EntityID)).ToList() : entities;
                    break;
                case FileService.ResultType.NonClient:
                    radTreeViewNonClients.ItemsSource = null;
                    radTreeViewNonClients.ItemsSource = togglebtnNonClients.IsChecked.Value ? entities.OrderBy((StaffClientFolderEntity c) => GetEntityDisplayName(c.Name, c.EntityID)).ToList() : entities;
                    break;
                case FileService.ResultType.BusinessUnit:
                    radTreeViewBusinessUnits.ItemsSource = null;
                    radTreeViewBusinessUnits.ItemsSource = togglebtnBusinessUnit.IsChecked.Value ? entities.OrderBy((StaffClientFolderEntity c) => GetEntityDisplayName(c.Name, c.EntityID)).ToList() : entities;
                    break;
            }
        }

        /// <summary>
        /// Maps an outlook bar group key to a one-letter entity type code and shows it in the quick
        /// search mask with entity id 0. For instance, "Non-Clients" gives type "N" and the text
        /// "Search Non-Clients". Matching is exact and case-sensitive, so "clients" falls to the
        /// default, which passes an empty key and type and leaves the text as "Search " with a
        /// trailing space.
        /// </summary>
        private void UpdateGroupSearchMaskText(string outlookBarGroupKey)
        {
            string searchEntityType = string.Empty;
            string searchEntityKey = string.Empty;
            switch (outlookBarGroupKey)
            {

                case "Staff":
                    searchEntityKey = outlookBarGroupKey;
                    searchEntityType = "S";
                    break;
                case "Clients":
                    searchEntityKey = outlookBarGroupKey;
                    searchEntityType = "C";
                    break;
                case "Non-Clients":
                    searchEntityKey = outlookBarGroupKey;
                    searchEntityType = "N";
                    break;
                case "BusinessUnits":
                    searchEntityKey = outlookBarGroupKey;
                    searchEntityType = "U";
                    break;
                case "Offices":
                    searchEntityKey = outlookBarGroupKey;
                    searchEntityType = "O";
                    break;
                case "Firm":
                    searchEntityKey = outlookBarGroupKey;
                    searchEntityType = "F";
                    break;
                default:
                    searchEntityKey = "";
                    searchEntityType = string.Empty;
                    break;
            }
            SetQuickSearchMaskText(searchEntityKey, searchEntityType, 0);
        }

        /// <summary>
        /// Looks up IDocumentWorkspaceService from the presenter's WorkItem on each call and puts
        /// "Search " in front of searchText. If Get returns null, nothing is updated. _presenter
        /// has to be set, and Dispose sets it to null, so a call after Dispose throws.
        /// </summary>
        private void SetQuickSearchMaskText(string searchText, string entityType, long entityIntID)
        {
            IDocumentWorkspaceService docWorkspaceService = _presenter.WorkItem.Services.Get<IDocumentWorkspaceService>();
            if (docWorkspaceService != null)
            {
                docWorkspaceService.SetSearchMaskText($"Search {searchText}", entityType, entityIntID);
            }
        }

        /// <summary>
        /// Passes the flag on to the IFavouriteService looked up from the presenter's WorkItem. The
        /// result is used without a null check, unlike in SetQuickSearchMaskText, so the service is
        /// expected to be present and _presenter not yet cleared by Dispose.
        /// </summary>
        private void SetEnableDisableDeleteFavorite(bool isEnableDeleteFavorite)
        {
            var _favouriteService = _presenter.WorkItem.Services.Get<IFavouriteService>();
            _favouriteService.SetEnableDisableDeleteFavorite(isEnableDeleteFavorite);
        }
    }
}
