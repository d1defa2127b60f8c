/*
 * Restores the left navigation bar to the state saved in documentCentralSettings and keeps the
 * recent-entity and favourite lists in step with the presenter. GetRecentStaffsAndClients fetches
 * recently accessed entities, sorts them by type into the staff, client, non-client and
 * business-unit lists, and binds each list to its tree. UpdteFavouriteEntitesName reads those same
 * lists, so it only finds entities that have already been sorted there. startByPreviousState binds
 * and selects the saved outlook bar group, then passes the saved entity id to a tree or list
 * helper. The tree helper waits for item containers before expanding, focusing and selecting the
 * match, and SelectTabItem brings forward the saved workspace tab.
 */
namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    using MELRILIX.CommonUI.FAM.Interface;
    using MELRILIX.CommonUIFramework.Controls;
    using MELRILIX.Document.UI.Common;
    using MELRILIX.Document.UI.Common.UIClasses;
    using MELRILIX.Document.UI.Common.UIEntities;
    using MELRILIX.Document.UI.DocumentCentral.Interface;
    using MELRILIX.Pfx.Document.Services.SearchService;
    using Microsoft.Practices.CompositeUI.Windows.Workspaces;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using Telerik.Windows.Controls;
    using Melrilix.Document.Ui.Resources;
    using MELRILIX.Pfx.Document.Services.FileService;
    using SearchEntityType = MELRILIX.Pfx.Document.Services.SearchService.EntityType;
    using FileEntityType = MELRILIX.Pfx.Document.Services.FileService.EntityType;




    /// <summary>
    /// Interaction logic for LeftNavigationBar.xaml
    /// </summary>
    public sealed partial class LeftNavigationBar : UserControl, ILeftNavigationBar, IDisposable
    {
        #region Public Methods

        /// <summary>
        /// Rebuilds each favourite's display name with GetEntityDisplayName, passing its current
        /// name and an ID; saved searches and search files are skipped. Client, non-client and
        /// staff favourites use the EntityID of the recent entity that has the same EntityIntID.
        /// Any exception ends the loop and is only written to debug output, so the favourites after
        /// the failing one keep their old names.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void UpdteFavouriteEntitesName()
        {

            try
            {

                foreach (FavouriteEntity favouriteEntity in _favouriteEntityList)
                {
                    if (favouriteEntity.DisplayOrder != FavouriteEntityDisplayOrder.SearchesFile && favouriteEntity.DisplayOrder != FavouriteEntityDisplayOrder.Searches )
                    {
                        // The switch tests the search-service EntityType, while the recent lists
                        // were split by the file-service EntityType in GetRecentStaffsAndClients.
                        switch (favouriteEntity.EntityType)
                        {
                            case SearchEntityType.Client:
                                // A favourite with no matching recent entity keeps its name, and
                                // the favourites after it are still renamed.
                                var client = _clientFolderList.FirstOrDefault(x => x.EntityIntID == favouriteEntity.EntityIntID);
                                if (client != null) favouriteEntity.EntityDisplayName = GetEntityDisplayName(favouriteEntity.EntityDisplayName,client.EntityID);
                                break;
                            case SearchEntityType.NonClient:
                                var nonclient = _nonClientFolderList.FirstOrDefault(x => x.EntityIntID == favouriteEntity.EntityIntID);
                                if (nonclient != null) favouriteEntity.EntityDisplayName =  GetEntityDisplayName(favouriteEntity.EntityDisplayName, nonclient.EntityID);
                                break;
                            case SearchEntityType.Staff:
                                var staff = _staffFolderList.FirstOrDefault(x => x.EntityIntID == favouriteEntity.EntityIntID);
                                if (staff != null) favouriteEntity.EntityDisplayName =  GetEntityDisplayName(favouriteEntity.EntityDisplayName,staff.EntityID);
                                break;                               
                            // Any other entity type passes its own integer ID as text, so
                            // EntityIntID 42 becomes "42".
                            default:
                               favouriteEntity.EntityDisplayName = GetEntityDisplayName(favouriteEntity.EntityDisplayName, favouriteEntity.EntityIntID.ToString());
                                break;

                        }
                    }

                }


            }
            catch (Exception ex)
            {

                Debug.WriteLine(ex.Message);
            }

        }
        /// <summary>
        /// Enumirationradiobuttonclick_s the click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void EnumRadioButton_Click(object sender, RoutedEventArgs e)
        {
            // The four checks run in order and each checked button overwrites Options, so if
            // several report checked, the last one tested, IDOnly, wins. If none is checked,
            // Options keeps its earlier value; IsChecked is a nullable bool, hence the HasValue
            // test.
            if (SortNameOnly.IsChecked.HasValue && SortNameOnly.IsChecked.Value)
            {
                Options = EntityListSetting.SortNameOnly;
            }

            if (SortNameWithID.IsChecked.HasValue && SortNameWithID.IsChecked.Value)
            {
                Options = EntityListSetting.SortNameWithID;
            }

            if (IDWithSortName.IsChecked.HasValue && IDWithSortName.IsChecked.Value)
            {
                Options = EntityListSetting.IDWithSortName;
            }

            if (IDOnly.IsChecked.HasValue && IDOnly.IsChecked.Value)
            {
                Options = EntityListSetting.IDOnly;
            }
        }
        /// <summary>
        /// used to start borad by previous state.
        /// </summary>
        private void startByPreviousState()
        {

            // Only a positive saved entity id restores a group and a selection; with zero or a
            // negative id the bar is left as it is and only the saved tab is reselected below.
            if (documentCentralSettings.SelectedEntityIntID > 0)
            {
                switch (documentCentralSettings.SelectedOutlookBar)
                {
                    case OutlookBarType.Firms:
                        // The firm tree is fetched again from the presenter using _firmIntID,
                        // offices and saved searches bind cached lists directly, and the entity
                        // groups go through BindLeftNavEntities.
                        _firmDetails = _presenter.GetFirm(_firmIntID);
                        radTreeViewFirm.ItemsSource = _firmDetails;
                        xamOutlookBarLeftNavigation.SelectedGroup = outlookBarGroupFirm;
                        // The helper only subscribes to container generation, so the item is
                        // selected later, once the tree has built its containers, not before this
                        // method returns.
                        SelectTreeViewEntityHelper(radTreeViewFirm, documentCentralSettings);
                        break;
                    case OutlookBarType.Offices:
                        radTreeViewOffices.ItemsSource = _officeFolderList;
                        xamOutlookBarLeftNavigation.SelectedGroup = outlookBarGroupOffice;
                        SelectTreeViewEntityHelper(radTreeViewOffices, documentCentralSettings);
                        break;
                    case OutlookBarType.BusinessUnits:
                        this.BindLeftNavEntities(_businessUnitsList, ResultType.BusinessUnit);
                        xamOutlookBarLeftNavigation.SelectedGroup = this.outlookBarGroupBusinesslUnits;

                        SelectTreeViewEntityHelper(radTreeViewBusinessUnits, documentCentralSettings);
                        break;
                    case OutlookBarType.Clients:
                        this.BindLeftNavEntities(_clientFolderList, ResultType.Client);
                        xamOutlookBarLeftNavigation.SelectedGroup = outlookBarGroupClients;

                        SelectTreeViewEntityHelper(radTreeViewClients, documentCentralSettings);
                        break;
                    case OutlookBarType.Staff:
                        this.BindLeftNavEntities(_staffFolderList, ResultType.Staff);
                        xamOutlookBarLeftNavigation.SelectedGroup = outlookBarGroupStaff;

                        SelectTreeViewEntityHelper(radTreeViewStaff, documentCentralSettings);
                        break;
                    case OutlookBarType.NonClient:
                        this.BindLeftNavEntities(_nonClientFolderList, ResultType.NonClient);
                        xamOutlookBarLeftNavigation.SelectedGroup = outlookBarGroupNonClients;

                        SelectTreeViewEntityHelper(radTreeViewNonClients, documentCentralSettings);
                        break;
                    case OutlookBarType.SavedSearches:
                        radTreeViewSavedSearch.ItemsSource = _savedSearchList;
                        xamOutlookBarLeftNavigation.SelectedGroup = outlookBarGroupSavedSearches;

                        SelectTreeViewEntityHelper(radTreeViewSavedSearch, documentCentralSettings);
                        break;
                    case OutlookBarType.Favorites:
                        lbxFavoriteEntities.ItemsSource = _favouriteEntityList;
                        xamOutlookBarLeftNavigation.SelectedGroup = outlookBarGroupFavorites;

                        SelectListViewEntityHelper(lbxFavoriteEntities, documentCentralSettings);
                        break;
                    case OutlookBarType.Settings:
                        // The settings group also runs the favourites list helper, which matches
                        // the saved id against FavouriteIntID.
                        xamOutlookBarLeftNavigation.SelectedGroup = outlookBarGroupEntityListSetting;

                        SelectListViewEntityHelper(lbxFavoriteEntities, documentCentralSettings);
                        break;
                }
            }

            // This runs whether or not a group was restored, so the saved tab is reselected even
            // with no saved entity; its return value is ignored here.
            SelectTabItem();
        }



        /// <summary>
        /// Selects the list view entity helper.
        /// </summary>
        /// <param name="selectedListView">The selected list view.</param>
        /// <param name="centralSettings">The central settings.</param>
        private void SelectListViewEntityHelper( PFXListBox selectedListView, DocumentCentralSettings centralSettings)
        {            
            // Each item is cast to FavouriteEntity, so any other item type throws
            // InvalidCastException. A match on FavouriteIntID becomes the selection in
            // lbxFavoriteEntities, is stored in _deletedfavouriteEntity and has its files loaded,
            // and then the saved tab is reselected; the loop goes on after a match.
            foreach (FavouriteEntity entity in selectedListView.Items)
            {
                if (entity.FavouriteIntID == centralSettings.SelectedEntityIntID)
                {
                    lbxFavoriteEntities.SelectedItem = entity;
                    if (lbxFavoriteEntities.SelectedItem != null)
                    {
                        _deletedfavouriteEntity = lbxFavoriteEntities.SelectedItem as FavouriteEntity;
                        LoadFavouriteEntityFiles(_deletedfavouriteEntity);
                    }

                    lbxFavoriteEntities.Focus();
                    this.SelectTabItem();
                }
            }
        }
        /// <summary>
        /// Selects the tree view entity helper.
        /// </summary>
        /// <param name="selectedTreeView">The selected tree view.</param>
        /// <param name="centralSettings">The central settings.</param>
        private void SelectTreeViewEntityHelper(ItemsControl selectedTreeView, DocumentCentralSettings centralSettings)
        {
            
            // Selection waits for StatusChanged because ContainerFromItem returns null until the
            // generator has produced containers. The handler fires on every status change but only
            // acts at ContainersGenerated. After the first match, isStatusChangedCompleted turns
            // it into a no-op; each call adds one more handler.
            selectedTreeView.ItemContainerGenerator.StatusChanged += ((s,e) =>
            {
                if (isStatusChangedCompleted) return;
                bool exists = false;
                if (selectedTreeView.ItemContainerGenerator.Status == GeneratorStatus.ContainersGenerated)
                {
                    foreach (var entityObjec in selectedTreeView.Items)
                    {
                        DependencyObject container = null;
                        // The saved outlook bar picks the item type: firm, office and saved-search
                        // trees compare their own int IDs, and every other group is cast to
                        // StaffClientFolderEntity and compares EntityIntID.
                        switch (documentCentralSettings.SelectedOutlookBar)
                        {
                            case OutlookBarType.Firms:
                                if (((FirmFolderEntity)entityObjec).FirmIntID == centralSettings.SelectedEntityIntID)
                                {
                                    container = selectedTreeView.ItemContainerGenerator.ContainerFromItem(entityObjec);
                                    exists = true;
                                }
                                break;
                            case OutlookBarType.Offices:
                                if (((OfficeFolderEntity)entityObjec).OfficeIntID == centralSettings.SelectedEntityIntID)
                                {
                                    container = selectedTreeView.ItemContainerGenerator.ContainerFromItem(entityObjec);
                                    exists = true;
                                }
                                break;
                            case OutlookBarType.SavedSearches:
                                if (((SavedSearch)entityObjec).SavedSearchIntID == centralSettings.SelectedEntityIntID)
                                {
                                    container = selectedTreeView.ItemContainerGenerator.ContainerFromItem(entityObjec);
                                    exists = true;
                                }
                                break;
                            default:
                                if (((StaffClientFolderEntity)entityObjec).EntityIntID == centralSettings.SelectedEntityIntID)
                                {
                                    container = selectedTreeView.ItemContainerGenerator.ContainerFromItem(entityObjec);
                                    exists = true;
                                }
                                break;
                        }

                        // The container is cast to RadTreeViewItem, so this code relies on the
                        // tree producing RadTreeViewItem containers.
                        RadTreeViewItem item = (RadTreeViewItem)selectedTreeView.ItemContainerGenerator.ContainerFromItem(entityObjec);


                        if (container != null & exists)
                        {
                            // expandCallFromLoad marks the coming expansion as part of this
                            // restore; it is set back to false only in the focus branch below.
                            expandCallFromLoad = true;
                            // The item is expanded only when SelectedFolderGuids differs from the
                            // literal tested here. When it matches, or for a saved search, the
                            // item is focused, scrolled into view and selected.
                            item.IsExpanded = centralSettings.SelectedFolderGuids == "00000000-0000-0000-0000-000000000000" ? false : true;
                            if (centralSettings.SelectedFolderGuids == "00000000-0000-0000-0000-000000000000" || centralSettings.SelectedOutlookBar == OutlookBarType.SavedSearches)
                            {
                                
                                item.Focus();
                                expandCallFromLoad = false;
                                item.BringIntoView();
                                
                                // A saved search whose SearchType converts to "A" reselects the
                                // tab, clears hasSavedSearchEditPermission and is always selected.
                                // Any other match is selected only when SelectTabItem returns
                                // false.
                                if (centralSettings.SelectedOutlookBar == OutlookBarType.SavedSearches && Convert.ToString((entityObjec as SavedSearch).SearchType, CultureInfo.CurrentCulture).Equals("A"))
                                {
                                    this.SelectTabItem();
                                    hasSavedSearchEditPermission = false;
                                    item.IsSelected = true;
                                }
                                else
                                {
                                    item.IsSelected = !this.SelectTabItem();
                                }

                            }

                            // Setting the flag stops later status changes from repeating the
                            // restore, though the loop still visits the remaining items.
                            exists = false;
                            isStatusChangedCompleted = true;
                        }

                    }
                }
            });
        }
        /// <summary>
        /// Selects the tab item.
        /// </summary>
        public bool SelectTabItem()
        {
            // Finds the DocumentContentWorkspace tab workspace and compares each tab header, as
            // text, with the saved tab. A match on "File list" selects nothing and returns false,
            // a match on any other tab selects it and returns true, and no match returns false.
            // For example, a saved tab of "File list" gives false, so the tree helper goes on to
            // select its item.
            bool isFileList = false;
            TabWorkspace workSpace = _presenter.WorkItem.Workspaces["DocumentContentWorkspace"] as TabWorkspace;
            foreach (TabItem item in workSpace.Items)
            {
                if (Convert.ToString(item.Header, CultureInfo.CurrentCulture) == Convert.ToString(documentCentralSettings.SelectedTab, CultureInfo.CurrentCulture))
                {
                    if (Convert.ToString(item.Header, CultureInfo.CurrentCulture).Equals("File list"))
                    {
                        isFileList = false;
                        break;
                    }
                    else
                    {
                        item.IsSelected = true;
                        workSpace.SelectedItem = item;
                        isFileList = true;
                        break;
                    }
                }
            }

            return isFileList;
        }
        /// <summary>
        /// Gets the recent staffs and clients.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void GetRecentStaffsAndClients()
        {
            // Asks for every recently accessed entity with ResultType.All and creates all four
            // lists anew, so a repeat call replaces the earlier results instead of adding to them.
            try
            {
                _staffsClientsList = Presenter.GetRecentlyAccessedClientsStaffs(ResultType.All);
               
                _staffFolderList = new List<StaffClientFolderEntity>();
                _clientFolderList = new List<StaffClientFolderEntity>();
                _nonClientFolderList = new List<StaffClientFolderEntity>();
                _businessUnitsList = new List<StaffClientFolderEntity>();



                // Each item goes into at most one list, chosen by its file-service EntityType;
                // items of any other type are dropped.
                foreach (StaffClientFolderEntity item in _staffsClientsList)
                {
                    if (item.EntityType == FileEntityType.Staff)                    
                        _staffFolderList.Add(item);                                            
                    else if(item.EntityType == FileEntityType.Client)
                    {
                        _clientFolderList.Add(item);
                    }
                    else if (item.EntityType == FileEntityType.NonClient)
                    {
                        _nonClientFolderList.Add(item);
                    }
                    else if (item.EntityType == FileEntityType.BusinessUnit)
                    {
                        // A business unit takes its display name from the
                        // _businessUnitsListComplete entry with the same int ID and keeps its own
                        // name if there is none. _businessUnitsListComplete must not be null here,
                        // or Where throws ArgumentNullException, which is caught below.
                        BusinessUnitFolderEntity businessUnit = _businessUnitsListComplete.Where(x => x.BusinessUnitIntID == item.EntityIntID).FirstOrDefault();
                        item.Name = businessUnit == null ? item.Name : businessUnit.BusinessUnitDisplayName;
                        _businessUnitsList.Add(item);
                    }
                }

                //Binding LeftNavEntities
                this.BindLeftNavEntities(_clientFolderList, ResultType.Client);
                // Each list is bound to its own tree, so tree contents follow the split made
                // above.
                this.BindLeftNavEntities(_businessUnitsList, ResultType.BusinessUnit);
                this.BindLeftNavEntities(_staffFolderList, ResultType.Staff);
                this.BindLeftNavEntities(_nonClientFolderList, ResultType.NonClient);
               
            }
            catch (DocumentUIException ex)
            {                
                // A DocumentUIException is shown with its details and any other error with its
                // message only, both under the central title. Lists filled before the failure stay
                // as they are.
                ExceptionHelper.DisplayErrorMessage(Central.Central_Title, ex);
            }
            catch (Exception ex)
            {                
                ExceptionHelper.DisplayErrorMessage(Central.Central_Title, ex.Message);
            }
        }



        #endregion
    }
}
