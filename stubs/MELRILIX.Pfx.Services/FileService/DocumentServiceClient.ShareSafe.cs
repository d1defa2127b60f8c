// Stand-in for the ShareSafe operations of the remote document service (MELRILIX.Pfx.Document.Services.FileService.DocumentServiceClient).
namespace MELRILIX.Pfx.Document.Services.FileService
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.IO.Compression;
    using System.Linq;
    using MELRILIX.Pfx.Services.InMemory;

    public partial class DocumentServiceClient
    {
        /// <summary>
        /// The files clients sent to the firm through ShareSafe: DefaultView keeps those sent to the user
        /// <paramref name="userGuid"/> (<see cref="ServiceStore.ShareSafeIncomingFileRecipients"/>), Purgable those that
        /// expire within five days, All and AllFiles keep all.
        /// </summary>
        public ShareSafeMetadataList GetFilesFromShareSafe(SFEIncomingFileFilter sfeIncomingFileFilter, Guid userGuid)
        {
            this.EnsureOpen();
            return ServiceStore.Read(() => ServiceStore.CopyAll<ShareSafeMetadata, ShareSafeMetadataList>(
                ServiceStore.ShareSafeIncomingFiles.Where(f => sfeIncomingFileFilter == SFEIncomingFileFilter.Purgable ? f.IsExpiredWithinFiveDays
                    : sfeIncomingFileFilter != SFEIncomingFileFilter.DefaultView || SentTo(f.FileGUID, userGuid))));
        }

        private static bool SentTo(Guid fileGuid, Guid userGuid)
        {
            List<Guid> recipients;
            return ServiceStore.ShareSafeIncomingFileRecipients.TryGetValue(fileGuid, out recipients) && recipients.Contains(userGuid);
        }

        /// <summary>Removes the given files from the incoming ShareSafe files.</summary>
        public void DeleteFilesFromShareSafe(guidList fileGuids)
        {
            this.EnsureOpen();
            HashSet<Guid> deleted = new HashSet<Guid>(fileGuids ?? new guidList());
            ServiceStore.Change(() => ServiceStore.ShareSafeIncomingFiles.RemoveAll(f => deleted.Contains(f.FileGUID)));
        }

        /// <summary>
        /// For one file, the file itself; for several, a zip of them, each under its FileName: the incoming ShareSafe
        /// files' bytes from <see cref="ServiceStore.FileContents"/>; they are marked downloaded ("Yes"). Files not in
        /// ShareSafe are left out.
        /// </summary>
        public Stream DownloadFilesFromShareSafe(guidList fileGuids)
        {
            this.EnsureOpen();
            List<Guid> requested = (fileGuids ?? new guidList()).ToList();
            byte[] zipBytes = ServiceStore.Read(() =>
            {
                if (requested.Count == 1)
                {
                    ShareSafeMetadata single = ServiceStore.ShareSafeIncomingFiles.FirstOrDefault(f => f.FileGUID == requested[0]);
                    byte[] singleContent = null;
                    if (single != null)
                    {
                        ServiceStore.FileContents.TryGetValue(single.FileGUID, out singleContent);
                        single.IsDownloaded = "Yes";
                    }

                    return singleContent ?? new byte[0];
                }

                using (MemoryStream buffer = new MemoryStream())
                {
                    using (ZipArchive zip = new ZipArchive(buffer, ZipArchiveMode.Create, true))
                    {
                        HashSet<string> names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                        foreach (Guid fileGuid in requested)
                        {
                            ShareSafeMetadata file = ServiceStore.ShareSafeIncomingFiles.FirstOrDefault(f => f.FileGUID == fileGuid);
                            if (file == null || !names.Add(file.FileName ?? file.FileGUID.ToString()))
                            {
                                continue;
                            }

                            byte[] content;
                            ServiceStore.FileContents.TryGetValue(file.FileGUID, out content);
                            content = content ?? new byte[0];
                            using (Stream entry = zip.CreateEntry(file.FileName ?? file.FileGUID.ToString()).Open())
                            {
                                entry.Write(content, 0, content.Length);
                            }

                            file.IsDownloaded = "Yes";
                        }
                    }

                    return buffer.ToArray();
                }
            });
            return new MemoryStream(zipBytes, false);
        }

        /// <summary>Whether the signed-in user may use ShareSafe (<see cref="ServiceStore.ShareSafePermissionOfSignedInUser"/>).</summary>
        public bool UserHasShareSafePermission()
        {
            this.EnsureOpen();
            return ServiceStore.Read(() => ServiceStore.ShareSafePermissionOfSignedInUser);
        }

        /// <summary>The firm's ShareSafe address (null when none is saved).</summary>
        public string GetShareSafeUrl()
        {
            this.EnsureOpen();
            return ServiceStore.Read(() => ServiceStore.ShareSafeUrl);
        }

        /// <summary>Saves the firm's ShareSafe address: the stored address up to its last "/", then the segment given.</summary>
        public void SaveShareSafeUrl(string shareSafeUrl)
        {
            this.EnsureOpen();
            ServiceStore.Change(() =>
            {
                string stored = ServiceStore.ShareSafeUrl ?? string.Empty;
                ServiceStore.ShareSafeUrl = stored.Substring(0, stored.LastIndexOf('/') + 1) + shareSafeUrl;
            });
        }

        /// <summary>
        /// Asks the client who sent an incoming ShareSafe file to clarify it: the e-mail goes to
        /// <see cref="ServiceStore.ApprovalEmails"/> and the answer is Success; a file not in ShareSafe is a Failure ("BL_File_Invalid").
        /// </summary>
        public FileApprovalActionResultList RequestForClarificationFromShareSafe(Guid fileGuid, FileApprovalActionData fileApprovalActionData)
        {
            this.EnsureOpen();
            Email email = fileApprovalActionData == null ? null : ServiceStore.Copy(fileApprovalActionData.EmailInfo);
            return ServiceStore.Read(() =>
            {
                FileApprovalActionResultList results = new FileApprovalActionResultList();
                if (!ServiceStore.ShareSafeIncomingFiles.Any(f => f.FileGUID == fileGuid))
                {
                    results.Add(new FileApprovalActionResult { FileGuid = fileGuid, Result = Result.Failure, ErrorMessage = "BL_File_Invalid" });
                    return results;
                }

                AddEmail(email);
                results.Add(new FileApprovalActionResult { FileGuid = fileGuid, Result = Result.Success });
                return results;
            });
        }
    }
}
