/*
 * Shows the list of portal users who have never logged in, fetched through PortalReportPresenter
 * and bound to the grid without changes. This report takes no owning window and does no client-ID
 * mapping. The criteria are ignored, and the host offers neither a portal choice nor an "all"
 * option. LoadReport binds an empty UserNotLoggedInList and turns off the non-record context menu,
 * and Dispose tears the grid down once.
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
    using Melrilix.Pfx.Portal.Services;
    using Melrilix.Pfx.Portal.Services.PortalAdmin;

    /// <summary>
    /// Interaction logic for PortalUsersNeverLoggedin.xaml
    /// </summary>
    public sealed partial class PortalUsersNeverLoggedin : UserControl, IPortalReport
    {
        /// <summary>
        /// Title for error dialogs; Dispose sets it to null.
        /// </summary>
        private string messageTitle = Central.PortalReport_Title_PortalUsersNeverLoggedIn;
        private bool isDisposed = false;
        /// <summary>
        /// The constructor takes no window, because nothing here looks up portals.
        /// </summary>
        public PortalUsersNeverLoggedin()
        {
            this.InitializeComponent();
        }

        #region IPortalReport

        PFXDataGrid IPortalReport.DataGrid
        {
            get { return this.grdPortalUserNeverLogedIN; }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        bool IPortalReport.CanChooseClient()
        {
            // Returning false means the host shows no portal selector for this report.
            return false;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        public bool IncludeOptionAll()
        {
            // No "all" option is requested.
            return false;
        }

        public void Refresh(ReportCriteria criteria)
        {
            this.RunReport(criteria);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        public void LoadReport()
        {
            // An empty typed list lets the grid build its columns before any data arrives.
            grdPortalUserNeverLogedIN.DataSource = new UserNotLoggedInList();

            CommonHelper.DisableNonRecordAreaContextMenu(grdPortalUserNeverLogedIN);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        public void RunReport(ReportCriteria criteria)
        {
            try
            {
                PortalReportPresenter reportDataPresenter = new PortalReportPresenter();
                // The same data is fetched whatever criteria are passed, so Refresh always reloads
                // the full list.
                var data = reportDataPresenter.GetUserNotLoggedIn();
                // The result is bound as returned; unlike the other views, there is no
                // null-to-empty replacement.
                grdPortalUserNeverLogedIN.DataSource = data;
            }
            catch (Exception ex)
            {
                // On failure only the exception message is shown, and the grid keeps its previous
                // data.
                ExceptionHelper.DisplayErrorMessage(messageTitle, ex.Message);
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        public void Dispose()
        {
            // Repeated calls do nothing after the first.
            if (!isDisposed)
            {
                try
                {
                    // Data and layouts are released before the grid is disposed and detached from
                    // grdMain.
                    this.grdPortalUserNeverLogedIN.DataSource = null;
                    this.grdPortalUserNeverLogedIN.FieldLayoutSettings = null;
                    this.grdPortalUserNeverLogedIN.FieldLayouts.Clear();
                    this.grdPortalUserNeverLogedIN.Tag = null;
                    grdPortalUserNeverLogedIN.Dispose();
                    grdPortalUserNeverLogedIN = null;
                    grdMain.Children.RemoveRange(0, grdMain.Children.Count);
                    this.messageTitle = null;
                }
                catch (Exception)
                {
                    //This is catch null exception when the window is closed before exit the report
                }
                // This is set even when teardown throws, so no second attempt is made.
                this.isDisposed = true;
            }
        }
        #endregion
    }
}
