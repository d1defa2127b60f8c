/*
 * A WPF dialog that takes a folder and a file name, checks them, and writes the data grid it was
 * given to a PDF or Excel file. The constructor hooks the help, key, load, text-change and close
 * handlers and stores the report name and grid, and Loaded copies the name into the name box. OK
 * runs its checks in a fixed order and stops at the first failure: it shows a message, focuses the
 * box at fault and leaves the dialog open. Otherwise it exports by the chosen extension and
 * closes. Closing the window runs Dispose, which unhooks handlers, disposes controls and clears
 * resources once, guarded by a flag.
 */
using System;
using System.Linq;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using System.Windows.Input;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.Editors;
using Infragistics.Windows.Controls;
using Melrilix.Document.Ui.Resources;
using MELRILIX.CommonUIFramework.Controls.DataGrid.Export;
using MELRILIX.Document.UI.Common.UIClasses;
using MELRILIX.CommonUIFramework.Controls;
using System.Diagnostics.CodeAnalysis;
using System.IO;
namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    public sealed partial class ExportReport : Window, IDisposable
    {
        #region Local Variables
        /// <summary>
        /// Default file name from the constructor; it reaches the name box only when the window
        /// loads.
        /// </summary>
        string _reportName;
        /// <summary>
        /// Grid which is to export
        /// </summary>
        PFXDataGrid _gridToExport;
        #endregion Local Variables
        #region Constructor
        /// <summary>
        /// constructor which accept the grid as parameter
        /// </summary>
        /// <param name="gridToExport"></param>
        public ExportReport(string reportName, PFXDataGrid gridToExport)
        {
            // Must run before the lines below, since they attach handlers to controls that
            // InitializeComponent creates.
            InitializeComponent();
            this.btnHelp.Click += new RoutedEventHandler(btnHelp_Click);
            this.KeyDown += new KeyEventHandler(ExportReport_KeyDown);
            this.Loaded += new System.Windows.RoutedEventHandler(ExportReport_Loaded);
            this.txtReportLocation.TextChanged += new TextChangedEventHandler(txtReportLocation_TextChanged);
            // Hooked so that every close, whether from OK, Cancel or the window frame, ends in
            // Dispose.
            this.Closed += new EventHandler(ExportReport_Closed);
            this._reportName = reportName;
            this._gridToExport = gridToExport;
            
        }

        private void btnHelp_Click(object sender, RoutedEventArgs e)
        {
            // The Help button and the F1 key in ExportReport_KeyDown open the same help topic.
            CommonHelper.ShowPfxHelp("13621");
        }

        private void ExportReport_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.F1)
            {
                CommonHelper.ShowPfxHelp("13621");
            }
        }

        #endregion Constructor

        private void txtReportLocation_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Runs on every keystroke and only warns and refocuses; the character stays in the
            // box, and OK repeats this check to block the export. ':' and '\\' are not in the
            // list, so a folder path such as C:\Reports passes.
            if (txtReportLocation.Text.IndexOfAny(new char[] { '*', '?', '"', '<', '>', '|' }) > -1)
            {
                ExceptionHelper.DisplayErrorMessage(Central.Report_Title, Central.Report_Msg_ReportExportInvalid);
                txtReportLocation.Focus();
            }
        }

        private void ExportReport_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            this.txtReportName.Text = _reportName;
        }

        /// <summary>
        /// OK button click
        /// Exports the grid based on given file type (xls/pdf)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string resultMessage = string.Empty;
                // Checks in order: empty location, bad location characters, empty name, bad name
                // characters, missing folder. Each failure returns before anything is written.
                if (string.IsNullOrEmpty(txtReportLocation.Text))
                {
                    ExceptionHelper.DisplayErrorMessage(Central.Report_Title, Central.Report_Msg_ReportExportInvalid);
                    txtReportLocation.Focus();
                    return;
                }
                if (txtReportLocation.Text.IndexOfAny(new char[] { '*', '?', '"', '<', '>', '|' }) > -1)
                {
                    ExceptionHelper.DisplayErrorMessage(Central.Report_Title, Central.Report_Msg_ReportExportInvalid);
                    txtReportLocation.Focus();
                    return;
                }
                if (string.IsNullOrEmpty(txtReportName.Text))
                {
                    ExceptionHelper.DisplayErrorMessage(Central.Report_Title, Central.Report_Msg_ReportExportRequired);
                    txtReportName.Focus();
                    return;
                }
                char[] invalidChars = System.IO.Path.GetInvalidFileNameChars();
                // GetInvalidFileNameChars includes the path separators, so a name such as "a\\b"
                // is rejected and the file cannot land outside the chosen folder.
                if (txtReportName.Text.IndexOfAny(invalidChars) > -1)
                {
                    resultMessage = Central.FileProperty_Msg_InvalidCharsInFileName;
                    ExceptionHelper.DisplayErrorMessage(Central.Report_Title, resultMessage);
                    txtReportName.Focus();
                    return;
                }
                // The emptiness check above does not trim, so a location of only spaces gets past
                // it and fails here, because it trims to an empty string and Directory.Exists
                // returns false for that.
                if (!Directory.Exists(txtReportLocation.Text.Trim()))
                {
                    resultMessage = Central.Report_Msg_LocationNotExist;
                    ExceptionHelper.DisplayErrorMessage(Central.Report_Title, resultMessage);
                    txtReportLocation.Focus();
                    return;
                }
                string fileType = cboFileType.Text;
                // Example: location "C:\Reports ", name "Q1" and type ".PDF" give
                // "C:\Reports\Q1.PDF". The location is trimmed, but the name and the type text are
                // used as typed.
                string filePath = txtReportLocation.Text.Trim() + "\\" + txtReportName.Text + fileType;
                // The comparison ignores case and surrounding spaces. Type text that matches
                // neither branch writes nothing, yet the dialog still closes below.
                if (fileType.Trim().Equals(".PDF", StringComparison.OrdinalIgnoreCase))
                {
                    _gridToExport.ExportToPDF(filePath);
                }
                else if (fileType.Trim().Equals(".XLS", StringComparison.OrdinalIgnoreCase))
                {
                    DataGridExcelExporter excelExporter = new DataGridExcelExporter();
                    excelExporter.Export(_gridToExport, filePath);
                }
                // Reached only when no exception was thrown, so a failed export goes to the
                // handler and leaves the dialog open for another try.
                this.Close();
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        /// <summary>
        /// Cancel button click
        /// closes the dialog
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }


        /// <summary>
        /// Folder Browse dialog
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void btnFolderSelection_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog())
                {
                    // The dialog's result is not checked; the location box is set whenever
                    // SelectedPath is non-empty, and setting it runs the TextChanged character
                    // check.
                    folderBrowserDialog1.ShowDialog();
                    if (!string.IsNullOrEmpty(folderBrowserDialog1.SelectedPath))
                    {
                        txtReportLocation.Text = folderBrowserDialog1.SelectedPath.Trim();
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        /// <summary>
        /// Dispose
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void Dispose()
        {
            // The flag lets this body run only once, whether Dispose is reached from the Closed
            // handler or from an explicit call by the owner.
            if (!isDisposed)
            {
                try
                {
                    // Removing with a new delegate works because delegates compare equal when they
                    // share the same target and method.
                    this.btnHelp.Click -= new RoutedEventHandler(btnHelp_Click);
                    this.KeyDown -= new KeyEventHandler(ExportReport_KeyDown);
                    this.Loaded -= new System.Windows.RoutedEventHandler(ExportReport_Loaded);
                    this.txtReportLocation.TextChanged -= new TextChangedEventHandler(txtReportLocation_TextChanged);
                    this.Closed -= new EventHandler(ExportReport_Closed);
                    this.btnOK.Click -= new RoutedEventHandler(btnOK_Click);
                    this.btnCancel.Click -= new RoutedEventHandler(btnCancel_Click);
                    this.btnFolderSelection.Click -= new RoutedEventHandler(btnFolderSelection_Click);
                    this.btnCancel.Dispose();
                    this.btnHelp.Dispose();
                    this.lblRed1.Dispose();
                    this.lblSelectLocation.Dispose();
                    this.txtReportLocation.Dispose();
                    this.btnFolderSelection.Dispose();
                    this.lblRed2.Dispose();
                    this.btnOK.Dispose();
                    this.btnCancel.Dispose();
                    cboFileType.ItemsSource = null;
                    this.cboFileType.Dispose();
                    this.txtReportName.Dispose();
                    this.lblReport.Dispose();
                    this.Content = null;
                    // Removes every child, from index 0 through the current count, after the
                    // content has been detached.
                    this.LayoutRoot.Children.RemoveRange(0, this.LayoutRoot.Children.Count);
                    this.Resources.MergedDictionaries.Clear();
                    this.Resources.Clear();
                    this.Resources = null;
                }
                catch
                {
                }
                // Set even when cleanup threw partway, because the empty catch swallows the error,
                // so a partial cleanup is never retried.
                isDisposed = true;
            }
        }
        private void ExportReport_Closed(object sender, EventArgs e)
        {
            // Ties window closing to cleanup, so callers that only close the dialog still release
            // its handlers and controls.
            Dispose();
        }

        #region Variables
        /// <summary>
        /// Flag to indicate the dispose action
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private bool isDisposed = false;

        #endregion Variables
    }

}
