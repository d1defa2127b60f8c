// Stand-in for the recycle bin and deletion log operations of the remote document service (MELRILIX.Pfx.Document.Services.FileService.DocumentServiceClient).
namespace MELRILIX.Pfx.Document.Services.FileService
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using MELRILIX.Pfx.Services.InMemory;

    public partial class DocumentServiceClient
    {
        /// <summary>
        /// Every file in the firm's recycle bin; <paramref name="clientStaffAssignmentName"/> receives the name of the
        /// client-staff assignment the AssociatedPartner values belong to, the one the saved recycle bin settings choose.
        /// </summary>
        public RecycleBinList GetAllRecycleBinFiles(ref string clientStaffAssignmentName)
        {
            this.EnsureOpen();
            RecycleBinList files = ServiceStore.Read(() => ServiceStore.CopyAll<RecycleBin, RecycleBinList>(ServiceStore.RecycleBinFiles));
            clientStaffAssignmentName = ServiceStore.Read(ServiceStore.ClientStaffAssignmentName);
            return files;
        }

        /// <summary>Removes the file from the recycle bin for good; the deletion log records it.</summary>
        public void DeleteRecycleBinFile(Guid fileGuid)
        {
            this.EnsureOpen();
            ServiceStore.Change(() => Purge(fileGuid));
        }

        /// <summary>Removes the given files from the recycle bin for good; the deletion log records each one.</summary>
        public void DeleteRecycleBinFiles(RecycleBinList recycleBinList)
        {
            this.EnsureOpen();
            List<Guid> fileGuids = (recycleBinList ?? new RecycleBinList()).Select(r => r.FileGUID).ToList();
            ServiceStore.Change(() => fileGuids.ForEach(Purge));
        }

        /// <summary>
        /// Moves each file out of the recycle bin into the firm's files. A file not in the bin is INVALID
        /// ("BL_File_Invalid"). A file whose folder already has a live file of the same name is DUPLICATE_FILE unless
        /// the caller chose OVERWRITE_ORIGINAL (the other file goes) or KEEP_BOTH (restored as NewFileName);
        /// MOVE_TO_ANOTHER_LOCATION leaves it in the bin as INVALID.
        /// </summary>
        public FileRestoreResultList RestoreFilesFromRecycleBin(FileRestoreDataList fileRestoreDataList)
        {
            this.EnsureOpen();
            return ServiceStore.Read(() =>
            {
                FileRestoreResultList results = new FileRestoreResultList();
                foreach (FileRestoreData request in fileRestoreDataList ?? new FileRestoreDataList())
                {
                    results.Add(Restore(request));
                }

                return results;
            });
        }

        /// <summary>The firm's file deletion log; <paramref name="clientStaffAssignmentName"/> as for the recycle bin.</summary>
        public PurgeHistoryList GetPurgeHistoryByFirmIntID(out string clientStaffAssignmentName)
        {
            this.EnsureOpen();
            PurgeHistoryList log = ServiceStore.Read(() => ServiceStore.CopyAll<PurgeHistory, PurgeHistoryList>(ServiceStore.PurgeHistory));
            clientStaffAssignmentName = ServiceStore.Read(ServiceStore.ClientStaffAssignmentName);
            return log;
        }

        private static void Purge(Guid fileGuid)
        {
            RecycleBin entry = ServiceStore.RecycleBinFiles.FirstOrDefault(r => r.FileGUID == fileGuid);
            if (entry == null)
            {
                return;
            }

            ServiceStore.RecycleBinFiles.Remove(entry);
            ServiceStore.Files.RemoveAll(f => f.FileGUID == fileGuid);
            ServiceStore.PurgeHistory.Add(new PurgeHistory
            {
                PurgeHistoryIntID = ServiceStore.PurgeHistory.Select(p => p.PurgeHistoryIntID).DefaultIfEmpty(0).Max() + 1,
                FileGUID = entry.FileGUID,
                FirmIntID = entry.FirmIntID,
                DisplayName = entry.Name,
                PhysicalName = entry.Name,
                Type = entry.Type,
                FileSize = entry.Size,
                LastUpdatedDtTm = entry.DateModified,
                EntityName = entry.EntityName,
                VirtualFolderPath = entry.OriginalLocation,
                StorageArea = entry.StorageArea,
                AssociatedPartner = entry.AssociatedPartner,
                DeleteMode = entry.DeleteMode,
                DeletedBy = entry.UserID,
                DeletedDtTm = DateTime.UtcNow,
            });
        }

        private static FileRestoreResult Restore(FileRestoreData request)
        {
            FileRestoreResult result = new FileRestoreResult { FileGuid = request.FileGuid };
            RecycleBin entry = ServiceStore.RecycleBinFiles.FirstOrDefault(r => r.FileGUID == request.FileGuid);
            if (entry == null || request.DuplicateFileOption == DuplicateFileOption.MOVE_TO_ANOTHER_LOCATION)
            {
                result.Result = ValidationResult.INVALID;
                result.ErrorMessage = "BL_File_Invalid";
                return result;
            }

            string name = request.DuplicateFileOption == DuplicateFileOption.KEEP_BOTH && !string.IsNullOrEmpty(request.NewFileName)
                ? request.NewFileName
                : entry.Name;
            Metadata clash = ServiceStore.FileNamed(entry.FolderGUID, name, entry.FileGUID);
            if (clash != null && request.DuplicateFileOption != DuplicateFileOption.OVERWRITE_ORIGINAL)
            {
                result.Result = ValidationResult.DUPLICATE_FILE;
                result.Name = name;
                result.DuplicateFileGuid = clash.FileGUID;
                result.DuplicateFileName = clash.FileName ?? clash.Name;
                result.DuplicateFilePath = clash.FilePath;
                return result;
            }

            if (clash != null)
            {
                ServiceStore.Files.Remove(clash);
            }

            ServiceStore.RecycleBinFiles.Remove(entry);
            ServiceStore.Files.RemoveAll(f => f.FileGUID == entry.FileGUID);
            ServiceStore.Files.Add(new Metadata
            {
                FileGUID = entry.FileGUID,
                Name = name,
                FileName = name,
                FirmIntID = entry.FirmIntID,
                EntityType = string.IsNullOrEmpty(entry.EntityType) ? default(char) : entry.EntityType[0],
                EntityIntID = entry.EntityIntID,
                EntityGuid = entry.EntityGuid,
                OfficeGuid = entry.OfficeGuid,
                BusinessUnitGuid = entry.BusinessUnitGuid,
                FolderGUID = entry.FolderGUID,
                FolderYearIntID = entry.YearFolderIntID,
                LastUpdatedDtTm = DateTime.UtcNow,
            });
            ServiceStore.SearchDocuments.RemoveAll(d => d.FileGuid == entry.FileGUID);
            ServiceStore.SearchDocuments.Add(new SearchService.DocumentSearchResult { FileGuid = entry.FileGUID, FileName = name, EntityType = entry.EntityType, EntityIntID = entry.EntityIntID, EntityName = entry.EntityName, EntityGuid = entry.EntityGuid, Size = entry.Size });
            result.Result = ValidationResult.PASSED;
            result.Name = name;
            return result;
        }
    }
}
