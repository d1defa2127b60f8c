// Stand-in for the file service's download and disk space contracts (namespace MELRILIX.Pfx.Document.Services.FileService).
namespace MELRILIX.Pfx.Document.Services.FileService
{
    using System;
    using System.Collections.Generic;

    /// <summary>The outcome of one file of an operation on several files.</summary>
    public enum Result
    {
        Success,
        Failure,

        /// <summary>The same outcome as Success: the service sets Success, and some callers read it under this name.</summary>
        Successful = Success,

        /// <summary>The same outcome as Failure: the service sets Failure, and some callers read it under this name.</summary>
        Failed = Failure,
    }

    /// <summary>How the service is to prepare a download.</summary>
    public class FileDownloadData
    {
        public bool CheckPermission { get; set; }

        public bool WriteFileAudit { get; set; }

        /// <summary>True: the zip names each file by its file name; false: by its FileGUID and extension.</summary>
        public bool UseFileNameForCompression { get; set; }

        public bool DownloadUnApprovedVersionFromPortal { get; set; }
    }

    /// <summary>The outcome of downloading one file.</summary>
    public class FileDownloadResult
    {
        public Guid FileGuid { get; set; }

        public Result Result { get; set; }

        /// <summary>The resource key of the error, for a failure.</summary>
        public string ErrorMessage { get; set; }

        /// <summary>The downloaded file's metadata (null for a file that failed).</summary>
        public Metadata Metadata { get; set; }
    }

    public class FileDownloadResultList : List<FileDownloadResult>
    {
    }

    /// <summary>
    /// A download: the files that went into one zip on the server, which the caller fetches by ZipFilePath and
    /// then deletes with DeleteCompressedDocument.
    /// </summary>
    public class FileDownloadResultInfo
    {
        public bool HasZipFile { get; set; }

        public string ZipFilePath { get; set; }

        public FileDownloadResultList FileDownloadResults { get; set; }
    }

    /// <summary>The firm's disk space usage. The callers only pass it on.</summary>
    public class DiskSpaceUsage
    {
    }
}
