// Stand-in for the file service's ShareSafe contracts (ShareSafeMetadata, ShareSafeMetadataList, SFEIncomingFileFilter, guidList in MELRILIX.Pfx.Document.Services.FileService).
namespace MELRILIX.Pfx.Document.Services.FileService
{
    using System;
    using System.Collections.Generic;

    /// <summary>Which incoming ShareSafe files a list shows.</summary>
    public enum SFEIncomingFileFilter
    {
        DefaultView,
        All,
        AllFiles,
        Purgable,
    }

    /// <summary>A file a client sent to the firm through ShareSafe.</summary>
    public class ShareSafeMetadata
    {
        public long SimpleFileExchangeIntID { get; set; }

        public Guid FileGUID { get; set; }

        public string FileName { get; set; }

        public string UniqueFileName { get; set; }

        /// <summary>Size (the views show kilobytes).</summary>
        public long Size { get; set; }

        public string FilePath { get; set; }

        public string FileAccessState { get; set; }

        public bool IsEncrypted { get; set; }

        public DateTime UploadedtDateTime { get; set; }

        public string ClientName { get; set; }

        public string UploadedBy { get; set; }

        public DateTime? PurgeDate { get; set; }

        public string StaffName { get; set; }

        public bool IsExpiredWithinFiveDays { get; set; }

        /// <summary>"Yes" or "No".</summary>
        public string IsDownloaded { get; set; }

        /// <summary>Ticked in the grid.</summary>
        public bool IsSelected { get; set; }
    }

    public class ShareSafeMetadataList : List<ShareSafeMetadata>
    {
    }

    /// <summary>A list of file GUIDs sent to the ShareSafe operations.</summary>
    public class guidList : List<Guid>
    {
    }
}
