/*
 * Shows portal usage for a selected portal and expands every record after binding. RunReport takes
 * the portal ID from the criteria, using 0 when no portal is set, and fetches rows through
 * PortalReportPresenter. Before binding, it copies each matching portal's ClientID and
 * ClientSortName from the owning PortalReports window's PortalList into the rows. The host offers
 * a portal choice for this report but no "all" entry. LoadReport binds an empty list first.
 */
namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    using Melrilix.Document.Ui.Resources;
    using MELRILIX.CommonUIFramework.Controls;
    using MELRILIX.Document.UI.Common.UIClasses;
    using MELRILIX.Pfx.Document.BusinessEntities;
    using MELRILIX.Pfx.Document.Services;
    using MELRILIX.Pfx.Document.Services.ClientService;
    using Infragistics.Windows.DataPresenter;
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using MELRILIX.CommonUIFramework.Controls;
    using MELRILIX.Document.UI.Common;
    using MELRILIX.Document.UI.Common.UIClasses;

    /// <summary>
    /// Interaction logic for PortalUsage.xaml
    /// </summary>
    public sealed partial class PortalUsage : UserControl, IPortalReport
    {
        /// <summary>
        /// Title for error dialogs; Dispose sets it to null.
        /// </summary>
        private string messageTitle = Central.PortalReport_Title_PortalUsage;
        private bool isDisposed = false;
        /// <summary>
        /// Source of PortalList for ApplyClientIDSubID; it must be assigned before rows are mapped.
        /// </summary>
        private PortalReports reportWindow = null;


        public PortalUsage(PortalReports reportWindow)
        {
            this.InitializeComponent();
            this.reportWindow = reportWindow;
        }


        #region IPortalReport

        PFXDataGrid IPortalReport.DataGrid
        {
            get { return this.grdPortalUsage; }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        bool IPortalReport.CanChooseClient()
        {
            // Returning true lets a portal be chosen.
            return true;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        public bool IncludeOptionAll()
        {
            // No "all" entry is offered, even though RunReport can still pass ID 0 when no portal
            // is set.
            return false;
        }

        public void Refresh(ReportCriteria criteria)
        {
            this.RunReport(criteria);
        }
        
        /// <summary>
        /// Because this is an explicit interface implementation, LoadReport can be called only
        /// through an IPortalReport reference.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        void IPortalReport.LoadReport()
        {
            grdPortalUsage.DataSource = ApplyClientIDSubID(new PortalUsageList());

            CommonHelper.DisableNonRecordAreaContextMenu(grdPortalUsage);

        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        public void RunReport(ReportCriteria criteria)
        {
            // Stays 0 when PortalClientInfo is null, so the fetch still runs with ID 0 instead of
            // being skipped.
            long portalID = 0;
            try
            {

                if (criteria.PortalClientInfo != null)
                {
                    portalID = (long)criteria.PortalClientInfo.PortalIntID;
                }
                PortalReportPresenter reportDataPresenter = new PortalReportPresenter();
                // A null result is turned into an empty list by ApplyClientIDSubID, so the grid is
                // cleared rather than left unchanged.
                var bindingList = reportDataPresenter.GetPortalUsagePortalUser(portalID);
                grdPortalUsage.DataSource = ApplyClientIDSubID(bindingList);
                // Child records are expanded so that nested rows are visible at once.
                grdPortalUsage.ExpandAllRecords(true);
            }
            catch (Exception ex)
            {
                // The exception message is shown and the method returns normally, with the old
                // data still bound.
                ExceptionHelper.DisplayErrorMessage(messageTitle, ex.Message);
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        public void Dispose()
        {
            // The guard stops teardown from running twice.
            if (!isDisposed)
            {
                try
                {
                    // Bindings and layouts are released before the grid is disposed, nulled and
                    // removed from grdMain.
                    this.grdPortalUsage.DataSource = null;
                    this.grdPortalUsage.FieldLayoutSettings = null;
                    this.grdPortalUsage.FieldLayouts.Clear();
                    this.grdPortalUsage.Tag = null;
                    grdPortalUsage.Dispose();
                    grdPortalUsage = null;
                    grdMain.Children.RemoveRange(0, grdMain.Children.Count);
                    this.messageTitle = null;
                }
                catch (Exception)
                {
                    //This is catch null exception when the window is closed before exit the report
                }
                // This is set even if teardown threw partway through.
                this.isDisposed = true;
            }
        }

        /// <summary>
        /// Null becomes an empty list; matched rows get both a client ID and a display name from
        /// the portal list.
        /// </summary>
        private PortalUsageList ApplyClientIDSubID(PortalUsageList bindingList)
        {
            if (bindingList == null)
                bindingList = new PortalUsageList();
            for (int i = 0; i < bindingList.Count; i++)
            {
                // First match by PortalIntID; rows with no matching portal keep their existing
                // values.
                var portal = reportWindow.PortalList.FirstOrDefault(x => x.PortalIntID == bindingList[i].PortalIntID);
                if (portal != null)
                {
                    bindingList[i].ClientIDSubID = portal.ClientID;
                    // EntityName is overwritten with the portal's ClientSortName, so the grid
                    // shows the name from PortalList rather than the one fetched.
                    bindingList[i].EntityName = portal.ClientSortName;
                }
            }
            return bindingList;
        }

        #endregion
    }
}
