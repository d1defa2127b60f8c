/*
 * Shows the portal administrator report in a grid without asking for a client. After construction
 * with the owning report window, LoadReport binds an empty list and disables the grid's context
 * menu outside records. Refresh and RunReport get rows from
 * PortalReportPresenter.GetPortalReportAdministrator and set each row's ClientIDSubID from the
 * window's PortalList before binding. Errors during a run are shown as a dialog. Dispose releases
 * the grid once and suppresses any teardown exception.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using MELRILIX.CommonUIFramework.Controls;
using MELRILIX.Document.UI.Common.UIClasses;
using MELRILIX.Pfx.Document.Services.AdminService;
using Melrilix.Document.Ui.Resources;
using Infragistics.Windows.DataPresenter;
using MELRILIX.Pfx.Document.Services.ClientService;

namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    public sealed partial class PortalAdministrator : UserControl, IPortalReport, IDisposable
    {
        /// <summary>
        /// Caption used when RunReport reports an error; nulled on Dispose.
        /// </summary>
        string messageTitle = Central.PortalReport_Title_PortalAdministratorReport;

#pragma warning disable 169
        /// <summary>
        /// Makes Dispose run its teardown only once.
        /// </summary>
        bool isDisposed = false;
#pragma warning restore 169

        /// <summary>
        /// Form Load Initialisation
        /// </summary>
        public PortalAdministrator(PortalReports reportWindow)
        {
            this.InitializeComponent();
            // The reportWindow field is declared below, but field initializers run before this
            // constructor body, so the assignment holds.
            this.reportWindow = reportWindow;
        }

#pragma warning disable 169
        /// <summary>
        /// Source of PortalList for ApplyClientIDSubID.
        /// </summary>
        private PortalReports reportWindow = null;
#pragma warning restore 169

        /// <summary>
        /// Function to return some fields of the form
        /// </summary>
        PFXDataGrid IPortalReport.DataGrid
        {
            // Exposed only through the IPortalReport interface because it is implemented
            // explicitly.
            get { return grdPortalAdministrator; }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        public bool CanChooseClient()
        {
            // False, since the administrator report is fetched without any client from the
            // criteria.
            return false;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        public bool IncludeOptionAll()
        {
            return false;
        }

        /// <summary>
        /// Refreshes grid 
        /// </summary>
        public void Refresh(ReportCriteria criteria)
        {
            // Forwards to RunReport, which ignores the criteria.
            this.RunReport(criteria);
        }
        /// <summary>
        /// Load the report 
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        public void LoadReport()
        {
            // With an empty list the loop in ApplyClientIDSubID has nothing to visit, so this only
            // attaches an empty source.
            this.grdPortalAdministrator.DataSource = ApplyClientIDSubID(new PortalReportsList());
            CommonHelper.DisableNonRecordAreaContextMenu(this.grdPortalAdministrator);
        }

        #region Disposable
        /// <summary>
        /// Disposes the objects
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        public void Dispose()
        {

            if (!isDisposed)
            {
                try
                {

                    // Unbinds data and layouts before disposing the grid. An exception at any
                    // point skips what follows and is swallowed, while isDisposed still becomes
                    // true.
                    grdPortalAdministrator.DataSource = null;
                    grdPortalAdministrator.FieldLayoutSettings = null;
                    grdPortalAdministrator.FieldLayouts.Clear();
                    grdPortalAdministrator.Tag = null;
                    grdPortalAdministrator.Dispose();
                    grdPortalAdministrator = null;
                    // Detaches every child of the root panel.
                    grdMain.Children.RemoveRange(0, grdMain.Children.Count);
                    messageTitle = null;

                }
                catch (Exception) { }
                isDisposed = true;

            }

        }
        #endregion Disposable

        /// <summary>
        /// Run Report
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        public void RunReport(ReportCriteria criteria)
        {
            try
            {
                PortalReportPresenter presenter = new PortalReportPresenter();
                // Fetches all administrator rows; if the presenter returns null,
                // ApplyClientIDSubID supplies an empty list instead.
                PortalReportsList bindingList = presenter.GetPortalReportAdministrator();
                // Unlike the approver and firm user views, records are not expanded after binding.
                this.grdPortalAdministrator.DataSource = ApplyClientIDSubID(bindingList);
            }
            catch (Exception ex)
            {
                // Failures before the assignment leave the grid bound to its previous source.
                ExceptionHelper.DisplayErrorMessage(this.messageTitle, ex.Message);
            }

        }
        /// <summary>
        /// Sets each row's ClientIDSubID to the ClientID of the first PortalList entry with a
        /// matching PortalIntID. Rows without a match are left unchanged. For example, with
        /// PortalList ids 2 and 5 and rows 5 and 8, only the row with 5 changes. The same list
        /// instance is returned.
        /// </summary>
        private PortalReportsList ApplyClientIDSubID(PortalReportsList bindingList)
        {
            bindingList = bindingList ?? new PortalReportsList();
            for (int i = 0; i < bindingList.Count; i++)
            {
                var portalAdmin = this.reportWindow.PortalList.FirstOrDefault(x => x.PortalIntID == bindingList[i].PortalIntID);
                if (portalAdmin != null)
                {
                    bindingList[i].ClientIDSubID = portalAdmin.ClientID;
                }
            }
            return bindingList;

        }
    }
}
