/*
 * Shows the files-not-accessed report for one portal client in a grid and fills each row's
 * ClientIDSubID from the owning report window's portal list. The report window constructs the
 * control. LoadReport then binds an empty list and turns off the grid's context menu outside
 * records. Refresh or RunReport later fetches rows through a PortalReportPresenter, using the
 * portal id in the criteria. Both paths bind through ApplyClientIDSubID, which reads
 * reportWindow.PortalList only when the list has rows. Dispose tears the grid down once, and
 * afterwards the grid field is null.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using MELRILIX.Document.UI.Common.UIClasses;
using Melrilix.Document.Ui.Resources;
using MELRILIX.Pfx.Document.Services.ClientService;

namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    /// <summary>
    ///     Interaction logic for FileNotAccessedReport.xaml
    /// </summary>
    public sealed partial class FileNotAccessedReport : UserControl, IPortalReport, IDisposable
    {
        /// <summary>
        /// Caption for the error dialog that RunReport shows; Dispose sets it to null.
        /// </summary>
        string messageTitle = Central.PortalReport_Title_FileNotAccessedReport;

#pragma warning disable 169
#pragma warning restore 169
        /// <summary>
        /// Set at the end of Dispose even when teardown threw, so later Dispose calls do nothing.
        /// </summary>
        bool isDisposed = false;

#pragma warning disable 169
#pragma warning restore 169
        /// <summary>
        /// Window that created this control; its PortalList is the lookup source for
        /// ApplyClientIDSubID.
        /// </summary>
        PortalReports reportWindow = null;

        //Function to return some field of the implemented form
        MELRILIX.CommonUIFramework.Controls.PFXDataGrid IPortalReport.DataGrid
        {
            // Implemented explicitly, so the grid is reachable only through an IPortalReport
            // reference.
            get { return grdFileNotAccessed; }
        }

        public FileNotAccessedReport(PortalReports reportWindow)
        {
            InitializeComponent();
            this.reportWindow = reportWindow;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        public bool CanChooseClient()
        {
            // Returns true; RunReport takes the portal from the client in the criteria, and with
            // no client it binds an empty list.
            return true;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        public bool IncludeOptionAll()
        {
            return true;
        }

        public void Refresh(ReportCriteria criteria)
        {
            // Delegates wholly to RunReport, so Refresh gets the same null handling and error
            // dialog.
            RunReport(criteria);
        }

        /// <summary>
        /// Load the report 
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        public void LoadReport()
        {
            // The list is empty, so the lookup loop never runs and PortalList is not read; the
            // grid just gets a bound but empty source.
            this.grdFileNotAccessed.DataSource = ApplyClientIDSubID(new PortalReportMetadataList());
            CommonHelper.DisableNonRecordAreaContextMenu(this.grdFileNotAccessed);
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

                    // Data and layouts are detached before the grid itself is disposed. If any
                    // step throws, the remaining steps are skipped and the exception is discarded.
                    grdFileNotAccessed.DataSource = null;
                    grdFileNotAccessed.FieldLayoutSettings = null;
                    grdFileNotAccessed.FieldLayouts.Clear();
                    grdFileNotAccessed.Tag = null;
                    grdFileNotAccessed.Dispose();
                    grdFileNotAccessed = null;
                    // Empties the root layout panel so none of its children stay attached.
                    grdMain.Children.RemoveRange(0, grdMain.Children.Count);
                    messageTitle = null;


                }
                catch (Exception) { }
                isDisposed = true;

            }


        }
        #endregion Disposable

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        public void RunReport(ReportCriteria criteria)
        {
            long portalIntId = 0;
            PortalReportPresenter presenter = null;
            PortalReportMetadataList bindingList = new PortalReportMetadataList();
            try
            {
                // With no client selected, bindingList stays the empty list created above, so the
                // grid is cleared rather than left showing earlier rows.
                if (criteria.PortalClientInfo != null)
                {
                    // Reading .Value throws when the id has no value; the catch below turns that
                    // into an error dialog.
                    portalIntId = criteria.PortalClientInfo.PortalIntID.Value;
                    presenter = new PortalReportPresenter();
                    bindingList = presenter.GetFilesNotAccessedReport(portalIntId);
                }
              
                this.grdFileNotAccessed.DataSource = ApplyClientIDSubID(bindingList);
            }
            catch (Exception ex)
            {
                // A null criteria, a service failure or a lookup failure all end here, before the
                // assignment, so the grid keeps its previous source.
                ExceptionHelper.DisplayErrorMessage(this.messageTitle, ex.Message);
            }

        }
        /// <summary>
        /// Copies ClientID from the first PortalList entry whose PortalIntID equals the row's,
        /// changing the rows in place and returning the same list. For example, if PortalList holds
        /// ids 4 and 9 and the rows have 9 and 12, the row with 9 gets entry 9's ClientID and the
        /// row with 12 keeps its old value. A null input becomes a new empty list, so the grid is
        /// never bound to null.
        /// </summary>
        private PortalReportMetadataList ApplyClientIDSubID(PortalReportMetadataList bindingList)
        {
            bindingList = bindingList ?? new PortalReportMetadataList();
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
