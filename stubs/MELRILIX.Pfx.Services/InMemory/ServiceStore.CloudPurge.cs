// The stand-in's own in-memory server: cloud storage, file contents, server-side zips and the firm's settings (no real counterpart).
namespace MELRILIX.Pfx.Services.InMemory
{
    using System;
    using System.Collections.Generic;
    using MELRILIX.Pfx.Document.Services.AdminService;
    using MELRILIX.Pfx.Document.Services.FileService;
    using MELRILIX.Pfx.Document.Services.SearchService;

    public static partial class ServiceStore
    {
        private static readonly bool CloudPurgeResetRegistered = OnClear(() =>
        {
            FileContents.Clear();
            CompressedDocuments.Clear();
            DiskSpaceUsage = new DiskSpaceUsage();
            FirmConfiguration = null;
            PurgeConfiguration = null;
            RecycleBinConfiguration = null;
        });

        /// <summary>The firm's files purged to cloud storage (DocumentServiceClient.GetCloudPurgeFilesByFirmIntID; a restore from the cloud takes them out).</summary>
        public static List<PurgeHistory> CloudPurgeFiles { get; } = NewList<PurgeHistory>();

        /// <summary>The place each file in cloud storage left, by its FileGUID (a restore from the cloud gives it to the file's recycle bin record).</summary>
        public static List<CloudPurgePlace> CloudPurgePlaces { get; } = NewList<CloudPurgePlace>();

        /// <summary>The bytes of stored files by FileGUID, as a download puts them into its zip (a file without an entry is empty).</summary>
        public static Dictionary<Guid, byte[]> FileContents { get; } = new Dictionary<Guid, byte[]>();

        /// <summary>The zips downloads left on the server, by the ZipFilePath they answered (DeleteCompressedDocument removes one).</summary>
        public static Dictionary<string, byte[]> CompressedDocuments { get; } = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The firm's disk space usage (DocumentServiceClient.GetDiskSpaceUsage).</summary>
        public static DiskSpaceUsage DiskSpaceUsage { get; set; } = new DiskSpaceUsage();

        /// <summary>The firm's settings (AdminServiceClient.GetFirmConfigurationByFirmIntID); null: none stored.</summary>
        public static FirmConfiguration FirmConfiguration { get; set; }

        /// <summary>The firm's automatic purge schedule (AdminServiceClient.Get/UpdatePurgeConfigure...); null: none saved (the firm's default is answered).</summary>
        public static PurgeConfigure PurgeConfiguration { get; set; }

        /// <summary>The firm's recycle bin settings (AdminServiceClient.GetRecycleBinConfigByFirmIntID/UpdateRecycleBinConfig); null: none saved (the firm's default is answered).</summary>
        public static RecycleBinConfigure RecycleBinConfiguration { get; set; }

        /// <summary>The users' saved grid layouts, one per firm, user and page (SearchServiceClient.UpdateSearchGridLayout/DeleteSearchGridLayout).</summary>
        public static List<SearchGridLayout> SearchGridLayouts { get; } = NewList<SearchGridLayout>();
    }

    /// <summary>The place a file in cloud storage left: its entity, folder, year folder, office and business unit, as its recycle bin record held them.</summary>
    public class CloudPurgePlace
    {
        public Guid FileGUID { get; set; }

        /// <summary>One-letter entity type code of the file's entity.</summary>
        public string EntityType { get; set; }

        public long EntityIntID { get; set; }

        public Guid EntityGuid { get; set; }

        public Guid FolderGUID { get; set; }

        public long YearFolderIntID { get; set; }

        public Guid OfficeGuid { get; set; }

        public Guid BusinessUnitGuid { get; set; }
    }
}
