/*
 * Shows a grid of portal users for one portal or for every portal, and keeps the user's sort order
 * when the data is reloaded. The owning PortalReports window is passed in at construction, and its
 * PortalList supplies each row's ClientIDSubID. LoadReport binds an empty list and turns off the
 * grid's non-record context menu. Refresh and RunReport fetch rows through PortalReportPresenter,
 * rebind the grid and reapply the earlier sort fields; when portal ID 0 is chosen, those fields
 * become group-by levels. Failures inside the fetch-and-bind step are shown as an error message
 * under the report title instead of being thrown.
 */
namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    using MELRILIX.Document.UI.Common.UIClasses;
    using MELRILIX.Pfx.Document.Services.ClientService;
    using CommonUIResource = Melrilix.Document.Ui.Resources.Common;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using MELRILIX.Pfx.Document.Services;
    using Infragistics.Windows.DataPresenter;
    using MELRILIX.CommonUIFramework.Controls;
    using Melrilix.Document.Ui.Resources;
    using MELRILIX.Document.UI.Common.UIClasses;

    /// <summary>
    /// Interaction logic for PortalReportUser.xaml
    /// </summary>
    public sealed partial class PortalReportUser : UserControl, IPortalReport
    {
        /// <summary>
        /// Title for error dialogs raised by RunReport; Dispose sets it to null.
        /// </summary>
        private string messageTitle = Central.PortalReport_Title_PortalUsers;
        private bool isDisposed = false;
        /// <summary>
        /// Owning window whose PortalList is searched by ApplyClientIDSubID; it must be set before
        /// any non-empty list is bound.
        /// </summary>
        private PortalReports reportWindow = null;

        public PortalReportUser(PortalReports reportWindow)
        {
            this.InitializeComponent();
            this.reportWindow = reportWindow;
        }

        #region IPortalReport
        PFXDataGrid IPortalReport.DataGrid
        {
            get { return grdPortalReportUser; }
        }

        /// <summary>
        /// Returning true tells the host that this report lets a portal be chosen.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        bool IPortalReport.CanChooseClient()
        {
            return true;
        }

        /// <summary>
        /// Returning true offers the "all" choice, which reaches RunReport as PortalIntID 0 and
        /// selects the group-by branch there.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        public bool IncludeOptionAll()
        {
            return true;
        }

        public void Refresh(ReportCriteria criteria)
        {
            this.RunReport(criteria);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        public void LoadReport()
        {
            // With an empty list the mapping loop runs zero times, so reportWindow is not read
            // during the first load.
            grdPortalReportUser.DataSource = ApplyClientIDSubID(new PortalReportUserList());

            CommonHelper.DisableNonRecordAreaContextMenu(grdPortalReportUser);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        public void RunReport(ReportCriteria criteria)
        {
            /// copy existing sort descriptions before refreshing datagrid with new criteria
            FieldSortDescription[] oldSortDescription = new FieldSortDescription[grdPortalReportUser.FieldLayouts[0].SortedFields.Count];
            // The snapshot must be taken before rebinding, because the sorted fields are cleared
            // further down; this assumes the grid has at least one field layout at index 0.
            grdPortalReportUser.FieldLayouts[0].SortedFields.CopyTo(oldSortDescription, 0);


            long portalID = 0;
            PortalReportPresenter reportDataPresenter = null;
            PortalReportUserList portaUserList = new PortalReportUserList();

            try
            {
                // With no portal in the criteria nothing is fetched, and the grid keeps its
                // current rows and sorts.
                if (criteria.PortalClientInfo != null)
                {
                    portalID = (long)criteria.PortalClientInfo.PortalIntID;
                    reportDataPresenter = new PortalReportPresenter();
                    
                    portaUserList = reportDataPresenter.GetPortalReportUsers(portalID);
                    grdPortalReportUser.DataSource = ApplyClientIDSubID(portaUserList);
                    // Clearing first prevents the saved descriptions from being added a second
                    // time beside the ones already there.
                    grdPortalReportUser.FieldLayouts[0].SortedFields.Clear();
                    // For example, if the grid was sorted by two fields, choosing "all" turns both
                    // into nested group-by levels, while choosing one portal puts both back as
                    // plain sorts and removes any earlier grouping.
                    if (criteria.PortalClientInfo.PortalIntID == 0)
                    {
                        // if user selects all, group by the existing sort fields
                        foreach (FieldSortDescription s in oldSortDescription)
                        {
                            // A new copy is made so that IsGroupBy can be set without changing the
                            // saved description.
                            FieldSortDescription sortClone = Clone(s);
                            sortClone.IsGroupBy = true;
                            grdPortalReportUser.FieldLayouts[0].SortedFields.Add(sortClone);
                        }
                        // Groups are expanded so that the rows under each group heading are
                        // visible without extra clicks.
                        grdPortalReportUser.ExpandAllRecords(true);
                    }
                    else
                    {
                        foreach (FieldSortDescription s in oldSortDescription)
                        {
                            FieldSortDescription sortClone = Clone(s);
                            sortClone.IsGroupBy = false;
                            grdPortalReportUser.FieldLayouts[0].SortedFields.Add(sortClone);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the message text is shown and the method returns normally; if
                // GetPortalReportUsers throws, the grid keeps its previous data.
                ExceptionHelper.DisplayErrorMessage(messageTitle, ex.Message);
            }
        }

        /// <summary>
        /// Copies Direction, Field, FieldName and IsGroupBy into a fresh instance; any other
        /// property keeps its default value.
        /// </summary>
        public static FieldSortDescription Clone(FieldSortDescription fieldSortDescription)
        {
            FieldSortDescription sd = new FieldSortDescription();
            sd.Direction = fieldSortDescription.Direction;
            sd.Field = fieldSortDescription.Field;
            sd.FieldName = fieldSortDescription.FieldName;
            sd.IsGroupBy = fieldSortDescription.IsGroupBy;
            return sd;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        public void Dispose()
        {
            // The guard makes repeated calls harmless; after the first call the grid field is
            // null.
            if (!isDisposed)
            {
                try
                {
                    // The data and layouts are detached before the grid is disposed and removed
                    // from grdMain.
                    this.grdPortalReportUser.DataSource = null;
                    this.grdPortalReportUser.FieldLayoutSettings = null;
                    this.grdPortalReportUser.FieldLayouts.Clear();
                    this.grdPortalReportUser.Tag = null;
                    grdPortalReportUser.Dispose();
                    grdPortalReportUser = null;
                    grdMain.Children.RemoveRange(0, grdMain.Children.Count);
                    this.messageTitle = null;
                }
                catch (Exception)
                {
                    //This is catch null exception when the window is closed before exit the report
                }
                // This is set even when teardown throws, so a later call does not try again.
                this.isDisposed = true;
            }
        }

        /// <summary>
        /// A null list is replaced with an empty one, so callers always get a list they can bind.
        /// </summary>
        private PortalReportUserList ApplyClientIDSubID(PortalReportUserList bindingList)
        {
            if (bindingList == null)
                bindingList = new PortalReportUserList();
            for (int i = 0; i < bindingList.Count; i++)
            {
                // Linear search per row: a row with PortalIntID 7 takes the ClientID of the first
                // portal whose PortalIntID is 7; a row with no match keeps its current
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
