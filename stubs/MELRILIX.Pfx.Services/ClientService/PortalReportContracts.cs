// Stand-in for the client service's portal report data contracts (namespace MELRILIX.Pfx.Document.Services.ClientService).
namespace MELRILIX.Pfx.Document.Services.ClientService
{
    using System;
    using System.Collections.Generic;
    using Melrilix.Pfx.Portal.Services;

    /// <summary>A row of the portal list, administrator, approver and firm user access reports.</summary>
    public class PortalReport
    {
        public long PortalIntID { get; set; }

        /// <summary>The portal's client number; the report views fill it from the portal client list.</summary>
        public string ClientIDSubID { get; set; }
    }

    public class PortalReportsList : List<PortalReport>
    {
    }

    /// <summary>A row of the file list and files-not-accessed reports: one file or folder of a portal.</summary>
    public class PortalReportMetadata
    {
        public long PortalIntID { get; set; }

        public string ClientIDSubID { get; set; }

        /// <summary>The folder path in the portal; a single backslash is the portal's root.</summary>
        public string FolderName { get; set; }

        public string EntityName { get; set; }
    }

    public class PortalReportMetadataList : List<PortalReportMetadata>
    {
    }

    /// <summary>A row of the file count report: how many files one portal holds.</summary>
    public class PortalFileCount
    {
        public long PortalIntID { get; set; }

        public string ClientIDSubID { get; set; }

        public int FileCount { get; set; }
    }

    public class PortalFileCountList : List<PortalFileCount>
    {
    }

    /// <summary>The rows of the portal users never logged in report.</summary>
    public class PortalUserNotLoggedInList : List<UserNotLoggedIn>
    {
    }

    /// <summary>A row of the portal usage report.</summary>
    public class PortalUsage
    {
        public long PortalIntID { get; set; }

        public string ClientIDSubID { get; set; }

        public string EntityName { get; set; }
    }

    public class PortalUsageList : List<PortalUsage>
    {
    }

    /// <summary>A row of the portal storage report; the areas are in bytes, the ...Double values in megabytes.</summary>
    public class PortalStorage
    {
        public long PortalIntID { get; set; }

        public string ClientIDSubID { get; set; }

        public long ClientArea { get; set; }

        public long CollaborationArea { get; set; }

        public double ClientAreaDouble { get; set; }

        public double CollaborationAreaDouble { get; set; }
    }

    public class PortalStorageList : List<PortalStorage>
    {
    }

    /// <summary>A row of the portal users report.</summary>
    public class PortalReportUser
    {
        public long PortalIntID { get; set; }

        public string ClientIDSubID { get; set; }
    }

    public class PortalReportUserList : List<PortalReportUser>
    {
    }

    /// <summary>A row of the uploaded and checked-in files report.</summary>
    public class PortalUploadedandCheckInFiles
    {
        public long PortalIntID { get; set; }

        public string ClientIDSubID { get; set; }

        /// <summary>When the file was uploaded or checked in (UTC); the report's date range is matched against it.</summary>
        public DateTime ActionDtTm { get; set; }
    }

    public class PortalUploadedandCheckInFilesList : List<PortalUploadedandCheckInFiles>
    {
    }
}
