/*
 * Shows the portal list report in a grid and fills in each row's client identifier from the portal
 * list held by the hosting report window. The window passed to the constructor is kept and read
 * every time rows are bound. LoadReport binds an empty list and turns off the context menu outside
 * record areas, while Refresh and RunReport fetch rows through a new PortalReportPresenter and
 * bind them after that enrichment. Dispose tears the grid down once, guarded by a flag.
 */
using System;
using System.Windows.Controls;
using MELRILIX.CommonUIFramework.Controls;
using MELRILIX.Document.UI.Common.UIClasses;
using Melrilix.ProSystemFx.Security.Authorization;
using Melrilix.ProSystemFx.Security.Sso.Session;
using System.Diagnostics.CodeAnalysis;
using MELRILIX.Pfx.Document.Services.ClientService;
using MELRILIX.Pfx.Document.Services.AdminService;
using System.Linq;
using System.Windows.Controls.Primitives;
using System.Windows;
using Infragistics.Windows.Controls;
using System.Windows.Markup;
using Infragistics.Windows.DataPresenter;


namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    /// <summary>
    /// Interaction logic for PortalListReport.xaml
    /// </summary>
    public sealed partial class PortalListReport : UserControl, IPortalReport
    {
        /// <summary>
        /// Title shown on error dialogs raised by RunReport; set to null by Dispose.
        /// </summary>
        private string messageTitle = Melrilix.Document.Ui.Resources.Central.PortalReport_Title_PortalListReport;
        /// <summary>
        /// Becomes true after the first Dispose, so later calls do nothing.
        /// </summary>
        private bool isDisposed = false;
        /// <summary>
        /// Source of client IDs for ApplyClientIDSubID; it is read there only when the bound list
        /// has at least one row.
        /// </summary>
        private PortalReports reportWindow = null;

        public PortalListReport(PortalReports reportWindow)
        {
            InitializeComponent();
            this.reportWindow = reportWindow;
        }

        /// <summary>
        /// Implemented explicitly, so the grid is reachable only through an IPortalReport
        /// reference.
        /// </summary>
        PFXDataGrid IPortalReport.DataGrid
        {
            get
            {
                return this.grdPortalList;
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        public bool CanChooseClient()
        {
            // The user cannot pick a client for this report.
            return false;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        public bool IncludeOptionAll()
        {
            return false;
        }

        public void Refresh(ReportCriteria criteria)
        {
            this.RunReport(criteria);
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        public void LoadReport()
        {
            // Binds an empty list so the grid has a source before any run; an empty list passes
            // through ApplyClientIDSubID unchanged.
            this.grdPortalList.DataSource = ApplyClientIDSubID(new PortalReportsList());

            CommonHelper.DisableNonRecordAreaContextMenu(this.grdPortalList);
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        public void RunReport(ReportCriteria criteria)
        {
            try
            {
                PortalReportPresenter portalReportPresenter = new PortalReportPresenter();
                // On a service failure the presenter reports the error itself and returns an empty
                // list, so this line does not throw for that case.
                var lstPortalList = portalReportPresenter.GetPortalReportPortalList();

                this.grdPortalList.DataSource = ApplyClientIDSubID(lstPortalList);
            }
            catch (Exception ex)
            {
                // Any other exception, for example from the enrichment step, is shown with its
                // message under the report title.
                ExceptionHelper.DisplayErrorMessage(messageTitle, ex.Message);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        public void Dispose()
        {
            if (!this.isDisposed)
            {
                try
                {
                    // Unbinds the data and layouts before the grid is disposed, so it stops
                    // referring to the rows.
                    this.grdPortalList.DataSource = null;
                    this.grdPortalList.FieldLayoutSettings = null;

                    this.grdPortalList.FieldLayouts.Clear();
                    this.grdPortalList.Tag = null;

                    this.grdPortalList.Dispose();
                    this.grdPortalList = null;

                    // Clears every child element of the layout grid.
                    this.grdMain.Children.RemoveRange(0, grdMain.Children.Count);

                    this.messageTitle = null;
                }
                catch (Exception)
                {
                }

                // Set even if teardown threw, so a failed teardown is not retried.
                this.isDisposed = true;
            }
        }

        /// <summary>
        /// Turns a null list into an empty one. For each row it takes the first portal in
        /// reportWindow.PortalList with the same PortalIntID and copies that portal's ClientID into
        /// the row's ClientIDSubID. Rows without a match keep their value. The list is changed in
        /// place and returned. Example: a row with PortalIntID 7 and a portal 7 whose ClientID is
        /// "ABC" ends with ClientIDSubID "ABC".
        /// </summary>
        private PortalReportsList ApplyClientIDSubID(PortalReportsList bindingList)
        {
            if (bindingList == null)
                bindingList = new PortalReportsList();

            for (int ii = 0; ii < bindingList.Count; ii++)
            {
                var portalInfo = reportWindow.PortalList.FirstOrDefault(x => x.PortalIntID == bindingList[ii].PortalIntID);
                if (portalInfo != null)
                {
                    bindingList[ii].ClientIDSubID = portalInfo.ClientID;
                }
            }

            return bindingList;
        }
    }
}
