/*
 * Handles entity selection in the left navigation bar, the context menu for favourite entities,
 * updates to saved searches, and the toolbars on the client, staff, non-client and business-unit
 * tabs. When an entity is selected in a tree, SetSelectedEntityItem passes two FavouriteEntity
 * objects to the IFavouriteService from the presenter's work item. The favourites list box drives
 * the delete, add-files and view-files actions. The toolbar handlers refresh, expand, collapse,
 * filter or re-sort the cached folder lists by rebinding them through BindLeftNavEntities, and
 * they store the chosen order in documentCentralSettings. SaveRecentEntity records a picked entity
 * as recent, raises RecentEntityAdded and highlights the entity in its tree; most event handlers
 * pass exceptions to ExceptionHelper instead of letting them escape.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Melrilix.Document.Service.Resources;
using Melrilix.Document.Ui.Resources;
using Melrilix.ProSystemFx.Security;
using Melrilix.ProSystemFx.Security.Sso.Session;
using MELRILIX.CommonUIFramework.Infrastructure.Library;
using MELRILIX.CommonUIFramework.Infrastructure.Library.PfxCursors;
using MELRILIX.CommonUI.FAM.Interface;
using MELRILIX.Document.UI.Common;
using MELRILIX.Document.UI.Common.UIClasses;
using MELRILIX.Document.UI.Common.UIEntities;
using MELRILIX.Document.UI.DocumentCentral.Interface;
using MELRILIX.Document.UI.DocumentCentral.Interface.Services;
using MELRILIX.Pfx.Document.BusinessEntities;
using MELRILIX.Pfx.Document.Services;
using MELRILIX.Pfx.Document.Services.ClientService;
using MELRILIX.Pfx.Document.Services.SearchService;
using MELRILIX.Pfx.MDS.Proxies;
using Infragistics.Windows.OutlookBar;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.Utility;
using Telerik.Windows.Controls;
using TextBox = System.Windows.Controls.TextBox;
using UserControl = System.Windows.Controls.UserControl;
using Newtonsoft.Json;
using ResultType = MELRILIX.Pfx.Document.Services.FileService.ResultType;

namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    /// <summary>
    /// Left Navigation View of the Document module
    /// </summary>
    public sealed partial class LeftNavigationBar : UserControl, ILeftNavigationBar
    {
        #region Private Methods
        /// <summary>
        /// Resets the favourite list of Favourite Entities.
        /// </summary>
        /// <param name="officeGuid"></param>
        /// <param name="businessUnitGuid"></param>
        /// <param name="entityGuid"></param>
        /// <param name="entityType"></param>
        /// <param name="entityIntId"></param>
        /// <param name="folderGuid"></param>
        /// <param name="favouriteFolderType"></param>
        /// <param name="displayOrder"></param>
        /// <param name="folderType"></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void SetSelectedEntityItem(Guid officeGuid, Guid businessUnitGuid, Guid entityGuid, MELRILIX.Pfx.Document.Services.SearchService.EntityType entityType,
            long entityIntId, Guid folderGuid, MELRILIX.Pfx.Document.Services.SearchService.FavouriteFolderType? favouriteFolderType, MELRILIX.Pfx.Document.Services.SearchService.FavouriteEntityDisplayOrder displayOrder, MELRILIX.Pfx.Document.Services.ClientService.FolderType folderType)
        {
            // The favourite service is fetched once from the presenter's work item. It serves both
            // the normal result and the clearing of the favourite selection in the catch block.
            var favouriteService = _presenter.WorkItem.Services.Get<IFavouriteService>();

            try
            {
                // This first object is the entity selection sent to SetSelectedEntity. Its folder
                // fields may be blanked below, so a separate object is built later for the
                // favourite selection.
                MELRILIX.Pfx.Document.Services.SearchService.FavouriteEntity favouriteEntity = new MELRILIX.Pfx.Document.Services.SearchService.FavouriteEntity
                {
                    FirmIntID = _firmIntID,
                    EntityType = entityType,
                    EntityIntID = entityIntId,
                    FolderType = favouriteFolderType,
                    FolderGUID = folderGuid,
                    CreatedBy = DocumentHelper.GetUserGuidAsString(),
                    DisplayOrder = displayOrder,
                    OfficeGuid = officeGuid,
                    BusinessUnitGuid = businessUnitGuid,
                    EntityGuid = entityGuid
                };
                // multiSelect becomes true only when the tree that matches entityType has more
                // than one selected item. For example, two selected clients in radTreeViewClients
                // give Count() of 2, which is greater than 1, so the value is true.
                bool multiSelect = false;
                switch (entityType)
                {
                    case MELRILIX.Pfx.Document.Services.SearchService.EntityType.CLIENT:
                        // Count() enumerates the tree's SelectedItems each time; only the tree for
                        // the given entity type is inspected.
                        if (radTreeViewClients.SelectedItems.Count() > 1)
                        {
                            multiSelect = true;
                        }
                        break;
                    case MELRILIX.Pfx.Document.Services.SearchService.EntityType.FIRM:

                        if (radTreeViewFirm.SelectedItems.Count() > 1)
                        {
                            multiSelect = true;
                        }
                        break;
                    case MELRILIX.Pfx.Document.Services.SearchService.EntityType.OFFICE:

                        if (radTreeViewOffices.SelectedItems.Count() > 1)
                        {
                            multiSelect = true;
                        }
                        break;
                    case MELRILIX.Pfx.Document.Services.SearchService.EntityType.BUSINESSUNIT:

                        if (radTreeViewBusinessUnits.SelectedItems.Count() > 1)
                        {
                            multiSelect = true;
                        }
                        break;
                    case MELRILIX.Pfx.Document.Services.SearchService.EntityType.STAFF:

                        if (radTreeViewStaff.SelectedItems.Count() > 1)
                        {
                            multiSelect = true;
                        }
                        break;
                    case MELRILIX.Pfx.Document.Services.SearchService.EntityType.NONCLIENT:

                        if (radTreeViewNonClients.SelectedItems.Count() > 1)
                        {
                            multiSelect = true;
                        }
                        break;
                    // Badge types, and any enum value not listed, leave multiSelect false. They
                    // keep their folder unless folderType is AlwaysAvailable.
                    case MELRILIX.Pfx.Document.Services.SearchService.EntityType.OFFICEBADGE:
                        break;
                    case MELRILIX.Pfx.Document.Services.SearchService.EntityType.FIRMBADGE:
                        break;
                }

                //Do not pass the folder of the entity in case of multiple selection or Always Available
                if (multiSelect || folderType == MELRILIX.Pfx.Document.Services.ClientService.FolderType.AlwaysAvailable)
                {
                    // When several entities are selected, one folder cannot apply to all of them.
                    // The entity selection is therefore sent with a null FolderType and an empty
                    // FolderGUID.
                    favouriteEntity.FolderType = null;
                    favouriteEntity.FolderGUID = Guid.Empty;
                }

                favouriteService.SetSelectedEntity(favouriteEntity);

                // This second object is built again from the original arguments, so the
                // multi-select blanking above does not reach it. Only the checks below decide
                // whether it is passed on or replaced by null.
                MELRILIX.Pfx.Document.Services.SearchService.FavouriteEntity selectedFavouriteEntity = new MELRILIX.Pfx.Document.Services.SearchService.FavouriteEntity
                {
                    FirmIntID = _firmIntID,
                    EntityType = entityType,
                    EntityIntID = entityIntId,
                    FolderType = favouriteFolderType,
                    FolderGUID = folderGuid,
                    CreatedBy = DocumentHelper.GetUserGuidAsString(),
                    DisplayOrder = displayOrder,
                    OfficeGuid = officeGuid,
                    BusinessUnitGuid = businessUnitGuid,
                    EntityGuid = entityGuid
                };

                // Compares the default string form of the folder GUID with two fixed GUID values.
                // Either match, or an AlwaysAvailable folder type, sends null as the favourite
                // selection instead of the entity.
                if (selectedFavouriteEntity == null || selectedFavouriteEntity.FolderGUID.ToString() == "33333333-3333-3333-3333-333333333333"
                    || selectedFavouriteEntity.FolderGUID.ToString() == "44444444-4444-4444-4444-444444444444"
                    || folderType == MELRILIX.Pfx.Document.Services.ClientService.FolderType.AlwaysAvailable)
                {
                    selectedFavouriteEntity = null;
                }
                // Every successful call sets the favourite selection, either to the entity or to
                // null, so no value from an earlier selection is kept.
                favouriteService.SetSelectedFavoriteEntity(selectedFavouriteEntity);

            }
            catch (Exception ex)
            {
                // On failure the favourite selection is cleared before the error is handled. If
                // the exception came after SetSelectedEntity, the entity selection has already
                // been updated.
                favouriteService.SetSelectedFavoriteEntity((FavouriteEntity)null);
                ExceptionHelper.Handle(ex);
            }
        }
        
        /// <summary>
        /// Gets the selected item of Favourite Entities for deletion.
        /// </summary>
        /// <returns></returns>
        public MELRILIX.Pfx.Document.Services.SearchService.FavouriteEntity GetSelectedEntityItemForDelete()
        {
            // Caches the item. Once _deletedfavouriteEntity is set, later calls return it even if
            // the list box selection has changed, until ClearFavouriteEntity resets it.
            if (_deletedfavouriteEntity == null)
            {
                if (lbxFavoriteEntities.SelectedItem != null)
                {
                    // The as cast yields null for an item of another type. That leaves the cache
                    // empty, so the next call reads the list box again.
                    _deletedfavouriteEntity = lbxFavoriteEntities.SelectedItem as MELRILIX.Pfx.Document.Services.SearchService.FavouriteEntity;
                }
            }
            // Returns null when nothing is cached and the list box has no selection.
            return _deletedfavouriteEntity;
        }

        /// <summary>
        /// Clears the Favourite Entity object.
        /// </summary>
        public void ClearFavouriteEntity()
        {
            // Without this reset, GetSelectedEntityItemForDelete keeps returning the previously
            // cached entity regardless of the current list selection.
            _deletedfavouriteEntity = null;
        }

        /// <summary>
        /// Handles the mnuadd  documents click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void mnuAddDcouments_Click(object sender, RoutedEventArgs e)
        {
            MELRILIX.Pfx.Document.Services.SearchService.FavouriteEntity selectedEntity = null;

            // Does nothing when the favourites list has no selection; otherwise the selected
            // favourite goes to the presenter's AddFilesClicked.
            if (lbxFavoriteEntities.SelectedItem != null)
            {
                selectedEntity = (MELRILIX.Pfx.Document.Services.SearchService.FavouriteEntity)lbxFavoriteEntities.SelectedItem;
                _presenter.AddFilesClicked(selectedEntity);
            }
        }

        /// <summary>
        /// Handles the mnuViewFiles control Click event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void mnuViewFiles_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                MELRILIX.Pfx.Document.Services.SearchService.FavouriteEntity selectedEntity = null;

                if (lbxFavoriteEntities.SelectedItem != null)
                {
                    selectedEntity = (MELRILIX.Pfx.Document.Services.SearchService.FavouriteEntity)lbxFavoriteEntities.SelectedItem;
                    if (selectedEntity == null) return;
                    // Loads every file of the selected favourite. Any exception from loading is
                    // caught below and passed to ExceptionHelper.Handle.
                    LoadAllEntityFiles(selectedEntity);
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }

        }

        /// <summary>
        /// Handles the SavedSearchModified event of the ILeftNavigation control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="modifiedData">The event data holding the modified saved search.</param>
        [EventSubscription("topic://SavedSearchModified")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void SavedSearchModified(object sender, DataEventArgs<MELRILIX.Pfx.Document.Services.SearchService.SavedSearch> modifiedData)
        {
            try
            {
                // The publisher passes the action name as the sender. It is converted to a string
                // and compared exactly with "Add" and "Delete"; any other value leaves
                // _savedSearchList unchanged.
                string action = Convert.ToString(sender, CultureInfo.CurrentCulture);

                if (action == "Add")
                {
                    // For Add, a null event argument is ignored and nothing is appended.
                    if (modifiedData != null)
                        _savedSearchList.Add(modifiedData.Data);
                    return;
                }

                if (action == "Delete")
                {
                    // Delete matches on SavedSearchIntID, so the event data need not be the same
                    // instance as the one held in the list. Only the first match is removed, so
                    // other entries with the same ID stay.
                    var savedSearch = _savedSearchList.Where(n => n.SavedSearchIntID == modifiedData.Data.SavedSearchIntID);
                    if (savedSearch != null && savedSearch.Count() > 0)
                        _savedSearchList.Remove(savedSearch.ToArray()[0]);
                }
            }
            catch (Exception ex)
            {
                // Errors while adding or removing saved searches are handed to
                // ExceptionHelper.Handle and not rethrown to the event broker.
                ExceptionHelper.Handle(ex);
            }
        }

        /// <summary>
        /// Event handler to refresh the Clients.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void btnRefreshClients_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // PfxCursorManager is held for the whole refresh. It is disposed at the end of the
                // using block, including when an exception leaves it.
                using (new PfxCursorManager())
                {
                    // This inner try isolates the SynchronizeEntities service call. If that call
                    // fails, the error is shown or handled and the incremental sync and rebind
                    // below still run.
                    try
                    {
                        // A new AdminServiceClient is created on each click and disposed by the
                        // using block right after the call.
                        using (MELRILIX.Pfx.Document.Services.AdminService.AdminServiceClient client = new MELRILIX.Pfx.Document.Services.AdminService.AdminServiceClient())
                        {
                            client.SynchronizeEntities();
                        }
                    }
                    catch (DocumentUIException ex)
                    {
                        ExceptionHelper.DisplayErrorMessage(Central.Central_Title, ex);
                    }
                    catch (Exception ex)
                    {
                        ExceptionHelper.Handle(ex);
                    }

                    // Runs after the synchronization attempt. The reloaded recent-client list then
                    // replaces _clientFolderList, which the filter and sort handlers read, so they
                    // work on the new data from here on.
                    EntityHelper.DoIncrementalSync(_firmIntID);

                    _clientFolderList = Presenter.GetRecentlyAccessedClientsStaffs(ResultType.Client);
                    BindLeftNavEntities(_clientFolderList, ResultType.Client);
                }
            }
            catch (DocumentUIException ex)
            {
                // These outer catches cover the incremental sync and the rebind. A
                // DocumentUIException is shown with its details; any other error is shown only by
                // its message.
                ExceptionHelper.DisplayErrorMessage(Central.Central_Title, ex);
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Central.Central_Title, ex.Message);
            }
        }

        /// <summary>
        /// Event handler to expand all Clients.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void btnExpandAllClients_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Expands every node of the client tree. A failure goes to ExceptionHelper.Handle
                // instead of escaping the click.
                radTreeViewClients.ExpandAll();
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        /// <summary>
        /// Event handler to collapse all Clients.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void btnCollapseAllClients_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Collapses every node of the client tree; failures are handled the same way as in
                // the expand handler.
                radTreeViewClients.CollapseAll();
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        /// <summary>
        /// Event handler to filter the Clients based on the WildCard text.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void btnFilterClients_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // If no client list has been loaded yet, the tree is left as it is.
                if (_clientFolderList != null)
                {
                    // Binds a filtered copy made by ToList, not the cached list, so
                    // _clientFolderList stays complete and a later filter, refresh or sort starts
                    // from all clients. The text is trimmed, so leading or trailing spaces do not
                    // affect matching.
                    radTreeViewClients.ItemsSource = _clientFolderList.Where(entity => entity.Name.ContainsAIText(txtClientFilter.Text.Trim())).ToList();
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        /// <summary>
        /// Event handler to fire when Alphabetical Sorting is selected for Clients
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void togglebtnClients_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Rebinds the cached client list first and then stores the new order in
                // documentCentralSettings. The checked and unchecked handlers make the same rebind
                // call and differ only in the LeftNavSortOrder they store.
                BindLeftNavEntities(_clientFolderList, ResultType.Client);
                documentCentralSettings.ClientSortOrder = LeftNavSortOrder.SortedAlphabetical;
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        /// <summary>
        /// Event handler to fire when Recent Activity Sorting is selected for Clients
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void togglebtnClients_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                BindLeftNavEntities(_clientFolderList, ResultType.Client);
                // The unchecked state stands for Recent Activity order and is stored as
                // SortedRecent.
                documentCentralSettings.ClientSortOrder = LeftNavSortOrder.SortedRecent;
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        /// <summary>
        /// Event handler to fire when Alphabetical Sorting is selected for Staff
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void togglebtnStaff_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Mirrors the client toggle, using _staffFolderList and StaffSortOrder in the same
                // order: rebind, then store.
                BindLeftNavEntities(_staffFolderList, ResultType.Staff);
                documentCentralSettings.StaffSortOrder = LeftNavSortOrder.SortedAlphabetical;
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        /// <summary>
        /// Event handler to fire when Recent Activity Sorting is selected for Staff
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void togglebtnStaff_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                BindLeftNavEntities(_staffFolderList, ResultType.Staff);
                documentCentralSettings.StaffSortOrder = LeftNavSortOrder.SortedRecent;
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        /// <summary>
        /// Event handler to fire when Alphabetical Sorting is selected for NonClients
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void togglebtnNonClients_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Mirrors the client toggle for non-clients, using _nonClientFolderList and
                // NonclientSortOrder.
                BindLeftNavEntities(_nonClientFolderList, ResultType.NonClient);
                documentCentralSettings.NonclientSortOrder = LeftNavSortOrder.SortedAlphabetical;
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        /// <summary>
        /// Event handler to fire when Recent Activity Sorting is selected for NonClients
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void togglebtnNonClients_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                BindLeftNavEntities(_nonClientFolderList, ResultType.NonClient);
                documentCentralSettings.NonclientSortOrder = LeftNavSortOrder.SortedRecent;
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        /// <summary>
        /// Event handler to fire when Alphabetical Sorting is selected for Business Units
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void togglebtnBusinessUnit_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Mirrors the client toggle for business units, using _businessUnitsList and
                // BuSortOrder.
                BindLeftNavEntities(_businessUnitsList, ResultType.BusinessUnit);
                documentCentralSettings.BuSortOrder = LeftNavSortOrder.SortedAlphabetical;
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        /// <summary>
        /// Event handler to fire when Recent Activity Sorting is selected for Business Units
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void togglebtnBusinessUnit_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                BindLeftNavEntities(_businessUnitsList, ResultType.BusinessUnit);
                documentCentralSettings.BuSortOrder = LeftNavSortOrder.SortedRecent;
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        /// <summary>
        /// Save the recent entity into the database
        /// </summary>
        /// <param name="selectedEntity">The entity to be saved in recent list.</param>
        private void SaveRecentEntity(MELRILIX.Pfx.Document.Services.AdminService.Entity selectedEntity)
        {
            bool alreadyExists = false;

            // Each branch looks in the cached list for the entity's type by EntityIntID. The list
            // for that type must be non-null here, because Any is called on it directly.
            if (selectedEntity.EntityType == MELRILIX.Pfx.Document.Services.AdminService.EntityType.CLIENT)
            {
                if (_clientFolderList.Any(x => x.EntityIntID == selectedEntity.EntityIntID))
                {
                    alreadyExists = true;
                }
            }
            else if (selectedEntity.EntityType == MELRILIX.Pfx.Document.Services.AdminService.EntityType.STAFF)
            {
                if (_staffFolderList.Any(x => x.EntityIntID == selectedEntity.EntityIntID))
                {
                    alreadyExists = true;
                }
            }
            else if (selectedEntity.EntityType == MELRILIX.Pfx.Document.Services.AdminService.EntityType.NONCLIENT)
            {
                if (_nonClientFolderList.Any(x => x.EntityIntID == selectedEntity.EntityIntID))
                {
                    alreadyExists = true;
                }
            }
            else if (selectedEntity.EntityType == MELRILIX.Pfx.Document.Services.AdminService.EntityType.BUSINESSUNIT)
            {
                if (_businessUnitsList.Any(x => x.EntityIntID == selectedEntity.EntityIntID))
                {
                    alreadyExists = true;
                }
            }

	        alreadyExists = false;

            if (!alreadyExists)
            {                
                // Takes the firm and user for the recent-entity record from DocumentHelper, not
                // from selectedEntity. EntityType is converted with an explicit enum cast, which
                // keeps the underlying integer, so the AdminService and FileService EntityType
                // members must match numerically.
                MELRILIX.Pfx.Document.Services.FileService.RecentEntities recentEntity = new MELRILIX.Pfx.Document.Services.FileService.RecentEntities
                {
                    FirmIntID = DocumentHelper.GetFirmIntID(),
                    EntityIntID = selectedEntity.EntityIntID,
                    EntityType = (Pfx.Document.Services.FileService.EntityType)selectedEntity.EntityType,
                    UserIntID = DocumentHelper.GetUser().UserIntID
                };

                // Saves first, so the re-read that follows runs after the new recent entry has
                // been sent to the presenter.
                Presenter.SaveRecentEntities(recentEntity);

                //re-read existing recent staffs and clients to be reflected in left nav
                GetRecentStaffsAndClients();

                // Holds the data passed to RecentEntityAdded subscribers. DateLastAccessed is
                // stamped in UTC at the moment of the call.
                MELRILIX.Pfx.Document.Services.FileService.DocumentEntity documentEntity = new MELRILIX.Pfx.Document.Services.FileService.DocumentEntity
                {
                    FirmIntID = selectedEntity.FirmIntID,
                    EntityIntID = selectedEntity.EntityIntID,
                    EntityName = selectedEntity.DisplayName,
                    EntityID = selectedEntity.EntityID,
                    DateLastAccessed = DateTime.UtcNow
                };

                // Type and image are set only for client, staff, non-client and business unit. Any
                // other type leaves EntityType and FileStatusImage at their defaults.
                if (selectedEntity.EntityType == MELRILIX.Pfx.Document.Services.AdminService.EntityType.CLIENT)
                {
                    documentEntity.EntityType = MELRILIX.Pfx.Document.Services.FileService.EntityType.Client;
                    documentEntity.FileStatusImage = _presenter._clientImage;
                }
                else if (selectedEntity.EntityType == MELRILIX.Pfx.Document.Services.AdminService.EntityType.STAFF)
                {
                    documentEntity.EntityType = MELRILIX.Pfx.Document.Services.FileService.EntityType.Staff;
                    documentEntity.FileStatusImage = _presenter._staffImage;
                }
                else if (selectedEntity.EntityType == MELRILIX.Pfx.Document.Services.AdminService.EntityType.NONCLIENT)
                {
                    documentEntity.EntityType = MELRILIX.Pfx.Document.Services.FileService.EntityType.Nonclient;
                    documentEntity.FileStatusImage = _presenter._nonClientImage;
                }
                else if (selectedEntity.EntityType == MELRILIX.Pfx.Document.Services.AdminService.EntityType.BUSINESSUNIT)
                {
                    documentEntity.EntityType = MELRILIX.Pfx.Document.Services.FileService.EntityType.BusinessUnit;
                    documentEntity.FileStatusImage = _presenter._OffBusinessUnitImage;
                }

                // The event is raised only when at least one subscriber is attached.
                if (RecentEntityAdded != null)
                    RecentEntityAdded(this, new DataEventArgs<MELRILIX.Pfx.Document.Services.FileService.DocumentEntity>(documentEntity));
            }

            // Looks up the entity in the folder list for its type after GetRecentStaffsAndClients
            // has run. If it is not found, FirstOrDefault gives null and HighlightEntity returns
            // without changing the tree.
            switch (selectedEntity.EntityType)
            {
                case MELRILIX.Pfx.Document.Services.AdminService.EntityType.CLIENT:
                    HighlightEntity(radTreeViewClients, _clientFolderList.FirstOrDefault(x => x.EntityIntID == selectedEntity.EntityIntID), alreadyExists);
                    break;
                case MELRILIX.Pfx.Document.Services.AdminService.EntityType.STAFF:
                    HighlightEntity(radTreeViewStaff, _staffFolderList.FirstOrDefault(x => x.EntityIntID == selectedEntity.EntityIntID), alreadyExists);
                    break;
                case MELRILIX.Pfx.Document.Services.AdminService.EntityType.NONCLIENT:
                    HighlightEntity(radTreeViewNonClients, _nonClientFolderList.FirstOrDefault(x => x.EntityIntID == selectedEntity.EntityIntID), alreadyExists);
                    break;
                case MELRILIX.Pfx.Document.Services.AdminService.EntityType.BUSINESSUNIT:
                    HighlightEntity(radTreeViewBusinessUnits, _businessUnitsList.FirstOrDefault(x => x.EntityIntID == selectedEntity.EntityIntID), alreadyExists);
                    break;
            }
            // Hides the find bars on all four tabs after every save, whichever entity type was
            // handled.
            CollapseAllSearchTextBoxes();
        }

        /// <summary>
        /// Hides the find toolbars on Left Nav
        /// </summary>
        private void CollapseAllSearchTextBoxes()
        {
            // Collapses each find bar and resets its scroll viewer's top margin to zero. This
            // undoes the offset added when the bar is shown, which is entityCanvas.Height + 3 for
            // the client bar in txtClientFilter_PreviewKeyDown.
            entityCanvas.Visibility = Visibility.Collapsed;
            scrollEntity.Margin = new Thickness(0, 0, 0, 0);
            entityStaffCanvas.Visibility = Visibility.Collapsed;
            scrollStaffEntity.Margin = new Thickness(0, 0, 0, 0);
            entityNonclientCanvas.Visibility = Visibility.Collapsed;
            scrollNonclientEntity.Margin = new Thickness(0, 0, 0, 0);
            entityBusinessUnitCanvas.Visibility = Visibility.Collapsed;
            scrollBusinessUnitEntity.Margin = new Thickness(0, 0, 0, 0);
        }

        /// <summary>
        /// Highlights the entity in Left Nav
        /// </summary>
        /// <param name="radTreeView"></param>
        /// <param name="selectedItem"></param>
        /// <param name="alreadyExists"></param>
        private void HighlightEntity(RadTreeView radTreeView, StaffClientFolderEntity selectedItem, bool alreadyExists)
        {
            // A null tree or item, such as an entity missing from its folder list, is ignored
            // without any change.
            if (radTreeView == null || selectedItem == null)
                return;

            // UpdateLayout forces pending layout so that item containers exist before
            // ContainerFromItem. Without it, a tree that was just rebound could return no
            // container.
            radTreeView.UpdateLayout();

            // ContainerFromItem looks only at the tree's own items and returns null when no
            // container has been generated. In that case nothing is selected or focused.
            var localChild = radTreeView.ItemContainerGenerator.ContainerFromItem(selectedItem) as RadTreeViewItem;

            if (localChild != null)
            {
                // Clearing SelectedItems first makes this item the only selection, even in a
                // multi-select tree. ExpandAll then opens the item together with all its
                // descendants.
                radTreeView.SelectedItems.Clear();
                localChild.ExpandAll();
                localChild.IsSelected = true;
                // Bring the selected item into view.
                localChild.Focus();
            }
        }

        /// <summary>
        /// Catches key press on the text box for Clients in Left Nav
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void txtClientFilter_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                //NOTE: To Workaround the Lost Focus event being triggered while the Find text box has lost its focus.
                _ignoreLostFocusClient = true;

                // Runs on PreviewKeyDown, so these keys are seen before the TextBox processes
                // them. Escape hides the client find bar and marks the key handled so it goes no
                // further.
                if (e.Key == Key.Escape)
                {
                    entityCanvas.Visibility = Visibility.Collapsed;
                    scrollEntity.Margin = new Thickness(0, 0, 0, 0);
                    e.Handled = true;
                }
                else if ((e.Key == Key.Enter) || (e.Key == Key.Tab))
                {
                    // Enter or Tab calls SelectClient only when the find bar is showing and the
                    // result list has items. The key is not marked handled here.
                    if (entityCanvas.IsVisible && listClient.HasItems)
                        SelectClient();
                }
                else if (e.Key == Key.Back)
                {
                    // Backspace sets _ignoreLostFocusClient back to false, undoing the assignment
                    // made at the start of this handler.
                    _ignoreLostFocusClient = false;
                }
                else if (e.Key == Key.Down)
                {
                    // Visibility is read before the bar is shown, so the index rule below can tell
                    // a first Down press from a repeated one.
                    var findBarVisible = entityCanvas.IsVisible;
                    var nameToBeSearched = txtClientFilter.Text;

                    // Pushes the client scroll viewer down by the bar height plus 3 so the bar
                    // does not cover the tree. For example, a canvas 120 high gives a top margin
                    // of 123.
                    scrollEntity.Margin = new Thickness(0, entityCanvas.Height + 3, 0, 0);
                    entityCanvas.Visibility = Visibility.Visible;

                    // Searches the full _entities set, not the tree's list. It matches on
                    // DisplayNameWithID and, on a Canada install, also on a non-blank TaxID, with
                    // the same ContainsAIText test as the tree filter; the query is deferred and
                    // runs when listClient enumerates it.
                    var result = _entities.Where(cliententity => cliententity.DisplayNameWithID.ContainsAIText(nameToBeSearched) ||
                        (DocumentHelper.IsCanadaInstall && !String.IsNullOrWhiteSpace(cliententity.TaxID) && cliententity.TaxID.ContainsAIText(nameToBeSearched)));

                    // Result rows show DisplayNameWithID, and their SelectedValue is EntityIntID.
                    listClient.DisplayMemberPath = "DisplayNameWithID";
                    listClient.SelectedValuePath = "EntityIntID";
                    listClient.ItemsSource = result;

                    // With no matches, focus stays in the text box and the bar shows an empty
                    // list.
                    if (listClient.HasItems)
                    {
                        isDownArrowPressedFromTextbox = true;
                        listClient.Focus();
                        //We know that lost focus is called because we are changing focus to another controlls so we set the flag to true.
                        _ignoreLostFocusClient = true;
                        // If the bar was already open, the second result is selected, or the only
                        // result when there is one match; on a first open, the first result is
                        // selected. For example, with three matches the index is 1 if the bar was
                        // open and 0 otherwise.
                        if (findBarVisible)
                            listClient.SelectedIndex = (listClient.Items.Count == 1) ? 0 : 1;
                        else
                            listClient.SelectedIndex = 0;
                        // The flag returns to false once the focus move and the index assignment
                        // are done.
                        _ignoreLostFocusClient = false;
                    }
                }
            }
            catch (DocumentUIException ex)
            {
                // Shows a DocumentUIException with its details, and any other exception only by
                // its message, both under the Central title.
                ExceptionHelper.DisplayErrorMessage(Central.Central_Title, ex);
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Central.Central_Title, ex.Message);
            }
        }
        #endregion Private Methods
    }
}
