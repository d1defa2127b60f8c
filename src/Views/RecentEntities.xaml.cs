/*
 * Shows the user's recently accessed entities in a grid, newest first, and offers actions on them:
 * open files, add files, add to favourites, remove from the list, and open a client's portal
 * profile. The injected presenter must be set before the control loads. The first Loaded event
 * restores the saved grid layout and caches the current user's identifiers. Later Loaded events
 * reload the list from the document service, and Unloaded and Dispose save the layout back.
 * _gridDataSource is the list bound to the grid and is shared by every path that changes rows.
 * ShowList replaces it, while AddItem, ContextMenu_OperationCompleted and the Remove methods edit
 * it in place, and each then calls UpdateRecordCount to push the footer count to the workspace
 * service.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MELRILIX.CommonUIFramework.Controls;
using MELRILIX.Document.UI.Common.UIClasses;
using MELRILIX.Document.UI.Common.UserControls;
using MELRILIX.Document.UI.DocumentCentral.Interface.Entities;
using MELRILIX.Pfx.Document.Services.FileService;
using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.DataPresenter.Events;
using Infragistics.Windows.Editors;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Utility;
using Microsoft.Practices.ObjectBuilder;
using System.IO;
using MELRILIX.Document.UI.DocumentCentral.Views;
using MELRILIX.Pfx.Document.Services;
using Melrilix.ProSystemFx.Security.Authorization;
using DocumentService = MELRILIX.Pfx.Document.Services.FileService;
using Microsoft.Practices.CompositeUI.SmartParts;
using System.Windows.Controls.Primitives;
using MELRILIX.CommonUI.FAM.Interface.Services;

namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    /// <summary>
    /// Control to display Recent Entities
    /// </summary>
    [SmartPart]
    public sealed partial class RecentEntities : UserControl, IRecentEntities, UIClasses.IXamGridExtension, IDisposable
    {

        /// <summary>
        /// Identifiers of the current user, filled once during the first Loaded pass; _firmIntID is
        /// stamped on each favourite built in mnuAddFavorites_Click.
        /// </summary>
        private long _firmIntID;
        private long _userIntID;
        private Guid _userGuid;

        /// <summary>
        /// The drag handlers are kept in fields so EnableDragAndDrop can detach the same delegate
        /// instances it attached; null means no handler is currently held.
        /// </summary>
        private MouseButtonEventHandler eventHandlerLeftButtonUp = null;
        private MouseButtonEventHandler eventHandlerLeftButtonDown = null;
        private MouseEventHandler eventHandlerMouseMove = null;

        #region private members
        /// <summary>
        /// Guards the one-time work in RecentEntities_Loaded: restoring the layout, caching the
        /// user and adding the default sort.
        /// </summary>
        private bool _isLoaded = false;
        /// <summary>
        /// Whether group-by records are shown expanded; set by ExpandAll, CollapseAll and the
        /// restored layout, and saved with the layout on Unloaded and Dispose.
        /// </summary>
        private bool _isExpanded = false;
        /// <summary>
        /// List bound to the grid; edits made to it in place show in the grid, ShowList swaps it
        /// for a new list, and Dispose sets it to null.
        /// </summary>
        private DocumentEntityList _gridDataSource = new DocumentEntityList();
        private RecentEntitiesPresenter _presenter;
        /// <summary>
        /// The first Loaded event skips Refresh, and every later Loaded reloads the list from the
        /// service.
        /// </summary>
        private bool _isFirstTime = true;

        /// <summary>
        /// Starts as an empty instance so that Unloaded always passes an object to
        /// UpdateSearchGridLayout, even before the first Loaded has fetched the saved details.
        /// </summary>
        private MELRILIX.Pfx.Document.Services.SearchService.UserSearchDetails userSearchDetails = new MELRILIX.Pfx.Document.Services.SearchService.UserSearchDetails();
        /// <summary>
        /// First saved layout entry for this user, taken from userSearchDetails during the first
        /// load.
        /// </summary>
        private MELRILIX.Pfx.Document.Services.SearchService.SearchGridLayout _gridLayoutInfo = null;

        /// <summary>
        /// Lets Dispose do its teardown only once.
        /// </summary>
        bool isDisposed = false;

        #endregion

        public RecentEntities()
        {
            InitializeComponent();
            _isFirstTime = true;
            // NaN width and height leave the control auto-sized by its container instead of fixed.
            Width = double.NaN;
            Height = double.NaN;
            Loaded += new RoutedEventHandler(RecentEntities_Loaded);
            this.Unloaded += new RoutedEventHandler(RecentEntities_Unloaded);
            xamGridRecentEntities.InitializeRecord += xamGridRecentEntities_InitializeRecord;
            xamGridRecentEntities.Grouped += xamGridRecentEntities_Grouped;
            xamGridRecentEntities.ContextMenuOpening += xamGridRecentEntities_ContextMenuOpening;
            // The grid's Tag keeps a reference to its context menu; Dispose clears it.
            xamGridRecentEntities.Tag = xamGridRecentEntities.ContextMenu;
            CommonHelper.DisableNonRecordAreaContextMenu(xamGridRecentEntities);

            // Dropping onto this grid is off; dragging rows out is switched separately by
            // EnableDragAndDrop.
            xamGridRecentEntities.AllowDrop = false;
           
            xamGridRecentEntities.MouseDoubleClick += xamGridRecentEntities_MouseDoubleClick;
        }

        /// <summary>
        /// Saves the current column layout and expand state under the RecentEntities page key each
        /// time the control leaves the visual tree.
        /// </summary>
        void RecentEntities_Unloaded(object sender, RoutedEventArgs e)
        {
            GridLayout.UpdateSearchGridLayout(true, userSearchDetails, MELRILIX.Pfx.Document.Services.SearchService.GridLayoutPages.RecentEntities, xamGridRecentEntities, _isExpanded);
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        void xamGridRecentEntities_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            try
            {
                // With no active row, or with a group header active, marking the event handled
                // stops the menu from opening, so the menu handlers below only run on data rows.
                if (xamGridRecentEntities.ActiveRecord == null || xamGridRecentEntities.ActiveRecord is GroupByRecord)
                {
                    e.Handled = true;
                    return;
                }

                DocumentEntity entity = (DocumentEntity)((DataRecord)xamGridRecentEntities.ActiveRecord).DataItem;
                // Associates the context menu.
                ContextMenu contextMenu = xamGridRecentEntities.ContextMenu;

                // With several rows selected, only Add Favorites and Remove From List stay
                // visible, because only their handlers loop over SelectedItems; the other items
                // act on ActiveRecord alone.
                if (xamGridRecentEntities.SelectedItems.Records.Count > 1)
                {
                    foreach (MenuItem menuItem in contextMenu.Items)
                    {
                        if (menuItem.Name == "mnuAddFavorites" || menuItem.Name == "mnuRemoveFromList")
                        {
                            menuItem.Visibility = Visibility.Visible;
                            continue;
                        }

                        menuItem.Visibility = Visibility.Collapsed;
                    }

                    return;
                }

                // For a single row, every item is made visible first, undoing items collapsed by
                // an earlier multi-row opening; the portal item is then adjusted.
                foreach (MenuItem menuItem in contextMenu.Items)
                {
                    menuItem.Visibility = Visibility.Visible;
                }

                if (contextMenu != null)
                {
                    // The fifth menu item (index 4) is taken as the manage-portal item, so
                    // changing the menu's item order in markup changes which item this code shows
                    // or hides.
                    MenuItem mnuManagePortal = contextMenu.Items[4] as MenuItem;

                    // The portal item shows only for external clients on an account licensed for
                    // the integrated portal, and it is enabled only when the entity has a portal.
                    // For example, a licensed external client with HasClientPortal false gets a
                    // visible but disabled item.
                    if (entity.EntityType == DocumentService.EntityType.ExternalClient)
                    {
                        mnuManagePortal.Visibility = Visibility.Visible;

                        if (!SecurityHelper.IsAccountLicensedForIntegratedPortal())
                        {
                            mnuManagePortal.Visibility = Visibility.Collapsed;
                        }
                        else
                        {
                            mnuManagePortal.IsEnabled = entity.HasClientPortal;
                        }
                    }
                    else
                    {
                        mnuManagePortal.Visibility = Visibility.Collapsed;
                    }


                }
            }
            catch (Exception exception)
            {
                ExceptionHelper.Handle(exception);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void EnableDragAndDrop(bool enabled)
        {
            try
            {
                // Each delegate is created only when absent, so the disable branch can remove the
                // same instances that were added.
                if (enabled)
                {
                    if (eventHandlerLeftButtonUp == null)
                        eventHandlerLeftButtonUp = new MouseButtonEventHandler(MetadataDragDropManager.DragSource_PreviewMouseLeftButtonUp);
                    if (eventHandlerLeftButtonDown == null)
                        eventHandlerLeftButtonDown = new MouseButtonEventHandler(MetadataDragDropManager.DragSource_PreviewMouseLeftButtonDown);
                    if (eventHandlerMouseMove == null)
                        eventHandlerMouseMove = new MouseEventHandler(MetadataDragDropManager.Entities_DragSource_PreviewMouseMove);

                    xamGridRecentEntities.PreviewMouseLeftButtonUp += eventHandlerLeftButtonUp;
                    xamGridRecentEntities.PreviewMouseLeftButtonDown += eventHandlerLeftButtonDown;
                    xamGridRecentEntities.PreviewMouseMove += eventHandlerMouseMove;
                }
                else
                {
                    // Disabling detaches the stored delegates and then clears them, so the next
                    // enable creates new ones.
                    if (eventHandlerLeftButtonUp != null)
                        xamGridRecentEntities.PreviewMouseLeftButtonUp -= eventHandlerLeftButtonUp;
                    if (eventHandlerLeftButtonDown != null)
                        xamGridRecentEntities.PreviewMouseLeftButtonDown -= eventHandlerLeftButtonDown;
                    if (eventHandlerMouseMove != null)
                        xamGridRecentEntities.PreviewMouseMove -= eventHandlerMouseMove;

                    eventHandlerLeftButtonUp = null;
                    eventHandlerLeftButtonDown = null;
                    eventHandlerMouseMove = null;
                }
            }
            catch
            {
            }
        }

        void xamGridRecentEntities_Grouped(object sender, GroupedEventArgs e)
        {
            // Regrouping updates the top panel buttons to match the current groups.
            TopPanelHelper.ShowTopButtons(e.Groups, lstTopPanel);
        }

        void xamGridRecentEntities_InitializeRecord(object sender, InitializeRecordEventArgs e)
        {
            // A shared helper rewrites the text of group-by rows as each record is initialised.
            CommonHelper.ModifyGroupByText(ref e);
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        void RecentEntities_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Each load clears the workspace's virtual folder path.
                MELRILIX.Document.UI.Layout.Interface.Services.IDocumentWorkspaceService docWSService = _presenter.GetDocumentWorkspaceService();
                if (docWSService != null)
                {
                    docWSService.SetVirtualFolderPath(string.Empty);
                }

                if (!_isLoaded)
                {
                    userSearchDetails = _presenter.GetUserSearchDetails();
                    // A null result is replaced with an empty instance so later layout saves still
                    // have an object to write into.
                    if (userSearchDetails == null) userSearchDetails = new MELRILIX.Pfx.Document.Services.SearchService.UserSearchDetails();

                    // When a saved layout exists, its first entry is applied, and that entry's
                    // first detail decides the expand state. Otherwise the grid's current layout
                    // is read back and applied with the current expand flag.
                    if (userSearchDetails.SearchGridLayoutInfo != null && userSearchDetails.SearchGridLayoutInfo.Count > 0)
                    {
                        _gridLayoutInfo = userSearchDetails.SearchGridLayoutInfo[0];
                        if (_gridLayoutInfo != null)
                        {
                            if (_gridLayoutInfo.LayoutDetailsEntity != null && _gridLayoutInfo.LayoutDetailsEntity.Count > 0)
                            {
                                GridLayout.AssignGridLayout(_gridLayoutInfo.LayoutDetailsEntity, xamGridRecentEntities, _gridLayoutInfo.LayoutDetailsEntity[0].IsExpanded);
                                if (_gridLayoutInfo.LayoutDetailsEntity[0].IsExpanded) _isExpanded = true;
                            }
                        }
                    }
                    else
                    {
                        GridLayout.AssignGridLayout(GridLayout.GetGridLayoutInfo(xamGridRecentEntities, _isExpanded), xamGridRecentEntities, _isExpanded);
                    }

                    MELRILIX.Pfx.Document.Services.AdminService.User user = DocumentHelper.GetUser();
                    _firmIntID = user.FirmIntID;
                    _userIntID = user.UserIntID;
                    _userGuid = user.UserGuid;
                    _isLoaded = true;

                    // The default sort is DateLastAccessed descending, so the newest entity comes
                    // first; false adds it as a plain sort rather than a group-by field.
                    FieldSortDescription sortDesc = new FieldSortDescription("DateLastAccessed", System.ComponentModel.ListSortDirection.Descending, false);
                    xamGridRecentEntities.DefaultFieldLayout.SortedFields.Add(sortDesc);

                }

                UpdateRecordCount();
                // The list is loaded from the service on every load except the first.
                if (!_isFirstTime)
                {
                    Refresh();
                }
                else
                {
                    _isFirstTime = false;
                }
                // The expanded state is reapplied after the data is in place, so restored groups
                // open up.
                if (_isExpanded)
                {
                    _isExpanded = true;
                    xamGridRecentEntities.ExpandAllRecords(true);
                }
                // The top panel buttons are shown only if any group-by sort fields exist.
                TopPanelHelper.ShowTopButtons(xamGridRecentEntities.DefaultFieldLayout.HasGroupBySortFields, lstTopPanel);
            }
            catch (Exception exception)
            {
                ExceptionHelper.Handle(exception);
            }
        }

        /// <summary>
        /// The setter links the presenter back to this view. It must run before Loaded, which calls
        /// _presenter straight away.
        /// </summary>
        [CreateNew]
        public RecentEntitiesPresenter Presenter
        {
            set
            {
                _presenter = value;
                _presenter.View = this;
            }
        }

        public void ShowList(DocumentEntityList resultList)
        {
            // The whole bound list is replaced, so any rows added or changed in place before this
            // call are discarded.
            CommonHelper.BindTempCollection(ref xamGridRecentEntities);
            _gridDataSource = resultList;
            xamGridRecentEntities.DataSource = _gridDataSource;
            UpdateRecordCount();
        }

        /// <summary>
        /// Handles the completion of a module context menu operation
        /// </summary>
        [EventSubscription("ModuleContextMenuOperationCompleted")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void RefreshRecentEntities(object sender, DataEventArgs<StateInfo> completedStateInfo)
        {
            try
            {
                ContextMenu_OperationCompleted(completedStateInfo.Data);
            }
            catch (Exception exception)
            {
                ExceptionHelper.Handle(exception);
            }
        }

        /// <summary>
        /// Brings the list up to date after an operation on documents. Each document is matched to
        /// a row by entity id and type. A matching row gets its last-accessed time set to now; if
        /// there is no match, a new row is put at the top. The grid is then re-sorted newest first,
        /// which replaces any sort the user had chosen.
        /// </summary>
        public void ContextMenu_OperationCompleted(StateInfo completedSate)
        {

            foreach (Metadata metadata in completedSate.Documents)
            {
                // The list should hold at most one row per id and type pair; SingleOrDefault
                // throws if it finds two.
                DocumentEntity documentEntity = _gridDataSource.SingleOrDefault(m => m.EntityIntID == metadata.EntityIntID && m.EntityType == metadata.EntityType.ToEntityType());
                if (documentEntity == null)
                {
                    bool canAdd = true;

                    // A document whose task assignment is restricted and assigned to the current
                    // user is not added as a new row.
                    if (metadata.TaskAssignment != null
                        && metadata.TaskAssignment.RestrictedUserFlg
                        && metadata.TaskAssignment.AssignedTo == DocumentHelper.GetUser().UserIntID)
                    {
                        canAdd = false;
                    }

                    if (canAdd)
                    {
                        DocumentEntity entity = metadata.ToDocumentEntityForRecentEntities();
                        // Last-accessed times are kept in UTC, so sorting compares like with like.
                        entity.DateLastAccessed = System.DateTime.Now.ToUniversalTime();
                        _gridDataSource.Insert(0, entity);
                    }
                }
                else
                    documentEntity.DateLastAccessed = System.DateTime.Now.ToUniversalTime();
            }
            UpdateRecordCount();

            // removing all the sorted fields and sorting by date last accessed
            xamGridRecentEntities.DefaultFieldLayout.SortedFields.Clear();

            FieldSortDescription sortDesc = new FieldSortDescription("DateLastAccessed", System.ComponentModel.ListSortDirection.Descending, false);
            xamGridRecentEntities.DefaultFieldLayout.SortedFields.Add(sortDesc);
        }
        #region Event Handlers

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void mnuAddDcouments_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The menu only opens on a data row, so ActiveRecord should be a DataRecord here;
                // if it is not, the cast throws and ExceptionHelper handles the error.
                var metaData = (DocumentEntity)((DataRecord)xamGridRecentEntities.ActiveRecord).DataItem;
                if (metaData != null) _presenter.AddFilesClicked(metaData);
            }
            catch (Exception exception)
            {
                ExceptionHelper.Handle(exception);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void mnuViewFiles_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var metaData = (DocumentEntity)((DataRecord)xamGridRecentEntities.ActiveRecord).DataItem;
                // Same call as the double-click handler but passes false as the second argument.
                if (metaData != null) _presenter.LoadFileList(metaData, false);
            }
            catch (Exception exception)
            {
                ExceptionHelper.Handle(exception);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        void xamGridRecentEntities_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double-click acts only inside the grid's file area and on a data row; headers and
            // group rows are ignored. The event is marked handled only once a list load has
            // started.
            if (!MetadataDragDropManager.IsFileAreaSelected(sender, e))
                return;

            if (xamGridRecentEntities.ActiveRecord == null)
                return;

            if (xamGridRecentEntities.ActiveRecord is GroupByRecord)
                return;

            try
            {
                var metaData = (DocumentEntity)((DataRecord)xamGridRecentEntities.ActiveRecord).DataItem;
                if (metaData != null)
                {
                    _presenter.LoadFileList(metaData, true);
                    e.Handled = true;
                }
            }
            catch (Exception exception)
            {
                ExceptionHelper.Handle(exception);
            }
        }
        #endregion

        #region IRecentEntities Members
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void Refresh()
        {
            try
            {
                // The licence flag is read on each refresh, so a licence change takes effect on
                // the next reload.
                bool isExternalUserLicensed = SecurityHelper.IsAccountLicensedForIntegratedPortal();

                DocumentEntityList list;
                // A new service client is made for each refresh from the "DocumentServiceEndpoint"
                // configuration and disposed by the using block, even if the call throws.
                using (DocumentServiceClient client = new DocumentServiceClient("DocumentServiceEndpoint"))
                {
                    // Only results whose type is Recent are kept. The licence flag is passed so that
                    // the service decides whether external-client entities are returned.
                    list = client.GetRecentFiles(isExternalUserLicensed).Where(c => c.ResultType == ResultType.Recent).ToCustomList<DocumentEntity, DocumentEntityList>();
                }
                ShowList(list);
            }
            catch (Exception exception)
            {
                ExceptionHelper.Handle(exception);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void ExpandAll()
        {
            // Expands group-by records and the group-by area, and remembers the state so it is
            // saved with the layout.
            try
            {
                xamGridRecentEntities.ExpandAllRecords(true);
                xamGridRecentEntities.IsGroupByAreaExpanded = true;
                _isExpanded = true;

            }
            catch (Exception exception)
            {
                ExceptionHelper.Handle(exception);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void CollapseAll()
        {
            try
            {
                // Mirror of ExpandAll; the false flag is what the layout save records.
                xamGridRecentEntities.ExpandAllRecords(false);
                xamGridRecentEntities.IsGroupByAreaExpanded = false;
                _isExpanded = false;
            }
            catch (Exception exception)
            {
                ExceptionHelper.Handle(exception);
            }
        }

        /// <summary>
        /// Adds or refreshes a single entity. A new entity goes to the top; an existing one takes
        /// the passed last-accessed time. Unlike ContextMenu_OperationCompleted, this keeps the
        /// user's current sort and has the grid reapply it.
        /// </summary>
        public void AddItem(DocumentEntity documentEntity)
        {

            DocumentEntity entity = _gridDataSource.SingleOrDefault(m => m.EntityIntID == documentEntity.EntityIntID && m.EntityType == documentEntity.EntityType);
            if (entity == null)
            {

                if (_gridDataSource == null) _gridDataSource = new DocumentEntityList();
                _gridDataSource.Insert(0, documentEntity);
            }
            else
                entity.DateLastAccessed = documentEntity.DateLastAccessed;

            UpdateRecordCount();

            CommonHelper.RefreshSorting(xamGridRecentEntities);
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void UpdateRecordCount()
        {
            try
            {
                // The footer is updated only when the presenter's work item is the
                // ModuleController work item and this control is its active smart part. The count
                // fills both placeholders of the format, so 12 rows give 12 and 12.
                if (_presenter.WorkItem is MELRILIX.CommonUIFramework.Infrastructure.Interface.ControlledWorkItem<ModuleController>)
                {
                    MELRILIX.Document.UI.Layout.Interface.Services.IDocumentWorkspaceService docWSService = _presenter.GetDocumentWorkspaceService();

                    if (docWSService != null)
                    {
                        if (_gridDataSource == null) _gridDataSource = new DocumentEntityList();

                        if (CommonHelper.IsActivaSmartPart(_presenter.WorkItem, this))
                            docWSService.SetFilterDataCount(string.Format(CultureInfo.CurrentCulture, Melrilix.Document.Ui.Resources.Central.FileListGrid_Footer_EntitiesCountFormat,
                                                                        _gridDataSource.Count, _gridDataSource.Count));

                    }
                }
            }
            catch (Exception exception)
            {
                ExceptionHelper.Handle(exception);
            }
        }
        #endregion

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void Reset()
        {
            try
            {
                // Clearing the sort fields also removes the DateLastAccessed sort from the first
                // load; because _isLoaded is already set, Loaded does not add it again.
                xamGridRecentEntities.DefaultFieldLayout.SortedFields.Clear();
                TopPanelHelper.ShowTopButtons(xamGridRecentEntities.DefaultFieldLayout.HasGroupBySortFields, lstTopPanel);
                Refresh();
            }
            catch (Exception exception)
            {
                ExceptionHelper.Handle(exception);
            }
        }

        /// <summary>
        /// Adds the selected entities to favourites in one presenter call. External clients are
        /// checked for the client file-view permission in their office, business unit and entity;
        /// denied ones are skipped and their names go into the error list. The presenter's own
        /// errors are added to that list, and all errors are shown together in one information
        /// message, one per line. The left navigation bar then reloads its favourites.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void mnuAddFavorites_Click(object sender, RoutedEventArgs e)
        {
            LeftNavigationBar documentLeftNavigationBar;
            documentLeftNavigationBar = _presenter.WorkItem.SmartParts.Get<LeftNavigationBar>("DocumentLeftNavigationBar");

            BindingList<string> errorlist = new BindingList<string>();
            BindingList<string> workItemErrors = null;

            MELRILIX.Pfx.Document.Services.SearchService.FavouriteEntityList favouriteEntityList = new MELRILIX.Pfx.Document.Services.SearchService.FavouriteEntityList();

            try
            {
                foreach (Infragistics.Windows.DataPresenter.Record row in xamGridRecentEntities.SelectedItems.Records)
                {
                    DocumentEntity myDocEntity = (DocumentEntity)((DataRecord)row).DataItem;

                    if (myDocEntity.EntityType == DocumentService.EntityType.ExternalClient)
                    {
                        Melrilix.ProSystemFx.Security.PfxPermission requiredResource =
                        Melrilix.ProSystemFx.Security.Authorization.Permissions.ProSystemfxDocument.Client.FileManagement.FilesView.Instance();

                        bool hasClientSecurity = SecurityHelper.HasPermission(requiredResource, myDocEntity.OfficeGuid, myDocEntity.BusinessUnitGuid, myDocEntity.EntityGuid, MELRILIX.Pfx.Document.Services.AdminService.EntityType.ExternalClient);

                        if (!hasClientSecurity)
                        {
                            errorlist.Add(myDocEntity.EntityName + ": " + Melrilix.Document.Ui.Resources.Central.LeftNavBar_Msg_AddFavoriteDenied);
                            continue;
                        }
                    }

                    // EntityType is cast between the two service enums by its underlying value;
                    // the DisplayOrder helper gets the same cast value.
                    favouriteEntityList.Add(new MELRILIX.Pfx.Document.Services.SearchService.FavouriteEntity
                    {
                        EntityDisplayName = myDocEntity.EntityName,
                        FirmIntID = this._firmIntID,
                        EntityType = (MELRILIX.Pfx.Document.Services.SearchService.EntityType)myDocEntity.EntityType,
                        EntityIntID = myDocEntity.EntityIntID,
                        FolderType = null,
                        FolderGUID = Guid.Empty,
                        CreatedBy = DocumentHelper.GetUserGuidAsString(),
                        DisplayOrder = FavoriteEntityHelper.GetDisplayOrder((MELRILIX.Pfx.Document.Services.SearchService.EntityType)myDocEntity.EntityType)
                    });
                }
                // The insert runs even when every row was denied and the list is empty.
                workItemErrors = _presenter.InsertFavouriteEntityList(favouriteEntityList);

                if (workItemErrors != null && workItemErrors.Count > 0)
                {
                    foreach (string strError in workItemErrors)
                    {
                        errorlist.Add(strError);
                    }
                }
                StringBuilder strErroList = null;
                if (errorlist.Count > 0)
                {
                    strErroList = new StringBuilder();
                    foreach (string strError in errorlist)
                    {
                        // Each error text is passed through the service resource lookup before it
                        // is shown.
                        strErroList.Append(CommonHelper.GetServiceResourceMessage(strError));
                        strErroList.Append(Environment.NewLine);
                    }
                    if (strErroList != null && strErroList.ToString().Length > 0)
                    {
                        ExceptionHelper.DisplayInformationMessage(Melrilix.Document.Ui.Resources.Central.LeftNavBar_Title_Fovorite, strErroList.ToString());
                    }
                }

                if (null != documentLeftNavigationBar)
                {
                    documentLeftNavigationBar.LoadFavorites();
                }

            }
            catch (Exception exception)
            {
                ExceptionHelper.Handle(exception);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void mnuRemoveFromList_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Only asks the presenter to delete the selected entities; this handler does not
                // change the grid's rows.
                List<DocumentEntity> entities = new List<DocumentEntity>();
                foreach (Infragistics.Windows.DataPresenter.Record row in xamGridRecentEntities.SelectedItems.Records)
                {
                    DocumentEntity myDocEntity = (DocumentEntity)((DataRecord)row).DataItem;
                    entities.Add(myDocEntity);
                }
                if (entities != null && entities.Count > 0)
                {
                    _presenter.DeleteRecentEntity(entities);
                }
            }
            catch (Exception exception)
            {
                ExceptionHelper.Handle(exception);
            }
        }

        /// <summary>
        /// Removes at most one row matching the entity's id and type. An empty list or a null
        /// argument removes nothing, but the footer count and sorting are still refreshed.
        /// </summary>
        public void RemoveRecentEntityItem(MELRILIX.Pfx.Document.Services.FileService.RecentEntities recentEntity)
        {
            if (_gridDataSource != null && _gridDataSource.Count > 0 && recentEntity != null)
            {
                var entity = _gridDataSource.SingleOrDefault(m => m.EntityIntID == recentEntity.EntityIntID && m.EntityType == recentEntity.EntityType);
                if (entity != null)
                {
                    _gridDataSource.Remove(entity);
                }
            }

            UpdateRecordCount();
            CommonHelper.RefreshSorting(xamGridRecentEntities);
        }

        /// <summary>
        /// Same as RemoveRecentEntityItem for each entry; entries with no matching row are skipped.
        /// </summary>
        public void RemoveRecentEntityList(MELRILIX.Pfx.Document.Services.FileService.RecentEntitiesList recentEntityList)
        {
            if (_gridDataSource != null && _gridDataSource.Count > 0 && recentEntityList != null)
            {
                foreach (var recentEntity in recentEntityList)
                {
                    var entity = _gridDataSource.SingleOrDefault(m => m.EntityIntID == recentEntity.EntityIntID && m.EntityType == recentEntity.EntityType);
                    if (entity != null)
                    {
                        _gridDataSource.Remove(entity);
                    }
                }
            }

            UpdateRecordCount();
            CommonHelper.RefreshSorting(xamGridRecentEntities);
        }

        #region Dispose Methods

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void Dispose()
        {
            if (!isDisposed)
            {
                try
                {
                    GridLayout.UpdateSearchGridLayout(true, userSearchDetails, MELRILIX.Pfx.Document.Services.SearchService.GridLayoutPages.RecentEntities, xamGridRecentEntities, _isExpanded);

                    this.Loaded -= new RoutedEventHandler(RecentEntities_Loaded);
                    this.Unloaded -= new RoutedEventHandler(RecentEntities_Unloaded);

                    xamGridRecentEntities.MouseDoubleClick -= new MouseButtonEventHandler(xamGridRecentEntities_MouseDoubleClick);
                    xamGridRecentEntities.InitializeRecord -= xamGridRecentEntities_InitializeRecord;
                    xamGridRecentEntities.Grouped -= xamGridRecentEntities_Grouped;

                    lstTopPanel.Dispose();

                    contextMenuRecentEntities = null;
                    xamGridRecentEntities.DataSource = null;
                    xamGridRecentEntities.FieldLayoutSettings = null;
                    xamGridRecentEntities.FieldLayouts.Clear();
                    xamGridRecentEntities.Tag = null;
                    xamGridRecentEntities.Dispose();
                    _gridDataSource = null;


                    this.Content = null;
                    mainGrid.Children.RemoveRange(0, mainGrid.Children.Count);

                    this.Resources.MergedDictionaries.Clear();
                    this.Resources.Clear();
                    this.Resources = null;

                    _presenter.View = null;
                    _presenter = null;
                }
                catch
                {
                    // donot bother as this is during dispose.
                }
                isDisposed = true;
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void mnuManagePortal_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (xamGridRecentEntities.ActiveRecord == null)
                    return;

                var entity = (DocumentEntity)((DataRecord)xamGridRecentEntities.ActiveRecord).DataItem;

                // The external-client and portal checks are repeated here before the client
                // profile is opened by the entity's Guid through the work item's profile service.
                if (entity != null && entity.EntityType == DocumentService.EntityType.ExternalClient && entity.HasClientPortal)
                {
                    IClientProfileService profileService = _presenter.WorkItem.Services.Get<IClientProfileService>();
                    profileService.OpenClientProfile(entity.EntityGuid);
                }
            }
            catch (Exception exception)
            {
                ExceptionHelper.Handle(exception);
            }

        }

        #endregion
    }
}
