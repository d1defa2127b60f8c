/*
 * Shows the user's checked-out files in an Infragistics data grid and keeps that list in step with
 * file operations. Data reaches the grid through ShowList, and Refresh feeds it by asking the
 * document service for recent files and keeping those whose result type is CheckOut. On the first
 * Loaded the saved search-grid layout is applied and the file context menu is built through the
 * presenter and parked in the grid's Tag, so the right-click handler can restore it when a cell is
 * clicked. Completed menu operations, received through the event broker, add, edit or remove rows
 * in the shared _gridDataSource list. Layout and expansion state are saved on Unloaded and again
 * in Dispose, which also detaches handlers and tears down the grid.
 */
namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using MELRILIX.CommonUIFramework.Controls;
    using MELRILIX.CommonUIFramework.Infrastructure.Interface;
    using MELRILIX.Document.UI.Common.UIClasses;
    using MELRILIX.Document.UI.Common.UserControls;
    using MELRILIX.Document.UI.DocumentCentral.Interface.Callback;
    using MELRILIX.Document.UI.DocumentCentral.Interface.Entities;
    using MELRILIX.Document.UI.Layout.Interface.Services;
    using MELRILIX.Pfx.Document.Services.AdminService;
    using MELRILIX.Pfx.Document.Services.FileService;
    using MELRILIX.Pfx.Document.Services.SearchService;
    using Melrilix.Document.Ui.Resources;
    using Microsoft.Practices.CompositeUI.EventBroker;
    using Microsoft.Practices.CompositeUI.SmartParts;
    using Microsoft.Practices.CompositeUI.Utility;
    using Microsoft.Practices.ObjectBuilder;

    [SmartPart]
    public sealed partial class CheckedOutFiles : UserControl, ICheckedOutFiles, IDisposable, IFileContextMenuCallback<MetadataList, StateInfo>,
                                                  UIClasses.IXamGridExtension
    {
        /// <summary>
        /// Firm id, user id and user GUID are copied from DocumentHelper.GetUser during the first
        /// Loaded and keep their defaults until then.
        /// </summary>
        private long _firmIntID = 0;
        private long _userIntID = 0;
        private Guid _userGuid;
        /// <summary>
        /// Set through the Presenter property; nearly every handler dereferences it, so it must be
        /// assigned before Loaded fires.
        /// </summary>
        private CheckedOutFilesPresenter _presenter;
        /// <summary>
        /// One list instance shared by the grid binding and the operation-completed logic: ShowList
        /// replaces it, while ContextMenu_OperationComplete inserts and removes rows in place.
        /// </summary>
        private DocumentEntityList _gridDataSource;
        /// <summary>
        /// Entities behind the last selection query or double-click; both GetSelectedDocuments and
        /// the double-click handler overwrite it.
        /// </summary>
        private List<DocumentEntity> _selectedDocuments;
        /// <summary>
        /// Guards the one-time setup in CheckedOutFiles_Loaded, since Loaded can be raised again
        /// whenever the control re-enters the visual tree.
        /// </summary>
        private bool _isLoaded = false;
        /// <summary>
        /// Column header menu, rebuilt on each header right-click after the previous one is
        /// unhooked and disposed.
        /// </summary>
        private HeaderContextMenu headerMenu = null;
        /// <summary>
        /// Field resolved from the clicked header label; the sort and group menu handlers act on
        /// it.
        /// </summary>
        private Infragistics.Windows.DataPresenter.Field selectedHeaderField = null;
        /// <summary>
        /// Per-user search settings, replaced by the presenter's copy on first load; it carries the
        /// saved grid layout and is handed back whenever the layout is saved.
        /// </summary>
        public UserSearchDetails userSearchDetails = new UserSearchDetails();
        /// <summary>
        /// First saved layout entry taken from userSearchDetails, when one exists.
        /// </summary>
        private SearchGridLayout _gridLayoutInfo = null;
        /// <summary>
        /// Serialized grid customizations captured each time a column starts to move; a failed
        /// capture leaves the previous value.
        /// </summary>
        private string grdLayout = string.Empty;
        /// <summary>
        /// Whether records should be shown expanded. It is restored from the saved layout, set by
        /// ExpandAll and CollapseAll, reapplied after each load or rebind, and saved with the
        /// layout.
        /// </summary>
        private bool _isExpanded = false;
        /// <summary>
        /// Lets Dispose run its teardown only once.
        /// </summary>
        private bool isDisposed = false;

        public CheckedOutFiles()
        {
            this.InitializeComponent();
            // NaN width and height make the control auto-size to whatever space its host gives it.
            this.Width = Double.NaN;
            this.Height = Double.NaN;

            // These two subscriptions are removed in Dispose with new delegates for the same
            // methods, which works because delegate equality compares target and method.
            this.Loaded += new RoutedEventHandler(CheckedOutFiles_Loaded);
            this.Unloaded += new RoutedEventHandler(CheckedOutFiles_Unloaded);

            this.xamGridCheckedOutFiles.MouseDoubleClick += this.xamGridCheckedOutFiles_MouseDoubleClick;
            this.xamGridCheckedOutFiles.Grouped += this.xamGridCheckedOutFiles_Grouped;
            this.xamGridCheckedOutFiles.InitializeRecord += this.xamGridCheckedOutFiles_InitializeRecord;
            this.xamGridCheckedOutFiles.ContextMenuOpening += xamGridCheckedOutFiles_ContextMenuOpening;
            this.xamGridCheckedOutFiles.MouseRightButtonUp += this.xamGridCheckedOutFiles_MouseRightButtonUp;
            this.xamGridCheckedOutFiles.FieldPositionChanging += new EventHandler<Infragistics.Windows.DataPresenter.Events.FieldPositionChangingEventArgs>(this.xamGridCheckedOutFiles_FieldPositionChanging);

            // The header menu handler is stored in the default field layout's Tag instead of being
            // subscribed here; OnHeaderContextMenuOpening runs only when something reads that Tag
            // and invokes it.
            this.xamGridCheckedOutFiles.DefaultFieldLayout.Tag = new ContextMenuEventHandler(OnHeaderContextMenuOpening);

            // Drag handling goes to the shared static MetadataDragDropManager handlers, so rows
            // can be dragged out of the grid while dropping onto it stays switched off below.
            this.xamGridCheckedOutFiles.PreviewMouseLeftButtonDown += MetadataDragDropManager.DragSource_PreviewMouseLeftButtonDown;
            this.xamGridCheckedOutFiles.PreviewMouseLeftButtonUp += MetadataDragDropManager.DragSource_PreviewMouseLeftButtonUp;
            this.xamGridCheckedOutFiles.PreviewMouseMove += MetadataDragDropManager.DragSource_PreviewMouseMove;

            this._gridDataSource = new DocumentEntityList();
            this.xamGridCheckedOutFiles.AllowDrop = false;
        }

        /// <summary>
        /// Snapshots the grid customizations as a column begins to move; any exception is swallowed
        /// so a failed snapshot never blocks the move.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void xamGridCheckedOutFiles_FieldPositionChanging(object sender, Infragistics.Windows.DataPresenter.Events.FieldPositionChangingEventArgs e)
        {
            try
            {
                this.grdLayout = this.xamGridCheckedOutFiles.SaveCustomizations();
            }
            catch
            { 
            }
        }

        /// <summary>
        /// Persists layout and expansion state for the Checkout page each time the view leaves the
        /// tree, so reopening it restores columns and grouping.
        /// </summary>
        private void CheckedOutFiles_Unloaded(object sender, RoutedEventArgs e)
        {
            GridLayout.UpdateSearchGridLayout(true, this.userSearchDetails, GridLayoutPages.Checkout, this.xamGridCheckedOutFiles, this._isExpanded);
        }

        /// <summary>
        /// Decides which context menu, if any, the grid shows for a right-click by locating the
        /// element type under the pointer. A data cell restores the file menu kept in Tag, headers
        /// and record selectors leave the menu cleared, and a group-by row gets a freshly built
        /// group menu. Clicking a bare Border marks the event handled and shows nothing.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void xamGridCheckedOutFiles_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Cast to PFXDataGrid because this handler is attached only to
                // xamGridCheckedOutFiles.
                var grid = sender as PFXDataGrid;
                // Cleared first so any path that returns without choosing a menu leaves none to
                // open.
                grid.ContextMenu = null;     

                var obj = e.OriginalSource as DependencyObject;
                if (null == obj)
                {
                    return;
                }

                Infragistics.Windows.DataPresenter.CellValuePresenter cellValuePresenter = null;
                // Each element kind is tested in the same pattern: the clicked element itself,
                // then a bare Border that ends the handler, then a search up the visual tree for
                // the presenter type.
                if (obj is Infragistics.Windows.DataPresenter.CellValuePresenter)
                {
                    cellValuePresenter = e.OriginalSource as Infragistics.Windows.DataPresenter.CellValuePresenter;
                }
                else if (obj is Border)
                {
                    e.Handled = true;
                    return;
                }
                else
                {
                    cellValuePresenter = Infragistics.Windows.Utilities.GetAncestorFromType(obj, typeof(Infragistics.Windows.DataPresenter.CellValuePresenter), true) as Infragistics.Windows.DataPresenter.CellValuePresenter;
                }

                // With no cell under the pointer the active record is cleared, so a later action
                // does not fall on a previously focused row.
                if (cellValuePresenter == null)
                {
                    grid.ActiveRecord = null;
                }
                else
                {
                    // Right-clicking a row outside the current selection drops that selection;
                    // right-clicking inside a multi-row selection keeps it so the file menu
                    // applies to all selected rows.
                    if (!grid.SelectedItems.Records.Contains(cellValuePresenter.Record))
                        grid.SelectedItems.Records.Clear();

                    //Also select the right clicked item
                    grid.ActiveRecord = cellValuePresenter.Record;
                    // Tag holds the file context menu built on first load, and putting it back
                    // here is what lets the menu open over cells.
                    grid.ContextMenu = grid.Tag as ContextMenu;
                    return;
                }

                Infragistics.Windows.DataPresenter.HeaderPresenter headerPresenter = null;
                if (obj is Infragistics.Windows.DataPresenter.HeaderPresenter)
                {
                    headerPresenter = e.OriginalSource as Infragistics.Windows.DataPresenter.HeaderPresenter;
                }
                else if (obj is Border)
                {
                    e.Handled = true;
                    return;
                }
                else
                {
                    headerPresenter = Infragistics.Windows.Utilities.GetAncestorFromType(obj, typeof(Infragistics.Windows.DataPresenter.HeaderPresenter), true) as Infragistics.Windows.DataPresenter.HeaderPresenter;
                }

                // Column headers get no file menu; their menu comes from
                // OnHeaderContextMenuOpening.
                if (headerPresenter != null)
                {
                   grid.ContextMenu = null;     
                   return;
                }

                Infragistics.Windows.DataPresenter.RecordSelector recordSelector = null;
                if (obj is Infragistics.Windows.DataPresenter.RecordSelector)
                {
                    recordSelector = e.OriginalSource as Infragistics.Windows.DataPresenter.RecordSelector;
                }
                else if (obj is Border)
                {
                    e.Handled = true;
                    return;
                }
                else
                {
                    recordSelector = Infragistics.Windows.Utilities.GetAncestorFromType(obj, typeof(Infragistics.Windows.DataPresenter.RecordSelector), true) as Infragistics.Windows.DataPresenter.RecordSelector;

                    // When no record selector encloses the element, the search also looks beneath
                    // it, covering clicks on a container that holds a selector.
                    if (recordSelector == null)
                    {
                        recordSelector = Infragistics.Windows.Utilities.GetDescendantFromType(obj, typeof(Infragistics.Windows.DataPresenter.RecordSelector), true) as Infragistics.Windows.DataPresenter.RecordSelector;
                    }
                }

                if (recordSelector != null)
                {
                    grid.ContextMenu = null;     
                    return;
                }

                Infragistics.Windows.DataPresenter.GroupByRecordPresenter groupByRecordPresenter = null;
                if (obj is Infragistics.Windows.DataPresenter.GroupByRecordPresenter)
                {
                    groupByRecordPresenter = e.OriginalSource as Infragistics.Windows.DataPresenter.GroupByRecordPresenter;
                }
                else if (obj is Border)
                {
                    e.Handled = true;
                    return;
                }
                else
                {
                    groupByRecordPresenter = Infragistics.Windows.Utilities.GetAncestorFromType(obj, typeof(Infragistics.Windows.DataPresenter.GroupByRecordPresenter), true) as Infragistics.Windows.DataPresenter.GroupByRecordPresenter;
                }

                // A group-by row becomes the active record and receives a new group menu built for
                // this grid on each right-click.
                if (groupByRecordPresenter != null)
                {
                    grid.ActiveRecord = groupByRecordPresenter.Record;
                    grid.ContextMenu = new GroupByHeaderContextMenu().CreateGroupByHeaderContextMenu(grid);
                    return;
                }

            }
            catch (Exception ex)
            {
                ex.Handle();
            }
        }

        /// <summary>
        /// Checks that the sender is a XamDataGrid that has a menu and returns in both cases
        /// without changing the event arguments.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private static void xamGridCheckedOutFiles_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            try
            {
                Infragistics.Windows.DataPresenter.XamDataGrid grid = sender as Infragistics.Windows.DataPresenter.XamDataGrid;
                if (null == grid)
                    return;

                if (null == grid.ContextMenu)
                    return;
            }
            catch (Exception ex)
            {
                ex.Handle();
            }
        }

        /// <summary>
        /// Builds the column header menu for the right-clicked label. If the source is not a label
        /// with content, or no field matches its text, the existing menu is left alone. Otherwise
        /// the previous menu is unhooked and disposed, a new one is wired to the sort and group
        /// handlers, its add/remove columns item is hidden, and the group items are set for the
        /// chosen field.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void OnHeaderContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            try
            {
                if (!(e.Source is Infragistics.Windows.DataPresenter.LabelPresenter) || (e.Source as Infragistics.Windows.DataPresenter.LabelPresenter).Content == null)
                {
                    return;
                }

                // The lookup receives the label's displayed content converted to text with the
                // current culture, so it works from the header caption.
                this.selectedHeaderField = HeaderContextMenuHelper.GetSelectedColumn(this.xamGridCheckedOutFiles, Convert.ToString((e.Source as Infragistics.Windows.DataPresenter.LabelPresenter).Content, CultureInfo.CurrentCulture));
                if (this.selectedHeaderField == null)
                {
                    return;
                }

                // Click handlers are removed before Dispose so the old menu's items keep no
                // references back to this view.
                if (this.headerMenu != null)
                {
                    this.headerMenu.MnuAscending.Click -= MnuAscending_Click;
                    this.headerMenu.MnuDescending.Click -= MnuDescending_Click;
                    this.headerMenu.MnuUnGroupBy.Click -= MnuUnGroupBy_Click;
                    this.headerMenu.MnuGroupBy.Click -= MnuGroupBy_Click;
                    this.headerMenu.MnuUnGroupAll.Click -= MnuUnGroupAll_Click;
                    this.headerMenu.Dispose();
                    this.headerMenu = null;
                }

                this.headerMenu = new HeaderContextMenu(this.xamGridCheckedOutFiles);
                this.headerMenu.MnuAscending.Click += MnuAscending_Click;
                this.headerMenu.MnuDescending.Click += MnuDescending_Click;
                this.headerMenu.MnuUnGroupBy.Click += MnuUnGroupBy_Click;
                this.headerMenu.MnuGroupBy.Click += MnuGroupBy_Click;
                this.headerMenu.MnuUnGroupAll.Click += MnuUnGroupAll_Click;

                // This view offers no column chooser, so that item is collapsed whenever the new
                // menu shows it.
                if (this.headerMenu.MnuAddRemoveColumns.Visibility == Visibility.Visible)
                {
                    this.headerMenu.MnuAddRemoveColumns.Visibility = Visibility.Collapsed;
                }

                HeaderContextMenuHelper.SetGroupByMenuItem(this.headerMenu, this.xamGridCheckedOutFiles, this.selectedHeaderField);
            }
            catch (Exception ex)
            {
                ex.Handle();
            }
        }

        /// <summary>
        /// Sorts the grid ascending by the field chosen in the last header right-click.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void MnuAscending_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                HeaderContextMenuHelper.ContextMenuAscDesc(this.xamGridCheckedOutFiles, "Ascending", selectedHeaderField);
            }
            catch (Exception ex)
            {
                ex.Handle();
            }
        }

        /// <summary>
        /// Sorts the grid descending by the field chosen in the last header right-click.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void MnuDescending_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                HeaderContextMenuHelper.ContextMenuAscDesc(this.xamGridCheckedOutFiles, "Descending", this.selectedHeaderField);
            }
            catch (Exception ex)
            {
                ex.Handle();
            }
        }

        /// <summary>
        /// Removes grouping on the chosen field, then shows or hides the top panel buttons
        /// depending on whether any group-by fields remain. Unlike the sort handlers, errors here
        /// go to ExceptionHelper.DisplayErrorMessage with the Central title and the exception
        /// message.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void MnuUnGroupBy_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                HeaderContextMenuHelper.MnuGroupUnGroup(this.xamGridCheckedOutFiles, "UnGroupBy", this.selectedHeaderField);
                TopPanelHelper.ShowTopButtons(this.xamGridCheckedOutFiles.DefaultFieldLayout.HasGroupBySortFields, this.lstTopPanel);
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Central.Central_Title, ex.Message);
            }
        }

        /// <summary>
        /// Clears every sorted field on the first field layout before grouping by the chosen field,
        /// so the new grouping starts with no earlier sort or group order.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void MnuGroupBy_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.xamGridCheckedOutFiles.FieldLayouts[0].SortedFields.Clear();
                HeaderContextMenuHelper.MnuGroupUnGroup(this.xamGridCheckedOutFiles, "GroupBy", this.selectedHeaderField);
                TopPanelHelper.ShowTopButtons(this.xamGridCheckedOutFiles.DefaultFieldLayout.HasGroupBySortFields, this.lstTopPanel);
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Central.Central_Title, ex.Message);
            }
        }

        /// <summary>
        /// Removes all grouping, then updates the top panel buttons to match.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void MnuUnGroupAll_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                HeaderContextMenuHelper.MnuGroupUnGroup(this.xamGridCheckedOutFiles, "UnGroupByAll", this.selectedHeaderField);
                TopPanelHelper.ShowTopButtons(this.xamGridCheckedOutFiles.DefaultFieldLayout.HasGroupBySortFields, this.lstTopPanel);
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Central.Central_Title, ex.Message);
            }
        }
        
        /// <summary>
        /// Each record is passed by reference to CommonHelper.ModifyGroupByText as it initializes,
        /// which can change the group-by text shown for it.
        /// </summary>
        private void xamGridCheckedOutFiles_InitializeRecord(object sender, Infragistics.Windows.DataPresenter.Events.InitializeRecordEventArgs e)
        {
            CommonHelper.ModifyGroupByText(ref e);
        }

        /// <summary>
        /// Shows or hides the top panel buttons from the groups in effect after a grouping change.
        /// </summary>
        private void xamGridCheckedOutFiles_Grouped(object sender, Infragistics.Windows.DataPresenter.Events.GroupedEventArgs e)
        {
            TopPanelHelper.ShowTopButtons(e.Groups, this.lstTopPanel);
        }

        /// <summary>
        /// Runs each time the view is shown. On the first call only, it loads the user's search
        /// details, applies the saved layout or one read from the grid, records the current user
        /// and builds the file context menu. Every call resets the workspace virtual folder path,
        /// updates the footer count and reapplies the expanded state.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        void CheckedOutFiles_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The virtual folder path is reset to empty on every load, whether or not the
                // first-time setup runs.
                IDocumentWorkspaceService documentWorkspaceService = _presenter.GetDocumentWorkspaceService();
                if (documentWorkspaceService != null)
                    documentWorkspaceService.SetVirtualFolderPath(string.Empty);

                if(!this._isLoaded)
                {
                    this.userSearchDetails = this._presenter.GetUserSearchDetails();
                    // A missing result becomes an empty details object, so later layout saves
                    // always receive a non-null value.
                    if (this.userSearchDetails == null)
                        this.userSearchDetails = new UserSearchDetails();

                    // Only the first saved layout entry is used, and the grid is put in expanded
                    // mode when that entry's first detail row is marked expanded.
                    if (this.userSearchDetails.SearchGridLayoutInfo != null && this.userSearchDetails.SearchGridLayoutInfo.Count > 0)
                    {
                        this._gridLayoutInfo = this.userSearchDetails.SearchGridLayoutInfo[0];
                        if (_gridLayoutInfo != null)
                        {
                            if (this._gridLayoutInfo.LayoutDetailsEntity != null && this._gridLayoutInfo.LayoutDetailsEntity.Count > 0)
                            {
                                GridLayout.AssignGridLayout(this._gridLayoutInfo.LayoutDetailsEntity, this.xamGridCheckedOutFiles, this._gridLayoutInfo.LayoutDetailsEntity[0].IsExpanded);
                                if (this._gridLayoutInfo.LayoutDetailsEntity[0].IsExpanded)
                                    _isExpanded = true;
                            }
                        }
                    }
                    else
                    {
                        // With no saved layout, the layout read from the grid itself is applied
                        // back to it with the current expansion flag.
                        GridLayout.AssignGridLayout(GridLayout.GetGridLayoutInfo(this.xamGridCheckedOutFiles, this._isExpanded), this.xamGridCheckedOutFiles, this._isExpanded);
                    }
                    TopPanelHelper.ShowTopButtons(this.xamGridCheckedOutFiles.DefaultFieldLayout.HasGroupBySortFields, this.lstTopPanel);

                    User user = DocumentHelper.GetUser();
                    _firmIntID = user.FirmIntID;
                    _userIntID = user.UserIntID;
                    _userGuid = user.UserGuid;
                    _isLoaded = true;

                    // The menu is created once with this view as its callback object and the
                    // presenter's work item. Keeping it in Tag lets the right-click handler clear
                    // it from the grid and restore it later.
                    this.xamGridCheckedOutFiles.ContextMenu = _presenter.GetDocumentCentralServices().CreateFileContextMenu(this, _presenter.WorkItem);
                    this.xamGridCheckedOutFiles.Tag = this.xamGridCheckedOutFiles.ContextMenu;
                }

                // Count and expansion are refreshed on every load, not just the first, because the
                // view can be reshown after its data changed.
                UpdateRecordCount();
                if (this._isExpanded)
                {
                    this._isExpanded = true;
                    this.xamGridCheckedOutFiles.ExpandAllRecords(true);
                }
            }
            catch (Exception ex)
            {
                ex.Handle();
            }
        }

        /// <summary>
        /// Injected as a new instance by the object builder; assigning it also sets the presenter's
        /// View to this control, and Dispose later clears both links.
        /// </summary>
        [CreateNew]
        public CheckedOutFilesPresenter Presenter
        {
            set
            {
                this._presenter = value;
                this._presenter.View = this;
            }
        }

        /// <summary>
        /// Opens the double-clicked document for direct edit. Only a left-button double-click on a
        /// data record whose file area was hit qualifies; group rows and misses return early. The
        /// entity is wrapped in a StateInfo carrying the DirectEdit operation, its metadata, the
        /// current user and the work item, then passed to the document central services with this
        /// view as callback.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void xamGridCheckedOutFiles_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (this.xamGridCheckedOutFiles.ActiveRecord == null || e.ChangedButton != MouseButton.Left)
                    return;

                if (this.xamGridCheckedOutFiles.ActiveRecord is Infragistics.Windows.DataPresenter.GroupByRecord)
                    return;
                if (!MetadataDragDropManager.IsFileAreaSelected(sender, e))
                    return;

                // Group rows were ruled out above, so the active record's DataItem is cast
                // straight to DocumentEntity.
                var selectedRecord = (DocumentEntity)((Infragistics.Windows.DataPresenter.DataRecord)this.xamGridCheckedOutFiles.ActiveRecord).DataItem;
                // The remembered selection becomes just this one document.
                this._selectedDocuments = new List<DocumentEntity> { selectedRecord };
                StateInfo stateObjects = new StateInfo();
                stateObjects.MenuOperation = ContextMenuOperations.DirectEdit;
                stateObjects.Documents = new MetadataList();
                stateObjects.Documents.Add(selectedRecord.ToMetadata());
                stateObjects.CurrentUser = DocumentHelper.GetUser();
                stateObjects.WorkItem = _presenter.WorkItem;
                _presenter.GetDocumentCentralServices().DirectEdit(this, stateObjects);
            }
            catch (Exception ex)
            {
                ex.Handle();
            }
        }
            
        /// <summary>
        /// Swaps in a new data source, rebinds the grid and updates the footer count, then
        /// re-expands every record when expanded mode is on.
        /// </summary>
        public void ShowList(DocumentEntityList resultList)
        {
            this._gridDataSource = resultList;

            this.xamGridCheckedOutFiles.DataSource = this._gridDataSource;
            UpdateRecordCount();
            if (this._isExpanded)
            {
                this.xamGridCheckedOutFiles.ExpandAllRecords(true);
                this._isExpanded = true;
            }
        }

        /// <summary>
        /// Returns metadata for the selected rows and stores the matching entities in
        /// _selectedDocuments. With three rows selected both lists hold three items; with one or
        /// none selected both are cleared and refilled from ActiveRecord, so a row made active by a
        /// right-click is used even when it was never selected.
        /// </summary>
        public MetadataList GetSelectedDocuments()
        {
            this._selectedDocuments = (from Infragistics.Windows.DataPresenter.Record record in this.xamGridCheckedOutFiles.SelectedItems.Records
                                       select (DocumentEntity)((Infragistics.Windows.DataPresenter.DataRecord)record).DataItem).ToList();
            MetadataList result = (from m in this._selectedDocuments
                                   select m.ToMetadata()).ToCustomList<Metadata, MetadataList>() ;
            
            if (result.Count <= 1)
            {
                this._selectedDocuments.Clear();
                result.Clear();
                var selectedRecord = (DocumentEntity)((Infragistics.Windows.DataPresenter.DataRecord)this.xamGridCheckedOutFiles.ActiveRecord).DataItem;
                this._selectedDocuments.Add(selectedRecord);
                result.Add(selectedRecord.ToMetadata());
            }
            return result;
        }

        /// <summary>
        /// Refreshes the footer count and fires the completed state on the
        /// DocumentCentralContextMenuOperationCompleted topic with global scope, so subscribers
        /// anywhere in the application receive it.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void OperationCompleted(StateInfo completedSate)
        {
            try
            {
                UpdateRecordCount();
                _presenter.WorkItem.EventTopics["DocumentCentralContextMenuOperationCompleted"].Fire(this,
                                                                                                          new DataEventArgs
                                                                                                              <StateInfo>
                                                                                                              (
                                                                                                              completedSate)
                                                                                                              ,
                                                                                                          _presenter.
                                                                                                              WorkItem,
                                                                                                          PublicationScope
                                                                                                              .Global);
            }
            catch (Exception ex)
            {
                ex.Handle();
            }
        }

        /// <summary>
        /// Event broker subscriber for ModuleContextMenuOperationCompleted; it passes the published
        /// state to ContextMenu_OperationComplete, which is how finished operations reach this
        /// grid.
        /// </summary>
        [EventSubscription("ModuleContextMenuOperationCompleted")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        void RefreshCheckOutFiles(object sender, DataEventArgs<StateInfo> completedStateInfo)
        {
            try
            {
                ContextMenu_OperationComplete(completedStateInfo.Data);
            }
            catch (Exception ex)
            {
                ex.Handle();
            }
        }

        /// <summary>
        /// Brings the list in line with the documents of a completed operation; only documents in
        /// Update mode are considered. An unlisted document is inserted when it is checked out or
        /// pending check-in by the current user. A listed one is removed after Undo or CheckIn,
        /// takes the new discussion text after Edit, and is removed after SaveMetadata once it is
        /// no longer checked out to the current user.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void ContextMenu_OperationComplete(StateInfo completedSate)
        {
            try
            {
                bool isUpdated = false;
                foreach (Metadata metadata in completedSate.Documents)
                {
                    if (metadata.Mode == EntityMode.Update)
                    {
                        bool isUserCheckedoutMetadata;
                        // Ownership is tested by publish state: unpublished files compare the
                        // numeric check-out user, with null read as 0, against the current user's
                        // integer id; published files compare the check-out user name with the
                        // user id, ignoring case, so "ABC" matches "abc".
                        if (!metadata.PublishedFlg)
                            isUserCheckedoutMetadata = metadata.CheckOutUser.GetValueOrDefault() == DocumentHelper.GetUser().UserIntID;
                        else
                            isUserCheckedoutMetadata = 
                                 !string.IsNullOrWhiteSpace(metadata.CheckOutUserName) &&
                                  metadata.CheckOutUserName.Equals(DocumentHelper.GetUser().UserID,
                                                                   StringComparison.CurrentCultureIgnoreCase);

                        // Rows are matched to the document by file GUID.
                        DocumentEntity entity = this._gridDataSource.FirstOrDefault(m => m.FileGuid.Value == metadata.FileGUID);

                        if (entity == null)
                        {
                            if ((metadata.FileStatus.ToFileStatus() == FileStatus.CheckedOut ||
                                metadata.FileStatus.ToFileStatus() == FileStatus.PendingCheckIn) &&
                                isUserCheckedoutMetadata)
                            {
                                isUpdated = true;
                                // Inserted at the front of the list; the sort refresh after the
                                // loop then reapplies any sort the grid has.
                                this._gridDataSource.Insert(0, metadata.ToDocumentEntity());
                            }
                            // Unlisted documents skip the switch, so no operation other than this
                            // insert can affect them.
                            continue;
                        }

                        // Operations not named here leave an existing row unchanged.
                        switch (completedSate.MenuOperation)
                        {
                            case ContextMenuOperations.Undo:
                            case ContextMenuOperations.CheckIn:
                                if (entity != null)
                                {
                                    this._gridDataSource.Remove(entity);
                                }
                                break;
                            case ContextMenuOperations.Edit:
                                if (entity != null)
                                {
                                    entity.FileDiscussion = metadata.FileDiscussion;
                                }
                                break;
                            case ContextMenuOperations.SaveMetadata:
                                if (entity != null && !isUserCheckedoutMetadata)
                                {
                                    this._gridDataSource.Remove(entity);
                                }
                                break;
                        }
                    }
                }
                // Sorting is refreshed only when rows were inserted; removals and edits need no
                // re-sort.
                if(isUpdated)
                {
                    this.xamGridCheckedOutFiles.RefreshSorting();
                }
                UpdateRecordCount();
            }
            catch (Exception ex)
            {
                ex.Handle();
            }
        }

        /// <summary>
        /// Reloads the list from the document service, keeps only CheckOut results and shows them
        /// through ShowList. The service client exists only for this call inside its using block,
        /// and the portal licence check is passed as the request flag.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void Refresh()
        {
            try
            {
                DocumentEntityList datasource;
                using (DocumentServiceClient service = new DocumentServiceClient("DocumentServiceEndpoint"))
                {
                    datasource = (from c in service.GetRecentFiles(SecurityHelper.IsAccountLicensedForIntegratedPortal()) where c.ResultType == ResultType.CheckOut select c).ToCustomList<DocumentEntity, DocumentEntityList>();
                }

                ShowList(datasource);
            }
            catch (Exception ex)
            {
                ex.Handle();
            }
        }

        /// <summary>
        /// Expands every record and sets the flag, so later loads and the saved layout keep the
        /// grid expanded.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void ExpandAll()
        {
            try
            {
                this.xamGridCheckedOutFiles.ExpandAllRecords(true);
                this._isExpanded = true;
            }
            catch (Exception ex)
            {
                ex.Handle();
            }
        }
      
        /// <summary>
        /// Collapses every record and clears the flag, so later loads stay collapsed.
        /// </summary>
        [SuppressMessage("Microsoft.Design","CA1031:DoNotCatchGeneralExceptionTypes")]
        public void CollapseAll()
        {
            try
            {
                this.xamGridCheckedOutFiles.ExpandAllRecords(false);
                this._isExpanded = false;
            }
            catch (Exception ex)
            {
                ex.Handle();
            }
        }

        /// <summary>
        /// Writes the file count into the workspace footer only when the presenter's work item is a
        /// ControlledWorkItem of ModuleController, a workspace service is available and this view
        /// is the active smart part. The list count fills both format arguments, so 12 rows give 12
        /// and 12.
        /// </summary>
        [SuppressMessage("Microsoft.Design","CA1031:DoNotCatchGeneralExceptionTypes")]
        private void UpdateRecordCount()
        {
            try
            {
                if (this._presenter.WorkItem is ControlledWorkItem<ModuleController>)
                {
                    IDocumentWorkspaceService documentWorkspaceService = this._presenter.GetDocumentWorkspaceService();
                    if (documentWorkspaceService == null)
                        return;

                    // A null source is replaced with an empty list so the count reads 0.
                    if (this._gridDataSource == null)
                        this._gridDataSource = new DocumentEntityList();

                    if (CommonHelper.IsActivaSmartPart(_presenter.WorkItem, this))
                        documentWorkspaceService.SetFilterDataCount(string.Format(
                                                                    CultureInfo.CurrentCulture,
                                                                    Central.FileListGrid_Footer_FilesCountFormat,
                                                                    this._gridDataSource.Count,
                                                                    this._gridDataSource.Count));
                }
            }
            catch (Exception ex)
            {
                ex.Handle();
            }
        }

        /// <summary>
        /// Clears all sorting and grouping on the default field layout, updates the top panel
        /// buttons, then reloads the data from the service.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void Reset()
        {
            try
            {
                this.xamGridCheckedOutFiles.DefaultFieldLayout.SortedFields.Clear();
                TopPanelHelper.ShowTopButtons(this.xamGridCheckedOutFiles.DefaultFieldLayout.HasGroupBySortFields, this.lstTopPanel);
                this.Refresh();
            }
            catch (Exception ex)
            {
                ex.Handle();
            }
        }

        /// <summary>
        /// Tears the view down once: it saves layout and expansion state, detaches the load, mouse,
        /// group and drag handlers, disposes the top panel, menus and grid, empties the visual
        /// children and resources, and breaks the link with the presenter. An exception stops the
        /// teardown partway and is swallowed, and the view is still marked disposed.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void Dispose()
        {
            if (!this.isDisposed)
            {
                try
                {
                    // Layout is saved first, while the grid and its field layouts still exist.
                    GridLayout.UpdateSearchGridLayout(true, this.userSearchDetails, GridLayoutPages.Checkout, this.xamGridCheckedOutFiles, this._isExpanded);
                    this.Loaded -= new RoutedEventHandler(CheckedOutFiles_Loaded);
                    this.Unloaded -= new RoutedEventHandler(CheckedOutFiles_Unloaded);
                    this.xamGridCheckedOutFiles.MouseDoubleClick -= this.xamGridCheckedOutFiles_MouseDoubleClick;
                    this.xamGridCheckedOutFiles.Grouped -= this.xamGridCheckedOutFiles_Grouped;
                    this.xamGridCheckedOutFiles.InitializeRecord -= this.xamGridCheckedOutFiles_InitializeRecord;

                    this.xamGridCheckedOutFiles.PreviewMouseLeftButtonDown -= MetadataDragDropManager.DragSource_PreviewMouseLeftButtonDown;
                    this.xamGridCheckedOutFiles.PreviewMouseLeftButtonUp -= MetadataDragDropManager.DragSource_PreviewMouseLeftButtonUp;
                    this.xamGridCheckedOutFiles.PreviewMouseMove -= MetadataDragDropManager.DragSource_PreviewMouseMove;

                    this.lstTopPanel.Dispose();
                    // The file context menu kept in Tag (or the current ContextMenu) is disposed
                    // after the field layouts are cleared, when one exists.
                    this.xamGridCheckedOutFiles.FieldLayouts.Clear();
                    // Tag is checked before ContextMenu because the right-click handler may have
                    // cleared ContextMenu while Tag still holds the file menu.
                    IDisposable fileMenu = (this.xamGridCheckedOutFiles.Tag ?? this.xamGridCheckedOutFiles.ContextMenu) as IDisposable;
                    if (fileMenu != null)
                        fileMenu.Dispose();
                    if (this.headerMenu != null)
                    {
                        this.headerMenu.MnuAscending.Click -= MnuAscending_Click;
                        this.headerMenu.MnuDescending.Click -= MnuDescending_Click;
                        this.headerMenu.MnuUnGroupBy.Click -= MnuUnGroupBy_Click;
                        this.headerMenu.MnuGroupBy.Click -= MnuGroupBy_Click;
                        this.headerMenu.MnuUnGroupAll.Click -= MnuUnGroupAll_Click;
                        this.headerMenu.Dispose();
                        this.headerMenu = null;
                    }
                    // Cleared so the grid no longer refers to the disposed file menu.
                    this.xamGridCheckedOutFiles.Tag = null;
                    this.xamGridCheckedOutFiles.Dispose();
                    this.mainGrid.Children.RemoveRange(0, this.mainGrid.Children.Count);
                    this.Resources.MergedDictionaries.Clear();
                    this.Resources.Clear();
                    this.Resources = null;
                    // The presenter's back reference is cleared before the presenter itself is
                    // dropped.
                    this._presenter.View = null;
                    this._presenter = null;
                }
                catch
                {
                }
                // Set outside the try, so even a teardown that failed partway is never repeated.
                this.isDisposed = true;
            }
        }
    }
}
