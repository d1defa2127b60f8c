/*
 * Handles the left navigation bar's selection events: the entity tree views, the saved search tree
 * and the favourites list. Each tree's preview handler records which tree is active and then runs
 * a shared check that can veto a selection before it happens. The selection handlers then pass the
 * chosen entity, saved search or favourite to the presenter. Preview and selection handlers share
 * `_isCancelSelectionChangedEvent`, `_previousEntityType` and `hasSavedSearchEditPermission`.
 * Favourites are loaded from the presenter into `lbxFavoriteEntities`, and each favourite's folder
 * type picks the presenter overload and tab header used to open it.
 */
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;

using MELRILIX.CommonUIFramework.Controls;

using MELRILIX.Document.UI.Common;
using MELRILIX.Document.UI.Common.UIClasses;
using MELRILIX.Document.UI.Common.UIEntities;
using MELRILIX.Document.UI.DocumentCentral.Interface;
using MELRILIX.Document.UI.DocumentCentral.Module;
using MELRILIX.Document.UI.DocumentCentral.Interface.Entities;
using MELRILIX.Pfx.Document.Services.ClientService;
using MELRILIX.Pfx.Document.Services.SearchService;


using Melrilix.Document.Ui.Resources;

using Melrilix.ProSystemFx.Security.Authorization;

using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.Utility;

using Microsoft.Practices.ObjectBuilder;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using ContextMenu = System.Windows.Controls.ContextMenu;
using DataGridCell = System.Windows.Controls.DataGridCell;
using MessageBox = System.Windows.MessageBox;
using RadTreeView = Telerik.Windows.Controls.RadTreeView;
using EntityType = MELRILIX.Pfx.Document.Services.SearchService.EntityType;
using FolderType = MELRILIX.Pfx.Document.Services.ClientService.FolderType;
using FileService = MELRILIX.Pfx.Document.Services.FileService;

namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    /// <summary>
    /// Left navigation control All different tree views and OutLook bar are included here.
    /// </summary>
    public sealed partial class LeftNavigationBar : UserControl, ILeftNavigationBar, IDisposable
    {
        #region Private Methods

        /// <summary>
        /// Shows every action in one message box, one line per action in the form "Action: name",
        /// so two actions produce a two-line message.
        /// </summary>
        private void DisplayAction(MultipleEntityChangedDetail eventArgument)
        {
            StringBuilder actions = new StringBuilder();
            foreach (EntityChangedAction actis in eventArgument.Actions)
            {
                actions.AppendLine(actis.Action + ": " + actis.EntityChangedDetail.DocumentOrFolderName);
            }
            MessageBox.Show(actions.ToString());
        }

        /// <summary>
        /// Runs before a tree's selection changes and sets `e.Handled` to veto the change. It works
        /// out the selection that would result: the current selection, plus the added items, minus
        /// the removed ones. When `_isCancelSelectionChangedEvent` is set, it returns at once and
        /// allows every change.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void MultipleFolderPreviewSelectionHandling(object sender, SelectionChangedEventArgs e)
        {
            if (_isCancelSelectionChangedEvent)
            {
                return;
            }

            RadTreeView treeView = sender as RadTreeView;
            List<EntityBase> newitems = new List<EntityBase>();
            // Each selected item goes through an `as` cast, so an item that is not an `EntityBase`
            // enters the list as null.
            treeView.SelectedItems.ForEach(s => newitems.Add(s as EntityBase));

            foreach (var newitem in e.AddedItems)
            {
                newitems.Add(newitem as EntityBase);
            }

            foreach (var newitem in e.RemovedItems)
            {
                newitems.Remove(newitem as EntityBase);
            }

            // The change is refused in two cases. The first is when the items would span more than
            // one `UniqueGuid`; for example, with A (g1) selected, adding B (g2) gives two
            // distinct values. The second is when the only selected item would be removed with
            // nothing added, which keeps at least one item selected.
            if (newitems.Select(item => item.UniqueGuid).Distinct().Count() > 1 ||
                (e.AddedItems.Count == 0 && treeView.SelectedItems.Count == 1 && e.RemovedItems.Count == 1))
            {
                e.Handled = true;
            }
            else
            {
                try
                {
                    // The folder-type checks run only for client entities when more than one item
                    // would be selected. Each pass of the loop checks only the first and last
                    // entries of the list.
                    if (newitems[0].BaseEntityType == FileService.EntityType.Client && newitems.Count > 1)
                    {
                        foreach (EntityBase item in newitems)
                        {
                            // If both ends are folder details, their `Type` values must match. If
                            // only the first is one, its `Type` must be False for the selection to
                            // stand.
                            if (newitems[0] is UIEntityFolderDetail)
                            {
                                if (newitems[newitems.Count - 1] is UIEntityFolderDetail)
                                {
                                    if (((UIEntityFolderDetail)newitems[newitems.Count - 1]).Type != ((UIEntityFolderDetail)newitems[0]).Type)
                                    {
                                        e.Handled = true;
                                        return;
                                    }
                                }
                                else
                                {
                                    // Required this because of the first element was true then even though if none of the items are true we should not select them.
                                    if (((UIEntityFolderDetail)newitems[0]).Type != UIEntityFolderDetailType.False)
                                    {
                                        e.Handled = true;
                                        return;
                                    }
                                }
                            }
                            else
                            {
                                // When the first entry is not a folder detail, the last entry is
                                // cast, and a `Type` of True refuses the change. A failing cast,
                                // or indexing an empty list, lands in the catch block, which
                                // passes the exception to `ExceptionHelper` and lets the change
                                // stand.
                                if (((UIEntityFolderDetail)newitems[newitems.Count - 1]).Type == UIEntityFolderDetailType.True)
                                {
                                    e.Handled = true;
                                    return;
                                }
                            }
                        }
                    }
                }
                catch (Exception exception)
                {
                    ExceptionHelper.Handle(exception);
                }
            }
        }

        #region TreeView Preview Selection Changed
        /// <summary>
        /// Each tree's preview handler follows the same pattern. When the user moves into a
        /// different tree, it sets the cancel flag if any tree still holds a selection. It then
        /// calls `ClearSelectedTreeViewItems` with the newly active type before running the shared
        /// check.
        /// </summary>
        private void radTreeViewClients_PreviewSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_previousEntityType != EntityType.Client)
            {
                _previousEntityType = EntityType.Client;
                // The flag must be set before the clear. Otherwise the selection changes raised by
                // that clear would go through the full vetting rules.
                CancelSelectionChangedEvent();
                ClearSelectedTreeViewItems(EntityType.Client);
            }
            MultipleFolderPreviewSelectionHandling(sender, e);
        }

        private void radTreeViewOffices_PreviewSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_previousEntityType != EntityType.Office)
            {
                _previousEntityType = EntityType.Office;
                CancelSelectionChangedEvent();
                ClearSelectedTreeViewItems(EntityType.Office);
            }
            MultipleFolderPreviewSelectionHandling(sender, e);
        }

        private void radTreeViewBusinessUnits_PreviewSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_previousEntityType != EntityType.BusinessUnit)
            {
                _previousEntityType = EntityType.BusinessUnit;
                CancelSelectionChangedEvent();
                ClearSelectedTreeViewItems(EntityType.BusinessUnit);
            }
            MultipleFolderPreviewSelectionHandling(sender, e);
        }

        private void radTreeViewFirm_PreviewSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_previousEntityType != EntityType.Firm)
            {
                _previousEntityType = EntityType.Firm;
                CancelSelectionChangedEvent();
                ClearSelectedTreeViewItems(EntityType.Firm);
            }
            MultipleFolderPreviewSelectionHandling(sender, e);
        }

        private void radTreeViewNonClients_PreviewSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_previousEntityType != EntityType.NonClient)
            {
                _previousEntityType = EntityType.NonClient;
                CancelSelectionChangedEvent();
                ClearSelectedTreeViewItems(EntityType.NonClient);
            }
            MultipleFolderPreviewSelectionHandling(sender, e);
        }

        private void radTreeViewStaff_PreviewSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_previousEntityType != EntityType.Staff)
            {
                _previousEntityType = EntityType.Staff;
                CancelSelectionChangedEvent();
                ClearSelectedTreeViewItems(EntityType.Staff);
            }
            MultipleFolderPreviewSelectionHandling(sender, e);
        }

        /// <summary>
        /// Sets the cancel flag only when at least one of the six trees has a selected item.
        /// Nothing in this method sets it back to false.
        /// </summary>
        private void CancelSelectionChangedEvent()
        {
            if (radTreeViewFirm.SelectedItem != null ||
                radTreeViewOffices.SelectedItem != null ||
                radTreeViewBusinessUnits.SelectedItem != null ||
                radTreeViewClients.SelectedItem != null ||
                radTreeViewStaff.SelectedItem != null ||
                radTreeViewNonClients.SelectedItem != null)
            {
                //event when item is focused, we shouldn't proceed with normal events
                _isCancelSelectionChangedEvent = true;
            }
        }

        #endregion

        #region Tree View Selection Changed

        /// <summary>
        /// Runs the multi-folder handling for clients first. Then it passes only the first added
        /// item to `RadTreeViewEntityItemChanged`; an event that only removes items does nothing
        /// more.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void radTreeViewClients_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            MultipleFolderSelectionHandling(sender, e, FavouriteEntityDisplayOrder.Client);
            try
            {
                if (e.AddedItems != null && e.AddedItems.Count > 0)
                {
                    // The client type is given in both enums because the callee takes the
                    // search-service type as well as the file-service type.
                    RadTreeViewEntityItemChanged(e.AddedItems[0], EntityType.Client, FileService.EntityType.Client,
                        FavouriteEntityDisplayOrder.Client);
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        /// <summary>
        /// Turns a saved search selection into a search request.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void radTreeViewSavedSearch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // A false flag makes this handler skip exactly one selection change and reset the
                // flag to true. Clearing the flag therefore suppresses the next selection change
                // in this tree.
                if (!hasSavedSearchEditPermission)
                {
                    hasSavedSearchEditPermission = true;
                    return;
                }

                hasSavedSearchEditPermission = true;
                if (e.AddedItems != null && e.AddedItems.Count > 0)
                {
                    // This is a hard cast, so a non-`SavedSearch` item throws here and goes to
                    // `ExceptionHelper` before any search is raised.
                    documentCentralSettings.SelectedEntityIntID = ((SavedSearch)e.AddedItems[0]).SavedSearchIntID;
                    var searchItem = e.AddedItems[0] as SavedSearch;
                    if (searchItem != null)
                    {
                        // The presenter receives a copy built by `GetNewObject`, not the item
                        // bound to the tree.
                        _presenter.RaiseSearchEvent(GetNewObject(searchItem));
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        /// <summary>
        /// Builds a new `SavedSearch` by assigning every listed property from the source, one by
        /// one. A null criteria list stays null in the copy.
        /// </summary>
        private SavedSearch GetNewObject(SavedSearch savedSearch)
        {

            AdvancedSearchCriteriaList searchcriteriaList = null;
            if (savedSearch.SearchCriteriaList != null)
            {

                // Each criterion becomes a new `AdvancedSearchCriteria` with its fields assigned
                // one by one. The lazy `Select` is evaluated by `ToCustomList` into an
                // `AdvancedSearchCriteriaList`.
                var searchCriteria = savedSearch.SearchCriteriaList.Select(criteria => new AdvancedSearchCriteria
                {
                    AddBtn = criteria.AddBtn,
                    CheckEditor = criteria.CheckEditor,
                    CheckEditorValue = criteria.CheckEditorValue,
                    CloseParanthesis = criteria.CloseParanthesis,
                    CombineOperator = criteria.CombineOperator,
                    ComboEditor = criteria.ComboEditor,
                    NEComboEditor = criteria.NEComboEditor,
                    DateTimeEditor = criteria.DateTimeEditor,
                    DateTimeEditorValue = criteria.DateTimeEditorValue,
                    DeleteBtn = criteria.DeleteBtn,
                    ExtensionData = criteria.ExtensionData,
                    FieldName = criteria.FieldName,
                    Mode = criteria.Mode,
                    NumericEditor = criteria.NumericEditor,
                    NumericEditorValue = criteria.NumericEditorValue,
                    OpenParanthesis = criteria.OpenParanthesis,
                    Operator = criteria.Operator,
                    TextEditor = criteria.TextEditor,
                    TextEditorValue = criteria.TextEditorValue,
                    Value = criteria.Value
                });

                searchcriteriaList = searchCriteria.ToCustomList<AdvancedSearchCriteria, AdvancedSearchCriteriaList>();
            }

            // Any property not listed here keeps its default value in the new object.
            SavedSearch savedSearchnewObject = new SavedSearch
            {
                Description = savedSearch.Description,
                ExtensionData = savedSearch.ExtensionData,
                FirmIntID = savedSearch.FirmIntID,
                LastUpdatedDtTm = savedSearch.LastUpdatedDtTm,
                Mode = savedSearch.Mode,
                Name = savedSearch.Name,
                SavedSearchIntID = savedSearch.SavedSearchIntID,
                SearchCriteriaList = searchcriteriaList,
                LayoutDetailsEntity = savedSearch.LayoutDetailsEntity,
                SearchText = savedSearch.SearchText,
                SearchType = savedSearch.SearchType,
                Timestamp = savedSearch.Timestamp,
                UserIntID = savedSearch.UserIntID,
                AllowWordSearchFlg = savedSearch.AllowWordSearchFlg,
                EntityIntID = savedSearch.EntityIntID,
                MaskText = savedSearch.MaskText,
                EntityType = savedSearch.EntityType
            };

            return savedSearchnewObject;
        }

        /// <summary>
        /// Sets which favourite context-menu items are visible for the selected favourite. With
        /// nothing selected, it sets `e.Handled` so the menu does not open.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void lbxFavoriteEntities_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            try
            {

                FavouriteEntity favouriteFileEntity = null;
                if (lbxFavoriteEntities.SelectedItem != null)
                {
                    favouriteFileEntity = (FavouriteEntity)lbxFavoriteEntities.SelectedItem;
                    if (favouriteFileEntity == null) return;

                    var contextMenu = lbxFavoriteEntities.ContextMenu;
                    if (contextMenu != null)
                        foreach (MenuItem menuitem in contextMenu.Items)
                        {
                            // A null `FolderType` compares as not equal to Firm, so favourites
                            // with no folder type take this branch.
                            if (favouriteFileEntity.FolderType != FavouriteFolderType.Firm)
                            {
                                // Menu items are matched by their trimmed `Name`, ignoring case
                                // under the current culture.
                                if (menuitem.Name.Trim().Equals("mnumanageportal", StringComparison.CurrentCultureIgnoreCase))
                                {
                                    // Manage portal is visible only for a client entity whose
                                    // folder type is not Firm, NonClient or Client and whose
                                    // `FolderGUID` equals the fixed GUID also tested in
                                    // `LoadFavouriteEntityFiles`. Even then, it is hidden when
                                    // `SecurityHelper` reports no integrated portal licence.
                                    if (favouriteFileEntity.EntityType == EntityType.Client &&
                                        favouriteFileEntity.FolderType != FavouriteFolderType.Firm &&
                                        favouriteFileEntity.FolderType != FavouriteFolderType.NonClient &&
                                        favouriteFileEntity.FolderType != FavouriteFolderType.Client &&
                                        favouriteFileEntity.FolderGUID == new Guid("55555555-5555-5555-5555-555555555555"))
                                    {
                                        menuitem.Visibility = System.Windows.Visibility.Visible;
                                        if (!SecurityHelper.IsAccountLicensedForIntegratedPortal())
                                        {
                                            menuitem.Visibility = System.Windows.Visibility.Collapsed;
                                        }
                                    }
                                    else
                                    {
                                        menuitem.Visibility = System.Windows.Visibility.Collapsed;
                                    }
                                }
                                else if (menuitem.Name.Trim().Equals("mnuviewallfiles", StringComparison.CurrentCultureIgnoreCase))
                                {
                                    // View all files appears only for a whole-entity favourite:
                                    // one with no folder type and a null or empty folder GUID.
                                    if (favouriteFileEntity.FolderType == null &&
                                        (favouriteFileEntity.FolderGUID == null ||
                                        favouriteFileEntity.FolderGUID == Guid.Empty))
                                    {
                                        menuitem.Visibility = System.Windows.Visibility.Visible;
                                    }
                                    else
                                    {
                                        menuitem.Visibility = System.Windows.Visibility.Collapsed;
                                    }
                                }
                                else if (menuitem.Name.Trim().Equals("mnuAddDcouments", StringComparison.CurrentCultureIgnoreCase))
                                {
                                    // The add-documents item is collapsed for ClientTax and Tax
                                    // folders. For other folder types this branch leaves its
                                    // visibility as set by an earlier opening.
                                    if (favouriteFileEntity.FolderType != null && favouriteFileEntity.FolderType == FavouriteFolderType.ClientTax
                                        || favouriteFileEntity.FolderType == FavouriteFolderType.Tax)
                                    {
                                        menuitem.Visibility = System.Windows.Visibility.Collapsed;
                                    }
                                }
                                else
                                {
                                    menuitem.Visibility = System.Windows.Visibility.Visible;
                                }
                            }
                            else
                            {
                                // For Firm favourites only the remove-favourite item is shown, and
                                // every other item is collapsed.
                                if (menuitem.Name.Trim().Equals("mnuremovefavorite", StringComparison.CurrentCultureIgnoreCase))
                                {
                                    menuitem.Visibility = System.Windows.Visibility.Visible;
                                }
                                else
                                {
                                    menuitem.Visibility = System.Windows.Visibility.Collapsed;
                                }
                            }
                        }
                    // Opening the menu on a non-Firm favourite also loads that favourite's files,
                    // as a selection would.
                    if (favouriteFileEntity.FolderType != FavouriteFolderType.Firm)
                    {
                        LoadFavouriteEntityFiles(favouriteFileEntity);
                    }
                }
                else
                {
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        /// <summary>
        /// Opens a favourite when it is picked while the Favorites group of the outlook bar is
        /// showing.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void lbxFavoriteEntities_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // An index of -1 means nothing is selected, for example after the list is cleared,
                // so there is nothing to load.
                if (lbxFavoriteEntities.SelectedIndex == (-1)) return;

                var selectedKey = xamOutlookBarLeftNavigation.SelectedGroup.Key;

                if (selectedKey == "Favorites")
                {
                    if (e.AddedItems != null && e.AddedItems.Count > 0)
                    {
                        // The added item is kept in `_deletedfavouriteEntity`. The `as` cast
                        // leaves that field null for an item that is not a `FavouriteEntity`.
                        _deletedfavouriteEntity = e.AddedItems[0] as FavouriteEntity;
                        LoadFavouriteEntityFiles(_deletedfavouriteEntity);
                        documentCentralSettings.SelectedEntityIntID =
                            ((FavouriteEntity)e.AddedItems[0]).FavouriteIntID;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }



        /// <summary>
        /// Opens a favourite through the presenter. The folder type picks the overload and the tab
        /// header. `EntityType` is cast to the file-service enum by its underlying value.
        /// </summary>
        public void LoadFavouriteEntityFiles(FavouriteEntity favouriteEntity)
        {
            documentCentralSettings.SelectedEntityIntID = favouriteEntity.FavouriteIntID;

            // A Firm favourite passes an empty GUID followed by `FolderGUID.Value`. That call
            // throws if the favourite has no folder GUID.
            if (favouriteEntity != null && favouriteEntity.FolderType == FavouriteFolderType.Firm)
            {
                _presenter.InvokeEntityChangedEventFavorite((FileService.EntityType)favouriteEntity.EntityType, favouriteEntity.EntityIntID,
                    Guid.Empty, favouriteEntity.FolderGUID.Value, string.Empty, favouriteEntity.EntityName);
            }
            else if (favouriteEntity != null && (favouriteEntity.FolderType == FavouriteFolderType.Client ||
                             favouriteEntity.FolderType == FavouriteFolderType.NonClient))
            {
                // For Client and NonClient folders, the header is the entity name, a dash, then
                // the folder name; for example, E1 and F1 give "E1 - F1".
                _presenter.InvokeEntityChangedEventFavorite((FileService.EntityType)favouriteEntity.EntityType, favouriteEntity.EntityIntID,
                    favouriteEntity.FolderGUID,
                    favouriteEntity.DocumentOrFolderName, favouriteEntity.FolderType.Value,
                    favouriteEntity.EntityName + " - " + favouriteEntity.DocumentOrFolderName);
            }
            else if (favouriteEntity != null && (favouriteEntity.FolderType == FavouriteFolderType.ClientTax ||
                                                 favouriteEntity.FolderType == FavouriteFolderType.Tax))
            {
                string tabHeaderText = string.Empty;
                // For ClientTax and Tax folders, the fixed GUID gives "E1 - <Const_Portal> Files".
                // Any other GUID gives "E1 - Portal - F1".
                if (favouriteEntity.FolderGUID == new Guid("55555555-5555-5555-5555-555555555555"))
                {
                    tabHeaderText = favouriteEntity.EntityName + " - " + Melrilix.Document.Ui.Resources.Common.Const_Portal + " Files";
                }
                else
                {
                    tabHeaderText = favouriteEntity.EntityName + " - Portal - " + favouriteEntity.DocumentOrFolderName;
                }

                _presenter.InvokeEntityChangedEventFavorite((FileService.EntityType)favouriteEntity.EntityType, favouriteEntity.EntityIntID,
                    favouriteEntity.FolderGUID,
                    favouriteEntity.DocumentOrFolderName,
                    favouriteEntity.FolderType.Value, tabHeaderText);
            }
            else
            {
                // Favourites with no folder type, or with one not handled above, open the whole
                // entity with an empty GUID, an empty folder name and the Client folder type.
                _presenter.InvokeEntityChangedEventFavorite((FileService.EntityType)favouriteEntity.EntityType, favouriteEntity.EntityIntID,
                    Guid.Empty, string.Empty, FavouriteFolderType.Client, favouriteEntity.EntityName);
            }
        }

        /// <summary>
        /// Raises `EntityViewAllFilesClicked` for the favourite's entity, but only when a handler
        /// is attached. A missing folder type is sent as Firm.
        /// </summary>
        public void LoadAllEntityFiles(FavouriteEntity favouriteEntity)
        {

            var favouriteFolderType = favouriteEntity.FolderType ?? FavouriteFolderType.Firm;
            if (EntityViewAllFilesClicked != null) EntityViewAllFilesClicked(this, new DataEventArgs<EntityViewAllFilesDetail>(new EntityViewAllFilesDetail { EntityIntID = favouriteEntity.EntityIntID, EntityType = favouriteEntity.EntityType, FolderType = favouriteFolderType }));
        }

        /// <summary>
        /// Reloads the favourites list from the presenter. `UpdteFavouriteEntitesName` runs before
        /// the list is bound, and the ItemsSource swap is wrapped in BeginInit/EndInit.
        /// `ClearFavouriteEntity` then runs after the new items are in place.
        /// </summary>
        public void LoadFavorites()
        {
            _favouriteEntityList = _presenter.GetFavouriteEntites();
            UpdteFavouriteEntitesName();

            lbxFavoriteEntities.BeginInit();
            lbxFavoriteEntities.ItemsSource = _favouriteEntityList;
            lbxFavoriteEntities.EndInit();
            ClearFavouriteEntity();
        }

        #endregion

        /// <summary>
        /// Calls the full `SetSelectedEntityItem` overload, passing `Guid.Empty` for its three
        /// leading GUID arguments and forwarding all other arguments unchanged.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void SetSelectedEntityItem(EntityType entityType, long entityIntId, Guid folderGuid, FavouriteFolderType? favouriteFolderType, FavouriteEntityDisplayOrder displayOrder, FolderType folderType)
        {
            SetSelectedEntityItem(Guid.Empty, Guid.Empty, Guid.Empty, entityType, entityIntId, folderGuid, favouriteFolderType, displayOrder, folderType);
        }

        #endregion
    }
}
