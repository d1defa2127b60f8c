/*
 * Shows a grid listing file metadata for one portal inside a PortalReports window, through the
 * IPortalReport contract the host calls. LoadReport binds an empty list first. RunReport and
 * Refresh then take the portal from the criteria, fetch its file list from a
 * PortalReportPresenter, and bind the result. ApplyClientIDSubID fills each row's client ID from
 * the host window's PortalList by matching PortalIntID. Dispose tears the grid down once.
 */
namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;

    using Melrilix.Document.Ui.Resources;
    using MELRILIX.Document.UI.Common.UIClasses;
    using MELRILIX.Pfx.Document.Services.AdminService;
    using MELRILIX.Pfx.Document.Services.ClientService;
    using Infragistics.Windows.DataPresenter.Events;    

    /// <summary>
    /// Represents File List Report.
    /// </summary>
    public sealed partial class FileListReport : IPortalReport, IDisposable
    {
        /// <summary>
        /// Caption for the error box in RunReport; Dispose sets it to null.
        /// </summary>
        private string messageTitle = Central.PortalReport_Title_FileListReport;
        private bool isDisposed = false;
        /// <summary>
        /// Host window whose PortalList drives the client ID lookup; it must be set before any load
        /// or run.
        /// </summary>
        private PortalReports reportWindow = null;

        /// <summary>
        /// Initializes a new instance of the FileListReport class.
        /// </summary>
        public FileListReport(PortalReports reportWindow)
        {
            InitializeComponent(); 
            this.reportWindow = reportWindow;
        }

        /// <summary>
        /// Explicit implementation, so the grid is visible only through an IPortalReport reference.
        /// </summary>
        MELRILIX.CommonUIFramework.Controls.PFXDataGrid IPortalReport.DataGrid
        {
            get { return this.grdFileList; }
        }

        #region IPortalReport Members

        /// <summary>
        /// Whether choosing client is allowed or not.
        /// </summary>
        /// <returns>Returns true</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        public bool CanChooseClient()
        {
            // Returns true because RunReport reads the chosen client from
            // criteria.PortalClientInfo.
            return true;
        }

        /// <summary>
        /// Whether option 'All' needs to be included or not
        /// </summary>
        /// <returns>Returns false</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        public bool IncludeOptionAll()
        {
            // Returns false, so no 'All' choice is offered alongside the individual clients.
            return false;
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
        /// Load Report data.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        public void LoadReport()
        {
            // An empty list gives the grid its columns with no rows before the first run.
            this.grdFileList.DataSource = ApplyClientIDSubID(new PortalReportMetadataList());

            CommonHelper.DisableNonRecordAreaContextMenu(grdFileList);
        }

        /// <summary>
        /// Executes Report.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        public void RunReport(ReportCriteria criteria)
        {            
            // Stays 0 when the criteria carry no PortalClientInfo, and that 0 is what the
            // presenter receives.
            long portalIntID = 0;
            try
            {
                if (criteria.PortalClientInfo != null)
                {
                    // If PortalIntID has no value, .Value throws, and the catch below shows the
                    // message instead.
                    portalIntID = criteria.PortalClientInfo.PortalIntID.Value;
                }

                PortalReportPresenter presenter = new PortalReportPresenter();
                // The presenter is created fresh on each run, and its result is bound only if the
                // call returns without throwing.
                PortalReportMetadataList portalFileList = presenter.GetFileListByPortalReport(portalIntID);                    

                this.grdFileList.DataSource = ApplyClientIDSubID(portalFileList);
            }
            catch (Exception ex)
            {
                // Errors are shown under the report title, and the grid keeps its previous data
                // source.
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
            // The guard makes later calls no-ops, so the already-null grdFileList is not touched
            // again.
            if (!this.isDisposed)
            {
                try
                {
                    // Data source, layout settings and field layouts are cleared before the grid
                    // itself is disposed and its field set to null.
                    this.grdFileList.DataSource = null;
                    this.grdFileList.FieldLayoutSettings = null;
                    this.grdFileList.FieldLayouts.Clear();
                    this.grdFileList.Tag = null;
                    this.grdFileList.Dispose();
                    this.grdFileList = null;

                    // Removes every child of grdMain in one range.
                    this.grdMain.Children.RemoveRange(0, this.grdMain.Children.Count);
                    this.messageTitle = null;
                }
                #region Error Handling
                catch (Exception)
                {                    
                }
                #endregion
                // Reached even when a teardown step threw, because the catch above does nothing;
                // any later Dispose call then skips the teardown.
                this.isDisposed = true;
            }
        }

        #endregion

        /// <summary>
        /// Sets the client ID of each item from the matching portal.
        /// </summary>
        /// <param name="bindingList">collection of items</param>        
        private PortalReportMetadataList ApplyClientIDSubID(PortalReportMetadataList bindingList)
        {
            // A null input becomes an empty list, so the grid never gets a null source from this
            // method.
            bindingList = bindingList ?? new PortalReportMetadataList();
            for (int iter = 0; iter < bindingList.Count; iter++ )
            {
                // Runs a linear search per row, and the first match wins: a row with PortalIntID
                // 12 takes the ClientID of the first PortalList entry with PortalIntID 12.
                MELRILIX.Pfx.Document.Services.AdminService.PortalClientInfo clietIDSubID = reportWindow.PortalList.FirstOrDefault(x => x.PortalIntID == bindingList[iter].PortalIntID);
                // Rows whose portal is not in PortalList keep their current ClientIDSubID.
                if (clietIDSubID != null)
                {
                    bindingList[iter].ClientIDSubID = clietIDSubID.ClientID;                    
                }
            }            
            
            return bindingList;
        }
    }
}
