/*
 * Handles the left navigation bar's favourites list and drag-and-drop over its tree views. Drops
 * onto the favourites list are read either as metadata from MetadataDragDropManager or as
 * serializable data. They are turned into SearchService.FavouriteEntity records, inserted through
 * the presenter, and followed by a reload of favourites and a message listing any warnings. Tree
 * view items get drag handlers as they are prepared, and PreviewDragEnter on each tree picks the
 * scroll viewer that DragOver then auto-scrolls. Context menu handlers suppress the menu for
 * unsuitable targets and show or hide items by matching their header text.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Shapes;

using MELRILIX.Document.UI.Common;
using MELRILIX.Document.UI.Common.UIEntities;
using MELRILIX.Document.UI.Common.UIClasses;
using MELRILIX.CommonUIFramework.Infrastructure.Library.PfxCursors;
using MELRILIX.Pfx.Document.Services;
using Telerik.Windows.Controls;
using CommonHelper = MELRILIX.Document.UI.Common.UIClasses.CommonHelper;
using Melrilix.ProSystemFx.Security;
using MELRILIX.CommonUIFramework.Controls;
using Melrilix.ProSystemFx.Security.Sso.Session;
using Melrilix.ProSystemFx.Security.Authorization;
using MELRILIX.Document.UI.DocumentCentral.Interface.Services;
using Melrilix.Document.Service.Resources;
using Newtonsoft.Json;
using Melrilix.Pfx.Portal.Services;
using System.Windows.Threading;
using System.ComponentModel;
using FileService = MELRILIX.Pfx.Document.Services.FileService;
using SearchService = MELRILIX.Pfx.Document.Services.SearchService;
using ClientService = MELRILIX.Pfx.Document.Services.ClientService;

namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    /// <summary>
    /// Interaction logic for LeftNavigationBar.xaml
    /// </summary>
    public sealed partial class LeftNavigationBar : UserControl, ILeftNavigationBar, IDisposable
    {
        #region Favorite Section

        /// <summary>
        /// The three PreviewDragEnter handlers record which tree's scroll viewer is under the drag,
        /// so radTreeViewClients_DragOver and ScrollIfNeeded scroll the right one. Nothing here
        /// resets the field to null, so it keeps the last tree entered.
        /// </summary>
        private void radTreeViewFirm_PreviewDragEnter(object sender, DragEventArgs e)
        {
            _activeTreeViewScrollViewer = this.scrollFirmEntity;
        }
        private void radTreeViewBusinessUnits_PreviewDragEnter(object sender, DragEventArgs e)
        {
            _activeTreeViewScrollViewer = this.scrollBusinessUnitEntity;
        }
        private void radTreeViewClients_PreviewDragEnter(object sender, DragEventArgs e)
        {
            _activeTreeViewScrollViewer = this.scrollEntity;
        }

        /// <summary>
        /// Accepts a drop on the favourites list and adds the dropped items as favourites. Only two
        /// kinds of data are used: metadata recognised by MetadataDragDropManager, or any data in
        /// the Serializable format. Anything else gets DragDropEffects.None and is ignored after
        /// the drop helper has been told.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void lbxFavoriteEntities_Drop(object sender, DragEventArgs e)
        {
            try
            {
                // The metadata check runs first because the later branches give metadata
                // precedence over the generic Serializable format.
                bool bIsDropFromMetadata = MetadataDragDropManager.IsMetadataDropped(e);
                _isFavoritesDropped = e.Data.GetDataPresent(DataFormats.Serializable);
             
                if (this._isFavoritesDropped || bIsDropFromMetadata) e.Effects = DragDropEffects.Copy;
                else e.Effects = DragDropEffects.None;
                  
               // The drop helper is always told about the drop, with the position relative to this
               // control, even when the data is rejected. This runs before the early returns
               // below.
               DropTargetHelper.Drop(e.Data, e.GetPosition(this), e.Effects);
                // The drag window is torn down only for drops this handler accepts. For rejected
                // data it is left alone.
                if (_isFavoritesDropped | bIsDropFromMetadata) DragWindow.Destroy();
                e.Handled = true;
                // The event is already marked handled at this point, so a rejected drop does not
                // bubble further even though nothing is added.
                if (!_isFavoritesDropped && !bIsDropFromMetadata) return;
                if ((sender as PFXListBox) == null) return;
                // The cursor manager lives for the duration of the service calls and is disposed
                // when the block ends, including on an early return.
                using (PfxCursorManager myCursor = new PfxCursorManager())
                {
                    if (bIsDropFromMetadata)
                    {
                        // If the metadata list is null or empty, the branch falls through and the
                        // drop ends without adding anything.
                        FileService.MetadataList metadataEntity = MetadataDragDropManager.GetDroppedMetadataList(e);
                        if (metadataEntity != null && metadataEntity.Count > 0)
                        {
                            UpdateFavoriteEntityList(metadataEntity);
                            return;
                        }
                    }


                    else if (e.Data.GetDataPresent(DataFormats.Serializable))
                    {
                        //check whether droped entity from outlook app files
                        FileService.MetadataList metadataEntity = e.Data.GetData(DataFormats.Serializable, true) as FileService.MetadataList;

                        // Serializable data is tried first as a MetadataList and then as a
                        // SearchService.Entities. The first cast that succeeds decides which
                        // update method runs.
                        if (metadataEntity != null)
                        {
                            UpdateFavoriteEntityList(metadataEntity);
                            return;
                        }
                        //check whether droped entity from outlook app client/oeffice/staff

                        SearchService.Entities entity = e.Data.GetData(DataFormats.Serializable, true) as SearchService.Entities;
                        if (entity != null)
                        {
                            UpdateFavoriteEntityListForEntities(entity);

                        }

                    }
                }
            }
            catch (DocumentUIException docException)
            {
                // A DocumentUIException is shown with its own formatting. Any other exception,
                // such as a failed service call, is shown by message text only, so the drop never
                // throws out of the handler.
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, docException);
            }
            catch (Exception exception)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, exception.Message);
            }
        }

        /// <summary>
        /// Builds one favourite per metadata item and inserts them all in one presenter call. The
        /// list is created on the first item, so an empty input reaches the presenter as null. Each
        /// record takes the firm ID, the current user's GUID as creator and the entity ID from the
        /// metadata.
        /// </summary>
        private void UpdateFavoriteEntityList(FileService.MetadataList metadataList)
        {
            SearchService.FavouriteEntity favouriteEntity = null;
            SearchService.FavouriteEntityList favouriteEntityList = null;
            foreach (FileService.Metadata metadata in metadataList)
            {
                if (favouriteEntityList == null)
                {
                    favouriteEntityList = new SearchService.FavouriteEntityList();
                }

                favouriteEntity = new SearchService.FavouriteEntity();
                favouriteEntity.FirmIntID = _firmIntID;
                favouriteEntity.EntityType = FavoriteEntityHelper.GetEntityType(metadata.EntityType.ToString());
                favouriteEntity.EntityIntID = metadata.EntityIntID;
                favouriteEntity.FolderGUID = metadata.FileGUID;
                favouriteEntity.CreatedBy = DocumentHelper.GetUserGuidAsString();

                // A non-empty FileGUID marks the item as a file. It is stored as a user-defined
                // folder favourite with File display order and is named from the file name.
                // Otherwise it is an entity favourite named from the entity name, with its order
                // taken from the entity type.
                if (metadata.FileGUID != Guid.Empty)
                {
                    favouriteEntity.DisplayOrder = SearchService.FavouriteEntityDisplayOrder.File;
                    favouriteEntity.FolderType = SearchService.FavouriteFolderType.UserDefined;
                    favouriteEntity.EntityDisplayName = GetEntityDisplayName(metadata.Name, metadata.EntityID);
                }
                else
                {
                    favouriteEntity.DisplayOrder = FavoriteEntityHelper.GetDisplayOrder(favouriteEntity.EntityType);
                    favouriteEntity.FolderType = null;
                    favouriteEntity.EntityDisplayName = GetEntityDisplayName(metadata.EntityName, metadata.EntityID);
                }

                favouriteEntityList.Add(favouriteEntity);
            }

            // The presenter returns warning keys rather than text. The favourites list is reloaded
            // before the warnings are shown, so the user sees the updated list behind the message
            // box.
            BindingList<string> warnings = _presenter.InsertFavouriteEntityList(favouriteEntityList);
            LoadFavorites();
            StringBuilder strMessage = null;
            if (warnings != null && warnings.Count > 0)
            {
                strMessage = new StringBuilder();
                foreach (string warning in warnings)
                {
                    // Each warning key is turned into a resource message and put on its own line.
                    // For example, two keys give two lines in a single message box titled with the
                    // favourites title.
                    strMessage.Append(CommonHelper.GetServiceResourceMessage(warning));
                    strMessage.Append(System.Environment.NewLine);
                }
                if (strMessage != null && strMessage.ToString().Length > 0)
                {
                    MessageBox.Show(strMessage.ToString(), Melrilix.Document.Ui.Resources.Central.LeftNavBar_Title_Fovorite);
                }
            }
        }
        /// <summary>
        /// Formats a display name from the current Options setting. With entityId "1001" and name
        /// "Main", ID gives "1001", IDAndName gives "1001 - Main", Name gives "Main" and NameAndID
        /// gives "Main - 1001". Any other setting returns an empty string.
        /// </summary>
        private string GetEntityDisplayName(string name, string entityId)
        {
            string displayName = string.Empty;
            switch (Options)
            {
                case EntityListSetting.ID:
                    displayName = entityId;
                    break;
                case EntityListSetting.IDAndName:
                    displayName = entityId + " - " + name;
                    break;
                case EntityListSetting.Name:
                    displayName = name;
                    break;
                case EntityListSetting.NameAndID:
                    displayName = name + " - " + entityId;
                    break;
            }
            return displayName;
        }
        /// <summary>
        /// Builds a single favourite from one search entity and inserts it through the presenter,
        /// then reloads and reports warnings the same way as UpdateFavoriteEntityList. EntityIntID
        /// is read with .Value, so a null ID throws here. The drop handler catches that and shows
        /// its message.
        /// </summary>
        private void UpdateFavoriteEntityListForEntities(SearchService.Entities entity)
        {
            SearchService.FavouriteEntity favouriteEntity = null;
            SearchService.FavouriteEntityList favouriteEntityList = null;

            if (favouriteEntityList == null)
            {
                favouriteEntityList = new SearchService.FavouriteEntityList();
            }

            favouriteEntity = new SearchService.FavouriteEntity();
            favouriteEntity.FirmIntID = _firmIntID;
            favouriteEntity.EntityType = FavoriteEntityHelper.GetEntityType(entity.EntityType);
            favouriteEntity.EntityIntID = entity.EntityIntID.Value;
            // EntityGuid is explicitly cleared; the favourite is identified by firm, entity type,
            // entity ID and folder GUID.
            favouriteEntity.EntityGuid = Guid.Empty;
            favouriteEntity.CreatedBy = DocumentHelper.GetUserGuidAsString();
            favouriteEntity.EntityDisplayName = entity.Name;  
            




            // A dropped item counts as a folder only when it has a folder GUID and its Type is "F"
            // or "G", compared without case. Both conditions are needed, or the item is stored as
            // an entity-level favourite with an empty folder GUID.
            if ((entity.FolderTemplateDetailGuid != null ) && (entity.Type.Equals("F", StringComparison.OrdinalIgnoreCase) || entity.Type.Equals("G", StringComparison.OrdinalIgnoreCase)))
            {
                // Here entity.FolderTemplateDetailGuid represents folder guid. This folder guid is dropped from stafflist,clientlist,officelist.
                favouriteEntity.FolderGUID = entity.FolderTemplateDetailGuid.Value;
                favouriteEntity.DisplayOrder = SearchService.FavouriteEntityDisplayOrder.Folder;
                // FolderType is set to Custom or FirmDefined only when IsCustomFolder has a value.
                // When it has none, this method leaves FolderType as the new FavouriteEntity
                // created it.
                if (entity.IsCustomFolder.HasValue)
                {
                    if (entity.IsCustomFolder.Value)
                    {
                        favouriteEntity.FolderType = SearchService.FavouriteFolderType.Custom;
                    }
                    else
                    {
                        favouriteEntity.FolderType = SearchService.FavouriteFolderType.FirmDefined;
                    }
                }
            }
            else
            {
                // Entity-level favourites take their display order from the entity type, so they
                // sort with other favourites of the same type.
                favouriteEntity.DisplayOrder = FavoriteEntityHelper.GetDisplayOrder(favouriteEntity.EntityType);
                favouriteEntity.FolderType = null;
                favouriteEntity.FolderGUID = Guid.Empty;
            }

            favouriteEntityList.Add(favouriteEntity);

            BindingList<string> warnings = _presenter.InsertFavouriteEntityList(favouriteEntityList);
            LoadFavorites();
            StringBuilder strMessage = null;
            if (warnings != null && warnings.Count > 0)
            {
                strMessage = new StringBuilder();
                foreach (string warning in warnings)
                {
                    strMessage.Append(CommonHelper.GetServiceResourceMessage(warning));
                    strMessage.Append(System.Environment.NewLine);
                }
                if (strMessage != null && strMessage.ToString().Length > 0)
                {
                    MessageBox.Show(strMessage.ToString(), Melrilix.Document.Ui.Resources.Central.LeftNavBar_Title_Fovorite);
                }
            }
        }

        #endregion


        /// <summary>
        /// Decides whether the client tree's context menu opens and which items it shows. Setting
        /// e.Handled suppresses the menu, and several independent checks can set it. Only a missing
        /// right-clicked item stops the handler early. Otherwise the menu items are still adjusted
        /// even when the menu is suppressed.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void radTreeViewClients_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            PFXContextMenu contextMenu = null;
            try
            {
                RadTreeView treeView = sender as RadTreeView;
                // No selection suppresses the menu but does not return, so the item adjustments
                // below still run.
                if (treeView.SelectedItem == null)
                    e.Handled = true;

                if (_rightClickedItem == null)
                {
                    e.Handled = true;
                    return;
                }
                UIEntityFolderDetail entity = _rightClickedItem.Item as UIEntityFolderDetail;
                // User-defined folders never get this context menu.
                if (entity != null && entity.FolderType == ClientService.FolderType.UserDefined)
                {
                    e.Handled = true;
                }
                
                DependencyObject theOriginalSource = e.OriginalSource as DependencyObject;

                // The menu opens only when the click landed on a TextBlock or a Rectangle in the
                // item template. Clicks on other parts of the tree suppress it.
                if(!(theOriginalSource is TextBlock) && !(theOriginalSource as Rectangle is Rectangle))
                    e.Handled = true;

                // A staff-client folder node shows Add Files and Manage Portal.
                StaffClientFolderEntity staffClientFolderEntity = _rightClickedItem.Item as StaffClientFolderEntity;

                if (staffClientFolderEntity != null)
                {
                    contextMenu = radTreeViewClients.ContextMenu as PFXContextMenu;
                    // Items are identified by comparing their Header text with resource strings,
                    // ignoring case in the current culture. A header that no longer matches its
                    // resource string is left as it was by the previous menu opening.
                    foreach (MenuItem item in contextMenu.Items)
                    {
                        if (item.Header.ToString().Equals(Melrilix.Document.Ui.Resources.Module.AddFiles_Title, StringComparison.CurrentCultureIgnoreCase))
                        {
                            item.Visibility = Visibility.Visible;
                        }

                        if (item.Header.ToString().Equals(Melrilix.Document.Ui.Resources.Common.MenuItem_MangePortal, StringComparison.CurrentCultureIgnoreCase))
                        {
                            item.Visibility = Visibility.Visible;

                            // Manage Portal is disabled outright when the account has no
                            // integrated-portal licence. With a licence, it is enabled only if
                            // this entity has a portal.
                            if (!SecurityHelper.IsAccountLicensedForIntegratedPortal())
                            {
                                item.IsEnabled = false;
                            }
                            else
                            {
                                item.IsEnabled = staffClientFolderEntity.HasPortal;
                            }
                        }
                    }
                }

                UIEntityFolderDetail uiEntityFolderDetail = _rightClickedItem.Item as UIEntityFolderDetail;

                if (uiEntityFolderDetail != null)
                {
                    contextMenu = radTreeViewClients.ContextMenu as PFXContextMenu;

                    foreach (MenuItem item in contextMenu.Items)
                    {
                        // For folder nodes, Add Files and Add to Favorite are shown while View All
                        // Files and Manage Portal are hidden.
                        if (uiEntityFolderDetail.Type == UIEntityFolderDetailType.Folder)
                        {
                            if (item.Header.ToString().Equals(Melrilix.Document.Ui.Resources.Module.AddFiles_Title, StringComparison.CurrentCultureIgnoreCase))
                            {
                                item.Visibility = Visibility.Visible;
                            }

                            if (item.Header.ToString().Equals(Melrilix.Document.Ui.Resources.Common.MenuItem_ViewAllFiles, StringComparison.CurrentCultureIgnoreCase))
                            {
                                item.Visibility = Visibility.Collapsed;
                            }

                            if (item.Header.ToString().Equals(Melrilix.Document.Ui.Resources.Common.MenuItem_AddtoFavorite, StringComparison.CurrentCultureIgnoreCase))
                            {
                                item.Visibility = Visibility.Visible;
                            }

                            if (item.Header.ToString().Equals(Melrilix.Document.Ui.Resources.Common.MenuItem_MangePortal, StringComparison.CurrentCultureIgnoreCase))
                            {
                                item.Visibility = Visibility.Collapsed;
                                // This break ends the loop once Manage Portal is reached for a
                                // folder node. Any menu items after it keep the visibility they
                                // had before.
                                break;
                            }
                        }

                        // For entity nodes, Add Files is hidden and Add to Favorite is shown.
                        if (uiEntityFolderDetail.Type == UIEntityFolderDetailType.Entity)
                        {
                            if (item.Header.ToString().Equals(Melrilix.Document.Ui.Resources.Module.AddFiles_Title, StringComparison.CurrentCultureIgnoreCase))
                            {
                                item.Visibility = Visibility.Collapsed;
                            }

                            if (item.Header.ToString().Equals(Melrilix.Document.Ui.Resources.Common.MenuItem_MangePortal, StringComparison.CurrentCultureIgnoreCase))
                            {
                                // Manage Portal and View All Files appear on an entity node only
                                // when its FolderGuid equals this fixed GUID. Manage Portal is
                                // always enabled here, which undoes any disabling from a
                                // staff-client folder opening.
                                item.Visibility = uiEntityFolderDetail.FolderGuid.Equals(new Guid("55555555-5555-5555-5555-555555555555")) ? Visibility.Visible : Visibility.Collapsed;
                                item.IsEnabled = true;
                            }

                            if (item.Header.ToString().Equals(Melrilix.Document.Ui.Resources.Common.MenuItem_ViewAllFiles, StringComparison.CurrentCultureIgnoreCase))
                            {
                                item.Visibility = uiEntityFolderDetail.FolderGuid.Equals(new Guid("55555555-5555-5555-5555-555555555555")) ? Visibility.Visible : Visibility.Collapsed;
                            }

                            if (item.Header.ToString().Equals(Melrilix.Document.Ui.Resources.Common.MenuItem_AddtoFavorite, StringComparison.CurrentCultureIgnoreCase))
                            {
                                item.Visibility = Visibility.Visible;
                            }
                        }
                    }
                }
                
            }
            catch (Exception ex)
            {
                // Errors while preparing the menu go to the shared exception handler rather than a
                // message box.
                ExceptionHelper.Handle(ex);
            }
        }

        #region Remove Favorites
        /// <summary>
        /// Selecting a favourite with the mouse loads its files and tells the favourite service
        /// which entity is selected. It does nothing unless an item is selected and the outlook
        /// bar's current group key is "Favorites".
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void lbxFavoriteEntities_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (lbxFavoriteEntities.SelectedIndex == -1) return;

                string selectedGroupKey = xamOutlookBarLeftNavigation.SelectedGroup.Key;
                if (selectedGroupKey == "Favorites")
                {
                    if (lbxFavoriteEntities.SelectedItem != null)
                    {
                        // The selection is kept in _deletedfavouriteEntity, which other code can
                        // use as the favourite to act on. Files are loaded before the field may be
                        // cleared below.
                        _deletedfavouriteEntity = lbxFavoriteEntities.SelectedItem as SearchService.FavouriteEntity;
                        LoadFavouriteEntityFiles(_deletedfavouriteEntity);
                        // For a user-defined folder favourite the field is cleared after loading
                        // its files. The favourite service then receives null as the selected
                        // entity, while the selected favourite entity is always reset to null.
                        if (_deletedfavouriteEntity.FolderType.HasValue && _deletedfavouriteEntity.FolderType.Value == SearchService.FavouriteFolderType.UserDefined)
                            _deletedfavouriteEntity = null;

                        var favouriteService = _presenter.WorkItem.Services.Get<IFavouriteService>();
                        favouriteService.SetSelectedEntity(_deletedfavouriteEntity);
                        favouriteService.SetSelectedFavoriteEntity((SearchService.FavouriteEntity)null);
                    }

                }
            }
            catch (Exception exception)
            {
                ExceptionHelper.Handle(exception);
            }

        }

        /// <summary>
        /// Keyboard selection with Up, Down or Return loads the selected favourite's files under
        /// the same conditions as a mouse click. Unlike the mouse path, it does not clear
        /// user-defined folders or update the favourite service.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void lbxFavoriteEntities_KeyUp(object sender, KeyEventArgs e)
        {
            if ((e.Key == Key.Up || e.Key == Key.Down) || (e.Key == Key.Return))
            {
                try
                {
                    if (lbxFavoriteEntities.SelectedIndex == -1) return;

                    string selectedGroupKey = xamOutlookBarLeftNavigation.SelectedGroup.Key;
                    if (selectedGroupKey == "Favorites")
                    {
                        if (lbxFavoriteEntities.SelectedItem != null)
                        {
                            _deletedfavouriteEntity = lbxFavoriteEntities.SelectedItem as SearchService.FavouriteEntity;
                            LoadFavouriteEntityFiles(_deletedfavouriteEntity);
                        }

                    }
                }
                catch (Exception exception)
                {
                    ExceptionHelper.Handle(exception);
                }

            }
        }
        #endregion

        #region  Filter Textbox

        /// <summary>
        /// PreviewMouseLeftButtonDown runs before focus moves, so detaching both LostFocus handlers
        /// here keeps them from firing as focus passes from the filter box to the list during this
        /// click. Each of the four list handlers does the same for its own filter box and list.
        /// Nothing in these handlers attaches them again.
        /// </summary>
        private void listNonclient_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.txtNonClientFilter.LostFocus -= new RoutedEventHandler(txtNonClientFilter_LostFocus);
            this.listNonclient.LostFocus -= new RoutedEventHandler(listNonclient_LostFocus);
        }
        private void listStaff_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.txtStaffFilter.LostFocus -= new RoutedEventHandler(txtStaffFilter_LostFocus);
            this.listStaff.LostFocus -= new RoutedEventHandler(listStaff_LostFocus);
        }
        private void listClient_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.txtClientFilter.LostFocus -= new RoutedEventHandler(txtClientFilter_LostFocus);
            this.listClient.LostFocus -= new RoutedEventHandler(listClient_LostFocus);
        }
        private void listBusinessUnit_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.txtOfficeBusinessUnitFilter.LostFocus -= new RoutedEventHandler(txtOfficeBusinessUnitFilter_LostFocus);
            this.listBusinessUnit.LostFocus -= new RoutedEventHandler(listBusinessUnit_LostFocus);
        }
        #endregion //Filter Filter

        #region RadTree Context Menu
        /// <summary>
        /// Applies the same suppression rules as the client tree: no selection, no right-clicked
        /// item, user-defined folders and clicks outside a TextBlock or Rectangle. It then always
        /// hides and disables Remove Favorites on this tree's menu. Only the menu-item loop is
        /// inside the try block.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void radTreeViewFirm_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            RadTreeView tree = sender as RadTreeView;
            if (tree.SelectedItem == null)
                e.Handled = true;

            if (_rightClickedItem == null)
            {
                e.Handled = true;
                return;
            }
            
            UIEntityFolderDetail entity = _rightClickedItem.Item as UIEntityFolderDetail;
            if (entity != null && entity.FolderType == ClientService.FolderType.UserDefined)
            {
                e.Handled = true;
            }
            DependencyObject theOriginalSource = e.OriginalSource as DependencyObject;
                        

            if(!(theOriginalSource is TextBlock) && !(theOriginalSource as Rectangle is Rectangle))
                e.Handled = true;
            
            try
            {
                PFXContextMenu contextMenu = tree.ContextMenu as PFXContextMenu;

                foreach (MenuItem item in contextMenu.Items)
                {
                    if (item.Header.ToString().Equals(Melrilix.Document.Ui.Resources.Common.MenuItem_RemoveFavorites, StringComparison.CurrentCultureIgnoreCase))
                    {
                        item.Visibility = Visibility.Collapsed;
                        item.IsEnabled = false;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        /// <summary>
        /// A shared context-menu handler that only applies the suppression rules and leaves the
        /// menu items untouched.
        /// </summary>
        private void radTreeView_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            RadTreeView tree = sender as RadTreeView;
            if (tree.SelectedItem == null)
                e.Handled = true;

            if (_rightClickedItem == null)
            {
                e.Handled = true;
                return;
            }

            UIEntityFolderDetail entity = _rightClickedItem.Item as UIEntityFolderDetail;
            if (entity != null && entity.FolderType == ClientService.FolderType.UserDefined)
            {
                e.Handled = true;
            }
            
            DependencyObject theOriginalSource = e.OriginalSource as DependencyObject;


            if(!(theOriginalSource is TextBlock) && !(theOriginalSource as Rectangle is Rectangle))
                e.Handled = true;
        }
        #endregion

        #region Drag Drop
        #region Drag Drop Tree View

        /// <summary>
        /// Hooks the drop, drag-enter, drag-over and drag-leave handlers onto each tree item as it
        /// is prepared.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void radTreeView_ItemPrepared(object sender, RadTreeViewItemPreparedEventArgs e)
        {
            try
            {
                e.PreparedItem.Drop += new DragEventHandler(On_File_Folder_Drop); 
                e.PreparedItem.DragEnter += new DragEventHandler(On_File_Folder_DragEnter);
                e.PreparedItem.DragOver += new DragEventHandler(On_File_Folder_DragOver);
                e.PreparedItem.DragLeave += new DragEventHandler(On_File_Folder_DragLeave);

                UIEntityFolderDetail uiEntityFolderDetail = e.PreparedItem.Item as UIEntityFolderDetail;
                if (uiEntityFolderDetail != null)
                {
                    // User-defined folders reject drops. Both IsDropAllowed is cleared and the
                    // Drop handler just added is removed, but the enter, over and leave handlers
                    // stay attached.
                    if (uiEntityFolderDetail.FolderType == ClientService.FolderType.UserDefined)
                    {
                        e.PreparedItem.IsDropAllowed = false;
                        e.PreparedItem.Drop -= On_File_Folder_Drop;
                        
                    }
                }
            }

            catch (DocumentUIException docException)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, docException);
            }
            catch (Exception exception)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, exception.Message);
            }
        }

        /// <summary>
        /// On leaving an item, resets the drag effect by the same data test as DragOver and clears
        /// drag tooltips. Copy is allowed for Windows file drops, recognised metadata, and Outlook
        /// file-group-descriptor data.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void On_File_Folder_DragLeave(object sender, DragEventArgs e)
        {
            try
            {
                if (e.Data.GetDataPresent(DataFormats.FileDrop) || 
                    MetadataDragDropManager.IsMetadataDropped(e) || 
                    OutlookDataObject.IsFileGroupDescriptorDrag(e.Data))
                {
                    e.Effects = DragDropEffects.Copy;
                    if (e.Data.GetDataPresent("DragImageBits"))// scenario when drag from web to outlook app
                    {
                    }
                }
                else
                {
                    e.Effects = DragDropEffects.None;
                }
                // The shared tooltip is hidden and released only while it is not collapsed.
                // _dragOverRadTreeViewItem is cleared with it.
                if (_toolTip != null && Visibility.Collapsed != _toolTip.Visibility)
                {
                    _toolTip.Visibility = Visibility.Hidden;
                    _toolTip = null;
                    _dragOverRadTreeViewItem = null;
                }

                RadTreeViewItem radTreeViewItem = sender as RadTreeViewItem;
                if (radTreeViewItem != null)
                {
                    // The item's own ToolTip is cleared only when it is an actual ToolTip object
                    // that is not collapsed. Plain text or other content set as the tooltip is
                    // left in place.
                    if (radTreeViewItem.ToolTip is ToolTip &&
                        Visibility.Collapsed != (radTreeViewItem.ToolTip as ToolTip).Visibility)
                    {
                        (radTreeViewItem.ToolTip as ToolTip).Visibility = Visibility.Hidden;
                        radTreeViewItem.ToolTip = null;
                        _dragOverRadTreeViewItem = null;
                    }
                }
            }
            catch (DocumentUIException docException)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, docException);
            }
            catch (Exception exception)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, exception.Message);
            }
        }

        /// <summary>
        /// Auto-scrolls the tree picked by the last PreviewDragEnter, passing the mouse position
        /// relative to that scroll viewer. Before any tree has been entered the field is null and
        /// nothing scrolls.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void radTreeViewClients_DragOver(object sender, DragEventArgs e)
        {
            try
            {
                if (_activeTreeViewScrollViewer != null) ScrollIfNeeded(e.GetPosition(_activeTreeViewScrollViewer));
            }
            catch (DocumentUIException docException)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, docException);
            }
            catch (Exception exception)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, exception.Message);
            }
        }
        /// <summary>
        /// Sets the drag effect on each drag-over of a tree item. Copy is allowed for file drops,
        /// metadata and Outlook attachments, and None for anything else.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void On_File_Folder_DragOver(object sender, DragEventArgs e)
        {
            try
            {
                if (e.Data.GetDataPresent(DataFormats.FileDrop) || 
                    MetadataDragDropManager.IsMetadataDropped(e) || 
                    OutlookDataObject.IsFileGroupDescriptorDrag(e.Data)) 
                {
                    e.Effects = DragDropEffects.Copy;
                    // When the data carries DragImageBits, the position relative to this control
                    // and the chosen effect are passed to the drop helper as well.
                    if (e.Data.GetDataPresent("DragImageBits"))// scenario when drag from web to outlook app
                    {
                        DropTargetHelper.DragOver(e.GetPosition(this), e.Effects);
                    }
                }
                else
                {
                    e.Effects = DragDropEffects.None;
                }
                
                // The hovered-item field is cleared on every drag-over event.
                _dragOverRadTreeViewItem = null;
            }
            catch (DocumentUIException docException)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, docException);
            }
            catch (Exception exception)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, exception.Message);
            }
        }

        #endregion
        #endregion

        /// <summary>
        /// Scrolls the active scroll viewer by 3 units when the pointer is within 20 units of its
        /// top or bottom edge. It is called once per DragOver event, so holding the pointer near an
        /// edge keeps scrolling in steps. The target offset is clamped between 0 and
        /// ScrollableHeight.
        /// </summary>
        internal void ScrollIfNeeded(Point mouseLocation)
        {
            if (_activeTreeViewScrollViewer != null)
            {
                double nudge = 0;
                // The bottom edge is tested first. For example, with ViewportHeight 300 and the
                // mouse at Y 290, 300 - 290 = 10 is under 20, so the step is +3.
                if (_activeTreeViewScrollViewer.ViewportHeight - mouseLocation.Y < 20)
                {
                    nudge = 3;
                }
                else if (mouseLocation.Y < 20)
                {
                    nudge = -3;
                }

                if (nudge != 0)
                {
                    // The step becomes an absolute offset before clamping. For example, an offset
                    // of 1 with a step of -3 gives -2, which is clamped to 0. Near the bottom, an
                    // offset equal to ScrollableHeight plus 3 is clamped back down to
                    // ScrollableHeight.
                    nudge += _activeTreeViewScrollViewer.VerticalOffset;

                    if (nudge < 0)
                    {
                        nudge = 0;
                    }
                    else if (nudge > _activeTreeViewScrollViewer.ScrollableHeight)
                    {
                        nudge = _activeTreeViewScrollViewer.ScrollableHeight;
                    }
                    _activeTreeViewScrollViewer.ScrollToVerticalOffset(nudge);
                }

            }
        }
    }
}
