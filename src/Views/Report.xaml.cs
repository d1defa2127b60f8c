/*
 * Runs a standard-report window in which the user picks a report in cboStackReports, fills in its
 * criteria rows in dgCriteria, and views the results in dgReport. On View, ExecuteReports copies
 * the chosen office, business unit, class, subclass, client, published flag and dates into each
 * criterion's FieldValue. It then fetches rows through ReportPresenter, converts their dates and
 * entity-type codes, and binds them to the grid. LoadColumns then rebuilds the grid's single field
 * layout from either the user's column selection or the report's default columns. The selections,
 * documentReportList, _loadedReportColumnsList and the permission flags are fields shared by all
 * handlers, and ClearValues resets them on every report change. Closing the window calls Dispose,
 * which unhooks handlers and releases the controls and resources.
 */
using MELRILIX.CommonUIFramework.Controls;
using MELRILIX.Document.UI.Common.UIClasses;
using MELRILIX.Pfx.Document.Services.AdminService;
using MELRILIX.Pfx.Document.Services.SearchService;
using Melrilix.ProSystemFx.Security.Authorization;
using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.DataPresenter.Events;
using Infragistics.Windows.Editors;
using Microsoft.Practices.CompositeUI.Utility;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml;
using System.Globalization;
using MELRILIX.Document.UI.Common.UIClasses;

namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    public sealed partial class Report : IDisposable
    {
        #region Private Data Members

        /// <summary>
        /// Firm ID read once when the window is constructed; LoadFieldValueControls passes it to
        /// ReportPresenter when loading the office and client lists.
        /// </summary>
        private long _firmIntID = DocumentHelper.GetFirmIntID();
        /// <summary>
        /// User ID read once when the window is constructed.
        /// </summary>
        private long _userIntID = DocumentHelper.GetUser().UserIntID;
        /// <summary>
        /// Becomes true once the user confirms the column selection dialog, so the next dialog
        /// opens with _loadedReportColumnsList instead of an empty list; ClearValues sets it back
        /// to false.
        /// </summary>
        private bool _reportLoadedByCustomization = false;
        /// <summary>
        /// Columns chosen in the column selection dialog; when this holds any entries,
        /// btnViewReports_Click lays out dgReport from it instead of the report's own
        /// ReportcolumnsList. ClearValues replaces it with an empty list rather than null.
        /// </summary>
        ReportColumnsList _loadedReportColumnsList = null;

        /// <summary>
        /// Filter popup opened from a column image; ShowContextMenu replaces it on every open and
        /// Dispose releases the last one.
        /// </summary>
        private ReportFilterContextMenu filterMenu = null;

        /// <summary>
        /// Report picked in cboStackReports; a null value or a StandardReportIntID of 0 means no
        /// runnable report, and execution, column selection, export and email all check for that.
        /// </summary>
        private StandardReport _selectedStandardReport;

        /// <summary>
        /// Criteria selections captured by the combo handlers and written into the criteria rows by
        /// ExecuteReports; the office is the only one whose absence stops a run.
        /// </summary>
        Entity _selectedOfficeEntity = null;
        Entity _selectedBusinessUnitEntity = null;
        FileClass _selectedFileClass = null;
        FileSubclass _selectedFileSubclass = null;
        Entity _selectedClientEntity = null;

        /// <summary>
        /// Values from the date pickers; DateTime.MinValue stands for "no date chosen" and passes
        /// to the criteria unconverted.
        /// </summary>
        DateTime _selectedStartDate;
        DateTime _selectedEndDate;
        /// <summary>
        /// Content text of the selected Published item; ExecuteReports sends "Y" only when this
        /// equals "YES" ignoring case, and "N" in every other case, including the reset value.
        /// </summary>
        String _publishedCriteria = "NO";
        /// <summary>
        /// Permission results cached by Checkpermissions at load, so btnViewReports_Click can
        /// re-enable each button only when the user holds the matching permission.
        /// </summary>
        private bool reportEmailPermission;
        private bool reportViewPermission;
        private bool reportPrintPermission;
        private bool reportExportPermission;

        /// <summary>
        /// Holds the lookup lists for the criteria editors; Report_Loaded replaces this instance
        /// with the one stored in the window resources under "officeComboInfo", so lists assigned
        /// later land on that resource object.
        /// </summary>
        private ReportValueCustomEntity _reportValueCustomEntity = new ReportValueCustomEntity();
        /// <summary>
        /// Current report rows. ExecuteReports replaces the list, LoadColumns rebinds it after
        /// rebuilding fields, and ShowContextMenu hands it to the filter menu.
        /// </summary>
        private DocumentSearchResultList documentReportList = new DocumentSearchResultList();
        /// <summary>
        /// Tracks whether EditableTextBox_TextChanged is attached to the client auto-suggest box;
        /// report changes reset it so the next keystroke attaches the handler again.
        /// </summary>
        private bool _isEventRegistered = false;
        /// <summary>
        /// Client auto-suggest combo, captured on first text input; stays null until the user types
        /// in the client criterion, in which case ExecuteReports leaves the client value untouched.
        /// </summary>
        PFXComboBox autoSuggestComboBox = null;
        /// <summary>
        /// Set when the user picks a client from the drop-down, so the text change that follows the
        /// pick does not start a new suggestion search.
        /// </summary>
        private bool isItemSelected = false;
        /// <summary>
        /// Guards Dispose so its teardown runs only once.
        /// </summary>
        private Boolean isDisposed = false;
        #endregion

        #region Constructor
        /// <summary>
        /// Wires the window and grid handlers, keeps the grid's context menu in its Tag, points
        /// print commands at the report grid, and disables every action control until a runnable
        /// report is chosen.
        /// </summary>
        public Report()
        {
            this.InitializeComponent();
            this.btnHelp.Click += new RoutedEventHandler(btnHelp_Click);
            this.KeyDown += new KeyEventHandler(Report_KeyDown);
            this.Icon = DocumentHelper.GetApplicationIcon();
            this.Loaded += new RoutedEventHandler(Report_Loaded);

            this.cboStackReports.SelectionChanged += new SelectionChangedEventHandler(cboStackReports_SelectionChanged);
            this.cboStackReports.KeyDown += new KeyEventHandler(cboStackReports_KeyDown);           
            this.Closed += new EventHandler(Report_Closed);
            this.dgReport.FieldPositionChanged += new EventHandler<FieldPositionChangedEventArgs>(dgReport_FieldPositionChanged);
            this.dgCriteria.RecordsInViewChanged += new EventHandler<RecordsInViewChangedEventArgs>(dgCriteria_RecordsInViewChanged);
            this.dgReport.MouseRightButtonUp += new MouseButtonEventHandler(dgReport_MouseRightButtonUp);

            // The right-click handler reassigns the context menu from this Tag before it makes the
            // menu visible.
            dgReport.Tag = dgReport.ContextMenu;
            // The print button and the print menu item send their command to the report grid
            // rather than to whatever has focus.
            this.imbPrint.CommandTarget = dgReport;
            this.contextMenuPrint.CommandTarget = dgReport;
            // cboStackReports_SelectionChanged is what enables view and clear later; email, export
            // and print wait for results from btnViewReports_Click.
            EnableControls(false);

        }
        #endregion

        #region Event Methods
       
        /// <summary>
        /// After the user drags a column, UpdateColumnOrder writes the grid's new column positions
        /// back into the column lists; any error is ignored so dragging never raises a message.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void dgReport_FieldPositionChanged(object sender, FieldPositionChangedEventArgs e)
        {
            try
            {
                UpdateColumnOrder(_loadedReportColumnsList);
            }
            catch
            {

            }
        }

        /// <summary>
        /// dgReport_MouseRightButtonUp
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void dgReport_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {

            // The handler decides whether the row context menu opens. A data cell under the
            // pointer activates its record and shows the menu only for a record with a data item.
            // A group-by row also shows it, a hit on a Border is consumed, and anything else
            // collapses the menu.
            try
            {
                DependencyObject source = e.OriginalSource as DependencyObject;

                // An original source that is not a DependencyObject cannot be walked up to a cell,
                // so the menu is hidden.
                if (source == null)
                {
                    dgReport.ContextMenu.Visibility = Visibility.Collapsed;
                    return;
                }

                CellValuePresenter cellValuePresenter = null;
                if (source is CellValuePresenter)
                    cellValuePresenter = source as CellValuePresenter;
                else
                {
                    // Right-clicks that land directly on a Border are marked handled and go no
                    // further, so neither the cell nor the group-by check runs.
                    if (source is System.Windows.Controls.Border)
                    {
                        e.Handled = true;
                        return;
                    }

                    // Walks up the visual tree from the clicked element, so a click on text inside
                    // a cell still finds its cell presenter.
                    cellValuePresenter = Infragistics.Windows.Utilities.GetAncestorFromType(source, typeof(CellValuePresenter), true) as CellValuePresenter;
                }

                if (cellValuePresenter == null)
                {
                    if (dgReport.ContextMenu != null) dgReport.ContextMenu.Visibility = Visibility.Collapsed;
                }
                else
                {
                    // A right-click inside an existing multi-selection keeps that selection; a
                    // click on an unselected row clears it, so the menu acts on the clicked row.
                    if (!dgReport.SelectedItems.Records.Contains(cellValuePresenter.Record))
                        dgReport.SelectedItems.Records.Clear();

                    dgReport.ActiveRecord = cellValuePresenter.Record;
                    DataRecord dr = dgReport.ActiveRecord as DataRecord;
                    if (dr == null || dr.DataItem == null)
                        dgReport.ContextMenu.Visibility = Visibility.Collapsed;
                    else
                    {
                        // The menu is restored from Tag before it is shown, in case it was
                        // replaced or hidden on an earlier click.
                        dgReport.ContextMenu = dgReport.Tag as ContextMenu;
                        dgReport.ContextMenu.Visibility = Visibility.Visible;
                    }
                }

                // A second pass for group-by headers, which are not cells, so right-clicking a
                // group heading also shows the menu.
                GroupByRecordPresenter groupByRecord = null;
                if (source is GroupByRecordPresenter)
                {
                    groupByRecord = e.OriginalSource as GroupByRecordPresenter;
                }
                else
                {
                    if (source is System.Windows.Controls.Border)
                    {
                        e.Handled = true;
                        return;
                    }
                    groupByRecord = Infragistics.Windows.Utilities.GetAncestorFromType(source, typeof(GroupByRecordPresenter), true) as GroupByRecordPresenter;
                }
                if (groupByRecord != null)
                {
                    dgReport.ContextMenu = dgReport.Tag as ContextMenu;
                    dgReport.ContextMenu.Visibility = Visibility.Visible;
                }
            }
            catch (Exception ex)
            {
                // Any failure in hit-testing or selection is shown to the user under the central
                // window title.
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, ex.Message);
            }
        }

        /// <summary>
        /// cboStackReports_KeyDown
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cboStackReports_KeyDown(object sender, KeyEventArgs e)
        {

            // Any key pressed in the report combo moves the active and selected cell to
            // OpenBracket in the first criteria row. The exact type check skips non-data records,
            // so nothing happens when the first record is some other kind of record.
            if (dgCriteria.Records != null && dgCriteria.Records.Count > 0 && dgCriteria.Records[0] != null)
            {
                if (dgCriteria.Records[0].GetType() == typeof(DataRecord))
                {
                    (dgCriteria.Records[0] as DataRecord).Cells["OpenBracket"].IsActive = true;
                    (dgCriteria.Records[0] as DataRecord).Cells["OpenBracket"].IsSelected = true;
                }
            }
        }


        /// <summary>
        /// Report_KeyDown
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Report_KeyDown(object sender, KeyEventArgs e)
        {
            //F1 to view help.
            if (e.Key == Key.F1)
            {
                // F1 opens the same help topic as the help button.
                CommonHelper.ShowPfxHelp("13621");
            }
            //closes the window on pressing escape key
            else if (e.Key == Key.Escape)
            {
                // Escape closes the window, which raises Closed and so runs Dispose.
                this.Close();
            }
        }

        /// <summary>
        /// On help button click opens ProSystem fx help page.
        /// </summary>
        /// <param name="sender">Object which rises the event.</param>
        /// <param name="e">Event Parameter.</param>
        private void btnHelp_Click(object sender, RoutedEventArgs e)
        {
            // Opens the help topic for this window.
            CommonHelper.ShowPfxHelp("13621");
        }

        /// <summary>
        /// dgCriteria_RecordsInViewChanged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgCriteria_RecordsInViewChanged(object sender, RecordsInViewChangedEventArgs e)
        {
            // Reapplies the per-field editor styles whenever the set of visible criteria records
            // changes.
            LoadFieldValueControls();

        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void Report_Loaded(object sender, RoutedEventArgs e)
        {
            // Focus goes to the help button before anything else loads.
            btnHelp.Focus();
            try
            {
                //Checking current user permission
                Checkpermissions();

                // The standard report list comes from the presenter each time the window loads.
                ReportPresenter reportPresenter = new ReportPresenter();
                StandardReportList standardReportList = reportPresenter.GetStandardReports();
                // Adopts the entity object held in the window resources, so the lookup lists
                // loaded later are set on the same object that markup resources reference.
                _reportValueCustomEntity = this.Resources["officeComboInfo"] as ReportValueCustomEntity;

                // The grid is bound to the report list before any report runs, so it starts with
                // an empty source rather than none.
                dgReport.DataSource = documentReportList;
                // load report list
                cboStackReports.DisplayMemberPath = "ReportName";
                // Reports are keyed by StandardReportIntID, which is why the code elsewhere treats
                // an ID of 0 as "no report".
                cboStackReports.SelectedValuePath = "StandardReportIntID";
                cboStackReports.ItemsSource = standardReportList;
                // Setting the value to 0 raises SelectionChanged if an item with ID 0 exists. That
                // handler then keeps the action controls disabled until a real report is chosen.
                cboStackReports.SelectedValue = 0;

            }
            catch (Common.DocumentUIException docEx)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, docEx);
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, ex.Message);
            }
        }

        /// <summary>
        /// Each chained assignment sets a toolbar button, its context-menu item and the cached flag
        /// to one permission result, so all three always agree. View is always allowed.
        /// </summary>
        private void Checkpermissions()
        {
            //Checking for Email report permission
            imbEmail.IsEnabled = contextMenuEmail.IsEnabled = reportEmailPermission = SecurityHelper.HasPermission(Melrilix.ProSystemFx.Security.Authorization.Permissions.ProSystemfxDocument.DocumentCentral.Reports.SendasattachmentEdit.Instance());
            //Checking for report Export permission
            imbExport.IsEnabled = contextMenuExport.IsEnabled = reportExportPermission = SecurityHelper.HasPermission(Melrilix.ProSystemFx.Security.Authorization.Permissions.ProSystemfxDocument.DocumentCentral.Reports.ExportEdit.Instance());

            //Checking for report Print permission
            imbPrint.IsEnabled = contextMenuPrint.IsEnabled = reportPrintPermission = SecurityHelper.HasPermission(Melrilix.ProSystemFx.Security.Authorization.Permissions.ProSystemfxDocument.DocumentCentral.Reports.PrintEdit.Instance());
            //Always View permission is true.
            btnViewReports.IsEnabled = reportViewPermission = true;
        }

        /// <summary>
        /// cboStackReports_SelectionChanged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cboStackReports_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Changing reports first resets every selection and the column state, and clears
            // _isEventRegistered so the client box is hooked again on its next keystroke.
            ClearValues();
            _isEventRegistered = false;
            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                if (e.AddedItems[0] != null)
                {
                    _selectedStandardReport = e.AddedItems[0] as StandardReport;
                    // The criteria grid is bound to the chosen report's own criteria list, so
                    // ExecuteReports later writes values into the same objects it sends to the
                    // presenter.
                    dgCriteria.DataSource = _selectedStandardReport.ReportCriteriaList;
                    
                    if (_selectedStandardReport != null && _selectedStandardReport.StandardReportIntID != 0)
                    {
                        // For a runnable report, clear and view become available, but email,
                        // export and print stay off until a run returns rows.
                        btnClearCriterta.IsEnabled = true;
                        btnViewReports.IsEnabled = reportViewPermission;
                        EnableFuntionControls(false);
                    }
                    else
                    {
                        // A report with ID 0 disables every action control, including view and
                        // clear.
                        EnableControls(false);
                    }
                }
            }
            else
            {
                EnableControls(false);
            }
        }

        /// <summary>
        /// ClearValues
        /// </summary>
        private void ClearValues()
        {

            // Restores the state a newly chosen report starts from: no selections, the MinValue
            // sentinel for both dates, and the published value reset to "NO", which sends "N".
            _publishedCriteria = "NO";
            _selectedOfficeEntity = null;
            _selectedBusinessUnitEntity = null;
            _selectedFileClass = null;
            _selectedFileSubclass = null;
            _selectedClientEntity = null;
            // Dropping the auto-suggest reference means ExecuteReports skips the client criterion
            // until the user types in a client box again.
            autoSuggestComboBox = null;
            _selectedStartDate = DateTime.MinValue;
            _selectedEndDate = DateTime.MinValue;
            _selectedStandardReport = null;
            _reportLoadedByCustomization = false;
            // An empty list rather than null, so the count checks in btnViewReports_Click fall
            // back to the report's default columns.
            _loadedReportColumnsList = new ReportColumnsList();          
            documentReportList.Clear();

            if (dgReport.FieldLayouts.Count > 0)
            {
                // Removes all fields, then cycles the expansion mode through two other values
                // before restoring the saved one. The grid therefore sees two property changes
                // after the fields go, while ending on its original setting.
                ExpandableFieldRecordExpansionMode currentSettings = dgReport.FieldSettings.ExpandableFieldRecordExpansionMode;

                dgReport.FieldLayouts[0].SortedFields.Clear();
                dgReport.FieldLayouts[0].Fields.Clear();
                dgReport.FieldSettings.ExpandableFieldRecordExpansionMode = ExpandableFieldRecordExpansionMode.None;
                dgReport.FieldSettings.ExpandableFieldRecordExpansionMode = ExpandableFieldRecordExpansionMode.SelectedRecord;
                dgReport.FieldSettings.ExpandableFieldRecordExpansionMode = currentSettings;
            }
        }

        /// <summary>
        /// imbExport_Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void imbExport_Click(object sender, RoutedEventArgs e)
        {
            // Export goes through the same routine as the context-menu export item.
            ExportData();
        }
        private void imbEmail_Click(object sender, RoutedEventArgs e)
        {
            EmailReport();
        }
       

        /// <summary>
        /// imbColSeletion_Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void imbColSeletion_Click(object sender, RoutedEventArgs e)
        {
            // Column selection is only offered for a runnable report that has at least one column.
            if (_selectedStandardReport != null && _selectedStandardReport.StandardReportIntID != 0)
            {
                if (_selectedStandardReport.ReportcolumnsList != null && _selectedStandardReport.ReportcolumnsList.Count > 0)
                {
                    ColumnSelection colSelection = null;
                    try
                    {
                        // After an earlier confirmed selection, the dialog opens with that
                        // selection; otherwise it opens with an empty list beside the full set of
                        // report columns.
                        if (_reportLoadedByCustomization)
                            colSelection = new ColumnSelection(_selectedStandardReport.ReportcolumnsList, _loadedReportColumnsList);
                        else
                            colSelection = new ColumnSelection(_selectedStandardReport.ReportcolumnsList, new ReportColumnsList());

                        colSelection.ResizeMode = ResizeMode.NoResize;
                        colSelection.Icon = DocumentHelper.GetApplicationIcon();
                        // Modal; closedStatus and the column lists on the dialog are read after it
                        // closes.
                        colSelection.ShowDialog();

                        // On confirm, the chosen columns are kept and the grid is rebuilt at once
                        // when the choice is not empty. Either way the report is marked as
                        // customised, so the next dialog reuses the choice.
                        if (colSelection.closedStatus)
                        {
                            _loadedReportColumnsList = colSelection._selectedReportColumns;
                            if (_loadedReportColumnsList != null && _loadedReportColumnsList.Count > 0)
                            {
                                LoadColumns(colSelection._selectedReportColumns);                    
                            }

                            _reportLoadedByCustomization = true;
                        }
                        else
                        {
                            // On cancel, the column list is taken from the dialog's
                            // _prevChangedColumnList, and the customised flag keeps its current
                            // value.
                            _loadedReportColumnsList = colSelection._prevChangedColumnList;
                        }
                    }
                    finally
                    {
                        // The dialog is disposed whether or not it threw, because it is created
                        // outside a using block.
                        if (colSelection != null)
                            colSelection.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Reads the grid's layout as XML and copies each field's column position into the
        /// DisplayOrder of the matching report column, in both the report's own list and the given
        /// list. Matching is by ColumnKey against the node's name attribute; for example, name
        /// FileName with column 2 sets that column's DisplayOrder to 2. Errors are ignored.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void UpdateColumnOrder(ReportColumnsList layoutInfoList)
        {
            //get field layout information first
            try
            {

                // SaveCustomizations returns the grid's current layout, including column
                // positions, as an XML string.
                string xml = dgReport.SaveCustomizations();

                //convert above string into xml node
                XmlDocument doc = new XmlDocument();

                doc.LoadXml(xml);
                if (xml != null)
                {
                    // Only the first fieldLayout's fields node is read, which matches LoadColumns
                    // creating a single layout.
                    XmlNode fieldLayoutNode = doc.SelectSingleNode("/xamDataPresenter/fieldLayouts/fieldLayout/fields");
                    if (fieldLayoutNode != null && fieldLayoutNode.ChildNodes != null && fieldLayoutNode.ChildNodes.Count > 0)
                    {
                        foreach (XmlNode node in fieldLayoutNode)
                        {
                            // Processing stops at the first field node that has no column
                            // attribute or an empty one, leaving later fields unchanged.
                            if (node.Attributes["column"] == null || string.IsNullOrEmpty(node.Attributes["column"].Value))
                                return;

                            if (_selectedStandardReport.ReportcolumnsList != null)
                            {
                                var reportColumns = from n in _selectedStandardReport.ReportcolumnsList
                                                    where n.ColumnKey == Convert.ToString(node.Attributes["name"].Value, CultureInfo.CurrentCulture)
                                                    select n;
                                if (reportColumns != null && reportColumns.Count() > 0)
                                    reportColumns.ToArray()[0].DisplayOrder = Convert.ToInt32(node.Attributes["column"].Value, CultureInfo.CurrentCulture);
                            }
                            if (layoutInfoList != null && layoutInfoList.Count > 0)
                            {
                                var reportColumnsLayoutInfo = from n in layoutInfoList
                                                              where n.ColumnKey == Convert.ToString(node.Attributes["name"].Value, CultureInfo.CurrentCulture)
                                                              select n;
                                if (reportColumnsLayoutInfo != null && reportColumnsLayoutInfo.Count() > 0)
                                    reportColumnsLayoutInfo.ToArray()[0].DisplayOrder = Convert.ToInt32(node.Attributes["column"].Value, CultureInfo.CurrentCulture);
                            }
                            // The report's column list is re-sorted by DisplayOrder after each
                            // field, so its order tracks the positions read so far.
                            if (_selectedStandardReport.ReportcolumnsList != null)
                                _selectedStandardReport.ReportcolumnsList = _selectedStandardReport.ReportcolumnsList.OrderBy(e => e.DisplayOrder).ToCustomList<ReportColumns, ReportColumnsList>();
                            if (layoutInfoList != null)
                                layoutInfoList = layoutInfoList.OrderBy(e => e.DisplayOrder).ToCustomList<ReportColumns, ReportColumnsList>();
                        }
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// cmbClientSuggest_PreviewTextInput
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void cmbClientSuggest_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            try
            {
                // Remembers the client combo that received input, so ExecuteReports and the text
                // handler can use it later.
                autoSuggestComboBox = (sender as PFXComboBox);

                // The text handler is attached only once per report selection; without the flag,
                // every keystroke would add another subscription.
                if (!_isEventRegistered)
                {
                    autoSuggestComboBox.EditableTextBox.TextChanged += new TextChangedEventHandler(EditableTextBox_TextChanged);
                    _isEventRegistered = true;             
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        private void cmbClientSuggest_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A pick from the drop-down also changes the text, and this flag tells the text
            // handler to skip the suggestion search for that change.
            isItemSelected = true;
        }

        /// <summary>
        /// EditableTextBox_TextChanged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void EditableTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Typed text rebuilds the suggestion list and moves the caret to the end. A change
            // caused by picking an item is skipped once, and the flag is cleared after every
            // change.
            try
            {
                if (!isItemSelected)
                {
                    PFXTextBox pfxTextBox = (sender as PFXTextBox);
                    CreateSuggestions(autoSuggestComboBox, pfxTextBox.Text);
                    // Rebinding the items can move the caret, so it is placed after the last typed
                    // character.
                    autoSuggestComboBox.EditableTextBox.CaretIndex = pfxTextBox.Text.Length;
                }
                isItemSelected = false;
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        /// <summary>
        /// CreateSuggestions
        /// </summary>
        /// <param name="autoSuggestComboBox"></param>
        /// <param name="nameToBeSearched"></param>
        private void CreateSuggestions(PFXComboBox autoSuggestComboBox, String nameToBeSearched)
        {
            // Empty text leaves filteredEntities null, so the items source is cleared and the
            // drop-down closes.
            IEnumerable<Entity> filteredEntities = null;
            if (!string.IsNullOrEmpty(nameToBeSearched))
            {
                // Clients whose DisplayNameWithID satisfies ContainsAIText against the typed text
                // become the suggestions.
                filteredEntities = from entity in _reportValueCustomEntity.ClientList
                                   where entity.DisplayNameWithID.ContainsAIText(nameToBeSearched)
                                   select entity;
            }
            // The text handler is detached while the items and text are set, because setting Text
            // raises TextChanged and would call this method again.
            autoSuggestComboBox.EditableTextBox.TextChanged -= new TextChangedEventHandler(this.EditableTextBox_TextChanged);            
            autoSuggestComboBox.ItemsSource = filteredEntities;
            // Writes the typed text back after the source change, so the user's input stays in the
            // box.
            autoSuggestComboBox.Text = nameToBeSearched;
            autoSuggestComboBox.EditableTextBox.TextChanged += new TextChangedEventHandler(this.EditableTextBox_TextChanged);
            // The drop-down opens only when at least one client matched.
            autoSuggestComboBox.IsDropDownOpen = (autoSuggestComboBox.Items.Count > 0);
        }

        /// <summary>
        /// LoadColumns
        /// </summary>
        /// <param name="reportColumnsList"></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void LoadColumns(ReportColumnsList reportColumnsList)
        {
            // Rebuilds dgReport's columns from the given list while keeping its current rows. A
            // grid with no layout yet runs the report first, and a failed run stops the rebuild.
            // Each column becomes a Field ordered by DisplayOrder, with its label from
            // ReportPresenter and widths from ColumnSize.
            try
            {
                // With no field layout yet, there is nothing to take rows from, so the report is
                // executed to fill the grid first.
                if (dgReport.FieldLayouts.Count == 0)
                {
                    //user doesn't get displayed so execute and set to documentReportList
                    //then change later to the live source
                    if (!ExecuteReports())
                        return;
                }
                // Execute the actual Reports and populate the documentReportList.

                // Setup Backup
                DocumentSearchResultList backup = new DocumentSearchResultList();
                // The backup is filled only when the grid shows records, from either a full result
                // list or a filtered BindingList; otherwise it stays empty and the grid is rebound
                // to no rows.
                if (dgReport.Records != null && dgReport.Records.Count > 0)
                {
                    if (dgReport.DataSource != null)
                    {
                        if (dgReport.DataSource is DocumentSearchResultList)
                            backup = (dgReport.DataSource as DocumentSearchResultList).ToCustomList<DocumentSearchResult, DocumentSearchResultList>();
                        else if (dgReport.DataSource is BindingList<DocumentSearchResult>)
                            backup = (dgReport.DataSource as BindingList<DocumentSearchResult>).ToCustomList<DocumentSearchResult, DocumentSearchResultList>();
                    }
                }

                //Clearing the existing values from documentReportList.
                documentReportList.Clear();

                // Reload the columns.
                if (dgReport.FieldLayouts.Count > 0)
                {
                    // Sorted fields and fields are cleared before the layouts themselves, so no
                    // sort refers to a field that no longer exists.
                    dgReport.FieldLayouts[0].SortedFields.Clear();
                    dgReport.FieldLayouts[0].Fields.Clear();
                    dgReport.FieldLayouts.Clear();
                }

                // Exactly one fresh layout is added, which UpdateColumnOrder relies on when it
                // reads only the first fieldLayout.
                if (dgReport.FieldLayouts.Count <= 0)
                    dgReport.FieldLayouts.Add(new FieldLayout());

                foreach (var reportColumn in reportColumnsList.OrderBy(e => e.DisplayOrder))
                {
                    Field field = new Field();
                    field.Name = reportColumn.ColumnKey;
                    field.Label = ReportPresenter.GetReportFieldDisplayName(reportColumn.ColumnKey);
                    // A zero minimum lets the user shrink a column below its stored size; label
                    // and cell widths both come from ColumnSize, so headers line up with cells.
                    field.Settings.CellMinWidth = 0.0;
                    field.Settings.LabelWidth = reportColumn.ColumnSize;
                    field.Settings.CellWidth = reportColumn.ColumnSize;
                    // DisplayOrder is truncated to an int column index; for example, DisplayOrder
                    // 3 places the field in grid column 3.
                    field.Column = (int)reportColumn.DisplayOrder;
                    field.Settings.LabelPresenterStyle = (Style)dgReport.Resources["customLabelPresenter"];
                    // Date columns and Permanent keep the default editor; every other column gets
                    // a text editor that wraps long values.
                    if (field.Name != "ExpirationDate" && field.Name != "CheckInDate" && field.Name != "CheckOutDate" && field.Name != "ExpectedCheckinDate" && field.Name != "ExpectedCheckinDate" && field.Name != "Permanent")
                    {
                        Style style = new Style(typeof(XamTextEditor));
                        style.Setters.Add(new Setter(XamTextEditor.TextWrappingProperty, TextWrapping.Wrap));
                        field.Settings.EditorStyle = style;
                    }
                    // Every column can be dragged into the group-by area, which the right-click
                    // handler supports through group-by rows.
                    field.Settings.AllowGroupBy = true;
                    dgReport.FieldLayouts[0].Fields.Add(field);
                }

                // The preserved rows become the current report list again, so filters opened later
                // start from them.
                documentReportList = backup;

                // Set the grid to dirty and force refresh.
                dgReport.DataSource = new DocumentSearchResultList();
                dgReport.DataSource = documentReportList;
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        /// <summary>
        /// cmbOffice_SelectionChanged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void cmbOffice_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Storing the office also replaces the business unit list with that office's children,
            // so business unit choices follow the office.
            try
            {
                if (e.AddedItems != null && e.AddedItems.Count > 0)
                {
                    if (e.AddedItems[0] != null)
                    {
                        _selectedOfficeEntity = e.AddedItems[0] as Entity;

                        if (_selectedOfficeEntity != null)
                        {
                            _reportValueCustomEntity.BusinessUnitList = _selectedOfficeEntity.Children;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        /// <summary>
        /// cmbBusinessUnit_SelectionChanged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void cmbBusinessUnit_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only remembers the business unit; ExecuteReports sends its Name, not an ID.
            try
            {
                if (e.AddedItems != null && e.AddedItems.Count > 0)
                {
                    if (e.AddedItems[0] != null)
                    {
                        _selectedBusinessUnitEntity = e.AddedItems[0] as Entity;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        /// <summary>
        /// LoadFieldValueControls
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void LoadFieldValueControls()
        {
            // Styles the value cell of each criteria row by field name, picking the matching
            // editor from the window resources. Office, class and client lists load from
            // ReportPresenter the first time they are needed while still empty. Business unit and
            // subclass lists come from the office and class selection handlers instead.
            try
            {
                foreach (Record record in dgCriteria.Records)
                {
                    DataRecord dr = record as DataRecord;
                    FieldCriteria fieldCriteria = dr.DataItem as FieldCriteria;
                    // Field names are matched in upper case, so the criteria may use any casing;
                    // names not listed here keep the default cell.
                    switch (fieldCriteria.FieldName.ToUpperInvariant())
                    {
                        case "OFFICE":
                            CellValuePresenter cellValuePresenterLabelOffice = CellValuePresenter.FromRecordAndField(dr, dr.FieldLayout.Fields["FieldName"]);
                            // Office is the only criterion whose label cell also gets a style,
                            // besides the value cell.
                            cellValuePresenterLabelOffice.Style = this.FindResource("OfficeLabelStyle") as Style;

                            CellValuePresenter cellValuePresenterValueOffice = CellValuePresenter.FromRecordAndField(dr, dr.FieldLayout.Fields["FieldValue"]);
                            cellValuePresenterValueOffice.Style = this.FindResource("styComboValueOffice") as Style;

                            // A list that is null or empty is fetched again; once filled it is
                            // reused across scrolling and report changes.
                            if (_reportValueCustomEntity.OfficeEntityList == null || _reportValueCustomEntity.OfficeEntityList.Count == 0)
                            {
                                ReportPresenter reportPresenter = new ReportPresenter();
                                _reportValueCustomEntity.OfficeEntityList = reportPresenter.GetOfficeBusinessUnits(_firmIntID);
                            }
                            break;
                        case "BUSINESS UNIT":
                            CellValuePresenter cellValuePresenterBusinessUnit = CellValuePresenter.FromRecordAndField(dr, dr.FieldLayout.Fields["FieldValue"]);
                            cellValuePresenterBusinessUnit.Style = this.FindResource("styComboValueBusinessUnit") as Style;
                            break;
                        case "CLASS":
                            CellValuePresenter cellValuePresenterClassList = CellValuePresenter.FromRecordAndField(dr, dr.FieldLayout.Fields["FieldValue"]);
                            cellValuePresenterClassList.Style = this.FindResource("styComboValueClassList") as Style;

                            if (_reportValueCustomEntity.ClassList == null || _reportValueCustomEntity.ClassList.Count == 0)
                            {
                                ReportPresenter reportPresenter = new ReportPresenter();
                                _reportValueCustomEntity.ClassList = reportPresenter.GetClassSubclass();
                            }
                            break;
                        case "SUBCLASS":
                            CellValuePresenter cellValuePresenterSubclassList = CellValuePresenter.FromRecordAndField(dr, dr.FieldLayout.Fields["FieldValue"]);
                            cellValuePresenterSubclassList.Style = this.FindResource("styComboValueSubclassList") as Style;
                            break;
                        case "CLIENT":
                            CellValuePresenter cellValuePresenterClientList = CellValuePresenter.FromRecordAndField(dr, dr.FieldLayout.Fields["FieldValue"]);
                            cellValuePresenterClientList.Style = this.FindResource("styComboValueClientList") as Style;

                             if (_reportValueCustomEntity.ClientList == null || _reportValueCustomEntity.ClientList.Count == 0)
                             {
                                 ReportPresenter reportPresenter = new ReportPresenter();
                                 _reportValueCustomEntity.ClientList = reportPresenter.GetClients(_firmIntID);
                             }
                            break;
                        case "PUBLISHED":
                            CellValuePresenter cellValuePresenterPublishedList = CellValuePresenter.FromRecordAndField(dr, dr.FieldLayout.Fields["FieldValue"]);
                            cellValuePresenterPublishedList.Style = this.FindResource("styComboValuePublishedList") as Style;
                            break;
                        case "EXPIRATION DATE":
                        case "CHECK IN DATE":
                        case "CHECKED OUT DATE":
                        case "EXPECTED RETURN DATE":
                        case "CREATED DATE":
                            // The BetweenDate operator gets the start-date picker and every other
                            // operator gets the end-date picker, which decides which of the two
                            // date fields the row feeds.
                            if (fieldCriteria.Operator == ReportOperators.BetweenDate)
                            {
                                CellValuePresenter cellValuePresenterStartDate = CellValuePresenter.FromRecordAndField(dr, dr.FieldLayout.Fields["FieldValue"]);
                                cellValuePresenterStartDate.Style = this.FindResource("styStartDatePicker") as Style;
                            }
                            else
                            {
                                CellValuePresenter cellValuePresenterEndDate = CellValuePresenter.FromRecordAndField(dr, dr.FieldLayout.Fields["FieldValue"]);
                                cellValuePresenterEndDate.Style = this.FindResource("styEndDatePicker") as Style;
                            }
                            break;
                    }
                }
            }
            catch (Common.DocumentUIException docEx)
            {
                // A missing style key makes FindResource throw, and the error is shown here
                // instead of ending the loop silently.
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, docEx);
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, ex.Message);
            }

        }

        /// <summary>
        /// cmbClassList_SelectionChanged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void cmbClassList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Picking a class also replaces the subclass list with that class's subclasses.
            try
            {
                if (e.AddedItems != null && e.AddedItems.Count > 0)
                {
                    if (e.AddedItems[0] != null)
                    {
                        _selectedFileClass = e.AddedItems[0] as FileClass;
                        if (_selectedFileClass != null)
                        {
                            _reportValueCustomEntity.SubclassList = _selectedFileClass.Subclasses;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        /// <summary>
        /// cmbSubclassList_SelectionChanged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void cmbSubclassList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only remembers the subclass; ExecuteReports sends its SubClassIntID.
            try
            {
                if (e.AddedItems != null && e.AddedItems.Count > 0)
                {
                    if (e.AddedItems[0] != null)
                    {
                        _selectedFileSubclass = e.AddedItems[0] as FileSubclass;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        /// <summary>
        /// cmbClientList_SelectionChanged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void cmbClientList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Remembers the client picked from the list; ExecuteReports re-reads the combo's
            // selected item when the auto-suggest box exists.
            try
            {
                if (e.AddedItems != null && e.AddedItems.Count > 0)
                {
                    if (e.AddedItems[0] != null)
                    {
                        _selectedClientEntity = e.AddedItems[0] as Entity;                      
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        /// <summary>
        /// btnViewReports_Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void btnViewReports_Click(object sender, RoutedEventArgs e)
        {
            // Runs the selected report, lays out the columns from the user's selection or the
            // report's defaults, and then sets the action buttons from the result. Email, export
            // and print are enabled only when the bound source is a result list with rows, each
            // still subject to its cached permission.
            try
            {
                // ColumnValue.ReportFileFilterList starts empty for each run.
                ColumnValue.ReportFileFilterList = new List<FilterData>();
                if (_selectedStandardReport != null && _selectedStandardReport.StandardReportIntID != 0)
                {
                    if (ExecuteReports())
                    {
                        // A non-empty user column selection takes priority over the report's
                        // default columns.
                        if (_loadedReportColumnsList != null && _loadedReportColumnsList.Count > 0)
                        {
                            LoadColumns(_loadedReportColumnsList);
                        }
                        else
                        {
                            LoadColumns(_selectedStandardReport.ReportcolumnsList);
                        }
                    }
                    else
                    {
                        // A run stopped by validation leaves the report list empty.
                        documentReportList.Clear();
                    }
                }

                // With no source bound at all, only email, export and print are turned off.
                if (dgReport.DataSource == null)
                {
                    EnableFuntionControls(false);
                    return;
                }
                else
                {
                    var docSearchList = dgReport.DataSource as DocumentSearchResultList;
                    // With rows present, each action comes back only if its cached permission
                    // allows it, and column selection is enabled.
                    if (docSearchList != null && docSearchList.Count > 0)
                    {
                        this.imbEmail.IsEnabled = this.contextMenuEmail.IsEnabled = reportEmailPermission;
                        this.imbExport.IsEnabled = this.contextMenuExport.IsEnabled = reportExportPermission;
                        this.imbPrint.IsEnabled = this.contextMenuPrint.IsEnabled = reportPrintPermission;
                        this.btnViewReports.IsEnabled = reportViewPermission;
                        this.imbColSeletion.IsEnabled = true;
                    }
                    else
                    {
                        // No rows disables column selection along with email, export and print;
                        // view and clear stay as they are.
                        this.imbColSeletion.IsEnabled = false;
                        EnableFuntionControls(false);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }


        /// <summary>
        /// ExecuteReports
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private bool ExecuteReports()
        {
            // Writes the user's selections into each criteria row, asks ReportPresenter for
            // results, and converts them for display before binding them to dgReport. Returns
            // false when the office is missing or the client text does not match the selected
            // client; both cases show a message first.
            string value = String.Empty;

            try
            {
                if (_selectedStandardReport != null && _selectedStandardReport.StandardReportIntID != 0)
                {
                    foreach (Record rec in dgCriteria.Records)
                    {
                        DataRecord dr = rec as DataRecord;
                        FieldCriteria fieldCriteria = dr.DataItem as FieldCriteria;
                        switch (fieldCriteria.FieldName.ToUpperInvariant())
                        {
                            case "OFFICE":
                                // Office is required, and an entity ID of 0 counts as missing. The
                                // message is shown and the first criteria row is activated so the
                                // user lands on it.
                                if (_selectedOfficeEntity != null && _selectedOfficeEntity.EntityIntID != 0)
                                {
                                    fieldCriteria.FieldValue = _selectedOfficeEntity.EntityIntID;
                                }
                                else
                                {
                                    ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Report_Title, Melrilix.Document.Ui.Resources.Central.Report_Msg_OfficeRequired);
                                    dgCriteria.Records[0].IsActive = true;
                                    return false;
                                }
                                break;
                            case "BUSINESS UNIT":
                                if (_selectedBusinessUnitEntity != null)
                                {
                                    // Business unit is sent by name, while office, class, subclass
                                    // and client are sent by ID.
                                    fieldCriteria.FieldValue = _selectedBusinessUnitEntity.Name;
                                }
                                break;
                            case "CLASS":
                                if (_selectedFileClass != null)
                                {
                                    fieldCriteria.FieldValue = _selectedFileClass.ClassIntID;
                                }
                                break;
                            case "SUBCLASS":
                                if (_selectedFileSubclass != null)
                                {
                                    fieldCriteria.FieldValue = _selectedFileSubclass.SubClassIntID;
                                }
                                break;
                            case "CLIENT":
                                // The client criterion is checked only when the user has typed in
                                // the auto-suggest box; otherwise the row keeps whatever value it
                                // already had.
                                if (autoSuggestComboBox != null)
                                {
                                    _selectedClientEntity = autoSuggestComboBox.SelectedItem as Entity;
                                    // A selected client whose display text differs from the box
                                    // text, after trimming and ignoring case, means the user
                                    // edited the text after picking, so the run stops.
                                    if (_selectedClientEntity != null && !_selectedClientEntity.DisplayNameWithID.Trim().Equals(autoSuggestComboBox.EditableTextBox.Text.Trim(), StringComparison.CurrentCultureIgnoreCase))
                                    {
                                        ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Report_Title, Melrilix.Document.Ui.Resources.Central.Report_Msg_InvalidClient);
                                        return false;
                                    }
                                    // Typed text with no selected item sets no client value and
                                    // shows no message.
                                    if (_selectedClientEntity != null)
                                    {
                                        fieldCriteria.FieldValue = _selectedClientEntity.EntityIntID;
                                    }
                                }
                                break;
                            case "PUBLISHED":
                                if (_publishedCriteria.Equals("YES", StringComparison.OrdinalIgnoreCase))
                                    fieldCriteria.FieldValue = "Y";
                                else
                                    fieldCriteria.FieldValue = "N";
                                break;
                            case "CHECK IN DATE":
                            case "CHECKED OUT DATE":
                            case "CREATED DATE":
                                if (fieldCriteria.Operator == ReportOperators.BetweenDate)
                                {
                                    // For BetweenDate on these fields, the start date is moved to
                                    // 23:59:59 of its day and then converted from local time to
                                    // UTC. For example, a pick at local midnight becomes 23:59:59
                                    // the same day before conversion. MinValue is passed
                                    // unchanged.
                                    fieldCriteria.FieldValue = _selectedStartDate == DateTime.MinValue ? DateTime.MinValue : _selectedStartDate.AddHours(23).AddMinutes(59).AddSeconds(59).ToUniversalTime();
                                }
                                else
                                {
                                    // Other operators send the end date converted to UTC without
                                    // an added time of day.
                                    fieldCriteria.FieldValue = _selectedEndDate == DateTime.MinValue ? DateTime.MinValue : _selectedEndDate.ToUniversalTime();
                                }
                                break;

                            case "EXPIRATION DATE":
                            case "EXPECTED RETURN DATE":
                                if (fieldCriteria.Operator == ReportOperators.BetweenDate)
                                {
                                    // Expiration and expected-return dates are sent as picked,
                                    // with no time added and no UTC conversion.
                                    fieldCriteria.FieldValue = _selectedStartDate;
                                }
                                else
                                {
                                    fieldCriteria.FieldValue = _selectedEndDate;
                                }
                                break;
                        }
                    }

                    ReportPresenter reportPresenter = new ReportPresenter();
                    // The presenter receives the report's criteria list, the same objects bound to
                    // dgCriteria and filled in above.
                    documentReportList = reportPresenter.GetReportResultList(_selectedStandardReport.ReportCriteriaList);
                    if (documentReportList != null && documentReportList.Count() > 0)
                    {
                        for (int i = 0; i < documentReportList.Count(); i++)
                        {
                            //Convert UTC to Local time
                            if (documentReportList[i].CheckInDate.HasValue)
                            {
                                // Check-in and check-out dates are converted from UTC to local
                                // time and then cut to the calendar date, so a late UTC time can
                                // fall on a different local day.
                                documentReportList[i].CheckInDate = documentReportList[i].CheckInDate.Value.ToLocalTime().Date;
                            }
                            if (documentReportList[i].CheckOutDate.HasValue)
                            {
                                documentReportList[i].CheckOutDate = documentReportList[i].CheckOutDate.Value.ToLocalTime().Date;
                            }
                            if (documentReportList[i].ExpirationDate.HasValue)
                            {
                                // Expiration and expected check-in dates are only cut to the date,
                                // with no time-zone conversion.
                                documentReportList[i].ExpirationDate = documentReportList[i].ExpirationDate.Value.Date;
                            }
                            if (documentReportList[i].ExpectedCheckinDate.HasValue)
                            {
                                documentReportList[i].ExpectedCheckinDate = documentReportList[i].ExpectedCheckinDate.Value.Date;
                            }

                            // Single-letter entity-type codes are replaced by readable labels; for
                            // example, "O" becomes "Office", and both "B" and "U" become
                            // "BusinessUnit".
                            if (!string.IsNullOrEmpty(documentReportList[i].EntityType))
                            {
                                switch (documentReportList[i].EntityType)
                                {
                                    case "F":
                                        value = "Firm";
                                        break;
                                    case "O":
                                        value = "Office";
                                        break;
                                    case "S":
                                        value = "Staff";
                                        break;
                                    case "T":
                                        value = "Staff List";
                                        break;
                                    case "B":
                                        value = "BusinessUnit";
                                        break;
                                    case "C":
                                        value = "Client";
                                        break;
                                    case "I":
                                        value = "Client List";
                                        break;
                                    case "D":
                                        value = "Document Entity Type";
                                        break;
                                    case "L":
                                        value = "Other Client";
                                        break;
                                    case "E":
                                        value = "Client Other Entity";
                                        break;
                                    case "U":
                                        value = "BusinessUnit";
                                        break;
                                     case "N":
                                        value = "Non-client";
                                        break;
                                }
                                documentReportList[i].EntityType = value;
                            }
                        }
                    }

                    // Results are bound here; callers then rebuild the columns through
                    // LoadColumns.
                    dgReport.DataSource = documentReportList;
                }
            }
            catch (Common.DocumentUIException docEx)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, docEx);
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, ex.Message);
            }
            return true;
        }

        /// <summary>
        /// btnClearCriterta_Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void btnClearCriterta_Click(object sender, RoutedEventArgs e)
        {
            // Resets the report combo to value 0 and then clears all selections. ClearValues is
            // called directly as well, so the reset happens even when the combo's selection does
            // not change.
            try
            {
                if (cboStackReports.Items != null && cboStackReports.Items.Count > 0)
                {
                    cboStackReports.SelectedValue = 0;
                }
                ClearValues();
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        /// <summary>
        /// dpStartDate_ValueChanged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void dpStartDate_ValueChanged(object sender, RoutedPropertyChangedEventArgs<DateTime?> e)
        {
            try
            {
                // A cleared picker gives null, which is stored as the MinValue sentinel that
                // ExecuteReports passes through unconverted.
                if (e.NewValue.HasValue)
                {
                    _selectedStartDate = e.NewValue.Value;
                }
                else
                {
                    _selectedStartDate = DateTime.MinValue;
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }

        }

        /// <summary>
        /// dpEndDate_ValueChanged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void dpEndDate_ValueChanged(object sender, RoutedPropertyChangedEventArgs<DateTime?> e)
        {
            try
            {
                // Same sentinel rule as the start date: a null picker value becomes
                // DateTime.MinValue.
                if (e.NewValue.HasValue)
                {
                    _selectedEndDate = e.NewValue.Value;
                }
                else
                {
                    _selectedEndDate = DateTime.MinValue;
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        /// <summary>
        /// imbPrint_Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void imbPrint_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The grid's print command is attached to the button only when the grid has
                // records; CommandTarget, set in the constructor, sends it to dgReport.
                if (dgReport.Records != null && dgReport.Records.Count > 0)
                {
                    imbPrint.Command = DataGridCommands.Print;
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        /// <summary>
        /// ExportData
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void ExportData()
        {

            try
            {
                // Export needs both rows in the grid and a runnable report, because the file name
                // is built from the report's name.
                if (dgReport.Records != null && dgReport.Records.Count > 0)
                {
                    if (_selectedStandardReport != null && _selectedStandardReport.StandardReportIntID != 0)
                    {
                        // The suggested file name is the report name, then "Report_", then today's
                        // date digits from ResolvedDateTime.
                        String exportFileName = _selectedStandardReport.ReportName + "Report_" + ResolvedDateTime();
                        // The export dialog is modal and is disposed when it closes.
                        using (ExportReport exportReport = new ExportReport(exportFileName,dgReport))
                        {
                            exportReport.ShowDialog();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        /// <summary>
        /// Returns today's short date in the current culture with every non-digit removed, so
        /// separators such as slashes never reach a file name; the digit order follows the
        /// culture's date pattern.
        /// </summary>
        private String ResolvedDateTime()
        {
            String dTime = System.DateTime.Now.ToShortDateString();
            return new string(dTime.Where(c => Char.IsDigit(c)).ToArray());
        }

        /// <summary>
        /// EmailReport
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void EmailReport()
        {
            try
            {
                // Same preconditions and file name as export, but the grid is handed to the email
                // dialog instead.
                if (dgReport.Records != null && dgReport.Records.Count > 0)
                {
                    if (_selectedStandardReport != null && _selectedStandardReport.StandardReportIntID != 0)
                    {
                        String exportFileName = _selectedStandardReport.ReportName + "Report_" + ResolvedDateTime();
                        SendEmail sendEmail = new SendEmail(exportFileName, dgReport);
                        sendEmail.ShowDialog();
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }


        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void contextMenuPrint_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same rule as the print button: the print command is attached to the menu item
                // only when the grid has records.
                if (dgReport.Records != null && dgReport.Records.Count > 0)
                {
                    contextMenuPrint.Command = DataGridCommands.Print;
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        /// <summary>
        /// The menu item shares ExportData with the toolbar button.
        /// </summary>
        private void contextMenuExport_Click(object sender, RoutedEventArgs e)
        {
            ExportData();
        }

        /// <summary>
        /// The menu item shares EmailReport with the toolbar button.
        /// </summary>
        private void contextMenuEmail_Click(object sender, RoutedEventArgs e)
        {
            EmailReport();
        }

        /// <summary>
        /// btnCancel_Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closing raises Closed, which runs Dispose.
            this.Close();
        }

        /// <summary>
        /// cmbPublishedList_SelectionChanged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void cmbPublishedList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (e.AddedItems != null && e.AddedItems.Count > 0)
                {
                    // Stores the selected ComboBoxItem's content as text; ExecuteReports compares
                    // it with "YES".
                    _publishedCriteria = (e.AddedItems[0] as ComboBoxItem).Content.ToString();
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        /// <summary>
        /// Switches every action control together, including column selection, view and clear; used
        /// when there is no runnable report.
        /// </summary>
        private void EnableControls(bool enabled)
        {
            this.imbEmail.IsEnabled = this.contextMenuEmail.IsEnabled = enabled;
            this.imbExport.IsEnabled = this.contextMenuExport.IsEnabled = enabled;
            this.imbPrint.IsEnabled = this.contextMenuPrint.IsEnabled = enabled;
            this.imbColSeletion.IsEnabled = this.btnViewReports.IsEnabled = this.btnClearCriterta.IsEnabled = enabled;
        }

        /// <summary>
        /// Switches only the email, export and print pairs, leaving view, clear and column
        /// selection as they are.
        /// </summary>
        private void EnableFuntionControls(bool enabled)
        {
            this.imbEmail.IsEnabled = this.contextMenuEmail.IsEnabled = enabled;
            this.imbExport.IsEnabled = this.contextMenuExport.IsEnabled = enabled;
            this.imbPrint.IsEnabled = this.contextMenuPrint.IsEnabled = enabled;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void Image_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The clicked image's Tag names the column that the filter menu works on.
                Image imgButton = sender as Image;
                ShowContextMenu(imgButton);
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex, Melrilix.Document.Ui.Resources.Central.DocSearch_Title);
            }
        }

        /// <summary>
        /// Returns the tag value unchanged.
        /// </summary>
        private string GetColumnName(string tagValue)
        {
            return tagValue;
        }
       
        /// <summary>
        /// Maps the image's Tag to a filter menu type, with ExpectedCheckinDate and ExpirationDate
        /// sharing one type and CheckOutDate and CheckInDate sharing another. Any other tag gets
        /// None. The previous menu is unhooked and disposed before a new one is shown on the
        /// current report list and grid.
        /// </summary>
        private void ShowContextMenu(Image filterButton)
        {    
            ReportFilterContextMenu.FilterMenuType colType = ReportFilterContextMenu.FilterMenuType.None;

            if (Convert.ToString(filterButton.Tag, System.Globalization.CultureInfo.CurrentCulture) == "FileName")
            {
                colType = ReportFilterContextMenu.FilterMenuType.FileName;
            }
            else if (Convert.ToString(filterButton.Tag, System.Globalization.CultureInfo.CurrentCulture) == "Size")
            {
                colType = ReportFilterContextMenu.FilterMenuType.FileSize;
            }
            else if (Convert.ToString(filterButton.Tag, System.Globalization.CultureInfo.CurrentCulture) == "RoutingSlipID")
            {
                colType = ReportFilterContextMenu.FilterMenuType.RoutingSlipNumber;
            }
            else if (Convert.ToString(filterButton.Tag, System.Globalization.CultureInfo.CurrentCulture) == "ExpectedCheckinDate" || Convert.ToString(filterButton.Tag, System.Globalization.CultureInfo.CurrentCulture) == "ExpirationDate")
            {
                colType = ReportFilterContextMenu.FilterMenuType.ExpectedCheckinDate;
            }
            else if (Convert.ToString(filterButton.Tag, System.Globalization.CultureInfo.CurrentCulture) == "CheckOutDate" || Convert.ToString(filterButton.Tag, System.Globalization.CultureInfo.CurrentCulture) == "CheckInDate")
            {
                colType = ReportFilterContextMenu.FilterMenuType.CheckOutDate;
            }
            else
            {
                colType = ReportFilterContextMenu.FilterMenuType.None;
            }

            if (filterMenu != null)
            {
                // The rebind handler is removed before disposal, so a disposed menu can no longer
                // rebind the grid.
                filterMenu.ReBindSearchList -= filterMenu_ReBindSearchList;
                filterMenu.Dispose();
                filterMenu = null;
            }
            filterMenu = new ReportFilterContextMenu();


            // The menu gets the full current report list and the grid, plus the mode string "R".
            filterMenu.ShowFilterMenu(filterButton, colType, documentReportList, dgReport, "R");
            // The handler is subscribed after ShowFilterMenu returns, so only rebinds that happen
            // after the call reach the grid.
            filterMenu.ReBindSearchList += new EventHandler<DataEventArgs<BindingList<DocumentSearchResult>>>(filterMenu_ReBindSearchList);
            
        }


        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void filterMenu_ReBindSearchList(object sender, DataEventArgs<BindingList<DocumentSearchResult>> e)
        {
            try
            {
                // The filtered list replaces the grid's source, but documentReportList is not
                // replaced, so the next filter menu still receives the list last stored by
                // ExecuteReports or LoadColumns.
                dgReport.DataSource = e.Data;    
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex, Melrilix.Document.Ui.Resources.Central.DocSearch_Title);
            }
        }


        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void Report_Closed(object sender, EventArgs e)
        {
            try
            {
                // Closing always tears the window down, and any error during teardown is ignored.
                Dispose();
            }
            catch
            {

            }
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Runs once. It unhooks every handler, disposes the filter menu and controls, drops all
        /// state and removes the window's content and resources. An exception stops the remaining
        /// teardown, but the window is still marked disposed.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void Dispose()
        {
            if (!isDisposed)
            {
                // Removing Event handlers
                try
                {
                    btnHelp.Click -= new RoutedEventHandler(btnHelp_Click);
                    this.KeyDown -= new KeyEventHandler(Report_KeyDown);
                    this.Loaded -= new RoutedEventHandler(Report_Loaded);
                    this.cboStackReports.SelectionChanged -= new SelectionChangedEventHandler(cboStackReports_SelectionChanged);
                    this.cboStackReports.KeyDown -= new KeyEventHandler(cboStackReports_KeyDown);
                    this.dgCriteria.RecordsInViewChanged -= new EventHandler<RecordsInViewChangedEventArgs>(dgCriteria_RecordsInViewChanged);
                    this.dgReport.MouseRightButtonUp -= new MouseButtonEventHandler(dgReport_MouseRightButtonUp);
                    // Click handlers that the constructor does not attach are removed here as
                    // well.
                    btnCancel.Click -= new RoutedEventHandler(btnCancel_Click);
                    this.imbPrint.Click -= new RoutedEventHandler(imbPrint_Click);
                    this.imbExport.Click -= new RoutedEventHandler(imbExport_Click);
                    this.imbEmail.Click -= new RoutedEventHandler(imbEmail_Click);
                    this.imbColSeletion.Click -= new RoutedEventHandler(imbColSeletion_Click);
                    this.btnViewReports.Click -= new RoutedEventHandler(btnViewReports_Click);
                    this.btnClearCriterta.Click -= new RoutedEventHandler(btnClearCriterta_Click);
                    // The filter menu is unhooked and disposed the same way ShowContextMenu does
                    // before replacing it.
                    if (filterMenu != null)
                    {
                        filterMenu.ReBindSearchList -= filterMenu_ReBindSearchList;
                        filterMenu.Dispose();
                        filterMenu = null;
                    }
                    this.Closed -= new EventHandler(Report_Closed);

                    this.Icon = null;

                    // Each grid's source, layout settings and layouts are cleared before the grid
                    // is disposed; dgReport also drops the context menu kept in its Tag.
                    dgCriteria.DataSource = null; dgCriteria.FieldLayoutSettings = null; dgCriteria.FieldLayouts.Clear(); dgCriteria.Tag = null; dgCriteria.Dispose();
                    dgReport.DataSource = null; dgReport.FieldLayoutSettings = null; dgReport.FieldLayouts.Clear(); this.dgReport.ContextMenu = null; this.dgReport.Tag = null; dgReport.Dispose();
                    cboStackReports.Tag = null; cboStackReports.ItemsSource = null; cboStackReports.Dispose();
                    btnCancel.Dispose(); btnHelp.Dispose(); this.imbPrint.Dispose(); this.imbExport.Dispose(); this.imbEmail.Dispose(); this.imbColSeletion.Dispose(); this.btnViewReports.Dispose(); this.btnClearCriterta.Dispose();
                    pfxExpandSelectCriteria.Dispose(); pfxExpandViewReport.Dispose(); lblStandardReports.Dispose(); imgButCriteriaValues.Dispose();
                    lblMainHeading.Dispose(); lblStandardReports.Dispose(); imgButCriteriaValues.Dispose();

                    // Fields are nulled so the released lists and entities are no longer reachable
                    // through this window.
                    _loadedReportColumnsList = null;
                    filterMenu = null;
                    _selectedStandardReport = null;
                    _selectedOfficeEntity = null;
                    _selectedBusinessUnitEntity = null;
                    _selectedFileClass = null;
                    _selectedFileSubclass = null;
                    _selectedClientEntity = null;
                    _reportValueCustomEntity = null;
                    documentReportList = null;
                    Content = null;

                    // Removes every child of the main grid in one call, from index 0 through its
                    // current count.
                    mainGrid.Children.RemoveRange(0, mainGrid.Children.Count);

                    // Resources are cleared only after the controls that use them have been
                    // disposed.
                    Resources.MergedDictionaries.Clear();
                    Resources.Clear();
                    Resources = null;
                }
                catch
                { }

                // Set outside the try block, so a teardown that failed partway is not retried on a
                // later call.
                isDisposed = true;
            }
        }

        #endregion
    }
}
