// The stand-in's own in-memory server: the firm's files, recycle bin and deletion log (no real counterpart).
namespace MELRILIX.Pfx.Services.InMemory
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using MELRILIX.Pfx.Document.Services.AdminService;
    using MELRILIX.Pfx.Document.Services.FileService;
    using MELRILIX.Pfx.MDS.Proxies;

    public static partial class ServiceStore
    {
        /// <summary>The firm's live files (a restore from the recycle bin puts the file back here).</summary>
        public static List<Metadata> Files { get; } = NewList<Metadata>();

        /// <summary>The firm's recycle bin.</summary>
        public static List<RecycleBin> RecycleBinFiles { get; } = NewList<RecycleBin>();

        /// <summary>The firm's file deletion log (a purge from the recycle bin adds to it).</summary>
        public static List<PurgeHistory> PurgeHistory { get; } = NewList<PurgeHistory>();

        /// <summary>The firm's users (AdminServiceClient.GetUserByFirmIntID).</summary>
        public static List<User> Users { get; } = NewList<User>();

        /// <summary>The firm's client-staff assignments (FirmOrganizationalUnitsServiceClient.GetAllFirmClientStaffAssignments).</summary>
        public static List<FirmClientStaffAssignment> FirmClientStaffAssignments { get; } = NewList<FirmClientStaffAssignment>();

        /// <summary>
        /// The name of the client-staff assignment (e.g. "Partner") whose staff the AssociatedPartner values name: the one
        /// the saved recycle bin settings choose (RecycleBinConfigure.FirmClientStaffAssignmentGUID); null when none is
        /// chosen. Read it under the store's lock.
        /// </summary>
        internal static string ClientStaffAssignmentName()
        {
            Guid? chosen = RecycleBinConfiguration == null ? null : RecycleBinConfiguration.FirmClientStaffAssignmentGUID;
            FirmClientStaffAssignment assignment = FirmClientStaffAssignments.FirstOrDefault(a => a.Guid == chosen);
            return assignment == null ? null : assignment.Name;
        }

        /// <summary>The live file of the folder that goes by the name, other than the file itself; null when the name is free.</summary>
        internal static Metadata FileNamed(Guid? folderGuid, string name, Guid fileGuid)
        {
            return Files.FirstOrDefault(f =>
                f.FileGUID != fileGuid
                && f.FolderGUID == folderGuid
                && f.FileStatus != 'D'
                && string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
        }
    }
}
