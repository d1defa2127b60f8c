// Stand-in for MELRILIX.Document.UI.Common.UIEntities.EntityBase: what every node of the left navigation bar's trees tells of the entity it belongs to.
namespace MELRILIX.Document.UI.Common.UIEntities
{
    using System;
    using FileEntityType = MELRILIX.Pfx.Document.Services.FileService.EntityType;

    /// <summary>The kind, id and name of the entity (or folder) a tree node stands for.</summary>
    public abstract class EntityBase
    {
        public abstract FileEntityType BaseEntityType { get; }

        public abstract long BaseEntityIntID { get; }

        public abstract string BaseName { get; }

        /// <summary>The node's own id in the trees.</summary>
        public abstract Guid UniqueGuid { get; set; }

        public abstract Guid EntityGuid { get; set; }

        public abstract Guid OfficeGuid { get; set; }

        public abstract Guid BusinessUnitGuid { get; set; }
    }

    public partial class FirmFolderEntity
    {
        public override FileEntityType BaseEntityType { get { return FileEntityType.Firm; } }

        public override long BaseEntityIntID { get { return FirmIntID; } }

        public override string BaseName { get { return FirmName; } }
    }

    public partial class OfficeFolderEntity
    {
        public override FileEntityType BaseEntityType { get { return FileEntityType.Office; } }

        public override long BaseEntityIntID { get { return OfficeIntID; } }

        public override string BaseName { get { return OfficeName; } }
    }

    public partial class BusinessUnitFolderEntity
    {
        public override FileEntityType BaseEntityType { get { return FileEntityType.BusinessUnit; } }

        public override long BaseEntityIntID { get { return BusinessUnitIntID; } }

        public override string BaseName { get { return BusinessUnitName; } }
    }

    public partial class StaffClientFolderEntity
    {
        public override FileEntityType BaseEntityType { get { return EntityType; } }

        public override long BaseEntityIntID { get { return EntityIntID; } }

        public override string BaseName { get { return Name; } }
    }

    public partial class UIEntityFolderDetail
    {
        /// <summary>The kind of the folder's entity, named alike in the client and the file service (General when unknown).</summary>
        public override FileEntityType BaseEntityType
        {
            get
            {
                FileEntityType entityType;
                return Entitytype != null && Enum.TryParse(Entitytype.ToString(), out entityType) ? entityType : FileEntityType.General;
            }
        }

        /// <summary>The id of the folder's entity, taken from the id of its kind.</summary>
        public override long BaseEntityIntID
        {
            get
            {
                switch (BaseEntityType)
                {
                    case FileEntityType.Firm:
                        return FirmIntID;
                    case FileEntityType.Office:
                        return OfficeIntID;
                    case FileEntityType.BusinessUnit:
                        return BusinessUnitIntID;
                    case FileEntityType.Staff:
                        return StaffIntID;
                    case FileEntityType.Client:
                        return ClientIntID;
                    case FileEntityType.NonClient:
                        return NonClientIntID;
                    default:
                        return 0;
                }
            }
        }

        public override string BaseName { get { return Name; } }
    }
}
