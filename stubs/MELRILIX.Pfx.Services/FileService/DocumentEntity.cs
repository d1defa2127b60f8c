// Stand-in for the file service's recent-document contracts (MELRILIX.Pfx.Document.Services.FileService.DocumentEntity and DocumentEntityList).
namespace MELRILIX.Pfx.Document.Services.FileService
{
    using System;
    using System.Collections.Generic;

    /// <summary>An entry of the signed-in user's recent list: a file recently opened, or checked out.</summary>
    public class DocumentEntity
    {
        public ResultType ResultType { get; set; }

        public Guid FileGuid { get; set; }

        public long FirmIntID { get; set; }

        public EntityType EntityType { get; set; }

        public long EntityIntID { get; set; }

        public string EntityID { get; set; }

        public string EntityName { get; set; }

        public Guid EntityGuid { get; set; }

        public Guid OfficeGuid { get; set; }

        public Guid BusinessUnitGuid { get; set; }

        public bool HasClientPortal { get; set; }

        public DateTime? DateLastAccessed { get; set; }
    }

    public class DocumentEntityList : List<DocumentEntity>
    {
    }
}
