/*
 * Lets the user pick which report columns to show and in what order, using two list boxes:
 * available columns on the left (bound to newList) and chosen columns on the right (bound to
 * _selectedReportColumns). The constructor copies any previously changed column list. On Loaded,
 * LoadDefaultColumnsList runs first so the chosen list exists, and then LoadAllColumnsList builds
 * the available list as every column from ReportPresenter that is not already chosen. The move
 * buttons shift the same objects between the two lists, and the up and down buttons reorder the
 * chosen list. Save stamps each chosen column's DisplayOrder from its position, sets closedStatus
 * and closes. Closing by any route runs Dispose, which unhooks handlers and tears down the
 * controls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls.Primitives;
using MELRILIX.Pfx.Document.Services;
using MELRILIX.Pfx.Document.Services.SearchService;
using MELRILIX.Document.UI.Common.UIClasses;
using Melrilix.Document.Ui.Resources;
using MELRILIX.CommonUIFramework.Controls;

namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    /// <summary>
    /// Interaction logic for ColumnSelection.xaml
    /// </summary>
    public sealed  partial class ColumnSelection : Window, IDisposable
    {
        /// <summary>
        /// Public so the owner can read it after the window closes; it starts false,
        /// btnCancel_Click sets it false, and only a successful btnSave_Click sets it true, so
        /// closing from the title bar also leaves it false.
        /// </summary>
        public Boolean closedStatus = false;
        private ReportColumnsList _standardReportColumns;
        /// <summary>
        /// Chosen columns in display order, bound to lstSelectedColumns; LoadDefaultColumnsList and
        /// the move, reset and reorder handlers replace or edit it, and Dispose does not clear it,
        /// so the owner can still read the saved choice after closing.
        /// </summary>
        public ReportColumnsList _selectedReportColumns;
        public ReportColumnsList _prevChangedColumnList;

        /// <summary>
        /// Columns that are available but not chosen, bound to lstAllColumns; it stays null until
        /// LoadAllColumnsList runs on Loaded.
        /// </summary>
        private ReportColumnsList newList;

        private bool isDisposed = false;

        #region constructor

        /// <summary>
        /// overiden constructor
        /// </summary>
        /// <param name="dafultStandardReportColumns"></param>
        /// <param name="changedColumnList"></param>
        public ColumnSelection(ReportColumnsList dafultStandardReportColumns, ReportColumnsList changedColumnList)
        {
            // Must run before the handlers are attached, because it creates btnHelp and the other
            // named controls.
            InitializeComponent();
            // Register to Help Button Click And Assign the KeyDown and Loaded Event
           this.btnHelp.Click += new RoutedEventHandler(btnHelp_Click);
            this.KeyDown +=new System.Windows.Input.KeyEventHandler(ColumnSelection_KeyDown);
            this.Loaded += new RoutedEventHandler(ColumnSelection_Loaded);
            this.Closed+=new EventHandler(ColumnSelection_Closed);

            // A null or empty list leaves _selectedReportColumns null, and LoadDefaultColumnsList
            // later treats that as the signal to fall back to the standard columns.
            if (changedColumnList != null && changedColumnList.Count > 0)
            {
                _prevChangedColumnList = changedColumnList;
                _selectedReportColumns = new ReportColumnsList();
                // Each column is copied field by field, so reordering and the DisplayOrder values
                // written on Save affect the copies, not the objects in changedColumnList.
                foreach (ReportColumns itemChangedList in changedColumnList)
                {
                    ReportColumns reportColumnForSelected = new ReportColumns();
                    reportColumnForSelected.ColumnID = itemChangedList.ColumnID;
                    reportColumnForSelected.ColumnName = itemChangedList.ColumnName;
                    reportColumnForSelected.ColumnSize = itemChangedList.ColumnSize;
                    reportColumnForSelected.DisplayOrder = itemChangedList.DisplayOrder;
                    reportColumnForSelected.ColumnKey = itemChangedList.ColumnKey;

                    _selectedReportColumns.Add(reportColumnForSelected);
                }
            }
            // Kept by reference and only copied later in LoadDefaultColumnsList; if it is null and
            // no changed list was given, that foreach throws and ExceptionHelper handles the
            // exception.
            _standardReportColumns = dafultStandardReportColumns;
        }

        #endregion

        #region Handling Content

        /// <summary>
        /// KeyDown Event handle, F1 opens the help.
        /// <param name="sender"></param>
        /// </summary>
        private void ColumnSelection_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // F1 opens the same help topic as the Help button.
            if(e.Key==Key.F1)
            {
                CommonHelper.ShowPfxHelp("13621");
            }
        }

        /// <summary>
        /// HELP BUTTON CLICK EVENT HANDLE
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnHelp_Click(object sender, RoutedEventArgs e)
        {
            CommonHelper.ShowPfxHelp("13621");
        }

        /// <summary>
        /// When the Control window Loade.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Exception is passed to the handler.")]
        private void ColumnSelection_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Order matters: LoadAllColumnsList filters against _selectedReportColumns, so the
                // chosen list must be built first or the filter would see null.
                LoadDefaultColumnsList();
                LoadAllColumnsList();
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        /// <summary>
        /// Load all columns list.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Exception is passed to the handler.")]
        private void LoadAllColumnsList()
        {
            try
            {
                ReportColumnsList allRoportColumnsList;
                ReportPresenter _preReport = new ReportPresenter();
                // The full column catalogue is fetched fresh on every load, including each reset.
                allRoportColumnsList = _preReport.GetAllReportColumns();
                newList = new ReportColumnsList();
                foreach (ReportColumns rc in allRoportColumnsList)
                {
                    // Membership is tested by ColumnID, not by reference, because the chosen list
                    // holds copies; for example, catalogue IDs 1,2,3,4 with chosen 2,4 give an
                    // available list of 1,3. Each check is a linear scan of the chosen list.
                    ReportColumns c = (from x in _selectedReportColumns where x.ColumnID == rc.ColumnID select x).FirstOrDefault();
                    if (c == null)
                    {
                        newList.Add(rc);
                    }
                }
                lstAllColumns.ItemsSource = newList;
                // The list shows ColumnName while SelectedValue yields ColumnID; the same pair is
                // set wherever ItemsSource is rebound.
                lstAllColumns.DisplayMemberPath = "ColumnName";
                lstAllColumns.SelectedValuePath = "ColumnID";
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        /// <summary>
        /// Loads the Default columns list.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Exception is passed to the handler.")]
        private void LoadDefaultColumnsList()
        {
            try
            {
                // Defaults are built only when nothing is chosen yet, which is the case on first
                // load without a changed list and right after btnResetDefault_Click empties the
                // list.
                if (_selectedReportColumns == null || _selectedReportColumns.Count == 0)
                {
                    _selectedReportColumns = new ReportColumnsList();
                    foreach (ReportColumns itemChangedList in _standardReportColumns)
                    {
                        ReportColumns reportColumnForSelected = new ReportColumns();
                        reportColumnForSelected.ColumnID = itemChangedList.ColumnID;
                        reportColumnForSelected.ColumnName = itemChangedList.ColumnName;
                        reportColumnForSelected.ColumnSize = itemChangedList.ColumnSize;
                        reportColumnForSelected.DisplayOrder = itemChangedList.DisplayOrder;
                        reportColumnForSelected.ColumnKey = itemChangedList.ColumnKey;

                        _selectedReportColumns.Add(reportColumnForSelected);
                    }
                }
                // Rebinding is needed here because _selectedReportColumns may have just been
                // replaced with a new instance.
                lstSelectedColumns.ItemsSource = _selectedReportColumns;
                lstSelectedColumns.DisplayMemberPath = "ColumnName";
                lstSelectedColumns.SelectedValuePath = "ColumnID";
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }

        }
        #endregion
        #region Button Events

        /// <summary>
        /// Adds a item to the selected(perfered) items listbox
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Exception is passed to the handler.")]
        private void MoveRight_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (lstAllColumns.SelectedItems != null)
                {
                    if (lstAllColumns.SelectedItems.Count > 0)
                    {
                        // A snapshot of the selection is taken so the loop is not enumerating
                        // SelectedItems while the removals from newList below change the bound
                        // list and its selection.
                        List<ReportColumns> selectIndex = lstAllColumns.SelectedItems.Cast<ReportColumns>().ToList();

                        foreach (ReportColumns selectedReportColumn in selectIndex)
                        {
                            // A column whose ID is already chosen is skipped and stays in the
                            // available list, so the chosen list never gets duplicate IDs.
                            ReportColumns c = (from x in _selectedReportColumns where x.ColumnID == selectedReportColumn.ColumnID select x).FirstOrDefault();
                            if (c == null)
                            {
                                // The same object moves between the lists, so its ColumnSize and
                                // other values travel with it; the list boxes reflect the change
                                // only through the bound collections, because ItemsSource is not
                                // reassigned here.
                                _selectedReportColumns.Add(selectedReportColumn);
                                newList.Remove(selectedReportColumn);
                            }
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
        /// Add all items to the selected(perfered) items listbox 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Exception is passed to the handler.")]
        private void MoveRightAll_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Every available column is appended after the ones already chosen, keeping its
                // left-hand order, with no duplicate check.
                foreach (ReportColumns allReportColumns in newList)
                {
                    _selectedReportColumns.Add(allReportColumns);
                }
                // newList is replaced rather than cleared, so lstAllColumns must be rebound to the
                // new instance or it would keep showing the old one.
                newList = new ReportColumnsList();
                lstAllColumns.ItemsSource = newList;
                lstAllColumns.DisplayMemberPath = "ColumnName";
                lstAllColumns.SelectedValuePath = "ColumnID";
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        /// <summary>
        /// Remove the selected items from the selected columns list box
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Exception is passed to the handler.")]
        private void MoveLeft_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (lstSelectedColumns.SelectedItems != null)
                {
                    if (lstSelectedColumns.SelectedItems.Count > 0)
                    {
                        List<ReportColumns> selectIndex = lstSelectedColumns.SelectedItems.Cast<ReportColumns>().ToList();
                        foreach (ReportColumns selectedReportColumn in selectIndex)
                        {
                            // The mirror of the MoveRight check: a column whose ID is already in
                            // the available list is not moved again and stays chosen.
                            ReportColumns c = (from x in newList where x.ColumnID == selectedReportColumn.ColumnID select x).FirstOrDefault();
                            if (c == null)
                            {
                                _selectedReportColumns.Remove(selectedReportColumn);
                                newList.Add(selectedReportColumn);
                            }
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
        /// Remove all the items from the selected columns list box
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Exception is passed to the handler.")]
        private void MoveLeftAll_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Chosen columns are appended after the existing available ones, so the left list
                // is not kept in catalogue order after this.
                foreach (ReportColumns alIni in _selectedReportColumns)
                {
                    newList.Add(alIni);
                }

                // Replaced and rebound for the same reason as newList in MoveRightAll_Click.
                _selectedReportColumns = new ReportColumnsList();
                lstSelectedColumns.ItemsSource = _selectedReportColumns;
                lstSelectedColumns.DisplayMemberPath = "ColumnName";
                lstSelectedColumns.SelectedValuePath = "ColumnID";
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        /// <summary>
        /// Reset To Default
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Exception is passed to the handler.")]
        private void btnResetDefault_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Emptying the list makes LoadDefaultColumnsList rebuild it from the standard
                // columns, and LoadAllColumnsList then recomputes the available list; for example,
                // standard 1,2 with user choice 1,3,5 becomes chosen 1,2 and available everything
                // else.
                _selectedReportColumns = new ReportColumnsList();

                LoadDefaultColumnsList();
                LoadAllColumnsList();
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }

        }

        /// <summary>
        /// SAVE THE CUSTOM DESIGN
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Exception is passed to the handler.")]
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ReportColumns tc = null;
                // At least one column must be chosen; otherwise an error message is shown and the
                // method returns, leaving the window open and closedStatus unchanged.
                if (lstSelectedColumns.HasItems)
                {
                    for (int i = 0; i < lstSelectedColumns.Items.Count; i++)
                    {
                        tc = lstSelectedColumns.Items[i] as ReportColumns;
                        // DisplayOrder is zero-based and follows the on-screen order, so chosen
                        // columns A,B,C get 0,1,2; this also overwrites any order copied in from
                        // the changed list.
                        tc.DisplayOrder = i;
                    }
                }
                else
                {
                    ExceptionHelper.DisplayErrorMessage(Central.Report_Title, Central.Report_Msg_Req_OneField);
                    return;
                }
                // Set only after the orders are written, so true means the chosen list is complete
                // and ordered.
                closedStatus = true;

                // Closing raises Closed, which runs Dispose; _selectedReportColumns survives that
                // teardown.
                this.Close();

            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        /// <summary>
        /// Cancel Custom report design
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Exception is passed to the handler.")]
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                closedStatus = false;
                this.Close();
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        /// <summary>
        /// move the selected column up
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Exception is passed to the handler.")]
        private void btnMoveUp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (lstSelectedColumns.Items.Count > 0)
                {
                    // Index 0 (already at top) and -1 (nothing selected) do nothing; with several
                    // items selected, SelectedItem and SelectedIndex refer to the first of them.
                    if (lstSelectedColumns.SelectedIndex > 0)
                    {
                        ReportColumns temp = lstSelectedColumns.SelectedItem as ReportColumns;
                         int newSelectedItemIndex = lstSelectedColumns.SelectedIndex - 1;
                        _selectedReportColumns.Remove(temp);
                        // For example, at index 2 the item is removed and reinserted at 1, ahead
                        // of its former upper neighbour; moving the selection to 1 lets repeated
                        // clicks keep moving the same item.
                        _selectedReportColumns.Insert(newSelectedItemIndex, temp);
                        lstSelectedColumns.SelectedIndex = newSelectedItemIndex;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        /// <summary>
        /// move the selectes column downm
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Exception is passed to the handler.")]
        private void btnMoveDown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (lstSelectedColumns.Items.Count > 0)
                {
                    // The last item and the no-selection case are excluded, so the insert index
                    // below never passes the end of the list.
                    if (lstSelectedColumns.SelectedIndex >= 0 && lstSelectedColumns.SelectedIndex < (lstSelectedColumns.Items.Count - 1))
                    {
                        ReportColumns temp = lstSelectedColumns.SelectedItem as ReportColumns;
                        int newSelectedItemIndex = lstSelectedColumns.SelectedIndex + 1;
                        _selectedReportColumns.Remove(temp);
                        // After the removal, later items shift down by one, so inserting at the
                        // old index plus 1 puts the item just after its former lower neighbour;
                        // for example, index 1 in a list of 4 is reinserted at 2 in the 3-item
                        // list.
                        _selectedReportColumns.Insert(newSelectedItemIndex, temp);
                        lstSelectedColumns.SelectedIndex = newSelectedItemIndex;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }
        #endregion

        #region IDisposable Members

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Exception is passed to the handler.")]
        public void Dispose()
        {

            // Guards repeat calls: Dispose runs from the Closed handler and may also be called
            // directly.
            if (!isDisposed)
            {
                try
                {
                // Removing with a new delegate instance works because delegates compare equal by
                // target and method.
                btnHelp.Click -= new RoutedEventHandler(btnHelp_Click);
                this.KeyDown -= new System.Windows.Input.KeyEventHandler(ColumnSelection_KeyDown);
                this.Loaded -= new RoutedEventHandler(ColumnSelection_Loaded);

               
                    btnResetDefault.Click -= new RoutedEventHandler(btnResetDefault_Click);
                    MoveRight.Click -= new RoutedEventHandler(MoveRight_Click);
                    MoveRightAll.Click -= new RoutedEventHandler(MoveRightAll_Click);
                    MoveLeft.Click -= new RoutedEventHandler(MoveLeft_Click);
                    MoveLeftAll.Click -= new RoutedEventHandler(MoveLeftAll_Click);

                    btnSave.Click -= new RoutedEventHandler(btnSave_Click);
                    btnCancel.Click -= new RoutedEventHandler(btnCancel_Click);
                    this.Closed -= new EventHandler(ColumnSelection_Closed);
                    // Each named control is disposed after its handlers are removed.
                    grpPrimaryFields.Dispose();
                    grpShowFields.Dispose();
                    btnResetDefault.Dispose();
                    MoveRight.Dispose();
                    MoveRightAll.Dispose();
                    MoveLeft.Dispose();
                    MoveLeftAll.Dispose();
                    btnSave.Dispose();
                    btnCancel.Dispose();
                    btnHelp.Dispose();
                    // ItemsSource is cleared before each list box is disposed, which detaches the
                    // bound collections from the control.
                    lstAllColumns.ItemsSource = null;
                    lstAllColumns.Dispose();
                    lstSelectedColumns.ItemsSource = null;
                    lstSelectedColumns.Dispose();
                    // Only the available list and the standard columns are dropped;
                    // _selectedReportColumns is kept for the owner to read.
                    newList = null;
                    _standardReportColumns = null;
                    // The window content is cleared first; mainGrid is still reachable through its
                    // generated field, so its children can then be removed.
                    this.Content = null;
                    // Clearing Content of main grid.
                    mainGrid.Children.RemoveRange(0, mainGrid.Children.Count);
                    // Merged dictionaries are cleared before the resource dictionary itself is
                    // cleared and released.
                    this.Resources.MergedDictionaries.Clear();
                    this.Resources.Clear();
                    this.Resources = null;
                }
                catch{}

                // Set even if the teardown above threw partway, so a failed teardown is not
                // attempted again.
                isDisposed = true;
            }

        }

        /// <summary>
        /// Handles every way of closing (Save, Cancel or the title bar) so Dispose always runs when
        /// the window closes.
        /// </summary>
        private void ColumnSelection_Closed(object sender, EventArgs e)
        {
            Dispose();
        }

        #endregion
    }
}
