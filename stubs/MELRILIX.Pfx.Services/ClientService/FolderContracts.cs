// Stand-in for the client service's folder contracts (EntityFolderDetail, EntityFolderList, FolderType in MELRILIX.Pfx.Document.Services.ClientService).
namespace MELRILIX.Pfx.Document.Services.ClientService
{
    using System;
    using System.Collections.Generic;

    /// <summary>The storage a folder belongs to, or how it is shown.</summary>
    public enum FolderType
    {
        None,
        General,
        UserDefined,
        Portal,
        AlwaysAvailable,
        ExtendedStorage,
        ExtendedRootMode,
        ManagedStorage,
        MdmMode,
    }

    /// <summary>The storage area a folder is in. MDM is the managed storage area under its other spelling.</summary>
    public enum StorageType
    {
        Primary,
        Active,
        Global,
        App,
        Data,
        Permanent,
        Managed,
        Manage,
        Extended,
        Staging,
        Matter = 11,
        Engagement,
        MDM = Managed,
    }

    /// <summary>A folder of an entity's folder tree.</summary>
    public class EntityFolderDetail
    {
        public long EntityFolderDetailIntID { get; set; }

        public long TemplateIntID { get; set; }

        public Guid FolderGuid { get; set; }

        public Guid ParentFolderGUID { get; set; }

        /// <summary>The template folder the folder was made from.</summary>
        public Guid FolderTemplateDetailGUID { get; set; }

        /// <summary>For a custom folder: its own GUID.</summary>
        public Guid CustomFolderGUID { get; set; }

        public bool IsCustomFolder { get; set; }

        public string Name { get; set; }

        public short FolderLevel { get; set; }

        public string FolderPath { get; set; }

        public string FullFolderPath { get; set; }

        public string VirtualFolderPath { get; set; }

        public long FolderYearIntID { get; set; }

        public FolderType FolderType { get; set; }

        public StorageType StorageType { get; set; }

        public string FolderImageFilePath { get; set; }

        public string FolderColorFilePath { get; set; }

        /// <summary>A copy of the folder.</summary>
        public EntityFolderDetail Clone()
        {
            return (EntityFolderDetail)this.MemberwiseClone();
        }
    }

    public class EntityFolderList : List<EntityFolder>
    {
    }
}
