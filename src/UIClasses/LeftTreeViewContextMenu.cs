/*
 * Builds the right-click menu for one tree in the left navigation bar and turns the clicked node
 * into a favourite record that the menu's actions act on. The constructor creates the menu items
 * and attaches the menu to the tree. The Loaded handler sets item visibility from the node that
 * the LeftNavigationBar has stored in _rightClickedItem. Each click handler reads that same stored
 * node and builds a FavouriteEntity through GetSelectedEntityItem, which switches on this menu's
 * own Tag. It then hands that entity to the navigation bar, its presenter or a short-lived
 * TopFramePresenter. The caller therefore has to set both _rightClickedItem and the menu's Tag
 * before any click.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using MELRILIX.Pfx.Document.Services;
using MELRILIX.Document.UI.DocumentCentral.Views;
using Melrilix.ProSystemFx.Security;
using Melrilix.ProSystemFx.Security.Authorization;
using Permissions = Melrilix.ProSystemFx.Security.Authorization.Permissions;
using MELRILIX.Document.UI.Common.UIClasses;
using MELRILIX.Pfx.Document.Services.AdminService;
using Telerik.Windows.Controls;
using SearchService = MELRILIX.Pfx.Document.Services.SearchService;
using MELRILIX.CommonUI.FAM.Interface.Services;
using MELRILIX.Document.UI.Common.UIEntities;
using MELRILIX.CommonUIFramework.Controls;

namespace MELRILIX.Document.UI.DocumentCentral.UIClasses
{
    /// <summary>
    /// A context menu that owns its items and keeps a reference to both the navigation bar and the
    /// tree it is attached to; Dispose releases both.
    /// </summary>
    public sealed class LeftTreeViewContextMenu : PFXContextMenu, IDisposable
    {
        #region[Private Variables]        

        /// <summary>
        /// The navigation bar whose _rightClickedItem is the node every handler works on, and whose
        /// Presenter supplies services and favourites.
        /// </summary>
        private LeftNavigationBar _leftNaviagtionBar;
        /// <summary>
        /// The tree this menu is attached to. Its Tag decides whether the manage-portal item is
        /// built, and Dispose detaches the menu from it.
        /// </summary>
        private RadTreeView SelectedRadTreeView = null;
        /// <summary>
        /// Localised names of the two storage nodes, compared case-insensitively with node names
        /// when the folder type is chosen in GetSelectedEntityItem.
        /// </summary>
        private readonly string MANAGEDSTORAGE = Melrilix.Document.Ui.Resources.Common.Const_MangedStorage;
        private readonly string EXTENDEDSTORAGE = Melrilix.Document.Ui.Resources.Common.Const_ExtStorage;
        /// <summary>
        /// Kept as fields because the Loaded handler changes their visibility after construction.
        /// ManagePortalMenuItem stays null for trees that did not get it.
        /// </summary>
        private MenuItem ViewAllFilesMenuItem = null;
        private MenuItem AddFilesMenuItem = null;
        private MenuItem ManagePortalMenuItem = null;
        /// <summary>
        /// Set once by Dispose so a second call does nothing.
        /// </summary>
        private bool isDisposed = false;

        #endregion
        
        #region[Public Variables]

        public MenuItem MnuAddFiles { get; set; }
        public MenuItem MnuAddFavorites { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Builds the menu items in display order, adds them to Items and registers the menu as the
        /// tree's ContextMenu. A null tree makes the Tag and ContextMenu accesses throw, so both
        /// arguments are required.
        /// </summary>
        public LeftTreeViewContextMenu(LeftNavigationBar leftNaviagtionBar, RadTreeView treeView)
        {
            _leftNaviagtionBar = leftNaviagtionBar;
            SelectedRadTreeView = treeView;

            // Each item's Click is wired to a handler that resolves the right-clicked node when
            // the click happens, not when the menu is built.
            AddFilesMenuItem = new MenuItem();
            AddFilesMenuItem.Header = Melrilix.Document.Ui.Resources.Module.AddFiles_Title;
            AddFilesMenuItem.Name = "munAddFiles";
            AddFilesMenuItem.Click += new RoutedEventHandler(AddFilesMenuItem_Click);
            AddFilesMenuItem.Icon = MELRILIX.Document.UI.Common.UIClasses.CommonHelper.GetImage("add_attachment_16.png");
            this.Items.Add(AddFilesMenuItem);

            ViewAllFilesMenuItem = new MenuItem();
            ViewAllFilesMenuItem.Header = Melrilix.Document.Ui.Resources.Common.MenuItem_ViewAllFiles;
            ViewAllFilesMenuItem.Name = "munViewAllFiles";
            
            ViewAllFilesMenuItem.Click += new RoutedEventHandler(ViewAllFilesMenuItem_Click);
            ViewAllFilesMenuItem.Icon = MELRILIX.Document.UI.Common.UIClasses.CommonHelper.GetImage("view_16.png");
            // Stores the tree selection as it was at construction; the click handler works from
            // _rightClickedItem instead.
            ViewAllFilesMenuItem.Tag = treeView.SelectedItem;

            this.Items.Add(ViewAllFilesMenuItem);

            // The favourite items are local variables because nothing changes their visibility
            // later.
            MenuItem AddFavouritesMenuItem = null;
            AddFavouritesMenuItem = new MenuItem();
            AddFavouritesMenuItem.Header = Melrilix.Document.Ui.Resources.Common.MenuItem_AddtoFavorite;
            AddFavouritesMenuItem.Name = "munAddFavorites";
            
            AddFavouritesMenuItem.Click += new RoutedEventHandler(AddFavouritesMenuItem_Click);
            AddFavouritesMenuItem.Icon = MELRILIX.Document.UI.Common.UIClasses.CommonHelper.GetImage("add_to_favorites_16.png ");
            this.Items.Add(AddFavouritesMenuItem);

            // Remove Favourites is built without an icon and is always added, whatever node is
            // clicked.
            MenuItem RemoveFavouritesMenuItem = null;
            RemoveFavouritesMenuItem = new MenuItem();
            RemoveFavouritesMenuItem.Header = Melrilix.Document.Ui.Resources.Common.MenuItem_RemoveFavorites;
            RemoveFavouritesMenuItem.Name = "munRemoveFavorites";
            
            RemoveFavouritesMenuItem.Click += new RoutedEventHandler(RemoveFavouritesMenuItem_Click);
            
            this.Items.Add(RemoveFavouritesMenuItem);            

            // The `as string` cast yields null for a non-string Tag, so only a tree tagged
            // "CLIENT" gets this item. The item is built only if the portal server is available at
            // construction.
            if (SelectedRadTreeView.Tag as string == "CLIENT" && PortalServerMonitor.IsPortalServerAvailable)
            {
                ManagePortalMenuItem = new MenuItem();
                ManagePortalMenuItem.Header = Melrilix.Document.Ui.Resources.Common.MenuItem_MangePortal;
                ManagePortalMenuItem.Name = "munManagePortal";
                ManagePortalMenuItem.Click += new RoutedEventHandler(ManagePortalMenuItem_Click);
                
                this.Items.Add(ManagePortalMenuItem);
            }
            // The tree now opens this menu on right-click, and Dispose undoes this link.
            SelectedRadTreeView.ContextMenu = this;
            // Visibility is decided when the menu loads, so it reflects the node right-clicked at
            // that moment rather than the one at construction.
            this.Loaded += new RoutedEventHandler(LeftTreeViewContextMenu_Loaded);
        }

        #endregion

        #region Event Handler

        /// <summary>
        /// Shows View All Files only for suitable nodes and hides Manage Portal if the portal
        /// server is unavailable at load time.
        /// </summary>
        private void LeftTreeViewContextMenu_Loaded(object sender, RoutedEventArgs e)
        {
            // With no stored node the items keep whatever visibility they had from an earlier
            // load.
            if (_leftNaviagtionBar._rightClickedItem == null) return;
            
            // A node that is not a UIEntityFolderDetail, such as an entity-level node, falls to
            // the else branch and always shows View All Files.
            var entityFolderDetail = _leftNaviagtionBar._rightClickedItem.Item as UIEntityFolderDetail;
            if (entityFolderDetail != null)
            {
                // For folder-detail nodes the item shows only on a ListItem whose FolderGuid
                // equals this fixed GUID. Every Folder or other type is collapsed.
                if (entityFolderDetail.Type == UIEntityFolderDetailType.ListItem)
                    ViewAllFilesMenuItem.Visibility = entityFolderDetail.FolderGuid.Equals(new Guid("55555555-5555-5555-5555-555555555555"))
                                                          ? Visibility.Visible
                                                          : Visibility.Collapsed;
                else
                    ViewAllFilesMenuItem.Visibility = Visibility.Collapsed;
            }
            else
                ViewAllFilesMenuItem.Visibility = Visibility.Visible;

            // The item was built only if the server was available at construction, so this hides
            // it when availability is lost afterwards. It never shows the item again within this
            // method.
            if(!PortalServerMonitor.IsPortalServerAvailable)
            {
                if(ManagePortalMenuItem!=null)
                {
                    ManagePortalMenuItem.Visibility = Visibility.Collapsed;
                }
            }
        }

      

        /// <summary>
        /// Converts the stored node to a FavouriteEntity and asks the navigation bar to load all
        /// files for it. A null conversion, such as an unknown menu Tag, does nothing.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void ViewAllFilesMenuItem_Click(object sender, RoutedEventArgs e)
        {
            // The null check sits outside the try, so it returns quietly without reaching
            // ExceptionHelper.
            if (_leftNaviagtionBar._rightClickedItem == null) return;
            try
            {
                SearchService.FavouriteEntity favouriteEntity = null;
                favouriteEntity = GetSelectedEntityItem();
                if (favouriteEntity != null)
                {
                    _leftNaviagtionBar.LoadAllEntityFiles(favouriteEntity);
                }
            }
            catch (Exception ex)
            {
                // Any failure in conversion or loading is reported through ExceptionHelper instead
                // of reaching the WPF dispatcher.
                MELRILIX.Document.UI.Common.UIClasses.ExceptionHelper.Handle(ex);
            }
        }

        /// <summary>
        /// Opens the client profile through IClientProfileService, using the EntityGuid of either
        /// an entity node that has a portal or a folder-detail node.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void ManagePortalMenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_leftNaviagtionBar._rightClickedItem == null) return;
                // A StaffClientFolderEntity whose HasPortal is false is sent to the else branch.
                // There the UIEntityFolderDetail cast gives null, so no profile opens.
                var entityFolderDetail = _leftNaviagtionBar._rightClickedItem.Item as StaffClientFolderEntity;
                if (entityFolderDetail != null && entityFolderDetail.HasPortal)
                {
                    // The service is looked up from the presenter's WorkItem on every click. A
                    // null result from Get skips the call silently.
                    var clientProfileService = _leftNaviagtionBar.Presenter.WorkItem.Services.Get<IClientProfileService>();
                    if(clientProfileService!=null)
                    {
                        clientProfileService.OpenClientProfile(entityFolderDetail.EntityGuid);
                    }
                }
                else
                {
                    // Folder-detail nodes open the profile of the entity that owns the folder,
                    // through their EntityGuid.
                    var uiEntityFolderDetail = _leftNaviagtionBar._rightClickedItem.Item as UIEntityFolderDetail;
                    var clientProfileService = _leftNaviagtionBar.Presenter.WorkItem.Services.Get<IClientProfileService>();
                    if (clientProfileService != null && uiEntityFolderDetail != null)
                    {
                        clientProfileService.OpenClientProfile(uiEntityFolderDetail.EntityGuid);
                    }
                }
            }
            catch (Exception ex)
            {
                MELRILIX.Document.UI.Common.UIClasses.ExceptionHelper.Handle(ex);
            }
        }

        /// <summary>
        /// Adds the clicked node to favourites, checks the client permission first, then shows a
        /// message and reloads the favourites list.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void AddFavouritesMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (_leftNaviagtionBar._rightClickedItem == null) return;
            try
            {
                SearchService.FavouriteEntity favouriteEntity = null;
                favouriteEntity = GetSelectedEntityItem();

                if (favouriteEntity != null)
                {
                    // Only client entities get a permission check. Firm, office, business unit,
                    // staff and non-client favourites are added without one.
                    if (favouriteEntity.EntityType == SearchService.EntityType.Client)
                    {
                        // Check if the client "Files" permission "View" is denied 
                        PfxPermission requiredPermission = Permissions.ProSystemfxDocument.Client.FileManagement.FilesView.Instance();
                        // The check is scoped to the node's office, business unit and entity
                        // GUIDs, so a user denied Files View on this client cannot add it.
                        bool permissionAllowed = SecurityHelper.HasPermission(requiredPermission,
                            favouriteEntity.OfficeGuid, favouriteEntity.BusinessUnitGuid, 
                            favouriteEntity.EntityGuid, EntityType.Client);

                        if (!permissionAllowed)
                        {
                            // Show an error message and do not proceed
                            ExceptionHelper.DisplayErrorMessage(
                                Melrilix.Document.Ui.Resources.Central.LeftNavBar_Title_Fovorite,
                                Melrilix.Document.Ui.Resources.Central.LeftNavBar_Msg_AddFavoriteDenied);
                            return;
                        }
                    }

                    // A TopFramePresenter is created for this single insert and disposed right
                    // after, so no state is kept between clicks.
                    using (TopFramePresenter topFramePresenter = new TopFramePresenter())
                    {
                        topFramePresenter.InsertFavouriteEntity(favouriteEntity);
                    }
                    // FolderType is null only for entity-level nodes, because
                    // GetSelectedEntityItem passes null there. That value picks the entity message
                    // rather than the folder message.
                    if (favouriteEntity.FolderType == null)
                    {
                        MELRILIX.Document.UI.Common.UIClasses.ExceptionHelper.DisplayInformationMessage(Melrilix.Document.Ui.Resources.Central.LeftNavBar_Title_Fovorite, Melrilix.Document.Ui.Resources.Central.LeftNavBar_Msg_Entity_AddFavorite);
                    }
                    else
                    {
                        MELRILIX.Document.UI.Common.UIClasses.ExceptionHelper.DisplayInformationMessage(Melrilix.Document.Ui.Resources.Central.LeftNavBar_Title_Fovorite, Melrilix.Document.Ui.Resources.Central.LeftNavBar_Msg_Folder_AddFavorite);
                    }
                    // Reloads favourites after the insert so the new entry appears in the
                    // navigation bar.
                    _leftNaviagtionBar.LoadFavorites();
                }
            }
            catch (Exception ex)
            {
                MELRILIX.Document.UI.Common.UIClasses.ExceptionHelper.Handle(ex);
            }
        }

        /// <summary>
        /// Sends the converted node to the presenter's add-files flow. Nothing happens when the
        /// node cannot be converted.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void AddFilesMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (_leftNaviagtionBar._rightClickedItem == null) return;
            try
            {
                SearchService.FavouriteEntity selecteditem = null;
                selecteditem = GetSelectedEntityItem();

                if (selecteditem != null)
                {
                    _leftNaviagtionBar.Presenter.AddFilesClicked(selecteditem);
                }
            }
            catch (Exception ex)
            {
                MELRILIX.Document.UI.Common.UIClasses.ExceptionHelper.Handle(ex);
            }
        }

        /// <summary>
        /// Deletes the stored favourite that matches the clicked node, then refreshes the
        /// navigation bar for that node and reloads the favourites list.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void RemoveFavouritesMenuItem_Click(object sender, RoutedEventArgs e)
        {
            if (_leftNaviagtionBar._rightClickedItem == null) return;
            try
            {
                SearchService.FavouriteEntity favouriteEntity = null;
                favouriteEntity = GetSelectedEntityItem();

                if (favouriteEntity != null)
                {
                    // Uses the same client Files View check and the same denial message as the add
                    // handler before anything is deleted.
                    if (favouriteEntity.EntityType == SearchService.EntityType.Client)
                    {
                        // Check if the client "Files" permission "View" is denied 
                        PfxPermission requiredPermission = Permissions.ProSystemfxDocument.Client.FileManagement.FilesView.Instance();
                        bool permissionAllowed = SecurityHelper.HasPermission(requiredPermission,
                            favouriteEntity.OfficeGuid, favouriteEntity.BusinessUnitGuid,
                            favouriteEntity.EntityGuid, EntityType.Client);

                        if (!permissionAllowed)
                        {
                            // Show an error message and do not proceed
                            ExceptionHelper.DisplayErrorMessage(
                                Melrilix.Document.Ui.Resources.Central.LeftNavBar_Title_Fovorite,
                                Melrilix.Document.Ui.Resources.Central.LeftNavBar_Msg_AddFavoriteDenied);
                            return;
                        }
                    }

                    // The TopFramePresenter lives only for the lookup and delete.
                    using (TopFramePresenter topFramePresenter = new TopFramePresenter())
                    {
                        // The node carries no favourite id: the stored favourite of the same entity and
                        // folder is the one deleted.
                        SearchService.FavouriteEntity storedFavourite = (_leftNaviagtionBar.Presenter.GetFavouriteEntites() ?? new SearchService.FavouriteEntityList())
                            .FirstOrDefault(f => f.EntityType == favouriteEntity.EntityType && f.EntityIntID == favouriteEntity.EntityIntID
                                && (f.FolderGUID ?? Guid.Empty) == (favouriteEntity.FolderGUID ?? Guid.Empty));
                        // If no stored favourite matches, nothing is deleted, but the refresh and
                        // reload below still run.
                        if (storedFavourite != null)
                            topFramePresenter.DeleteFavouriteEntity(storedFavourite);
                    }

                    // Refreshes the bar for the converted node, which carries the entity and
                    // folder rather than the stored favourite's values.
                    _leftNaviagtionBar.RefreshLeftNavBar(favouriteEntity);
                    // The favourites list is reloaded after the delete so the removed entry goes.
                    _leftNaviagtionBar.LoadFavorites();
                }
            }
            catch (Exception ex)
            {
                MELRILIX.Document.UI.Common.UIClasses.ExceptionHelper.Handle(ex);
            }
        }

        #endregion
        
        #region [User Defined Methods]

        /// <summary>
        /// Maps the stored right-clicked node to a FavouriteEntity according to the level named by
        /// this menu's Tag. Folder-detail nodes become folder favourites and entity nodes become
        /// entity favourites.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public SearchService.FavouriteEntity GetSelectedEntityItem()
        {
            SearchService.FavouriteEntity selectedFavouriteEntity = null;
            try
            {
                // Tag.ToString() throws on a null Tag, so the menu's Tag must be set to one of the
                // level names below. Any other string reaches default and returns null.
                switch (Tag.ToString())
                {
                    // Every level follows one pattern. A UIEntityFolderDetail node gives the
                    // folder template GUID, a computed folder type and Folder display order. Any
                    // other node gives Guid.Empty, a null folder type and the level's own display
                    // order.
                    case "FIRM":
                        UIEntityFolderDetail frmDetl = (_leftNaviagtionBar._rightClickedItem.Item) as UIEntityFolderDetail;
                        if (frmDetl != null)
                        {
                            SearchService.FavouriteFolderType folderType = SearchService.FavouriteFolderType.Standard;

                            // Because && binds tighter than ||, this reads (name is neither
                            // storage name) || CurrentEntityFolderDetail != null. For a node named
                            // like MANAGEDSTORAGE with a null current detail, the test is false ||
                            // false and folderType stays Standard. Outside the CLIENT case both
                            // paths give Standard unless CurrentEntityFolderDetail is custom.
                            if ((!string.Equals(frmDetl.Name, MANAGEDSTORAGE, StringComparison.CurrentCultureIgnoreCase)) &&
                                (!string.Equals(frmDetl.Name, EXTENDEDSTORAGE, StringComparison.CurrentCultureIgnoreCase)) ||
                                frmDetl.CurrentEntityFolderDetail != null)
                            {
                                folderType = frmDetl.CurrentEntityFolderDetail != null && frmDetl.CurrentEntityFolderDetail.IsCustomFolder ? SearchService.FavouriteFolderType.Custom : SearchService.FavouriteFolderType.Standard;
                            }

                            // The firm ID from the folder detail becomes EntityIntID, and the
                            // folder template GUID becomes the favourite's folder GUID.
                            selectedFavouriteEntity = ConvertSelectedEntityItem(SearchService.EntityType.Firm, frmDetl.FirmIntID, frmDetl.FolderTemplateDetailGUID, folderType, SearchService.FavouriteEntityDisplayOrder.Folder,
                                                                              frmDetl.OfficeGuid, frmDetl.BusinessUnitGuid, frmDetl.EntityGuid);
                        }
                        else
                        {
                            // Any non-folder-detail node under FIRM is treated as a
                            // FirmFolderEntity. A different node type gives null here and the
                            // property access throws into the caller's catch.
                            FirmFolderEntity firmEntity = (_leftNaviagtionBar._rightClickedItem.Item) as FirmFolderEntity;
                            selectedFavouriteEntity = ConvertSelectedEntityItem(SearchService.EntityType.Firm, firmEntity.FirmIntID,
                                System.Guid.Empty, null, SearchService.FavouriteEntityDisplayOrder.Firm,
                                                                                firmEntity.OfficeGuid, firmEntity.BusinessUnitGuid, firmEntity.EntityGuid);
                        }
                        break;
                    case "OFFICE":
                        UIEntityFolderDetail offiDetl = (_leftNaviagtionBar._rightClickedItem.Item) as UIEntityFolderDetail;
                        if (offiDetl != null)
                        {
                            SearchService.FavouriteFolderType folderType = SearchService.FavouriteFolderType.Standard;

                            if ((!string.Equals(offiDetl.Name, MANAGEDSTORAGE, StringComparison.CurrentCultureIgnoreCase)) &&
                                (!string.Equals(offiDetl.Name, EXTENDEDSTORAGE, StringComparison.CurrentCultureIgnoreCase)) ||
                                offiDetl.CurrentEntityFolderDetail != null)
                            {
                                folderType = offiDetl.CurrentEntityFolderDetail != null && offiDetl.CurrentEntityFolderDetail.IsCustomFolder ? SearchService.FavouriteFolderType.Custom : SearchService.FavouriteFolderType.Standard;
                            }
                            selectedFavouriteEntity = ConvertSelectedEntityItem(SearchService.EntityType.Office, offiDetl.OfficeIntID, offiDetl.FolderTemplateDetailGUID, folderType, SearchService.FavouriteEntityDisplayOrder.Folder,
                                                                                offiDetl.OfficeGuid, offiDetl.BusinessUnitGuid, offiDetl.EntityGuid);
                        }
                        else
                        {
                            OfficeFolderEntity offEntity = (_leftNaviagtionBar._rightClickedItem.Item) as OfficeFolderEntity;
                            selectedFavouriteEntity = ConvertSelectedEntityItem(SearchService.EntityType.Office, offEntity.OfficeIntID, System.Guid.Empty,
                                                                                null, SearchService.FavouriteEntityDisplayOrder.Office,
                                                                                offEntity.OfficeGuid, offEntity.BusinessUnitGuid, offEntity.EntityGuid);
                        }
                        break;
                    // BUSINESSUNIT entity nodes are read as StaffClientFolderEntity and use its
                    // EntityIntID, unlike the FIRM and OFFICE cases, which have their own entity
                    // types.
                    case "BUSINESSUNIT":
                        UIEntityFolderDetail busiUnitDetl = (_leftNaviagtionBar._rightClickedItem.Item) as UIEntityFolderDetail;
                        if (busiUnitDetl != null)
                        {
                            SearchService.FavouriteFolderType folderType = SearchService.FavouriteFolderType.Standard;

                            if ((!string.Equals(busiUnitDetl.Name, MANAGEDSTORAGE, StringComparison.CurrentCultureIgnoreCase)) &&
                                (!string.Equals(busiUnitDetl.Name, EXTENDEDSTORAGE, StringComparison.CurrentCultureIgnoreCase)) ||
                                busiUnitDetl.CurrentEntityFolderDetail != null)
                            {
                                folderType = busiUnitDetl.CurrentEntityFolderDetail != null && busiUnitDetl.CurrentEntityFolderDetail.IsCustomFolder ? SearchService.FavouriteFolderType.Custom : SearchService.FavouriteFolderType.Standard;
                            }
                            selectedFavouriteEntity = ConvertSelectedEntityItem(SearchService.EntityType.BusinessUnit, busiUnitDetl.BusinessUnitIntID, busiUnitDetl.FolderTemplateDetailGUID, folderType, SearchService.FavouriteEntityDisplayOrder.Folder,
                                                                                busiUnitDetl.OfficeGuid, busiUnitDetl.BusinessUnitGuid, busiUnitDetl.EntityGuid);
                        }
                        else
                        {
                            // The EntityIntID of the staff-client entity becomes the business
                            // unit's ID, with the display order set to BusinessUnit.
                            StaffClientFolderEntity staffClientEntity = (_leftNaviagtionBar._rightClickedItem.Item) as StaffClientFolderEntity;
                            selectedFavouriteEntity = ConvertSelectedEntityItem(SearchService.EntityType.BusinessUnit, staffClientEntity.EntityIntID,
                                                                                System.Guid.Empty, null, SearchService.FavouriteEntityDisplayOrder.BusinessUnit,
                                                                                staffClientEntity.OfficeGuid, staffClientEntity.BusinessUnitGuid, staffClientEntity.EntityGuid);
                        }
                        break;
                    case "STAFF":
                        UIEntityFolderDetail staffDetl = (_leftNaviagtionBar._rightClickedItem.Item) as UIEntityFolderDetail;
                        if (staffDetl != null)
                        {
                            SearchService.FavouriteFolderType folderType = SearchService.FavouriteFolderType.Standard;

                            if ((!string.Equals(staffDetl.Name, MANAGEDSTORAGE, StringComparison.CurrentCultureIgnoreCase)) &&
                                (!string.Equals(staffDetl.Name, EXTENDEDSTORAGE, StringComparison.CurrentCultureIgnoreCase)) ||
                                staffDetl.CurrentEntityFolderDetail != null)
                            {
                                folderType = staffDetl.CurrentEntityFolderDetail != null && staffDetl.CurrentEntityFolderDetail.IsCustomFolder ? SearchService.FavouriteFolderType.Custom : SearchService.FavouriteFolderType.Standard;
                            }
                            selectedFavouriteEntity = ConvertSelectedEntityItem(SearchService.EntityType.Staff, staffDetl.StaffIntID, staffDetl.FolderTemplateDetailGUID, folderType, SearchService.FavouriteEntityDisplayOrder.Folder,
                                                                                staffDetl.OfficeGuid, staffDetl.BusinessUnitGuid, staffDetl.EntityGuid);
                        }
                        else
                        {
                            StaffClientFolderEntity staffClientEntity = (_leftNaviagtionBar._rightClickedItem.Item) as StaffClientFolderEntity;
                            selectedFavouriteEntity = ConvertSelectedEntityItem(SearchService.EntityType.Staff, staffClientEntity.EntityIntID,
                                                                                System.Guid.Empty, null, SearchService.FavouriteEntityDisplayOrder.Staff,
                                                                                staffClientEntity.OfficeGuid, staffClientEntity.BusinessUnitGuid, staffClientEntity.EntityGuid);
                        }
                        break;
                    // Only the CLIENT case separates folders from subfolders, so here the
                    // storage-name test changes the result.
                    case "CLIENT":
                        UIEntityFolderDetail clDetl = (_leftNaviagtionBar._rightClickedItem.Item) as UIEntityFolderDetail;
                        if (clDetl != null)
                        {
                            SearchService.FavouriteFolderType folderType = SearchService.FavouriteFolderType.Standard;

                            if ((!string.Equals(clDetl.Name, MANAGEDSTORAGE, StringComparison.CurrentCultureIgnoreCase)) &&
                                (!string.Equals(clDetl.Name, EXTENDEDSTORAGE, StringComparison.CurrentCultureIgnoreCase)) ||
                                clDetl.CurrentEntityFolderDetail != null)
                            {
                                // A node of type Folder gets Custom or Standard as in the other
                                // levels.
                                if (clDetl.Type == UIEntityFolderDetailType.Folder)
                                {
                                    folderType = clDetl.CurrentEntityFolderDetail != null && clDetl.CurrentEntityFolderDetail.IsCustomFolder ? SearchService.FavouriteFolderType.Custom : SearchService.FavouriteFolderType.Standard;
                                }
                                else
                                {
                                    // A non-Folder node becomes a subfolder. With a current detail
                                    // whose IsCustomFolder is true it gets CustomSubFolder, with a
                                    // non-custom detail it gets StandardSubFolder, and with no
                                    // detail it also falls back to StandardSubFolder. A
                                    // storage-named node with no current detail never gets here
                                    // and stays Standard.
                                    folderType = clDetl.CurrentEntityFolderDetail != null ? clDetl.CurrentEntityFolderDetail.IsCustomFolder ?
                                    SearchService.FavouriteFolderType.CustomSubFolder : SearchService.FavouriteFolderType.StandardSubFolder : SearchService.FavouriteFolderType.StandardSubFolder;
                                }
                            }

                            // The client ID from the folder detail becomes EntityIntID; the
                            // office, business unit and entity GUIDs feed the permission check in
                            // the click handlers.
                            selectedFavouriteEntity = ConvertSelectedEntityItem(SearchService.EntityType.Client, clDetl.ClientIntID, clDetl.FolderTemplateDetailGUID,
                                folderType, SearchService.FavouriteEntityDisplayOrder.Folder, clDetl.OfficeGuid, clDetl.BusinessUnitGuid, clDetl.EntityGuid);
                        }
                        else
                        {
                            // Client entity nodes give a favourite with no folder, which the add
                            // handler reports with the entity message.
                            StaffClientFolderEntity staffClientEntity = (_leftNaviagtionBar._rightClickedItem.Item) as StaffClientFolderEntity;
                            selectedFavouriteEntity = ConvertSelectedEntityItem(SearchService.EntityType.Client, staffClientEntity.EntityIntID,
                                                                                System.Guid.Empty, null, SearchService.FavouriteEntityDisplayOrder.Client,
                                                                                staffClientEntity.OfficeGuid, staffClientEntity.BusinessUnitGuid, staffClientEntity.EntityGuid);
                        }
                        break;
                    case "NONCLIENT":
                        UIEntityFolderDetail nonclDetl = (_leftNaviagtionBar._rightClickedItem.Item) as UIEntityFolderDetail;
                        if (nonclDetl != null)
                        {
                            SearchService.FavouriteFolderType folderType = SearchService.FavouriteFolderType.Standard;

                            if ((!string.Equals(nonclDetl.Name, MANAGEDSTORAGE, StringComparison.CurrentCultureIgnoreCase)) &&
                                (!string.Equals(nonclDetl.Name, EXTENDEDSTORAGE, StringComparison.CurrentCultureIgnoreCase)) ||
                                nonclDetl.CurrentEntityFolderDetail != null)
                            {
                                folderType = nonclDetl.CurrentEntityFolderDetail != null && nonclDetl.CurrentEntityFolderDetail.IsCustomFolder ? SearchService.FavouriteFolderType.Custom : SearchService.FavouriteFolderType.Standard;
                            }
                            selectedFavouriteEntity = ConvertSelectedEntityItem(SearchService.EntityType.NonClient, nonclDetl.NonClientIntID, nonclDetl.FolderTemplateDetailGUID,
                                folderType, SearchService.FavouriteEntityDisplayOrder.Folder, nonclDetl.OfficeGuid, nonclDetl.BusinessUnitGuid, nonclDetl.EntityGuid);
                        }
                        else
                        {
                            StaffClientFolderEntity staffClientEntity = (_leftNaviagtionBar._rightClickedItem.Item) as StaffClientFolderEntity;
                            selectedFavouriteEntity = ConvertSelectedEntityItem(SearchService.EntityType.NonClient, staffClientEntity.EntityIntID,
                                                                                System.Guid.Empty, null, SearchService.FavouriteEntityDisplayOrder.NonClient,
                                                                                staffClientEntity.OfficeGuid, staffClientEntity.BusinessUnitGuid, staffClientEntity.EntityGuid);
                        }
                        break;
                    // Unknown Tag values leave the result null, which every caller checks before
                    // acting.
                    default:
                        break;
                }
            }
            catch
            {
                throw;
            }
            // Null when the Tag matches no level; otherwise a newly built entity that is not
            // stored anywhere yet.
            return selectedFavouriteEntity;
        }

        /// <summary>
        /// This method converts the  UIEntityFolderDetail/FirmFolderEntity/OfficeFolderEntity/StaffClientFolderEntity details to an instance of FavouriteEntity class.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public SearchService.FavouriteEntity ConvertSelectedEntityItem(SearchService.EntityType entityType, long entityIntId,
            Guid folderGuid, SearchService.FavouriteFolderType? folderType, SearchService.FavouriteEntityDisplayOrder displayOrder, Guid officeGuid, Guid businessUnitGuid, Guid entityGuid)
        {
            SearchService.FavouriteEntity favouriteEntity = null;
            try
            {
                favouriteEntity = new SearchService.FavouriteEntity();
                // FirmIntID always comes from DocumentHelper, even for non-firm entity types,
                // while the node's own ID goes into EntityIntID.
                favouriteEntity.FirmIntID = DocumentHelper.GetFirmIntID();
                favouriteEntity.EntityType = entityType;
                favouriteEntity.EntityIntID = entityIntId;
                favouriteEntity.FolderType = folderType;
                // Guid.Empty is stored as given rather than as null; the remove handler's lookup
                // treats the two as equal.
                favouriteEntity.FolderGUID = folderGuid;
                // The creator is the current user's GUID as a string, so the favourite belongs to
                // whoever right-clicked.
                favouriteEntity.CreatedBy = DocumentHelper.GetUserGuidAsString();
                favouriteEntity.DisplayOrder = displayOrder;
                favouriteEntity.OfficeGuid = officeGuid;
                favouriteEntity.BusinessUnitGuid = businessUnitGuid;
                favouriteEntity.EntityGuid = entityGuid;
            }
            catch
            {
                throw;
            }
            return favouriteEntity;
        }
        #endregion
        #region[User Defined IDispose Methods]

        /// <summary>
        /// Detaches the menu from its tree, drops the references to the tree and navigation bar,
        /// and clears this menu's resources.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void Dispose()
        {
            // The guard makes repeated calls harmless. After the first call the fields are null,
            // so the body would throw on a second pass.
            if (!isDisposed)
            {
                try
                {
                    // Clearing ContextMenu first stops the tree from opening or holding this
                    // disposed menu. It must run before the tree field is nulled on the next line.
                    SelectedRadTreeView.ContextMenu = null;
                    SelectedRadTreeView = null;
                    _leftNaviagtionBar = null;
                    // Merged dictionaries are cleared before the dictionary itself, and then the
                    // Resources reference is dropped.
                    Resources.MergedDictionaries.Clear();
                    Resources.Clear();
                    Resources = null;
                }
                catch { }

                // The flag is set even if a step above threw and was swallowed, so a partial
                // cleanup is never retried.
                isDisposed = true;
            }
        }
        #endregion
    }
}
