// Stand-in for the document SDK's ShareSafe file model (ELDETEC.Axcess.Document.Common.Models.ShareSafeFileMetadata).
namespace ELDETEC.Axcess.Document.Common.Models
{
    using System;

    /// <summary>A file shared with a client through ShareSafe.</summary>
    public class ShareSafeFileMetadata
    {
        public long SimpleFileExchangeDetailsIntID { get; set; }

        public Guid FileGUID { get; set; }

        public string FileName { get; set; }

        public string UniqueFileName { get; set; }

        /// <summary>Size in bytes.</summary>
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

        public bool IsDownloaded { get; set; }
    }
}
