// Stand-in for the cloud purge, download and disk space operations of the remote document service (MELRILIX.Pfx.Document.Services.FileService.DocumentServiceClient).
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
        /// The firm's files purged to cloud storage. <paramref name="fileStatus"/>, when not empty, keeps the files of
        /// that status only (the views pass an empty one). <paramref name="clientStaffAssignmentName"/> as for the
        /// recycle bin.
        /// </summary>
        public PurgeHistoryList GetCloudPurgeFilesByFirmIntID(out string clientStaffAssignmentName, string fileStatus)
        {
            this.EnsureOpen();
            PurgeHistoryList files = ServiceStore.Read(() => ServiceStore.CopyAll<PurgeHistory, PurgeHistoryList>(
                ServiceStore.CloudPurgeFiles.Where(f => string.IsNullOrEmpty(fileStatus) || string.Equals(f.FileStatus, fileStatus, StringComparison.OrdinalIgnoreCase))));
            clientStaffAssignmentName = ServiceStore.Read(ServiceStore.ClientStaffAssignmentName);
            return files;
        }

        /// <summary>How many files the firm has in cloud storage.</summary>
        public int GetCloudPurgeFilesCountByFirmIntID()
        {
            this.EnsureOpen();
            return ServiceStore.Read(() => ServiceStore.CloudPurgeFiles.Count);
        }

        /// <summary>
        /// Gives each file in cloud storage the status <paramref name="status"/> ('Q': queued for restore) and
        /// answers Successful; a file not in cloud storage is a Failure ("BL_File_Invalid").
        /// </summary>
        public FileRestoreResultList QueueRestoreFromCloud(FileRestoreDataList fileRestoreDataList, char status)
        {
            this.EnsureOpen();
            List<FileRestoreData> requests = (fileRestoreDataList ?? new FileRestoreDataList()).ToList();
            return ServiceStore.Read(() =>
            {
                FileRestoreResultList results = new FileRestoreResultList();
                foreach (FileRestoreData request in requests)
                {
                    PurgeHistory entry = ServiceStore.CloudPurgeFiles.FirstOrDefault(f => f.FileGUID == request.FileGuid);
                    if (entry == null)
                    {
                        results.Add(Failed(request.FileGuid, null, "BL_File_Invalid"));
                        continue;
                    }

                    entry.FileStatus = status.ToString();
                    results.Add(new FileRestoreResult { FileGuid = entry.FileGUID, Name = entry.DisplayName, Result = ValidationResult.Successful });
                }

                return results;
            });
        }

        /// <summary>
        /// Moves each file out of cloud storage back into the recycle bin, from its VirtualFolderPath under its
        /// DisplayName, with the request's DeleteMode and the place it left (<see cref="ServiceStore.CloudPurgePlaces"/>),
        /// so a restore from the bin puts it back there. A file not in cloud storage fails with "BL_File_Invalid". A file
        /// whose place already has a file of the same name in the recycle bin fails with "BL_RecycleBin_Invalid": it
        /// stays in cloud storage and can only be downloaded (DownloadFilesFromCloudPurge).
        /// </summary>
        public FileRestoreResultList RestoreFilesFromCloud(FileRestoreDataList fileRestoreDataList)
        {
            this.EnsureOpen();
            List<FileRestoreData> requests = (fileRestoreDataList ?? new FileRestoreDataList()).ToList();
            return ServiceStore.Read(() =>
            {
                FileRestoreResultList results = new FileRestoreResultList();
                foreach (FileRestoreData request in requests)
                {
                    PurgeHistory entry = ServiceStore.CloudPurgeFiles.FirstOrDefault(f => f.FileGUID == request.FileGuid);
                    if (entry == null)
                    {
                        results.Add(Failed(request.FileGuid, null, "BL_File_Invalid"));
                        continue;
                    }

                    bool clash = ServiceStore.RecycleBinFiles.Any(r =>
                        r.FileGUID != entry.FileGUID
                        && string.Equals(r.OriginalLocation ?? string.Empty, entry.VirtualFolderPath ?? string.Empty, StringComparison.OrdinalIgnoreCase)
                        && string.Equals(r.Name, entry.DisplayName, StringComparison.OrdinalIgnoreCase));
                    if (clash)
                    {
                        results.Add(Failed(entry.FileGUID, entry.DisplayName, "BL_RecycleBin_Invalid"));
                        continue;
                    }

                    CloudPurgePlace place = ServiceStore.CloudPurgePlaces.FirstOrDefault(p => p.FileGUID == entry.FileGUID) ?? new CloudPurgePlace();
                    ServiceStore.CloudPurgeFiles.Remove(entry);
                    ServiceStore.CloudPurgePlaces.RemoveAll(p => p.FileGUID == entry.FileGUID);
                    ServiceStore.RecycleBinFiles.RemoveAll(r => r.FileGUID == entry.FileGUID);
                    ServiceStore.RecycleBinFiles.Add(new RecycleBin
                    {
                        RecycleBinIntID = ServiceStore.RecycleBinFiles.Select(r => r.RecycleBinIntID).DefaultIfEmpty(0).Max() + 1,
                        FileGUID = entry.FileGUID,
                        FirmIntID = entry.FirmIntID,
                        Name = entry.DisplayName,
                        Type = entry.Type,
                        Size = entry.FileSize,
                        EntityType = place.EntityType,
                        EntityIntID = place.EntityIntID,
                        EntityName = entry.EntityName,
                        EntityGuid = place.EntityGuid,
                        OfficeGuid = place.OfficeGuid,
                        BusinessUnitGuid = place.BusinessUnitGuid,
                        FolderGUID = place.FolderGUID,
                        YearFolderIntID = place.YearFolderIntID,
                        OriginalLocation = entry.VirtualFolderPath,
                        StorageArea = entry.StorageArea,
                        AssociatedPartner = entry.AssociatedPartner,
                        DeleteMode = request.DeleteMode,
                        UserID = entry.DeletedBy,
                        DateDeleted = entry.DeletedDtTm,
                        DateModified = entry.LastUpdatedDtTm,
                    });
                    results.Add(new FileRestoreResult { FileGuid = entry.FileGUID, Name = entry.DisplayName, Result = ValidationResult.Successful });
                }

                return results;
            });
        }

        /// <summary>
        /// Puts the given files that are in cloud storage into one zip on the server (their bytes from
        /// <see cref="ServiceStore.FileContents"/>, empty when the store has none), named by FileGUID and the
        /// extension of the physical file name, or by file name when <see cref="FileDownloadData.UseFileNameForCompression"/>.
        /// A file not in cloud storage is a Failure ("BL_File_Invalid"). The stand-in keeps no permissions or audit,
        /// so CheckPermission and WriteFileAudit change nothing.
        /// </summary>
        public FileDownloadResultInfo DownloadFilesFromCloudPurge(MetadataList metadataList, FileDownloadData fileDownloadData)
        {
            this.EnsureOpen();
            List<Guid> fileGuids = (metadataList ?? new MetadataList()).Select(m => m.FileGUID).ToList();
            return ServiceStore.Read(() => Compress(
                fileGuids,
                fileGuid =>
                {
                    PurgeHistory entry = ServiceStore.CloudPurgeFiles.FirstOrDefault(f => f.FileGUID == fileGuid);
                    return entry == null ? null : new Metadata
                    {
                        FileGUID = entry.FileGUID,
                        FirmIntID = entry.FirmIntID,
                        Name = entry.DisplayName,
                        FileName = entry.PhysicalName,
                        FilePath = entry.VirtualFolderPath,
                    };
                },
                fileDownloadData));
        }

        /// <summary>Deletes a zip that a download left on the server.</summary>
        public void DeleteCompressedDocument(string fileName)
        {
            this.EnsureOpen();
            ServiceStore.Change(() => ServiceStore.CompressedDocuments.Remove(fileName ?? string.Empty));
        }

        /// <summary>The firm's disk space usage as the store holds it.</summary>
        public DiskSpaceUsage GetDiskSpaceUsage()
        {
            this.EnsureOpen();
            return ServiceStore.Read(() => ServiceStore.Copy(ServiceStore.DiskSpaceUsage));
        }

        private static FileRestoreResult Failed(Guid fileGuid, string name, string errorKey)
        {
            return new FileRestoreResult { FileGuid = fileGuid, Name = name, Result = ValidationResult.Failure, ErrorCode = errorKey, ErrorMessage = errorKey };
        }

        /// <summary>
        /// Zips the files <paramref name="find"/> knows (null: not found) into <see cref="ServiceStore.CompressedDocuments"/>;
        /// runs under the store's lock.
        /// </summary>
        internal static FileDownloadResultInfo Compress(IEnumerable<Guid> fileGuids, Func<Guid, Metadata> find, FileDownloadData fileDownloadData)
        {
            bool byFileName = fileDownloadData != null && fileDownloadData.UseFileNameForCompression;
            FileDownloadResultInfo info = new FileDownloadResultInfo { FileDownloadResults = new FileDownloadResultList() };
            List<Metadata> found = new List<Metadata>();
            foreach (Guid fileGuid in fileGuids)
            {
                Metadata metadata = find(fileGuid);
                if (metadata == null)
                {
                    info.FileDownloadResults.Add(new FileDownloadResult { FileGuid = fileGuid, Result = Result.Failure, ErrorMessage = "BL_File_Invalid" });
                    continue;
                }

                found.Add(metadata);
                info.FileDownloadResults.Add(new FileDownloadResult { FileGuid = fileGuid, Result = Result.Success, Metadata = metadata });
            }

            if (found.Count == 0)
            {
                return info;
            }

            using (MemoryStream buffer = new MemoryStream())
            {
                using (ZipArchive zip = new ZipArchive(buffer, ZipArchiveMode.Create, true))
                {
                    HashSet<string> entryNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                    foreach (Metadata metadata in found)
                    {
                        string entryName = byFileName
                            ? (metadata.FileName ?? metadata.Name ?? metadata.FileGUID.ToString())
                            : metadata.FileGUID + Path.GetExtension(metadata.FileName ?? string.Empty);
                        if (!entryNames.Add(entryName))
                        {
                            continue;
                        }

                        byte[] content;
                        ServiceStore.FileContents.TryGetValue(metadata.FileGUID, out content);
                        using (Stream entry = zip.CreateEntry(entryName).Open())
                        {
                            entry.Write(content ?? new byte[0], 0, (content ?? new byte[0]).Length);
                        }
                    }
                }

                string zipName = Guid.NewGuid().ToString("N") + ".zip";
                ServiceStore.CompressedDocuments[zipName] = buffer.ToArray();
                info.HasZipFile = true;
                info.ZipFilePath = zipName;
            }

            return info;
        }
    }
}
