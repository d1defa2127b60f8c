// Stand-in for the file group and recent entity operations of the remote document service (MELRILIX.Pfx.Document.Services.FileService.DocumentServiceClient).
namespace MELRILIX.Pfx.Document.Services.FileService
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using MELRILIX.Pfx.Services.InMemory;

    public partial class DocumentServiceClient
    {
        /// <summary>Stores a new file group with the next free FileGroupIntID and a first Timestamp; returns the ID.</summary>
        public long CreateFileGroup(FileGroup fileGroup)
        {
            this.EnsureOpen();
            if (fileGroup == null)
            {
                throw new ArgumentNullException(nameof(fileGroup));
            }

            FileGroup stored = ServiceStore.Copy(fileGroup);
            return ServiceStore.Read(() =>
            {
                stored.FileGroupIntID = ServiceStore.FileGroups.Select(g => g.FileGroupIntID).DefaultIfEmpty(0).Max() + 1;
                stored.Timestamp = ServiceStore.NextTimestamp();
                stored.LastUpdatedDtTm = DateTime.UtcNow;
                ServiceStore.FileGroups.Add(stored);
                return stored.FileGroupIntID;
            });
        }

        /// <summary>
        /// Replaces the stored file group of the same FileGroupIntID and gives it a new Timestamp. A group that is not
        /// stored, or whose Timestamp is not the stored one (changed since it was read), is refused.
        /// </summary>
        public void UpdateFileGroup(FileGroup fileGroup)
        {
            this.EnsureOpen();
            if (fileGroup == null)
            {
                throw new ArgumentNullException(nameof(fileGroup));
            }

            FileGroup changed = ServiceStore.Copy(fileGroup);
            ServiceStore.Change(() =>
            {
                FileGroup stored = StoredFileGroup(changed.FileGroupIntID, changed.Timestamp);
                changed.Timestamp = ServiceStore.NextTimestamp();
                changed.LastUpdatedDtTm = DateTime.UtcNow;
                ServiceStore.FileGroups[ServiceStore.FileGroups.IndexOf(stored)] = changed;
            });
        }

        /// <summary>Removes the file group and its list of files; refused as for an update.</summary>
        public void DeleteFileGroup(long fileGroupIntID, byte[] timestamp)
        {
            this.EnsureOpen();
            ServiceStore.Change(() =>
            {
                FileGroup stored = StoredFileGroup(fileGroupIntID, timestamp);
                ServiceStore.FileGroups.Remove(stored);
                ServiceStore.FileGroupMembers.RemoveAll(m => m.FileGroupIntID == fileGroupIntID);
            });
        }

        /// <summary>The firm's file groups.</summary>
        public FileGroupList GetFileGroupByFirmIntID()
        {
            this.EnsureOpen();
            return ServiceStore.Read(() => ServiceStore.CopyAll<FileGroup, FileGroupList>(ServiceStore.FileGroups));
        }

        /// <summary>
        /// Takes the given entities off the signed-in user's recent list: the entries of
        /// <see cref="ServiceStore.RecentFilesOfSignedInUser"/> (all but the checked-out ones) with the same firm, entity
        /// type and entity, and of <see cref="ServiceStore.RecentStaffsClientsOfSignedInUser"/> with the same entity kind and entity.
        /// </summary>
        public void DeleteRecentEntity(RecentEntitiesList recentEntitiesList)
        {
            this.EnsureOpen();
            List<RecentEntities> removed = (recentEntitiesList ?? new RecentEntitiesList()).Where(r => r != null).ToList();
            ServiceStore.Change(() =>
            {
                foreach (RecentEntities entity in removed)
                {
                    ServiceStore.RecentFilesOfSignedInUser.RemoveAll(d =>
                        d.ResultType != ResultType.CheckOut
                        && d.FirmIntID == entity.FirmIntID
                        && d.EntityType == entity.EntityType
                        && d.EntityIntID == entity.EntityIntID);
                    ServiceStore.RecentStaffsClientsOfSignedInUser.RemoveAll(r =>
                        Kind(r.EntityType) == Kind(entity.EntityType)
                        && r.EntityIntID == entity.EntityIntID);
                }
            });
        }

        private static FileGroup StoredFileGroup(long fileGroupIntID, byte[] timestamp)
        {
            FileGroup stored = ServiceStore.FileGroups.FirstOrDefault(g => g.FileGroupIntID == fileGroupIntID);
            if (stored == null)
            {
                throw new InvalidOperationException("BL_FileGroup_NotFound");
            }

            if (!(stored.Timestamp ?? new byte[0]).SequenceEqual(timestamp ?? new byte[0]))
            {
                throw new InvalidOperationException("BL_FileGroup_Modified");
            }

            return stored;
        }
    }
}
