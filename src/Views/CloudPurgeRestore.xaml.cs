/*
 * Shows the firm's cloud-purged files in a grid so a user can pick rows and restore them to the
 * recycle bin, print them, export them to CSV, filter, sort and group them. The first Loaded
 * applies the saved column layout, or the default one, and loads the list through the presenter;
 * each Unloaded writes the current layout back. Selection lives in each PurgeHistory item's
 * IsSelected flag. The restore button and record menu items are enabled only when at least one
 * item is selected and the firm configuration's CloudPurgeEnabledFlg is set. Filter menus hand
 * filtered lists back through ReBindPurgeListnList, which rebinds the grid and updates the owning
 * recycle bin's files-in-view label. A restore runs on a thread-pool thread, and Dispose checks
 * _isRestoring to ask whether the unfinished part should be queued.
 */
namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    using Melrilix.Document.Ui.Resources;
    using MELRILIX.CommonUIFramework.Controls;
    using MELRILIX.Document.UI.Common;
    using MELRILIX.Document.UI.Common.UIClasses;
    using MELRILIX.Document.UI.Common.UserControls;
    using MELRILIX.Document.UI.DocumentCentral.UIClasses;
    using Infragistics.Windows.DataPresenter;
    using Infragistics.Windows.DataPresenter.Events;
    using Microsoft.Win32;

    using Win = System.Windows.Forms;
    using MELRILIX.Pfx.Document.Services;
    using MELRILIX.Pfx.Document.Services.AdminService;
    using MELRILIX.Pfx.Document.Services.FileService;
    using MELRILIX.Pfx.Document.Services.SearchService;
    using Microsoft.Practices.CompositeUI.Utility;

    /// <summary>
    /// Interaction logic for CloudPurgeRestore.xaml
    /// </summary>
    public sealed partial class CloudPurgeRestore : UserControl, IDisposable, IXamGridExtension, ICloudPurgeRestore
    {
        #region Fields
        /// <summary>
        /// Created anew by each multi-column grouping request; it only carries the FilterData back
        /// to OrganizeResultsChanged. Dispose releases it.
        /// </summary>
        private BackgroundWorker _groupFieldWorker;
        /// <summary>
        /// Source of firm configuration, purge list, layout storage and restore calls. It is
        /// created in the constructor and set to null in Dispose, so no method here may run after
        /// disposal.
        /// </summary>
        private CloudPurgeRestorePresenter _presenter;
        /// <summary>
        /// Column that the header menu, grouping and sorting act on. It is set by
        /// OnHeaderContextMenuOpening or OrganizeResultsChanged and read by the header menu click
        /// handlers.
        /// </summary>
        private Field _selectedHeaderField;
        /// <summary>
        /// Header menu built by the most recent OnHeaderContextMenuOpening. Its Print item is
        /// enabled or disabled together with the restore actions.
        /// </summary>
        private HeaderContextMenu _headerMenu;
        /// <summary>
        /// Saved layout record read at first load; Dispose clears it.
        /// </summary>
        private SearchGridLayout _gridLayoutInfo;
        /// <summary>
        /// Owning recycle bin view. It supplies layout save/apply helpers, shared mouse and
        /// selection handling, and the files-in-view label this control writes to.
        /// </summary>
        private RecycleBin _recycleBin;

        /// <summary>
        /// Set only by UpdateSearchGridLayout, which runs on Unloaded. The first Loaded therefore
        /// does the one-time setup, and later Loaded events after an unload skip it.
        /// </summary>
        private bool _isLoaded;
        /// <summary>
        /// True while the background restore call is in progress. Dispose reads it through
        /// QueueRestoreList to decide whether to prompt the user.
        /// </summary>
        private bool _isRestoring;
        /// <summary>
        /// Set by QueueRestoreList during Dispose so that a restore finishing afterwards does not
        /// reload a disposed view.
        /// </summary>
        private bool _isclosed;
        /// <summary>
        /// Snapshot of grid customizations taken just before a column is moved. It is cleared in
        /// Dispose.
        /// </summary>
        private string _grdCloudPurgeLayout = string.Empty;
        /// <summary>
        /// Expand-all state. It is written by ExpandAll and CollapseAll and passed into every
        /// layout capture, so the saved layout keeps it.
        /// </summary>
        private bool _isExpanded;

        /// <summary>
        /// Cached saved-layout details for this page. Only the first entry of SearchGridLayoutInfo
        /// is ever read, updated or deleted.
        /// </summary>
        public UserSearchDetails UserSearchDetailsLog = new UserSearchDetails();
        /// <summary>
        /// Full, unfiltered purge list from the last fetch. Filter menus use it as their source.
        /// </summary>
        private PurgeHistoryList _purgeHistoryListData = new PurgeHistoryList();
        /// <summary>
        /// Count text last written to the shared files-in-view label. Loaded writes it back because
        /// other views may overwrite that label.
        /// </summary>
        private string _fileCount = string.Empty;
        /// <summary>
        /// Rows captured when a restore is confirmed. QueueRestoreList reads it if the control
        /// closes mid-restore.
        /// </summary>
        private PurgeHistoryList _selectedrecycleBinList;
        /// <summary>
        /// Replaced in the constructor by the instance from the XAML resources, so the header
        /// select-all checkbox and this field share one object.
        /// </summary>
        private HeaderCheckBoxInfo _headerCheckBoxInfo = new HeaderCheckBoxInfo();
        /// <summary>
        /// Refetched on every load and refresh. If it is null or its CloudPurgeEnabledFlg is false,
        /// the restore, print and export actions stay disabled.
        /// </summary>
        private FirmConfiguration _firmConfiguration = null;
        /// <summary>
        /// Routes the Print command on the main grid to CloudPurgePrint_Click. That method removes
        /// it briefly when it prints the whole grid.
        /// </summary>
        private CommandBinding _printCommandBinding = null;

        /// <summary>
        /// Set at the end of Dispose. Late worker and grouping callbacks check it so they show no
        /// error dialogs afterwards.
        /// </summary>
        private bool _isDisposed;
        #endregion

        #region ctor
        /// <summary>
        /// Initializes a new instance of the CloudPurgeRestore class.
        /// </summary>
        public CloudPurgeRestore(RecycleBin recycleBin)
        {
            // Must run first: it creates grdCloudPurge, btnPurgeRestore and the resources that
            // every following line uses.
            this.InitializeComponent();
            this._recycleBin = recycleBin;
            this.Loaded += new RoutedEventHandler(this.CloudPurge_Loaded);
            this.Unloaded += new RoutedEventHandler(this.CloudPurge_Unloaded);
            // A click selects a single cell rather than the whole record; row selection is tracked
            // through IsSelected instead.
            this.grdCloudPurge.FieldSettings.CellClickAction = CellClickAction.SelectCell;
            this.grdCloudPurge.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(this.grdCloudPurge_PreviewMouseLeftButtonDown);
            this.grdCloudPurge.SelectedItemsChanged += new EventHandler<SelectedItemsChangedEventArgs>(this.grdCloudPurge_SelectedItemsChanged);
            this.grdCloudPurge.ContextMenuOpening += new ContextMenuEventHandler(this.grdCloudPurge_ContextMenuOpening);
            this.grdCloudPurge.FieldPositionChanging += new EventHandler<FieldPositionChangingEventArgs>(this.grdCloudPurge_FieldPositionChanging);
            this.grdCloudPurge.Grouped += new EventHandler<GroupedEventArgs>(this.grdCloudPurge_Grouped);
            this.grdCloudPurge.MouseRightButtonUp += new MouseButtonEventHandler(this.grdCloudPurge_MouseRightButtonUp);
            this.grdCloudPurge.RecordsDeleting += new EventHandler<RecordsDeletingEventArgs>(this.grdCloudPurge_RecordsDeleting);
            // The header menu handler is not subscribed to an event here. It is handed over only
            // as the Tag of the default field layout.
            this.grdCloudPurge.DefaultFieldLayout.Tag = new ContextMenuEventHandler(this.OnHeaderContextMenuOpening);
            this.grdCloudPurge.CellChanged += new EventHandler<CellChangedEventArgs>(this.grdCloudPurge_CellChanged);
            this.grdCloudPurge.Grouping += new EventHandler<GroupingEventArgs>(this.grdCloudPurge_Grouping);
            this.grdCloudPurge.InitializeRecord += new EventHandler<InitializeRecordEventArgs>(this.grdCloudPurge_InitializeRecord);
            this.KeyDown += new KeyEventHandler(this.CloudPurge_KeyDown);
            // The as cast yields null if the XAML resource is missing or of another type. The next
            // Loaded would then throw and show the error through its catch.
            this._headerCheckBoxInfo = this.Resources["headerCheckBoxInfo"] as HeaderCheckBoxInfo;
            // Print on grdCloudPurge is handled here so that only selected rows are printed when
            // some are selected.
            this._printCommandBinding = new CommandBinding(DataGridCommands.Print, new ExecutedRoutedEventHandler(CloudPurgePrint_Click));
            this.grdCloudPurge.CommandBindings.Add(_printCommandBinding);
            // The presenter is created last. Nothing in the constructor calls it; it is first used
            // from Loaded.
            this._presenter = new CloudPurgeRestorePresenter();
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void CloudPurge_Unloaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Saves the layout to the database on every unload, so column order, sorting and
                // expansion survive the next visit. Failures are shown to the user and do not
                // propagate.
                this.UpdateSearchGridLayout(true);
            }
            catch (DocumentUIException documentApplicationException)
            {
                ExceptionHelper.DisplayErrorMessage(Central.Recyclebin_Title, documentApplicationException);
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Central.Recyclebin_Title, ex.Message);
            }

        }

        /// <summary>
        /// Builds the layout record to save. It reuses the first cached record if one exists, so
        /// the stored row is updated; otherwise it creates a new record stamped with the current
        /// user's firm and user ids.
        /// </summary>
        private void UpdateSearchGridLayout(bool isDbUpdate)
        {
            SearchGridLayout gridLayoutInfoToBeUpdated = null;
            // Marking the view as loaded here makes any later Loaded skip menu setup and the data
            // reload.
            this._isLoaded = true;
            if (!(UserSearchDetailsLog != null && UserSearchDetailsLog.SearchGridLayoutInfo != null && UserSearchDetailsLog.SearchGridLayoutInfo.Count > 0))
            {
                gridLayoutInfoToBeUpdated = new SearchGridLayout();
                gridLayoutInfoToBeUpdated.FirmIntID = DocumentHelper.GetUser().FirmIntID;
                gridLayoutInfoToBeUpdated.UserIntID = DocumentHelper.GetUser().UserIntID;
            }
            else
            {
                gridLayoutInfoToBeUpdated = UserSearchDetailsLog.SearchGridLayoutInfo[0];
            }

            gridLayoutInfoToBeUpdated.GridLayoutPage = GridLayoutPages.CloudPurge;
            // Captures the current columns, order and expansion from the grid through the recycle
            // bin helper.
            gridLayoutInfoToBeUpdated.LayoutDetailsEntity = this._recycleBin.GetGridLayoutInfo(this.grdCloudPurge, this._isExpanded);
            // With isDbUpdate false, only the cache reload below happens and nothing is stored.
            if (isDbUpdate) this._presenter.UpdateGridLayout(gridLayoutInfoToBeUpdated);
            // Reloads the cache so that the next save or Reset sees the stored record, including
            // its id.
            UserSearchDetailsLog = CacheManager.GetUserSearchDetailsForFileList(GridLayoutPages.CloudPurge, true);
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void CloudPurge_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Clears the header select-all box each time the control is shown. The rows' own
                // IsSelected flags are not touched.
                this._headerCheckBoxInfo.IsSelectAll = false;

                if (!this._isLoaded)
                {
                    ((MenuItem)((ContextMenu)this.grdCloudPurge.Resources["RecordContextMenu"]).Items[0]).Icon = CommonHelper.GetImage("recover_general_16.png");
                    ((MenuItem)((ContextMenu)this.grdCloudPurge.Resources["RecordContextMenu"]).Items[2]).Icon = CommonHelper.GetDocumentImage("print_16.png");
                    ((MenuItem)((ContextMenu)this.grdCloudPurge.Resources["RecordContextMenu"]).Items[4]).Icon = CommonHelper.GetDocumentImage("export_16.png");

                    // Everything starts disabled; selection changes and
                    // EnableDisableContentMenuOptions turn items back on.
                    this.DisabledButton();

                    this.grdCloudPurge.Focus();
                    // Starts with an empty shared filter list. RefreshUserPurgeHistory only
                    // re-applies filters when this list has entries.
                    ColumnValue.CloudPurgeFileFilterList = new List<FilterData>();

                    // Fetches saved layout details for this page from the presenter.
                    this.UserSearchDetailsLog = this._presenter.GetUserSearchDetails();
                    // These two styles are handed to AssignGridLayout for the header label and the
                    // header checkbox column.
                    var styleCollection = new Style[] { (Style)this.Resources["cloudPurgeLabelHeader"], (Style)this.Resources["headerChkBoxStyle"] };

                    if (UserSearchDetailsLog.SearchGridLayoutInfo != null && UserSearchDetailsLog.SearchGridLayoutInfo.Count > 0)
                    {
                        this._gridLayoutInfo = this.UserSearchDetailsLog.SearchGridLayoutInfo[0];
                        if (this._gridLayoutInfo != null)
                        {
                            if (this._gridLayoutInfo.LayoutDetailsEntity != null && this._gridLayoutInfo.LayoutDetailsEntity.Count > 0)
                            {
                                // Saved layouts can still name the date column PurgedDtTm, while
                                // this grid uses CloudPurgedDtTm. The first match is renamed in
                                // place before the layout is applied.
                                foreach (var item in this._gridLayoutInfo.LayoutDetailsEntity.OrderBy(n => n.Order))
                                {
                                    if (item.FieldName == "PurgedDtTm")
                                    {
                                        item.FieldName = "CloudPurgedDtTm";
                                        break;
                                    }
                                }

                                // The expansion state is taken from the first saved entry, not
                                // from _isExpanded.
                                this._recycleBin.AssignGridLayout(this._gridLayoutInfo.LayoutDetailsEntity, this.grdCloudPurge, styleCollection, this._gridLayoutInfo.LayoutDetailsEntity[0].IsExpanded);
                            }
                        }

                        // After a saved layout is applied, the grid is bound to an empty list
                        // first; LoadUserPurgeRestoreFileList replaces it right after.
                        this.BindTempCollection();
                    }
                    else
                    {
                        // With no saved layout, the default column list for this page is applied.
                        this._recycleBin.AssignGridLayout(CloudPurgeFileGridInfo.GetCloudPurgeFileGridFieldsList(), this.grdCloudPurge, styleCollection, this._isExpanded);
                    }

                    // Data is loaded only after a layout is in place, so columns exist for
                    // SetColumnHeader to relabel.
                    this.LoadUserPurgeRestoreFileList();


                    // Re-expands records only if _isExpanded was already set before this load.
                    if (this._isExpanded)
                    {
                        this.grdCloudPurge.ExpandAllRecords(true);
                        this._isExpanded = true;
                    }

                }

                // Runs on every Loaded, not only the first, to restore this view's count on the
                // shared label.
                this._recycleBin.lblFilesinViewValue.Text = this._fileCount;
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex, Central.Recyclebin_Title);
            }
        }

        /// <summary>
        /// Also called on the UI thread after a background restore finishes, to show the shrunken
        /// list.
        /// </summary>
        public void LoadUserPurgeRestoreFileList()
        {
            // Refetched so that the enable rules use the firm's current CloudPurgeEnabledFlg.
            this._firmConfiguration = this._presenter.GetFirmConfiguration();
            string associatedPartnerName;
            // The presenter returns the partner name through the out parameter; it becomes the
            // AssociatedPartner column header.
            this._purgeHistoryListData = this._presenter.GetCloudPurgeFilesByFirmIntId(out associatedPartnerName);
            this.grdCloudPurge.DataSource = this._purgeHistoryListData;
            SetColumnHeader(CloudPurgeFileContextMenu.AssociatedPartner, associatedPartnerName);

            // Snapshot handed to the filter menu so it can filter the fresh data.
            var resultList = this._purgeHistoryListData.ToList();

            CloudPurgeFileContextMenu filterMenu = new CloudPurgeFileContextMenu();
            // Subscribing before ReBindFilteredList means any ReBindPurgeListnList it raises
            // reaches this view and rebinds the grid.
            filterMenu.ReBindPurgeListnList += new EventHandler<DataEventArgs<BindingList<PurgeHistory>>>(this.filterMenu_ReBindPurgeListnList);
            filterMenu.ReBindFilteredList(resultList);

            // Sets the count from the full, unfiltered list.
            this._recycleBin.lblFilesinViewValue.Text = this._fileCount = resultList.Count.ToString(CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Relabels a column in both the main grid and the hidden selected-rows grid used for print
        /// and export, so their headers match. A field missing from either grid is skipped. If the
        /// main grid or its layouts are null, neither grid is touched.
        /// </summary>
        private void SetColumnHeader(string fieldName, string displayText)
        {
            if (grdCloudPurge == null || grdCloudPurge.FieldLayouts == null) return;

            if (grdCloudPurge.FieldLayouts.Count > 0)
            {
                if (grdCloudPurge.FieldLayouts[0].Fields.Any(e => e.Name == (fieldName)))
                {
                    grdCloudPurge.FieldLayouts[0].Fields[fieldName].Label = displayText;
                }
            }

            // Reached after the main grid has been updated, so a missing selected-rows grid leaves
            // only the main grid relabelled.
            if (grdCloudPurgeSelectedRows == null || grdCloudPurgeSelectedRows.FieldLayouts == null) return;

            if (grdCloudPurgeSelectedRows.FieldLayouts.Count > 0)
            {
                if (grdCloudPurgeSelectedRows.FieldLayouts[0].Fields.Any(e => e.Name == (fieldName)))
                {
                    grdCloudPurgeSelectedRows.FieldLayouts[0].Fields[fieldName].Label = displayText;
                }
            }
        }

        /// <summary>
        /// Rebind target for every filter menu. It first copies the check marks from the grid's
        /// current source onto matching rows of the new list, then binds the new list and shows its
        /// count.
        /// </summary>
        void filterMenu_ReBindPurgeListnList(object sender, DataEventArgs<BindingList<PurgeHistory>> e)
        {
            // Must run before the DataSource assignment, because SelectItemsInRefreshView reads
            // the old source to find what was selected. If e.Data is not a PurgeHistoryList, the
            // as cast gives null and nothing is selected.
            SelectItemsInRefreshView(e.Data as PurgeHistoryList);
            this.grdCloudPurge.DataSource = e.Data;
            //Refresh Count
            this._recycleBin.lblFilesinViewValue.Text = this._fileCount = e.Data.Count.ToString(CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Gives the grid an empty BindingList after a saved layout is applied, so the grid has a
        /// PurgeHistory source until the real data arrives.
        /// </summary>
        private void BindTempCollection()
        {
            BindingList<PurgeHistory> tempPurgeHistoryListData = new BindingList<PurgeHistory>();
            this.grdCloudPurge.DataSource = tempPurgeHistoryListData;
        }
        #endregion

        #region Grid Methods
        private void grdCloudPurge_InitializeRecord(object sender, InitializeRecordEventArgs e)
        {
            // Passes the record by reference to the shared helper that adjusts group-by records.
            CommonHelper.ModifyGroupByFileDeletionLogGrid(ref e);
        }

        /// <summary>
        /// With one group column, the shared helper adjusts the group-by. With more than one, the
        /// grid's own grouping is cancelled and rebuilt through the worker and
        /// OrganizeResultsChanged, which clears all earlier sorts and groups first. Any exception
        /// here is dropped.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void grdCloudPurge_Grouping(object sender, GroupingEventArgs e)
        {
            try
            {
                FilterData filterData = null;
                if (e.Groups != null && e.Groups.Length > 0)
                {
                    if (e.Groups.Length == 1)
                        CommonHelper.ModifyGroupByType(e.Groups, this.grdCloudPurge);
                    else
                    {
                        // Sealed descriptions are skipped, so the first non-sealed group column
                        // becomes the new single grouping.
                        IEnumerable<FieldSortDescription> groupedColumnCollection = e.Groups.Where(n => n.IsSealed == false);
                        if (groupedColumnCollection != null && groupedColumnCollection.Count() > 0)
                        {
                            filterData = new FilterData();
                            filterData.ColumnName = groupedColumnCollection.ToArray()[0].FieldName;
                            filterData.TagValue = "GroupBy";

                            GroupField(filterData);

                            // Cancels the grid's own regrouping; the rebuilt grouping arrives
                            // later through OrganizeResultsChanged.
                            e.Cancel = true;
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Each call builds a new worker, wires its handlers and starts it with the filter data,
        /// overwriting the previous worker in the field.
        /// </summary>
        private void GroupField(FilterData filterData)
        {
            this._groupFieldWorker = new BackgroundWorker();
            this._groupFieldWorker.DoWork += new DoWorkEventHandler(this.groupFieldWorker_DoWork);
            this._groupFieldWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.groupFieldWorker_RunWorkerCompleted);

            if (!this._groupFieldWorker.IsBusy)
                this._groupFieldWorker.RunWorkerAsync(filterData);
        }

        /// <summary>
        /// Runs when the worker ends. An error is rethrown as DocumentApplicationException so the
        /// catch can show it, and a cancellation shows an information message. A FilterData result
        /// is passed to OrganizeResultsChanged.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void groupFieldWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                if (e.Error != null)
                {
                    throw new DocumentApplicationException(e.Error.Message);
                }

                if (e.Cancelled)
                {
                    ExceptionHelper.DisplayInformationMessage(Central.DocSearch_Title, Central.DocSearch_Msg_SearchCancelled);
                    return;
                }

                if (e.Result == null) return;

                // Dispatcher.Invoke keeps the grid changes on the UI thread.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    var fileterData = e.Result as FilterData;
                    if (fileterData != null) OrganizeResultsChanged(this, new DataEventArgs<FilterData>(fileterData));
                }));

            }
            catch (Exception ex)
            {
                // No dialogs after disposal, because the view may already be gone.
                if (!this._isDisposed) ExceptionHelper.Handle(ex, Central.DocSearch_Title);
            }
        }

        /// <summary>
        /// Runs on the worker thread. It returns the argument unchanged unless cancellation was
        /// requested, and the value becomes e.Result for RunWorkerCompleted.
        /// </summary>
        private void groupFieldWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            var worker = sender as BackgroundWorker;
            if (worker.CancellationPending)
            {
                e.Cancel = true;
            }
            else e.Result = GroupGridField((FilterData)e.Argument, worker, e);
        }

        /// <summary>
        /// Checks cancellation again and returns the FilterData unchanged. A cancelled request
        /// returns null, and RunWorkerCompleted ignores it.
        /// </summary>
        private FilterData GroupGridField(FilterData filterData, BackgroundWorker worker, DoWorkEventArgs e)
        {
            if (worker.CancellationPending)
            {
                e.Cancel = true;
                return null;
            }
            return filterData;
        }

        /// <summary>
        /// Applies a group or sort request by column name. TagValue "GroupBy" clears all sorted and
        /// grouped fields and groups by that column only. "SortBy" toggles the column's direction
        /// and keeps the groupings on other columns. Any other tag does nothing. An unknown column
        /// raises a formatted error that the catch shows.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void OrganizeResultsChanged(object sender, DataEventArgs<FilterData> organizeInfo)
        {
            try
            {
                if (organizeInfo.Data.TagValue == "GroupBy")
                {
                    var fields = this.grdCloudPurge.FieldLayouts[0].Fields.Where(n => n.Name == (organizeInfo.Data.ColumnName));
                    if (fields != null && fields.Count() > 0)
                    {
                        this._selectedHeaderField = fields.ToArray()[0];
                        // Clearing first removes every existing sort and grouping, so the grid
                        // ends up grouped by this single column.
                        this.grdCloudPurge.FieldLayouts[0].SortedFields.Clear();
                        HeaderContextMenuHelper.MnuGroupUnGroup(this.grdCloudPurge, "GroupBy", this._selectedHeaderField);
                        // Shows or hides the top-panel group buttons depending on whether any
                        // group-by field remains.
                        TopPanelHelper.ShowTopButtons(this.grdCloudPurge.DefaultFieldLayout.HasGroupBySortFields, this.lstTopPanelLog);
                    }
                    else
                        throw new DocumentApplicationException(string.Format(CultureInfo.CurrentCulture,Central.FileDeletionLog_Msg_ColumnDoesNotExist, organizeInfo.Data.ColumnName));
                }
                else if (organizeInfo.Data.TagValue == "SortBy")
                {
                    var fields = this.grdCloudPurge.FieldLayouts[0].Fields.Where(n => n.Name == organizeInfo.Data.ColumnName);
                    if (fields != null && fields.Count() > 0)
                    {
                        this._selectedHeaderField = fields.ToArray()[0];
                        FieldSortDescription filedSortDescription = new FieldSortDescription();
                        filedSortDescription.FieldName = this._selectedHeaderField.Name;
                        filedSortDescription.Field = this._selectedHeaderField;

                        IEnumerable<FieldSortDescription> items = null;
                        // Keeps only group-by descriptions on other columns. Plain sorts on other
                        // columns are dropped when the list is rebuilt.
                        if (this.grdCloudPurge.FieldLayouts[0].SortedFields != null && this.grdCloudPurge.FieldLayouts[0].SortedFields.Count > 0)
                            items = this.grdCloudPurge.FieldLayouts[0].SortedFields.Where(n => n.IsGroupBy == true && n.FieldName != organizeInfo.Data.ColumnName);

                        FieldSortDescription[] cloneFieldSortDescription = null;
                        if (items != null)
                            cloneFieldSortDescription = items.ToArray();

                        // Example: grouped by Owner with Size sorted ascending, a SortBy on Size
                        // keeps the Owner grouping, flips Size to descending and re-adds both. A
                        // column not yet sorted starts ascending.
                        if (this.grdCloudPurge.FieldLayouts[0].SortedFields.Contains(organizeInfo.Data.ColumnName))
                        {
                            ListSortDirection listSortDirection = this.grdCloudPurge.FieldLayouts[0].SortedFields[organizeInfo.Data.ColumnName].Direction;
                            if (listSortDirection == ListSortDirection.Ascending)
                                filedSortDescription.Direction = ListSortDirection.Descending;
                            else
                                filedSortDescription.Direction = ListSortDirection.Ascending;

                            FieldSortDescription selectedSortCurrentDescription = this.grdCloudPurge.FieldLayouts[0].SortedFields[organizeInfo.Data.ColumnName];
                            // Keeps the column's group-by status, so sorting a grouped column only
                            // flips its direction.
                            filedSortDescription.IsGroupBy = selectedSortCurrentDescription.IsGroupBy;
                            this.grdCloudPurge.FieldLayouts[0].SortedFields.Clear();
                        }
                        else
                        {
                            this.grdCloudPurge.FieldLayouts[0].SortedFields.Clear();
                            filedSortDescription.Direction = ListSortDirection.Ascending;
                        }

                        // Re-adds the kept groupings before the new description, so grouping still
                        // comes first.
                        if (cloneFieldSortDescription != null)
                        {
                            foreach (var item in cloneFieldSortDescription)
                            {
                                this.grdCloudPurge.FieldLayouts[0].SortedFields.Add(item);
                            }
                        }
                        this.grdCloudPurge.FieldLayouts[0].SortedFields.Add(filedSortDescription);
                    }
                    else
                        throw new DocumentApplicationException(string.Format(CultureInfo.CurrentCulture,Central.FileDeletionLog_Msg_ColumnDoesNotExist, organizeInfo.Data.ColumnName));
                }
            }
            catch (Exception ex)
            {
                if (!this._isDisposed) ExceptionHelper.Handle(ex, Central.DocSearch_Title);
            }
        }

        #endregion

        /// <summary>
        /// Commits the edit so the bound item's value is written before
        /// EnableDisableContentMenuOptions counts selected items.
        /// </summary>
        private void grdCloudPurge_CellChanged(object sender, CellChangedEventArgs e)
        {            
            this.grdCloudPurge.ExecuteCommand(DataPresenterCommands.EndEditModeAndCommitRecord);
            this.EnableDisableContentMenuOptions(this.grdCloudPurge);
        }

        /// <summary>
        /// Cancels every record delete, such as from the Delete key, without a prompt; rows leave
        /// the list only through a restore.
        /// </summary>
        private void grdCloudPurge_RecordsDeleting(object sender, RecordsDeletingEventArgs e)
        {
            e.DisplayPromptMessage = false;
            e.Cancel = true;
        }

        /// <summary>
        /// Hides the grid's own context menu. The recycle bin helper handles the right click,
        /// called with the flag true where the left-button handler passes false.
        /// </summary>
        private void grdCloudPurge_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.grdCloudPurge.ContextMenu.Visibility = Visibility.Collapsed;
            this._recycleBin.gridPreviewMouseLeftButtonDown<PurgeHistory>(sender, e, true);

        }

        /// <summary>
        /// Shares click handling with the recycle bin, then recomputes the enabled actions from the
        /// new selection.
        /// </summary>
        void grdCloudPurge_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this._recycleBin.gridPreviewMouseLeftButtonDown<PurgeHistory>(sender, e, false);
            this.EnableDisableContentMenuOptions(this.grdCloudPurge);
        }

        void grdCloudPurge_SelectedItemsChanged(object sender, SelectedItemsChangedEventArgs e)
        {
            this._recycleBin.grdSelectedItemsChanged<PurgeHistory>(this.grdCloudPurge, sender, e);
            this.EnableDisableContentMenuOptions(this.grdCloudPurge);
        }

        /// <summary>
        /// Refreshes the top-panel group buttons from the groups now applied.
        /// </summary>
        private void grdCloudPurge_Grouped(object sender, GroupedEventArgs e)
        {
            TopPanelHelper.ShowTopButtons(e.Groups, this.lstTopPanelLog);
        }

        /// <summary>
        /// Saves grid customizations just before a column moves; a failure is ignored so the move
        /// still happens.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void grdCloudPurge_FieldPositionChanging(object sender, FieldPositionChangingEventArgs e)
        {
            try
            {
                this._grdCloudPurgeLayout = this.grdCloudPurge.SaveCustomizations();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Recomputes the enabled menu items each time the record menu opens.
        /// </summary>
        private void grdCloudPurge_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            this.EnableDisableContentMenuOptions(this.grdCloudPurge);
        }

        /// <summary>
        /// Disables everything, then counts selected items in the whole bound source, not only the
        /// visible rows. If at least one is selected, the firm flag decides the final state.
        /// Example: three rows checked but CloudPurgeEnabledFlg false leaves all disabled. The
        /// source must be a BindingList of PurgeHistory.
        /// </summary>
        private void EnableDisableContentMenuOptions(PFXDataGrid grd)
        {
            this.btnPurgeRestore.IsEnabled = false;

            if (grd.Resources["RecordContextMenu"] != null)
            {
                ((MenuItem)((ContextMenu)grd.Resources["RecordContextMenu"]).Items[0]).IsEnabled = false;
                ((MenuItem)((ContextMenu)grd.Resources["RecordContextMenu"]).Items[2]).IsEnabled = false;
                ((MenuItem)((ContextMenu)grd.Resources["RecordContextMenu"]).Items[4]).IsEnabled = false;
            }

            Func<PurgeHistory, bool> countFunc = (item => item.IsSelected);
            int count = ((grd.DataSource as BindingList<PurgeHistory>).Count(countFunc));

            if (count >= 1 && grd.Resources["RecordContextMenu"] != null)
            {
                this.EnableCloudPurgeRestoreActions(grd);
            }
        }

        /// <summary>
        /// One flag, the firm's CloudPurgeEnabledFlg, decides the restore button, the header Print
        /// item and the three record menu items. It does not count the selection itself.
        /// </summary>
        private void EnableCloudPurgeRestoreActions(PFXDataGrid grd)
        {
            var isEnabled = this._firmConfiguration != null && this._firmConfiguration.CloudPurgeEnabledFlg;

            this.btnPurgeRestore.IsEnabled = isEnabled;

            if (_headerMenu != null)
            {
                _headerMenu.MnuPrint.IsEnabled = isEnabled;
            }

            if (this.grdCloudPurge.Resources["RecordContextMenu"] != null)
            {
                ((MenuItem)((ContextMenu)grd.Resources["RecordContextMenu"]).Items[0]).IsEnabled = isEnabled;
                ((MenuItem)((ContextMenu)grd.Resources["RecordContextMenu"]).Items[2]).IsEnabled = isEnabled;
                ((MenuItem)((ContextMenu)grd.Resources["RecordContextMenu"]).Items[4]).IsEnabled = isEnabled;
            }
        }

        /// <summary>
        /// Runs only for a header label with content. It finds the column from the label text,
        /// builds a new header menu with sort and group handlers, and hides the add/remove-columns
        /// item. The Print item follows the firm flag whatever is selected.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void OnHeaderContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            try
            {
                PFXDataGrid grd = this.grdCloudPurge;
                if (!(e.Source is LabelPresenter) || ((LabelPresenter)e.Source).Content == null)
                {
                    return;
                }

                // The column is found by its displayed label text, so a relabelled header like
                // AssociatedPartner is matched by its current label.
                this._selectedHeaderField = HeaderContextMenuHelper.GetSelectedColumn(grd, Convert.ToString(((LabelPresenter)e.Source).Content, CultureInfo.CurrentCulture));
                if (this._selectedHeaderField == null)
                {
                    return;
                }

                _headerMenu = new HeaderContextMenu(grd);
                _headerMenu.MnuAddRemoveColumns.Visibility = Visibility.Collapsed;

                _headerMenu.MnuAscending.Click += new RoutedEventHandler(this.MnuAscending_Click);
                _headerMenu.MnuDescending.Click += new RoutedEventHandler(this.MnuDescending_Click);
                _headerMenu.MnuUnGroupBy.Click += new RoutedEventHandler(this.MnuUnGroupBy_Click);
                _headerMenu.MnuGroupBy.Click += new RoutedEventHandler(this.MnuGroupBy_Click);
                _headerMenu.MnuUnGroupAll.Click += new RoutedEventHandler(this.MnuUnGroupAll_Click);

                HeaderContextMenuHelper.SetGroupByMenuItem(_headerMenu, grd, _selectedHeaderField);

                var isEnabled = this._firmConfiguration != null && this._firmConfiguration.CloudPurgeEnabledFlg;

                _headerMenu.MnuPrint.IsEnabled = isEnabled;
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Central.Recyclebin_Title, ex.Message);
            }
        }

        /// <summary>
        /// The clicked filter icon's Tag names its column and chooses the menu type. The deleted,
        /// permanently purged and modified date columns all use the date menu. The filter menu
        /// starts from the full unfiltered list, not the current view.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void ShowContextMenu(Image filterButton)
        {
            CloudPurgeFileContextMenu.FilterMenuType menuType = CloudPurgeFileContextMenu.FilterMenuType.Other;
            if (CloudPurgeFileContextMenu.FileName == Convert.ToString(filterButton.Tag, CultureInfo.CurrentCulture))
            {
                menuType = CloudPurgeFileContextMenu.FilterMenuType.FileNameMenu;
            }
            else if (CloudPurgeFileContextMenu.FileSize == Convert.ToString(filterButton.Tag, CultureInfo.CurrentCulture))
            {
                menuType = CloudPurgeFileContextMenu.FilterMenuType.FileSizeMenu;
            }
            else if (CloudPurgeFileContextMenu.DateDeleted == Convert.ToString(filterButton.Tag, CultureInfo.CurrentCulture) || CloudPurgeFileContextMenu.PermanentPurged == Convert.ToString(filterButton.Tag, CultureInfo.CurrentCulture) || CloudPurgeFileContextMenu.DateModified == Convert.ToString(filterButton.Tag, CultureInfo.CurrentCulture))
            {
                menuType = CloudPurgeFileContextMenu.FilterMenuType.DateDeletedMenu;
            }
            else
            {
                menuType = CloudPurgeFileContextMenu.FilterMenuType.Other;
            }

            CloudPurgeFileContextMenu filterMenu = new CloudPurgeFileContextMenu();
            filterMenu.ShowFilterMenu(filterButton, menuType, _purgeHistoryListData, this);
            // The handler is attached after ShowFilterMenu returns; applied filters reach the grid
            // through filterMenu_ReBindPurgeListnList.
            filterMenu.ReBindPurgeListnList += new EventHandler<DataEventArgs<BindingList<PurgeHistory>>>(this.filterMenu_ReBindPurgeListnList);
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void MnuUnGroupAll_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Removes every grouping, then updates the top-panel buttons to match.
                HeaderContextMenuHelper.MnuGroupUnGroup(this.grdCloudPurge, "UnGroupByAll", this._selectedHeaderField);

                TopPanelHelper.ShowTopButtons(this.grdCloudPurge.DefaultFieldLayout.HasGroupBySortFields, this.lstTopPanelLog);
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Central.Recyclebin_Title, ex.Message);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void MnuGroupBy_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Groups by the column whose header menu was opened.
                HeaderContextMenuHelper.MnuGroupUnGroup(this.grdCloudPurge, "GroupBy", this._selectedHeaderField);

                TopPanelHelper.ShowTopButtons(this.grdCloudPurge.DefaultFieldLayout.HasGroupBySortFields, this.lstTopPanelLog);
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Central.Recyclebin_Title, ex.Message);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void MnuUnGroupBy_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Ungroups only the column whose header menu was opened.
                HeaderContextMenuHelper.MnuGroupUnGroup(this.grdCloudPurge, "UnGroupBy", this._selectedHeaderField);

                TopPanelHelper.ShowTopButtons(this.grdCloudPurge.DefaultFieldLayout.HasGroupBySortFields, this.lstTopPanelLog);
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Central.Recyclebin_Title, ex.Message);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void MnuDescending_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Sorting only; the top panel is not updated because no grouping changes.
                HeaderContextMenuHelper.ContextMenuAscDesc(this.grdCloudPurge, "Descending", this._selectedHeaderField);
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Central.Recyclebin_Title, ex.Message);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void MnuAscending_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Sorting only, like the descending handler.
                HeaderContextMenuHelper.ContextMenuAscDesc(this.grdCloudPurge, "Ascending", this._selectedHeaderField);
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Central.Recyclebin_Title, ex.Message);
            }
        }
        #region ICloudPurgeRestore Interface Members
        /// <summary>
        /// Interface refresh. Passing false keeps the current check marks on rows that are still
        /// present.
        /// </summary>
        public void Refresh()
        {
            Refresh(false);
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void ExpandAll()
        {
            try
            {
                // The flag is set only after the grid call succeeds, so a failure leaves the saved
                // state unchanged.
                this.grdCloudPurge.ExpandAllRecords(true);
                this._isExpanded = true;
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void CollapseAll()
        {
            try
            {
                // Collapsed state is saved with the layout on the next unload.
                this.grdCloudPurge.ExpandAllRecords(false);
                this._isExpanded = false;
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        /// <summary>
        /// Clears filters, sorts and groups, deletes the stored layout if it has a positive id,
        /// then reloads with selection cleared. Dropping SearchGridLayoutInfo makes the next
        /// UpdateSearchGridLayout create a new record rather than update the deleted one.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void Reset()
        {
            try
            {
                ColumnValue.CloudPurgeFileFilterList = null;
                this.grdCloudPurge.DefaultFieldLayout.SortedFields.Clear();
                TopPanelHelper.ShowTopButtons(this.grdCloudPurge.DefaultFieldLayout.HasGroupBySortFields, this.lstTopPanelLog);
                long intId = 0;
                if (UserSearchDetailsLog.SearchGridLayoutInfo != null && UserSearchDetailsLog.SearchGridLayoutInfo.Count > 0)
                {
                    intId = UserSearchDetailsLog.SearchGridLayoutInfo[0].SearchGridLayoutIntID;
                    if (intId > 0)
                    {
                        this._presenter.DeleteGridLayout(intId);
                        UserSearchDetailsLog.SearchGridLayoutInfo = null;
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
        /// Wraps RefreshUserPurgeHistory so any failure is shown rather than thrown to the caller.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void Refresh(bool reset)
        {
            try
            {
                RefreshUserPurgeHistory(reset);
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        /// <summary>
        /// Refetches the configuration and the purge list. Active filters are run again over the
        /// fresh list; without filters the list is bound directly. Then the partner header and
        /// enabled actions are updated.
        /// </summary>
        private void RefreshUserPurgeHistory(bool reset)
        {
            this._firmConfiguration = this._presenter.GetFirmConfiguration();
            string associatedPartnerName;
            this._purgeHistoryListData = this._presenter.GetCloudPurgeFilesByFirmIntId(out associatedPartnerName);

            if (ColumnValue.CloudPurgeFileFilterList != null && ColumnValue.CloudPurgeFileFilterList.Count > 0)
            {
                CloudPurgeFileContextMenu filterMenu = new CloudPurgeFileContextMenu();
                // The new filter menu gets the fresh list, and its result goes through the same
                // rebind path a user filter uses, which also carries the selection over.
                filterMenu.PurgeHistoryList = this._purgeHistoryListData.ToBindingList();
                filterMenu_ReBindPurgeListnList(this, new DataEventArgs<BindingList<PurgeHistory>>(filterMenu.GetFilterResultList()));
            }
            else
            {
                if (!reset)
                {
                    // Without a reset, check marks are copied onto the fresh rows by FileGUID.
                    SelectItemsInRefreshView(this._purgeHistoryListData);
                }
                else
                {
                    // On reset, only the header box is cleared and no selection is carried over.
                    this._headerCheckBoxInfo.IsSelectAll = false;
                }
                this.grdCloudPurge.DataSource = this._purgeHistoryListData;
                this._recycleBin.lblFilesinViewValue.Text = this._fileCount = this._purgeHistoryListData.Count.ToString(CultureInfo.CurrentCulture);
            }

            SetColumnHeader(CloudPurgeFileContextMenu.AssociatedPartner, associatedPartnerName);
            this.EnableDisableContentMenuOptions(this.grdCloudPurge);
        }

        /// <summary>
        /// Copies check marks from the grid's current source onto the new list, matching by
        /// FileGUID. It only sets IsSelected to true and never clears it. Example: old source has A
        /// and B checked, new list has B and C, so only B ends up checked. A null list does
        /// nothing.
        /// </summary>
        private void SelectItemsInRefreshView(PurgeHistoryList list)
        {
            if (list != null)
            {
                List<PurgeHistory> toBeSelectedCollection = new List<PurgeHistory>();
                toBeSelectedCollection =
                        (from x in this.grdCloudPurge.DataSource as BindingList<PurgeHistory>
                         where (x.IsSelected == true)
                         select x).ToList();

                var selectedPurgeHistoryCollection = (from item in list
                                                      join s in toBeSelectedCollection on item.FileGUID equals s.FileGUID
                                                      select item).ToCustomList<PurgeHistory, PurgeHistoryList>();
                foreach (var item in selectedPurgeHistoryCollection)
                {
                    item.IsSelected = true;
                }
            }
        }
        #endregion
        /// <summary>
        /// After a Yes, captures the checked rows of the current, possibly filtered, source and
        /// restores them on a thread-pool thread. If the control has not closed, the list is then
        /// reloaded on the UI thread. Errors are marshalled to the UI thread for display.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void btnPurgeRestore_Click(object sender, RoutedEventArgs e)
        {
            PFXMessageBoxResult resultMsgBox;
            try
            {
                try
                {
                    resultMsgBox = ExceptionHelper.DisplayYesNoMessage(Central.CloudPurge_Title, Central.CloudPurge_Msg_RestoretoRecycleBin);
                    if (resultMsgBox == PFXMessageBoxResult.Yes)
                    {
                        // A new list each time, so QueueRestoreList sees exactly the rows of the
                        // latest restore.
                        this._selectedrecycleBinList = new PurgeHistoryList();
                        foreach (var item in this.grdCloudPurge.DataSource as BindingList<PurgeHistory>)
                        {
                            if (item.IsSelected)
                                this._selectedrecycleBinList.Add(item);
                        }

                        ThreadPool.QueueUserWorkItem(data =>
                        {
                            try
                            {                                
                                this._selectedrecycleBinList.OrderBy(x => x.DeletedDtTm);
                                // Set on the worker thread just before the long call; the finally
                                // resets it even when the restore fails.
                                this._isRestoring = true;
                                this._presenter.RestoreFiles(this._selectedrecycleBinList);
                                // After Dispose has run QueueRestoreList, this flag is true and
                                // the reload is skipped.
                                if (!this._isclosed)
                                {
                                    this.Dispatcher.Invoke(new Action(() =>
                                    {
                                        LoadUserPurgeRestoreFileList();
                                        CloudPurgeFileContextMenu filterMenu = new CloudPurgeFileContextMenu();
                                        filterMenu.ReBindPurgeListnList += new EventHandler<DataEventArgs<BindingList<PurgeHistory>>>(this.filterMenu_ReBindPurgeListnList);
                                    }));
                                }
                            }
                            catch (DocumentUIException ex)
                            {
                                // The message includes the exception text and stack trace.
                                this.Dispatcher.Invoke(new Action(() => ExceptionHelper.DisplayErrorMessage(Central.Recyclebin_Title, ex + ex.StackTrace)));
                            }
                            catch (Exception ex)
                            {
                                this.Dispatcher.Invoke(new Action(() => ExceptionHelper.DisplayErrorMessage(Central.Recyclebin_Title, ex.Message + ex.StackTrace)));
                            }
                            finally { this._isRestoring = false; }

                        });
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHelper.DisplayErrorMessage(Central.Recyclebin_Title, ex.Message);
                }
            }
            finally
            {
            }
        }

        /// <summary>
        /// Checks every row in the current source when the header box is checked, then applies the
        /// firm flag through EnableButton.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void ChkSelectAll_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                PFXCheckBox chkSelect = (PFXCheckBox)sender;
                bool isChecked = chkSelect.IsChecked.Value;
                if (isChecked)
                {
                    foreach (var item in this.grdCloudPurge.DataSource as BindingList<PurgeHistory>)
                    {
                        item.IsSelected = true;
                    }
                }
                this.EnableButton();
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex, Central.Recyclebin_Title);
            }
        }

        /// <summary>
        /// Unchecks every row and commits the edit so the grid shows the change. It then clears the
        /// header flag and disables the actions. If there is no grid or data source it returns at
        /// once.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void ChkSelectAll_UnChecked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.grdCloudPurge == null || this.grdCloudPurge.DataSource == null) return;

                PFXCheckBox chkSelect = (PFXCheckBox)sender;
                bool isUnChecked = chkSelect.IsChecked.Value;
                if (!isUnChecked)
                {
                    foreach (var item in this.grdCloudPurge.DataSource as BindingList<PurgeHistory>)
                    {
                        item.IsSelected = false;
                    }

                    this.grdCloudPurge.ExecuteCommand(DataPresenterCommands.EndEditModeAndCommitRecord);
                }
                this._headerCheckBoxInfo.IsSelectAll = false;
                this.DisabledButton();
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex, Central.Recyclebin_Title);
            }
        }

        /// <summary>
        /// Fires from a column's filter icon; the icon itself is passed so its Tag can choose the
        /// menu.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void PurgeHistoryImage_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Image filterButton = sender as Image;
                ShowContextMenu(filterButton);
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex, Central.Recyclebin_Title);
            }
        }

        /// <summary>
        /// Copies the main grid's layout onto the hidden selected-rows grid, fills it with the
        /// checked rows and prints that. With no rows checked, it prints the whole main grid.
        /// Nothing happens when the main grid has no records.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void CloudPurgePrint_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.grdCloudPurge.Records != null && this.grdCloudPurge.Records.Count > 0)
                {
                    LayoutInfoList layoutInfoList = this._recycleBin.GetGridLayoutInfo(this.grdCloudPurge, this._isExpanded);
                    this._recycleBin.AssignGridLayout(layoutInfoList, this.grdCloudPurgeSelectedRows, null, this._isExpanded);
                    SetSelectedRowsGrid(this.grdCloudPurge, this.grdCloudPurgeSelectedRows);
                    if (this.grdCloudPurgeSelectedRows.Records != null && this.grdCloudPurgeSelectedRows.Records.Count > 0)
                    {
                        DataGridCommands.Print.Execute(null, this.grdCloudPurgeSelectedRows);
                    }
                    else
                    {
                        // The binding is removed so that Print on the main grid reaches the grid's
                        // own handler instead of coming back here. It is added again right after.
                        this.grdCloudPurge.CommandBindings.Remove(_printCommandBinding);
                        DataGridCommands.Print.Execute(null, this.grdCloudPurge);
                        this.grdCloudPurge.CommandBindings.Add(_printCommandBinding);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex, Central.Recyclebin_Title);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void CloudPurgeExport_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Exports through the hidden selected-rows grid, so only checked rows are written.
                this.ExportMeta(this.grdCloudPurge, this.grdCloudPurgeSelectedRows);
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex, Central.Recyclebin_Title);
            }
        }

        /// <summary>
        /// Ctrl+E starts an export. Every key pressed with Ctrl held is marked handled, so other
        /// Ctrl shortcuts do not bubble past this control.
        /// </summary>
        private void CloudPurge_KeyDown(object sender, KeyEventArgs e)
        {
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                switch (e.Key)
                {
                    case Key.E:
                        this.CloudPurgeExport_Click(sender, e);
                        break;
                    default:
                        break;
                }
                e.Handled = true;
            }
        }

        /// <summary>
        /// Applies the firm flag without counting selected rows.
        /// </summary>
        private void EnableButton()
        {
            this.EnableCloudPurgeRestoreActions(this.grdCloudPurge);
        }

        /// <summary>
        /// Turns off the restore button and the three record menu items regardless of selection.
        /// </summary>
        private void DisabledButton()
        {
            this.btnPurgeRestore.IsEnabled = false;
            if (this.grdCloudPurge.Resources["RecordContextMenu"] != null)
            {
                ((MenuItem)((ContextMenu)this.grdCloudPurge.Resources["RecordContextMenu"]).Items[0]).IsEnabled = false;
                ((MenuItem)((ContextMenu)this.grdCloudPurge.Resources["RecordContextMenu"]).Items[2]).IsEnabled = false;
                ((MenuItem)((ContextMenu)this.grdCloudPurge.Resources["RecordContextMenu"]).Items[4]).IsEnabled = false;
            }
        }

        /// <summary>
        /// Asks for a path with a CSV filter, then exports the checked rows. AddExtension is false,
        /// so a name typed without .csv fails the extension check and nothing is written. A
        /// cancelled dialog returns without exporting.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void ExportMeta(PFXDataGrid grid, PFXDataGrid gridSelectedRows)
        {
            try
            {
                string filePath, selectedExtention;
                string fileType = string.Empty;
                string fileNameCsv = string.Empty;
                string fileNamePdf = string.Empty;
                string fileNameExcel = string.Empty;
                using (Win.SaveFileDialog saveFileDialog = new Win.SaveFileDialog())
                {
                    fileType = "csv";
                    saveFileDialog.AddExtension = false;
                    saveFileDialog.AutoUpgradeEnabled = true;
                    saveFileDialog.ValidateNames = true;
                    saveFileDialog.Filter = fileType + " file (*." + fileType + ")|*." + fileType + "|All files (*.*)|*.*";
                    if (saveFileDialog.ShowDialog() == Win.DialogResult.Cancel)
                    {
                        return;
                    }
                    filePath = saveFileDialog.FileName;
                    FileInfo fileInfo = new FileInfo(filePath);
                    selectedExtention = fileInfo.Extension;
                }
                // Only a .csv extension, compared case-insensitively, triggers the export.
                if (selectedExtention.Trim().Equals(".csv", StringComparison.OrdinalIgnoreCase))
                {
                    LayoutInfoList layoutInfoList = this._recycleBin.GetGridLayoutInfo(grid, this._isExpanded);
                    this._recycleBin.AssignGridLayout(layoutInfoList, gridSelectedRows, null, this._isExpanded);
                    // Prepares the hidden grid the same way as printing: the main grid's layout,
                    // then the checked rows.
                    SetSelectedRowsGrid(grid, gridSelectedRows);
                    ExportCsv.ExportToCSV(gridSelectedRows, filePath, DocumentRecycleBinGridExporter.CsvConverter);
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex, Central.DocSearch_Title);
            }
        }

        /// <summary>
        /// Binds the checked rows of the main grid's source to the other grid as a plain list in
        /// their current order. With none checked, the list is empty.
        /// </summary>
        private void SetSelectedRowsGrid(PFXDataGrid grd, PFXDataGrid grdSelectedRows)
        {
            grdSelectedRows.DataSource =
                    (from x in grd.DataSource as BindingList<PurgeHistory>
                     where (x.IsSelected == true)
                     select x).ToList();
        }

        /// <summary>
        /// Disposes unnecessary objects/settings after unloading this CloudPurgeRestore
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void Dispose()
        {
            // A second call does nothing because _isDisposed is already set.
            if (!_isDisposed)
            {
                try
                {                                                            
                    // Must run before the presenter and selection are released below, since it
                    // uses both.
                    this.QueueRestoreList();
                    this.Loaded -= new RoutedEventHandler(this.CloudPurge_Loaded);
                    this.Unloaded -= new RoutedEventHandler(this.CloudPurge_Unloaded);
                    this.btnPurgeRestore.Click -= new RoutedEventHandler(this.btnPurgeRestore_Click);
                    this.grdCloudPurge.ContextMenuOpening -= new ContextMenuEventHandler(this.grdCloudPurge_ContextMenuOpening);
                    this.grdCloudPurge.FieldPositionChanging -= new EventHandler<FieldPositionChangingEventArgs>(this.grdCloudPurge_FieldPositionChanging);
                    this.grdCloudPurge.MouseRightButtonUp -= new MouseButtonEventHandler(this.grdCloudPurge_MouseRightButtonUp);
                    this.grdCloudPurge.PreviewMouseLeftButtonDown -= new MouseButtonEventHandler(this.grdCloudPurge_PreviewMouseLeftButtonDown);
                    this.grdCloudPurge.SelectedItemsChanged -= new EventHandler<SelectedItemsChangedEventArgs>(this.grdCloudPurge_SelectedItemsChanged);
                    this.grdCloudPurge.Grouped -= new EventHandler<GroupedEventArgs>(this.grdCloudPurge_Grouped);
                    this.grdCloudPurge.RecordsDeleting -= new EventHandler<RecordsDeletingEventArgs>(this.grdCloudPurge_RecordsDeleting);
                    // Clearing resources removes the record context menu, so menu code must not
                    // run after this.
                    this.grdCloudPurge.Resources.Clear();
                    this.Resources.MergedDictionaries.Clear();
                    this.Resources.Clear();
                    this.Resources = null;
                    this.grdCloudPurge.FieldLayoutSettings = null;
                    this.grdCloudPurge.FieldLayouts.Clear();
                    this.grdCloudPurge.Dispose();
                    this.grdCloudPurge.DataSource = null;
                    this.btnPurgeRestore.Dispose();
                    if (this._groupFieldWorker != null)
                    {
                        this._groupFieldWorker.Dispose();
                        this._groupFieldWorker = null;
                    }
                    if (this._headerMenu != null)
                    {
                        this._headerMenu.Dispose();
                        this._headerMenu = null;
                    }                                        
                    this._selectedHeaderField = null;
                    this._headerMenu = null;
                    this._grdCloudPurgeLayout = null;
                    this.UserSearchDetailsLog = null;
                    this._gridLayoutInfo = null;
                    this._fileCount = null;
                    // Detaches the view from the presenter before dropping the reference.
                    this._presenter.View = null;
                    this._presenter = null;
                }
                catch
                {
                }
                // Set even if cleanup threw, so disposal is not tried again.
                this._isDisposed = true;
            }
        }

        /// <summary>
        /// Does nothing unless a restore is still running. It marks the presenter as closing and
        /// asks whether to queue the restore. It builds the list of captured rows whose FileGUID is
        /// not in the presenter's LeftoverList, then passes it with 'Q' on Yes or 'U' on No.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void QueueRestoreList()
        {
            if (this._isRestoring)
            {
                try
                {
                    this._presenter.Isclosing = true;
                    var dialogResult = ExceptionHelper.DisplayYesNoMessage(Central.CloudPurge_Title, Central.CloudPurge_Msg_QueueRestoretoRecycleBin);
                    // Built before the answer is checked, so both branches send the same rows.
                    var queueList = this._selectedrecycleBinList.Where(s => !this._presenter.LeftoverList.Contains(s.FileGUID)).ToCustomList<PurgeHistory, PurgeHistoryList>();
                    if (dialogResult == PFXMessageBoxResult.Yes)
                    {
                        try
                        {
                            if (this._selectedrecycleBinList != null)
                            {
                                this._presenter.QueueFiles(queueList, 'Q');
                            }
                        }
                        catch
                        {
                        }
                    }
                    else
                    {
                        this._presenter.QueueFiles(queueList, 'U');
                    }
                    // Stops the background restore from reloading this view when it finishes.
                    this._isclosed = true;
                }
                catch
                {
                }
            }
        }
    }
}
