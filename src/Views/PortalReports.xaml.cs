/*
 * Hosts a set of portal reports inside a WPF view and lets the user pick a report type, a client
 * and a date range. On Loaded it fetches the portal client list from PortalReportPresenter and
 * feeds it to the autocomplete search box. Choosing an entry in cboApplication disposes the
 * previous IPortalReport, creates the matching report control, adds it to reportControl and sets
 * the client box, Run and Refresh buttons by the report's CanChooseClient and IncludeOptionAll
 * answers. Run and Refresh reload the client list and pass a ReportCriteria to the report. Export
 * handlers write the report's DataGrid to CSV, PDF or Excel, and Dispose detaches the handlers the
 * constructor attached.
 */
using MELRILIX.CommonUIFramework.Controls;
using MELRILIX.Document.UI.Common;
using MELRILIX.Document.UI.Common.UIClasses;
using MELRILIX.Document.UI.Common.UserControls;
using MELRILIX.Pfx.Document.Services.AdminService;
using Melrilix.Document.Ui.Resources;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.SmartParts;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;

namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    [SmartPart]
    public sealed partial class PortalReports : UserControl, IDisposable
    {
        /// <summary>
        /// Composite UI work item that owns this smart part; the window's Closing handler removes
        /// the view from its SmartParts.
        /// </summary>
        private WorkItem _workItem;
        /// <summary>
        /// Placeholder shown in the client box when nothing is chosen; several handlers compare the
        /// box text against it to decide whether a real client has been entered.
        /// </summary>
        private string searchBackMessage = Central.PortalReport_Msg_SearchBackMessage;
        /// <summary>
        /// Text shown when the report covers all clients; a box holding exactly this text is
        /// treated as the "all" choice when buttons are enabled.
        /// </summary>
        private string searchBackMessageAll = Central.PortalReport_Msg_searchBackMessageAll;
        public PortalClientInfoList PortalList
        {
            get
            {
                // When the list has not been loaded yet, a fresh empty list is returned and not
                // stored, so items added to that result are lost.
                return this.portalList ?? new PortalClientInfoList();
            }
        }
        /// <summary>
        /// Client that goes into ReportCriteria on Run and Refresh; it is null until a valid client
        /// is chosen, or it holds the "all" item.
        /// </summary>
        PortalClientInfo selectedDocClient = null;
        /// <summary>
        /// Report control currently hosted in reportControl, or null when no report type is chosen
        /// or the chosen text matched no report.
        /// </summary>
        IPortalReport report;
        bool isDisposed = false;
        string selectedReportType = string.Empty;        
        string messageTitle = Central.PortalReport_Title_PortalReports;
        /// <summary>
        /// Set to true only when the current report lets the user choose a client;
        /// AutoTxtBox_ItemSelected enables the buttons only while it is set.
        /// </summary>
        bool searchClientNameflg = false;
        /// <summary>
        /// Grid last taken from the report by an export handler; each export reads it again from
        /// report.DataGrid before use.
        /// </summary>
        PFXDataGrid _gridToExport;
        /// <summary>
        /// Client list loaded from the presenter; it stays null until Loaded runs, so
        /// CboApplication_SelectionChanged depends on Loaded having run first.
        /// </summary>
        PortalClientInfoList portalList = null;
        /// <summary>
        /// Entry with PortalIntID 0 that carries the "all" text; the same instance is removed and
        /// reinserted so it can be found by reference in the list.
        /// </summary>
        PortalClientInfo portalItemOptionAll = new PortalClientInfo { PortalIntID = 0, ClientSortName = Central.PortalReport_Msg_searchBackMessageAll };

        public PortalReports([ServiceDependency] WorkItem workItem)
        {
            // The work item is stored before InitializeComponent so the Closing handler can always
            // reach it.
            this._workItem = workItem;
            this.InitializeComponent();
            this.Loaded += new RoutedEventHandler(PortalReports_Loaded);
            this.autoTxtBox.ItemSelected += new RoutedEventHandler(AutoTxtBox_ItemSelected);
            btnRunPortal.Click += BtnRunPortal_Click;
            this.txtClientSearch.LostFocus += TxtClientSearch_LostFocus;
            this.txtClientSearch.GotFocus += TxtClientSearch_GotFocus;
            this.cboApplication.SelectionChanged += CboApplication_SelectionChanged;
            btnRefresh.Click += new RoutedEventHandler(BtnRefresh_Click);
            cboExportPDF.PreviewMouseDown += CboExportPDF_PreviewMouseDown;
            cboExportExcel.PreviewMouseDown += CboExportExcel_PreviewMouseDown;
            cboExportCSV.PreviewMouseDown += CboExportCSV_PreviewMouseDown;
            txtFind.SelectionChanged += TxtFind_SelectionChanged;
            btnPrint.Command = DataGridCommands.Print;
            btnFind.Command = DataGridCommands.Find;
            this.btnHelp.Click += new RoutedEventHandler(btnHelp_Click);
            this.KeyDown += new KeyEventHandler(PortalReports_KeyDown);
            // This subscription is on a static event, so the control stays reachable until Dispose
            // removes the handler.
            PortalServerMonitor.PortalServerConnectionStatusChanged += new PortalServerConnectionStatusChangedEventHandler(OnPortalServerConnectionStatusChanged);
        }

        //To release the memory when the window gets closed
        void PortalReports_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Detaching the view from the work item lets the work item drop its reference when the
            // host window closes.
            this._workItem.SmartParts.Remove(this);
        }

        private void PortalReports_KeyDown(object sender, KeyEventArgs e)
        {
            // F1 and the Help button open the same help topic id.
            if (e.Key == Key.F1)
                CommonHelper.ShowPfxFAMHelp("14318");
        }

        private void btnHelp_Click(object sender, RoutedEventArgs e)
        {
            CommonHelper.ShowPfxFAMHelp("14318");
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        public void PortalReports_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Run stays disabled until a report type and a client make it usable.
                this.btnRunPortal.IsEnabled = false;
                PortalReportPresenter presenter = new PortalReportPresenter();

                // A null result from the presenter becomes an empty list, so the search lambda and
                // later list edits never see null.
                portalList = presenter.GetPortalClientList() ?? new PortalClientInfoList();
                this.autoTxtBox.SearchMethod = (searchterm, maxResults) =>
                {
                    // The lambda captures the field, so later reloads of portalList are searched
                    // without being reassigned; the match is a case-insensitive substring of
                    // ClientSortName.
                    return portalList.Where(p => p.ClientSortName.Contains(searchterm, StringComparison.CurrentCultureIgnoreCase));
                };
                
                // WPF can raise Loaded more than once, and this guard keeps the window's Closing
                // handler from being attached twice, while the client list is still reloaded each
                // time.
                if (!this._isLoaded)
                {
                    _isLoaded = true;
                    Window.GetWindow(this).Closing += new System.ComponentModel.CancelEventHandler(PortalReports_Closing);
                }
            }
            catch (DocumentUIException exception)
            {
                // Document UI exceptions go to the helper overload that takes the exception
                // object, and any other exception is shown by its message only.
                Common.UIClasses.ExceptionHelper.DisplayErrorMessage(Central.Central_Title, exception);
            }
            catch (Exception ex)
            {
                Common.UIClasses.ExceptionHelper.DisplayErrorMessage(Central.Central_Title, ex.Message);
            }

        }
        private bool _isLoaded = false;

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        public void Dispose()
        {
            // The flag makes a second Dispose call do nothing. It is set even when a step below
            // throws, so a failed teardown is not retried.
            if (!this.isDisposed)
            {
                try
                {
                    // The static event is detached first because its handler list would otherwise
                    // keep this control alive.
                    PortalServerMonitor.PortalServerConnectionStatusChanged -= new PortalServerConnectionStatusChangedEventHandler(OnPortalServerConnectionStatusChanged);

                    // Clearing the root grid's children removes the visual tree from this view
                    // before its handlers and resources are released.
                    this.grdMain.Children.RemoveRange(0, this.grdMain.Children.Count);
                    this.Loaded -= new RoutedEventHandler(PortalReports_Loaded);
                    this.autoTxtBox.ItemSelected -= new RoutedEventHandler(AutoTxtBox_ItemSelected);
                    Window.GetWindow(this).Closing -= new System.ComponentModel.CancelEventHandler(PortalReports_Closing);
                    this.cboApplication.SelectionChanged -= new SelectionChangedEventHandler(CboApplication_SelectionChanged);
                    this.cboApplication.Dispose();
                    this.Resources.Clear();
                    this.Resources = null;
                    this.Content = null;
                    //for garbage collection
                    this.selectedDocClient = null;
                    this.portalList = null;
                    // The hosted report is disposed here directly; DisposeReport is not called, so
                    // the command targets and reportControl children are left alone.
                    if (this.report != null)
                    {
                        report.Dispose();
                    }
                    this.report = null;
                    btnRefresh.Click -= new RoutedEventHandler(BtnRefresh_Click);
                    this.btnRefresh.Dispose();
                    cboExportPDF.PreviewMouseDown -= CboExportPDF_PreviewMouseDown;
                    this.cboExportPDF.Dispose();
                    cboExportExcel.PreviewMouseDown -= CboExportExcel_PreviewMouseDown;
                    this.cboExportExcel.Dispose();
                    cboExportCSV.PreviewMouseDown -= CboExportCSV_PreviewMouseDown;
                    this.cboExportCSV.Dispose();
                    txtFind.SelectionChanged -= TxtFind_SelectionChanged;
                    this.txtFind.Dispose();
                    btnRunPortal.Click -= BtnRunPortal_Click;
                    btnRunPortal.Dispose();
                    this.txtClientSearch.LostFocus -= TxtClientSearch_LostFocus;
                    this.txtClientSearch.GotFocus -= TxtClientSearch_GotFocus;
                    this.txtClientSearch.Dispose();
                }
                catch (Exception)
                {
                    //Exceptions are ignored
                }

                // The dispose flag is set after the try block, so it is set whether the teardown
                // succeeded or failed.
                this.isDisposed = true;
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        void CboExportCSV_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // With no report selected, report is null and this line throws; the catch below
                // shows that message.
                _gridToExport = this.report.DataGrid;
                string fileName;
                string fileExtension = string.Empty;

                using (System.Windows.Forms.SaveFileDialog dialog = new System.Windows.Forms.SaveFileDialog())
                {
                    // The clicked combo item's Tag gives the extension, and for a Tag of "CSV" the
                    // filter becomes "CSV file (*.CSV)|*.CSV|All files (*.*)|*.*".
                    fileExtension = (sender as PFXDropDownImageComboBoxItem).Tag.ToString();
                    dialog.Filter = fileExtension + " file (*." + fileExtension + ")|*." + fileExtension + "|All files (*.*)|*.*";
                    // Only Cancel stops the export, so any other dialog result goes on with the
                    // chosen FileName.
                    if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.Cancel)
                            return;

                    fileName = dialog.FileName;
                }

                // Unlike the PDF and Excel handlers, this one does not check the extension before
                // exporting, and it formats the values with the report exporter's CSV converter.
                ExportCsv.ExportToCSV(_gridToExport, fileName, PortalReportExporter.CsvConverter);
            }

            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(messageTitle, ex.Message);
            }
        }

        /// <summary>
        /// Check portal server connection status changed event handler method.
        /// </summary>
        /// <param name="sender">The sender object</param>
        /// <param name="e">PortalServerConnectionStatusEventArgs that describes the connection status.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        void OnPortalServerConnectionStatusChanged(object sender, PortalServerConnectionStatusEventArgs e)
        {
            try
            {
                // Reconnection needs no work here; only a lost connection acts.
                if (e.IsPortalServerConnected)
                {
                    //Loaded event handles the process
                }
                else
                {
                    // if Portal server is not connected, close the form.
                    Window.GetWindow(this).Close();

                }
            }
            catch
            {
                //not expected
                //no need to throw exception here, since it is not user action.
            }
        }

        /// <summary>
        /// Message Box Auto complete item selected event handler method.
        /// </summary>
        /// <param name="sender">The sender object</param>
        /// <param name="e">RoutedEventArgs that describes the message box event.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        void AutoTxtBox_ItemSelected(object sender, RoutedEventArgs e)
        {
            // The selected autocomplete entry is read from the Tag of txtClientSearch; a missing
            // Tag or one of another type leaves the selection unchanged.
            if (this.txtClientSearch.Tag == null)
                return;

            PortalClientInfo info = this.txtClientSearch.Tag as PortalClientInfo;
            if (info == null)
                return;

            // The client is remembered even when the buttons stay disabled, so a later Run or
            // Refresh uses it.
            this.selectedDocClient = info;
            // Buttons are enabled only for reports that allow a client choice and when the box
            // holds real text, not blanks or the placeholder.
            if (this.searchClientNameflg && this.txtClientSearch.Text.Trim() != string.Empty && this.txtClientSearch.Text.Trim() != this.searchBackMessage)
            {
                this.btnRunPortal.IsEnabled = true;
                this.btnRefresh.IsEnabled = true;
            }

        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        void TxtClientSearch_GotFocus(object sender, RoutedEventArgs e)
        {
            // Clearing the placeholder on focus lets the user type without deleting it first, and
            // text the user typed is left alone.
            if (this.txtClientSearch.Text == searchBackMessage)
            {
                this.txtClientSearch.Text = string.Empty;
                this.txtClientSearch.Foreground = System.Windows.Media.Brushes.Black;
                this.txtClientSearch.FontStyle = FontStyles.Normal;
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        void TxtClientSearch_LostFocus(object sender, RoutedEventArgs e)
        {
            // With no report type chosen the box is reset to the placeholder, both buttons are
            // disabled and the user is told to pick a report.
            if (this.cboApplication.SelectedItem == null)
            {
                this.txtClientSearch.Text = this.searchBackMessage;
                this.txtClientSearch.Foreground = System.Windows.Media.Brushes.Gray;
                this.txtClientSearch.FontStyle = FontStyles.Italic;
                this.btnRunPortal.IsEnabled = false;
                this.btnRefresh.IsEnabled = false;
                PFXMessageBox.Show(PFXMessageBoxType.ApplicationModalOkay, this.messageTitle, Central.PortalReport_Msg_ValidPortalReport, false);
            }

            else
            {
                // The typed text must equal a ClientSortName exactly, ignoring case;
                // SingleOrDefault throws when two entries share that name, so names are expected
                // to be unique.
                PortalClientInfo itemSelected = portalList.Where(p => p.ClientSortName.Equals(txtClientSearch.Text, StringComparison.CurrentCultureIgnoreCase)).SingleOrDefault();
                // An empty box, the placeholder, or a name not found in the list counts as no
                // client. The "all" text matches when the "all" item is in the list.
                if (this.txtClientSearch.Text.Length == 0 | this.txtClientSearch.Text == searchBackMessage || itemSelected == null)
                {
                    this.txtClientSearch.Text = this.searchBackMessage;
                    this.txtClientSearch.Foreground = System.Windows.Media.Brushes.Gray;
                    this.txtClientSearch.FontStyle = FontStyles.Italic;
                    if (this.selectedDocClient != null)
                    {
                        this.selectedDocClient = null;
                    }
                    this.btnRunPortal.IsEnabled = false;
                    this.btnRefresh.IsEnabled = false;
                    // Refresh runs with the selection now cleared, so the report is refreshed with
                    // a null client before the warning appears.
                    this.BtnRefresh_Click(sender, e);
                    PFXMessageBox.Show(PFXMessageBoxType.ApplicationModalOkay, this.messageTitle, Central.PortalReport_Msg_ValidClient, false);
                }
                else if (itemSelected != null)
                {
                    this.btnRunPortal.IsEnabled = true;
                    this.btnRefresh.IsEnabled = true;

                }
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        void CboApplication_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The previous report is removed and disposed first, so reportControl never holds two
            // reports.
            this.DisposeReport();
            this.searchClientNameflg = false;
            this.btnRunPortal.IsEnabled = true;
            // SelectedItem is cast to ComboBoxItem and its Content names the report type; a null
            // selection throws here.
            this.selectedReportType = ((ComboBoxItem)this.cboApplication.SelectedItem).Content.ToString();

            if (this.selectedReportType == Central.PortalReport_Msg_UploadedandCheckedinFilesReport)
            {
                // The wider column makes room for the date panel, which only the uploaded and
                // checked-in files report shows; its dates start at today.
                this.colExpnd.Width = new GridLength(610);
                this.stpnlDate.Visibility = Visibility.Visible;
                this.StartDate.Value = DateTime.Now.Date.ToLocalTime();
                this.EndDate.Value = DateTime.Now.Date.ToLocalTime();
            }
            else
            {
                this.colExpnd.Width = new GridLength(230);
                this.stpnlDate.Visibility = Visibility.Hidden;
            }

            // The display text picks the report class. Text that matches none leaves report null,
            // because DisposeReport already cleared it, and then nothing is hosted.
            if (this.selectedReportType == Central.PortalReport_Msg_FileCount)
            {
                this.report = new FileCountReport(this);
            }

            else if (this.selectedReportType == Central.PortalReport_Msg_PortalUsersNeverLoggedIn)
            {
                this.report = new PortalUsersNeverLoggedin();
            }

            else if (this.selectedReportType == Central.PortalReport_Title_PortalUsage)
            {
                this.report = new PortalUsage(this);
            }

            else if (selectedReportType == Central.PortalReport_Title_PortalStorage)
            {
                this.report = new PortalStorage(this);
            }

            else if (selectedReportType == Central.PortalReport_Msg_PortalApprovers)
            {
                this.report = new PortalApprovers(this);
            }

            else if (selectedReportType == Central.PortalReport_Msg_FileList)
            {
                this.report = new FileListReport(this);
            }

            else if (selectedReportType == Central.PortalReport_Msg_PortalAdministrators)
            {
                this.report = new PortalAdministrator(this);
            }

            else if (selectedReportType == Central.PortalReport_Msg_FirmUserAccess)
            {
                this.report = new FirmUserAccessReport(this);
            }

            else if (selectedReportType == Central.PortalReport_Msg_FilesNotAccessed)
            {
                this.report = new FileNotAccessedReport(this);
            }

            else if (selectedReportType == Central.PortalReport_Msg_PortalList)
            {
                this.report = new PortalListReport(this);
            }

            else if (selectedReportType == Central.PortalReport_Msg_PortalUsers)
            {
                this.report = new PortalReportUser(this);
            }

            else if (selectedReportType == Central.PortalReport_Msg_UploadedandCheckedinFilesReport)
            {
                this.report = new UploadedandCheckedInFilesReport(this);
            }
            if (this.report != null)
            {
                if (report.CanChooseClient() == true)
                {
                    this.txtClientSearch.IsEnabled = true;
                    this.txtClientSearch.Foreground = System.Windows.Media.Brushes.Gray;
                    this.txtClientSearch.FontStyle = FontStyles.Italic;
                    this.txtClientSearch.Text = this.searchBackMessage;
                    this.searchClientNameflg = true;

                    // The "all" item is removed before any insert so switching between reports
                    // never adds it twice.
                    portalList.Remove(portalItemOptionAll);
                    if (report.IncludeOptionAll() == true)
                    {
                        portalList.Insert(0, portalItemOptionAll);
                        this.txtClientSearch.Text = this.searchBackMessageAll;
                        // With the "all" option the report starts on all clients, so no client has
                        // to be typed before running.
                        selectedDocClient = portalItemOptionAll;
                    }

                }

                else
                {
                    // Reports without a client choice show the "all" text in a disabled box, and
                    // selectedDocClient keeps its previous value.
                    this.txtClientSearch.Text = this.searchBackMessageAll;
                    this.txtClientSearch.Foreground = System.Windows.Media.Brushes.Gray;
                    this.txtClientSearch.FontStyle = FontStyles.Italic;
                    this.txtClientSearch.IsEnabled = false;
                }

                // For example, with CanChooseClient true and IncludeOptionAll false the box shows
                // the placeholder, so this disables both buttons, and the check at 413 then
                // re-enables the box.
                if (this.txtClientSearch.Text == string.Empty || this.txtClientSearch.Text == searchBackMessage)
                {
                    this.btnRunPortal.IsEnabled = false;
                    this.btnRefresh.IsEnabled = false;
                }
                if (this.txtClientSearch.Text == searchBackMessageAll && searchClientNameflg)
                {
                    this.txtClientSearch.IsEnabled = false;
                    this.btnRunPortal.IsEnabled = true;
                    this.btnRefresh.IsEnabled = true;
                }
                // The else below pairs only with this if, so any text other than the "all" text
                // leaves the box enabled.
                if (this.txtClientSearch.Text == searchBackMessageAll && !searchClientNameflg)
                {
                    this.txtClientSearch.IsEnabled = false;
                    this.btnRunPortal.IsEnabled = true;
                    this.btnRefresh.IsEnabled = true;
                }
                else
                {
                    this.txtClientSearch.IsEnabled = true;
                }

                // Print and Find are routed to the new report's grid; DisposeReport clears these
                // targets again.
                this.btnPrint.CommandTarget = this.report.DataGrid;
                this.btnFind.CommandTarget = this.report.DataGrid;
                this.cboExport.IsEnabled = true;
                // The report must be in the visual tree before LoadReport is called.
                this.reportControl.Children.Add(this.report as UserControl);
                this.report.LoadReport();
            }
        }
        
        private void DisposeReport()
        {
            if (this.report != null)
            {
                // Command targets are cleared before disposal so Print and Find never point at a
                // disposed grid.
                this.btnPrint.CommandTarget = null;
                this.btnFind.CommandTarget = null;
                reportControl.Children.Remove(this.report as UserControl);
                this.report.Dispose();
                this.report = null;
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        void BtnRefresh_Click(object sender, RoutedEventArgs e)
        {
            // The type is read again from the combo box, so a null SelectedItem throws before the
            // null check below.
            this.selectedReportType = ((ComboBoxItem)this.cboApplication.SelectedItem).Content.ToString();

            if (this.selectedReportType != null)
            {
                PortalReportPresenter presenter = new PortalReportPresenter();

                // The list is reloaded on each refresh, and the "all" item is added back for
                // reports that offer it.
                portalList = presenter.GetPortalClientList() ?? new PortalClientInfoList();
                if (this.report.CanChooseClient() == true && this.report.IncludeOptionAll() == true)
                    portalList.Insert(0, portalItemOptionAll);
                // Dates are passed even while the date panel is hidden, and reports that ignore
                // dates are handed today's values.
                this.report.Refresh(new ReportCriteria { PortalClientInfo = this.selectedDocClient, BeginDate = StartDate.Value, EndDate = EndDate.Value });
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        void BtnRunPortal_Click(object sender, RoutedEventArgs e)
        {
            // Run does nothing until a report is hosted, and it mirrors Refresh except that it
            // calls RunReport.
            if (this.report != null)
            {
                PortalReportPresenter presenter = new PortalReportPresenter();
                portalList = presenter.GetPortalClientList() ?? new PortalClientInfoList();
                if (this.report.CanChooseClient() == true && this.report.IncludeOptionAll() == true)
                    portalList.Insert(0, portalItemOptionAll);
                this.report.RunReport(new ReportCriteria { PortalClientInfo = this.selectedDocClient, BeginDate = StartDate.Value, EndDate = EndDate.Value });
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        void CboExportPDF_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                _gridToExport = this.report.DataGrid;
                string fileName;
                string fileExtension = string.Empty;

                using (System.Windows.Forms.SaveFileDialog dialog = new System.Windows.Forms.SaveFileDialog())
                {
                    fileExtension = (sender as PFXDropDownImageComboBoxItem).Tag.ToString();
                    dialog.Filter = fileExtension + " file (*." + fileExtension + ")|*." + fileExtension + "|All files (*.*)|*.*";
                    if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.Cancel)
                        return;

                    fileName = dialog.FileName;
                }

                // The file is written only when the item's Tag is PDF, ignoring case and
                // surrounding spaces.
                if (fileExtension.Trim().Equals("PDF", StringComparison.OrdinalIgnoreCase))
                {                    
                    _gridToExport.ExportToPDF(fileName);
                }
            }

            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(messageTitle, ex.Message);
            }
        }


        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        void CboExportExcel_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                _gridToExport = this.report.DataGrid;
                string fileName;
                string fileExtension = string.Empty;

                using (System.Windows.Forms.SaveFileDialog dialog = new System.Windows.Forms.SaveFileDialog())
                {
                    fileExtension = (sender as PFXDropDownImageComboBoxItem).Tag.ToString();
                    dialog.Filter = fileExtension + " file (*." + fileExtension + ")|*." + fileExtension + "|All files (*.*)|*.*";
                    if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.Cancel)
                        return;

                    fileName = dialog.FileName;
                }

                // The Excel export runs only for an XLS Tag. The report type text is passed to
                // ExportDataGrid, or "Portal Report" when the type is null.
                if (fileExtension.Trim().Equals("XLS", StringComparison.OrdinalIgnoreCase))
                {
                    ExportDataGrid gridEx = new ExportDataGrid(this.selectedReportType ?? "Portal Report");
                    gridEx.Export(_gridToExport, fileName);
                }
            }

            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(messageTitle, ex.Message);
            }
        }

        /// <summary>
        /// Attached in the constructor and detached in Dispose; with an empty body, changes in the
        /// find box cause no action here.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        void TxtFind_SelectionChanged(object sender, RoutedEventArgs e)
        {
        }
    }
}
