/*
 * Shows a storage report that covers every portal, with no client choice and no "all" option; the
 * criteria passed to Refresh or RunReport are not read. RunReport fetches the rows through
 * PortalReportPresenter and converts each row's ClientArea and CollaborationArea into the double
 * columns by dividing by 1024 × 1024 and rounding to two places. It then fills ClientIDSubID from
 * the owning PortalReports window's PortalList before binding. LoadReport binds an empty list
 * first, and Dispose tears the grid down once.
 */
namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    using Melrilix.Document.Ui.Resources;
    using MELRILIX.CommonUIFramework.Controls;
    using MELRILIX.Document.UI.Common.UIClasses;
    using MELRILIX.Pfx.Document.Services;
    using MELRILIX.Pfx.Document.Services.ClientService;
    using Infragistics.Windows.DataPresenter;
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for PortalStorage.xaml
    /// </summary>
    public sealed partial class PortalStorage : UserControl, IPortalReport
    {
        /// <summary>
        /// Title for error dialogs; cleared on Dispose.
        /// </summary>
        private string messageTitle = Central.PortalReport_Title_PortalStorage;
        private bool isDisposed = false;
        /// <summary>
        /// Supplies PortalList for the client-ID mapping, so it must be set before RunReport binds
        /// any rows.
        /// </summary>
        private PortalReports reportWindow = null;

        public PortalStorage(PortalReports reportWindow)
        {
            this.InitializeComponent();
            this.reportWindow = reportWindow;
        }


        #region IPortalReport

        PFXDataGrid IPortalReport.DataGrid
        {
            get { return this.grdPortalStorage; }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        bool IPortalReport.CanChooseClient()
        {
            // Returning false means the host offers no portal choice for this report.
            return false;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        public bool IncludeOptionAll()
        {
            // No "all" entry is requested, since the report already spans every portal.
            return false;
        }

        public void Refresh(ReportCriteria criteria)
        {
            this.RunReport(criteria);
        }


        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        public void LoadReport()
        {
            // The empty list gives the grid its columns without reading reportWindow.
            grdPortalStorage.DataSource = ApplyClientIDSubID(new PortalStorageList());

            CommonHelper.DisableNonRecordAreaContextMenu(grdPortalStorage);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        public void RunReport(ReportCriteria criteria)
        {
            try
            {
                PortalReportPresenter reportDataPresenter = new PortalReportPresenter();
                var data = reportDataPresenter.GetPortalStroageReport();
                // A double divisor forces floating-point division, so fractions survive even when
                // the area values are whole numbers.
                double MB = 1024 * 1024;
                foreach (MELRILIX.Pfx.Document.Services.ClientService.PortalStorage p in data)
                {
                    // For example, a ClientArea of 1,572,864 divides to 1.5, and 5,000,000 gives
                    // about 4.768, which rounds to 4.77; Math.Round's default mode rounds exact
                    // midpoints to the even digit.
                    p.ClientAreaDouble = Math.Round(p.ClientArea / MB, 2);
                    p.CollaborationAreaDouble = Math.Round(p.CollaborationArea / MB, 2);
                }
                // Rows are converted and mapped before binding, so the grid never shows
                // unconverted values.
                grdPortalStorage.DataSource = ApplyClientIDSubID(data);
            }
            catch (Exception ex)
            {
                // A failure leaves the previously bound data in place and shows only the exception
                // message.
                ExceptionHelper.DisplayErrorMessage(messageTitle, ex.Message);
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        public void Dispose()
        {
            // Teardown runs once; any later call finds isDisposed already true and returns.
            if (!isDisposed)
            {
                try
                {

                    // The data source and layouts are released before the grid itself is disposed
                    // and detached from grdMain.
                    this.grdPortalStorage.DataSource = null;
                    this.grdPortalStorage.FieldLayoutSettings = null;
                    this.grdPortalStorage.FieldLayouts.Clear();
                    this.grdPortalStorage.Tag = null;
                    grdPortalStorage.Dispose();
                    grdPortalStorage = null;
                    grdMain.Children.RemoveRange(0, grdMain.Children.Count);
                    this.messageTitle = null;
                }
                catch (Exception)
                {
                    //This is catch null exception when the window is closed before exit the report
                }
                // This is set whether or not teardown threw.
                this.isDisposed = true;
            }
        }

        /// <summary>
        /// Null becomes an empty list; every row whose PortalIntID matches a portal gets that
        /// portal's ClientID.
        /// </summary>
        private PortalStorageList ApplyClientIDSubID(PortalStorageList bindingList)
        {
            if (bindingList == null)
                bindingList = new PortalStorageList();
            for (int i = 0; i < bindingList.Count; i++)
            {
                // Takes the first matching portal; unmatched rows keep their existing
                // ClientIDSubID.
                var portal = reportWindow.PortalList.FirstOrDefault(x => x.PortalIntID == bindingList[i].PortalIntID);
                if (portal != null)
                    bindingList[i].ClientIDSubID = portal.ClientID;
            }
            return bindingList;
        }
        #endregion
    }
}
