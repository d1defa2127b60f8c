/*
 * Shows the portal approvers report in a grid with no client filter. The report window creates the
 * control with itself as owner, and LoadReport binds an empty list and turns off the grid's
 * context menu outside records. Refresh or RunReport loads rows from
 * PortalReportPresenter.GetPortalReportApprover and copies ClientID values from the window's
 * PortalList into each row. It then binds the list and expands all records. Dispose tears down the
 * grid a single time and discards any error.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using MELRILIX.Document.UI.Common.UIClasses;
using Melrilix.Document.Ui.Resources;
using MELRILIX.Pfx.Document.Services.ClientService;
using Infragistics.Windows.DataPresenter;

namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    /// <summary>
    ///     Interaction logic for PortalApprovers.xaml
    /// </summary>
    public sealed partial class PortalApprovers : UserControl, IPortalReport, IDisposable
    {
        /// <summary>
        /// Error dialog caption for RunReport; Dispose sets it to null.
        /// </summary>
        string messageTitle = Central.PortalReport_Title_PortalApproversReport;

#pragma warning disable 169
#pragma warning restore 169
        /// <summary>
        /// Becomes true after the first Dispose even if teardown threw, so repeat calls do nothing.
        /// </summary>
        bool isDisposed = false;

#pragma warning disable 169
#pragma warning restore 169
        /// <summary>
        /// Owning window whose PortalList supplies client ids.
        /// </summary>
        PortalReports reportWindow = null;

        //Function to return some field of the implemented form
        MELRILIX.CommonUIFramework.Controls.PFXDataGrid IPortalReport.DataGrid
        {
            // Available only via an IPortalReport reference, as the member is explicit.
            get { return grdPortalApprovers; }
        }

         /// <summary>
        /// Form Load Initialisation
        /// </summary>
        public PortalApprovers(PortalReports reportWindow)
        {
            this.InitializeComponent();
            this.reportWindow = reportWindow;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        public bool CanChooseClient()
        {
            // False because RunReport takes nothing from the criteria.
            return false;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        public bool IncludeOptionAll()
        {
            return false;
        }

        /// <summary>
        /// Fill data grid
        /// </summary>
        public void Refresh(ReportCriteria criteria)
        {
            // Hands the criteria to RunReport, which does not read it.
            this.RunReport(criteria);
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
                    // Detaches data and layouts ahead of disposing the grid. Any exception cuts
                    // the sequence short and is ignored.
                    grdPortalApprovers.DataSource = null;
                    grdPortalApprovers.FieldLayoutSettings = null;
                    grdPortalApprovers.FieldLayouts.Clear();
                    grdPortalApprovers.Tag = null;
                    grdPortalApprovers.Dispose();
                    grdPortalApprovers = null;
                    // Clears all children from the root panel.
                    grdMain.Children.RemoveRange(0, grdMain.Children.Count);
                    messageTitle = null;

                }
                catch (Exception) { }
                isDisposed = true;

            }

        }
        #endregion Disposable

        /// <summary>
        /// Load the report 
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        public void LoadReport()
        {
            // The empty list means the lookup loop does not run, so PortalList is not read during
            // load.
            this.grdPortalApprovers.DataSource = ApplyClientIDSubID(new PortalReportsList());
            CommonHelper.DisableNonRecordAreaContextMenu(this.grdPortalApprovers);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        public void RunReport(ReportCriteria criteria)
        {
            // Declared outside the try but only used inside it.
            PortalReportsList bindingList=null;
            try
            {
                PortalReportPresenter presenter = new PortalReportPresenter();
                // Loads every approver row without a portal id. A null return is swapped for an
                // empty list during the lookup.
                bindingList = presenter.GetPortalReportApprover();

                this.grdPortalApprovers.DataSource = ApplyClientIDSubID(bindingList);
                // Expands every record once bound so child rows show straight away.
                this.grdPortalApprovers.ExpandAllRecords(true);
            }

            catch (Exception ex)
            {
                // If the fetch or lookup throws, the grid keeps its earlier source and the message
                // is shown under messageTitle.
                ExceptionHelper.DisplayErrorMessage(this.messageTitle, ex.Message);
            }
        }
        /// <summary>
        /// Goes through the rows by index and gives each one the ClientID of the first PortalList
        /// entry with an equal PortalIntID. For example, a row with id 6 and entries 1 and 6 takes
        /// entry 6's ClientID, while a row with id 7 stays as it was. The list is changed in place
        /// and returned.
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
