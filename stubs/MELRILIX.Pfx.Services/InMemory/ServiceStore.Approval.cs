// The stand-in's own in-memory server: uploads waiting for approval, tax mappings and folder defaults (no real counterpart).
namespace MELRILIX.Pfx.Services.InMemory
{
    using System;
    using System.Collections.Generic;
    using MELRILIX.Pfx.Document.Services.AdminService;
    using MELRILIX.Pfx.Document.Services.FileService;

    public static partial class ServiceStore
    {
        /// <summary>The files clients uploaded to the portals that wait for the firm's approval (DocumentServiceClient.GetPendingApprovalDocuments, ...).</summary>
        public static List<FileSearchResult> PendingApprovalDocuments { get; } = NewList<FileSearchResult>();

        /// <summary>The uploads the firm rejected, each with the reason given (DocumentServiceClient.Reject, ApproveDocument), oldest first.</summary>
        public static List<RejectedDocument> RejectedDocuments { get; } = NewList<RejectedDocument>();

        /// <summary>The e-mails approval steps sent (ApproveDocument, Approve, Reject, RequestForClarificationFromShareSafe), oldest first.</summary>
        public static List<Email> ApprovalEmails { get; } = NewList<Email>();

        /// <summary>The firm's tax mappings (AdminServiceClient.GetTaxMappingByFirmIntID).</summary>
        public static List<TaxMapping> TaxMappings { get; } = NewList<TaxMapping>();

        /// <summary>The default properties of folders (AdminServiceClient.GetDefaultMetaDataByEntity).</summary>
        public static List<FolderDefaultMetadata> FolderDefaults { get; } = NewList<FolderDefaultMetadata>();
    }

    /// <summary>An upload the firm rejected, with the reason given.</summary>
    public class RejectedDocument
    {
        public FileSearchResult File { get; set; }

        public string Comments { get; set; }
    }

    /// <summary>The default properties of one template folder, for every entity (no EntityIntID) or for one entity.</summary>
    public class FolderDefaultMetadata
    {
        public long TemplateIntID { get; set; }

        public Guid FolderTemplateDetailGuid { get; set; }

        public MELRILIX.Pfx.Document.Services.AdminService.EntityType EntityType { get; set; }

        public long? EntityIntID { get; set; }

        public DefaultMetadata DefaultMetadata { get; set; }
    }
}

namespace MELRILIX.Pfx.Services.InMemory
{
    using System.Collections.Generic;
    using ELDETEC.Axcess.Document.Common.Models;

    public static partial class ServiceStore
    {
        /// <summary>The firm's active ShareSafe files (the document SDK client's ExpireFiles takes them out).</summary>
        public static List<ShareSafeFileMetadata> ShareSafeActiveFiles { get; } = NewList<ShareSafeFileMetadata>();
    }
}
