// Stand-in for the file service's recycle bin, restore and deletion log contracts (namespace MELRILIX.Pfx.Document.Services.FileService).
namespace MELRILIX.Pfx.Document.Services.FileService
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;

    /// <summary>Why a file went to the recycle bin.</summary>
    public enum DeleteMode
    {
        UserDelete,
        Expiry,
    }

    /// <summary>What to do when a restored file meets a file of the same name in its folder.</summary>
    public enum DuplicateFileOption
    {
        NONE,
        OVERWRITE_ORIGINAL,
        KEEP_BOTH,
        MOVE_TO_ANOTHER_LOCATION,
    }

    /// <summary>The outcome of one file of a restore.</summary>
    public enum ValidationResult
    {
        PASSED,
        DUPLICATE_FILE,
        INVALID,
        Successful,
        Failure,
    }

    /// <summary>A deleted file waiting in the firm's recycle bin.</summary>
    public class RecycleBin
    {
        public long RecycleBinIntID { get; set; }

        public Guid FileGUID { get; set; }

        public long FileIntID { get; set; }

        public string Name { get; set; }

        /// <summary>The file's extension, as the file type icons are chosen by.</summary>
        public string Type { get; set; }

        public long Size { get; set; }

        public long FirmIntID { get; set; }

        /// <summary>One-letter entity type code of the file's entity.</summary>
        public string EntityType { get; set; }

        public long EntityIntID { get; set; }

        public string EntityName { get; set; }

        public Guid EntityGuid { get; set; }

        public Guid OfficeGuid { get; set; }

        public Guid BusinessUnitGuid { get; set; }

        public Guid FolderGUID { get; set; }

        public long YearFolderIntID { get; set; }

        public string OriginalLocation { get; set; }

        public string OriginalSource { get; set; }

        public string ClassName { get; set; }

        public string SubclassName { get; set; }

        public string FileTypeName { get; set; }

        public string AssociatedPartner { get; set; }

        public string StorageArea { get; set; }

        public DeleteMode DeleteMode { get; set; }

        /// <summary>Who deleted the file.</summary>
        public string UserID { get; set; }

        public DateTime DateDeleted { get; set; }

        public DateTime DateModified { get; set; }

        public DateTime DateCreated { get; set; }

        /// <summary>Ticked in the grid.</summary>
        public bool IsSelected { get; set; }
    }

    /// <summary>A bindable list: the views pass it where a BindingList of RecycleBin is expected and back.</summary>
    public class RecycleBinList : BindingList<RecycleBin>
    {
    }

    /// <summary>One file to restore, with the caller's answer to a name clash.</summary>
    public class FileRestoreData
    {
        public Guid FileGuid { get; set; }

        public DuplicateFileOption DuplicateFileOption { get; set; }

        /// <summary>Why the file was deleted (the cloud restore passes it on).</summary>
        public DeleteMode DeleteMode { get; set; }

        /// <summary>The file of the same name that the restore met.</summary>
        public Guid? DuplicateFileGuid { get; set; }

        /// <summary>The name to restore under when keeping both files.</summary>
        public string NewFileName { get; set; }
    }

    public class FileRestoreDataList : List<FileRestoreData>
    {
    }

    /// <summary>The outcome of restoring one file.</summary>
    public class FileRestoreResult
    {
        public Guid FileGuid { get; set; }

        public ValidationResult Result { get; set; }

        /// <summary>The resource key of the error, for INVALID.</summary>
        public string ErrorMessage { get; set; }

        /// <summary>The key of the error, for a failure; "BL_RecycleBin_Invalid" means the file can only be downloaded.</summary>
        public string ErrorCode { get; set; }

        /// <summary>The name the file has after the restore.</summary>
        public string Name { get; set; }

        /// <summary>For DUPLICATE_FILE: the file of the same name already in the folder.</summary>
        public Guid? DuplicateFileGuid { get; set; }

        public string DuplicateFileName { get; set; }

        public string DuplicateFilePath { get; set; }

        /// <summary>One-letter storage category of the restored file, or null when unchanged.</summary>
        public string StorageCategory { get; set; }
    }

    public class FileRestoreResultList : List<FileRestoreResult>
    {
    }

    /// <summary>An entry of the firm's file deletion log: a file removed for good.</summary>
    public class PurgeHistory
    {
        public long PurgeHistoryIntID { get; set; }

        public Guid FileGUID { get; set; }

        public long FirmIntID { get; set; }

        public string DisplayName { get; set; }

        public string PhysicalName { get; set; }

        public string Type { get; set; }

        public string EntityName { get; set; }

        public string VirtualFolderPath { get; set; }

        public string StorageArea { get; set; }

        public string AssociatedPartner { get; set; }

        public DeleteMode DeleteMode { get; set; }

        public string DeletedBy { get; set; }

        public DateTime DeletedDtTm { get; set; }

        /// <summary>Size in bytes.</summary>
        public long FileSize { get; set; }

        /// <summary>When the file was last changed before it was deleted (UTC).</summary>
        public DateTime LastUpdatedDtTm { get; set; }

        /// <summary>When a file of cloud storage was moved there (UTC).</summary>
        public DateTime? CloudPurgedDtTm { get; set; }

        /// <summary>One-letter status of a file in cloud storage ("Q": queued for restore).</summary>
        public string FileStatus { get; set; }

        /// <summary>Why the last operation on the file failed.</summary>
        public string ErrorMessage { get; set; }

        public bool IsSelected { get; set; }
    }

    /// <summary>A bindable list: the views pass it where a BindingList of PurgeHistory is expected and back.</summary>
    public class PurgeHistoryList : BindingList<PurgeHistory>
    {
    }
}
