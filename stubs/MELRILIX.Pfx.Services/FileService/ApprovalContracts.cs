// Stand-in for the file service's pending approval contracts (namespace MELRILIX.Pfx.Document.Services.FileService).
namespace MELRILIX.Pfx.Document.Services.FileService
{
    using System;
    using System.Collections.Generic;
    using MELRILIX.Pfx.Document.Services.AdminService;

    /// <summary>A step of the approval of a file a client uploaded to a portal.</summary>
    public enum FileApprovalProcess
    {
        Approve,
        InReview,
        MarkAsInReview,
        Reject,
        ForClarification,
        AwaitingClarification,
    }

    /// <summary>Where a file being added comes from.</summary>
    public enum SourceType
    {
        AddToEntity,
        Hyperlink,
        RECYCLEBIN,
        ShareSafe,
        ShareSafeDocumnetList,
        AddDocumentFromShareSafe,
    }

    /// <summary>One-letter FileStatus values of a file being uploaded.</summary>
    public static class UploadFileStatus
    {
        public const char Temp = 'T';

        public const char Incomplete = 'N';
    }

    /// <summary>One-letter Source values of a file.</summary>
    public static class MetadataSource
    {
        public const char Draft = 'D';
    }

    /// <summary>One-letter StrgCategory values of a file.</summary>
    public static class StrgCategory
    {
        public const char Main = 'M';
    }

    /// <summary>An e-mail sent with an approval step.</summary>
    public class Email
    {
        public string From { get; set; }

        public string To { get; set; }

        public string Cc { get; set; }

        public string Bcc { get; set; }

        public string Subject { get; set; }

        public string Message { get; set; }
    }

    /// <summary>A file uploaded to a client portal and waiting for the firm's approval.</summary>
    public class FileSearchResult
    {
        public Guid FileGuid { get; set; }

        /// <summary>The firm's file the upload replaces (0: a new file).</summary>
        public long FileIntID { get; set; }

        public long FirmIntID { get; set; }

        public long PortalIntID { get; set; }

        public string PortalName { get; set; }

        public Guid FolderGuid { get; set; }

        public string FileName { get; set; }

        public long FileSize { get; set; }

        /// <summary>"R" once the file is in review.</summary>
        public string FileStatus { get; set; }

        public DateTime ModifiedDate { get; set; }

        public string ModifiedUser { get; set; }

        public string ReviewedUser { get; set; }

        public DateTime? ReviewedOn { get; set; }

        /// <summary>0 for the first upload of a file.</summary>
        public int Version { get; set; }

        /// <summary>The application the file came from ("D" or empty: uploaded by hand).</summary>
        public string SourceAppInfo { get; set; }
    }

    public class FileSearchResultList : List<FileSearchResult>
    {
    }

    /// <summary>What an approval step is about: the entity, the step, the comments, the e-mail and the user.</summary>
    public class FileApprovalActionData
    {
        public Entity Entity { get; set; }

        public FileApprovalProcess FileApprovalProcess { get; set; }

        public string Comments { get; set; }

        public Email EmailInfo { get; set; }

        public long UserIntID { get; set; }
    }

    /// <summary>The outcome of an approval step for one file.</summary>
    public class FileApprovalActionResult
    {
        public Guid FileGuid { get; set; }

        public Result Result { get; set; }

        /// <summary>The resource key of the error, for a failure.</summary>
        public string ErrorMessage { get; set; }

        /// <summary>For an approval: the firm's file the upload became.</summary>
        public Metadata ApprovedMetadata { get; set; }
    }

    public class FileApprovalActionResultList : List<FileApprovalActionResult>
    {
    }
}
