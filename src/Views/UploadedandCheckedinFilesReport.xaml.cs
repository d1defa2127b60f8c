/*
 * A WPF user control that shows a portal report of uploaded and checked-in files in a data grid
 * for the report window passed to its constructor. RunReport checks the date range, asks a
 * PortalReportPresenter for the chosen portal client's rows, and binds them after
 * ApplyClientIDSubID sets each row's ClientIDSubID from the matching client in the window's
 * PortalList. LoadReport binds an empty list, and Refresh just reruns the report. Dispose tears
 * the grid down once, guarded by a flag.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Melrilix.Document.Ui.Resources;
using MELRILIX.CommonUIFramework.Controls;
using MELRILIX.Document.UI.Common.UIClasses;
using MELRILIX.Pfx.Document.Services;
using MELRILIX.Pfx.Document.Services.AdminService;
using MELRILIX.Pfx.Document.Services.ClientService;

namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    public sealed partial class UploadedandCheckedInFilesReport : UserControl, IPortalReport, IDisposable
    {
        /// <summary>
        /// Caption for every warning and error box this control shows; it is cleared on Dispose.
        /// </summary>
        private string messageTitle = Central.PortalReport_Title_UploadedandCheckedinFilesReport;
        private bool isDisposed = false;

        /// <summary>
        /// Supplies the PortalList that ApplyClientIDSubID searches, so it must be set before
        /// LoadReport or RunReport binds anything.
        /// </summary>
        private PortalReports reportWindow = null;

        public UploadedandCheckedInFilesReport(PortalReports reportWindow)
        {
            InitializeComponent();
            this.reportWindow = reportWindow;
        }

        /// <summary>
        /// Property for retrieving Client DataGrid
        /// </summary>
        PFXDataGrid IPortalReport.DataGrid
        {
            get
            {
                return this.grdUploadedandCheckedinReport;
            }
        }

        /// <summary>
        /// Determines whether permission or access granted to choose client from portal administration
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        bool IPortalReport.CanChooseClient()
        {
            return true;
        }

        /// <summary>
        /// Determines whether permission to include all option in portal administration.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        public bool IncludeOptionAll()
        {
            return true;
        }

        public void Refresh(ReportCriteria criteria)
        {
            this.RunReport(criteria);
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        public void LoadReport()
        {
            this.grdUploadedandCheckedinReport.DataSource = this.ApplyClientIDSubID(new PortalUploadedandCheckInFilesList());
            CommonHelper.DisableNonRecordAreaContextMenu(this.grdUploadedandCheckedinReport);
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        public void RunReport(ReportCriteria criteria)
        {
            long clientId = 0;
            PortalReportPresenter presenter = null;
            PortalUploadedandCheckInFilesList bindingList = new PortalUploadedandCheckInFilesList();

            try
            {
                // Only the date parts are compared, so a same-day range always passes. A missing
                // date makes Value throw, and the catch below reports that.
                if (criteria.BeginDate.Value.Date > criteria.EndDate.Value.Date)
                {
                    PFXMessageBox.Show(PFXMessageBoxType.Warning, this.messageTitle, Central.PortalReport_Title_ValidStartDate, false);
                    return;
                }
                // With no client chosen, the empty list from above is still bound, which clears
                // the grid.
                if (criteria.PortalClientInfo != null)
                {
                    clientId = criteria.PortalClientInfo.PortalIntID.Value;
                    presenter = new PortalReportPresenter();

                    // Adding 23:59:59 makes a midnight end date cover its whole day, so an end of
                    // midnight becomes 23:59:59 that day. Both bounds are converted to UTC before
                    // the query.
                    bindingList = presenter.GetPortalUploadedandCheckInFilesReports(clientId, criteria.BeginDate.Value.ToUniversalTime(), (criteria.EndDate.Value.Add(new TimeSpan(23, 59, 59))).ToUniversalTime());
                }

                this.grdUploadedandCheckedinReport.DataSource = this.ApplyClientIDSubID(bindingList);
            }
            catch (Exception ex)
            {
                // Any failure, including one from the presenter, is shown by message and leaves
                // the grid's earlier data bound.
                ExceptionHelper.DisplayErrorMessage(this.messageTitle, ex.Message);
            }
        }

        #region Dispose

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        public void Dispose()
        {
            // The flag makes repeat calls do nothing.
            if (!this.isDisposed)
            {
                // Errors during teardown are swallowed so that the flag below is still set.
                try
                {
                    this.grdUploadedandCheckedinReport.DataSource = null;
                    this.grdUploadedandCheckedinReport.FieldLayoutSettings = null;
                    this.grdUploadedandCheckedinReport.FieldLayouts.Clear();
                    this.grdUploadedandCheckedinReport.Tag = null;
                    this.grdUploadedandCheckedinReport.Dispose();
                    this.grdUploadedandCheckedinReport = null;
                    // Removes every child of the layout grid, so the control shows nothing after
                    // disposal.
                    this.grdMain.Children.RemoveRange(0, this.grdMain.Children.Count);
                    this.messageTitle = null;
                }
                catch (Exception)
                {
                }
                this.isDisposed = true;
            }
        }

        private PortalUploadedandCheckInFilesList ApplyClientIDSubID(PortalUploadedandCheckInFilesList bindingList)
        {
            // A null list becomes an empty one, so callers always bind a non-null source.
            bindingList = bindingList ?? new PortalUploadedandCheckInFilesList();

            for (int index = 0; index < bindingList.Count; index++)
            {
                // Each row does a linear search of PortalList, and with duplicate IDs the first
                // match wins. Rows with no match keep their existing value.
                PortalClientInfo item = this.reportWindow.PortalList.FirstOrDefault(x => x.PortalIntID == bindingList[index].PortalIntID);

                if (item != null)
                {
                    //replace portalintID with portalclientID
                    bindingList[index].ClientIDSubID = item.ClientID;
                }
            }

            // The same list instance is changed in place and returned.
            return bindingList;
        }

        #endregion Dispose
    }
}
