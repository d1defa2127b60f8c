// Stand-in for the document SDK's service client (ELDETEC.Axcess.Document.Services.SDK.Clients.DocServiceClient).
namespace ELDETEC.Axcess.Document.Services.SDK.Clients
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using MELRILIX.Pfx.Document.BusinessEntities.Common;
    using MELRILIX.Pfx.Services.InMemory;
    using Doc = MELRILIX.Pfx.Document.BusinessEntities.Document;
    using Files = MELRILIX.Pfx.Document.Services.FileService;

    /// <summary>
    /// The client of the distributed-storage document service. It works on the same <see cref="ServiceStore"/> as the
    /// file service's client and answers with the file service's result lists (the callers read the answer back by JSON).
    /// </summary>
    public partial class DocServiceClient : ServiceClientBase
    {
        public DocServiceClient()
            : base(null)
        {
        }

        /// <summary>As DocumentServiceClient.MarkAsInReview, for the files of <paramref name="metadataList"/>.</summary>
        public Files.FileApprovalActionResultList MarkAsInReview(BaseList<Doc.Metadata> metadataList, Doc.FileApprovalActionData fileApprovalActionData)
        {
            this.EnsureOpen();
            using (Files.DocumentServiceClient files = new Files.DocumentServiceClient(null))
            {
                return files.MarkAsInReview(Guids(metadataList), ToFileService(fileApprovalActionData));
            }
        }

        /// <summary>As DocumentServiceClient.Reject, for the files of <paramref name="metadataList"/>.</summary>
        public Files.FileApprovalActionResultList Reject(BaseList<Doc.Metadata> metadataList, Doc.FileApprovalActionData fileApprovalActionData)
        {
            this.EnsureOpen();
            using (Files.DocumentServiceClient files = new Files.DocumentServiceClient(null))
            {
                return files.Reject(Guids(metadataList), ToFileService(fileApprovalActionData));
            }
        }

        /// <summary>
        /// As DocumentServiceClient.Approve: each file becomes the firm's file with the name of the waiting upload and the
        /// entity and storage category given.
        /// </summary>
        public Files.FileApprovalActionResultList Approve(BaseList<Doc.Metadata> metadataList, Doc.FileApprovalActionData fileApprovalActionData)
        {
            this.EnsureOpen();
            Files.MetadataList approved = new Files.MetadataList();
            foreach (Doc.Metadata metadata in metadataList ?? new BaseList<Doc.Metadata>())
            {
                Files.FileSearchResult pending = ServiceStore.Read(() => ServiceStore.PendingApprovalDocuments.FirstOrDefault(p => p.FileGuid == metadata.FileGUID));
                approved.Add(new Files.Metadata
                {
                    FileGUID = metadata.FileGUID,
                    EntityType = metadata.EntityType,
                    EntityGuid = metadata.EntityGuid,
                    StrgCategory = metadata.StrgCategory,
                    Name = pending == null ? null : pending.FileName,
                    FileName = pending == null ? null : pending.FileName,
                    FileSize = pending == null ? 0 : pending.FileSize,
                    FirmIntID = pending == null ? 0 : pending.FirmIntID,
                    FolderGUID = pending == null ? (Guid?)null : pending.FolderGuid,
                });
            }

            using (Files.DocumentServiceClient files = new Files.DocumentServiceClient(null))
            {
                return files.Approve(approved, ToFileService(fileApprovalActionData));
            }
        }

        /// <summary>As DocumentServiceClient.ApproveDocument, for the file of <paramref name="metadata"/>.</summary>
        public void ApproveDocument(Doc.Metadata metadata, Doc.FileApprovalProcess fileApprovalProcess, string comments, Doc.Email email)
        {
            this.EnsureOpen();
            if (metadata == null)
            {
                throw new ArgumentNullException(nameof(metadata));
            }

            using (Files.DocumentServiceClient files = new Files.DocumentServiceClient(null))
            {
                files.ApproveDocument(metadata.FileGUID, (Files.FileApprovalProcess)(int)fileApprovalProcess, comments, ToFileService(email));
            }
        }

        /// <summary>Expires the given ShareSafe files: they leave <see cref="ServiceStore.ShareSafeActiveFiles"/>.</summary>
        public void ExpireFiles(List<Guid> fileGuidList)
        {
            this.EnsureOpen();
            HashSet<Guid> expired = new HashSet<Guid>(fileGuidList ?? new List<Guid>());
            ServiceStore.Change(() => ServiceStore.ShareSafeActiveFiles.RemoveAll(f => expired.Contains(f.FileGUID)));
        }

        private static BindingList<Guid> Guids(IEnumerable<Doc.Metadata> metadataList)
        {
            return new BindingList<Guid>((metadataList ?? Enumerable.Empty<Doc.Metadata>()).Where(m => m != null).Select(m => m.FileGUID).ToList());
        }

        private static Files.FileApprovalActionData ToFileService(Doc.FileApprovalActionData data)
        {
            return data == null ? null : new Files.FileApprovalActionData
            {
                FileApprovalProcess = (Files.FileApprovalProcess)(int)data.FileApprovalProcess,
                Comments = data.Comments,
                EmailInfo = ToFileService(data.EmailInfo),
                UserIntID = data.UserIntID,
            };
        }

        private static Files.Email ToFileService(Doc.Email email)
        {
            return email == null ? null : new Files.Email { From = email.From, To = email.To, Cc = email.Cc, Bcc = email.Bcc, Subject = email.Subject, Message = email.Message };
        }
    }
}
