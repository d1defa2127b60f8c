// Stand-in for the file service's file metadata contracts (MELRILIX.Pfx.Document.Services.FileService.Metadata and MetadataList).
namespace MELRILIX.Pfx.Document.Services.FileService
{
    using System;
    using System.Collections.Generic;

    /// <summary>A stored file and its properties.</summary>
    public class Metadata
    {
        public Guid FileGUID { get; set; }

        public long FirmIntID { get; set; }

        public string Name { get; set; }

        /// <summary>One-letter status; 'D' is a deleted file.</summary>
        public char FileStatus { get; set; }

        public EntityMode Mode { get; set; }

        public string FileName { get; set; }

        public string FilePath { get; set; }

        /// <summary>One-letter entity type code of the file's entity.</summary>
        public char EntityType { get; set; }

        public long EntityIntID { get; set; }

        public Guid EntityGuid { get; set; }

        public Guid OfficeGuid { get; set; }

        public Guid BusinessUnitGuid { get; set; }

        public Guid FolderGUID { get; set; }

        public long FolderYearIntID { get; set; }

        /// <summary>One-letter storage category.</summary>
        public char StrgCategory { get; set; }

        public DuplicateFileOption DuplicateFileOption { get; set; }

        public Guid? DuplicateFileGuid { get; set; }

        public long CreatedBy { get; set; }

        public DateTime LastUpdatedDtTm { get; set; }
    }

    public class MetadataList : List<Metadata>
    {
    }
}
