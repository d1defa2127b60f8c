/*
 * Shows the recycle bin in a WPF window: two Infragistics grids list files deleted by users (tab
 * 0) and expired files (tab 1), and admin users outside the OP model may also get a file deletion
 * log tab (2) and a cloud purge tab (3), each hosted as a child control. The constructor wires the
 * grid and button handlers. Loaded reads permissions, the firm configuration and the saved column
 * layout, and builds the columns through AssignGridLayout; data is fetched when the work item's
 * WindowShown topic fires. The rows that restore, delete, print and export act on are marked by
 * each RecycleBinFile's IsSelected flag, which mouse clicks and Shift selection keep in step.
 * Column layouts travel as LayoutInfo lists: GetGridLayoutInfo reads one from a grid,
 * AssignGridLayout rebuilds a grid from one, and UpdateSearchGridLayout saves the current tab's
 * layout through the presenter on close and on unload. Closing only hides the window; Unloaded
 * saves the layout and then disposes it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml;
using Melrilix.Document.Ui.Resources;
using Melrilix.ProSystemFx.Security.Authorization.Permissions;
using MELRILIX.CommonUIFramework.Controls;
using MELRILIX.CommonUIFramework.Infrastructure.Library.PfxCursors;
using MELRILIX.Document.UI.Common;
using MELRILIX.Document.UI.Common.ProgressBar;
using MELRILIX.Document.UI.Common.UIClasses;
using MELRILIX.Document.UI.Common.UIEntities;
using MELRILIX.Document.UI.Common.UserControls;
using MELRILIX.Document.UI.DocumentCentral.Interface.Entities;
using MELRILIX.Document.UI.DocumentCentral.Interface.Services;
using MELRILIX.Document.UI.DocumentCentral.UIClasses;
using MELRILIX.Pfx.Document.BusinessEntities;
using MELRILIX.Pfx.Document.Services.AdminService;
using MELRILIX.Pfx.Document.Services.FileService;
using MELRILIX.Pfx.Document.Services.SearchService;
using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.DataPresenter.Events;
using Infragistics.Windows.Editors;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Utility;
using PfxPermission = Melrilix.ProSystemFx.Security.PfxPermission;
using RecycleBinFile = MELRILIX.Pfx.Document.Services.FileService.RecycleBin;
using SortStatus = Infragistics.Windows.Controls.SortStatus;
using Utilities = Infragistics.Windows.Utilities;

namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    /// <summary>
    /// Interaction logic for RecycleBin.xaml
    /// </summary>
    public sealed partial class RecycleBin : Window, IRecycleBin, IXamGridExtension, IDisposable
    {
        /// <summary>
        /// Supplies the services (IDocumentCentralServices) and event topics this window uses: the
        /// WindowShown subscription made in the constructor and removed in Dispose, and the
        /// DocumentsRestored and WindowShown events fired from here.
        /// </summary>
        internal WorkItem _workItem;
        /// <summary>
        /// These flags are set through ApplyPermissions, which Loaded calls, and stay false until
        /// then. hasEditPermission receives the recycle bin restore permission; it gates
        /// record-menu item 0 and the Restore All button when tabs change. hasDeletePermission
        /// gates record-menu item 2.
        /// </summary>
        private bool hasEditPermission;
        private bool hasDeletePermission;
        private bool hasConfigurePermission;
        /// <summary>
        /// Child control for the file deletion log tab, created by LoadFileDeletionLogTab for admin
        /// users outside the OP model; null otherwise, and set back to null by Dispose after it is
        /// disposed.
        /// </summary>
        private FileDeletionLog fileDeletionLog;
        /// <summary>
        /// Child control for the cloud purge tab, created by LoadCloudPurgeTab when that tab is
        /// made visible; null otherwise and after Dispose.
        /// </summary>
        private CloudPurgeRestore cloudPurge;

        /// <summary>
        /// Created in Loaded, so the methods that use it (loading, restore, delete, layout save)
        /// must not run before then. LoadSpaceUsed, which the constructor calls, uses its own
        /// RecycleBinAutoPurgePresenter instead.
        /// </summary>
        private RecycleBinPresenter _presenter = null;
        /// <summary>
        /// Column whose header label was right-clicked, found in OnHeaderContextMenuOpening and
        /// read by the sort and group menu handlers that follow; it becomes null when the clicked
        /// label matches no column.
        /// </summary>
        private Field selectedHeaderField = null;
        /// <summary>
        /// Header menu built anew on each header right-click; the latest one is kept so Dispose can
        /// dispose it.
        /// </summary>
        private HeaderContextMenu headerMenu = null;

        /// <summary>
        /// Saved layout details for this user; only the first SearchGridLayoutInfo entry is read or
        /// changed. Loaded replaces it from the presenter, Unloaded and Closing may swap in a child
        /// tab's details, UpdateSearchGridLayout refills it from the cache, and AddRemoveGridFields
        /// edits its entries as columns come and go.
        /// </summary>
        private UserSearchDetails userSearchDetails = new UserSearchDetails();
        private SearchGridLayout _gridLayoutInfo = null;
        /// <summary>
        /// These hold the XML returned by SaveCustomizations each time a column of the matching
        /// grid is about to move; Dispose sets them to null.
        /// </summary>
        private string grdUserListLayout = string.Empty;
        private string grdExpiredListLayout = string.Empty;
        /// <summary>
        /// Whether grouped records are shown expanded. Loaded takes it from the first saved layout
        /// entry, and ExpandAll and CollapseAll change it. The load methods re-expand the grid
        /// after rebinding when it is true, and GetGridLayoutInfo writes it into every LayoutInfo
        /// so it is saved with the layout.
        /// </summary>
        private bool _isExpanded = false;
        /// <summary>
        /// Replaced in the constructor by the window resource of the same key, so this code and the
        /// header checkbox share one object. IsSelectAll is set back to false whenever a grid is
        /// reloaded or reset, or the header checkbox is cleared.
        /// </summary>
        private HeaderCheckBoxInfo _headerCheckBoxInfo = new HeaderCheckBoxInfo();
        /// <summary>
        /// Header text for the AssociatedPartner column. The initial value holds until the first
        /// GetRecycleBin call overwrites it through its out parameter; SetColumnHeader and
        /// GetCustomColumnList read the latest value.
        /// </summary>
        private string _clientStaffAssignmentName = "AssociatedPartner";
        /// <summary>
        /// Read-only view of the field further down, filled in Loaded from NasHelper and false
        /// before that. AssignGridLayout uses it to add a StorageArea column to the file deletion
        /// log grid, and the column chooser receives it.
        /// </summary>
        public bool isCloudAndLocalManagedBothConfigured
        {
            get
            {
                return _isCloudAndLocalManagedBothConfigured;
            }
        }
        /// <summary>
        /// Firm settings fetched in Loaded; LoadCloudPurgeTab treats null the same as cloud purge
        /// being enabled.
        /// </summary>
        private FirmConfiguration _firmConfiguration = null;
        
        /// <summary>
        /// The print bindings are kept in fields so the print handlers can detach and reattach them
        /// around a print of the whole grid.
        /// </summary>
        CommandBinding _printUserDeletedCommandBinding = null;
        CommandBinding _printExpiredCommandBinding = null;
        private bool _isCloudAndLocalManagedBothConfigured = false;
        /// <summary>
        /// Makes Dispose run its teardown once; it is set even when that teardown throws.
        /// </summary>
        private bool isDisposed = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="RecycleBin"/> class.
        /// </summary>
        /// <param name="workItem">The work item.</param>
        public RecycleBin(WorkItem workItem)
        {
            // Must come first: the named grids, buttons and tabs used below are created by
            // InitializeComponent.
            InitializeComponent();
            _workItem = workItem;
           
            // A click selects a cell rather than a whole record. The row's IsSelected flag is
            // toggled separately by the PreviewMouseLeftButtonDown handler, and Shift selection is
            // mirrored into the flags by SelectedItemsChanged.
            grdUserDeleted.FieldSettings.CellClickAction = CellClickAction.SelectCell;
            grdUserDeleted.SelectedItemsChanged += grdUserDeleted_SelectedItemsChanged;
            grdUserDeleted.PreviewMouseLeftButtonDown += grdUserDeleted_PreviewMouseLeftButtonDown;
            
            grdExpired.FieldSettings.CellClickAction = CellClickAction.SelectCell;
            grdExpired.SelectedItemsChanged += this.grdExpired_SelectedItemsChanged;
            grdExpired.PreviewMouseLeftButtonDown += grdExpired_PreviewMouseLeftButtonDown;
            
            // Data is not loaded here or in Loaded. The grids are filled when the WindowShown
            // topic fires; the subscription below delivers it to the public WindowShown method on
            // the UI thread.
            this.Loaded += RecycleBin_Loaded;
            _workItem.EventTopics["WindowShown"].AddSubscription(this, "WindowShown", _workItem, ThreadOption.UserInterface);
            this.Unloaded += RecycleBin_Unloaded;
            Closing += new System.ComponentModel.CancelEventHandler(RecycleBin_Closing);

            // Fills the space-used bar before the window appears; this is the one load step that
            // does not need _presenter.
            LoadSpaceUsed();

            btnRecyclebinConfig.Click += new System.Windows.RoutedEventHandler(btnRecyclebinConfig_Click);
            btnEmptyAll.Click += new System.Windows.RoutedEventHandler(btnEmptyAll_Click);
            btnRestoreAll.Click += new System.Windows.RoutedEventHandler(btnRestoreAll_Click);
            grdUserDeleted.InitializeRecord += new System.EventHandler<Infragistics.Windows.DataPresenter.Events.InitializeRecordEventArgs>(grdUserDeleted_InitializeRecord);
            grdExpired.InitializeRecord += new System.EventHandler<Infragistics.Windows.DataPresenter.Events.InitializeRecordEventArgs>(grdExpired_InitializeRecord);
            grdUserDeleted.RecordsDeleting += new System.EventHandler<Infragistics.Windows.DataPresenter.Events.RecordsDeletingEventArgs>(grdUserDeleted_RecordsDeleting);
            grdExpired.RecordsDeleting += new System.EventHandler<Infragistics.Windows.DataPresenter.Events.RecordsDeletingEventArgs>(grdExpired_RecordsDeleting);
            // The header context menu handler is stored on each grid's default field layout Tag
            // rather than attached as an event here; Dispose clears both Tags.
            grdExpired.DefaultFieldLayout.Tag = new ContextMenuEventHandler(OnHeaderContextMenuOpening);
            grdUserDeleted.DefaultFieldLayout.Tag = new ContextMenuEventHandler(OnHeaderContextMenuOpening);

            grdExpired.MouseRightButtonUp += new System.Windows.Input.MouseButtonEventHandler(grdExpired_MouseRightButtonUp);
            grdUserDeleted.FieldPositionChanging += new System.EventHandler<Infragistics.Windows.DataPresenter.Events.FieldPositionChangingEventArgs>(grdUserDeleted_FieldPositionChanging);
            grdExpired.FieldPositionChanging += new System.EventHandler<Infragistics.Windows.DataPresenter.Events.FieldPositionChangingEventArgs>(grdExpired_FieldPositionChanging);
            grdUserDeleted.MouseRightButtonUp += new System.Windows.Input.MouseButtonEventHandler(grdUserDeleted_MouseRightButtonUp);
            grdExpired.CellChanged +=new System.EventHandler<CellChangedEventArgs>(grdExpired_CellChanged);
            grdUserDeleted.CellChanged += new System.EventHandler<CellChangedEventArgs>(grdUserDeleted_CellChanged);
            grdUserDeleted.ContextMenuOpening += new ContextMenuEventHandler(grdUserDeleted_ContextMenuOpening);
            grdExpired.ContextMenuOpening += new ContextMenuEventHandler(grdExpired_ContextMenuOpening);
            grdUserDeleted.Grouped += new EventHandler<GroupedEventArgs>(grdUserDeleted_Grouped);
            grdExpired.Grouped += new EventHandler<GroupedEventArgs>(grdExpired_Grouped);

            // Print on either grid is routed to a handler that prints the flagged rows. The
            // binding objects are kept so those handlers can remove them for a moment.
            _printUserDeletedCommandBinding = new CommandBinding(DataGridCommands.Print, UserDeletedPrint_Click);
            this.grdUserDeleted.CommandBindings.Add(_printUserDeletedCommandBinding);

            _printExpiredCommandBinding = new CommandBinding(DataGridCommands.Print, ExpiredPrint_Click);
            this.grdExpired.CommandBindings.Add(_printExpiredCommandBinding);

            btnHelp.Click += new System.Windows.RoutedEventHandler(btnHelp_Click);
            // F1 opens help and Ctrl+E exports on the first two tabs; Drop handles document
            // metadata dragged onto the window.
            KeyDown += new System.Windows.Input.KeyEventHandler(RecycleBin_KeyDown);
            Drop += new System.Windows.DragEventHandler(RecycleBin_Drop);

            // The as-cast leaves the field null if the resource is missing or of another type.
            _headerCheckBoxInfo = Resources["headerCheckBoxInfo"] as HeaderCheckBoxInfo;
        }

        /// <summary>
        /// Handles document metadata dropped on the window. The dropped files are deleted through
        /// IDocumentCentralServices with the RemoveFromView operation, the source grid is
        /// refreshed, and this window's user-deleted list and space bar are reloaded. Drops of
        /// anything else are ignored, and any failure is reported under the recycle bin title.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void RecycleBin_Drop(object sender, System.Windows.DragEventArgs e)
        {
            try
            {
                StateInfo state = new StateInfo();
                if (MetadataDragDropManager.IsMetadataDropped(e))
                {
                    MetadataList selectedFiles = MetadataDragDropManager.GetDroppedMetadataList(e);
                    state.CurrentUser = MELRILIX.Document.UI.Common.UIClasses.DocumentHelper.GetUser();
                    state.Documents = selectedFiles;
                    state.MenuOperation = ContextMenuOperations.RemoveFromView;
                    state.WorkItem = _workItem;
                    var documentCentralServices = _workItem.Services.Get<IDocumentCentralServices>();
                    documentCentralServices.DeleteFiles(state);
                    documentCentralServices.RefreshGrid(state);
                    // LoadUserRecycleBin does nothing unless the user-deleted tab is selected, so
                    // a drop while another tab is open refreshes only the space bar here.
                    LoadUserRecycleBin();
                    LoadSpaceUsed();
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex, Melrilix.Document.Ui.Resources.Central.Recyclebin_Title);
            }
        }
        
        /// <summary>
        /// F1 shows help. With either Ctrl key held on tab 0 or 1, E exports the current tab's
        /// flagged rows, and the key is marked handled whatever it is. Other Ctrl shortcuts
        /// therefore do not reach the grids on those tabs; for example Ctrl+C on tab 0 is swallowed
        /// and does nothing. Tabs 2 and 3 get no Ctrl handling here.
        /// </summary>
        private void RecycleBin_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.F1)
            {
                // Same help id as btnHelp_Click; both hand it to CommonHelper.ShowPfxHelp.
                string helpURL = "13610";
                CommonHelper.ShowPfxHelp(helpURL);
            }

            if ((System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.LeftCtrl)) || (System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.RightCtrl)))
            {
                if (tbViews.SelectedIndex == 0)
                {
                    switch (e.Key)
                    {
                        case System.Windows.Input.Key.E:
                            UserDeletedExport_Click(sender, e);
                            break;
                    }
                    e.Handled = true;
                }
                else if (tbViews.SelectedIndex == 1)
                {
                    switch (e.Key)
                    {
                        case System.Windows.Input.Key.E:
                            ExpiredExport_Click(sender, e);
                            break;
                    }
                    e.Handled = true;
                }

               
            }
        }

        private void btnHelp_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            string helpURL = "13610";
            CommonHelper.ShowPfxHelp(helpURL);
        }

        /// <summary>
        /// After the user groups a grid, the toolbar above it shows or hides its group buttons from
        /// the new set of groups. lstTopPanelExp belongs to the expired grid and lstTopPanel to the
        /// user-deleted one.
        /// </summary>
        private void grdExpired_Grouped(object sender, GroupedEventArgs e)
        {
            TopPanelHelper.ShowTopButtons(e.Groups, lstTopPanelExp);
        }

        private void grdUserDeleted_Grouped(object sender, GroupedEventArgs e)
        {
            TopPanelHelper.ShowTopButtons(e.Groups, lstTopPanel);
        }

        /// <summary>
        /// Right-clicking a record refreshes which record-menu items are enabled just before the
        /// menu opens.
        /// </summary>
        private void grdUserDeleted_ContextMenuOpening(object sender, System.Windows.Controls.ContextMenuEventArgs e)
        {
            EnableDisableContentMenuOptions(grdUserDeleted);
        }

        private void grdExpired_ContextMenuOpening(object sender, System.Windows.Controls.ContextMenuEventArgs e)
        {
          EnableDisableContentMenuOptions(grdExpired);
        }

        /// <summary>
        /// Sets the record menu from the IsSelected flags and permissions; later steps override
        /// earlier ones. By the icons set in Loaded, items 0, 2, 4, 6, 8 and 10 are restore,
        /// delete, history, properties, print and export. First restore, delete, print and export
        /// are turned off and history and properties on. One or more flagged rows turn the four on.
        /// More than one flagged row turns history and properties off, while zero or one runs the
        /// per-file check. Missing window permissions then turn off restore and delete.
        /// </summary>
        private void EnableDisableContentMenuOptions(PFXDataGrid grd)
        {
            if (grd.Resources["RecordContextMenu"] != null)
            {
                ((System.Windows.Controls.MenuItem)((System.Windows.Controls.ContextMenu)grd.Resources["RecordContextMenu"]).Items[0]).IsEnabled = false;
                ((System.Windows.Controls.MenuItem)((System.Windows.Controls.ContextMenu)grd.Resources["RecordContextMenu"]).Items[2]).IsEnabled = false;
                ((System.Windows.Controls.MenuItem)((System.Windows.Controls.ContextMenu)grd.Resources["RecordContextMenu"]).Items[4]).IsEnabled = true;
                ((System.Windows.Controls.MenuItem)((System.Windows.Controls.ContextMenu)grd.Resources["RecordContextMenu"]).Items[6]).IsEnabled = true;
                ((System.Windows.Controls.MenuItem)((System.Windows.Controls.ContextMenu)grd.Resources["RecordContextMenu"]).Items[8]).IsEnabled = false;
                ((System.Windows.Controls.MenuItem)((System.Windows.Controls.ContextMenu)grd.Resources["RecordContextMenu"]).Items[10]).IsEnabled = false;
            }

            // Counts flagged items in the bound BindingList<RecycleBinFile>, not the grid's
            // selected records, so the menu follows the same marking that the commands act on.
            // Example: three flagged rows without delete permission leave restore, print and
            // export enabled.
            int count = (grd.DataSource as BindingList<RecycleBinFile>).Count(item => item.IsSelected);
            if (count >= 1 && grd.Resources["RecordContextMenu"] != null)
            {
                ((System.Windows.Controls.MenuItem)((System.Windows.Controls.ContextMenu)grd.Resources["RecordContextMenu"]).Items[0]).IsEnabled = true;
                ((System.Windows.Controls.MenuItem)((System.Windows.Controls.ContextMenu)grd.Resources["RecordContextMenu"]).Items[2]).IsEnabled = true;
                ((System.Windows.Controls.MenuItem)((System.Windows.Controls.ContextMenu)grd.Resources["RecordContextMenu"]).Items[8]).IsEnabled = true;
                ((System.Windows.Controls.MenuItem)((System.Windows.Controls.ContextMenu)grd.Resources["RecordContextMenu"]).Items[10]).IsEnabled = true;
            }

            // With one flagged row or none, the active record's own permissions decide items 4 and
            // 6.
            if (count > 1)
            {
                if (grd.Resources["RecordContextMenu"] != null)
                {
                    ((System.Windows.Controls.MenuItem)((System.Windows.Controls.ContextMenu)grd.Resources["RecordContextMenu"]).Items[4]).IsEnabled = false;
                    ((System.Windows.Controls.MenuItem)((System.Windows.Controls.ContextMenu)grd.Resources["RecordContextMenu"]).Items[6]).IsEnabled = false;
                }
            }
            else
            {
                checkContextMenuPermission(grd);    
            }

            // These checks run last so that a missing window permission wins over anything enabled
            // above.
            if (!hasEditPermission)
            {
                if (grd.Resources["RecordContextMenu"] != null)
                {
                    ((System.Windows.Controls.MenuItem)((System.Windows.Controls.ContextMenu)grd.Resources["RecordContextMenu"]).Items[0]).IsEnabled = false;
                }
            }

            if (!hasDeletePermission)
            {
                if (grd.Resources["RecordContextMenu"] != null)
                {
                    ((System.Windows.Controls.MenuItem)((System.Windows.Controls.ContextMenu)grd.Resources["RecordContextMenu"]).Items[2]).IsEnabled = false;
                }
            }

        }
        /// <summary>
        /// Checks file-level permissions for the grid's active record, which need not be a flagged
        /// one. A Metadata built from the record's ids goes to SecurityHelper. Without Restore
        /// permission item 6 is disabled, and without ManageHistoricalVersions permission item 4 is
        /// disabled. It only disables, so items keep the caller's state when permission is present,
        /// and nothing happens when there is no active record.
        /// </summary>
        private void checkContextMenuPermission(PFXDataGrid grid)
        {
            if (grid.ActiveRecord != null)
            {
                var selectedRecord = (grid.ActiveRecord as DataRecord).DataItem as RecycleBinFile;

                var metadata = new Metadata()
                {
                    FileIntID = selectedRecord.FileIntID,
                    EntityType = System.Convert.ToChar(selectedRecord.EntityType, CultureInfo.CurrentCulture),
                    EntityGuid = selectedRecord.EntityGuid,
                    OfficeGuid = selectedRecord.OfficeGuid,
                    BusinessUnitGuid = selectedRecord.BusinessUnitGuid
                };

                if (!SecurityHelper.HasPermission(metadata, FileOperation.Restore))
                {
                    ((System.Windows.Controls.MenuItem)((System.Windows.Controls.ContextMenu)grid.Resources["RecordContextMenu"]).Items[6]).IsEnabled = false;
                }

                if (!SecurityHelper.HasPermission(metadata, FileOperation.ManageHistoricalVersions))
                {
                    ((System.Windows.Controls.MenuItem)((System.Windows.Controls.ContextMenu)grid.Resources["RecordContextMenu"]).Items[4]).IsEnabled = false;
                }

            } 
        }


          /// <summary>
          /// Just before a column of this grid moves, its current customizations are saved as XML.
          /// A failure is swallowed so the move still goes ahead; the expired grid's handler below
          /// does the same.
          /// </summary>
          [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void grdUserDeleted_FieldPositionChanging(object sender, FieldPositionChangingEventArgs e)
        {
            try
            {
                grdUserListLayout = grdUserDeleted.SaveCustomizations();
            }
            catch
            {
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void grdExpired_FieldPositionChanging(object sender, FieldPositionChangingEventArgs e)
        {
            try
            {
                grdExpiredListLayout = grdExpired.SaveCustomizations();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Prepares the window once it is in the visual tree: icons for both record menus,
        /// permissions and button states, firm settings, and the saved or default column layout for
        /// both grids. The tab handler is attached only here, so tab changes before Loaded load
        /// nothing, and _presenter exists from this point on. Any exception is passed to
        /// ExceptionHelper.Handle, and the remaining steps are skipped.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void RecycleBin_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Icons are placed by item index, so the order of items in each grid's
            // RecordContextMenu resource must match the index-based enabling in
            // EnableDisableContentMenuOptions.
            try
            {
                ((System.Windows.Controls.MenuItem)((System.Windows.Controls.ContextMenu)grdUserDeleted.Resources["RecordContextMenu"]).Items[0]).Icon = MELRILIX.Document.UI.Common.UIClasses.CommonHelper.GetImage("restore_16.png");
                ((System.Windows.Controls.MenuItem)((System.Windows.Controls.ContextMenu)grdUserDeleted.Resources["RecordContextMenu"]).Items[2]).Icon = MELRILIX.Document.UI.Common.UIClasses.CommonHelper.GetDocumentImage("delete_red_16_menu.png");
                ((System.Windows.Controls.MenuItem)((System.Windows.Controls.ContextMenu)grdUserDeleted.Resources["RecordContextMenu"]).Items[4]).Icon = MELRILIX.Document.UI.Common.UIClasses.CommonHelper.GetDocumentImage("history_16.png");
                ((System.Windows.Controls.MenuItem)((System.Windows.Controls.ContextMenu)grdUserDeleted.Resources["RecordContextMenu"]).Items[6]).Icon = MELRILIX.Document.UI.Common.UIClasses.CommonHelper.GetDocumentImage("properties_16.png");
                ((System.Windows.Controls.MenuItem)((System.Windows.Controls.ContextMenu)grdUserDeleted.Resources["RecordContextMenu"]).Items[8]).Icon = MELRILIX.Document.UI.Common.UIClasses.CommonHelper.GetDocumentImage("print_16.png");
                ((System.Windows.Controls.MenuItem)((System.Windows.Controls.ContextMenu)grdUserDeleted.Resources["RecordContextMenu"]).Items[10]).Icon = MELRILIX.Document.UI.Common.UIClasses.CommonHelper.GetDocumentImage("export_16.png");
                
                ((System.Windows.Controls.MenuItem)((System.Windows.Controls.ContextMenu)grdExpired.Resources["RecordContextMenu"]).Items[0]).Icon = MELRILIX.Document.UI.Common.UIClasses.CommonHelper.GetImage("restore_16.png");
                ((System.Windows.Controls.MenuItem)((System.Windows.Controls.ContextMenu)grdExpired.Resources["RecordContextMenu"]).Items[2]).Icon = MELRILIX.Document.UI.Common.UIClasses.CommonHelper.GetDocumentImage("delete_red_16_menu.png");
                ((System.Windows.Controls.MenuItem)((System.Windows.Controls.ContextMenu)grdExpired.Resources["RecordContextMenu"]).Items[4]).Icon = MELRILIX.Document.UI.Common.UIClasses.CommonHelper.GetDocumentImage("history_16.png");
                ((System.Windows.Controls.MenuItem)((System.Windows.Controls.ContextMenu)grdExpired.Resources["RecordContextMenu"]).Items[6]).Icon = MELRILIX.Document.UI.Common.UIClasses.CommonHelper.GetDocumentImage("properties_16.png");
                ((System.Windows.Controls.MenuItem)((System.Windows.Controls.ContextMenu)grdExpired.Resources["RecordContextMenu"]).Items[8]).Icon = MELRILIX.Document.UI.Common.UIClasses.CommonHelper.GetDocumentImage("print_16.png");
                ((System.Windows.Controls.MenuItem)((System.Windows.Controls.ContextMenu)grdExpired.Resources["RecordContextMenu"]).Items[10]).Icon = MELRILIX.Document.UI.Common.UIClasses.CommonHelper.GetDocumentImage("export_16.png");
          
                grdUserDeleted.Focus();
                tbViews.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(tbViews_SelectionChanged);
                // ColumnValue.RecycleBinFilterList is static; starting with an empty list keeps
                // filters from an earlier window out of this one.
                ColumnValue.RecycleBinFilterList = new List<FilterData>();
                _presenter = new RecycleBinPresenter();

                // The locals below share their names with the fields. ApplyPermissions copies them
                // into the fields, and the restore permission lands in hasEditPermission.
                PfxPermission permissionInfo = ProSystemfxDocument.DocumentCentral.RecycleBin.RestoreEdit.Instance();
                bool hasRestorePermission = SecurityHelper.HasPermission(permissionInfo);

                permissionInfo = ProSystemfxDocument.DocumentCentral.RecycleBin.PermanentlyDeleteEdit.Instance();
                bool hasDeletePermission = SecurityHelper.HasPermission(permissionInfo);

                permissionInfo = ProSystemfxDocument.Document.RecycleBin.RecycleBinOptionsEdit.Instance();
                bool hasConfigurePermission = SecurityHelper.HasPermission(permissionInfo);

                ApplyPermissions(hasRestorePermission, hasDeletePermission, hasConfigurePermission);
                // Buttons are only disabled here. tbViews_SelectionChanged later sets Restore All
                // from hasEditPermission, while Empty All and Configure keep the state set here.
                if (!hasRestorePermission)
                {
                    btnRestoreAll.IsEnabled = false;
                }

                if (!hasDeletePermission)
                {
                    btnEmptyAll.IsEnabled = false;
                }

                if (!hasConfigurePermission)
                {
                    btnRecyclebinConfig.IsEnabled = false;
                }

                // Needed later by LoadCloudPurgeTab to decide whether the cloud purge tab is
                // shown.
                _firmConfiguration = _presenter.GetFirmConfiguration();

                //To bind the user search layout details for assigning/storing grid layout information
                userSearchDetails = _presenter.GetUserSearchDetails();

                // Index 0 is the header style for ordinary columns and index 1 the header checkbox
                // style for IsSelected; AssignGridLayout reads them by these positions.
                System.Windows.Style[] style = { (System.Windows.Style)Resources["customLabelPresenter"], (System.Windows.Style)Resources["headerChkBoxStyle"] };

                // Computed before the layouts are built, since AssignGridLayout reads it through
                // isCloudAndLocalManagedBothConfigured.
                _isCloudAndLocalManagedBothConfigured = NasHelper.IsCloudAndLocalManagedBothConfigured();

                // With a saved layout, only the first record and its first entry's IsExpanded are
                // used, and the same entry list is applied to both grids. The second call finds
                // the IsSelected entry that the first call may have inserted. Both grids are then
                // bound to one shared empty list until data arrives.
                if (userSearchDetails.SearchGridLayoutInfo != null && userSearchDetails.SearchGridLayoutInfo.Count > 0)
                {
                    _gridLayoutInfo = userSearchDetails.SearchGridLayoutInfo[0];
                    if (_gridLayoutInfo != null)
                    {
                        if (_gridLayoutInfo.LayoutDetailsEntity != null && _gridLayoutInfo.LayoutDetailsEntity.Count > 0)
                        {

                            AssignGridLayout(_gridLayoutInfo.LayoutDetailsEntity, grdUserDeleted, style, _gridLayoutInfo.LayoutDetailsEntity[0].IsExpanded);
                            if (_gridLayoutInfo.LayoutDetailsEntity[0].IsExpanded)
                            {
                                _isExpanded = true;
                            }
                            AssignGridLayout(_gridLayoutInfo.LayoutDetailsEntity, grdExpired, style, _gridLayoutInfo.LayoutDetailsEntity[0].IsExpanded);
                        }
                    }
                    BindTempCollection();
                }
                else
                {
                    // Without a saved layout each grid gets its own default list, because
                    // AssignGridLayout may insert an IsSelected entry into the list it is given.
                    AssignGridLayout(RecycleBinGridInfo.GetRecycleBinDefaultFieldsList(), grdUserDeleted, style,_isExpanded);
                    AssignGridLayout(RecycleBinGridInfo.GetRecycleBinDefaultFieldsList(), grdExpired, style,_isExpanded);
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex,Melrilix.Document.Ui.Resources.Central.Recyclebin_Title);
            }
        }
        
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void WindowShown(object sender, EventArgs args)
        {
            try
            {
                LoadUserRecycleBin();
                LoadExpiryRecycleBin();
                LoadFileDeletionLogTab();
                LoadCloudPurgeTab();
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex,Melrilix.Document.Ui.Resources.Central.Recyclebin_Title);
            }
        }

        /// <summary>
        /// Shows the file deletion log tab and places a new FileDeletionLog in MainGrid, but only
        /// for admin users outside the OP model. MainGrid is cleared first, so a repeat call
        /// replaces the earlier child rather than adding a second one.
        /// </summary>
        private void LoadFileDeletionLogTab()
        {
            if (DocumentHelper.IsOPModel)
            {
                return;
            }

            if (!DocumentHelper.GetUser().AdminFlg)
            {
                return;
            }

            tbitmFiledeletionLog.Visibility = System.Windows.Visibility.Visible;
            fileDeletionLog = new FileDeletionLog(Recyclebin);
            MainGrid.Children.Clear();
            MainGrid.Children.Add(fileDeletionLog);
        }

        /// <summary>
        /// Decides whether the cloud purge tab is shown, for admin users outside the OP model. The
        /// tab is hidden and emptied first. It is shown without further checks when cloud-managed
        /// storage is configured and the firm configuration is null or has purge enabled. Otherwise
        /// it is shown only if the presenter reports at least one cloud-purged file. Example: purge
        /// disabled with 5 purged files shows the tab; purge disabled with 0 files leaves it
        /// collapsed.
        /// </summary>
        private void LoadCloudPurgeTab()
        {
            if (DocumentHelper.IsOPModel)
            {
                return;
            }

            if (!DocumentHelper.GetUser().AdminFlg)
            {
                return;
            }

            tbitmCloudPurge.Visibility = System.Windows.Visibility.Collapsed;
            CloudPurgeGrid.Children.Clear();

            if (!(_firmConfiguration == null || _firmConfiguration.CloudPurgeEnabledFlg)
                || !NasHelper.IsCloudManagedConfigured())
            {
                int cloudPurgedFileCount = _presenter.GetCloudPurgeFilesCountByFirmIntId();
                if (cloudPurgedFileCount == 0)
                {
                    return;
                }
            }

            tbitmCloudPurge.Visibility = System.Windows.Visibility.Visible;
            cloudPurge = new CloudPurgeRestore(Recyclebin);

            CloudPurgeGrid.Children.Clear();
            CloudPurgeGrid.Children.Add(cloudPurge);
        }

        /// <summary>
        /// Reloads the user-deleted grid, only while tab 0 is selected. The grid is first bound to
        /// an empty list, the fetch refreshes the AssociatedPartner header text, and the static
        /// filter list is emptied. The list then goes to RecycleBinContextMenu.ReBindFilteredList,
        /// whose rebind event is handled by filterMenu_ReBindRecycleBinList. The count label is set
        /// from the full list and the header checkbox is cleared. Flags from the previous list are
        /// not carried over, unlike with Refresh(false).
        /// </summary>
        public void LoadUserRecycleBin()
        {
            if (tbViews.SelectedIndex == 0)
            {
                RecycleBinList recBinList = new RecycleBinList();

                grdUserDeleted.DataSource = recBinList;
                List<RecycleBinFile> list = _presenter.GetRecycleBin(DeleteMode.UserDelete, out _clientStaffAssignmentName);
                ColumnValue.RecycleBinFilterList = new List<FilterData>();
                RecycleBinContextMenu contextMenu = new RecycleBinContextMenu();
                contextMenu.ReBindRecycleBinList += new EventHandler<DataEventArgs<BindingList<RecycleBinFile>>>(filterMenu_ReBindRecycleBinList);
                contextMenu.ReBindFilteredList(list);
                lblFilesinViewValue.Text = list.Count.ToString(CultureInfo.CurrentCulture);

                SetColumnHeader(RecycleBinContextMenu.AssociatedPartner, _clientStaffAssignmentName);
                _headerCheckBoxInfo.IsSelectAll = false;
                if (_isExpanded)
                {
                    grdUserDeleted.ExpandAllRecords(true);
                    _isExpanded = true;
                }
            }
        }
     
        /// <summary>
        /// Same steps as LoadUserRecycleBin for the expired grid, using the Expiry delete mode and
        /// running only while tab 1 is selected.
        /// </summary>
        public void LoadExpiryRecycleBin()
        {
            if (tbViews.SelectedIndex == 1)
            {
                RecycleBinList recBinList = new RecycleBinList();

                grdExpired.DataSource = recBinList;
                List<RecycleBinFile> list = _presenter.GetRecycleBin(DeleteMode.Expiry, out _clientStaffAssignmentName);
                ColumnValue.RecycleBinFilterList = new List<FilterData>();
                RecycleBinContextMenu contextMenu = new RecycleBinContextMenu();
                contextMenu.ReBindRecycleBinList += new EventHandler<DataEventArgs<BindingList<RecycleBinFile>>>(filterMenu_ReBindRecycleBinList);
                contextMenu.ReBindFilteredList(list);

                lblFilesinViewValue.Text = list.Count.ToString(CultureInfo.CurrentCulture);

                SetColumnHeader(RecycleBinContextMenu.AssociatedPartner, _clientStaffAssignmentName);
                _headerCheckBoxInfo.IsSelectAll = false;
                if (_isExpanded)
                {
                    grdExpired.ExpandAllRecords(true);
                    _isExpanded = true;
                }
            }
        }

        /// <summary>
        /// Renames one column in the two main grids and in their selected-rows copies, in that
        /// order. It uses the first field layout of each grid and skips grids that lack the field.
        /// A grid that is null or has no FieldLayouts ends the method, so the grids after it keep
        /// their old label.
        /// </summary>
        private void SetColumnHeader(string fieldName, string displayText)
        {
            if (grdUserDeleted == null || grdUserDeleted.FieldLayouts == null) return;

            if (grdUserDeleted.FieldLayouts.Count > 0)
            {
                if (grdUserDeleted.FieldLayouts[0].Fields.Any(e => e.Name == fieldName))
                {
                    grdUserDeleted.FieldLayouts[0].Fields[fieldName].Label = displayText;
                }
            }

            if (grdUserDeletedSelectedRows == null || grdUserDeletedSelectedRows.FieldLayouts == null) return;

            if (grdUserDeletedSelectedRows.FieldLayouts.Count > 0)
            {
                if (grdUserDeletedSelectedRows.FieldLayouts[0].Fields.Any(e => e.Name == fieldName))
                {
                    grdUserDeletedSelectedRows.FieldLayouts[0].Fields[fieldName].Label = displayText;
                }
            }

            if (grdExpired == null || grdExpired.FieldLayouts == null) return;

            if (grdExpired.FieldLayouts.Count > 0)
            {
                if (grdExpired.FieldLayouts[0].Fields.Any(e => e.Name == fieldName))
                {
                    grdExpired.FieldLayouts[0].Fields[fieldName].Label = displayText;
                }
            }

            if (grdExpiredSelectedRows == null || grdExpiredSelectedRows.FieldLayouts == null) return;

            if (grdExpiredSelectedRows.FieldLayouts.Count > 0)
            {
                if (grdExpiredSelectedRows.FieldLayouts[0].Fields.Any(e => e.Name == fieldName))
                {
                    grdExpiredSelectedRows.FieldLayouts[0].Fields[fieldName].Label = displayText;
                }
            }
        }

        /// <summary>
        /// The one custom column the column chooser can rename: AssociatedPartner, with the current
        /// client staff assignment name as its text.
        /// </summary>
        private List<LayoutInfo> GetCustomColumnList()
        {
            var glist = new List<LayoutInfo>();
            glist.Add(new LayoutInfo
            {
                FieldName = RecycleBinContextMenu.AssociatedPartner,
                DisplayName = _clientStaffAssignmentName
            });

            return glist;
        }

        /// <summary>
        /// Binds both grids to one shared empty BindingList, so they have a data source of the
        /// right type before real data is loaded.
        /// </summary>
        private void BindTempCollection()
        {
            System.ComponentModel.BindingList<RecycleBinFile> recBinList = new System.ComponentModel.BindingList<RecycleBinFile>();

            grdUserDeleted.DataSource = recBinList;
            grdExpired.DataSource = recBinList;
        }

        /// <summary>
        /// Rebuilds a grid's first field layout from a LayoutInfo list. Fields and sort
        /// descriptions are cleared and an IsSelected entry is ensured. Entries are then added in
        /// Order with label, width, style, converter and group-by evaluator, and sort or group
        /// descriptions are restored. It serves the main grids, their selected-rows copies (with
        /// null styles, from print and export) and the grids of the file deletion log and cloud
        /// purge controls. addColumn can insert into the caller's list.
        /// </summary>
        public void AssignGridLayout(LayoutInfoList layoutDetailsEntity, PFXDataGrid grdSelected, Style[] isStyle, bool isExpanded)
        {
            
            if (grdSelected.FieldLayouts.Count == 0)
            {
                grdSelected.FieldLayouts.Add(new Infragistics.Windows.DataPresenter.FieldLayout());
            }

            grdSelected.FieldLayouts[0].SortedFields.Clear();
            grdSelected.FieldLayouts[0].Fields.Clear();
            // The selection checkbox entry is added to the list when missing, at Order 0 and 30
            // wide, so it leads the grid.
            addColumn(layoutDetailsEntity, "IsSelected", 30, 30, 0);

            if (isCloudAndLocalManagedBothConfigured)
            {
                // StorageArea gets an Order one past the highest existing one, which places it
                // last. The list cannot be empty here because IsSelected was just ensured.
                // Example: Orders 0 to 7 give StorageArea Order 8.
                if (fileDeletionLog != null && fileDeletionLog.grdFileDeletionLog != null && grdSelected == fileDeletionLog.grdFileDeletionLog)
                    addColumn(layoutDetailsEntity, "StorageArea", 50, 120, layoutDetailsEntity.OrderBy(n => n.Order).LastOrDefault().Order + 1);
            }

            // Fields are added in ascending Order, not in list order, so Order decides the column
            // position.
            foreach (LayoutInfo layout in layoutDetailsEntity.OrderBy(n => n.Order))
            {
                Field field = new Field()
                {
                    Name = layout.FieldName,
                    Label = RecycleBinGridInfo.GetRecycleBinFieldDisplayName(layout.FieldName, layout.DisplayName),
                    Settings = { CellMinWidth = layout.MinWidth, LabelWidth = layout.Width, CellWidth = layout.Width }
                };

                // The style key is looked up on the grid with FindResource, which throws if the
                // key cannot be found; IsSelected is skipped.
                if (!string.IsNullOrEmpty(layout.CellValuePresenterStyle))
                    if (layout.FieldName != "IsSelected")
                    {
                        field.Settings.CellValuePresenterStyle = (Style)grdSelected.FindResource(layout.CellValuePresenterStyle);
                    }
                
                if (field.Name == "Type")
                    field.Converter = new MELRILIX.Document.UI.Common.FileTypeConvertor();

                if (field.Name == "FileStatus")
                    field.Converter = new MELRILIX.Document.UI.Common.CloudPurgeFileStatusConvertor();
                
                // The three Guid fields keep the default header presenter.
                if (field.Name != "EntityGuid" && field.Name != "OfficeGuid" && field.Name != "BusinessUnitGuid")
                    field.Settings.LabelPresenterStyle = (Style)this.Resources["customLabelPresenter"];
                
                // The single | operators evaluate every comparison but give the same result as ||.
                // Name and DisplayName group with FileNameGroupEvaluator, Size with
                // FileSizeGroupEvaluator, and the date fields with DateGroupEvaluator.
                if (layout.FieldName == "Name" | layout.FieldName == "DisplayName")
                    field.Settings.GroupByEvaluator = new FileNameGroupEvaluator();
                else if (layout.FieldName == "Size")
                    field.Settings.GroupByEvaluator = new FileSizeGroupEvaluator();
                else if (layout.FieldName == "DateModified" | layout.FieldName == "DateDeleted" | layout.FieldName == "DateCreated" | layout.FieldName == "DeletedDtTm" | layout.FieldName == "LastUpdatedDtTm" | layout.FieldName == "PurgedDtTm")
                {
                    field.Settings.GroupByEvaluator = new DateGroupEvaluator();
                    // Date fields drop any cell style set above, are read-only, and show their
                    // values through GridDateTimeValueConverter.
                    field.Settings.CellValuePresenterStyle = null;
                    field.Settings.AllowEdit = false;
                    field.Converter = new MELRILIX.Document.UI.Common.GridDateTimeValueConverter();
                }
                else if (layout.FieldName == "StorageArea")
                {
                    // StorageArea takes its cell style from the shared document style dictionary
                    // rather than from the grid.
                    field.Settings.CellValuePresenterStyle = CacheManager.GetResourceFromDocumentStyle()["StorageAreaTemplate"] as System.Windows.Style;
                    field.Settings.GroupByEvaluator = new StorageAreaGroupEvaluator();
                }

                #region Column Level Settings

                // To Apply Individual Column Styles
                if (isStyle != null)
                {
                    // The selection column uses the header checkbox style (index 1), cannot be
                    // grouped, and edits a bool through a XamCheckEditor. When isStyle is null, as
                    // in print and export, none of these settings are applied.
                    if (layout.FieldName == "IsSelected")
                    {
                        field.Settings.LabelPresenterStyle = isStyle[1];
                        field.Settings.AllowGroupBy = false;
                        field.Settings.EditAsType = typeof(bool);
                        field.Settings.EditorType = typeof(XamCheckEditor);
                    }
                    else
                    {
                        // These three fields get no header style; every other field gets the
                        // ordinary one at index 0.
                        if (layout.FieldName == "VirtualFolderPath" | layout.FieldName == "PhysicalName" | layout.FieldName == "CloudPurgedDtTm")
                        {
                            field.Settings.LabelPresenterStyle = null;
                        }
                        else
                        {
                            field.Settings.LabelPresenterStyle = isStyle[0];
                        }
                    }
                }
                #endregion

                grdSelected.FieldLayouts[0].Fields.Add(field);

                // A sort description is added when the field is sorted either way or grouped; a
                // grouped field with SortBy 'N' gets no direction set here.
                if ((layout.SortBy == 'A' | layout.SortBy == 'D' | layout.IsGroupBy))
                {
                    FieldSortDescription fieldSort = new FieldSortDescription();
                    fieldSort.Field = field;
                    fieldSort.FieldName = layout.FieldName;
                    fieldSort.IsGroupBy = layout.IsGroupBy;

                    if (layout.IsGroupBy)
                    {
                        // Grouping makes the matching toolbar show its group buttons. With null
                        // styles the choice is only between the two main top panels; otherwise the
                        // grid is matched against each main grid and each child control's grid.
                        if (isStyle == null)
                        {
                            if (grdSelected == grdUserDeleted)
                            {
                                TopPanelHelper.ShowTopButtons(true, this.lstTopPanel);
                            }
                            else
                            {
                                TopPanelHelper.ShowTopButtons(true, this.lstTopPanelExp);
                            }
                        }
                        else
                        {
                            if (grdUserDeleted != null && grdSelected == grdUserDeleted)
                            {
                                TopPanelHelper.ShowTopButtons(true, this.lstTopPanel);
                            }
                            else if (grdExpired != null && grdSelected == grdExpired)
                            {
                                TopPanelHelper.ShowTopButtons(true, this.lstTopPanelExp);
                            }
                            else if (fileDeletionLog != null && fileDeletionLog.grdFileDeletionLog != null && grdSelected == fileDeletionLog.grdFileDeletionLog)
                            {
                                TopPanelHelper.ShowTopButtons(true, this.fileDeletionLog.lstTopPanelLog);
                            }
                            else if (cloudPurge != null && cloudPurge.grdCloudPurge != null && grdSelected == cloudPurge.grdCloudPurge)
                            {
                                TopPanelHelper.ShowTopButtons(true, this.cloudPurge.lstTopPanelLog);
                            }
                        }
                    }

                    if (layout.SortBy == 'A')
                        fieldSort.Direction = ListSortDirection.Ascending;
                    else if (layout.SortBy == 'D')
                        fieldSort.Direction = ListSortDirection.Descending;

                    grdSelected.FieldLayouts[0].SortedFields.Add(fieldSort);
                }

            }
        }

        /// <summary>
        /// When the window leaves the visual tree, the static column history is reset, the current
        /// tab's layout is saved, and the window is disposed. Saving comes before Dispose because
        /// it reads the grids and _presenter, which Dispose tears down.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void RecycleBin_Unloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // ColumnValue.RecycleBinHistory is static; it is emptied so the next window starts
                // without it.
                ColumnValue.RecycleBinHistory = new List<ColumnValue>();

                // On the log tabs the child control's layout details are used, so
                // UpdateSearchGridLayout updates that page's saved record instead of the recycle
                // bin's.
                if (tbViews.SelectedIndex == 2)
                {
                    userSearchDetails = fileDeletionLog.userSearchDetailsLog;
                }
                else if (tbViews.SelectedIndex == 3)
                {
                    userSearchDetails = cloudPurge.UserSearchDetailsLog;
                }

                UpdateSearchGridLayout(true);
                Dispose();
            }
            catch (DocumentUIException duiEx)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Recyclebin_Title, duiEx);
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Recyclebin_Title, ex.Message);
            }
        }

        /// <summary>
        /// Cancels the close and hides the window, so the same instance can be shown again. The
        /// current tab's layout is still saved each time, with the same steps as on unload but
        /// without disposing.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void RecycleBin_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                e.Cancel = true;
                this.Visibility = System.Windows.Visibility.Hidden;

                ColumnValue.RecycleBinHistory = new List<ColumnValue>();

                if (tbViews.SelectedIndex == 2)
                {
                    userSearchDetails = fileDeletionLog.userSearchDetailsLog;
                }
                else if (tbViews.SelectedIndex == 3)
                {
                    userSearchDetails = cloudPurge.UserSearchDetailsLog;
                }

                UpdateSearchGridLayout(true);
            }
            catch (DocumentUIException duiEx)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Recyclebin_Title, duiEx);
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Recyclebin_Title, ex.Message);
            }
        }

        /// <summary>
        /// Saves the layout of whichever tab is selected. The first saved record is reused, or a
        /// new one is made for the current firm and user. Its page and LayoutDetailsEntity are set
        /// from that tab's grid, and it is written through the presenter when isDBUpdate is true.
        /// Tabs 0 and 1 both write the RecycleBin page, so the tab open at close time sets the
        /// layout Loaded later applies to both grids. Example: closing on tab 1 saves grdExpired's
        /// columns.
        /// </summary>
        private void UpdateSearchGridLayout(bool isDBUpdate)
        {
            SearchGridLayout layoutInfo = null;

            // No saved record yet: a new one is built with this user's firm and user ids so the
            // presenter can store it.
            if (!(userSearchDetails != null && userSearchDetails.SearchGridLayoutInfo != null && userSearchDetails.SearchGridLayoutInfo.Count > 0))
            {
                layoutInfo = new SearchGridLayout();
                layoutInfo.FirmIntID = MELRILIX.Document.UI.Common.UIClasses.DocumentHelper.GetUser().FirmIntID;
                layoutInfo.UserIntID = MELRILIX.Document.UI.Common.UIClasses.DocumentHelper.GetUser().UserIntID;
            }
            else
            {
                layoutInfo = userSearchDetails.SearchGridLayoutInfo[0];
            }

            if (tbViews.SelectedIndex == 0)
            {
                layoutInfo.GridLayoutPage = GridLayoutPages.RecycleBin;
                layoutInfo.LayoutDetailsEntity = GetGridLayoutInfo(grdUserDeleted, _isExpanded);
            }
            else if (tbViews.SelectedIndex == 1)
            {
                layoutInfo.GridLayoutPage = GridLayoutPages.RecycleBin;
                layoutInfo.LayoutDetailsEntity = GetGridLayoutInfo(grdExpired, _isExpanded);
            }
            else if (tbViews.SelectedIndex == 2)
            {
                layoutInfo.GridLayoutPage = GridLayoutPages.FileDeletionLog;
                layoutInfo.LayoutDetailsEntity = GetGridLayoutInfo(fileDeletionLog.grdFileDeletionLog, _isExpanded);
            }
            else if (tbViews.SelectedIndex == 3)
            {
                layoutInfo.GridLayoutPage = GridLayoutPages.CloudPurge;
                layoutInfo.LayoutDetailsEntity = GetGridLayoutInfo(cloudPurge.grdCloudPurge, _isExpanded);
            }

            if (isDBUpdate)
                _presenter.UpdateGridLayout(layoutInfo);

            // Each call refreshes the cache for one page. userSearchDetails ends holding the recycle
            // bin's details from the last call.
            userSearchDetails = CacheManager.GetUserSearchDetailsForFileList(GridLayoutPages.FileDeletionLog, true);

            userSearchDetails = CacheManager.GetUserSearchDetailsForFileList(GridLayoutPages.CloudPurge, true);

            userSearchDetails = CacheManager.GetUserSearchDetailsForFileList(GridLayoutPages.RecycleBin, true);
            
        }

        /// <summary>
        /// A plain left click toggles the clicked row's IsSelected flag; the expired grid's handler
        /// below does the same through gridPreviewMouseLeftButtonDown.
        /// </summary>
        private void grdUserDeleted_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.gridPreviewMouseLeftButtonDown<RecycleBinFile>(sender, e);
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void grdExpired_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.gridPreviewMouseLeftButtonDown<RecycleBinFile>(sender, e);
        }

        /// <summary>
        /// Turns a click into a change of the row's IsSelected flag. Without Shift, or when
        /// alwaysSelect is true, it finds the CellValuePresenter under the click or its nearest
        /// ancestor of that type. It then flips the flag on the bound item, or with alwaysSelect
        /// sets the flag and selects the record. Shift clicks are left to the grid and
        /// grdSelectedItemsChanged. Only RecycleBinFile and PurgeHistory items are handled, clicks
        /// outside a cell do nothing, and any exception, such as a failed cast, is swallowed.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void gridPreviewMouseLeftButtonDown<T>(object sender, System.Windows.Input.MouseButtonEventArgs e, bool alwaysSelect = false)
        {
            try
            {
                if (alwaysSelect || !(Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift)))
                {
                    DependencyObject d = e.OriginalSource as DependencyObject;
                    if (d == null) return;

                    CellValuePresenter valuePresenter;
                    if (d is CellValuePresenter)
                        valuePresenter = d as CellValuePresenter;
                    else
                        valuePresenter = Utilities.GetAncestorFromType(d, typeof(CellValuePresenter), true) as CellValuePresenter;

                    if (valuePresenter == null) return;

                    if (typeof(T) == typeof(RecycleBinFile))
                    {
                        RecycleBinFile ri = null;

                        ri = (RecycleBinFile)valuePresenter.Record.DataItem;

                        if (alwaysSelect)
                            valuePresenter.Record.IsSelected = true;

                        // Example: a flagged row is cleared and an unflagged row is flagged; with
                        // alwaysSelect the flag ends true either way.
                        ri.IsSelected = alwaysSelect || !ri.IsSelected;
                    }
                    else if (typeof(T) == typeof(PurgeHistory))
                    {
                        PurgeHistory ph = null;

                        ph = (PurgeHistory)valuePresenter.Record.DataItem;

                        if (alwaysSelect)
                            valuePresenter.Record.IsSelected = true;

                        ph.IsSelected = alwaysSelect || !ph.IsSelected;
                    }
                }
            }
            catch 
            {
            }
        }


        /// <summary>
        /// Selection changes on either main grid are mirrored into the IsSelected flags while Shift
        /// is held; see grdSelectedItemsChanged.
        /// </summary>
        private void grdUserDeleted_SelectedItemsChanged(object sender, SelectedItemsChangedEventArgs args)
        {
            this.grdSelectedItemsChanged<RecycleBinFile>(grdUserDeleted, sender, args);
        }

        private void grdExpired_SelectedItemsChanged(object sender, SelectedItemsChangedEventArgs args)
        {
            this.grdSelectedItemsChanged<RecycleBinFile>(grdExpired, sender, args);
        }

        /// <summary>
        /// While Shift is held, makes the IsSelected flags match the grid's selected records. Each
        /// flagged item whose id (RecycleBinIntID or PurgeHistoryIntID) is not among the selected
        /// DataRecords is cleared, then the item of every selected DataRecord is flagged. Example:
        /// with A and B flagged, a Shift selection of B to D leaves B, C and D flagged and A
        /// cleared. Selected entries that are not DataRecords are skipped, and exceptions are
        /// swallowed.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void grdSelectedItemsChanged<T>(PFXDataGrid gridSelected, object sender, SelectedItemsChangedEventArgs args)
        {
            try
            {
                if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
                {
                    if (typeof(T) == typeof(RecycleBinFile))
                    {
                        var recList = (gridSelected.DataSource as BindingList<RecycleBinFile>).Where(x => x.IsSelected).ToList();
                        foreach (var rec in recList)
                        {
                            bool toDeselect = false;
                            foreach (var item in gridSelected.SelectedItems)
                            {
                                RecycleBinFile ri = null;
                               if (item is DataRecord)
                                {
                                    ri = (RecycleBinFile)(item as DataRecord).DataItem;

                                    if (ri.RecycleBinIntID == rec.RecycleBinIntID)
                                    {
                                        toDeselect = true;
                                        break;
                                    }
                                }
                            }
                            if (!toDeselect)
                            {
                                rec.IsSelected = false;
                            }
                        }
                        foreach (var item in gridSelected.SelectedItems)
                        {
                            RecycleBinFile ri = null;
                            if (item is DataRecord)
                            {
                                ri = (RecycleBinFile)(item as DataRecord).DataItem;
                                ri.IsSelected = true;
                            }
                        }
                    }
                    else if (typeof(T) == typeof(PurgeHistory))
                    {
                        var phList = (gridSelected.DataSource as BindingList<PurgeHistory>).Where(x => x.IsSelected).ToList();
                        foreach (var ph in phList)
                        {
                            bool toDeselect = false;
                            foreach (var item in gridSelected.SelectedItems)
                            {
                                PurgeHistory p = null;
                                if (item is DataRecord)
                                {
                                    p = (PurgeHistory)(item as DataRecord).DataItem;

                                    if (p.PurgeHistoryIntID == ph.PurgeHistoryIntID)
                                    {
                                        toDeselect = true;
                                        break;
                                    }
                                }
                            }
                            if (!toDeselect)
                            {
                                ph.IsSelected = false;
                            }
                        }
                        foreach (var item in gridSelected.SelectedItems)
                        {
                            PurgeHistory p = null;
                            if (item is DataRecord)
                            {
                                p = (PurgeHistory)(item as DataRecord).DataItem;
                                p.IsSelected = true;
                            }
                        }
                    }
                   
                }
            }
            catch 
            {
            }
        }

        /// <summary>
        /// A right click collapses the grid's ContextMenu and forces the clicked row to be flagged
        /// and selected. Record commands then include the row under the pointer as well as any rows
        /// already flagged.
        /// </summary>
        private void grdUserDeleted_MouseRightButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            grdUserDeleted.ContextMenu.Visibility = System.Windows.Visibility.Collapsed;
            this.gridPreviewMouseLeftButtonDown<RecycleBinFile>(sender, e, true);
        }

        private void grdExpired_MouseRightButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            grdExpired.ContextMenu.Visibility = System.Windows.Visibility.Collapsed;
            this.gridPreviewMouseLeftButtonDown<RecycleBinFile>(sender, e, true);
        }

        /// <summary>
        /// Cancels the grid's own record deletion without its prompt, so rows leave the grid only
        /// through the presenter's delete and a reload; the expired grid does the same.
        /// </summary>
        private void grdUserDeleted_RecordsDeleting(object sender, Infragistics.Windows.DataPresenter.Events.RecordsDeletingEventArgs e)
        {
            e.DisplayPromptMessage = false;
            e.Cancel = true;
        }

        private void grdExpired_RecordsDeleting(object sender, Infragistics.Windows.DataPresenter.Events.RecordsDeletingEventArgs e)
        {
            e.DisplayPromptMessage = false;
            e.Cancel = true;
        }

        /// <summary>
        /// For group rows keyed on Type, replaces the description with the file-type name of the
        /// first visible child plus a count. Example: three rows give the type name, then " (3" and
        /// the plural item text; one row uses the singular text. ModifyGroupByText runs first for
        /// every record, and any later failure is swallowed, leaving what it set.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void grdUserDeleted_InitializeRecord(object sender, Infragistics.Windows.DataPresenter.Events.InitializeRecordEventArgs e)
        {
            try
            {
                CommonHelper.ModifyGroupByText(ref e);

                if (e.Record != null &&  e.Record.RecordType == RecordType.GroupByField && e.Record.ViewableChildRecords != null && e.Record.ViewableChildRecords.Count > 0)
                {
                    var groupRecord = e.Record as GroupByRecord;
                    if (groupRecord == null) return;
                    string GroupByText = groupRecord.GroupByField.Name;

                    switch (GroupByText)
                    {
                        case "Type":
                            {
                                DataRecord record = (DataRecord)e.Record.ViewableChildRecords[0];
                                RecycleBinFile cache = (RecycleBinFile)record.DataItem;
                                string suffixText = string.Empty;
                                if (e.Record.ViewableChildRecords.Count > 1)
                                    suffixText = " (" + e.Record.ViewableChildRecords.Count + Melrilix.Document.Ui.Resources.Module.Grid_GroupByText_Items;
                                else
                                    suffixText = " (" + e.Record.ViewableChildRecords.Count + Melrilix.Document.Ui.Resources.Module.Grid_GroupByText_Item;

                                // The type is trimmed before lookup, and the first child's type
                                // stands for the whole group.
                                var fileType = FileTypeImageManager.GetImageType(cache.Type.Trim());
                                e.Record.Description = fileType.FileImageType + suffixText;
                            }
                            break;
                    }
                }
            }
            catch 
            {
            }
        }

        /// <summary>
        /// Same group description logic for the expired grid.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void grdExpired_InitializeRecord(object sender, Infragistics.Windows.DataPresenter.Events.InitializeRecordEventArgs e)
        {
            try
            {
                CommonHelper.ModifyGroupByText(ref e);

                if (e.Record != null && e.Record.RecordType == RecordType.GroupByField && e.Record.ViewableChildRecords != null && e.Record.ViewableChildRecords.Count > 0)
                {
                    var groupRecord = e.Record as GroupByRecord;
                    if (groupRecord == null) return;
                    string GroupByText = groupRecord.GroupByField.Name;

                    switch (GroupByText)
                    {
                        case "Type":
                            {
                                DataRecord record = (DataRecord)e.Record.ViewableChildRecords[0];
                                RecycleBinFile cache = (RecycleBinFile)record.DataItem;
                                string suffixText = string.Empty;
                                if (e.Record.ViewableChildRecords.Count > 1)
                                    suffixText = " (" + e.Record.ViewableChildRecords.Count + Melrilix.Document.Ui.Resources.Module.Grid_GroupByText_Items;
                                else
                                    suffixText = " (" + e.Record.ViewableChildRecords.Count + Melrilix.Document.Ui.Resources.Module.Grid_GroupByText_Item;

                                var fileType = FileTypeImageManager.GetImageType(cache.Type.Trim());
                                e.Record.Description = fileType.FileImageType + suffixText;
                            }
                            break;
                    }
                }
            }
            catch 
            {
            }
        }

        /// <summary>
        /// Prepares the header menu when a column header is right-clicked. The grid is the
        /// user-deleted one on tab 0 and the expired one otherwise, and the column is found by its
        /// displayed label text. A new HeaderContextMenu is then wired to the sort, group and
        /// column-chooser handlers. Clicks not on a LabelPresenter with content change nothing; a
        /// label that matches no column sets selectedHeaderField to null and builds no menu.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void OnHeaderContextMenuOpening(object sender, System.Windows.Controls.ContextMenuEventArgs e)
        {
            try
            {
            PFXDataGrid mydocGrid;
            if (tbViews.SelectedIndex == 0)
            {
                mydocGrid = grdUserDeleted;
            }
            else
            {
                mydocGrid = grdExpired;
            }

            if (!(e.Source is LabelPresenter) || (e.Source as LabelPresenter).Content == null)
            {
                return;
            }

            // Matching is by label text, so a header renamed through SetColumnHeader is found by
            // its new text.
            selectedHeaderField = HeaderContextMenuHelper.GetSelectedColumn(mydocGrid, Convert.ToString(((LabelPresenter)e.Source).Content, CultureInfo.CurrentCulture));
            if(selectedHeaderField == null)
            {
                return;
            }

                headerMenu = new HeaderContextMenu(mydocGrid);
               
                headerMenu.MnuAscending.Click += new System.Windows.RoutedEventHandler(MnuAscending_Click);
                headerMenu.MnuDescending.Click += new System.Windows.RoutedEventHandler(MnuDescending_Click);
                headerMenu.MnuUnGroupBy.Click += new System.Windows.RoutedEventHandler(MnuUnGroupBy_Click);
                headerMenu.MnuGroupBy.Click += new System.Windows.RoutedEventHandler(MnuGroupBy_Click);
                headerMenu.MnuUnGroupAll.Click += new System.Windows.RoutedEventHandler(MnuUnGroupAll_Click);
                headerMenu.MnuAddRemoveColumns.Click += new System.Windows.RoutedEventHandler(MnuAddRemoveColumns_Click);
                HeaderContextMenuHelper.SetGroupByMenuItem(headerMenu, mydocGrid, selectedHeaderField);
            }
            catch (Exception exception)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Recyclebin_Title, exception.Message);
            }
        }

        /// <summary>
        /// Opens the column chooser for the current tab and applies the result to both main grids,
        /// so they keep the same columns. The chooser gets the current grid's layout without the
        /// three Guid fields, plus the custom AssociatedPartner entry; a null result changes
        /// nothing. After each grid is updated, its ExpandableFieldRecordExpansionMode is stepped
        /// through Default and ShowExpansionIndicator and then set back to the mode read before.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void MnuAddRemoveColumns_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            PFXDataGrid mydocGrid;
            if (tbViews.SelectedIndex == 0)
            {
                mydocGrid = grdUserDeleted;
            }
            else
            {
                mydocGrid = grdExpired;
            }

            // Both values are read from the current tab's grid, so both grids end with that grid's
            // mode.
            ExpandableFieldRecordExpansionMode PreviousExpandableMode = mydocGrid.FieldSettings.ExpandableFieldRecordExpansionMode;
            ExpandableFieldRecordExpansionMode CurrentExpandableMode = mydocGrid.FieldSettings.ExpandableFieldRecordExpansionMode;
           
            try
            {
                List<LayoutInfo> glist = null;
              
                glist = GetGridLayoutInfo(mydocGrid, _isExpanded).ToList();

                glist = glist.Where(n => n.FieldName != "EntityGuid" && n.FieldName != "OfficeGuid" && n.FieldName != "BusinessUnitGuid").ToList();

                List<LayoutInfo> gcustomlist = GetCustomColumnList();

                BindingList<LayoutInfo> columns = _workItem.Services.Get<IDocumentCentralServices>().OpenWinChooseColumns(glist, "RecycleBin", gcustomlist, isCloudAndLocalManagedBothConfigured);
                if (columns != null)
                {
                    AddRemoveGridFields(columns, grdUserDeleted);

                 
                    grdUserDeleted.FieldSettings.ExpandableFieldRecordExpansionMode = ExpandableFieldRecordExpansionMode.Default;
                    grdUserDeleted.FieldSettings.ExpandableFieldRecordExpansionMode = ExpandableFieldRecordExpansionMode.ShowExpansionIndicator;
                    grdUserDeleted.FieldSettings.ExpandableFieldRecordExpansionMode = PreviousExpandableMode;

                    AddRemoveGridFields(columns, grdExpired);

                    grdExpired.FieldSettings.ExpandableFieldRecordExpansionMode = ExpandableFieldRecordExpansionMode.Default;
                    grdExpired.FieldSettings.ExpandableFieldRecordExpansionMode = ExpandableFieldRecordExpansionMode.ShowExpansionIndicator;
                    grdExpired.FieldSettings.ExpandableFieldRecordExpansionMode = CurrentExpandableMode;
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex,Melrilix.Document.Ui.Resources.Central.Recyclebin_Title);
            }
        }

        /// <summary>
        /// Applies the chosen columns to one grid. Fields in neither the default list nor the
        /// choice are removed, except the Guid fields, and also dropped from the saved layout.
        /// Chosen fields missing from the grid are inserted at their Order and added to the saved
        /// layout if absent, and existing fields are moved when their index differs from Order. If
        /// any field was added or removed, the layout is read back and reapplied; FieldListModified
        /// is then raised. Example: Name, Size and a non-default Notes, given Name and Size, lose
        /// Notes.
        /// </summary>
        public void AddRemoveGridFields(BindingList<LayoutInfo> layoutInformation, PFXDataGrid gridSelected)
        {
            var listOfRemovedFields = new List<LayoutInfo>();
            var allGridFieldNames = (from Field field in gridSelected.FieldLayouts[0].Fields
                                     select new LayoutInfo() { FieldName = field.Name });

            var existingLayout = RecycleBinGridInfo.GetRecycleBinDefaultFieldsList();

            // Default fields survive this step even when unchecked, because they are excluded
            // before the chosen list is; both Except calls compare entries with
            // FieldLayoutComparer.
            var removeFields = allGridFieldNames.Except(existingLayout, new FieldLayoutComparer()).Except(layoutInformation, new FieldLayoutComparer()).Select(e => e.FieldName).ToList();

            foreach (string columnName in removeFields)
            {
                if (columnName != "EntityGuid" && columnName != "OfficeGuid" && columnName != "BusinessUnitGuid")
                {
                    gridSelected.FieldLayouts[0].Fields.Remove(gridSelected.FieldLayouts[0].Fields[columnName]);
                    if (userSearchDetails.SearchGridLayoutInfo != null && userSearchDetails.SearchGridLayoutInfo.Count > 0 && userSearchDetails.SearchGridLayoutInfo[0].LayoutDetailsEntity != null)
                    {
                        var layoutDetails = from LayoutInfo layoutInfo in userSearchDetails.SearchGridLayoutInfo[0].LayoutDetailsEntity
                                            where layoutInfo.FieldName == columnName
                                            select layoutInfo;

                        if (layoutDetails != null && layoutDetails.Count() > 0)
                            userSearchDetails.SearchGridLayoutInfo[0].LayoutDetailsEntity.Remove(layoutDetails.ToArray()[0]);
                    }
                    // listOfRemovedFields gathers removed and added fields alike; any entry in it
                    // causes the rebuild below.
                    listOfRemovedFields.Add(new LayoutInfo() { FieldName = columnName, IsChecked = false });
                }
            }

            foreach (LayoutInfo layout in layoutInformation)
            {
                int? columnIndex = null;
                var existingField = from Field field in gridSelected.FieldLayouts[0].Fields
                                    where field.Name == layout.FieldName
                                    select field.Index;

                if (existingField != null && existingField.Count() > 0)
                    columnIndex = existingField.ToArray()[0];

                if (!columnIndex.HasValue)
                {
                    Field field = new Field();
                    field.Name = layout.FieldName;
                    field.Label = RecycleBinGridInfo.GetRecycleBinFieldDisplayName(layout.FieldName, layout.DisplayName);
                    field.Settings.CellMinWidth = layout.MinWidth;
                    field.Settings.LabelWidth = layout.Width;
                    field.Settings.CellWidth = layout.Width;

                    if (!string.IsNullOrEmpty(layout.CellValuePresenterStyle))
                        field.Settings.CellValuePresenterStyle = (Style)gridSelected.FindResource(layout.CellValuePresenterStyle);
                   
                    if (field.Name != "EntityGuid" && field.Name != "OfficeGuid" && field.Name != "BusinessUnitGuid")
                        field.Settings.LabelPresenterStyle = (Style)this.Resources["customLabelPresenter"];

                    if (layout.FieldName == "Name")
                        field.Settings.GroupByEvaluator = new FileNameGroupEvaluator();
                    else if (layout.FieldName == "Size")
                        field.Settings.GroupByEvaluator = new FileSizeGroupEvaluator();
                    else if (layout.FieldName == "DateModified" | layout.FieldName == "DateDeleted" | layout.FieldName == "DateCreated" | layout.FieldName == "DeletedDtTm" | layout.FieldName == "LastUpdatedDtTm" | layout.FieldName == "PurgedDtTm")
                    {
                        field.Settings.GroupByEvaluator = new DateGroupEvaluator();

                    }
                    else if (layout.FieldName == "StorageArea")
                    {
                        field.Settings.CellValuePresenterStyle = CacheManager.GetResourceFromDocumentStyle()["StorageAreaTemplate"] as System.Windows.Style;
                        field.Settings.GroupByEvaluator = new StorageAreaGroupEvaluator();
                    }
                    
                    // Order is used directly as the insert position, so the new field lands at
                    // that index among the current fields.
                    gridSelected.FieldLayouts[0].Fields.Insert(layout.Order, field);

                    if (userSearchDetails.SearchGridLayoutInfo != null && userSearchDetails.SearchGridLayoutInfo.Count > 0 && userSearchDetails.SearchGridLayoutInfo[0].LayoutDetailsEntity != null)
                    {
                        var layoutDetails = from LayoutInfo layoutInfo in userSearchDetails.SearchGridLayoutInfo[0].LayoutDetailsEntity
                                            where layoutInfo.FieldName == layout.FieldName
                                            select layoutInfo;

                        if (layoutDetails == null || !(layoutDetails.Count() > 0))
                            userSearchDetails.SearchGridLayoutInfo[0].LayoutDetailsEntity.Insert(layout.Order, layout);
                    }
                    layout.IsChecked = true;
                    listOfRemovedFields.Add(layout);
                }
                else
                {
                    Field field = gridSelected.FieldLayouts[0].Fields[columnIndex.Value];
                    // A move alone adds nothing to listOfRemovedFields, so a reorder triggers no
                    // rebuild.
                    if (field.Index != layout.Order)
                    {
                        gridSelected.FieldLayouts[0].Fields.RemoveAt(columnIndex.Value);
                        gridSelected.FieldLayouts[0].Fields.Insert(layout.Order, field);
                    }
                }
              
            }

            // The grid is bound to an empty list while AssignGridLayout rebuilds it from its own
            // current layout, and the original data source is then put back.
            if (listOfRemovedFields.Count > 0)
            {
                LayoutInfoList sortList = GetGridLayoutInfo(gridSelected, _isExpanded);
                var dataSource = gridSelected.DataSource;
                gridSelected.DataSource = new BindingList<RecycleBinFile>();
                Style[] style = { (System.Windows.Style)this.Resources["customLabelPresenter"], (System.Windows.Style)this.Resources["headerChkBoxStyle"] };
                AssignGridLayout(sortList, gridSelected, style, _isExpanded);
                gridSelected.DataSource = dataSource;

            }

            // Raised only for a non-empty choice and when there is at least one subscriber; the
            // payload holds just the entries marked IsChecked.
            if (layoutInformation != null && layoutInformation.Count > 0)
            {
                if (FieldListModified != null)
                    FieldListModified(this, new DataEventArgs<List<LayoutInfo>>(layoutInformation.Where(n => n.IsChecked).ToList()));
            }
        }

        /// <summary>
        /// Published by the composite UI event broker on the FieldListModified topic, to descendant
        /// work items.
        /// </summary>
        [EventPublication("topic://FieldListModified", PublicationScope.Descendants)]
        public event EventHandler<DataEventArgs<System.Collections.Generic.List<LayoutInfo>>> FieldListModified;

        /// <summary>
        /// Reads a grid's first field layout back into a LayoutInfo list with one checked entry per
        /// field. Each entry holds the name, label text, group flag, minimum width, the window's
        /// expanded state, a cell style key from GetCellValuePresenterStyle, and a sort letter.
        /// Order starts as the field's Index and is then corrected by UpdateColumnOrder from the
        /// column positions in the grid's saved customizations. AssignGridLayout and
        /// UpdateSearchGridLayout use the result.
        /// </summary>
        public LayoutInfoList GetGridLayoutInfo(PFXDataGrid gridSelected, bool isExpanded)
        {
            LayoutInfo layout = null;
            LayoutInfoList layoutInfoList = new LayoutInfoList();

            foreach (Field field in gridSelected.FieldLayouts[0].Fields)
            {
                layout = new LayoutInfo();
                layout.IsChecked = true;
                layout.FieldName = field.Name;
                layout.DisplayName = Convert.ToString(field.Label, CultureInfo.CurrentCulture);
                layout.IsGroupBy = field.IsGroupBy;
                layout.MinWidth = field.Settings.CellMinWidth;
                layout.IsExpanded = isExpanded;
                // A NaN label width, meaning no explicit width, is stored as 0.
                if (layout.Width == 0)
                    layout.Width = double.IsNaN(field.Settings.LabelWidth) ? 0 : field.Settings.LabelWidth;

                layout.CellValuePresenterStyle = GetCellValuePresenterStyle(field.Name);

                layout.Order = field.Index;
                // The letters A, D and N are what AssignGridLayout reads back; any other status is
                // saved as N.
                switch (field.SortStatus)
                {
                    case SortStatus.Ascending:
                        layout.SortBy = 'A';
                        break;
                    case SortStatus.Descending:
                        layout.SortBy = 'D';
                        break;
                    case SortStatus.NotSorted:
                        layout.SortBy = 'N';
                        break;
                    default:
                        layout.SortBy = 'N';
                        break;
                }

                layoutInfoList.Add(layout);
            }

            this.UpdateColumnOrder(layoutInfoList, gridSelected);

            return layoutInfoList;
        }

        /// <summary>
        /// Maps a field name to the resource key saved in its layout entry, so the key follows the
        /// field name, not the style the field has now. AssignGridLayout later looks these keys up
        /// with FindResource, so they must exist in the grid's resources.
        /// </summary>
        private string GetCellValuePresenterStyle(string fieldName)
        {
            switch (fieldName)
            {
                case "Name":
                    {
                        return "RecycleBinFileTypeImage";
                    }

                case "Type":
                    {
                        return "FileTypeTemplateWithToolTip";
                    }
                case "Size":
                    {
                        return "ToolTipWithRightAlign";
                    }
                default:
                    {
                        return "ToolTipStyle";
                    }
            }
        }

        /// <summary>
        /// Corrects each entry's Order from the grid's saved customization XML. Under
        /// /xamDataPresenter/fieldLayouts/fieldLayout/fields, each node's column attribute becomes
        /// the Order of the entry whose FieldName equals the node's name. Example: Name with column
        /// 2 and Size with column 0 give Name.Order 2 and Size.Order 0. The first node without a
        /// column value ends the pass, leaving later entries at their Index, and any exception
        /// stops the pass the same way.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void UpdateColumnOrder(LayoutInfoList layoutInfoList, PFXDataGrid gridSelected)
        {
            try
            {
                string xml = gridSelected.SaveCustomizations();
                XmlDocument doc = new XmlDocument();
                    doc.LoadXml(xml);

                if (xml == null) return;
                   
                // SelectSingleNode takes the first fieldLayout only.
                XmlNode nodes = doc.SelectSingleNode("/xamDataPresenter/fieldLayouts/fieldLayout/fields");

                if (!(nodes != null && nodes.ChildNodes != null && nodes.ChildNodes.Count > 0)) return;
                   
                foreach (XmlNode node in nodes)
                {
                    if (node.Attributes["column"] == null || string.IsNullOrEmpty(node.Attributes["column"].Value)) return;
                        
                    var existingField = from LayoutInfo n in layoutInfoList
                                        where n.FieldName == Convert.ToString(node.Attributes["name"].Value, CultureInfo.CurrentCulture)
                                        select (n);

                    if (existingField != null && existingField.Count() > 0)
                        (existingField.ToArray()[0]).Order = Convert.ToInt32(node.Attributes["column"].Value, CultureInfo.CurrentCulture);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Ungroups every column of the current tab's grid, then shows or hides the top panel
        /// buttons depending on whether any grouping remains.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void MnuUnGroupAll_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                if (tbViews.SelectedIndex == 0)
                {
                    HeaderContextMenuHelper.MnuGroupUnGroup(grdUserDeleted, "UnGroupByAll", selectedHeaderField);
                    TopPanelHelper.ShowTopButtons(grdUserDeleted.DefaultFieldLayout.HasGroupBySortFields, this.lstTopPanel);
                }
                else
                {
                    HeaderContextMenuHelper.MnuGroupUnGroup(grdExpired, "UnGroupByAll", selectedHeaderField);
                    TopPanelHelper.ShowTopButtons(grdExpired.DefaultFieldLayout.HasGroupBySortFields, this.lstTopPanelExp);
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Recyclebin_Title, ex.Message);
            }
        }

        /// <summary>
        /// Removes grouping by the right-clicked column on the current tab's grid and updates the
        /// top panel the same way.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void MnuUnGroupBy_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                if (tbViews.SelectedIndex == 0)
                {
                    HeaderContextMenuHelper.MnuGroupUnGroup(grdUserDeleted, "UnGroupBy", selectedHeaderField);
                    TopPanelHelper.ShowTopButtons(grdUserDeleted.DefaultFieldLayout.HasGroupBySortFields, this.lstTopPanel);
                }
                else
                {
                    HeaderContextMenuHelper.MnuGroupUnGroup(grdExpired, "UnGroupBy", selectedHeaderField);
                    TopPanelHelper.ShowTopButtons(grdExpired.DefaultFieldLayout.HasGroupBySortFields, this.lstTopPanelExp);
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Recyclebin_Title, ex.Message);
            }
        }

        /// <summary>
        /// Groups the current tab's grid by the right-clicked column and updates its top panel.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void MnuGroupBy_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                if (tbViews.SelectedIndex == 0)
                {
                    HeaderContextMenuHelper.MnuGroupUnGroup(grdUserDeleted, "GroupBy", selectedHeaderField);
                    TopPanelHelper.ShowTopButtons(grdUserDeleted.DefaultFieldLayout.HasGroupBySortFields, this.lstTopPanel);
                }
                else
                {
                    HeaderContextMenuHelper.MnuGroupUnGroup(grdExpired, "GroupBy", selectedHeaderField);
                    TopPanelHelper.ShowTopButtons(grdExpired.DefaultFieldLayout.HasGroupBySortFields, this.lstTopPanelExp);
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Recyclebin_Title, ex.Message);
            }
        }

        /// <summary>
        /// Sorts the current tab's grid by the right-clicked column, descending; tab 0 means the
        /// user-deleted grid and any other tab the expired grid.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void MnuDescending_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                if (tbViews.SelectedIndex == 0)
                {
                    HeaderContextMenuHelper.ContextMenuAscDesc(this.grdUserDeleted, "Descending", selectedHeaderField);
                }
                else
                {
                    HeaderContextMenuHelper.ContextMenuAscDesc(this.grdExpired, "Descending", selectedHeaderField);
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Recyclebin_Title, ex.Message);
            }
        }

        /// <summary>
        /// Ascending counterpart of MnuDescending_Click.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void MnuAscending_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                if (tbViews.SelectedIndex == 0)
                {
                    HeaderContextMenuHelper.ContextMenuAscDesc(this.grdUserDeleted, "Ascending", selectedHeaderField);

                }
                else
                {
                    HeaderContextMenuHelper.ContextMenuAscDesc(this.grdExpired, "Ascending", selectedHeaderField);
                
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Recyclebin_Title, ex.Message);
            }
        }

        /// <summary>
        /// Enables items 1 to 3 of a header menu: item 1 when the column is not grouped, item 2
        /// when it is, and item 3 when the grid's first layout has any group-by field. A null
        /// column leaves the items unchanged.
        /// </summary>
        public void SetGroupByMenuItem(ContextMenu menu, PFXDataGrid grid, Field selectedColumn)
        {
            if (selectedColumn != null)
            {
                ((System.Windows.Controls.MenuItem)menu.Items[1]).IsEnabled = !(selectedColumn.IsGroupBy);
                ((System.Windows.Controls.MenuItem)menu.Items[2]).IsEnabled = selectedColumn.IsGroupBy;

                if (grid.FieldLayouts[0].HasGroupBySortFields)
                    ((System.Windows.Controls.MenuItem)menu.Items[3]).IsEnabled = true;
                else
                    ((System.Windows.Controls.MenuItem)menu.Items[3]).IsEnabled = false;
            }
        }

        /// <summary>
        /// After a yes/no prompt, restores every recycle bin file for the current firm, provided
        /// either grid shows at least one record. The wait cursor and progress bar cover the
        /// restore and reloads, and the bar ends in finally even if they fail. Each grid reload
        /// runs only for the selected tab; the space bar is refreshed and DocumentsRestored is
        /// fired. Errors are shown under the recycle bin title, with DocumentUIException going
        /// through its own overload.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void btnRestoreAll_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                if (grdUserDeleted.Records.Count > 0 || grdExpired.Records.Count > 0)
                {
                    var mbResult = ExceptionHelper.DisplayYesNoMessage(Melrilix.Document.Ui.Resources.Central.Recyclebin_Title,Melrilix.Document.Ui.Resources.Central.RecycleBin_Msg_RestoreConfirmation);
                    if (mbResult == PFXMessageBoxResult.Yes)
                    {
                        using (new PfxCursorManager())
                        {
                            try
                            {
                                try
                                {
                                    ProgressBarExecution.ShowProgressBar();

                                    _presenter.RestoreAllFiles(MELRILIX.Document.UI.Common.UIClasses.DocumentHelper.GetUser().FirmIntID, _workItem);

                                    LoadUserRecycleBin();
                                    LoadExpiryRecycleBin();
                                    LoadSpaceUsed();
                                    FireRestoreEvent();
                                }
                                finally
                                {
                                    ProgressBarExecution.EndProgressBar();
                                }
                            }
                            catch (DocumentUIException duiEx)
                            {
                                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Recyclebin_Title, duiEx);
                            }
                            catch (Exception ex)
                            {
                                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Recyclebin_Title, ex.Message);
                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Recyclebin_Title, ex.Message);
            }
        }

        /// <summary>
        /// Permanently deletes everything after a yes/no prompt, under the same record-count check
        /// as Restore All. It shows no progress bar or cursor and fires no event; the selected
        /// tab's grid and the space bar are reloaded.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void btnEmptyAll_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                if (grdUserDeleted.Records.Count > 0 || grdExpired.Records.Count > 0)
                {
                    var mbResult = ExceptionHelper.DisplayYesNoMessage(Melrilix.Document.Ui.Resources.Central.Recyclebin_Title,Melrilix.Document.Ui.Resources.Central.RecycleBin_Msg_EmptyRecycleBinConfirmation);
                    if (mbResult == PFXMessageBoxResult.Yes)
                    {
                        _presenter.DeleteAllFiles();
                        LoadUserRecycleBin();
                        LoadExpiryRecycleBin();
                        LoadSpaceUsed();
                    }
                }
            }
            catch (DocumentUIException duiEx)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Recyclebin_Title, duiEx);
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Recyclebin_Title, ex.Message);
            }
        }

        /// <summary>
        /// Opens the auto-purge settings and then redraws the space bar, whose limit comes from the
        /// recycle bin configuration.
        /// </summary>
        private void btnRecyclebinConfig_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            _presenter.ShowAutoPurgeDialog();
            LoadSpaceUsed();
        }

        /// <summary>
        /// Reacts to tab changes. Tabs 0 and 1 show the space bar, clear the static filter list,
        /// reload their grid and the space figures, and set Restore All from hasEditPermission. Tab
        /// 2 hides the space bar and uses the same permission; tab 3 hides it and turns Restore All
        /// off. Any index other than 0, 2 and 3 takes the expired-grid branch.
        /// </summary>
        private void tbViews_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (tbViews.SelectedIndex == 0)
            {
                stsbarSpaceUsed.Visibility = System.Windows.Visibility.Visible;
                ColumnValue.RecycleBinFilterList = new List<FilterData>();
                LoadUserRecycleBin();
                LoadSpaceUsed();
                btnRestoreAll.IsEnabled = hasEditPermission;
            }
            else if (tbViews.SelectedIndex == 2 || tbViews.SelectedIndex == 3)
            {
                stsbarSpaceUsed.Visibility = System.Windows.Visibility.Collapsed;

                if (tbViews.SelectedIndex == 3)
                {
                    btnRestoreAll.IsEnabled = false;
                }
                else
                {
                    btnRestoreAll.IsEnabled = hasEditPermission;
                }
            }
            else
            {
                stsbarSpaceUsed.Visibility = System.Windows.Visibility.Visible;
                ColumnValue.RecycleBinFilterList = new List<FilterData>();
                LoadExpiryRecycleBin();
                LoadSpaceUsed();
                btnRestoreAll.IsEnabled = hasEditPermission;
            }
        }

        /// <summary>
        /// Checking the header checkbox flags every row of the current tab's grid; tabs other than
        /// 0 and 1 are ignored.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void ChkSelectAll_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                if (tbViews.SelectedIndex == 0)
                {
                    selectItems(sender, grdUserDeleted);
                }
                else if (tbViews.SelectedIndex == 1)
                {
                    selectItems(sender, grdExpired);
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex,Melrilix.Document.Ui.Resources.Central.Recyclebin_Title);
            }
        }

        /// <summary>
        /// Clearing the header checkbox unflags every row of the current tab's grid and records the
        /// header as not selected.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void ChkSelectAll_UnChecked(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                if (tbViews.SelectedIndex == 0)
                {
                    unSelectItems(sender, grdUserDeleted);
                }
                else if (tbViews.SelectedIndex == 1)
                {
                    unSelectItems(sender, grdExpired);
                }
                _headerCheckBoxInfo.IsSelectAll = false;
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex,Melrilix.Document.Ui.Resources.Central.Recyclebin_Title);
            }
        }

        /// <summary>
        /// Restores the flagged rows of the user-deleted grid after a yes/no prompt. An active
        /// record must exist, but the rows sent are those with IsSelected set, not the active one.
        /// The restore runs for the current user id under the wait cursor and progress bar, and the
        /// grid reload, space bar and DocumentsRestored event follow. With no flagged rows an empty
        /// list goes to the presenter.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void UserRestore_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                var mbResult = ExceptionHelper.DisplayYesNoMessage(Melrilix.Document.Ui.Resources.Central.Recyclebin_Title,Melrilix.Document.Ui.Resources.Central.RecycleBin_Msg_RestoretoOriginalLocation);
                if (mbResult == PFXMessageBoxResult.Yes)
                {
                    if (grdUserDeleted.ActiveRecord != null)
                    {
                        var list = new RecycleBinList();
                        foreach (var rec in grdUserDeleted.DataSource as BindingList<RecycleBinFile>)
                        {
                            if (rec.IsSelected) list.Add(rec);
                        }

                        using (new PfxCursorManager())
                        {
                            try
                            {
                                try
                                {
                                    ProgressBarExecution.ShowProgressBar();

                                    _presenter.RestoreFiles(list, MELRILIX.Document.UI.Common.UIClasses.DocumentHelper.GetUser().UserIntID, _workItem);

                                    LoadUserRecycleBin();
                                    RecycleBinContextMenu contextMenu = new RecycleBinContextMenu();
                                    contextMenu.ReBindRecycleBinList += new EventHandler<DataEventArgs<BindingList<RecycleBinFile>>>(filterMenu_ReBindRecycleBinList);
                                    LoadSpaceUsed();
                                    FireRestoreEvent();
                                }
                                finally
                                {
                                    ProgressBarExecution.EndProgressBar();
                                }
                            }
                            catch (DocumentUIException duiEx)
                            {
                                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Recyclebin_Title, duiEx);
                            }
                            catch (Exception ex)
                            {
                                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Recyclebin_Title, ex.Message);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Recyclebin_Title, ex.Message);
            }
        }

        /// <summary>
        /// Permanently deletes the flagged rows of the user-deleted grid after a yes/no prompt,
        /// provided an active record exists, then reloads the grid and the space figures.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void UserDelete_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                var mbResult = ExceptionHelper.DisplayYesNoMessage(Melrilix.Document.Ui.Resources.Central.Recyclebin_Title,Melrilix.Document.Ui.Resources.Central.RecycleBin_Msg_Deleteperemnantly);
                if (mbResult == PFXMessageBoxResult.Yes)
                {
                    if (grdUserDeleted.ActiveRecord != null)
                    {
                        var list = new RecycleBinList();
                        foreach (var rec in grdUserDeleted.DataSource as BindingList<RecycleBinFile>)
                        {
                            if (rec.IsSelected) list.Add(rec);
                        }
                        _presenter.DeleteFiles(list);
                        LoadUserRecycleBin();
                        LoadSpaceUsed();
                    }
                }
            }
            catch (DocumentUIException duiEx)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Recyclebin_Title, duiEx);
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Recyclebin_Title, ex.Message);
            }
        }

        /// <summary>
        /// Opens the history of the active record by its FileGUID and Name; unlike restore and
        /// delete, it ignores the flags.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void UserHistory_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                if (grdUserDeleted.ActiveRecord != null)
                {
                    var record = (grdUserDeleted.ActiveRecord as DataRecord).DataItem as RecycleBinFile;
                    _workItem.Services.Get<IDocumentCentralServices>().ShowHistory(record.FileGUID, record.Name);
                }
            }
            catch (DocumentUIException duiEx)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Recyclebin_Title, duiEx);
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Recyclebin_Title, ex.Message);
            }
        }

        /// <summary>
        /// Opens properties for the active record, passing a single Metadata that carries only its
        /// FileGUID.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void UserProperties_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                if (grdUserDeleted.ActiveRecord != null)
                {
                    var state = new StateInfo
                    {
                        CurrentUser = MELRILIX.Document.UI.Common.UIClasses.DocumentHelper.GetUser(),
                        Documents =
                            new MetadataList
                            {
                                new Metadata
                                {
                                    FileGUID = ((grdUserDeleted.ActiveRecord as DataRecord).DataItem as RecycleBinFile).FileGUID
                                }
                            }
                    };
                    _workItem.Services.Get<IDocumentCentralServices>().ShowProperties(state);
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex,Melrilix.Document.Ui.Resources.Central.Recyclebin_Title);
            }
        }

        /// <summary>
        /// Expired-grid counterpart of UserRestore_Click; only the expired grid is reloaded
        /// afterwards.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void ExpiredRestore_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                var mbResult = ExceptionHelper.DisplayYesNoMessage(Melrilix.Document.Ui.Resources.Central.Recyclebin_Title,Melrilix.Document.Ui.Resources.Central.RecycleBin_Msg_RestoretoOriginalLocation);
                if (mbResult == PFXMessageBoxResult.Yes)
                {
                    if (grdExpired.ActiveRecord != null)
                    {
                        var list = new RecycleBinList();
                        foreach (var rec in grdExpired.DataSource as BindingList<RecycleBinFile>)
                        {
                            if (rec.IsSelected) list.Add(rec);
                        }

                        using (new PfxCursorManager())
                        {
                            try
                            {
                                try
                                {
                                    ProgressBarExecution.ShowProgressBar();

                                    _presenter.RestoreFiles(list, MELRILIX.Document.UI.Common.UIClasses.DocumentHelper.GetUser().UserIntID, _workItem);

                                    LoadExpiryRecycleBin();
                                    LoadSpaceUsed();
                                    FireRestoreEvent();
                                }
                                finally
                                {
                                    ProgressBarExecution.EndProgressBar();
                                }
                            }
                            catch (DocumentUIException duiEx)
                            {
                                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Recyclebin_Title, duiEx);
                            }
                            catch (Exception ex)
                            {
                                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Recyclebin_Title, ex.Message);
                            }
                        }
                    }
                }
            }
            catch (DocumentUIException duiEx)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Recyclebin_Title, duiEx);
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Recyclebin_Title, ex.Message);
            }
        }

        /// <summary>
        /// Expired-grid counterpart of UserDelete_Click.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void ExpiredDelete_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                var mbResult = ExceptionHelper.DisplayYesNoMessage(Melrilix.Document.Ui.Resources.Central.Recyclebin_Title,Melrilix.Document.Ui.Resources.Central.RecycleBin_Msg_Deleteperemnantly);
                if (mbResult == PFXMessageBoxResult.Yes)
                {
                    if (grdExpired.ActiveRecord != null)
                    {
                        var list = new RecycleBinList();
                        foreach (var rec in grdExpired.DataSource as BindingList<RecycleBinFile>)
                        {
                            if (rec.IsSelected) list.Add(rec);
                        }
                        _presenter.DeleteFiles(list);
                        LoadExpiryRecycleBin();
                        LoadSpaceUsed();
                    }
                }

            }
            catch (DocumentUIException duiEx)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Recyclebin_Title, duiEx);
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Recyclebin_Title, ex.Message);
            }
        }

        /// <summary>
        /// Expired-grid counterpart of UserHistory_Click.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void ExpiredHistory_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                if (grdExpired.ActiveRecord != null)
                {
                    var record = (grdExpired.ActiveRecord as DataRecord).DataItem as RecycleBinFile;
                    _workItem.Services.Get<IDocumentCentralServices>().ShowHistory(record.FileGUID, record.Name);
                }
            }
            catch (DocumentUIException duiEx)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Recyclebin_Title, duiEx);
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Recyclebin_Title, ex.Message);
            }
        }

        /// <summary>
        /// Expired-grid counterpart of UserProperties_Click.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void ExpiredProperties_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                if (grdExpired.ActiveRecord != null)
                {
                    var state = new StateInfo
                    {
                        CurrentUser = MELRILIX.Document.UI.Common.UIClasses.DocumentHelper.GetUser(),
                        Documents =
                            new MetadataList
                            {
                                new Metadata
                                {
                                    FileGUID = ((grdExpired.ActiveRecord as DataRecord).DataItem as RecycleBinFile).FileGUID
                                }
                            }
                    };
                    _workItem.Services.Get<IDocumentCentralServices>().ShowProperties(state);
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex,Melrilix.Document.Ui.Resources.Central.Recyclebin_Title);
            }
        }

        /// <summary>
        /// Prints the flagged rows of the user-deleted grid. The grid's layout is copied onto
        /// grdUserDeletedSelectedRows without styles, and that grid is bound to the flagged items.
        /// If it then has records it is printed; otherwise the whole grid is. Example: with no
        /// flagged rows, every row is printed.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void UserDeletedPrint_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                if (grdUserDeleted.Records != null && grdUserDeleted.Records.Count > 0)
                {
                    // With null styles the copy gets the same columns and sorting but no header or
                    // checkbox styles.
                    LayoutInfoList glist = GetGridLayoutInfo(grdUserDeleted, _isExpanded);
                    this.AssignGridLayout(glist, grdUserDeletedSelectedRows, null, _isExpanded);
                    SetSelectedRowsGrid(grdUserDeleted, grdUserDeletedSelectedRows);

                    if (grdUserDeletedSelectedRows.Records != null && grdUserDeletedSelectedRows.Records.Count > 0)
                        DataGridCommands.Print.Execute(null, grdUserDeletedSelectedRows);
                    else
                    {
                        // Print on this grid is handled by this very method, so the binding is
                        // removed while the command runs on the grid. This keeps the command from
                        // coming back here; the binding is added again afterwards.
                        grdUserDeleted.CommandBindings.Remove(_printUserDeletedCommandBinding);
                        DataGridCommands.Print.Execute(null, grdUserDeleted);
                        grdUserDeleted.CommandBindings.Add(_printUserDeletedCommandBinding);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex,Melrilix.Document.Ui.Resources.Central.Recyclebin_Title);
            }
        }

        /// <summary>
        /// Exports the flagged rows of the user-deleted grid to CSV; Ctrl+E on tab 0 also lands
        /// here.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void UserDeletedExport_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                ExportMeta(grdUserDeleted, grdUserDeletedSelectedRows);                
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex,Melrilix.Document.Ui.Resources.Central.Recyclebin_Title);
            }
        }

        /// <summary>
        /// Expired-grid counterpart of UserDeletedPrint_Click.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void ExpiredPrint_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                if (grdExpired.Records != null && grdExpired.Records.Count > 0)
                {
                    LayoutInfoList glist = GetGridLayoutInfo(grdExpired, _isExpanded);
                    this.AssignGridLayout(glist, grdExpiredSelectedRows, null, _isExpanded);
                    SetSelectedRowsGrid(grdExpired, grdExpiredSelectedRows); 

                    if (grdExpiredSelectedRows.Records != null && grdExpiredSelectedRows.Records.Count > 0)
                        DataGridCommands.Print.Execute(null, grdExpiredSelectedRows);
                    else
                    {
                        grdExpired.CommandBindings.Remove(_printExpiredCommandBinding);
                        DataGridCommands.Print.Execute(null, grdExpired);
                        grdExpired.CommandBindings.Add(_printExpiredCommandBinding);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex,Melrilix.Document.Ui.Resources.Central.Recyclebin_Title);
            }
        }

        /// <summary>
        /// Expired-grid counterpart of UserDeletedExport_Click, also reached by Ctrl+E on tab 1.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void ExpiredExport_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                ExportMeta(grdExpired, grdExpiredSelectedRows);                
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex,Melrilix.Document.Ui.Resources.Central.Recyclebin_Title);
            }
        }

        /// <summary>
        /// Asks for a file name and writes the grid's flagged rows as CSV. The dialog adds no
        /// extension, so the name is used as typed, and the export runs only when it ends in .csv
        /// in any letter case. Example: "report.CSV" exports and "report.txt" writes nothing. The
        /// layout is copied to the selected-rows grid, which is bound to the flagged items, and
        /// each record is converted by DocumentRecycleBinGridExporter.CsvConverter. Unlike print,
        /// there is no fall-back to all rows; Cancel returns without change.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void ExportMeta(PFXDataGrid grid, PFXDataGrid gridSelectedRows)
        {
            try
            {
                string filename, extension;

                string CSVExtensions = string.Empty;
                string TXTExtensions = string.Empty;
                string MDBExtensions = string.Empty;
                string gridExportExtensions = string.Empty;

                using (System.Windows.Forms.SaveFileDialog dlg = new System.Windows.Forms.SaveFileDialog())
                {
                    CSVExtensions = "csv";
                    dlg.AddExtension = false;
                    dlg.AutoUpgradeEnabled = true;
                    dlg.ValidateNames = true;
                    // Example: the filter reads "csv file (*.csv)|*.csv|All files (*.*)|*.*".
                    dlg.Filter = (CSVExtensions) + " file (*." + (CSVExtensions) + ")|*." + (CSVExtensions) + "|All files (*.*)|*.*";
                    
                    if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.Cancel)
                    {
                        return;
                    }

                    filename = dlg.FileName;
                    extension = new FileInfo(filename).Extension;
                }

                if (extension.Trim().Equals(".csv", StringComparison.OrdinalIgnoreCase))
                {
                    LayoutInfoList glist = GetGridLayoutInfo(grid, _isExpanded);
                    this.AssignGridLayout(glist, gridSelectedRows, null, _isExpanded);
                    SetSelectedRowsGrid(grid, gridSelectedRows); 

                    ExportCsv.ExportToCSV(gridSelectedRows, filename
                                                    , new CsvRecordDelegate(DocumentRecycleBinGridExporter.CsvConverter));
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex, Melrilix.Document.Ui.Resources.Central.DocSearch_Title);
            }
        }

        /// <summary>
        /// Binds the copy grid to a plain List of the flagged items, in the source list's order.
        /// </summary>
        private void SetSelectedRowsGrid(PFXDataGrid grd, PFXDataGrid grdSelectedRows)
        {
            grdSelectedRows.DataSource = (grd.DataSource as BindingList<RecycleBinFile>).Where(x => x.IsSelected).ToList();
        }

        /// <summary>
        /// A click on a column's filter icon opens the filter menu for that column.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void Image_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                Image filterButton = sender as Image;
                ShowContextMenu(filterButton);
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex,Melrilix.Document.Ui.Resources.Central.Recyclebin_Title);
            }
        }

        /// <summary>
        /// Chooses a filter menu kind from the icon's Tag: file name, size, the date menu for
        /// DateDeleted, DateModified and DateCreated alike, and Other for the rest. The menu gets a
        /// fresh list from the presenter for the current tab (user-deleted on tab 0, expired
        /// otherwise), which also refreshes the AssociatedPartner header text. The rebind handler
        /// is attached after ShowFilterMenu returns, so only rebinds raised after that reach the
        /// grid.
        /// </summary>
        private void ShowContextMenu(Image filterButton)
        {
            RecycleBinContextMenu.FilterMenuType contextMenuFor = RecycleBinContextMenu.FilterMenuType.Other;
            if (RecycleBinContextMenu.FileName == Convert.ToString(filterButton.Tag, CultureInfo.CurrentCulture))
            {
                contextMenuFor = RecycleBinContextMenu.FilterMenuType.FileNameMenu;
            }
            else if (RecycleBinContextMenu.Size == Convert.ToString(filterButton.Tag, CultureInfo.CurrentCulture))
            {
                contextMenuFor = RecycleBinContextMenu.FilterMenuType.FileSizeMenu;
            }
            else if (RecycleBinContextMenu.DateDeleted == Convert.ToString(filterButton.Tag, CultureInfo.CurrentCulture))
            {
                contextMenuFor = RecycleBinContextMenu.FilterMenuType.DateModifiedMenu;
            }
            else if (RecycleBinContextMenu.DateModified == Convert.ToString(filterButton.Tag, CultureInfo.CurrentCulture))
            {
                contextMenuFor = RecycleBinContextMenu.FilterMenuType.DateModifiedMenu;
            }
            else if (RecycleBinContextMenu.DateCreated == Convert.ToString(filterButton.Tag, CultureInfo.CurrentCulture))
            {
                contextMenuFor = RecycleBinContextMenu.FilterMenuType.DateModifiedMenu;
            }

            else
            {
                contextMenuFor = RecycleBinContextMenu.FilterMenuType.Other;
            }

            RecycleBinContextMenu contextMenu = new RecycleBinContextMenu();

            if (tbViews.SelectedIndex == 0)
            {
                contextMenu.ShowFilterMenu(filterButton, contextMenuFor, _presenter.GetRecycleBin(DeleteMode.UserDelete, out _clientStaffAssignmentName).ToBindingList(), this);
            }
            else
            {
                contextMenu.ShowFilterMenu(filterButton, contextMenuFor, _presenter.GetRecycleBin(DeleteMode.Expiry, out _clientStaffAssignmentName).ToBindingList(), this);
            }

            contextMenu.ReBindRecycleBinList += new EventHandler<DataEventArgs<BindingList<RecycleBinFile>>>(filterMenu_ReBindRecycleBinList);
        }

        /// <summary>
        /// Shows recycle bin usage against its limit, read from the auto-purge configuration
        /// through a presenter that is disposed right away. Bytes are divided by 1048576 (1024 ×
        /// 1024) to get megabytes, and the used figure is rounded to two places. The bar shows the
        /// percent used and turns yellow above 75 and red from 90. Example: 52428800 of 104857600
        /// bytes gives 50 MB of 100 and 50 percent with the first colour; 94371840 bytes would give
        /// 90 percent and red.
        /// </summary>
        public void LoadSpaceUsed()
        {
            RecycleBinConfigure recbinconfig = null;
            using (RecycleBinAutoPurgePresenter presenter = new RecycleBinAutoPurgePresenter())
            {
                recbinconfig = presenter.GetRecycleBinConfig();
            }

            double usedSpace = recbinconfig.UsedDiskSpace;
            double usedSpaceInMB = Math.Round(usedSpace / 1048576, 2);
            double maxDiskSpace = recbinconfig.MaxDiskSpace / 1048576; 

            lblSpaceUsedOf.Text = string.Format(CultureInfo.CurrentCulture, Melrilix.Document.Ui.Resources.Central.RecycleBin_Const_SizeCountFormat,usedSpaceInMB, maxDiskSpace);

            // A used figure that rounds to 0.00 MB, such as 4000 bytes, sets the bar to 0 and
            // leaves its colour unchanged.
            if (usedSpaceInMB != 0)
            {
                prgbarSpaceUsed.Value = (usedSpaceInMB / maxDiskSpace) * 100;
                if (prgbarSpaceUsed.Value <= 75)
                {
                    // At 75 percent or less the bar gets a brush converted from the hex colour
                    // string.
                    prgbarSpaceUsed.Foreground = (System.Windows.Media.Brush)new System.Windows.Media.BrushConverter().ConvertFromString("#FF01D328");
                }
                else if (prgbarSpaceUsed.Value > 75 && prgbarSpaceUsed.Value < 90)
                {
                    prgbarSpaceUsed.Foreground = System.Windows.Media.Brushes.Yellow;
                }
                else if (prgbarSpaceUsed.Value >= 90)
                {
                    prgbarSpaceUsed.Foreground = System.Windows.Media.Brushes.Red;
                }
            }
            else
            {
                prgbarSpaceUsed.Value = 0;
            }

        }

        /// <summary>
        /// Sets the group-by evaluators for the named fields of both grids; each field must already
        /// exist in the first layout, since the lookups go by name.
        /// </summary>
        private void AssignEvaluator()
        {
            grdUserDeleted.FieldLayouts[0].Fields["Name"].Settings.GroupByEvaluator = new FileNameGroupEvaluator();
            grdUserDeleted.FieldLayouts[0].Fields["Size"].Settings.GroupByEvaluator = new FileSizeGroupEvaluator();
            grdUserDeleted.FieldLayouts[0].Fields["DateDeleted"].Settings.GroupByEvaluator = new DateGroupEvaluator();
            grdUserDeleted.FieldLayouts[0].Fields["DateModified"].Settings.GroupByEvaluator = new DateGroupEvaluator();
            grdUserDeleted.FieldLayouts[0].Fields["DateCreated"].Settings.GroupByEvaluator = new DateGroupEvaluator();

            grdExpired.FieldLayouts[0].Fields["Name"].Settings.GroupByEvaluator = new FileNameGroupEvaluator();
            grdExpired.FieldLayouts[0].Fields["Size"].Settings.GroupByEvaluator = new FileSizeGroupEvaluator();
            grdExpired.FieldLayouts[0].Fields["DateDeleted"].Settings.GroupByEvaluator = new DateGroupEvaluator();
            grdExpired.FieldLayouts[0].Fields["DateModified"].Settings.GroupByEvaluator = new DateGroupEvaluator();
            grdExpired.FieldLayouts[0].Fields["DateCreated"].Settings.GroupByEvaluator = new DateGroupEvaluator();
                    
        }

        /// <summary>
        /// Binds a new list to the current tab's grid (user-deleted on tab 0, expired otherwise)
        /// and shows its count. When the list is a RecycleBinList, flags from the grid's previous
        /// list are first copied onto it by FileGUID. This must happen before DataSource is
        /// replaced, because SelectItemsInRefreshView reads the old list. Errors are shown under
        /// the central title.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        void filterMenu_ReBindRecycleBinList(object sender, DataEventArgs<BindingList<RecycleBinFile>> e)
        {
            try
            {
                if (tbViews.SelectedIndex == 0)
                {
                    if (e.Data != null && e.Data is RecycleBinList)
                    {
                        SelectItemsInRefreshView(this.grdUserDeleted, (e.Data as RecycleBinList).ToList());
                    }
                    grdUserDeleted.DataSource = e.Data;
                    lblFilesinViewValue.Text = e.Data.Count.ToString(CultureInfo.CurrentCulture);
                }
                else
                {
                    if (e.Data != null && e.Data is RecycleBinList)
                    {
                        SelectItemsInRefreshView(this.grdExpired, (e.Data as RecycleBinList).ToList());
                    }

                    grdExpired.DataSource = e.Data;
                    lblFilesinViewValue.Text = e.Data.Count.ToString(CultureInfo.CurrentCulture);
                }
            }
            catch (Exception exception)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, exception.Message);
            }
        }

        /// <summary>
        /// Stores the three permission flags; the caller sets the buttons separately.
        /// </summary>
        public void ApplyPermissions(bool canEdit, bool canDelete, bool canConfigure)
        {
            hasEditPermission = canEdit;
            hasDeletePermission = canDelete;
            hasConfigurePermission = canConfigure;
        }
        /// <summary>
        /// Fires DocumentsRestored with global scope after each restore.
        /// </summary>
        private void FireRestoreEvent()
        {
            _workItem.EventTopics["DocumentsRestored"].Fire(this, new EventArgs(), null, PublicationScope.Global);
        }
        /// <summary>
        /// Fires the WindowShown topic this window subscribed to in its constructor, which makes
        /// WindowShown load the tabs.
        /// </summary>
        public void FireWindowShownEvent()
        {
            _workItem.EventTopics["WindowShown"].Fire(this, new EventArgs(), _workItem, PublicationScope.Global);
        }
        /// <summary>
        /// Refresh that keeps the current marks: matching rows in the reloaded list are flagged
        /// again.
        /// </summary>
        public void Refresh()
        {
            Refresh(false);
        }
        /// <summary>
        /// Expands every grouped record of the current tab's grid (the expired grid on any tab but
        /// 0) and records this, so later loads and the saved layout keep it.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void ExpandAll()
        {
            try
            {
                if (tbViews.SelectedIndex == 0)
                {
                    grdUserDeleted.ExpandAllRecords(true);
                    _isExpanded = true;
                }
                else
                {
                    grdExpired.ExpandAllRecords(true);
                    _isExpanded = true;
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }
        /// <summary>
        /// Collapses the current tab's grid and records this, with the same tab rule as ExpandAll.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void CollapseAll()
        {
            try
            {
                if (tbViews.SelectedIndex == 0)
                {
                    grdUserDeleted.ExpandAllRecords(false);
                    _isExpanded = false;
                }
                else
                {
                    grdExpired.ExpandAllRecords(false);
                    _isExpanded = false;
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        /// <summary>
        /// Clears the sorting and grouping of the current tab's grid and of its selected-rows copy,
        /// and deletes the saved layout record; columns and widths are not rebuilt here. Tabs 0 and
        /// 1 share one saved record, so resetting either drops it for both, and the next save
        /// creates a new one. The filter list is set to null, which the refresh then treats as no
        /// filter, and rows are reloaded without their flags.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void Reset()
        {
            try
            {
                ColumnValue.RecycleBinFilterList = null;

                if (tbViews.SelectedIndex == 0)
                {
                    grdUserDeleted.DefaultFieldLayout.SortedFields.Clear();
                    if (grdUserDeletedSelectedRows.DefaultFieldLayout != null && grdUserDeletedSelectedRows.DefaultFieldLayout.SortedFields != null)
                    {
                        grdUserDeletedSelectedRows.DefaultFieldLayout.SortedFields.Clear();
                    }
                    TopPanelHelper.ShowTopButtons(grdUserDeleted.DefaultFieldLayout.HasGroupBySortFields, this.lstTopPanel);
                }
                else
                {
                    grdExpired.DefaultFieldLayout.SortedFields.Clear();
                    if (grdExpiredSelectedRows.DefaultFieldLayout != null && grdExpiredSelectedRows.DefaultFieldLayout.SortedFields != null)
                    {
                        grdExpiredSelectedRows.DefaultFieldLayout.SortedFields.Clear();
                    }
                    TopPanelHelper.ShowTopButtons(grdExpired.DefaultFieldLayout.HasGroupBySortFields, this.lstTopPanelExp);
                }

                long searchLayoutIntID = 0;

                if (userSearchDetails != null && userSearchDetails.SearchGridLayoutInfo != null && userSearchDetails.SearchGridLayoutInfo.Count > 0)
                {
                    searchLayoutIntID = userSearchDetails.SearchGridLayoutInfo[0].SearchGridLayoutIntID;
                    if (searchLayoutIntID > 0)
                    {
                        _presenter.DeleteGridLayout(searchLayoutIntID);
                        userSearchDetails.SearchGridLayoutInfo = null;
                    }
                }
                this.Refresh(true);
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        /// <summary>
        /// Reloads the current tab's grid (user-deleted on tab 0, expired for any other index) and
        /// then the space figures; with reset, the row flags are dropped instead of carried over.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void Refresh(bool reset)
        {
            try
            {
                if (tbViews.SelectedIndex == 0)
                {
                    RefreshUserRecycleBin(reset);
                }
                else
                {
                    RefreshExpiryRecycleBin(reset);
                }
                LoadSpaceUsed();
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }

        }

        /// <summary>
        /// Fetches the user-deleted list. With filters active, the list is filtered through a
        /// RecycleBinContextMenu and bound by filterMenu_ReBindRecycleBinList, which carries flags
        /// over for a RecycleBinList whatever reset says. Otherwise flags are carried over unless
        /// reset is true, in which case the header checkbox is cleared; the list is then bound and
        /// counted. The AssociatedPartner header is updated last from the name the fetch returned.
        /// </summary>
        private void RefreshUserRecycleBin(bool reset)
        {
            List<RecycleBinFile> list = _presenter.GetRecycleBin(DeleteMode.UserDelete, out _clientStaffAssignmentName);

            if (ColumnValue.RecycleBinFilterList != null && ColumnValue.RecycleBinFilterList.Count > 0)
            {
                RecycleBinContextMenu contextMenu = new RecycleBinContextMenu() { RecycleBinResultList = list.ToBindingList() };
                filterMenu_ReBindRecycleBinList(this, new DataEventArgs<BindingList<RecycleBinFile>>(contextMenu.GetFilterResultList()));
            }
            else
            {
                if (!reset)
                {
                    SelectItemsInRefreshView(this.grdUserDeleted, list);
                }
                else
                {
                    _headerCheckBoxInfo.IsSelectAll = false;
                }
                grdUserDeleted.DataSource = list.ToBindingList();
                lblFilesinViewValue.Text = list.Count.ToString(CultureInfo.CurrentCulture);
            }
            SetColumnHeader(RecycleBinContextMenu.AssociatedPartner, _clientStaffAssignmentName);
        }

        /// <summary>
        /// Expired-grid counterpart of RefreshUserRecycleBin, using the Expiry delete mode.
        /// </summary>
        private void RefreshExpiryRecycleBin(bool reset)
        {
            List<RecycleBinFile> list = _presenter.GetRecycleBin(DeleteMode.Expiry, out _clientStaffAssignmentName);

            if (ColumnValue.RecycleBinFilterList != null && ColumnValue.RecycleBinFilterList.Count > 0)
            {
                RecycleBinContextMenu contextMenu = new RecycleBinContextMenu() { RecycleBinResultList = list.ToBindingList() };
                filterMenu_ReBindRecycleBinList(this, new DataEventArgs<BindingList<RecycleBinFile>>(contextMenu.GetFilterResultList()));
            }
            else
            {
                if (!reset)
                {
                    SelectItemsInRefreshView(this.grdExpired, list);
                }
                else
                {
                    _headerCheckBoxInfo.IsSelectAll = false;
                }
                grdExpired.DataSource = list.ToBindingList();
                lblFilesinViewValue.Text = list.Count.ToString(CultureInfo.CurrentCulture);
            }
            SetColumnHeader(RecycleBinContextMenu.AssociatedPartner, _clientStaffAssignmentName);
        }

        /// <summary>
        /// Flags each item of a new list whose FileGUID matches an item flagged in the grid's
        /// current list, so a reload keeps the marking. Example: with G1 and G3 flagged before and
        /// a new list of G1 and G2, G1 is flagged and G2 is not. A null list changes nothing.
        /// </summary>
        private void SelectItemsInRefreshView(PFXDataGrid grd, List<RecycleBinFile> list)
        {
            if (list != null)
            {
                List<RecycleBinFile>  selectedItems = new List<RecycleBinFile>();
                selectedItems = (grd.DataSource as BindingList<RecycleBinFile>).Where(x => x.IsSelected).ToList();
                RecycleBinList list1 = list.Join(selectedItems,
                                                item => item.FileGUID,
                                                s => s.FileGUID,
                                                (item, s) => item).ToCustomList<RecycleBinFile, RecycleBinList>();
                foreach (var item in list1)
                {
                    item.IsSelected = true;
                }
            }
        }

        /// <summary>
        /// A cell edit, such as ticking the selection checkbox, is committed at once, so the bound
        /// item's value updates without leaving the row; the user-deleted grid does the same.
        /// </summary>
        private void grdExpired_CellChanged(object sender, Infragistics.Windows.DataPresenter.Events.CellChangedEventArgs e)
        {
            this.grdExpired.ExecuteCommand(DataPresenterCommands.EndEditModeAndCommitRecord);
        }

        private void grdUserDeleted_CellChanged(object sender, Infragistics.Windows.DataPresenter.Events.CellChangedEventArgs e)
        {
            this.grdUserDeleted.ExecuteCommand(DataPresenterCommands.EndEditModeAndCommitRecord);
        }

        /// <summary>
        /// Flags every row of the grid when the sending checkbox is checked. The sender must be a
        /// PFXCheckBox with a non-null IsChecked, and a grid without a data source is left alone.
        /// </summary>
        private void selectItems(object sender, PFXDataGrid grid)
        {
            if (grid == null || grid.DataSource == null) return;

            var checkBox = (PFXCheckBox)sender;
            bool isChecked = checkBox.IsChecked.Value;

            if (isChecked)
            {
                foreach (var rec in grid.DataSource as BindingList<RecycleBinFile>)
                {
                    rec.IsSelected = true;
                }
            }
        }
        /// <summary>
        /// Clears every row's flag when the sending checkbox is unchecked, then commits any pending
        /// cell edit.
        /// </summary>
        private void unSelectItems(object sender, PFXDataGrid grid)
        {
            if (grid == null || grid.DataSource == null) return;
            var checkBox = (PFXCheckBox)sender;
            bool isChecked = checkBox.IsChecked.Value;

            if (!isChecked)
            {
                foreach (var rec in grid.DataSource as BindingList<RecycleBinFile>)
                {
                    rec.IsSelected = false;
                }

                grid.ExecuteCommand(DataPresenterCommands.EndEditModeAndCommitRecord);
            }
        }

        /// <summary>
        /// Tears the window down once. It disposes the child tab controls, unhooks the window,
        /// button and grid handlers listed below and removes the WindowShown subscription. It then
        /// clears command bindings, resources and field layouts, disposes the grids, buttons and
        /// tabs, empties the layout root and detaches the presenter from this view. Any exception
        /// stops the remaining steps silently, and the window is marked disposed regardless.
        /// Unloaded calls it after saving the layout.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void Dispose()
        {
            if (isDisposed) return;

            try
            {
                if (fileDeletionLog != null)
                {
                    fileDeletionLog.Dispose();
                    fileDeletionLog = null;
                }

                if (cloudPurge != null)
                {
                    cloudPurge.Dispose();
                    cloudPurge = null;
                }

                this.Loaded -= new System.Windows.RoutedEventHandler(RecycleBin_Loaded);
                this.Unloaded -= new System.Windows.RoutedEventHandler(RecycleBin_Unloaded);
                Closing -= new System.ComponentModel.CancelEventHandler(RecycleBin_Closing);
                // Pairs with the AddSubscription in the constructor, so the work item stops
                // calling WindowShown on this instance.
                _workItem.EventTopics["WindowShown"].RemoveSubscription(this, "WindowShown");
                btnRecyclebinConfig.Click -= new System.Windows.RoutedEventHandler(btnRecyclebinConfig_Click);
                btnEmptyAll.Click -= new System.Windows.RoutedEventHandler(btnEmptyAll_Click);
                btnRestoreAll.Click -= new System.Windows.RoutedEventHandler(btnRestoreAll_Click);
                grdUserDeleted.InitializeRecord -= new System.EventHandler<Infragistics.Windows.DataPresenter.Events.InitializeRecordEventArgs>(grdUserDeleted_InitializeRecord);
                grdExpired.InitializeRecord -= new System.EventHandler<Infragistics.Windows.DataPresenter.Events.InitializeRecordEventArgs>(grdExpired_InitializeRecord);
                grdUserDeleted.RecordsDeleting -= new System.EventHandler<Infragistics.Windows.DataPresenter.Events.RecordsDeletingEventArgs>(grdUserDeleted_RecordsDeleting);
                grdExpired.RecordsDeleting -= new System.EventHandler<Infragistics.Windows.DataPresenter.Events.RecordsDeletingEventArgs>(grdExpired_RecordsDeleting);
                grdExpired.DefaultFieldLayout.Tag = null;
                grdUserDeleted.DefaultFieldLayout.Tag = null;
                grdUserDeleted.MouseRightButtonUp -= new System.Windows.Input.MouseButtonEventHandler(grdUserDeleted_MouseRightButtonUp);
                grdUserDeleted.PreviewMouseLeftButtonDown -= grdUserDeleted_PreviewMouseLeftButtonDown;
                grdExpired.PreviewMouseLeftButtonDown -= grdExpired_PreviewMouseLeftButtonDown;
                grdUserDeleted.SelectedItemsChanged -= this.grdUserDeleted_SelectedItemsChanged;
                grdExpired.SelectedItemsChanged -= this.grdExpired_SelectedItemsChanged;
                grdExpired.MouseRightButtonUp -= new System.Windows.Input.MouseButtonEventHandler(grdExpired_MouseRightButtonUp);
                grdUserDeleted.FieldPositionChanging -= new System.EventHandler<Infragistics.Windows.DataPresenter.Events.FieldPositionChangingEventArgs>(grdUserDeleted_FieldPositionChanging);
                grdExpired.FieldPositionChanging -= new System.EventHandler<Infragistics.Windows.DataPresenter.Events.FieldPositionChangingEventArgs>(grdExpired_FieldPositionChanging);
                grdUserDeleted.ContextMenuOpening -= new ContextMenuEventHandler(grdUserDeleted_ContextMenuOpening);
                grdExpired.ContextMenuOpening -= new ContextMenuEventHandler(grdExpired_ContextMenuOpening);
                grdUserDeleted.Grouped -= new EventHandler<GroupedEventArgs>(grdUserDeleted_Grouped);
                grdExpired.Grouped -= new EventHandler<GroupedEventArgs>(grdExpired_Grouped);
                btnHelp.Click -= new System.Windows.RoutedEventHandler(btnHelp_Click);
                this.KeyDown -= new System.Windows.Input.KeyEventHandler(RecycleBin_KeyDown);
                this.Drop -= new System.Windows.DragEventHandler(RecycleBin_Drop);
                
                grdUserDeleted.CommandBindings.Clear();
                grdExpired.CommandBindings.Clear();

                Resources.MergedDictionaries.Clear();
                Resources.Clear();
                // The window's own resources are emptied and then released after their merged
                // dictionaries are cleared.
                this.Resources = null;

                grdUserDeleted.Resources.Clear();
                grdExpired.Resources.Clear(); 

                grdUserDeleted.FieldLayoutSettings = null;
                grdUserDeleted.FieldLayouts.Clear();
                grdUserDeleted.Dispose();
                grdExpired.FieldLayoutSettings = null;
                grdExpired.FieldLayouts.Clear();
                grdExpired.Dispose();

                grdUserDeleted.DataSource = null;
                grdExpired.DataSource = null;

                selectedHeaderField = null;

                if (headerMenu != null) headerMenu.Dispose();
                headerMenu = null;

                userSearchDetails = null;
                _gridLayoutInfo = null;
                grdUserListLayout = null;
                grdExpiredListLayout = null;

                tbitmUserDeleted.Dispose();
                tbitmExpired.Dispose();
                grdUserDeleted.Dispose();
                grdExpired.Dispose();
                btnRecyclebinConfig.Dispose();
                btnEmptyAll.Dispose();
                btnRestoreAll.Dispose();
                btnHelp.Dispose();

                stsbarRecycleBin.Style = null;
                stsbarSpaceUsed.Style = null;
                stsbaritmFilesinView.Style = null;
                prgbarSpaceUsed.Dispose();

                LayoutRoot.Children.RemoveRange(0, LayoutRoot.Children.Count);

                _presenter.View = null;
                _presenter = null;
            }
            catch 
            {
            }

            isDisposed = true;
        }

        /// <summary>
        /// Inserts an entry for fieldName at the front of the list when no entry has that name,
        /// with empty display text, no style key, no sorting, and the given widths and Order. List
        /// position and Order differ: AssignGridLayout places fields by Order, so an entry inserted
        /// first with a high Order, like StorageArea, still ends up last.
        /// </summary>
        private void addColumn(LayoutInfoList layoutDetailsEntity, string fieldName, int minWidth, int width, int orderNum)
        {
            bool existsColumn = layoutDetailsEntity.Any(c => c.FieldName == fieldName);
            if (!existsColumn)
            {
                layoutDetailsEntity.Insert(0, new LayoutInfo() { FieldName = fieldName, DisplayName = "", CellValuePresenterStyle = "", IsGroupBy = false, MinWidth = minWidth, Order = orderNum, SortBy = 'N', Width = width });
            }
        }

    }
}
