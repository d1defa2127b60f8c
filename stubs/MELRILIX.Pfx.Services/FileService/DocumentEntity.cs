// Stand-in for the file service's recent-document contracts (MELRILIX.Pfx.Document.Services.FileService.DocumentEntity and DocumentEntityList).
namespace MELRILIX.Pfx.Document.Services.FileService
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using MELRILIX.Pfx.Services.InMemory;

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

        /// <summary>
        /// The store's record of the entry's file (a copy) with the entry's entity fields; when the store does not hold
        /// the file, the file's metadata as far as the entry carries it.
        /// </summary>
        public Metadata ToMetadata()
        {
            Metadata metadata = ServiceStore.Read(() => ServiceStore.Copy(ServiceStore.Files.FirstOrDefault(f => f.FileGUID == this.FileGuid)))
                ?? new Metadata { FileGUID = this.FileGuid ?? Guid.Empty, FileDiscussion = this.FileDiscussion };
            metadata.FirmIntID = this.FirmIntID;
            metadata.EntityType = EntityTypeCodes.ToCode(this.EntityType);
            metadata.EntityIntID = this.EntityIntID;
            metadata.EntityID = this.EntityID;
            metadata.EntityName = this.EntityName;
            metadata.EntityGuid = this.EntityGuid;
            metadata.OfficeGuid = this.OfficeGuid;
            metadata.BusinessUnitGuid = this.BusinessUnitGuid;
            metadata.HasClientPortal = this.HasClientPortal;
            return metadata;
        }
    }

    public class DocumentEntityList : List<DocumentEntity>
    {
    }
}
