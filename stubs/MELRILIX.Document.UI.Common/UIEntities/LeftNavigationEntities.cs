// Stand-in for the tree and list entities of MELRILIX.Document.UI.Common.UIEntities that the left navigation bar shows and the file list receives.
namespace MELRILIX.Document.UI.Common.UIEntities
{
    using System;
    using System.Collections.Generic;
    using MELRILIX.Pfx.Document.Services.ClientService;
    using FileEntityType = MELRILIX.Pfx.Document.Services.FileService.EntityType;

    /// <summary>What a node of the entity folder trees stands for.</summary>
    public enum UIEntityFolderDetailType
    {
        Folder,
        Entity,
        Storage,
        ListItem,
        PersonalFolder,
        PortalFolder,
        Recursive,
        True,
        False,
    }

    /// <summary>What the file list does with a changed entity or folder.</summary>
    public enum EntityChangeAction
    {
        Add,
        Delete,
        Move,
        NewTabAndLoadFilesGrid,
        AddNewDockLayoutPane,
        RemoveExistingDockLayoutPane,
    }

    /// <summary>A node of the trees: the entity it belongs to and, once loaded, its folders.</summary>
    public abstract class EntityFolderNode : EntityBase
    {
        private Guid uniqueGuid = Guid.NewGuid();

        /// <summary>The node's own id in the trees, new for each node.</summary>
        public override Guid UniqueGuid
        {
            get { return this.uniqueGuid; }
            set { this.uniqueGuid = value; }
        }

        public override Guid EntityGuid { get; set; }

        public override Guid OfficeGuid { get; set; }

        public override Guid BusinessUnitGuid { get; set; }

        /// <summary>The picture shown beside the node.</summary>
        public string EntityImage { get; set; }

        /// <summary>The folders under the node (one empty placeholder until they are loaded).</summary>
        public List<UIEntityFolderDetail> UIEntityFolderDetailList { get; set; }
    }

    public partial class FirmFolderEntity : EntityFolderNode
    {
        public long FirmIntID { get; set; }

        public string FirmName { get; set; }
    }

    public partial class OfficeFolderEntity : EntityFolderNode
    {
        public OfficeEntity OfficeEntity { get; set; }

        public long OfficeIntID { get; set; }

        public string OfficeID { get; set; }

        public string OfficeName { get; set; }
    }

    public partial class BusinessUnitFolderEntity : EntityFolderNode
    {
        public MELRILIX.Pfx.Document.Services.SearchService.BusinessUnit BusinessUnitEnity { get; set; }

        public long BusinessUnitIntID { get; set; }

        public string BusinessUnitName { get; set; }

        public string BusinessUnitDisplayName { get; set; }
    }

    /// <summary>A staff member, client, non-client or business unit of the lists and trees.</summary>
    public partial class StaffClientFolderEntity : EntityFolderNode
    {
        public long EntityIntID { get; set; }

        public string EntityID { get; set; }

        public string Name { get; set; }

        public FileEntityType EntityType { get; set; }

        public bool HasPortal { get; set; }
    }

    /// <summary>A folder node (or a storage or portal node) of an entity's folder tree.</summary>
    public partial class UIEntityFolderDetail : EntityBase
    {
        public override Guid UniqueGuid { get; set; }

        /// <summary>The kind of the entity the folder belongs to (the client service's or the file service's entity type).</summary>
        public Enum Entitytype { get; set; }

        public UIEntityFolderDetailType Type { get; set; }

        public EntityFolderDetail CurrentEntityFolderDetail { get; set; }

        public List<UIEntityFolderDetail> UIEntityFolderDetailList { get; set; }

        public StorageType StorageAreaType { get; set; }

        public FolderType FolderType { get; set; }

        public int FolderLevel { get; set; }

        public string Name { get; set; }

        public string EntityName { get; set; }

        public string FolderColorFilePath { get; set; }

        public Guid FolderTemplateDetailGUID { get; set; }

        public Guid FolderGuid { get; set; }

        public Guid ParentFolderGUID { get; set; }

        public long FolderYearIntID { get; set; }

        public override Guid EntityGuid { get; set; }

        public override Guid OfficeGuid { get; set; }

        public override Guid BusinessUnitGuid { get; set; }

        public long FirmIntID { get; set; }

        public long OfficeIntID { get; set; }

        public long BusinessUnitIntID { get; set; }

        public long StaffIntID { get; set; }

        public long ClientIntID { get; set; }

        public long NonClientIntID { get; set; }

        public bool IsPortalActiveFlg { get; set; }
    }

    /// <summary>The entity or folder the file list is to show.</summary>
    public partial class EntityChangedDetail
    {
        public long EntityIntID { get; set; }

        public FileEntityType EntityType { get; set; }

        public Guid? FolderGUID { get; set; }

        public Guid FileGuid { get; set; }

        public string DocumentOrFolderName { get; set; }

        public UIEntityFolderDetailType IsDocumentOrPortal { get; set; }
    }

    /// <summary>One change of the file list's entities.</summary>
    public class EntityChangedAction
    {
        public EntityChangeAction Action { get; set; }

        public EntityChangedDetail EntityChangedDetail { get; set; }
    }
}
