// The stand-in's own in-memory server: portal clients and the stored rows of each portal report (no real counterpart).
namespace MELRILIX.Pfx.Services.InMemory
{
    using System.Collections.Generic;
    using MELRILIX.Pfx.Document.Services.AdminService;
    using MELRILIX.Pfx.Document.Services.ClientService;
    using Melrilix.Pfx.Portal.Services;

    public static partial class ServiceStore
    {
        /// <summary>The firm's clients that have a portal (AdminServiceClient.GetPortalClientsByFirmIntID).</summary>
        public static List<PortalClientInfo> PortalClients { get; } = NewList<PortalClientInfo>();

        /// <summary>Rows of the portal list report.</summary>
        public static List<PortalReport> PortalListReport { get; } = NewList<PortalReport>();

        /// <summary>Rows of the portal administrators report.</summary>
        public static List<PortalReport> PortalAdministratorReport { get; } = NewList<PortalReport>();

        /// <summary>Rows of the portal approvers report.</summary>
        public static List<PortalReport> PortalApproverReport { get; } = NewList<PortalReport>();

        /// <summary>Rows of the firm user access report.</summary>
        public static List<PortalReport> FirmUserAccessReport { get; } = NewList<PortalReport>();

        /// <summary>Rows of the file list report (each names its portal).</summary>
        public static List<PortalReportMetadata> PortalFileListReport { get; } = NewList<PortalReportMetadata>();

        /// <summary>Rows of the files not accessed report (each names its portal).</summary>
        public static List<PortalReportMetadata> PortalFilesNotAccessedReport { get; } = NewList<PortalReportMetadata>();

        /// <summary>Rows of the file count report.</summary>
        public static List<PortalFileCount> PortalFileCountReport { get; } = NewList<PortalFileCount>();

        /// <summary>Rows of the portal users never logged in report.</summary>
        public static List<UserNotLoggedIn> PortalUsersNotLoggedInReport { get; } = NewList<UserNotLoggedIn>();

        /// <summary>Rows of the portal usage report (each names its portal).</summary>
        public static List<PortalUsage> PortalUsageReport { get; } = NewList<PortalUsage>();

        /// <summary>Rows of the portal storage report.</summary>
        public static List<PortalStorage> PortalStorageReport { get; } = NewList<PortalStorage>();

        /// <summary>Rows of the portal users report (each names its portal).</summary>
        public static List<PortalReportUser> PortalUsersReport { get; } = NewList<PortalReportUser>();

        /// <summary>Rows of the uploaded and checked-in files report (each names its portal and has its date).</summary>
        public static List<PortalUploadedandCheckInFiles> PortalUploadedAndCheckedInReport { get; } = NewList<PortalUploadedandCheckInFiles>();
    }
}
