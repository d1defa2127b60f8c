// Stand-in for the file service's file metadata contracts (MELRILIX.Pfx.Document.Services.FileService.Metadata and MetadataList).
namespace MELRILIX.Pfx.Document.Services.FileService
{
    using System;
    using System.Collections.Generic;

    /// <summary>A stored file and its properties.</summary>
    public class Metadata
    {
        public Guid FileGUID { get; set; }

        public long FileIntID { get; set; }

        public long FirmIntID { get; set; }

        public string Name { get; set; }

        /// <summary>One-letter status; 'D' is a deleted file.</summary>
        public char FileStatus { get; set; }

        public EntityMode Mode { get; set; }

        public string FileName { get; set; }

        public string FilePath { get; set; }

        /// <summary>One-letter source of the file; 'H' is a hyperlink, whose address is SourceFileName.</summary>
        public char Source { get; set; }

        public string SourceFileName { get; set; }

        /// <summary>Why the last operation on the file failed.</summary>
        public string ErrorMessage { get; set; }

        /// <summary>One-letter entity type code of the file's entity.</summary>
        public char EntityType { get; set; }

        public long EntityIntID { get; set; }

        public string EntityID { get; set; }

        public string EntityName { get; set; }

        public bool HasClientPortal { get; set; }

        public Guid EntityGuid { get; set; }

        public Guid OfficeGuid { get; set; }

        public Guid BusinessUnitGuid { get; set; }

        public Guid? FolderGUID { get; set; }

        public long? FolderYearIntID { get; set; }

        /// <summary>The folder (EntityFolderDetailIntID).</summary>
        public long FolderIntID { get; set; }

        /// <summary>The folder's name.</summary>
        public string VirtualFolder { get; set; }

        /// <summary>The portal folder of a file from a portal.</summary>
        public Guid PortalFolderGuid { get; set; }

        public bool PortalReadOnlyModeFlg { get; set; }

        public long ClassIntID { get; set; }

        public string ClassName { get; set; }

        public long SubclassIntID { get; set; }

        public string SubclassName { get; set; }

        public long? FileTypeIntID { get; set; }

        public string FileTypeName { get; set; }

        public long? YearIntID { get; set; }

        public string Year { get; set; }

        public short Retention { get; set; }

        public MELRILIX.Pfx.Document.Services.AdminService.PeriodType RetentionperiodType { get; set; }

        /// <summary>One-letter code of what the retention counts from.</summary>
        public char RetentionBasedOn { get; set; }

        public DateTime? ExpiryDate { get; set; }

        public bool PermanentFlg { get; set; }

        public bool IsArchiveFile { get; set; }

        public bool IsExtendedFile { get; set; }

        public bool IsExtendedStorageEnabled { get; set; }

        public string Keyword { get; set; }

        public string Description { get; set; }

        public int Version { get; set; }

        /// <summary>Where the file being added comes from.</summary>
        public SourceType SourceType { get; set; }

        // The upload of a new file.

        public bool IsNewFile { get; set; }

        public bool IsShareSafe { get; set; }

        public string LocalSourceFilePath { get; set; }

        public bool DeleteSourceAfterUpload { get; set; }

        public long TotFileSize { get; set; }

        public long UploadedFileSize { get; set; }

        public bool UploadStatus { get; set; }

        /// <summary>Ticked in a grid.</summary>
        public bool IsSelected { get; set; }

        /// <summary>One-letter storage category.</summary>
        public char StrgCategory { get; set; }

        public DuplicateFileOption DuplicateFileOption { get; set; }

        public Guid? DuplicateFileGuid { get; set; }

        /// <summary>Size in bytes.</summary>
        public long FileSize { get; set; }

        public bool PublishedFlg { get; set; }

        /// <summary>The user who has the file checked out (UserIntID), if any.</summary>
        public long? CheckOutUser { get; set; }

        /// <summary>The sign-in name of the user who has the file checked out (for a published file).</summary>
        public string CheckOutUserName { get; set; }

        /// <summary>The task the file is assigned under, if any.</summary>
        public TaskAssignment TaskAssignment { get; set; }

        /// <summary>The file's discussion text.</summary>
        public string FileDiscussion { get; set; }

        public long CreatedBy { get; set; }

        /// <summary>The sign-in name of the creator.</summary>
        public string CreatedUserID { get; set; }

        public DateTime CreatedDtTm { get; set; }

        /// <summary>The last user who changed the file (UserIntID).</summary>
        public long LastUpdatedBy { get; set; }

        public string LastUpdatedUserName { get; set; }

        public DateTime LastUpdatedDtTm { get; set; }

        /// <summary>The file as an entry of the checked-out list (ResultType CheckOut).</summary>
        public DocumentEntity ToDocumentEntity()
        {
            DocumentEntity entry = this.ToEntityEntry(ResultType.CheckOut);
            entry.FileGuid = this.FileGUID;
            entry.FileDiscussion = this.FileDiscussion;
            return entry;
        }

        /// <summary>The file's entity as an entry of the recent entities list (ResultType Recent, no file).</summary>
        public DocumentEntity ToDocumentEntityForRecentEntities()
        {
            return this.ToEntityEntry(ResultType.Recent);
        }

        private DocumentEntity ToEntityEntry(ResultType resultType)
        {
            return new DocumentEntity
            {
                ResultType = resultType,
                FirmIntID = this.FirmIntID,
                EntityType = MELRILIX.Pfx.Services.InMemory.EntityTypeCodes.ToFileServiceEntityType(this.EntityType),
                EntityIntID = this.EntityIntID,
                EntityID = this.EntityID,
                EntityName = this.EntityName,
                EntityGuid = this.EntityGuid,
                OfficeGuid = this.OfficeGuid,
                BusinessUnitGuid = this.BusinessUnitGuid,
                HasClientPortal = this.HasClientPortal,
            };
        }
    }

    /// <summary>A task a file is assigned under.</summary>
    public class TaskAssignment
    {
        /// <summary>The user the task is assigned to (UserIntID).</summary>
        public long AssignedTo { get; set; }

        /// <summary>True when only the assigned user may see the file.</summary>
        public bool RestrictedUserFlg { get; set; }
    }

    public class MetadataList : List<Metadata>
    {
    }
}
