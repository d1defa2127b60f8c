// Stand-in for the pending approval and download operations of the remote document service (MELRILIX.Pfx.Document.Services.FileService.DocumentServiceClient).
namespace MELRILIX.Pfx.Document.Services.FileService
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using MELRILIX.Pfx.Document.Services.AdminService;
    using MELRILIX.Pfx.Services.InMemory;

    public partial class DocumentServiceClient
    {
        /// <summary>The files clients uploaded to the firm's portals that wait for approval.</summary>
        public FileSearchResultList GetPendingApprovalDocuments()
        {
            this.EnsureOpen();
            return ServiceStore.Read(() => ServiceStore.CopyAll<FileSearchResult, FileSearchResultList>(ServiceStore.PendingApprovalDocuments));
        }

        /// <summary>
        /// Puts each waiting upload in review (FileStatus "R", ReviewedOn now, ReviewedUser the e-mail address of the
        /// user <see cref="FileApprovalActionData.UserIntID"/>). A file not waiting is a Failure ("BL_File_Invalid").
        /// </summary>
        public FileApprovalActionResultList MarkAsInReview(BindingList<Guid> fileGuids, FileApprovalActionData fileApprovalActionData)
        {
            this.EnsureOpen();
            List<Guid> files = (fileGuids ?? new BindingList<Guid>()).ToList();
            long userIntID = fileApprovalActionData == null ? 0 : fileApprovalActionData.UserIntID;
            return ServiceStore.Read(() => Each(files, pending =>
            {
                SetInReview(pending, userIntID);
                return new FileApprovalActionResult { FileGuid = pending.FileGuid, Result = Result.Success };
            }));
        }

        /// <summary>
        /// Rejects each waiting upload: it leaves the list of files to approve and is kept in
        /// <see cref="ServiceStore.RejectedDocuments"/> with the reason (Comments). A file not waiting is a Failure.
        /// </summary>
        public FileApprovalActionResultList Reject(BindingList<Guid> fileGuids, FileApprovalActionData fileApprovalActionData)
        {
            this.EnsureOpen();
            List<Guid> files = (fileGuids ?? new BindingList<Guid>()).ToList();
            Email email = fileApprovalActionData == null ? null : ServiceStore.Copy(fileApprovalActionData.EmailInfo);
            string comments = fileApprovalActionData == null ? null : fileApprovalActionData.Comments;
            return ServiceStore.Read(() =>
            {
                FileApprovalActionResultList results = Each(files, pending =>
                {
                    ServiceStore.PendingApprovalDocuments.Remove(pending);
                    ServiceStore.RejectedDocuments.Add(new RejectedDocument { File = pending, Comments = comments });
                    return new FileApprovalActionResult { FileGuid = pending.FileGuid, Result = Result.Success };
                });
                AddEmail(email);
                return results;
            });
        }

        /// <summary>
        /// Approves each waiting upload with the properties the caller gives it: the upload leaves the list of files
        /// to approve and the metadata (FileStatus 'I') becomes the firm's file of that FileGUID, in place of any
        /// earlier one, found by the search service under its entity; the result carries it as ApprovedMetadata. A file
        /// not waiting is a Failure ("BL_File_Invalid").
        /// </summary>
        public FileApprovalActionResultList Approve(MetadataList metadataList, FileApprovalActionData fileApprovalActionData)
        {
            this.EnsureOpen();
            List<Metadata> files = (metadataList ?? new MetadataList()).Where(m => m != null).Select(ServiceStore.Copy).ToList();
            Email email = fileApprovalActionData == null ? null : ServiceStore.Copy(fileApprovalActionData.EmailInfo);
            return ServiceStore.Read(() =>
            {
                FileApprovalActionResultList results = new FileApprovalActionResultList();
                foreach (Metadata metadata in files)
                {
                    FileSearchResult pending = ServiceStore.PendingApprovalDocuments.FirstOrDefault(p => p.FileGuid == metadata.FileGUID);
                    if (pending == null)
                    {
                        results.Add(new FileApprovalActionResult { FileGuid = metadata.FileGUID, Result = Result.Failure, ErrorMessage = "BL_File_Invalid" });
                        continue;
                    }

                    ServiceStore.PendingApprovalDocuments.Remove(pending);
                    StoreApproved(metadata);
                    results.Add(new FileApprovalActionResult { FileGuid = metadata.FileGUID, Result = Result.Success, ApprovedMetadata = ServiceStore.Copy(metadata) });
                }

                AddEmail(email);
                return results;
            });
        }

        /// <summary>
        /// Takes one approval step on a waiting upload: Approve makes it a firm's file (named by its FileName, in its
        /// FolderGuid, of the entity of the firm's file it replaces), Reject moves it with the comments to
        /// <see cref="ServiceStore.RejectedDocuments"/>, InReview and
        /// MarkAsInReview put it in review, ForClarification and AwaitingClarification leave it waiting. The e-mail, if any, is kept in <see cref="ServiceStore.ApprovalEmails"/>.
        /// A file not waiting is refused.
        /// </summary>
        public void ApproveDocument(Guid fileGuid, FileApprovalProcess fileApprovalProcess, string comments, Email email)
        {
            this.EnsureOpen();
            Email sent = ServiceStore.Copy(email);
            ServiceStore.Change(() =>
            {
                FileSearchResult pending = ServiceStore.PendingApprovalDocuments.FirstOrDefault(p => p.FileGuid == fileGuid);
                if (pending == null)
                {
                    throw new InvalidOperationException("BL_File_Invalid");
                }

                switch (fileApprovalProcess)
                {
                    case FileApprovalProcess.Approve:
                        ServiceStore.PendingApprovalDocuments.Remove(pending);
                        Metadata earlier = ServiceStore.Files.FirstOrDefault(f => f.FileGUID == pending.FileGuid) ?? new Metadata();
                        StoreApproved(new Metadata
                        {
                            EntityType = earlier.EntityType,
                            EntityIntID = earlier.EntityIntID,
                            EntityName = earlier.EntityName,
                            EntityGuid = earlier.EntityGuid,
                            FileGUID = pending.FileGuid,
                            FileIntID = pending.FileIntID,
                            FirmIntID = pending.FirmIntID,
                            Name = pending.FileName,
                            FileName = pending.FileName,
                            FileSize = pending.FileSize,
                            FolderGUID = pending.FolderGuid,
                        });
                        break;
                    case FileApprovalProcess.Reject:
                        ServiceStore.PendingApprovalDocuments.Remove(pending);
                        ServiceStore.RejectedDocuments.Add(new RejectedDocument { File = pending, Comments = comments });
                        break;
                    case FileApprovalProcess.InReview:
                    case FileApprovalProcess.MarkAsInReview:
                        SetInReview(pending, 0);
                        break;
                }

                AddEmail(sent);
            });
        }

        /// <summary>
        /// Zips the given files (see DownloadFilesFromCloudPurge): the firm's file of each FileGUID, or, when there is
        /// none or <see cref="FileDownloadData.DownloadUnApprovedVersionFromPortal"/> is set, the upload waiting for
        /// approval. A file neither stored nor waiting is a Failure ("BL_File_Invalid").
        /// </summary>
        public FileDownloadResultInfo DownloadFiles(BindingList<Guid> fileGuids, FileDownloadData fileDownloadData)
        {
            this.EnsureOpen();
            List<Guid> files = (fileGuids ?? new BindingList<Guid>()).ToList();
            bool unapproved = fileDownloadData != null && fileDownloadData.DownloadUnApprovedVersionFromPortal;
            return ServiceStore.Read(() => Compress(
                files,
                fileGuid =>
                {
                    Metadata stored = ServiceStore.Files.FirstOrDefault(f => f.FileGUID == fileGuid && f.FileStatus != 'D');
                    FileSearchResult pending = ServiceStore.PendingApprovalDocuments.FirstOrDefault(p => p.FileGuid == fileGuid);
                    if (pending != null && (unapproved || stored == null))
                    {
                        return new Metadata { FileGUID = pending.FileGuid, FirmIntID = pending.FirmIntID, Name = pending.FileName, FileName = pending.FileName, FileSize = pending.FileSize };
                    }

                    return ServiceStore.Copy(stored);
                },
                fileDownloadData));
        }

        private static FileApprovalActionResultList Each(IEnumerable<Guid> fileGuids, Func<FileSearchResult, FileApprovalActionResult> act)
        {
            FileApprovalActionResultList results = new FileApprovalActionResultList();
            foreach (Guid fileGuid in fileGuids)
            {
                FileSearchResult pending = ServiceStore.PendingApprovalDocuments.FirstOrDefault(p => p.FileGuid == fileGuid);
                results.Add(pending == null
                    ? new FileApprovalActionResult { FileGuid = fileGuid, Result = Result.Failure, ErrorMessage = "BL_File_Invalid" }
                    : act(pending));
            }

            return results;
        }

        private static void SetInReview(FileSearchResult pending, long userIntID)
        {
            User user = ServiceStore.Users.FirstOrDefault(u => u.UserIntID == userIntID);
            pending.FileStatus = "R";
            pending.ReviewedOn = DateTime.UtcNow;
            pending.ReviewedUser = user == null ? null : user.EmailAddress;
        }

        /// <summary>
        /// Makes the approved upload the firm's file and indexes it for the search service under its entity; a portal's
        /// entity (PortalCustom, which has no code) is the client its entity id names.
        /// </summary>
        private static void StoreApproved(Metadata metadata)
        {
            metadata.FileStatus = 'I';
            metadata.LastUpdatedDtTm = DateTime.UtcNow;
            ServiceStore.Files.RemoveAll(f => f.FileGUID == metadata.FileGUID);
            ServiceStore.Files.Add(metadata);
            string entityType = metadata.EntityType == default(char) ? "C" : metadata.EntityType.ToString();
            ServiceStore.SearchDocuments.RemoveAll(d => d.FileGuid == metadata.FileGUID);
            ServiceStore.SearchDocuments.Add(new SearchService.DocumentSearchResult { FileGuid = metadata.FileGUID, FileName = metadata.Name, EntityType = entityType, EntityIntID = metadata.EntityIntID, EntityName = metadata.EntityName, EntityGuid = metadata.EntityGuid, Size = metadata.FileSize });
        }

        private static void AddEmail(Email email)
        {
            if (email != null)
            {
                ServiceStore.ApprovalEmails.Add(email);
            }
        }
    }
}
