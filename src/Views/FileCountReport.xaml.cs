/*
 * Shows a grid of file counts per portal inside a PortalReports window, through the IPortalReport
 * contract that the host window calls. LoadReport binds an empty list first, and RunReport or
 * Refresh later replaces it with counts fetched from a PortalReportPresenter. Both paths pass the
 * list through ApplyClientIDSubID, which copies each row's client ID from the host window's
 * PortalList by matching PortalIntID. Dispose tears the grid down once, guarded by isDisposed.
 */
namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    
    using Melrilix.Document.Ui.Resources;
    using MELRILIX.Document.UI.Common.UIClasses;
    using MELRILIX.Pfx.Document.Services.ClientService;

    /// <summary>
    /// Represents File count Report.
    /// </summary>
    public sealed partial class FileCountReport : IPortalReport, IDisposable
    {
        /// <summary>
        /// Caption used for the error box in RunReport; Dispose sets it to null.
        /// </summary>
        private string messageTitle = Central.PortalReport_Title_FileCountReport;
        /// <summary>
        /// Supplies PortalList for the client ID lookup, so it must be non-null before LoadReport
        /// or RunReport runs.
        /// </summary>
        private PortalReports reportWindow = null;
        private bool isDisposed = false;

        /// <summary>
        /// Initializes a new instance of the FileCountReport class.
        /// </summary>
        public FileCountReport(PortalReports reportWindow)
        {
            InitializeComponent();
            this.reportWindow = reportWindow;
        }

        /// <summary>
        /// Explicit implementation, so the grid is reachable only through an IPortalReport
        /// reference.
        /// </summary>
        MELRILIX.CommonUIFramework.Controls.PFXDataGrid IPortalReport.DataGrid
        {
            get { return this.grdFileCount;  }
        }

        #region IPortalReport Members
        /// <summary>
        /// Whether choosing client is allowed or not.
        /// </summary>
        /// <returns>Returns false</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        public bool CanChooseClient()
        {
            // Returns false; RunReport never reads the criteria, so a client choice would not
            // change the result.
            return false;
        }
        /// <summary>
        /// Whether option 'All' needs to be included or not
        /// </summary>
        /// <returns>Returns false</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        public bool IncludeOptionAll()
        {
            return false;
        }
        /// <summary>
        /// Load Report data.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        public void LoadReport()
        {
            // Binding an empty list gives the grid its columns with no rows; the lookup loop does
            // nothing on zero items.
            this.grdFileCount.DataSource = ApplyClientIDSubID(new PortalFileCountList());

            CommonHelper.DisableNonRecordAreaContextMenu(grdFileCount);
        }

        /// <summary>
        /// Refreshes report data.
        /// </summary>
        /// <param name="criteria">The criteria.</param>
        public void Refresh(ReportCriteria criteria)
        {
            this.RunReport(criteria);
        }

        /// <summary>
        /// Executes Report.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        public void RunReport(ReportCriteria criteria)
        {
            // The criteria argument is not read: every run fetches the same full count list.
            PortalFileCountList portalFileCountList = null;
            try
            {
                PortalReportPresenter presenter = new PortalReportPresenter();
                portalFileCountList = presenter.GetReportFileCount();

                // The grid's data source is replaced only after the fetch and the lookup both
                // succeed.
                this.grdFileCount.DataSource = ApplyClientIDSubID(portalFileCountList);
            }
            catch (Exception ex)
            {
                // On failure the message box uses the report title, and the grid keeps whatever
                // data source it had before.
                ExceptionHelper.DisplayErrorMessage(this.messageTitle, ex.Message);
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Closes the Report
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        public void Dispose()
        {
            // A second call is a no-op, which matters because the first call leaves grdFileCount
            // null.
            if (!this.isDisposed)
            {
                try
                {
                    // Data source and layouts are detached before the grid is disposed and its
                    // field set to null.
                    this.grdFileCount.DataSource = null;
                    this.grdFileCount.FieldLayoutSettings = null;
                    this.grdFileCount.FieldLayouts.Clear();
                    this.grdFileCount.Tag = null;
                    this.grdFileCount.Dispose();
                    this.grdFileCount = null;

                    // Removes every child of grdMain, starting at index 0 and covering the whole
                    // current count.
                    this.grdMain.Children.RemoveRange(0, this.grdMain.Children.Count);
                    this.messageTitle = null;
                }
                #region Error Handling
                catch (Exception)
                {
                    // If any teardown step throws, the exception reaches the caller and isDisposed
                    // stays false.
                    throw;
                }
                #endregion
                this.isDisposed = true;
            }
        }

        #endregion

        /// <summary>
        /// Sets the client ID of each item from the matching portal.
        /// </summary>
        /// <param name="bindingList">collection of items</param>        
        private PortalFileCountList ApplyClientIDSubID(PortalFileCountList bindingList)
        {
            // A null input becomes an empty list, so callers always bind a non-null list.
            bindingList = bindingList ?? new PortalFileCountList();
            for (int iter = 0; iter < bindingList.Count; iter++)
            {
                // Runs a linear search per row, and the first match wins: a row with PortalIntID 7
                // takes the ClientID of the first PortalList entry whose PortalIntID is 7.
                MELRILIX.Pfx.Document.Services.AdminService.PortalClientInfo clietIDSubID = reportWindow.PortalList.FirstOrDefault(x => x.PortalIntID == bindingList[iter].PortalIntID);
                // A row with no matching portal keeps its existing ClientIDSubID.
                if (clietIDSubID != null)
                {
                    bindingList[iter].ClientIDSubID = clietIDSubID.ClientID;
                }
            }

            return bindingList;
        }
    }
}
