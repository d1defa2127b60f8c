// Stand-in for the file service's file group and recent entity contracts (namespace MELRILIX.Pfx.Document.Services.FileService).
namespace MELRILIX.Pfx.Document.Services.FileService
{
    using System;
    using System.Collections.Generic;

    public enum FileGroupType
    {
        Private,
        Public,
    }

    public enum FileGroupStatus
    {
        Active,
    }

    /// <summary>A named group of files of the firm, private to its creator or public.</summary>
    public class FileGroup
    {
        public long FileGroupIntID { get; set; }

        public long FirmIntID { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public FileGroupType FileGroupType { get; set; }

        public FileGroupStatus GroupStatus { get; set; }

        /// <summary>The creator's UserGuid as text.</summary>
        public string CreatedBy { get; set; }

        public long CreatedUserIntID { get; set; }

        public DateTime CreatedDtTm { get; set; }

        /// <summary>The UserGuid (as text) of the last user who changed the group.</summary>
        public string LastUpdatedBy { get; set; }

        public DateTime LastUpdatedDtTm { get; set; }

        public EntityMode Mode { get; set; }

        /// <summary>The record's version: an update or delete must name the stored one.</summary>
        public byte[] Timestamp { get; set; }

        /// <summary>Ticked in the grid.</summary>
        public bool IsSelected { get; set; }
    }

    public class FileGroupList : List<FileGroup>
    {
    }

    /// <summary>A file group with the files the user has on screen for it.</summary>
    public class FileGroupWithDetail
    {
        public FileGroup FileGroup { get; set; }

        public MetadataList Documents { get; set; }
    }

    /// <summary>An entity on a user's recent list.</summary>
    public class RecentEntities
    {
        public long FirmIntID { get; set; }

        public long UserIntID { get; set; }

        public EntityType EntityType { get; set; }

        public long EntityIntID { get; set; }
    }

    public class RecentEntitiesList : List<RecentEntities>
    {
    }
}
