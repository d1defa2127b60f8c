/*
 * Handles selection, expansion and saved-search interactions in the left navigation bar. Picking
 * an item in an entity tree (firm, office, business unit, client, non-client, staff) first clears
 * the selection in the other trees. It then reads the ID, name and GUIDs either from a
 * folder-detail node or from an entity-level folder entity, updates the quick-search mask text,
 * raises the presenter's entity-changed event and records the selection with
 * SetSelectedEntityItem. Expanding a section records a list option and triggers a one-time load of
 * the client, staff and non-client lists into shared fields. Saved-search tree items get a click
 * handler and a context menu; removing a saved search deletes it through the presenter, updates
 * _savedSearchList, rebinds the tree, reselects a neighbour and raises SavedSearchDeleted.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Input;
using MELRILIX.Document.UI.Common.UIClasses;
using MELRILIX.Document.UI.Common.UIEntities;
using MELRILIX.Document.UI.DocumentCentral.Interface.Services;
using MELRILIX.Document.UI.DocumentCentral.UIClasses;
using MELRILIX.Pfx.Document.Services.ClientService;
using MELRILIX.CommonUI.FAM.Interface.Services;
using MELRILIX.Pfx.Document.Services.FileService;
using MELRILIX.Pfx.Document.Services.SearchService;
using Microsoft.Practices.CompositeUI.SmartParts;
using MELRILIX.Document.UI.Common;
using MELRILIX.CommonUIFramework.Controls;
using Melrilix.Document.Ui.Resources;
using Microsoft.Practices.CompositeUI.Utility;
using MELRILIX.Pfx.Document.Services.AdminService;
using MELRILIX.CommonUIFramework.Infrastructure.Library.PfxCursors;
using Telerik.Windows.Controls;
using SearchService = MELRILIX.Pfx.Document.Services.SearchService;
using FileService = MELRILIX.Pfx.Document.Services.FileService;

namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    /// <summary>
    /// Interaction logic for LeftNavigationBar.xaml
    /// </summary>
    public sealed partial class LeftNavigationBar : System.Windows.Controls.UserControl, ILeftNavigationBar, IDisposable
    {
        /// <summary>
        /// Handles the entity change event generated from the client/non-client/staff tree views.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="searchEntityType"></param>
        /// <param name="docEntityType"></param>
        /// <param name="displayOrder"></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void RadTreeViewEntityItemChanged(object item, SearchService.EntityType searchEntityType, FileService.EntityType docEntityType, SearchService.FavouriteEntityDisplayOrder displayOrder)
        {
            // Any failure in the steps below, including a null from a failed cast being
            // dereferenced, is passed to ExceptionHelper.Handle, so the event handler never
            // propagates an exception.
            try
            {
                //Clear the selected item counter of other tree views. 
                ClearSelectedTreeViewItems(searchEntityType);
                // Clearing runs before this check, so a null item still clears the other trees and
                // then returns without raising an entity change or recording a selection.
                if (item == null)
                {
                    return;
                }

                // The item has one of two shapes. A UIEntityFolderDetail is a folder node under an
                // entity, handled in the else branch. Anything else is treated as an entity-level
                // folder entity, for which the `as` cast gives null and the first branch runs.
                UIEntityFolderDetail uiEntityFolderDetail = item as UIEntityFolderDetail;
                // intId stays 0 when no case assigns it, as for ClientGroup and StaffGroup in the
                // folder-detail branch; entityName stays empty only if a source property is empty.
                long intId = 0;
                string entityName = string.Empty;
                if (uiEntityFolderDetail == null)
                {
                    // These stay Guid.Empty unless a branch sets them: the firm branch sets only
                    // ID, the office branch leaves buID empty, and the staff/client branch sets
                    // all three.
                    Guid ID = Guid.Empty;
                    Guid officeID = Guid.Empty;
                    Guid buID = Guid.Empty;

                    //Items are being provided as folder entities.
                    if (searchEntityType == SearchService.EntityType.Firm)
                    {
                        // The class is chosen from searchEntityType, not from the item's runtime
                        // type. If the item is not a FirmFolderEntity, firmItem is null, the next
                        // line throws and the catch reports it.
                        FirmFolderEntity firmItem = item as FirmFolderEntity;
                        ID = firmItem.EntityGuid;
                        entityName = firmItem.FirmName;
                        intId = firmItem.FirmIntID;
                    }
                    else if (searchEntityType == SearchService.EntityType.Office)
                    {
                        // Office items carry both an entity GUID and a separate office GUID; both
                        // are passed on to SetSelectedEntityItem.
                        OfficeFolderEntity officeItem = item as OfficeFolderEntity;
                        ID = officeItem.EntityGuid;
                        officeID = officeItem.OfficeGuid;
                        entityName = officeItem.OfficeName;
                        intId = officeItem.OfficeIntID;
                    }
                    else
                    {
                        // Every type other than Firm and Office, such as BusinessUnit, Client,
                        // NonClient or Staff, is read as a StaffClientFolderEntity.
                        StaffClientFolderEntity businessItem = item as StaffClientFolderEntity;
                        ID = businessItem.EntityGuid;
                        officeID = businessItem.OfficeGuid;
                        buID = businessItem.BusinessUnitGuid;
                        entityName = businessItem.Name;
                        intId = businessItem.EntityIntID;
                    }

                    // The mask text is built from the entity name, the single-character code that
                    // ToChar gives for the search entity type, and the int ID.
                    SetQuickSearchMaskText(entityName,
                        searchEntityType.ToChar().ToString(),
                        intId);

                    // For an entity-level selection, no folder is involved, so the folder template
                    // GUID is Guid.Empty and the folder name is empty.
                    _presenter.InvokeEntityChangedEvent(docEntityType, intId,
                                                        Guid.Empty, string.Empty);

                    // The folder GUID is empty and the favourite folder type is null. The display
                    // order comes from the caller, unlike the folder-detail branch, which always
                    // uses Date. The ClientService.FolderType is its default value.
                    SetSelectedEntityItem(officeID,
                                          buID,
                                          ID,
                                          searchEntityType,
                                          intId,
                                          Guid.Empty,
                                          null,
                                          displayOrder,
                                          default(MELRILIX.Pfx.Document.Services.ClientService.FolderType));

                }
                else
                {
                    //Get the int ID from the entity details.
                    switch (searchEntityType)
                    {
                        // The int ID is read from the detail property that matches the type. For
                        // example, an Office selection reads OfficeIntID and ignores the detail's
                        // other int IDs.
                        case SearchService.EntityType.Firm:
                            intId = uiEntityFolderDetail.FirmIntID;
                            break;
                        case SearchService.EntityType.Office:
                            intId = uiEntityFolderDetail.OfficeIntID;
                            break;
                        case SearchService.EntityType.BusinessUnit:
                            intId = uiEntityFolderDetail.BusinessUnitIntID;
                            break;
                        case SearchService.EntityType.Client:
                            intId = uiEntityFolderDetail.ClientIntID;
                            break;
                        case SearchService.EntityType.NonClient:
                            intId = uiEntityFolderDetail.NonClientIntID;
                            break;
                        case SearchService.EntityType.Staff:
                            intId = uiEntityFolderDetail.StaffIntID;
                            break;
                        // Group types assign nothing, so intId is 0 when it reaches the mask text,
                        // the presenter and SetSelectedEntityItem.
                        case SearchService.EntityType.ClientGroup:
                            break;
                        case SearchService.EntityType.StaffGroup:
                            break;
                    }

                    // The displayed name is the entity's name (EntityName). The folder's own Name
                    // goes to the presenter as the folder name.
                    entityName = uiEntityFolderDetail.EntityName;

                    SetQuickSearchMaskText(entityName,
                        searchEntityType.ToChar().ToString(),
                        intId);

                    // For a folder-level selection, the presenter receives the folder template
                    // GUID and the folder name along with the entity type and int ID.
                    _presenter.InvokeEntityChangedEvent(docEntityType, intId,
                                                        uiEntityFolderDetail.FolderTemplateDetailGUID,
                                                        uiEntityFolderDetail.Name);

                    // CustomFolder is chosen only when CurrentEntityFolderDetail exists and
                    // reports IsCustomFolder. A null current detail or a non-custom one gives
                    // SystemFolder, so this nullable always holds a value here.
                    System.Nullable<FavouriteFolderType> entityFolderType = ((uiEntityFolderDetail.CurrentEntityFolderDetail != null) && (uiEntityFolderDetail.CurrentEntityFolderDetail.IsCustomFolder)) ? FavouriteFolderType.CustomFolder : FavouriteFolderType.SystemFolder;

                    // Folder-level selections pass the GUIDs carried by the detail itself and
                    // always use the Date display order, whatever the caller passed in.
                    SetSelectedEntityItem(uiEntityFolderDetail.OfficeGuid,
                                          uiEntityFolderDetail.BusinessUnitGuid,
                                          uiEntityFolderDetail.EntityGuid,
                                          searchEntityType,
                                          intId,
                                          uiEntityFolderDetail.FolderTemplateDetailGUID,
                                          entityFolderType,
                                          SearchService.FavouriteEntityDisplayOrder.Date,
                                          uiEntityFolderDetail.FolderType);
                }
            }
            catch (Exception ex)
            {
                //Display the information message to users.                
                ExceptionHelper.Handle(ex);
            }

        }

        /// <summary>
        /// Clears the selected item of other tree views.
        /// </summary>
        /// <param name="entityType">SearchService.EntityType for which selection needs to be clear.</param>
        private void ClearSelectedTreeViewItems(SearchService.EntityType entityType)
        {
            // For each of the six entity types, the other five trees lose their selection and the
            // tree of that type keeps its own. The null checks let this run even when a tree
            // control does not exist.
            switch (entityType)
            {
                // Firm selection clears offices, business units, clients, non-clients and staff,
                // in that order; the order has no effect because each clear is independent.
                case SearchService.EntityType.Firm:
                    if (radTreeViewOffices != null)
                    { radTreeViewOffices.SelectedItems.Clear(); }
                    if (radTreeViewBusinessUnits != null)
                    { radTreeViewBusinessUnits.SelectedItems.Clear(); }
                    if (radTreeViewClients != null)
                    { radTreeViewClients.SelectedItems.Clear(); }
                    if (radTreeViewNonClients != null)
                    { radTreeViewNonClients.SelectedItems.Clear(); }
                    if (radTreeViewStaff != null)
                    { radTreeViewStaff.SelectedItems.Clear(); }
                    break;
                case SearchService.EntityType.Office:
                    if (radTreeViewFirm != null)
                    { radTreeViewFirm.SelectedItems.Clear(); }

                    if (radTreeViewBusinessUnits != null)
                    { radTreeViewBusinessUnits.SelectedItems.Clear(); }
                    if (radTreeViewClients != null)
                    { radTreeViewClients.SelectedItems.Clear(); }
                    if (radTreeViewNonClients != null)
                    { radTreeViewNonClients.SelectedItems.Clear(); }
                    if (radTreeViewStaff != null)
                    { radTreeViewStaff.SelectedItems.Clear(); }
                    break;
                case SearchService.EntityType.BusinessUnit:
                    if (radTreeViewFirm != null)
                    { radTreeViewFirm.SelectedItems.Clear(); }
                    if (radTreeViewOffices != null)
                    { radTreeViewOffices.SelectedItems.Clear(); }
                    if (radTreeViewClients != null)
                    { radTreeViewClients.SelectedItems.Clear(); }
                    if (radTreeViewNonClients != null)
                    { radTreeViewNonClients.SelectedItems.Clear(); }
                    if (radTreeViewStaff != null)
                    { radTreeViewStaff.SelectedItems.Clear(); }
                    break;
                // Staff selection clears every tree except the staff tree.
                case SearchService.EntityType.Staff:
                    if (radTreeViewFirm != null)
                    { radTreeViewFirm.SelectedItems.Clear(); }
                    if (radTreeViewOffices != null)
                    { radTreeViewOffices.SelectedItems.Clear(); }
                    if (radTreeViewBusinessUnits != null)
                    { radTreeViewBusinessUnits.SelectedItems.Clear(); }
                    if (radTreeViewClients != null)
                    { radTreeViewClients.SelectedItems.Clear(); }
                    if (radTreeViewNonClients != null)
                    { radTreeViewNonClients.SelectedItems.Clear(); }
                    break;
                // Client selection clears every tree except the client tree.
                case SearchService.EntityType.Client:
                    if (radTreeViewFirm != null)
                    { radTreeViewFirm.SelectedItems.Clear(); }
                    if (radTreeViewOffices != null)
                    { radTreeViewOffices.SelectedItems.Clear(); }
                    if (radTreeViewBusinessUnits != null)
                    { radTreeViewBusinessUnits.SelectedItems.Clear(); }
                    if (radTreeViewNonClients != null)
                    { radTreeViewNonClients.SelectedItems.Clear(); }
                    if (radTreeViewStaff != null)
                    { radTreeViewStaff.SelectedItems.Clear(); }
                    break;
                // Non-client selection clears every tree except the non-client tree; staff is
                // cleared before clients here, which has no effect on the result.
                case SearchService.EntityType.NonClient:
                    if (radTreeViewFirm != null)
                    { radTreeViewFirm.SelectedItems.Clear(); }
                    if (radTreeViewOffices != null)
                    { radTreeViewOffices.SelectedItems.Clear(); }
                    if (radTreeViewBusinessUnits != null)
                    { radTreeViewBusinessUnits.SelectedItems.Clear(); }
                    if (radTreeViewStaff != null)
                    { radTreeViewStaff.SelectedItems.Clear(); }
                    if (radTreeViewClients != null)
                    { radTreeViewClients.SelectedItems.Clear(); }
                    break;
                // Group types and any other value clear nothing, so a selection in another tree
                // remains.
                case SearchService.EntityType.ClientGroup:
                    break;
                case SearchService.EntityType.StaffGroup:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Handles the remove favorites event.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void mnuRemoveFavorite_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The favourite service is looked up on the root work item, not the presenter's
                // own work item. If it is not registered, the click does nothing.
                IFavouriteService service = _presenter.WorkItem.RootWorkItem.Services.Get<IFavouriteService>();
                if (service == null)
                    return;
                // The argument is null rather than a FavouriteEntity; which favourite is affected
                // depends on how the service handles that.
                service.RemoveFavorite(null);
            }
            catch (Exception ex)
            {
                // Errors from the lookup or the removal are reported through ExceptionHelper
                // instead of reaching the menu.
                ExceptionHelper.Handle(ex);
            }
        }

        /// <summary>
        /// Publish expanded event to Workspace smart part.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void PFXExpander_Expanded(object sender, RoutedEventArgs e)
        {
            // The expanded section is identified by the expander's Tag. Tag is cast to string and
            // compared with resource strings, so a tag must equal one of those resource values to
            // match.
            PFXExpander expander = sender as PFXExpander;

            // The string == operator compares contents. A tag that matches none of the four
            // resources updates no list option, but the entity lists are still loaded.
            if (expander.Tag as string == Melrilix.Document.Ui.Resources.Common.ValueConv_Msg_ClientList)
            {
                // Each match marks the corresponding list option as true in userOption, in the
                // order client, staff, non-client, business unit; at most one branch runs.
                userOption.UpdateListOption(ListOptionState.Client, true);
            }
            else
                if (expander.Tag as string == Melrilix.Document.Ui.Resources.Common.ValueConv_Msg_StaffList)
                {
                    userOption.UpdateListOption(ListOptionState.Staff, true);
                }
                else
                    if (expander.Tag as string == Melrilix.Document.Ui.Resources.Common.ValueConv_Msg_NonclientList)
                    {
                        userOption.UpdateListOption(ListOptionState.NonClient, true);
                    }
                    else
                        if (expander.Tag as string == Melrilix.Document.Ui.Resources.Common.leftNav_Const_BU_List)
                        {
                            userOption.UpdateListOption(ListOptionState.BusinessUnit, true);
                        }

            // This runs on every expansion, but LoadEntityLists returns at once after _entities
            // has been set, so only the first call does any work.
            LoadEntityLists();
        }

        /// <summary>
        /// Loads the type-ahead lists of the client, staff and non-client filter boxes.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void LoadEntityLists()
        {
            // The entity lists are loaded once, on the first expansion of any section or the
            // first focus of a filter box; later calls do nothing. The check looks only at the
            // client list, so the staff and non-client lists are loaded or skipped together with it.
            if (_entities != null)
            {
                return;
            }

            try
            {
                // The cursor manager is disposed when the block exits, including when one of the
                // loads throws.
                using (PfxCursorManager pfxCursorManager = new PfxCursorManager())
                {
                    // All three lists are fetched for the same firm int ID. If GetClients throws,
                    // _entities stays null and the next call retries all three. If a later load
                    // throws, _entities is already set and no later call runs the loads again.
                    _entities = EntityHelper.GetClients(DocumentHelper.GetFirmIntID());
                    _staffEntities = EntityHelper.GetStaffs(DocumentHelper.GetFirmIntID());
                    _nonCliententities = EntityHelper.GetNonclients(DocumentHelper.GetFirmIntID());
                }
            }
            catch (DocumentUIException documentUiException)
            {
                // A DocumentUIException is shown with the exception object itself, while any other
                // exception is shown with only its message. The specific catch must come first for
                // this to work.
                ExceptionHelper.DisplayErrorMessage(Central.Central_Title, documentUiException);
            }
            catch (Exception exception)
            {
                ExceptionHelper.DisplayErrorMessage(Central.Central_Title, exception.Message);
            }

        }

        /// <summary>
        /// Handles item prepared event for saved search tree. Sets the context menu for Saved Search items.
        /// Subscribes to the PreviewMouseDown event for items of tree view.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void radTreeViewSavedSearch_ItemPrepared(object sender, RadTreeViewItemPreparedEventArgs e)
        {
            // ItemPrepared fires for each item container the tree prepares, so every saved-search
            // item gets the click handler and its own context menu.
            try
            {
                // The preview handler lets the item respond to a left button press before the tree
                // handles the click.
                e.PreparedItem.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(PreparedItem_PreviewMouseLeftButtonDown);
                //Set the context menu.
                e.PreparedItem.ContextMenu = new SavedSearchContextMenu(this, e.PreparedItem);
            }
            catch (Exception ex)
            {
                // A failure while attaching the handler or building the menu is reported, and the
                // tree goes on preparing other items.
                ExceptionHelper.Handle(ex);
            }
        }

        /// <summary>
        /// Handles the PreviewMouseLeftButtonDown event. Raises Saved Search Event by calling Presenter method.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void PreparedItem_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Without saved-search edit permission, clicking a saved search never raises a
                // search from here.
                if (!hasSavedSearchEditPermission)
                    return;
                // The sender is the tree item the handler was attached to in
                // radTreeViewSavedSearch_ItemPrepared.
                RadTreeViewItem item = sender as RadTreeViewItem;
                // Only a press on the item that is the tree's selected item at this point goes on;
                // a press on any other item returns here.
                if (item.Item != radTreeViewSavedSearch.SelectedItem)
                    return;

                if (item != null)
                {
                    //Get Saved Search object from tree view.
                    SavedSearch saveSearch = item.Item as SavedSearch;

                    // Items whose data is not a SavedSearch are ignored. For a SavedSearch, the
                    // presenter receives the object that GetNewObject builds from it, not the list
                    // entry.
                    if (saveSearch != null)
                    {
                        //Raise search event from presenter.
                        _presenter.RaiseSearchEvent(GetNewObject(saveSearch));
                    }
                }
            }
            catch (Exception ex)
            {

                // Errors from the presenter's search are reported and do not escape the mouse
                // handler.
                ExceptionHelper.Handle(ex);
            }
        }

        /// <summary>
        /// Prevents context menu opening at data area of telerik tree view.
        /// Opens only text blocks and rectangle shapes (expander button).
        /// </summary>
        private void radTreeViewSavedSearch_ContextMenuOpening(object sender, System.Windows.Controls.ContextMenuEventArgs e)
        {
            // OriginalSource is the innermost element under the mouse, not the tree or the item
            // container.
            DependencyObject target = e.OriginalSource as DependencyObject;
            
            // The menu is allowed over a TextBlock (item text) or a Rectangle (the expander
            // button, per the summary). Over any other element the event is marked handled, which
            // stops the menu from opening.
            if (target is System.Windows.Controls.TextBlock || 
                target as System.Windows.Shapes.Rectangle != null)
                return;
            
            e.Handled = true;
        }

        /// <summary>
        /// Removes the saved search.
        /// </summary>
        /// <param name="savedSearch">Saved Search which needs to be removed.</param>
        public void RemoveSavedSearch(SavedSearch savedSearch)
        {
            //Get the index of saved search from tree view.
            if (savedSearch == null)
                return;
            
            // The index is taken before the removal and used to choose the next selection; it is
            // -1 if the search is not in the list. The server delete comes before the local
            // removal, and this method has no catch, so a failing delete leaves the list unchanged
            // and the exception goes to the caller.
            int selectedIndex = _savedSearchList.IndexOf(savedSearch);

            //Delete the search entity from server.
            _presenter.DeleteSavedSearch(savedSearch.SavedSearchIntID, savedSearch.Timestamp);

            //Remove Saved Search from the tree view
            _savedSearchList.Remove(savedSearch);

            //Display success message.
            ExceptionHelper.DisplayInformationMessage(Central.Central_Title,
                                                            Melrilix.Document.Ui.Resources.Central.SaveSearch_Msg_SearchDeletedSucessfully);

            //Refresh the list to update the tree view again.
            radTreeViewSavedSearch.ItemsSource = null;
            // The tree is rebound to the same list instance, so ItemsSource is first set to null
            // to force the rebind.
            radTreeViewSavedSearch.ItemsSource = _savedSearchList;

            //Automatic Selection of Save Search.
            //If deleted item is not at first location then item above the deleted item should be selected.
            if (selectedIndex - 1 >= 0)
            {
                // Example: deleting the item at index 3 selects the item now at index 2, the one
                // that was above it. Deleting index 0, or a search not found (index -1), falls
                // through to the next branch.
                radTreeViewSavedSearch.SelectedItem = _savedSearchList[selectedIndex - 1];
            }
            //if deleted item is at first location then the next single item should be selected.
            //If the deleted item is only item in the list then no item must be selected.
            else if (_savedSearchList.Count > 0)
            {
                // The new first item is selected if one remains; an empty list leaves nothing
                // selected. After selection, SavedSearchDeleted is raised with the deleted
                // search's int ID, if anyone subscribed.
                radTreeViewSavedSearch.SelectedItem = _savedSearchList[0];
            }

            //Raise the saved search deleted event.
            if (SavedSearchDeleted != null)
                SavedSearchDeleted(this, new DataEventArgs<long>(savedSearch.SavedSearchIntID));
        }

        /// <summary>
        /// Opens a client profile for the selected favourite, but only for a Client favourite whose
        /// folder type is none of ClientCentricFirmBased, CustomFolder or SystemFolder; all other
        /// favourites are ignored.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void mnuManagePortal_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                FavouriteEntity selectedFavoriteItem = null;
                if (lbxFavoriteEntities.SelectedItem != null)
                {
                    // This is a direct cast, so a selected item that is not a FavouriteEntity
                    // throws InvalidCastException, which the catch below reports.
                    selectedFavoriteItem = (FavouriteEntity)lbxFavoriteEntities.SelectedItem;
                    if (selectedFavoriteItem != null)
                    {                        
                        if (selectedFavoriteItem.EntityType == SearchService.EntityType.Client &&
                            selectedFavoriteItem.FolderType != FavouriteFolderType.ClientCentricFirmBased &&
                            selectedFavoriteItem.FolderType != FavouriteFolderType.CustomFolder &&
                            selectedFavoriteItem.FolderType != FavouriteFolderType.SystemFolder)
                        {
                            // This service is taken from the presenter's own work item, unlike the
                            // favourite service, which comes from the root work item; if it is
                            // missing, nothing opens.
                            IClientProfileService service = _presenter.WorkItem.Services.Get<IClientProfileService>();
                            if (service != null)
                            {
                                // The profile is identified by the favourite's EntityGuid.
                                service.OpenClientProfile(selectedFavoriteItem.EntityGuid);
                            }
                        }                        
                    }
                }
            }
            catch (Exception ex)
            {
                //Exception Handling 
                ExceptionHelper.Handle(ex);
            }
        }
    }
}
