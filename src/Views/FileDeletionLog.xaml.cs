/*
 * Shows the firm's purge history (the log of permanently deleted files) in a grid inside the
 * owning RecycleBin view, and lets the user filter, sort, group, select, print, export to CSV and
 * send the log to support. Data and saved layouts come from FileDeletionLogPresenter. On the first
 * Loaded, the control restores the user's saved column layout, or falls back to the default
 * purge-history fields, and then binds the fetched list. On Unloaded it writes the current layout
 * back and reloads the cached search details, which also sets isLoaded so later Loaded events skip
 * that setup. Mouse and selection events are forwarded to RecycleBin, whose label shows the count
 * kept in _fileCount, and multi-column grouping is applied later through a background worker.
 */
#region Namespace

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;

using MELRILIX.CommonUIFramework.Controls;
using Melrilix.Document.Ui.Resources;
using MELRILIX.Document.UI.Common;
using MELRILIX.Document.UI.Common.UIClasses;
using MELRILIX.Document.UI.Common.UserControls;
using MELRILIX.Document.UI.DocumentCentral.UIClasses;
using MELRILIX.Pfx.Document.BusinessEntities;
using MELRILIX.Pfx.Document.Services.SearchService;
using MELRILIX.Pfx.Document.Services.FileService;

using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.DataPresenter.Events;

using MELRILIX.Pfx.Document.Services;
using Microsoft.Practices.CompositeUI.Utility;

#endregion

namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    #region PurgeHistory

    /// <summary>
    /// Interaction logic for FileDeletionLog.xaml
    /// </summary>
    public sealed partial class FileDeletionLog : UserControl, IDisposable, IXamGridExtension, IFileDeletionLog
    {
        #region Private Variables

        /// <summary>
        /// Fetches purge history and user search details, and saves or deletes the grid layout;
        /// created in the constructor and detached in Dispose.
        /// </summary>
        private FileDeletionLogPresenter _presenter = null;

        /// <summary>
        /// Header field that the header context menu or the last organize request targeted; the
        /// menu click handlers act on whatever this holds when they run.
        /// </summary>
        private Field selectedHeaderField = null;
        /// <summary>
        /// Rebuilt on every header right-click, so only the latest menu is kept for Dispose.
        /// </summary>
        private HeaderContextMenu headerMenu = null;
        /// <summary>
        /// Snapshot of grid customizations taken when a field starts to move; it is only ever
        /// written in this class.
        /// </summary>
        private string grdFileDeletionLogLayout = string.Empty;
        /// <summary>
        /// Public holder of the user's saved grid layouts; Loaded reads it, Reset deletes its first
        /// layout, and UpdateSearchGridLayout replaces it from the cache after saving.
        /// </summary>
        public MELRILIX.Pfx.Document.Services.SearchService.UserSearchDetails userSearchDetailsLog = new MELRILIX.Pfx.Document.Services.SearchService.UserSearchDetails();
        /// <summary>
        /// First saved layout found on load, kept for applying its details to the grid.
        /// </summary>
        private SearchGridLayout _gridLayoutInfo = null;
        /// <summary>
        /// Owning view that supplies the layout helpers, the mouse and selection handling and the
        /// files-in-view label.
        /// </summary>
        private RecycleBin RecycleBin = null;
        /// <summary>
        /// Worker that defers a multi-column group request; GroupField creates a new one on each
        /// call.
        /// </summary>
        private BackgroundWorker groupFieldWorker;
        /// <summary>
        /// Full list from the last fetch; the filter menu always starts from this list, even when
        /// the grid shows a filtered subset.
        /// </summary>
        private PurgeHistoryList purgeHistoryListData = new PurgeHistoryList();
        /// <summary>
        /// Count text last shown, re-applied to the shared RecycleBin label on every Loaded.
        /// </summary>
        private string _fileCount = string.Empty;
        //State of expansion is maintained after searching
        private bool _isExpanded = false;
        /// <summary>
        /// Backs the header select-all checkbox; the constructor swaps it for the instance in the
        /// control's resources so code and header share one object.
        /// </summary>
        private Common.UIClasses.HeaderCheckBoxInfo _headerCheckBoxInfo = new Common.UIClasses.HeaderCheckBoxInfo();

        /// <summary>
        /// Kept in a field so printing can detach and reattach it around a direct print of the main
        /// grid.
        /// </summary>
        private CommandBinding _printCommandBinding = null;
        /// <summary>
        /// Becomes true only when UpdateSearchGridLayout runs, so Loaded repeats its first-load
        /// setup until the control has been unloaded once.
        /// </summary>
        private bool isLoaded=false;
        /// <summary>
        /// Set at the end of Dispose; error handlers check it to stay quiet once the control is
        /// torn down.
        /// </summary>
        private bool isDisposed = false;
        #endregion

        #region Constructor
        /// <summary>
        /// Wires grid events, the print command and the presenter; data is not fetched until
        /// Loaded.
        /// </summary>
        public FileDeletionLog(RecycleBin recycleBin)
        {
            // Must run first, because every line below uses the grid and resources defined in
            // markup.
            InitializeComponent();

            RecycleBin = recycleBin;
            Loaded += FileDeletionLog_Loaded;
            Unloaded += FileDeletionLog_Unloaded;

            // Suppress Data Presenter default editing actions We will add commit or cancel functionality which as required
            grdFileDeletionLog.FieldSettings.CellClickAction = CellClickAction.SelectCell;
            // Backed to event handler in preview mode to supress default context menu

            grdFileDeletionLog.PreviewMouseLeftButtonDown += grdFileDeletionLog_PreviewMouseLeftButtonDown;
            grdFileDeletionLog.SelectedItemsChanged += grdFileDeletionLog_SelectedItemsChanged;
            grdFileDeletionLog.ContextMenuOpening += grdFileDeletionLog_ContextMenuOpening;
            grdFileDeletionLog.FieldPositionChanging += grdFileDeletionLog_FieldPositionChanging;
            grdFileDeletionLog.Grouped += grdFileDeletionLog_Grouped;
            grdFileDeletionLog.MouseRightButtonUp += grdFileDeletionLog_MouseRightButtonUp;
            grdFileDeletionLog.RecordsDeleting += grdFileDeletionLog_RecordsDeleting;
            // OnHeaderContextMenuOpening is not subscribed as an event here; it is only handed
            // over by storing it in the field layout's Tag.
            grdFileDeletionLog.DefaultFieldLayout.Tag = new ContextMenuEventHandler(OnHeaderContextMenuOpening);
            grdFileDeletionLog.CellChanged += grdFileDeletionLog_CellChanged;
            grdFileDeletionLog.Grouping += grdFileDeletionLog_Grouping;
            grdFileDeletionLog.InitializeRecord += grdFileDeletionLog_InitializeRecord;
            KeyDown += FileDeletionLog_KeyDown;
            // Replaces the field-initializer instance with the one in resources, so IsSelectAll
            // changes reach the header that uses that resource.
            _headerCheckBoxInfo = this.Resources["headerCheckBoxInfo"] as Common.UIClasses.HeaderCheckBoxInfo;
            // Print on the grid routes to FileDeletionLogPrint_Click; the binding object is kept
            // so that handler can remove it temporarily.
            _printCommandBinding = new CommandBinding(MELRILIX.CommonUIFramework.Controls.DataGridCommands.Print, FileDeletionLogPrint_Click);
            grdFileDeletionLog.CommandBindings.Add(_printCommandBinding);
            // Created last; Loaded and the refresh methods depend on it.
            _presenter = new FileDeletionLogPresenter();

        }
        #endregion

        /// <summary>
        /// On unload, clears the shared purge-history column values and persists the layout. UI
        /// exceptions are shown whole, and any other exception is shown by its message only.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        void FileDeletionLog_Unloaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Static list shared across the UI; replaced with a new empty list rather than
                // cleared in place.
                ColumnValue.PurgeHistory = new List<ColumnValue>();
                UpdateSearchGridLayout(true);
            }

            catch (DocumentUIException ex)
            {
                ExceptionHelper.DisplayErrorMessage(Central.Recyclebin_Title, ex);

            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Central.Recyclebin_Title, ex.Message);
            }
          
        }

        /// <summary>
        /// Reuses the first saved layout record, keeping its id, or starts a new one stamped with
        /// the current user's firm and user ids. It then fills it from the grid's current columns
        /// and expansion state, saves it when isDBUpdate is true, and reloads the details from the
        /// cache.
        /// </summary>
        private void UpdateSearchGridLayout(bool isDBUpdate)
        {
            SearchGridLayout _SearchGridLayoutInfo = null;
            // Marks setup as done so the next Loaded only restores the count label.
            isLoaded = true;

            if (userSearchDetailsLog != null && userSearchDetailsLog.SearchGridLayoutInfo != null &&
                userSearchDetailsLog.SearchGridLayoutInfo.Count > 0)
            {
                _SearchGridLayoutInfo = userSearchDetailsLog.SearchGridLayoutInfo[0];
            }
            else
            {
                _SearchGridLayoutInfo = new SearchGridLayout();
                _SearchGridLayoutInfo.FirmIntID = DocumentHelper.GetUser().FirmIntID;
                _SearchGridLayoutInfo.UserIntID = DocumentHelper.GetUser().UserIntID;
            }

            _SearchGridLayoutInfo.GridLayoutPage = GridLayoutPages.FileDeletionLog;
            // Captures the grid as it is now, including sort, grouping and the _isExpanded flag.
            _SearchGridLayoutInfo.LayoutDetailsEntity = RecycleBin.GetGridLayoutInfo(grdFileDeletionLog, _isExpanded);

            // The only caller is the unload path and it passes true, so the layout is always
            // written there.
            if (isDBUpdate) _presenter.UpdateGridLayout(_SearchGridLayoutInfo);
            //Update cache
            userSearchDetailsLog = CacheManager.GetUserSearchDetailsForFileList(GridLayoutPages.FileDeletionLog, true);
        }
        #region Events

        /// <summary>
        /// Runs the one-time setup described below while isLoaded is false, then always restores
        /// the files-in-view label; any exception is routed to the handler with the recycle bin
        /// title.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void FileDeletionLog_Loaded(object sender, RoutedEventArgs e)
        { 
            try
            {
                // Items 0 and 2 of the record context menu get the print and export icons;
                // EnableDisableContentMenuOptions toggles the same two indices.
                if(!isLoaded)
                {
                    ((System.Windows.Controls.MenuItem)((System.Windows.Controls.ContextMenu)grdFileDeletionLog.Resources["RecordContextMenu"]).Items[0]).Icon = CommonHelper.GetDocumentImage("print_16.png");
                    ((System.Windows.Controls.MenuItem)((System.Windows.Controls.ContextMenu)grdFileDeletionLog.Resources["RecordContextMenu"]).Items[2]).Icon = CommonHelper.GetDocumentImage("export_16.png");
                    grdFileDeletionLog.Focus();
                    // Starts with no column filters, so the first fetch shows the full list.
                    ColumnValue.PurgeHistoryFilterList = new List<Common.UIClasses.FilterData>();

                    //Get user search details
                    userSearchDetailsLog = _presenter.GetUserSearchDetails();

                    // Header styles for the label header and the select-all checkbox header,
                    // passed on to AssignGridLayout.
                    Style[] headerStyle = new Style[] { (Style)this.Resources["fileDeletionLabelHeader"], (Style)this.Resources["headerChkBoxStyle"] };

                    // A saved layout exists, so its fields, order and expansion state are restored
                    // instead of the defaults.
                    if (userSearchDetailsLog.SearchGridLayoutInfo != null && userSearchDetailsLog.SearchGridLayoutInfo.Count > 0)
                    {
                        _gridLayoutInfo = userSearchDetailsLog.SearchGridLayoutInfo[0];
                        if (_gridLayoutInfo != null)
                        {
                            //State of expansion is maintained after searching
                            if (_gridLayoutInfo.LayoutDetailsEntity != null && _gridLayoutInfo.LayoutDetailsEntity.Count > 0)
                            {
                                // The saved expansion state comes from the first layout detail
                                // entry; _isExpanded itself is not changed here.
                                this.RecycleBin.AssignGridLayout(_gridLayoutInfo.LayoutDetailsEntity, grdFileDeletionLog, headerStyle, _gridLayoutInfo.LayoutDetailsEntity[0].IsExpanded);
                            }
                        }

                        // Binds an empty list first, and LoadUserPurgeHistoryList below then binds
                        // the real data.
                        BindTempCollection(); //EJU-6151
                    }
                    else
                    {
                        // No saved layout, so default purge-history fields are used; which fields
                        // appear depends on whether both cloud and local managed storage are
                        // configured.
                        RecycleBin.AssignGridLayout(PurgeHistoryGridInfo.GetPurgeHistoryGridFieldsList(RecycleBin.isCloudAndLocalManagedBothConfigured), grdFileDeletionLog, headerStyle, _isExpanded);
                    }
                    ColumnValue.PurgeHistoryFilterList = new List<Common.UIClasses.FilterData>();
                    // Fetches the log, binds it and updates the count label.
                    LoadUserPurgeHistoryList();

                    //Expanding all groups
                    if (_isExpanded)
                    {
                        // Expansion follows the control's own flag, which only ExpandAll and
                        // CollapseAll change, not the saved layout's IsExpanded.
                        grdFileDeletionLog.ExpandAllRecords(true);
                        _isExpanded = true;
                    }

                }

                // Runs on every Loaded, because the label belongs to RecycleBin and only this
                // field remembers this grid's count.
                RecycleBin.lblFilesinViewValue.Text = _fileCount;
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex, Central.Recyclebin_Title);
            }
        }

        /// <summary>
        /// Fetches the firm's purge history with the partner name and binds it. It renames the
        /// partner column, resets the recycle-bin filter list, and runs the list through a new
        /// filter menu whose rebind event updates the grid. The count label is set to the full
        /// count and the select-all flag is cleared.
        /// </summary>
        public void LoadUserPurgeHistoryList()
        {
            string partner;
            purgeHistoryListData = _presenter.GetPurgeHistoryByFirmIntID(out partner);

            grdFileDeletionLog.DataSource = purgeHistoryListData;
            // The associated-partner column header shows the partner name the presenter returned.
            SetColumnHeader(RecycleBinContextMenu.AssociatedPartner, partner);

            // The filter menu takes a plain List copy of the fetched items.
            List<MELRILIX.Pfx.Document.Services.FileService.PurgeHistory> purgeList = purgeHistoryListData.ToList<MELRILIX.Pfx.Document.Services.FileService.PurgeHistory>();
            // This resets the recycle-bin filter list; the purge-history filter list is not
            // touched here.
            ColumnValue.RecycleBinFilterList = new List<Common.UIClasses.FilterData>();
            PurgeHistoryContextMenu filterMenu = new PurgeHistoryContextMenu();
            // Subscribing before ReBindFilteredList lets any rebind that call raises reach
            // filterMenu_ReBindPurgeListnList.
            filterMenu.ReBindPurgeListList += filterMenu_ReBindPurgeListnList;
            filterMenu.ReBindFilteredList(purgeList);
            // Set after the rebind, so the label ends with the full fetched count.
            RecycleBin.lblFilesinViewValue.Text = _fileCount = purgeList.Count.ToString(CultureInfo.CurrentCulture);
            _headerCheckBoxInfo.IsSelectAll = false;
        }

        /// <summary>
        /// Relabels a column in both the main grid and the selected-rows grid used for print and
        /// export, so their headers match. A grid without that field is left alone.
        /// </summary>
        private void SetColumnHeader(string fieldName, string displayText)
        {
            // This return also skips the selected-rows grid, so neither grid changes when the main
            // grid has no layouts collection.
            if (grdFileDeletionLog == null || grdFileDeletionLog.FieldLayouts == null) return;

            if (grdFileDeletionLog.FieldLayouts.Count > 0)
            {
                // The Any check keeps the name indexer from being used with a field that is not in
                // the layout.
                if (grdFileDeletionLog.FieldLayouts[0].Fields.Any(e => e.Name == fieldName))
                {
                    grdFileDeletionLog.FieldLayouts[0].Fields[fieldName].Label = displayText;
                }
            }

            if (grdFileDeletionLogSelectedRows == null || grdFileDeletionLogSelectedRows.FieldLayouts == null) return;

            if (grdFileDeletionLogSelectedRows.FieldLayouts.Count > 0)
            {
                if (grdFileDeletionLogSelectedRows.FieldLayouts[0].Fields.Any(e => e.Name == fieldName))
                {
                    grdFileDeletionLogSelectedRows.FieldLayouts[0].Fields[fieldName].Label = displayText;
                }
            }
        }

        /// <summary>
        /// Rebinds the grid to a new filtered list. Selection is copied first, because
        /// SelectItemsInRefreshView reads IsSelected from the old DataSource. If e.Data is not a
        /// PurgeHistoryList, the as-cast yields null and no selection is carried over.
        /// </summary>
        private void filterMenu_ReBindPurgeListnList(object sender, DataEventArgs<BindingList<PurgeHistory>> e)
        {
            SelectItemsInRefreshView(e.Data as PurgeHistoryList);
            grdFileDeletionLog.DataSource = e.Data;
            RecycleBin.lblFilesinViewValue.Text = _fileCount = e.Data.Count.ToString(CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Placeholder empty source bound while a saved layout is applied.
        /// </summary>
        private void BindTempCollection()
        {
            BindingList<MELRILIX.Pfx.Document.Services.FileService.PurgeHistory> purgeList = new BindingList<MELRILIX.Pfx.Document.Services.FileService.PurgeHistory>();
            grdFileDeletionLog.DataSource = purgeList;
        }

        /// <summary>
        /// Each record passes through the shared helper that adjusts group-by rows for this grid.
        /// </summary>
        private void grdFileDeletionLog_InitializeRecord(object sender, InitializeRecordEventArgs e)
        {
            CommonHelper.ModifyGroupByFileDeletionLogGrid(ref e);
        }


        /// <summary>
        /// A single group goes straight to ModifyGroupByType. With several groups, the grid's own
        /// grouping is cancelled and the first group whose IsSealed is false is sent as a GroupBy
        /// request through the worker. Exceptions are ignored.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void grdFileDeletionLog_Grouping(object sender, GroupingEventArgs e)
        {
            try
            {
                FilterData filterData = null;

                if (e.Groups != null && e.Groups.Length > 0)
                {
                    if (e.Groups.Length == 1)
                        CommonHelper.ModifyGroupByType(e.Groups, grdFileDeletionLog);

                    else
                    {
                        // Only group descriptions whose IsSealed is false are considered.
                        var values = from n in e.Groups
                                     where !n.IsSealed
                                     select n;

                        if (values != null && values.Count() > 0)
                        {
                            filterData = new FilterData();
                            // For groups [A sealed, B unsealed, C unsealed], the request names B.
                            filterData.ColumnName = values.ToArray()[0].FieldName;
                            filterData.TagValue = "GroupBy";
                            GroupField(filterData);
                            // Cancels the grid's grouping; OrganizeResultsChanged applies the
                            // group once the worker completes.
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
        /// Hands the request to a worker that returns it unchanged, so the grouping is applied
        /// after the Grouping event has finished rather than inside it.
        /// </summary>
        private void GroupField(FilterData filterData)
        {
            groupFieldWorker = new BackgroundWorker();
            groupFieldWorker.DoWork += new DoWorkEventHandler(groupFieldWorker_DoWork);
            groupFieldWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(groupFieldWorker_RunWorkerCompleted);
            if (!groupFieldWorker.IsBusy)
                groupFieldWorker.RunWorkerAsync(filterData);
        }

        /// <summary>
        /// A worker error is rethrown as an application exception and reported by the catch below,
        /// unless the control is disposed. Cancellation shows an information message, and a
        /// FilterData result is applied through OrganizeResultsChanged.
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
                else if (e.Cancelled)
                {
                    ExceptionHelper.DisplayInformationMessage(Central.DocSearch_Title, Central.DocSearch_Msg_SearchCancelled);
                }
                else if (e.Result != null)
                {
                    // Invoke runs the delegate synchronously on the control's dispatcher, where
                    // the grid can be changed.
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        if (e.Result as FilterData != null)
                            OrganizeResultsChanged(this, new DataEventArgs<FilterData>(e.Result as FilterData));
                    }), null);
                }

            }
            catch (System.Exception ex)
            {
                if (!isDisposed) ExceptionHelper.Handle(ex, Central.DocSearch_Title);
            }
        }

        /// <summary>
        /// Runs off the UI thread and does not touch the grid; it only passes the argument along as
        /// the result.
        /// </summary>
        private void groupFieldWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;

            if (worker.CancellationPending == true)
            {
                e.Cancel = true;
            }

            else
                e.Result = this.GroupGridField((FilterData)e.Argument, worker, e);

        }

        /// <summary>
        /// Returns filterData unchanged, or null with e.Cancel set when cancellation is pending,
        /// which leads to the cancelled message on completion.
        /// </summary>
        private FilterData GroupGridField(FilterData filterData,
             BackgroundWorker worker,
             DoWorkEventArgs e)
        {
            if (worker.CancellationPending == true)
            {
                e.Cancel = true;
                return null;
            }
            else
                return filterData;
        }

        /// <summary>
        /// Applies a request by column name: GroupBy groups that column, SortBy toggles its sort,
        /// and any other tag does nothing. An unknown column throws a formatted message, which the
        /// catch handles unless the control is disposed.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void OrganizeResultsChanged(object sender, DataEventArgs<FilterData> organizeInfo)
        {
            try
            {
                if (organizeInfo.Data.TagValue == "GroupBy")
                {
                    // The match is by field Name in the first field layout, not by the header
                    // label.
                    var value = from n in grdFileDeletionLog.FieldLayouts[0].Fields
                                where n.Name == organizeInfo.Data.ColumnName
                                select n;
                    if (value != null && value.Count() > 0)
                    {
                        selectedHeaderField = value.ToArray()[0];
                        // Existing sorts are cleared before the group is added.
                        grdFileDeletionLog.FieldLayouts[0].SortedFields.Clear();
                        HeaderContextMenuHelper.MnuGroupUnGroup(grdFileDeletionLog, "GroupBy", selectedHeaderField);
                        // The top panel buttons show only while group-by fields remain.
                        TopPanelHelper.ShowTopButtons(grdFileDeletionLog.DefaultFieldLayout.HasGroupBySortFields, lstTopPanelLog);
                    }
                    else
                        throw new DocumentApplicationException(string.Format(CultureInfo.CurrentCulture, Central.FileDeletionLog_Msg_ColumnDoesNotExist, organizeInfo.Data.ColumnName));
                }
                else if (organizeInfo.Data.TagValue == "SortBy")
                {
                    // Example: SortedFields is [DateDeleted group-by asc, FileName asc] and the
                    // request is SortBy FileName. Then groupedFileds is [DateDeleted], FileName
                    // flips to descending and keeps IsGroupBy false, and the list is rebuilt as
                    // [DateDeleted, FileName desc].
                    var value = from n in grdFileDeletionLog.FieldLayouts[0].Fields
                                where n.Name == organizeInfo.Data.ColumnName
                                select n;
                    if (value != null && value.Count() > 0)
                    {
                        selectedHeaderField = value.ToArray()[0];
                        FieldSortDescription fieldSorting = new FieldSortDescription();
                        fieldSorting.FieldName = selectedHeaderField.Name;
                        fieldSorting.Field = selectedHeaderField;
                        // The requested column is left out so it is added only once, at the end.
                        var values1 = from n in grdFileDeletionLog.FieldLayouts[0].SortedFields
                                      where n.IsGroupBy && n.FieldName != organizeInfo.Data.ColumnName
                                      select n;
                        FieldSortDescription[] groupedFileds = null;
                        // ToArray takes a snapshot; without it, the lazy query would read
                        // SortedFields after the Clear below and find nothing.
                        if (values1 != null) groupedFileds = values1.ToArray<FieldSortDescription>();
                        if (grdFileDeletionLog.FieldLayouts[0].SortedFields.Contains(organizeInfo.Data.ColumnName))
                        {
                            ListSortDirection direction = grdFileDeletionLog.FieldLayouts[0].SortedFields[organizeInfo.Data.ColumnName].Direction;
                            if (direction == ListSortDirection.Ascending)
                                fieldSorting.Direction = ListSortDirection.Descending;
                            else fieldSorting.Direction = ListSortDirection.Ascending;
                            // Retaining existing Group by property
                            FieldSortDescription eObj = grdFileDeletionLog.FieldLayouts[0].SortedFields[organizeInfo.Data.ColumnName];
                            // Keeps the column's own group-by state while reversing its direction.
                            fieldSorting.IsGroupBy = eObj.IsGroupBy;

                            grdFileDeletionLog.FieldLayouts[0].SortedFields.Clear();
                        }
                        else
                        {
                            // A column that is not yet sorted starts ascending.
                            grdFileDeletionLog.FieldLayouts[0].SortedFields.Clear();
                            fieldSorting.Direction = ListSortDirection.Ascending;
                        }

                        // Group-by fields are re-added before the new sort, so grouping keeps
                        // priority.
                        if (groupedFileds != null)
                        {
                            foreach (var item in groupedFileds)
                            {
                                grdFileDeletionLog.FieldLayouts[0].SortedFields.Add(item);
                            }
                        }

                        grdFileDeletionLog.FieldLayouts[0].SortedFields.Add(fieldSorting);
                    }
                    else
                        throw new DocumentApplicationException(string.Format(CultureInfo.CurrentCulture, Central.FileDeletionLog_Msg_ColumnDoesNotExist, organizeInfo.Data.ColumnName));
                }
            }
            catch (Exception ex)
            {
                if (!isDisposed) ExceptionHelper.Handle(ex, Central.DocSearch_Title);
            }
        }

        /// <summary>
        /// Commits an edited cell at once, so a change such as a row checkbox reaches the bound
        /// item immediately.
        /// </summary>
        private void grdFileDeletionLog_CellChanged(object sender, CellChangedEventArgs e)
        {
            grdFileDeletionLog.ExecuteCommand(DataPresenterCommands.EndEditModeAndCommitRecord);
        }

        /// <summary>
        /// Cancels deletion from the grid with no prompt, so rows can't be removed here.
        /// </summary>
        private void grdFileDeletionLog_RecordsDeleting(object sender, RecordsDeletingEventArgs e)
        {
            e.DisplayPromptMessage = false;
            e.Cancel = true;
        }

        /// <summary>
        /// Hides the grid's own context menu and lets RecycleBin handle the right-click (flag
        /// true).
        /// </summary>
        private void grdFileDeletionLog_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            grdFileDeletionLog.ContextMenu.Visibility = Visibility.Collapsed;
            RecycleBin.gridPreviewMouseLeftButtonDown<MELRILIX.Pfx.Document.Services.FileService.PurgeHistory>(sender, e, true);
        }

        /// <summary>
        /// The same RecycleBin handler processes left clicks, with the flag false.
        /// </summary>
        private void grdFileDeletionLog_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RecycleBin.gridPreviewMouseLeftButtonDown<MELRILIX.Pfx.Document.Services.FileService.PurgeHistory>(sender, e, false);
        }

        private void grdFileDeletionLog_SelectedItemsChanged(object sender, SelectedItemsChangedEventArgs e)
        {
            RecycleBin.grdSelectedItemsChanged<MELRILIX.Pfx.Document.Services.FileService.PurgeHistory>(grdFileDeletionLog, sender, e);
        }

        private void grdFileDeletionLog_Grouped(object sender, GroupedEventArgs e)
        {
            TopPanelHelper.ShowTopButtons(e.Groups, lstTopPanelLog);
        }

        /// <summary>
        /// Layout capture failures are ignored, so a field move is never blocked.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void grdFileDeletionLog_FieldPositionChanging(object sender, FieldPositionChangingEventArgs e)
        {
            try
            {
                grdFileDeletionLogLayout = grdFileDeletionLog.SaveCustomizations();
            }
            catch
            {
            }
        }

        private void grdFileDeletionLog_ContextMenuOpening(object sender, System.Windows.Controls.ContextMenuEventArgs e)
        {
            EnableDisableContentMenuOptions(grdFileDeletionLog);
        }

        /// <summary>
        /// Disables items 0 and 2, then enables them when at least one bound item is selected. For
        /// example, five rows with one ticked gives a count of 1, so both items are enabled. The
        /// DataSource must be a BindingList of PurgeHistory.
        /// </summary>
        private void EnableDisableContentMenuOptions(PFXDataGrid grd)
        {
            if (grd.Resources["RecordContextMenu"] != null)
            {
                ((System.Windows.Controls.MenuItem)((System.Windows.Controls.ContextMenu)grd.Resources["RecordContextMenu"]).Items[0]).IsEnabled = false;
                ((System.Windows.Controls.MenuItem)((System.Windows.Controls.ContextMenu)grd.Resources["RecordContextMenu"]).Items[2]).IsEnabled = false;
            }

            Func<PurgeHistory, bool> action = delegate(PurgeHistory item) { return item.IsSelected; };
            int count = (grd.DataSource as BindingList<PurgeHistory>).Count<PurgeHistory>(action);
            if (count >= 1 && grd.Resources["RecordContextMenu"] != null)
            {
                ((System.Windows.Controls.MenuItem)((System.Windows.Controls.ContextMenu)grd.Resources["RecordContextMenu"]).Items[0]).IsEnabled = true;
                ((System.Windows.Controls.MenuItem)((System.Windows.Controls.ContextMenu)grd.Resources["RecordContextMenu"]).Items[2]).IsEnabled = true;
            }
        }
        #endregion

        #region OrganizeResults/Custom filters region

        /// <summary>
        /// Only column header labels with content open this menu. A fresh HeaderContextMenu is
        /// built each time, with sort and group handlers that act on selectedHeaderField; errors
        /// show their message.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void OnHeaderContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            try
            {
                if (!(e.Source is LabelPresenter) || (e.Source as LabelPresenter).Content == null)
                {
                    return;
                }

                // The column is looked up from the header's displayed text, converted to a string.
                selectedHeaderField = HeaderContextMenuHelper.GetSelectedColumn(grdFileDeletionLog, Convert.ToString((e.Source as LabelPresenter).Content, CultureInfo.CurrentCulture));
                if (selectedHeaderField == null)
                    return;

                headerMenu = new HeaderContextMenu(grdFileDeletionLog);
                // Adding or removing columns is not offered for this grid.
                headerMenu.MnuAddRemoveColumns.Visibility = Visibility.Collapsed; // hide the add\remove columns context menu item

                headerMenu.MnuAscending.Click += MnuAscending_Click;
                headerMenu.MnuDescending.Click += MnuDescending_Click;
                headerMenu.MnuUnGroupBy.Click += MnuUnGroupBy_Click;
                headerMenu.MnuGroupBy.Click += MnuGroupBy_Click;
                headerMenu.MnuUnGroupAll.Click += MnuUnGroupAll_Click;

                // Lets the helper set the group menu items for this field's current state.
                HeaderContextMenuHelper.SetGroupByMenuItem(headerMenu, grdFileDeletionLog, selectedHeaderField);
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Central.Recyclebin_Title, ex.Message);
            }
        }

        /// <summary>
        /// Chooses the filter menu kind by comparing the filter icon's Tag with the file name, date
        /// deleted and date modified column names; any other tag uses the generic menu. The menu
        /// always filters the full fetched list.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void ShowContextMenu(Image filterButton)
        {
            PurgeHistoryContextMenu.FilterMenuType menuType = PurgeHistoryContextMenu.FilterMenuType.Other;
            if (PurgeHistoryContextMenu.FileName == Convert.ToString(filterButton.Tag, CultureInfo.CurrentCulture))
            {
                menuType = PurgeHistoryContextMenu.FilterMenuType.FileNameMenu;
            }
            else if (PurgeHistoryContextMenu.DateDeleted == Convert.ToString(filterButton.Tag, CultureInfo.CurrentCulture))
            {
                menuType = PurgeHistoryContextMenu.FilterMenuType.DateDeletedMenu;
            }
            else if (PurgeHistoryContextMenu.DateModified == Convert.ToString(filterButton.Tag, CultureInfo.CurrentCulture))
            {
                menuType = PurgeHistoryContextMenu.FilterMenuType.DateModifiedMenu;
            }
            else
            {
                menuType = PurgeHistoryContextMenu.FilterMenuType.Other;
            }

            PurgeHistoryContextMenu filterMenu = new PurgeHistoryContextMenu();
            filterMenu.ShowFilterMenu(filterButton, menuType, purgeHistoryListData, this);
            // The rebind subscription comes after ShowFilterMenu, so results raised later are
            // applied by filterMenu_ReBindPurgeListnList.
            filterMenu.ReBindPurgeListList += filterMenu_ReBindPurgeListnList;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void MnuUnGroupAll_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Removes every grouping; the selected field is passed as well.
                HeaderContextMenuHelper.MnuGroupUnGroup(grdFileDeletionLog, "UnGroupByAll", selectedHeaderField);
                TopPanelHelper.ShowTopButtons(grdFileDeletionLog.DefaultFieldLayout.HasGroupBySortFields, lstTopPanelLog);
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
                // Groups by the field picked in the header menu, then refreshes the top panel
                // buttons.
                HeaderContextMenuHelper.MnuGroupUnGroup(grdFileDeletionLog, "GroupBy", selectedHeaderField);
                TopPanelHelper.ShowTopButtons(grdFileDeletionLog.DefaultFieldLayout.HasGroupBySortFields, lstTopPanelLog);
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
                // Removes grouping from the picked field only.
                HeaderContextMenuHelper.MnuGroupUnGroup(grdFileDeletionLog, "UnGroupBy", selectedHeaderField);
                TopPanelHelper.ShowTopButtons(grdFileDeletionLog.DefaultFieldLayout.HasGroupBySortFields, lstTopPanelLog);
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
                // Sorts the picked field descending through the shared helper.
                HeaderContextMenuHelper.ContextMenuAscDesc(grdFileDeletionLog, "Descending", selectedHeaderField);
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
                // Sorts the picked field ascending through the shared helper.
                HeaderContextMenuHelper.ContextMenuAscDesc(grdFileDeletionLog, "Ascending", selectedHeaderField);
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Central.Recyclebin_Title, ex.Message);
            }
        }
        #endregion

        #region Public Members
        //Public method to refresh the grid
        public void Refresh()
        {
            // A plain refresh keeps the current selection and filters.
            Refresh(false);
        }

        //Public method to Expand all
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void ExpandAll()
        {
            try
            {
                // The flag set next is saved into the layout on unload.
                grdFileDeletionLog.ExpandAllRecords(true);
                _isExpanded = true;
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        //Public method to Collapse all
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void CollapseAll()
        {
            try
            {
                grdFileDeletionLog.ExpandAllRecords(false);
                _isExpanded = false;
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }
        //Public method to reset all

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void Reset()
        {
            // Drops filters and sorting, deletes the user's saved layout if it has been persisted,
            // then refetches with reset true so no rows stay selected.
            try
            {
                // Null is treated as no active filter by RefreshUserPurgeHistory.
                ColumnValue.PurgeHistoryFilterList = null;

                grdFileDeletionLog.DefaultFieldLayout.SortedFields.Clear();
                TopPanelHelper.ShowTopButtons(grdFileDeletionLog.DefaultFieldLayout.HasGroupBySortFields, lstTopPanelLog);

                long ID = 0;
                if (userSearchDetailsLog.SearchGridLayoutInfo != null && userSearchDetailsLog.SearchGridLayoutInfo.Count > 0)
                {
                    ID = userSearchDetailsLog.SearchGridLayoutInfo[0].SearchGridLayoutIntID;
                    // An id of 0 means no stored layout, so there is nothing to delete.
                    if (ID > 0)
                    {
                        _presenter.DeleteGridLayout(ID);
                        // With the list nulled, the next UpdateSearchGridLayout creates a new
                        // layout record for this user.
                        userSearchDetailsLog.SearchGridLayoutInfo = null;
                    }
                }
                Refresh(true);
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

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
        /// With active filters, the fresh list is filtered again and rebound through
        /// filterMenu_ReBindPurgeListnList, which carries selection over. Otherwise the full list
        /// is bound, keeping selection unless reset is true. The partner column is relabelled in
        /// both cases.
        /// </summary>
        private void RefreshUserPurgeHistory(bool reset)
        {
            string partner;
            purgeHistoryListData = _presenter.GetPurgeHistoryByFirmIntID(out partner);

            if (ColumnValue.PurgeHistoryFilterList != null && ColumnValue.PurgeHistoryFilterList.Count > 0)
            {
                //Deleted file or status changed will be visible in the filtered view
                PurgeHistoryContextMenu filterMenu = new PurgeHistoryContextMenu();
                // The filter menu works on a BindingList built from the fresh fetch, so new or
                // changed entries are filtered too.
                filterMenu.PurgeHistoryList = purgeHistoryListData.ToBindingList<PurgeHistory>();
                filterMenu_ReBindPurgeListnList(this, new DataEventArgs<BindingList<PurgeHistory>>(filterMenu.GetFilterResultList()));
            }
            else
            {

                // Selection must be copied before the DataSource is replaced, since the copy reads
                // IsSelected from the old list.
                if (!reset) { SelectItemsInRefreshView(purgeHistoryListData); }
                else
                {
                    // On reset, the new items stay unselected and the header checkbox is cleared.
                    _headerCheckBoxInfo.IsSelectAll = false;
                }

                grdFileDeletionLog.DataSource = purgeHistoryListData;
                RecycleBin.lblFilesinViewValue.Text = _fileCount = purgeHistoryListData.Count.ToString(CultureInfo.CurrentCulture);
            }

            SetColumnHeader(RecycleBinContextMenu.AssociatedPartner, partner);
        }

        /// <summary>
        /// Copies the main grid's layout to the selected-rows grid and fills it with the selected
        /// items. That grid is printed when it has rows; otherwise the whole main grid is printed.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void FileDeletionLogPrint_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if ((grdFileDeletionLog.Records != null) && (grdFileDeletionLog.Records.Count > 0))
                {

                    Pfx.Document.Services.SearchService.LayoutInfoList info = RecycleBin.GetGridLayoutInfo(grdFileDeletionLog, _isExpanded);
                    RecycleBin.AssignGridLayout(info, grdFileDeletionLogSelectedRows, null, _isExpanded);

                    SetSelectedRowsGrid(grdFileDeletionLog, grdFileDeletionLogSelectedRows);

                    if ((grdFileDeletionLogSelectedRows.Records != null) && (grdFileDeletionLogSelectedRows.Records.Count > 0))
                    {
                        MELRILIX.CommonUIFramework.Controls.DataGridCommands.Print.Execute(null, grdFileDeletionLogSelectedRows);
                    }
                    else
                    {
                        // The binding is removed so that executing Print on the main grid does not
                        // route back into this handler; it is restored right after.
                        grdFileDeletionLog.CommandBindings.Remove(_printCommandBinding);
                        MELRILIX.CommonUIFramework.Controls.DataGridCommands.Print.Execute(null, grdFileDeletionLog);
                        grdFileDeletionLog.CommandBindings.Add(_printCommandBinding);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex, Central.Recyclebin_Title);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void FileDeletionLogExport_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The save dialog, format check and export are all done in ExportMeta.
                ExportMeta(grdFileDeletionLog, grdFileDeletionLogSelectedRows);
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex, Central.Recyclebin_Title);
            }
        }


        /// <summary>
        /// Writes the log in view to an XML file and opens the dialog that sends it to support; the dialog works on
        /// its own copy, so the file is removed once the dialog is closed.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void FileDeletionLogSendToSupport_Click(object sender, RoutedEventArgs e)
        {
            // A new GUID name in the temp folder keeps each send's file separate.
            string logFilePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString() + ".xml");
            try
            {
                using (FileStream logFile = File.Create(logFilePath))
                {
                    // Serializes what the grid currently shows, so an active filter limits the log
                    // that is sent.
                    new System.Xml.Serialization.XmlSerializer(typeof(List<PurgeHistory>)).Serialize(logFile, (grdFileDeletionLog.DataSource as BindingList<PurgeHistory>).ToList());
                }

                // Owner keeps the dialog on top of the window that hosts this control.
                using (SendToSupport sendToSupport = new SendToSupport(logFilePath) { Owner = Window.GetWindow(this) })
                {
                    sendToSupport.ShowDialog();
                }
            }
            catch (DocumentUIException ex)
            {
                ExceptionHelper.DisplayErrorMessage(Central.SendtoSupport_Title, ex);
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex, Central.SendtoSupport_Title);
            }
            finally
            {
                // Runs after failures too; File.Delete does not throw when the file was never
                // created.
                File.Delete(logFilePath);
            }
        }
        
        /// <summary>
        /// Ctrl+E exports. Any key pressed with Ctrl is marked handled, so other Ctrl combinations
        /// don't reach the grid.
        /// </summary>
        private void FileDeletionLog_KeyDown(object sender, KeyEventArgs e)
        {
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                switch (e.Key)
                {

                    case Key.E:
                        FileDeletionLogExport_Click(sender, e);
                        break;

                }
                e.Handled = true;
            }
        }
        #endregion

        #region Private Events

        /// <summary>
        /// Ticking the header checkbox marks every item in the current DataSource as selected; with
        /// a filter active, only the filtered items are marked.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void ChkSelectAll_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                var chkBox = (PFXCheckBox)sender;
                bool isChecked = chkBox.IsChecked.Value;

                if (isChecked)
                {
                    foreach (PurgeHistory item in grdFileDeletionLog.DataSource as BindingList<PurgeHistory>)
                    {
                        item.IsSelected = true;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex, Central.Recyclebin_Title);
            }
        }

        /// <summary>
        /// Unticking clears IsSelected on every bound item, commits any record in edit mode, and
        /// resets the select-all flag.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void ChkSelectAll_UnChecked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Guards against unticking before data is bound or after Dispose.
                if (grdFileDeletionLog == null || grdFileDeletionLog.DataSource == null) return;

                var chkBox = (PFXCheckBox)sender;
                bool isChecked = chkBox.IsChecked.Value;

                if (!isChecked)
                {
                    foreach (PurgeHistory item in grdFileDeletionLog.DataSource as BindingList<PurgeHistory>)
                    {
                        item.IsSelected = false;
                    }

                    grdFileDeletionLog.ExecuteCommand(DataPresenterCommands.EndEditModeAndCommitRecord);
                }

                _headerCheckBoxInfo.IsSelectAll = false;
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex, Central.Recyclebin_Title);
            }
        }

        /// <summary>
        /// Clicking a column's filter icon opens the filter menu chosen from the icon's Tag.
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
        /// Asks for a file name under a CSV filter. Export happens only when the chosen name ends
        /// in .csv in any letter case: "log.CSV" exports, but with AddExtension false, "log" or
        /// "log.txt" writes nothing. Only items with IsSelected are exported, via the selected-rows
        /// grid.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void ExportMeta(PFXDataGrid grid, PFXDataGrid gridSelectedRows)
        {
            try
            {
                string fileName, csvExtension;
                string csv = string.Empty;
                string excel = string.Empty;
                string htmExtension = string.Empty;
                string rtfExtension = string.Empty;

                using (var saveFileDialog = new System.Windows.Forms.SaveFileDialog())
                {
                    csv = "csv";
                    saveFileDialog.AddExtension = false;
                    saveFileDialog.AutoUpgradeEnabled = true;
                    saveFileDialog.ValidateNames = true;
                    saveFileDialog.Filter = csv + " file (*." + csv + ")|*." + csv + "|" + "All files (*.*)|*.*";
                    if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.Cancel)
                    {
                        // Cancel leaves without exporting and without a message.
                        return;
                    }
                    fileName = saveFileDialog.FileName;
                    csvExtension = new FileInfo(fileName).Extension;
                }

                if (csvExtension.Trim().Equals(".csv", StringComparison.OrdinalIgnoreCase))
                {

                    // The selected-rows grid takes the main grid's column layout so the CSV
                    // columns match what is shown.
                    Pfx.Document.Services.SearchService.LayoutInfoList info = RecycleBin.GetGridLayoutInfo(grid, _isExpanded);
                    RecycleBin.AssignGridLayout(info, gridSelectedRows, null, _isExpanded);

                    SetSelectedRowsGrid(grid, gridSelectedRows);

                    ExportCsv.ExportToCSV(gridSelectedRows, fileName, new CsvRecordDelegate(DocumentRecycleBinGridExporter.CsvConverter));
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex, Central.DocSearch_Title);
            }
        }

        /// <summary>
        /// Sets the grid records based on selected records.
        /// </summary>
        /// <param name="grd"></param>
        /// <param name="grdSelectedRows"></param>
        private void SetSelectedRowsGrid(PFXDataGrid grd, PFXDataGrid grdSelectedRows)
        {
            // The selected-rows grid gets a List snapshot of the ticked items, in the main grid's
            // source order.
            grdSelectedRows.DataSource = (from x in grd.DataSource as BindingList<PurgeHistory>
                                          where x.IsSelected
                                          select x).ToList<PurgeHistory>();
        }

        /// <summary>
        /// Selects the select items on refresh based on selected list.
        /// </summary>
        /// <param name="list"></param>
        private void SelectItemsInRefreshView(PurgeHistoryList list)
        {
            // Matches by FileGUID. If the old source had files g1 and g3 ticked and the new list
            // holds g1, g2 and g3, then g1 and g3 are ticked in the new list. Items that already
            // had IsSelected set are left as they are.
            if (list != null)
            {
                var selectedRecords = new List<PurgeHistory>();
                selectedRecords = (from x in grdFileDeletionLog.DataSource as BindingList<PurgeHistory>
                                   where x.IsSelected
                                   select x).ToList<PurgeHistory>();

                // The join yields each new item whose FileGUID equals a selected old item's
                // FileGUID.
                var selectedItems = list.Join(selectedRecords, item => item.FileGUID, s => s.FileGUID, (item, s) => item).ToCustomList<PurgeHistory, Pfx.Document.Services.FileService.PurgeHistoryList>();

                foreach (var item in selectedItems)
                {
                    item.IsSelected = true;
                }
            }
        }
        #endregion

        #region IDisable
        
       /// <summary>
       /// Unhooks handlers, clears resources and command bindings, and releases the grid, worker,
       /// header menu and presenter. Any error during cleanup is swallowed, and a second call does
       /// nothing.
       /// </summary>
       [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void Dispose()
        {
            if (!isDisposed)
            {
                try
                {
                    Loaded -= FileDeletionLog_Loaded;
                    this.Unloaded -= FileDeletionLog_Unloaded;
                    grdFileDeletionLog.ContextMenuOpening -= grdFileDeletionLog_ContextMenuOpening;
                    grdFileDeletionLog.FieldPositionChanging -= grdFileDeletionLog_FieldPositionChanging;
                    grdFileDeletionLog.MouseRightButtonUp -= grdFileDeletionLog_MouseRightButtonUp;
                    grdFileDeletionLog.PreviewMouseLeftButtonDown -= grdFileDeletionLog_PreviewMouseLeftButtonDown;
                    grdFileDeletionLog.SelectedItemsChanged -= grdFileDeletionLog_SelectedItemsChanged;
                    grdFileDeletionLog.Grouped -= grdFileDeletionLog_Grouped;
                    grdFileDeletionLog.RecordsDeleting -= grdFileDeletionLog_RecordsDeleting;
                    this.KeyDown -= FileDeletionLog_KeyDown;

                    grdFileDeletionLog.Resources.Clear();
                    this.Resources.MergedDictionaries.Clear();
                    this.Resources.Clear();
                    this.Resources = null;
                    grdFileDeletionLog.CommandBindings.Clear();
                    grdFileDeletionLog.FieldLayoutSettings = null;
                    grdFileDeletionLog.FieldLayouts.Clear();
                    //detach controls from model
                    grdFileDeletionLog.Dispose();
                    grdFileDeletionLog.DataSource = null;

                    grdFileDeletionLog.Dispose();
                    if (groupFieldWorker != null)
                    {
                        groupFieldWorker.Dispose();
                        groupFieldWorker = null;
                    }

                    if (headerMenu != null)
                    {
                        headerMenu.Dispose();
                        headerMenu = null;
                    }

                    selectedHeaderField = null;
                    headerMenu = null;
                    grdFileDeletionLogLayout = null;
                    userSearchDetailsLog = null;
                    _gridLayoutInfo = null;
                    _fileCount = null;
                    // The presenter's reference to its view is cleared before the presenter itself
                    // is dropped.
                    _presenter.View = null;
                    _presenter = null;
                }
                catch
                {

                }
                // Set outside the try, so the control counts as disposed even when cleanup threw
                // part way.
                this.isDisposed = true;
            }
        }
        #endregion
    }
    #endregion
}
