/*
 * Builds the document view's left navigation pane: an outlook-style bar whose groups hold entity
 * trees (firm, offices, business units, staff, clients, non-clients), saved searches, favorites
 * and an entity list setting group. The constructor restores layout from documentCentralSettings,
 * wires every tree, filter box, list and toggle button to its handlers, and subscribes to event
 * broker topics so that work item events reach this control on the UI thread.
 * DocumentCentralClosing writes the layout back into the same settings object, so the
 * constructor's restore and that save must stay in step. The drag-enter handlers record which
 * tree's scroll viewer is active while something is dragged over it.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.EventBroker;
using Infragistics.Windows.Controls;
using MELRILIX.Document.UI.DocumentCentral.Interface;
using Microsoft.Practices.CompositeUI.Utility;
using MELRILIX.Pfx.Document.Services.FileService;
using Infragistics.Windows.Editors;
using Telerik.Windows.Controls;
using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.OutlookBar;
using MELRILIX.Document.UI.DocumentCentral.UserControls;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Input;
using System.ComponentModel;
using MELRILIX.Document.UI.DocumentCentral.UIClasses;
using MELRILIX.Pfx.Document.Services.SearchService;
using MELRILIX.Document.UI.DocumentCentral.Interface.Entities;
using MELRILIX.Document.UI.Common.UIClasses;
using MELRILIX.Document.UI.Common.UIEntities;
using System.Windows.Controls;
using System.Windows.Xps.Packaging;
using Infragistics.Windows.OutlookBar.Events;
using MELRILIX.Document.UI.DocumentCentral.UIClasses;
using System.Windows.Controls.Primitives;
using MELRILIX.CommonUIFramework.Controls;
using Label = System.Windows.Controls.Label;
using EntityType = MELRILIX.Pfx.Document.Services.SearchService.EntityType;
using System.Resources;
using Microsoft.Practices.ObjectBuilder;

namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    /// <summary>
    /// Interaction logic for LeftNavigationBar.xaml
    /// </summary>
    [SmartPart]
    public sealed partial class LeftNavigationBar : UserControl, ILeftNavigationBar, IDisposable
    {
        #region Private Variables

        /// <summary>
        /// One context menu per entity tree, each built in the constructor around its tree and
        /// given a Tag naming the entity kind.
        /// </summary>
        private LeftTreeViewContextMenu leftTreeViewContextMenuFirm = null;
        private LeftTreeViewContextMenu leftTreeViewContextMenuOffice = null;
        private LeftTreeViewContextMenu leftTreeViewContextMenuBusinessUnit = null;
        private LeftTreeViewContextMenu leftTreeViewContextMenuStaff = null;
        private LeftTreeViewContextMenu leftTreeViewContextMenuClient = null;
        private LeftTreeViewContextMenu leftTreeViewContextMenuNonClient = null;
        private bool _activeContextMenu = false;
        /// <summary>
        /// Set by each tree's PreviewDragEnter handler to that tree's scroll viewer, so drag
        /// handling knows which viewer to work with.
        /// </summary>
        private ScrollViewer _activeTreeViewScrollViewer = null;
        private bool _ignoreScrollViewerScrollEvent = false; // for dragdrop
        private ToolTip _toolTip = null;
        private MELRILIX.Pfx.Document.Services.AdminService.EntityList _entities = null;
        private BindingList<MELRILIX.Pfx.Document.Services.AdminService.Entity> _staffEntities = null;
        private MELRILIX.Pfx.Document.Services.AdminService.EntityList _nonCliententities = null;
        private List<FirmFolderEntity> _firmDetails = null;
        private System.Windows.Point _scrollMousePoint;
        private bool _isFavoritesDropped = false;
        private bool _isWindowThemeChanged = false;
        private bool _isDragAndDropEnabledForRecentEntitiesGrid = false;
        private Guid? PreviousGuid = null;
        private Guid? uniqueGuid = null;
        private bool _isCancelSelectionChangedEvent = false;
        private WorkspaceCollection _workspace;
        private FavouriteEntity _anotherFavEntity;
        private EntityType _previousEntityType = EntityType.FIRM;
        private string tabSmartPartInfoTitle = null;
        private string selectedEntityName = null;
        private UserOption userOption = null;
        private bool isEntityNameSelected = false;

        private bool isManagedStorageSelected = false;
        private bool isExtendedStorageSelected = false;
        private bool isExtendedFolderSelected = false;
        private bool isManagedFolderSelected = false;
        private bool hasSavedSearchEditPermission = false;
        private bool isPortalStorageSelected = false;
        private bool isDownArrowPressedFromTextbox = false;
        private bool isStatusChangedCompleted = false;
        /// <summary>
        /// Starts as NAMEASC; the constructor may change the list setting before
        /// SetEntityListSetting applies it.
        /// </summary>
        private EntityListSetting options = EntityListSetting.NAMEASC;
        private List<Guid> guidList = new List<Guid>();
        private RadTreeViewItem _focusedRadTreeViewItem = null;
        private RadTreeViewItem _dragOverRadTreeViewItem = null;
        private List<StaffClientFolderEntity> _clientFolderList = null;
        private List<StaffClientFolderEntity> _staffFolderList = null;
        private List<StaffClientFolderEntity> _nonClientFolderList = null;
        private List<StaffClientFolderEntity> _staffsClientsList = null;
        private List<BusinessUnitFolderEntity> _businessUnitsListComplete = null;
        private List<StaffClientFolderEntity> _businessUnitsList = null;
        private List<OfficeFolderEntity> _officeFolderList = null;
        private SavedSearchList _savedSearchList = null;
        private FavouriteEntityList _favouriteEntityList = null;
        private FavouriteEntity _deletedfavouriteEntity = null;
        private bool _ignoreLostFocusClient = false;
        private bool _ignoreLostFocusStaff = false;
        private bool _ignoreLostFocusBU = false;
        private bool _ignoreLostFocusNonClient = false;
        private bool isDisposed = false;
        #endregion

        #region Constructor

        /// <summary>
        /// ObjectBuilder picks this constructor for injection and supplies the WorkItem as a
        /// service dependency; the WorkItem is used only for the event broker subscriptions here.
        /// </summary>
        [InjectionConstructor]
        public LeftNavigationBar([ServiceDependency] WorkItem workItem)
        {
            // Must run first, because every named control used below is created by the XAML load
            // and would be null before it.
            InitializeComponent();
            // If no settings are stored, a default instance is used, so every later settings read
            // has an object to work on.
            documentCentralSettings = DocumentCentralSettingsHelper.Get() ?? new DocumentCentralSettings();
            xamOutlookBarLeftNavigation.Width = documentCentralSettings.LeftNavWidthInPixel;

            _firmDetails = new List<FirmFolderEntity>();
            // NaN is WPF's Auto, so the pane takes its height from its container instead of a
            // fixed value.
            this.Height = double.NaN;
            // The flag is raised while saved customizations and group visibilities are applied,
            // and lowered once they are all set, which marks this stretch as a restore rather than
            // a user change.
            isLoadVisibilityChanged = true;
            // A non-empty customization string restores the saved bar layout; with none, the
            // Clients group becomes the selected group.
            if (documentCentralSettings.CustomizedValue != "")
            {
                LoadCustomizations(documentCentralSettings.CustomizedValue);
            }
            else
            {
                outlookBarGroupClients.IsSelected = true;
            }
            // Minimized state is applied after the width, so a pane saved as minimized reopens
            // minimized whatever width was stored.
            xamOutlookBarLeftNavigation.IsMinimized = documentCentralSettings.OutlookBarIsMinimized;
            // Each stored visibility is cast to Visibility, so the stored value has to map onto
            // one of Visible, Hidden or Collapsed.
            outlookBarGroupFirm.Visibility = (Visibility)documentCentralSettings.OutlookBarFirmVisibility;
            outlookBarGroupOffice.Visibility = (Visibility)documentCentralSettings.OutlookBarOfficesVisibility;
            outlookBarGroupBusinesslUnits.Visibility = (Visibility)documentCentralSettings.OutlookBarBuVisibility;
            outlookBarGroupStaff.Visibility = (Visibility)documentCentralSettings.OutlookBarStaffVisibility;
            outlookBarGroupClients.Visibility = (Visibility)documentCentralSettings.OutlookBarClientVisibility;
            outlookBarGroupNonClients.Visibility = (Visibility)documentCentralSettings.OutlookBarNonclientVisibility;
            outlookBarGroupSavedSearches.Visibility = (Visibility)documentCentralSettings.OutlookBarSavedSearchVisibility;
            outlookBarGroupFavorites.Visibility = (Visibility)documentCentralSettings.OutlookBarFavoritesVisibility;
            outlookBarGroupEntityListSetting.Visibility = (Visibility)documentCentralSettings.OutlookBarEntityListSettingVisibility;
            isLoadVisibilityChanged = false;

            // Further setup is deferred to the Loaded handler, which runs once the control is in
            // the visual tree.
            this.Loaded += LeftNavigationBar_Loaded;
            //Wire the context menu to the appropriate tree views.
            leftTreeViewContextMenuFirm = new LeftTreeViewContextMenu(this, radTreeViewFirm);
            leftTreeViewContextMenuFirm.Tag = "FIRM";
            leftTreeViewContextMenuOffice = new LeftTreeViewContextMenu(this, radTreeViewOffices);
            leftTreeViewContextMenuOffice.Tag = "OFFICE";
            // Firm and Offices share one ContextMenuOpening handler; Business Units, Staff and
            // Non-Clients share another; Clients and Saved Search each have their own.
            radTreeViewFirm.ContextMenuOpening += radTreeViewFirm_ContextMenuOpening;
            radTreeViewOffices.ContextMenuOpening += radTreeViewFirm_ContextMenuOpening;
            radTreeViewBusinessUnits.ContextMenuOpening += radTreeView_ContextMenuOpening;
            radTreeViewStaff.ContextMenuOpening += radTreeView_ContextMenuOpening;
            radTreeViewClients.ContextMenuOpening += radTreeViewClients_ContextMenuOpening;
            radTreeViewNonClients.ContextMenuOpening += radTreeView_ContextMenuOpening;
            radTreeViewSavedSearch.ContextMenuOpening += radTreeViewSavedSearch_ContextMenuOpening;
            radTreeViewSavedSearch.ItemPrepared += radTreeViewSavedSearch_ItemPrepared;
            leftTreeViewContextMenuBusinessUnit = new LeftTreeViewContextMenu(this, radTreeViewBusinessUnits);
            leftTreeViewContextMenuBusinessUnit.Tag = "BUSINESSUNIT";

            leftTreeViewContextMenuStaff = new LeftTreeViewContextMenu(this, radTreeViewStaff);
            leftTreeViewContextMenuStaff.Tag = "STAFF";
            // Only the Clients tree itself gets a Tag here, besides the Tag on its context menu.
            radTreeViewClients.Tag = "CLIENT";
            leftTreeViewContextMenuClient = new LeftTreeViewContextMenu(this, radTreeViewClients);
            leftTreeViewContextMenuClient.Tag = "CLIENT";
            leftTreeViewContextMenuNonClient = new LeftTreeViewContextMenu(this, radTreeViewNonClients);
            leftTreeViewContextMenuNonClient.Tag = "NONCLIENT";
            // Each entity tree gets Expanded, SelectionChanged and PreviewSelectionChanged
            // handlers of its own.
            radTreeViewOffices.Expanded += radTreeViewOffices_Expanded;
            radTreeViewOffices.SelectionChanged += radTreeViewOffices_SelectionChanged;
            radTreeViewOffices.PreviewSelectionChanged += radTreeViewOffices_PreviewSelectionChanged;
            radTreeViewBusinessUnits.Expanded += radTreeViewBusinessUnits_Expanded;
            radTreeViewBusinessUnits.SelectionChanged += radTreeViewBusinessUnits_SelectionChanged;
            radTreeViewBusinessUnits.PreviewSelectionChanged += radTreeViewBusinessUnits_PreviewSelectionChanged;
            radTreeViewFirm.SelectionChanged += radTreeViewFirm_SelectionChanged;
            radTreeViewFirm.PreviewSelectionChanged += radTreeViewFirm_PreviewSelectionChanged;
            radTreeViewFirm.Expanded += radTreeViewFirm_Expanded;
            // All six entity trees accept drops and share On_File_Folder_Drop, the one DragOver
            // handler and the one ItemPrepared handler; only PreviewDragEnter differs per tree, to
            // record the right scroll viewer.
            radTreeViewFirm.AllowDrop = true;
            radTreeViewFirm.Drop += On_File_Folder_Drop;
            radTreeViewFirm.PreviewDragEnter += radTreeViewFirm_PreviewDragEnter; ;
            radTreeViewFirm.DragOver += radTreeViewClients_DragOver;
            radTreeViewFirm.ItemPrepared += radTreeView_ItemPrepared;
            radTreeViewClients.AllowDrop = true;
            radTreeViewClients.Drop += On_File_Folder_Drop;
            radTreeViewClients.PreviewDragEnter += radTreeViewClients_PreviewDragEnter; ;
            radTreeViewClients.DragOver += radTreeViewClients_DragOver;
            radTreeViewClients.ItemPrepared += radTreeView_ItemPrepared;
            radTreeViewOffices.AllowDrop = true;
            radTreeViewOffices.Drop += On_File_Folder_Drop;
            radTreeViewOffices.PreviewDragEnter += radTreeViewOffices_PreviewDragEnter; ;
            radTreeViewOffices.DragOver += radTreeViewClients_DragOver;
            radTreeViewOffices.ItemPrepared += radTreeView_ItemPrepared;
            radTreeViewBusinessUnits.AllowDrop = true;
            radTreeViewBusinessUnits.Drop += On_File_Folder_Drop;
            radTreeViewBusinessUnits.PreviewDragEnter += radTreeViewBusinessUnits_PreviewDragEnter; ;
            radTreeViewBusinessUnits.DragOver += radTreeViewClients_DragOver;
            radTreeViewBusinessUnits.ItemPrepared += radTreeView_ItemPrepared;
            radTreeViewStaff.AllowDrop = true;
            radTreeViewStaff.Drop += On_File_Folder_Drop;
            radTreeViewStaff.PreviewDragEnter += radTreeViewStaff_PreviewDragEnter; ;
            radTreeViewStaff.DragOver += radTreeViewClients_DragOver;
            radTreeViewStaff.ItemPrepared += radTreeView_ItemPrepared;
            radTreeViewNonClients.AllowDrop = true;
            radTreeViewNonClients.Drop += On_File_Folder_Drop;
            radTreeViewNonClients.PreviewDragEnter += radTreeViewNonClients_PreviewDragEnter;
            radTreeViewNonClients.DragOver += radTreeViewClients_DragOver;
            radTreeViewNonClients.ItemPrepared += radTreeView_ItemPrepared;
            radTreeViewClients.SelectionChanged += radTreeViewClients_SelectionChanged;
            radTreeViewClients.PreviewSelectionChanged += radTreeViewClients_PreviewSelectionChanged;
            radTreeViewClients.Expanded += radTreeViewClients_Expanded;
            radTreeViewStaff.SelectionChanged += radTreeViewStaff_SelectionChanged;
            radTreeViewStaff.PreviewSelectionChanged += radTreeViewStaff_PreviewSelectionChanged;
            radTreeViewStaff.Expanded += radTreeViewStaff_Expanded;
            radTreeViewNonClients.SelectionChanged += radTreeViewNonClients_SelectionChanged;
            radTreeViewNonClients.PreviewSelectionChanged += radTreeViewNonClients_PreviewSelectionChanged;
            radTreeViewNonClients.Expanded += radTreeViewNonClients_Expanded;
            radTreeViewSavedSearch.SelectionChanged += radTreeViewSavedSearch_SelectionChanged;
            // Group selection changes of the bar are handled in one place for every group.
            xamOutlookBarLeftNavigation.SelectedGroupChanged += xamOutlookBarLeftNavigation_SelectedGroupChanged;   
            // Code added for Mouse left click functionality
            foreach (OutlookBarGroup item in xamOutlookBarLeftNavigation.Groups)
            {
                // Subscribes the groups present at construction time; a group added to the bar
                // later would not get this handler.
                item.PreviewMouseLeftButtonDown += item_PreviewMouseLeftButtonDown;
            }

            //LEFT NAV FEATURE- Key Up, Key Down, MouseClick functionality for Favourite Entity List
            lbxFavoriteEntities.KeyUp += lbxFavoriteEntities_KeyUp;
            // KeyDown is routed to the KeyUp handler, so that handler runs on both key press and
            // key release.
            lbxFavoriteEntities.KeyDown += lbxFavoriteEntities_KeyUp;
            lbxFavoriteEntities.MouseLeftButtonUp += lbxFavoriteEntities_MouseLeftButtonUp;
            lbxFavoriteEntities.ContextMenuOpening += lbxFavoriteEntities_ContextMenuOpening;
            
            // Added for existing search functionality for the Clients
            txtClientFilter.PreviewKeyDown += txtClientFilter_PreviewKeyDown;
            // Clients, Staff, Non-Clients and Offices/Business Units each pair a filter text box
            // with a result list, with key, text, click and focus handlers on both so that
            // keyboard navigation and focus can move between box and list.
            listClient.PreviewKeyDown += listClient_PreviewKeyDown;

            txtClientFilter.TextChanged += txtClientFilter_TextChanged;
            listClient.PreviewMouseLeftButtonUp += listClient_PreviewMouseLeftButtonUp;
            txtClientFilter.LostFocus += txtClientFilter_LostFocus;
            txtClientFilter.GotFocus += txtClientFilter_GotFocus;
            listClient.LostFocus += listClient_LostFocus;
            listClient.PreviewMouseLeftButtonDown += listClient_PreviewMouseLeftButtonDown;


            // Added for existing search functionality for the Staff
            txtStaffFilter.PreviewKeyDown += txtStaffFilter_PreviewKeyDown;
            listStaff.PreviewKeyDown += listStaff_PreviewKeyDown;

            txtStaffFilter.TextChanged += txtStaffFilter_TextChanged;
            listStaff.PreviewMouseLeftButtonUp += listStaff_PreviewMouseLeftButtonUp;
            txtStaffFilter.LostFocus += txtStaffFilter_LostFocus;
            txtStaffFilter.GotFocus += txtStaffFilter_GotFocus;
            listStaff.LostFocus += listStaff_LostFocus;
            listStaff.PreviewMouseLeftButtonDown += listStaff_PreviewMouseLeftButtonDown;

            // Added for existing search functionality for the Offices and BusinessUnit
            txtOfficeBusinessUnitFilter.LostFocus += txtOfficeBusinessUnitFilter_LostFocus;
            txtOfficeBusinessUnitFilter.GotFocus += txtOfficeBusinessUnitFilter_GotFocus;
            listBusinessUnit.LostFocus += listBusinessUnit_LostFocus;
            txtOfficeBusinessUnitFilter.PreviewKeyDown += txtOfficeBusinessUnitFilter_PreviewKeyDown;
            listBusinessUnit.PreviewKeyDown += listBusinessUnit_PreviewKeyDown;
            
            txtOfficeBusinessUnitFilter.TextChanged += txtOfficeBusinessUnitFilter_TextChanged;
            listBusinessUnit.PreviewMouseLeftButtonUp += listBusinessUnit_PreviewMouseLeftButtonUp;
            listBusinessUnit.PreviewMouseLeftButtonDown += listBusinessUnit_PreviewMouseLeftButtonDown;

            // Added for existing search functionality for the NonClients
            txtNonClientFilter.PreviewKeyDown += txtNonClientFilter_PreviewKeyDown;
            listNonclient.PreviewKeyDown += listNonclient_PreviewKeyDown;

            txtNonClientFilter.TextChanged += txtNonClientFilter_TextChanged;
            listNonclient.PreviewMouseLeftButtonUp += listNonclient_PreviewMouseLeftButtonUp;
            txtNonClientFilter.LostFocus += txtNonClientFilter_LostFocus;
            txtNonClientFilter.GotFocus += txtNonClientFilter_GotFocus;
            listNonclient.LostFocus += listNonclient_LostFocus;
            listNonclient.PreviewMouseLeftButtonDown += listNonclient_PreviewMouseLeftButtonDown;

            // Checked means descending order, matching the sort order restore below.
            togglebtnClients.Checked += togglebtnClients_Checked;
            togglebtnClients.Unchecked += togglebtnClients_Unchecked;
            togglebtnStaff.Checked += togglebtnStaff_Checked;
            togglebtnStaff.Unchecked += togglebtnStaff_Unchecked;
            togglebtnNonClients.Checked += togglebtnNonClients_Checked;
            togglebtnNonClients.Unchecked += togglebtnNonClients_Unchecked;
            togglebtnBusinessUnit.Checked += togglebtnBusinessUnit_Checked;
            togglebtnBusinessUnit.Unchecked += togglebtnBusinessUnit_Unchecked;

            // These registrations apply process-wide, so the guard stops them from repeating; WPF
            // throws if metadata for the same property and type is overridden a second time.
            if (!IsPropertyInitialized)
            {
                // Overriding the metadata makes onOutlookBarVisibilityChanged run for a visibility
                // change on any OutlookBarGroup, not only the groups of this pane.
                OutlookBarGroup.VisibilityProperty.OverrideMetadata(typeof(OutlookBarGroup),new FrameworkPropertyMetadata(onOutlookBarVisibilityChanged));                
                // A class handler applies to every RadTreeViewItem, not just the items in this
                // pane's trees, and cannot be removed, so it is registered once and is static.
                // Passing false means items whose right-click was already handled do not reach it.
                EventManager.RegisterClassHandler(typeof(RadTreeViewItem), UIElement.MouseRightButtonDownEvent, new MouseButtonEventHandler(OnTreeViewItemMouseDown), false);
                IsPropertyInitialized = true;
            }
            // Expansion of the minimized navigation pane is handled separately from group
            // selection.
            xamOutlookBarLeftNavigation.NavigationPaneExpanding += xamOutlookBarLeftNavigation_NavigationPaneExpanding;
            //while dragging off the grid drop item
            lbxFavoriteEntities.Drop += lbxFavoriteEntities_Drop;

            //for commandbar support
            workItem.EventTopics["DocumentAdded"].AddSubscription(this, "DocumentAdded", new[] { typeof(object), typeof(DataEventArgs<Metadata>) }, workItem, ThreadOption.UserInterface);
            // Both context menu completion topics are routed to the same method; the method is
            // found by its name and parameter types, so renaming it breaks the subscription
            // without a compile error.
            workItem.EventTopics["ContextMenuOperationCompleted"].AddSubscription(this, "DocumentCentralContextMenuOperationCompleted", new[] { typeof(object), typeof(DataEventArgs<StateInfo>) }, workItem, ThreadOption.UserInterface);
            workItem.EventTopics["DocumentCentralContextMenuOperationCompleted"].AddSubscription(this, "DocumentCentralContextMenuOperationCompleted", new[] { typeof(object), typeof(DataEventArgs<StateInfo>) }, workItem, ThreadOption.UserInterface);
            // No parameter types are given, so the named method needs the (object, EventArgs)
            // signature that DocumentCentralClosing has.
            workItem.EventTopics["DocumentCentralClosing"].AddSubscription(this, "DocumentCentralClosing", workItem, ThreadOption.UserInterface);
            // The topic and method names differ here: removing one recent entity calls
            // RecentEntityUpdate and removing several calls RecentEntityListUpdate.
            workItem.EventTopics["RecentEntityRemoved"].AddSubscription(this, "RecentEntityUpdate", new[] { typeof(object), typeof(DataEventArgs<DocumentEntity>) }, workItem, ThreadOption.UserInterface);
            workItem.EventTopics["RecentEntitiesRemoved"].AddSubscription(this, "RecentEntityListUpdate", new[] { typeof(object), typeof(DataEventArgs<List<DocumentEntity>>) }, workItem, ThreadOption.UserInterface);
            // ThreadOption.UserInterface on every subscription marshals the call to the UI thread,
            // so the handlers can touch controls directly.
            workItem.EventTopics["topic://SaveListOptionState"].AddSubscription(this, "SaveListOptionState", workItem, ThreadOption.UserInterface);
                        
            // Set to true unconditionally.
            hasSavedSearchEditPermission = true;
            // userOption is kept in a field because SaveListOptionState reads its list option
            // later, when its topic is published.
            userOption = CacheManager.GetUserOption();
            if (userOption.IsClientListOptionOpen)
                expanderClientListOptions.IsExpanded = true;
            // Setting IsChecked after the handlers are wired means a stored Descending order fires
            // the Checked handler during construction; an Ascending order leaves IsChecked false,
            // no event fires, and the handlers stay untouched.
            togglebtnBusinessUnit.IsChecked = documentCentralSettings.BuSortOrder == LeftNavSortOrder.Descending;
            togglebtnClients.IsChecked = documentCentralSettings.ClientSortOrder == LeftNavSortOrder.Descending;
            togglebtnNonClients.IsChecked = documentCentralSettings.NonclientSortOrder == LeftNavSortOrder.Descending;
            togglebtnStaff.IsChecked = documentCentralSettings.StaffSortOrder == LeftNavSortOrder.Descending;

            // A stored NAMEORI is replaced by NAMEASC before SetEntityListSetting runs.
            if (documentCentralSettings.EntityListSetting == EntityListSetting.NAMEORI)
            {
                Options = EntityListSetting.NAMEASC;
            }
            // Name-with-ID sorting is checked on every construction, whatever was stored.
            SortNameWithID.IsChecked = true;
            
            SetEntityListSetting();
        }

        #endregion

        /// <summary>
        /// Any exception from the presenter, including a null presenter or userOption, is
        /// swallowed, so a failed save never reaches the publisher of the topic.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void SaveListOptionState(object sender, EventArgs e)
        {
            try
            {
                this._presenter.UpdateListOptionState(userOption.LeftNavListOption);
            }
            catch { }
        }

        /// <summary>
        /// Runs through the DocumentCentralClosing topic and writes the current layout into the
        /// shared settings object before saving it.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void DocumentCentralClosing(object sender, EventArgs e)
        {
            // The customization string written here is the one the constructor passes back to
            // LoadCustomizations.
            documentCentralSettings.CustomizedValue = SaveXamOutLookBarCustomizations();
            // A minimized bar stores a fixed width instead of its current width, so the
            // constructor restores that fixed width and then re-applies the minimized state.
            documentCentralSettings.LeftNavWidthInPixel = xamOutlookBarLeftNavigation.IsMinimized ? 42d : xamOutlookBarLeftNavigation.Width;
            documentCentralSettings.OutlookBarIsMinimized = xamOutlookBarLeftNavigation.IsMinimized;
            // Needs the DocumentContentWorkspace to be a TabWorkspace whose selected item is a
            // HeaderedContentControl; otherwise the cast or the Header read throws before Save
            // runs and none of the settings are stored.
            documentCentralSettings.SelectedTab = Convert.ToString(((System.Windows.Controls.HeaderedContentControl)((Microsoft.Practices.CompositeUI.Windows.Workspaces.TabWorkspace)_presenter.WorkItem.Workspaces["DocumentContentWorkspace"]).SelectedItem).Header, System.Globalization.CultureInfo.CurrentCulture);
            DocumentCentralSettingsHelper.Save(documentCentralSettings);
        }
        #region Events

        /// <summary>
        /// Clicking the header of the group that is already selected refreshes that group's search
        /// mask text; a click on any other group does nothing here, and any exception, such as a
        /// null SelectedGroup, is swallowed.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void item_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                OutlookBarGroup clickedItem = sender as OutlookBarGroup;
                if (clickedItem != null && clickedItem.IsMouseOverGroup == true)
                {
                    if (xamOutlookBarLeftNavigation.SelectedGroup.Key == clickedItem.Key)
                        this.UpdateGroupSearchMaskText(clickedItem.Key);
                }
            }
            catch
            {
            }
        }        

        /// <summary>
        /// To set the focus on mouse right button click
        /// </summary>
        public static void OnTreeViewItemMouseDown(object sender, MouseButtonEventArgs e)
        {
            // A class handler registered for RadTreeViewItem only receives RadTreeViewItem
            // senders, so this cast yields the clicked item.
            RadTreeViewItem o = sender as RadTreeViewItem;
            if (e.RightButton == MouseButtonState.Pressed)
            {
                o.IsSelected = true;
                o.Focus();
                _rightClickedItemStatic = o;
                // The event bubbles from the clicked item to its parent items; marking it handled
                // stops each parent from also selecting itself and overwriting the stored item.
                e.Handled = true;
            }
        }
        #endregion

        /// <summary>
        /// The Non-Clients, Offices and Staff trees each point _activeTreeViewScrollViewer at their
        /// own scroll viewer when a drag enters them.
        /// </summary>
        private void radTreeViewNonClients_PreviewDragEnter(object sender, System.Windows.DragEventArgs e)
        {
            _activeTreeViewScrollViewer = scrollNonclientEntity;
        }

        private void radTreeViewOffices_PreviewDragEnter(object sender, System.Windows.DragEventArgs e)
        {
            // Points drag scrolling at the Offices scroll viewer.
            _activeTreeViewScrollViewer = scrollOfficeEntity;
        }

        private void radTreeViewStaff_PreviewDragEnter(object sender, System.Windows.DragEventArgs e)
        {
            // Points drag scrolling at the Staff scroll viewer.
            _activeTreeViewScrollViewer = scrollStaffEntity;
        }
    }
}
