/*
 * Code-behind for a WPF user control that serves as the top toolbar of the document view, driven
 * by an injected TopFramePresenter. The Presenter property links the presenter back to this view,
 * and Loaded then calls OnViewReady. The ITopFrame members let the presenter push permissions and
 * selections into two entity fields. The favorites, feedback and cboShareSafe menus are combo
 * boxes; each handler acts on the chosen item's Name and then resets the selection to -1. The
 * recycle bin button also accepts dropped metadata: DragOver vets the items and Drop hands them to
 * the document-central service for deletion.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using MELRILIX.Pfx.Document.Services.SearchService;
using MELRILIX.Pfx.Document.Services.FileService;
using MELRILIX.Document.UI.DocumentCentral.Interface.Services;
using MELRILIX.Document.UI.Common.UIClasses;
using Melrilix.ProSystemFx.Security.Authorization.Permissions;
using MELRILIX.Document.UI.Common.UIEntities;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using MELRILIX.Document.UI.Common;
using MELRILIX.CommonUIFramework.Controls;
using Infragistics.Windows.OutlookBar;
using MELRILIX.Document.UI.DocumentCentral.Interface.Entities;
using MELRILIX.Document.UI.Common.Windows;
using Melrilix.Pfx.Portal.Services;
using MELRILIX.Document.UI.PortalLicense.Services;
using System.Diagnostics.CodeAnalysis;
using EntityType = MELRILIX.Pfx.Document.Services.SearchService.EntityType;

namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    /// <summary>
    /// Interaction logic for TopFrame.xaml
    /// </summary>
    [SmartPart]
    public sealed partial class TopFrame : UserControl, ITopFrame
    {
        /// <summary>
        /// Set only through the Presenter property. Loaded, the drop handler and the button
        /// handlers all dereference it, so injection must happen before the control loads.
        /// </summary>
        private TopFramePresenter _presenter;

        #region constructor
        public TopFrame()
        {
            InitializeComponent();

            //Set the width to Auto.
            Width = Double.NaN;

            // Loaded finishes the setup that needs the presenter, and Unloaded clears the shared
            // filter lists.
            Loaded += TopFrame_Loaded;
            Unloaded += TopFrame_Unloaded;

            // These combo boxes work as drop-down menus whose handlers dispatch on the selected
            // ComboBoxItem's Name.
            cboFavorites.SelectionChanged += cboFavorites_SelectionChanged;
            cboShareSafe.SelectionChanged += cboShareSafe_SelectionChanged;
            cboFeedBack.SelectionChanged += cboFeedBack_SelectionChanged;
            btnHelp.Click += btnHelp_Click;

            // AllowDrop must be true for WPF to raise DragOver and Drop on the button.
            btnRecycleBin.AllowDrop = true;
            btnRecycleBin.Drop += btnRecycleBin_Drop;
            btnRecycleBin.DragOver += btnRecycleBin_DragOver;

            // Starts disabled until the presenter enables it through
            // SetEnableDisableDeleteFavorite.
            DeleteFromFavorites.IsEnabled = false;
            // On this install a single feedback button replaces the feedback combo, and its click
            // opens the feedback dialog directly.
            if (DocumentHelper.IsCanadaInstall)
            {
                btnFeedBack.Visibility = Visibility.Visible;
                cboFeedBack.Visibility = Visibility.Collapsed;

            }

        }

        #endregion

        #region events

        /// <summary>
        /// Rejects the drop by setting no effect and marking the event handled when the list is
        /// null or empty, any item has Source 'H' or FileIntID 0, delete permission is lacking, or
        /// CanDeleteAllFiles returns false. Otherwise the effect stays as WPF set it. The
        /// empty-list test comes first so that CanDeleteAllFiles can safely read index 0. Any
        /// exception is swallowed and leaves the effects unchanged.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void btnRecycleBin_DragOver(object sender, DragEventArgs e)
        {
            try
            {
                MetadataList droppedItems = MetadataDragDropManager.GetDroppedMetadataList(e);
                if (droppedItems == null || droppedItems.Count == 0 || droppedItems.Any(m=>m.Source == 'H') || 
                                            !HasDeleteFilePermissions(droppedItems) || !CanDeleteAllFiles(droppedItems) ||
                                            droppedItems.Any(m=>m.FileIntID==0))
                {
                    e.Effects = DragDropEffects.None;
                    e.Handled = true;
                }

            }
            catch
            {
            }
            finally
            {

            }
        }

        /// <summary>
        /// True only when SecurityHelper grants the Delete file operation for the whole list.
        /// </summary>
        private bool HasDeleteFilePermissions(MetadataList metadataList)
        {
            return SecurityHelper.HasPermission(metadataList, FileOperation.Delete);
        }


        /// <summary>
        /// Needs at least one item, since it reads index 0. Two rules must both hold. First, all
        /// items share one storage group, where 'E' is its own group and any other StrgCategory
        /// counts as 'M'; categories 'E' and 'X' give false, while 'A' and 'B' pass. Second, no
        /// item may be published or have status Missing, Orphan, HideFlagged, Repair or
        /// RemovedFromDocumentManagement.
        /// </summary>
        private bool CanDeleteAllFiles(MetadataList metadataList)
        {
            char strgCategory = metadataList[0].StrgCategory;
            strgCategory = strgCategory == 'E' ? 'E' : 'M';
            if (!metadataList.All(m => strgCategory == ((m.StrgCategory == 'E') ? 'E' : 'M')))
                return false;
            // A single blocking item is enough to make the whole list undeletable.
            bool canBeDeleted = metadataList.Any(m => m.PublishedFlg || (m.FileStatus.ToFileStatus() == FileStatus.Missing ||
                                                       m.FileStatus.ToFileStatus() == FileStatus.Orphan ||
                                                       m.FileStatus.ToFileStatus() == FileStatus.HideFlagged ||
                                                       m.FileStatus.ToFileStatus() == FileStatus.Repair ||
                                                       m.FileStatus.ToFileStatus() == FileStatus.RemovedFromDocumentManagement));
            return canBeDeleted ? false : true;

        }

        /// <summary>
        /// Handles metadata dropped on the recycle bin. It closes the drag window and packs the
        /// dropped list, current user, Delete operation and presenter work item into one StateInfo
        /// for the service. Drops that carry no metadata do nothing, and errors go to
        /// ExceptionHelper.Handle.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void btnRecycleBin_Drop(object sender, DragEventArgs e)
        {
            try
            {
                StateInfo state = new StateInfo();
                if (MetadataDragDropManager.IsMetadataDropped(e))
                {
                    // Runs before the service calls, so the drag window is already gone even if
                    // deletion throws.
                    DragWindow.Destroy();
                    MetadataList droppedItems = MetadataDragDropManager.GetDroppedMetadataList(e);
                    state.CurrentUser = DocumentHelper.GetUser();
                    state.Documents = droppedItems;
                    state.MenuOperation = ContextMenuOperations.Delete;
                    state.WorkItem = _presenter.WorkItem;
                    IDocumentCentralServices service = _presenter.GetDocumentCentralServices();
                    // Refresh follows deletion so the grid shows the result, and both calls
                    // receive the same state.
                    service.DeleteFiles(state);
                    service.RefreshGrid(state);
                }

            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }

        }

        /// <summary>
        /// Nulls four filter lists on ColumnValue, so filters set while this frame was shown do not
        /// carry into its next load.
        /// </summary>
        private void TopFrame_Unloaded(object sender, RoutedEventArgs e)
        {
            ColumnValue.FileListFilterList = null;
            ColumnValue.FilegroupFilterList = null;
            ColumnValue.RecentAccessFileFilterList = null;
            ColumnValue.SyncFileFilterList = null;
        }
        /// <summary>
        /// Opens product help at a fixed topic id.
        /// </summary>
        private void btnHelp_Click(object sender, RoutedEventArgs e)
        {
            CommonHelper.ShowPfxHelp("13607");
        }
        /// <summary>
        /// [CreateNew] makes ObjectBuilder build a fresh presenter at injection. The setter links
        /// that presenter back to this view so it can call the ITopFrame members.
        /// </summary>
        [CreateNew]
        public TopFramePresenter Presenter
        {
            set
            {
                _presenter = value;
                _presenter.View = this;
            }
        }

        /// <summary>
        /// Resetting the combos to -1 leaves no item selected. cboShareSafe is hidden unless the
        /// account is licensed for document SAAS. The recycle bin check runs after OnViewReady, so
        /// only an ApplyPermissions call made by then counts; because hasViewRecycleBin defaults to
        /// false, the button is otherwise disabled.
        /// </summary>
        private void TopFrame_Loaded(object sender, RoutedEventArgs e)
        {
            cboFavorites.SelectedValue = -1;
            if (SecurityHelper.IsAccountLicensedForDocumentSAAS())
                cboShareSafe.SelectedValue = -1;
            else
                cboShareSafe.Visibility = Visibility.Collapsed;
            lblUserName.Content = DocumentHelper.GetUser().DisplayName;
            _presenter.OnViewReady();

            if (!hasViewRecycleBin)
            {
                btnRecycleBin.IsEnabled = false;
            }
        }

        /// <summary>
        /// The item's Name picks add or delete, and other names only reset. Resetting to -1 after
        /// success or error lets the same item be chosen again; the SelectionChanged this reset
        /// raises has no added item, so the early return ignores it. A DocumentUIException goes to
        /// the message box whole, while other exceptions show only their message.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void cboFavorites_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                string selectedValue = string.Empty;
                if (e.AddedItems != null && e.AddedItems.Count > 0 && e.AddedItems[0] != null)
                    selectedValue = (e.AddedItems[0] as ComboBoxItem).Name;
                else
                    return;
                switch (selectedValue)
                {
                    case "AddToFavorites":
                        AddFavorites();
                        break;
                    case "DeleteFromFavorites":
                        DeleteFavorites();
                        break;
                }

                cboFavorites.SelectedValue = -1;
            }
            catch (DocumentUIException dex)
            {
                cboFavorites.SelectedValue = -1;
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.LeftNavBar_Title_Fovorite, dex);
            }
            catch (Exception ex)
            {
                cboFavorites.SelectedValue = -1;
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.LeftNavBar_Title_Fovorite, ex.Message);
            }
        }

        /// <summary>
        /// The entity the next add-to-favorites acts on. The ITopFrame setters fill it, and a
        /// successful add clears it.
        /// </summary>
        private FavouriteEntity _currentlySelectedFavoriteEntity = null;
        /// <summary>
        /// The entity passed to the add-files and add-hyperlinks presenter calls; RemoveFavorite
        /// clears it.
        /// </summary>
        private FavouriteEntity _currentlySelectedEntity = null;

        /// <summary>
        /// Adds the pending favourite. It refuses when nothing is pending, checks file-view
        /// permission only for file entities, and inserts through the presenter. It then reports by
        /// folder type and reloads the navigation bar's favorites.
        /// </summary>
        private void AddFavorites()
        {


            // Either identifier is enough: an empty Guid with EntityIntID 42 passes, while an
            // empty Guid with ID 0 is refused.
            if (_currentlySelectedFavoriteEntity == null || (_currentlySelectedFavoriteEntity.EntityGuid == Guid.Empty &&
                _currentlySelectedFavoriteEntity.EntityIntID == 0))
            {
                ExceptionHelper.DisplayInformationMessage(Melrilix.Document.Ui.Resources.Central.LeftNavBar_Title_Fovorite, Melrilix.Document.Ui.Resources.Central.TopFrame_Msg_NoEntitySelected);

                return;

            }

            if (_currentlySelectedFavoriteEntity.EntityType == EntityType.File)
            {
                // File entities need FilesView permission scoped to their office, business unit
                // and Guid; other entity types skip this check.
                Melrilix.ProSystemFx.Security.PfxPermission permissionToCheck = Melrilix.ProSystemFx.Security.Authorization.Permissions.ProSystemfxDocument.Client.FileManagement.FilesView.Instance();
                if (!SecurityHelper.HasPermission(permissionToCheck, _currentlySelectedFavoriteEntity.OfficeGuid,
                    _currentlySelectedFavoriteEntity.BusinessUnitGuid, _currentlySelectedFavoriteEntity.EntityGuid, Pfx.Document.Services.AdminService.EntityType.File))
                {

                    ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.LeftNavBar_Title_Fovorite, Melrilix.Document.Ui.Resources.Central.LeftNavBar_Msg_AddFavoriteDenied);

                    return;
                }


            }

                _presenter.InsertFavouriteEntity(_currentlySelectedFavoriteEntity);
                // The folder type is read before the field is cleared because it picks the message
                // below. Clearing the field means a second add needs a new selection.
                var folderType = _currentlySelectedFavoriteEntity.FolderType;
                _currentlySelectedFavoriteEntity = null;
                // FileGroups gets the file message, any other folder type gets the folder message,
                // and a null folder type gets the entity message.
                if (folderType != null && folderType == FavouriteFolderType.FileGroups)
                {
                    ExceptionHelper.DisplayInformationMessage(Melrilix.Document.Ui.Resources.Central.LeftNavBar_Title_Fovorite, Melrilix.Document.Ui.Resources.Central.LeftNavBar_Msg_File_AddFavorite);
                }
                else if (folderType != null)
                {
                    ExceptionHelper.DisplayInformationMessage(Melrilix.Document.Ui.Resources.Central.LeftNavBar_Title_Fovorite, Melrilix.Document.Ui.Resources.Central.LeftNavBar_Msg_Folder_AddFavorite);
                }
                else
                {
                    ExceptionHelper.DisplayInformationMessage(Melrilix.Document.Ui.Resources.Central.LeftNavBar_Title_Fovorite, Melrilix.Document.Ui.Resources.Central.LeftNavBar_Msg_Entity_AddFavorite);
                }
                // Fetches the navigation bar by smart-part name from the presenter's work item and
                // reloads it so the new favourite appears.
                LeftNavigationBar navBar = _presenter.WorkItem.SmartParts.Get<LeftNavigationBar>("DocumentLeftNavigationBar");
                navBar.LoadFavorites();
            
        }

        /// <summary>
        /// Deletes the favourite selected in the navigation bar, not either field of this class. It
        /// acts only when the bar's selected group key is "Favorites" and the bar returns an
        /// entity; otherwise it shows the no-entity message. The confirmation text follows the same
        /// three folder-type cases as AddFavorites, and only a Yes answer deletes.
        /// </summary>
        private void DeleteFavorites()
        {
            PFXMessageBoxResult result;
            FavouriteEntity favoriteEntity=null;
            LeftNavigationBar navBar = _presenter.WorkItem.SmartParts.Get<LeftNavigationBar>("DocumentLeftNavigationBar");
            string selectedGroupKey = navBar.xamOutlookBarLeftNavigation.SelectedGroup.Key;
                if (selectedGroupKey == "Favorites")
                {
                    favoriteEntity = navBar.GetSelectedEntityItemForDelete();
                    if (favoriteEntity != null)
                    {
                        if (favoriteEntity.FolderType != null && favoriteEntity.FolderType == FavouriteFolderType.FileGroups)
                        {
                            result = ExceptionHelper.DisplayYesNoMessage(Melrilix.Document.Ui.Resources.Central.LeftNavBar_Title_Fovorite, Melrilix.Document.Ui.Resources.Central.TopFrame_Msg_DeleteFileFromFavorites);
                        }
                        else
                        {
                            if (favoriteEntity.FolderType == null)
                            {
                                result = ExceptionHelper.DisplayYesNoMessage(Melrilix.Document.Ui.Resources.Central.LeftNavBar_Title_Fovorite, Melrilix.Document.Ui.Resources.Central.TopFrame_Msg_DeleteEntityFromFavorites);
                            }
                            else
                            {
                                result = ExceptionHelper.DisplayYesNoMessage(Melrilix.Document.Ui.Resources.Central.LeftNavBar_Title_Fovorite, Melrilix.Document.Ui.Resources.Central.TopFrame_Msg_DeleteFolderFromFavorites);

                            }
                        }
                        if (result == PFXMessageBoxResult.Yes)
                        {
                            _presenter.DeleteFavouriteEntity(favoriteEntity);
                            // The bar's favourite selection is cleared before the reload because
                            // the entry it pointed at is gone.
                            navBar.ClearFavouriteEntity();
                            navBar.LoadFavorites();
                        }
                    }
                    else
                    {
                        ExceptionHelper.DisplayInformationMessage(Melrilix.Document.Ui.Resources.Central.LeftNavBar_Title_Fovorite, Melrilix.Document.Ui.Resources.Central.TopFrame_Msg_NoEntitySelected);
                    }
                }
                else
                {
                    ExceptionHelper.DisplayInformationMessage(Melrilix.Document.Ui.Resources.Central.LeftNavBar_Title_Fovorite, Melrilix.Document.Ui.Resources.Central.TopFrame_Msg_NoEntitySelected);
                }
        }

        /// <summary>
        /// Two named items open branding feedback sites through the shell, and any other name opens
        /// the feedback dialog. UseShellExecute is set because opening a site address needs the
        /// shell, and .NET Core defaults it to false. Errors go to ExceptionHelper.Handle without
        /// resetting the selection.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void cboFeedBack_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            try
            {
                string selectedValue = string.Empty;
                if (e.AddedItems != null && e.AddedItems.Count > 0 && e.AddedItems[0] != null)
                    selectedValue = (e.AddedItems[0] as ComboBoxItem).Name;
                else
                    return;
                switch (selectedValue)
                {
                    case "ReportIssue":
                        System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(Melrilix.Document.Ui.Resources.Branding.Feedback_Site_ReportIssue) { UseShellExecute = true });
                        break;
                    case "RequestNewFeature":
                        System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(Melrilix.Document.Ui.Resources.Branding.Feedback_Site_RequestNewFeature) { UseShellExecute = true });
                        break;
                    default:
                        ShowFeedbackDialog();
                        break;
                }

                cboFeedBack.SelectedValue = -1;

            }
            catch (Exception ex)
            {

                ExceptionHelper.Handle(ex);
            }
        }

        /// <summary>
        /// Serves installs where this button replaces the feedback combo.
        /// </summary>
        private void btnFeedBack_Click(object sender, RoutedEventArgs e)
        {
            ShowFeedbackDialog();
        }

        /// <summary>
        /// Shows the feedback dialog modally and disposes it on close. Errors are handled here, so
        /// callers never see them.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void ShowFeedbackDialog()
        {
            try
            {
                using (FeedBack frmFeedback = new FeedBack())
                {
                    frmFeedback.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        /// <summary>
        /// Only an item named ShareSafeURL opens a dialog. Error handling mirrors the favorites
        /// menu, including the favorites title.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void cboShareSafe_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                string selectedValue = string.Empty;
                if (e.AddedItems != null && e.AddedItems.Count > 0 && e.AddedItems[0] != null)
                    selectedValue = (e.AddedItems[0] as ComboBoxItem).Name;
                else
                    return;

                switch (selectedValue)
                {
                    case "ShareSafeURL":
                        GetShareSafeURL();
                        break;

                }

                cboShareSafe.SelectedValue = -1;
            }
            catch (DocumentUIException dex)
            {
                cboShareSafe.SelectedValue = -1;
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.LeftNavBar_Title_Fovorite, dex);
            }
            catch (Exception ex)
            {
                cboShareSafe.SelectedValue = -1;
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.LeftNavBar_Title_Fovorite, ex.Message);
            }


        }

        /// <summary>
        /// Shows the ShareSafeUrl dialog modally and disposes it; errors are handled here.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void GetShareSafeURL()
        {
            try
            {
                using (ShareSafeUrl ssu = new ShareSafeUrl())
                {
                    ssu.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }



        /// <summary>
        /// Forwards _currentlySelectedEntity to the presenter; it is null if SetSelectedEntity
        /// never ran or RemoveFavorite cleared it.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void btnAddFiles_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                _presenter.AddFilesClicked(_currentlySelectedEntity);
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }

        }

        /// <summary>
        /// Same pattern as adding files, passing the current entity to AddHyperlinks.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void btnAddHyperlinks_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                _presenter.AddHyperlinks(_currentlySelectedEntity);
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        /// <summary>
        /// Whether this button is enabled comes from ApplyPermissions.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void btnAdvancedSearch_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                _presenter.AdvancedSearchClicked();
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        /// <summary>
        /// A click opens the recycle bin through the presenter, while dropping items on the same
        /// button deletes them.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void btnRecycleBin_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                _presenter.RecycleBinClicked();
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        /// <summary>
        /// Shows the reports dialog modally and disposes it; the button's enabled state comes from
        /// ApplyPermissions.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void btnReports_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (Report reports = new Report())
                {
                    reports.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }
        #endregion

        #region ITopFrame Members
        /// <summary>
        /// Stored instead of applied at once: Loaded reads it to disable the recycle bin button,
        /// and nothing here re-enables the button later.
        /// </summary>
        private bool hasViewRecycleBin;
        /// <summary>
        /// The report and advanced search flags take effect at once, but the recycle bin flag waits
        /// for Loaded.
        /// </summary>
        void ITopFrame.ApplyPermissions(bool canViewRecycleBin, bool canViewReport, bool canViewAdvancedSearch)
        {
            hasViewRecycleBin = canViewRecycleBin;
            btnReports.IsEnabled = canViewReport;
            btnAdvancedSearch.IsEnabled = canViewAdvancedSearch;
        }
        #endregion

        private void SetSelectedFavoriteEntity(DocumentSearchResult documentInfo)
        {
        }

        /// <summary>
        /// Turns a search result into the pending favourite. It first clears the bar's favourite
        /// selection, then builds an entity marked FileGroups, using the document's file Guid as
        /// folder. It also sets the current firm and user, the maximum display order, and the
        /// result's entity, office and business unit IDs. On any failure the pending entity is
        /// nulled, so a later add shows the no-entity message.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        void ITopFrame.SetSelectedFavoriteEntity(DocumentSearchResult document)
        {
            try
            {
                

                LeftNavigationBar navBar = _presenter.WorkItem.SmartParts.Get<LeftNavigationBar>("DocumentLeftNavigationBar");
                navBar.ClearFavouriteEntity();

                _currentlySelectedFavoriteEntity = new FavouriteEntity();
                _currentlySelectedFavoriteEntity.FirmIntID = DocumentHelper.GetFirmIntID();
                _currentlySelectedFavoriteEntity.EntityType = FavoriteEntityHelper.GetEntityType(document.EntityType);
                _currentlySelectedFavoriteEntity.EntityIntID = document.EntityIntID;
                _currentlySelectedFavoriteEntity.FolderType = FavouriteFolderType.FileGroups;
                _currentlySelectedFavoriteEntity.FolderGUID = document.FileGuid;
                _currentlySelectedFavoriteEntity.CreatedBy = DocumentHelper.GetUserGuidAsString();
                _currentlySelectedFavoriteEntity.DisplayOrder = FavouriteEntityDisplayOrder.DisplayOrderMax;
                _currentlySelectedFavoriteEntity.BusinessUnitGuid = document.BusinessUnitGuid;
                _currentlySelectedFavoriteEntity.EntityGuid = document.EntityGuid;
                _currentlySelectedFavoriteEntity.OfficeGuid = document.OfficeGuid;

            }
            catch (Exception exception)
            {
                _currentlySelectedFavoriteEntity = null;
                ExceptionHelper.Handle(exception);

            }

        }

        #region ITopFrame Members


        /// <summary>
        /// Stores the entity as given; a null makes the next add show the no-entity message.
        /// </summary>
        void ITopFrame.SetSelectedFavoriteEntity(FavouriteEntity favoriteEntity)
        {
            _currentlySelectedFavoriteEntity = favoriteEntity;
        }

        /// <summary>
        /// Sets the entity that the add-files and add-hyperlinks buttons pass on.
        /// </summary>
        void ITopFrame.SetSelectedEntity(FavouriteEntity favouriteEntity)
        {
            _currentlySelectedEntity = favouriteEntity;
        }

        /// <summary>
        /// Runs the same add path as the menu for this entity, including the permission check and
        /// the clearing afterwards.
        /// </summary>
        void ITopFrame.AddFavorite(FavouriteEntity favoriteEntity)
        {
            _currentlySelectedFavoriteEntity = favoriteEntity;
            AddFavorites();
        }

        /// <summary>
        /// The entity removed is the one DeleteFavorites reads from the navigation bar. Afterwards
        /// the entity used by add files and add hyperlinks is cleared.
        /// </summary>
        void ITopFrame.RemoveFavorite(FavouriteEntity favoriteEntity)
        {
            DeleteFavorites();
            _currentlySelectedEntity = null;
        }

        /// <summary>
        /// Toggles the menu item that the constructor leaves disabled.
        /// </summary>
        void ITopFrame.SetEnableDisableDeleteFavorite(bool isEnableDeleteFavorite)
        {
            DeleteFromFavorites.IsEnabled = isEnableDeleteFavorite;
        }

        #endregion
    }
}
