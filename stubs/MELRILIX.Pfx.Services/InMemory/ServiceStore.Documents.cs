// The stand-in's own in-memory server: documents, reports, file classes and sent e-mail (no real counterpart).
namespace MELRILIX.Pfx.Services.InMemory
{
    using System.Collections.Generic;
    using MELRILIX.Pfx.Document.Services.AdminService;
    using MELRILIX.Pfx.Document.Services.FileDiscussionService;
    using MELRILIX.Pfx.Document.Services.FileService;
    using MELRILIX.Pfx.Document.Services.SearchService;

    public static partial class ServiceStore
    {
        /// <summary>The signed-in user's recent list: recently opened (ResultType Recent, File) and checked-out (CheckOut) files.</summary>
        public static List<DocumentEntity> RecentFilesOfSignedInUser { get; } = NewList<DocumentEntity>();

        /// <summary>The discussions the signed-in user takes part in.</summary>
        public static List<FileDiscussion> DiscussionsOfSignedInUser { get; } = NewList<FileDiscussion>();

        /// <summary>The signed-in user's offline files waiting to be synchronized.</summary>
        public static List<DocumentSearchResult> OfflineSyncDocumentsOfSignedInUser { get; } = NewList<DocumentSearchResult>();

        /// <summary>The standard document reports (SearchServiceClient.GetAllStandardReports).</summary>
        public static List<StandardReport> StandardReports { get; } = NewList<StandardReport>();

        /// <summary>The documents the standard reports select from (SearchServiceClient.GetReportResultList).</summary>
        public static List<DocumentSearchResult> ReportDocuments { get; } = NewList<DocumentSearchResult>();

        /// <summary>The firm's file classes with their subclasses (AdminServiceClient.GetByFirmIntID).</summary>
        public static List<FileClass> FileClasses { get; } = NewList<FileClass>();

        /// <summary>The e-mails sent through AdminServiceClient.SendSupportEmail, oldest first.</summary>
        public static List<SentEmail> SentEmails { get; } = NewList<SentEmail>();
    }

    /// <summary>An e-mail the admin service has sent, with the bytes of its attachment (null when it had none).</summary>
    public class SentEmail
    {
        public SentEmail(SendSupportEmail email, byte[] attachment)
        {
            this.Email = email;
            this.Attachment = attachment;
        }

        public SendSupportEmail Email { get; private set; }

        public byte[] Attachment { get; private set; }
    }
}
