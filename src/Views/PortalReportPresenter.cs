/*
 * Wraps the client and admin service calls behind the portal reports, one method per report. Each
 * method opens a new service client in a using block, so the client is disposed after its single
 * call. On any exception it passes the exception to DocumentExceptionHandler.HandleUIException
 * with a message for that report and the code 8100. Once that handler returns, the method returns
 * an empty list of the expected type, so callers get an empty result instead of the exception. The
 * class keeps no state, so callers can create a fresh instance per request, as PortalListReport
 * does, and the two file-list methods also rename some folder entries before returning.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Controls;
using MELRILIX.CommonUIFramework.Controls;
using MELRILIX.Document.UI.Common;
using MELRILIX.Document.UI.Common.UIClasses;
using MELRILIX.Document.UI.DocumentCentral.Views;
using Melrilix.Document.Ui.Resources;
using Melrilix.ProSystemFx.Security.Authorization;
using Melrilix.ProSystemFx.Security.Sso.Session;
using MELRILIX.Pfx.Document.Services.AdminService;
using MELRILIX.Pfx.Document.Services.ClientService;
using ELDETEC.Axcess.Document.Common.Models;
using MELRILIX.Pfx.Document.BusinessEntities;

namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    /// <summary>
    /// Holds no fields; the constructor does no work.
    /// </summary>
    public class PortalReportPresenter
    {
        public PortalReportPresenter()
        {
        }

        #region Portal List Reports Event

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public PortalReportsList GetPortalReportPortalList()
        {
            try
            {
                // The client is disposed when the using block ends, including when the return
                // leaves it.
                using (ClientServiceClient client = new ClientServiceClient())
                {
                    return client.GetPortalReportPortalList();
                }
            }
            catch (Exception ex)
            {
                // Every method in this class passes the same code 8100 and differs only in the
                // message resource.
                DocumentExceptionHandler.HandleUIException(ex, Melrilix.Document.Ui.Resources.Central.PortalReport_Msg_GetPortalListReportFailed, 8100);
            }
            // Reached only after a failure; callers get an empty list rather than null.
            return new PortalReportsList();
        }

        #endregion

        #region Map Report Event
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public PortalReportsList GetPortalReportAdministrator()
        {
            try
            {
                using (ClientServiceClient client = new ClientServiceClient())
                {
                    // Data for the map report.
                    return client.GetPortalReportAdministrator();
                }
            }
            catch (Exception ex)
            {
                DocumentExceptionHandler.HandleUIException(ex, Melrilix.Document.Ui.Resources.Central.Report_Msg_GetPortalMapReportFailed, 8100);
            }
            return new PortalReportsList();
        }
        #endregion

        #region File List by Portal Reports Event
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public PortalReportMetadataList GetFileListByPortalReport(long portalIntID)
        {
            try
            {
                using (ClientServiceClient client = new ClientServiceClient())
                {
                    // Fetches every file entry for the given portal.
                    var tempList = client.GetPortalReportFileList(portalIntID);

                    // Selects the entries whose FolderName is a single backslash.
                    PortalReportMetadataList filteredList = tempList.Where(f => f.FolderName == "\\").ToCustomList<PortalReportMetadata, PortalReportMetadataList>();

                    foreach (var item in filteredList)
                    {
                        // Replaces that backslash with the entry's own name. Example: an entry
                        // with FolderName "\" and EntityName "Tax" ends with FolderName "Tax".
                        item.FolderName = item.EntityName;
                    }

                    // Returns the full list fetched from the service, not just the filtered
                    // entries.
                    return tempList;
                }
            }
            catch (Exception ex)
            {
                DocumentExceptionHandler.HandleUIException(ex, Melrilix.Document.Ui.Resources.Central.PortalReport_Msg_GetFileListByPortalReportFailed, 8100);
            }
            // Empty result after a failure in the fetch or in the renaming.
            return new PortalReportMetadataList();
        }
        #endregion

        #region Portal Approver List Report
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public PortalReportsList GetPortalReportApprover()
        {
            try
            {
                using (ClientServiceClient client = new ClientServiceClient())
                {
                    return client.GetPortalReportApprover();
                }
            }
            catch (Exception ex)
            {
                DocumentExceptionHandler.HandleUIException(ex, Melrilix.Document.Ui.Resources.Central.PortalReport_Msg_GetPortalApproverListReportFailed, 8100);
            }
            return new PortalReportsList();
        }
        #endregion

        #region Files Not Accessed Report
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public PortalReportMetadataList GetFilesNotAccessedReport(long portalIntID)
        {
            try
            {
                using (ClientServiceClient client = new ClientServiceClient())
                {
                    // Fetches the not-accessed entries for the given portal.
                    var tempList = client.GetPortalReportFileNotAccessed(portalIntID);

                    // Selects the entries whose FolderName is a single backslash, as
                    // GetFileListByPortalReport does.
                    PortalReportMetadataList filteredList = tempList.Where(f => f.FolderName == "\\").ToCustomList<PortalReportMetadata, PortalReportMetadataList>();

                    foreach (var item in filteredList)
                    {
                        // Example: FolderName "\" with EntityName "Tax" becomes "Tax".
                        item.FolderName = item.EntityName;
                    }

                    // Returns the whole fetched list, including entries that were not renamed.
                    return tempList;
                }
            }
            catch (Exception ex)
            {
                DocumentExceptionHandler.HandleUIException(ex, Melrilix.Document.Ui.Resources.Central.PortalReport_Msg_GetFilesNotAccessedReportFailed, 8100);
            }
            return new PortalReportMetadataList();
        }
        #endregion

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        public PortalFileCountList GetReportFileCount()
        {
            try
            {
                using (ClientServiceClient client = new ClientServiceClient())
                {
                    // File counts are returned straight from the service.
                    return client.GetPortalReportFileCount();
                }
            }
            catch (Exception ex)
            {
                DocumentExceptionHandler.HandleUIException(ex, Melrilix.Document.Ui.Resources.Central.Report_Msg_GetReportFileCountFailed, 8100);
            }
            return new PortalFileCountList();
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        public PortalUserNotLoggedInList GetUserNotLoggedIn()
        {
            try
            {
                using (ClientServiceClient client = new ClientServiceClient())
                {
                    // The not-logged-in user list is returned straight from the service.
                    return client.GetPortalReportNotLoggedIn();
                }
            }
            catch (Exception ex)
            {
                DocumentExceptionHandler.HandleUIException(ex, Melrilix.Document.Ui.Resources.Central.Report_Msg_GetUserNotLoggedInFailed, 8100);
            }
            return new PortalUserNotLoggedInList();
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        public PortalUsageList GetPortalUsagePortalUser(long portalIntID)
        {
            try
            {
                using (ClientServiceClient client = new ClientServiceClient())
                {
                    // Usage data is limited to the portal identified by portalIntID.
                    return client.GetPortalReportPortalUsage(portalIntID);
                }
            }
            catch (Exception ex)
            {
                DocumentExceptionHandler.HandleUIException(ex, Melrilix.Document.Ui.Resources.Central.Report_Msg_GetPortalUsagePortalUserFailed, 8100);
            }
            return new PortalUsageList();
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        public PortalStorageList GetPortalStroageReport()
        {
            try
            {
                using (ClientServiceClient client = new ClientServiceClient())
                {
                    // Storage data comes from the service unchanged.
                    return client.GetPortalReportPortalStorage();
                }
            }
            catch (Exception ex)
            {
                DocumentExceptionHandler.HandleUIException(ex, Melrilix.Document.Ui.Resources.Central.Report_Msg_GetPortalStorageReportFailed, 8100);
            }
            return new PortalStorageList();
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        public PortalClientInfoList GetPortalClientList()
        {
            // Starts as null, so a failed call and a null reply both reach the fallback below.
            PortalClientInfoList list = null;

            try
            {
                using (AdminServiceClient client = new AdminServiceClient())
                {
                    // Uses the admin service rather than the client service and passes null as the
                    // first argument, the current user's UserGuid and two true flags.
                    list = client.GetPortalClientsByFirmIntID(null, DocumentHelper.GetUser().UserGuid, true, true);
                }
            }
            catch (Exception ex)
            {
                DocumentExceptionHandler.HandleUIException(ex, Melrilix.Document.Ui.Resources.Central.Report_Msg_GetPortalClientListFailed, 8100);
            }

            // Unlike the other methods, this one also replaces a null reply from the service with
            // an empty list.
            if (list == null)
            {
                list = new PortalClientInfoList();
            }

            return list;
        }

        #region Portal Reports Firm User Access Report
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public PortalReportsList GetPortalReportFirmuserAccess()
        {
            try
            {
                using (ClientServiceClient client = new ClientServiceClient())
                {
                    // Firm user access data is returned unchanged.
                    return client.GetPortalReportFirmuserAccess();
                }
            }
            catch (Exception ex)
            {
                DocumentExceptionHandler.HandleUIException(ex, Melrilix.Document.Ui.Resources.Central.PortalReport_Msg_GetFirmUserAccessPortalsReportFailed, 8100);
            }
            return new PortalReportsList();
        }
        #endregion

        #region Portal Report Users
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public PortalReportUserList GetPortalReportUsers(long portalIntID)
        {
            try
            {
                using (ClientServiceClient client = new ClientServiceClient())
                {
                    // Users are limited to the portal identified by portalIntID.
                    return client.GetPortalReportUsers(portalIntID);
                }
            }
            catch (Exception ex)
            {
                DocumentExceptionHandler.HandleUIException(ex, Melrilix.Document.Ui.Resources.Central.PortalReport_Msg_GetPortalReportUsersFailed, 8100);
            }
            return new PortalReportUserList();
        }
        #endregion

        #region Portal Uploaded and CheckIn Files Report
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public PortalUploadedandCheckInFilesList GetPortalUploadedandCheckInFilesReports(long portalIntID, DateTime dateBeginCriteria, DateTime dateEndCriteria)
        {
            try
            {
                using (ClientServiceClient client = new ClientServiceClient())
                {
                    // The date range is passed to the service as given; this method does not check
                    // that the begin date comes before the end date.
                    return client.GetPortalUploadedandCheckInFilesReports(portalIntID, dateBeginCriteria, dateEndCriteria);
                }
            }
            catch (Exception ex)
            {
                DocumentExceptionHandler.HandleUIException(ex, Melrilix.Document.Ui.Resources.Central.PortalReport_Msg_GetPortalUploadedandCheckedInFilesReportsFailed, 8100);
            }
            // Empty result when the call fails.
            return new PortalUploadedandCheckInFilesList();
        }
        #endregion
    }
}
