// Stand-in for the file service's recently used staff and clients contracts (RecentStaffClientEntity, RecentStaffClientEntityList in MELRILIX.Pfx.Document.Services.FileService).
namespace MELRILIX.Pfx.Document.Services.FileService
{
    using System;
    using System.Collections.Generic;

    /// <summary>An entity the user worked with lately.</summary>
    public class RecentStaffClientEntity
    {
        public EntityType EntityType { get; set; }

        public long EntityIntID { get; set; }

        public string EntityID { get; set; }

        public string EntityName { get; set; }

        public Guid EntityGuid { get; set; }

        public Guid OfficeGuid { get; set; }

        public Guid BusinessUnitGuid { get; set; }

        public bool HasClientPortal { get; set; }
    }

    public class RecentStaffClientEntityList : List<RecentStaffClientEntity>
    {
    }
}
