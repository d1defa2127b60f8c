// Stand-in for the generated client of the remote client service (MELRILIX.Pfx.Document.Services.ClientService.ClientServiceClient).
namespace MELRILIX.Pfx.Document.Services.ClientService
{
    using System;
    using System.Linq;
    using MELRILIX.Pfx.Services.InMemory;

    /// <summary>
    /// Works on <see cref="ServiceStore"/>; opens no connection. The portal report operations return the stored rows
    /// of their report; those that take a portal return that portal's rows, or every portal's for 0 (the "All" choice).
    /// </summary>
    public partial class ClientServiceClient : ServiceClientBase
    {
        public ClientServiceClient()
            : base(null)
        {
        }

        public PortalReportsList GetPortalReportPortalList()
        {
            this.EnsureOpen();
            return ServiceStore.Read(() => ServiceStore.CopyAll<PortalReport, PortalReportsList>(ServiceStore.PortalListReport));
        }

        public PortalReportsList GetPortalReportAdministrator()
        {
            this.EnsureOpen();
            return ServiceStore.Read(() => ServiceStore.CopyAll<PortalReport, PortalReportsList>(ServiceStore.PortalAdministratorReport));
        }

        public PortalReportsList GetPortalReportApprover()
        {
            this.EnsureOpen();
            return ServiceStore.Read(() => ServiceStore.CopyAll<PortalReport, PortalReportsList>(ServiceStore.PortalApproverReport));
        }

        public PortalReportsList GetPortalReportFirmuserAccess()
        {
            this.EnsureOpen();
            return ServiceStore.Read(() => ServiceStore.CopyAll<PortalReport, PortalReportsList>(ServiceStore.FirmUserAccessReport));
        }

        public PortalReportMetadataList GetPortalReportFileList(long portalIntID)
        {
            this.EnsureOpen();
            return ServiceStore.Read(() => ServiceStore.CopyAll<PortalReportMetadata, PortalReportMetadataList>(
                ServiceStore.PortalFileListReport.Where(r => ServiceStore.AllPortals(portalIntID) || r.PortalIntID == portalIntID)));
        }

        public PortalReportMetadataList GetPortalReportFileNotAccessed(long portalIntID)
        {
            this.EnsureOpen();
            return ServiceStore.Read(() => ServiceStore.CopyAll<PortalReportMetadata, PortalReportMetadataList>(
                ServiceStore.PortalFilesNotAccessedReport.Where(r => ServiceStore.AllPortals(portalIntID) || r.PortalIntID == portalIntID)));
        }

        public PortalFileCountList GetPortalReportFileCount()
        {
            this.EnsureOpen();
            return ServiceStore.Read(() => ServiceStore.CopyAll<PortalFileCount, PortalFileCountList>(ServiceStore.PortalFileCountReport));
        }

        public PortalUserNotLoggedInList GetPortalReportNotLoggedIn()
        {
            this.EnsureOpen();
            return ServiceStore.Read(() => ServiceStore.CopyAll<Melrilix.Pfx.Portal.Services.UserNotLoggedIn, PortalUserNotLoggedInList>(ServiceStore.PortalUsersNotLoggedInReport));
        }

        public PortalUsageList GetPortalReportPortalUsage(long portalIntID)
        {
            this.EnsureOpen();
            return ServiceStore.Read(() => ServiceStore.CopyAll<PortalUsage, PortalUsageList>(
                ServiceStore.PortalUsageReport.Where(r => ServiceStore.AllPortals(portalIntID) || r.PortalIntID == portalIntID)));
        }

        public PortalStorageList GetPortalReportPortalStorage()
        {
            this.EnsureOpen();
            return ServiceStore.Read(() => ServiceStore.CopyAll<PortalStorage, PortalStorageList>(ServiceStore.PortalStorageReport));
        }

        public PortalReportUserList GetPortalReportUsers(long portalIntID)
        {
            this.EnsureOpen();
            return ServiceStore.Read(() => ServiceStore.CopyAll<PortalReportUser, PortalReportUserList>(
                ServiceStore.PortalUsersReport.Where(r => ServiceStore.AllPortals(portalIntID) || r.PortalIntID == portalIntID)));
        }

        /// <summary>The rows of the portal (or of all portals for 0) dated from <paramref name="dateBegin"/> to <paramref name="dateEnd"/>, both included.</summary>
        public PortalUploadedandCheckInFilesList GetPortalUploadedandCheckInFilesReports(long portalIntID, DateTime dateBegin, DateTime dateEnd)
        {
            this.EnsureOpen();
            return ServiceStore.Read(() => ServiceStore.CopyAll<PortalUploadedandCheckInFiles, PortalUploadedandCheckInFilesList>(
                ServiceStore.PortalUploadedAndCheckedInReport.Where(r =>
                    (ServiceStore.AllPortals(portalIntID) || r.PortalIntID == portalIntID)
                    && r.ActionDtTm >= dateBegin
                    && r.ActionDtTm <= dateEnd)));
        }
    }
}
