// Stand-in for the document business entities the document SDK client takes (namespace MELRILIX.Pfx.Document.BusinessEntities.Document).
namespace MELRILIX.Pfx.Document.BusinessEntities.Document
{
    using System;

    /// <summary>
    /// A file as the SDK client takes it. The callers fill it by JSON from the file service's Metadata, so the
    /// members carry the same names; only those the callers set are here.
    /// </summary>
    public class Metadata
    {
        public Guid FileGUID { get; set; }

        public char EntityType { get; set; }

        public Guid EntityGuid { get; set; }

        public char StrgCategory { get; set; }
    }

    /// <summary>The approval steps, in the order of the file service's FileApprovalProcess (JSON carries the number).</summary>
    public enum FileApprovalProcess
    {
        Approve,
        InReview,
        MarkAsInReview,
        Reject,
        ForClarification,
        AwaitingClarification,
    }

    public class Email
    {
        public string From { get; set; }

        public string To { get; set; }

        public string Cc { get; set; }

        public string Bcc { get; set; }

        public string Subject { get; set; }

        public string Message { get; set; }
    }

    /// <summary>What an approval step is about (filled by JSON from the file service's FileApprovalActionData).</summary>
    public class FileApprovalActionData
    {
        public FileApprovalProcess FileApprovalProcess { get; set; }

        public string Comments { get; set; }

        public Email EmailInfo { get; set; }

        public long UserIntID { get; set; }
    }
}
