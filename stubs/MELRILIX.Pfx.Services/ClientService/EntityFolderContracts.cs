// Stand-in for the client service's entity folder and portal contracts (EntityType, EntityFolder, OfficeEntity, PortalMap, PortalFolderDetail in MELRILIX.Pfx.Document.Services.ClientService).
namespace MELRILIX.Pfx.Document.Services.ClientService
{
    using System;
    using System.Collections.Generic;

    /// <summary>The kind of entity whose folders are asked for.</summary>
    public enum EntityType
    {
        Firm,
        Office,
        BusinessUnit,
        Staff,
        Client,
        NonClient,
    }

    /// <summary>One storage area (Managed, Extended, ...) of an entity's folder tree, with its folders.</summary>
    public class EntityFolder
    {
        public EntityType EntityType { get; set; }

        public long EntityIntID { get; set; }

        public StorageType StorageType { get; set; }

        /// <summary>The folder template the storage area's folders come from.</summary>
        public long TemplateIntID { get; set; }

        public List<EntityFolderDetail> EntityFolderDetails { get; set; }
    }

    public class OfficeEntity
    {
        public long FirmIntID { get; set; }

        public long OfficeIntID { get; set; }

        public string OfficeName { get; set; }
    }

    /// <summary>The portal of an entity.</summary>
    public class PortalMap
    {
        public EntityType EntityType { get; set; }

        public long EntityIntID { get; set; }

        public bool ActiveFlg { get; set; }
    }

    /// <summary>A folder of a client's portal.</summary>
    public class PortalFolderDetail
    {
        public Guid PortalFolderDetailGuid { get; set; }

        public Guid ParentFolderGuid { get; set; }

        public Guid CollaborationFolderTemplateDetailGUID { get; set; }

        public bool IsCustomFolder { get; set; }

        public string Name { get; set; }

        public int FolderLevel { get; set; }

        public string FolderColorFilePath { get; set; }
    }
}
