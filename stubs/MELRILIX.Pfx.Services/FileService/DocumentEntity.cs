// Stand-in for the file service's recent-document contracts (MELRILIX.Pfx.Document.Services.FileService.DocumentEntity and DocumentEntityList).
namespace MELRILIX.Pfx.Document.Services.FileService
{
    using System;
    using System.Collections.Generic;

    /// <summary>An entry of the signed-in user's recent list: a file recently opened, or checked out.</summary>
    public partial class DocumentEntity
    {
        public ResultType ResultType { get; set; }

        /// <summary>The file; null for an entry that stands for an entity (a recent client, ...).</summary>
        public Guid? FileGuid { get; set; }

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

        /// <summary>The file's discussion text.</summary>
        public string FileDiscussion { get; set; }

        /// <summary>The file's metadata as far as the entry carries it.</summary>
        public Metadata ToMetadata()
        {
            return new Metadata
            {
                FileGUID = this.FileGuid ?? Guid.Empty,
                FirmIntID = this.FirmIntID,
                EntityType = MELRILIX.Pfx.Services.InMemory.EntityTypeCodes.ToCode(this.EntityType),
                EntityIntID = this.EntityIntID,
                EntityID = this.EntityID,
                EntityName = this.EntityName,
                EntityGuid = this.EntityGuid,
                OfficeGuid = this.OfficeGuid,
                BusinessUnitGuid = this.BusinessUnitGuid,
                HasClientPortal = this.HasClientPortal,
                FileDiscussion = this.FileDiscussion,
            };
        }
    }

    public class DocumentEntityList : List<DocumentEntity>
    {
    }
}
