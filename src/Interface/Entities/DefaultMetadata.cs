using System;
using System.Collections.Generic;
using MELRILIX.Pfx.Document.Services.FileService;

namespace MELRILIX.Document.UI.DocumentCentral.Interface.Entities
{
    /// <summary>
    /// What the document services prefill when files are added: the firm, the user, the target entity and folder,
    /// and the files to add.
    /// </summary>
    public class DefaultMetadata
    {
        public long FirmIntID { get; set; }

        public long CurrentUserIntID { get; set; }

        public Guid CurrentUserGUID { get; set; }

        /// <summary>
        /// The target entity; 0 when no entity is fixed.
        /// </summary>
        public long EntityIntID { get; set; }

        /// <summary>
        /// The type of the target entity, in the enumeration of the service the caller took the entity from (the admin
        /// service's EntityType, or the search service's for a favourite); null when no entity is fixed.
        /// </summary>
        public Enum EntityType { get; set; }

        public Guid FolderGUID { get; set; }

        public Guid FolderTemplateDetailGuid { get; set; }

        /// <summary>
        /// Where the add was started.
        /// </summary>
        public SourceType Source { get; set; }

        /// <summary>
        /// Where dragged files come from.
        /// </summary>
        public SourceType DragDropSourceType { get; set; }

        /// <summary>
        /// Paths of the local files to add.
        /// </summary>
        public List<string> Files { get; set; }

        /// <summary>
        /// Paths of the files taken out of dropped archives or mails.
        /// </summary>
        public List<string> ChildFiles { get; set; }

        /// <summary>
        /// The ShareSafe files to add.
        /// </summary>
        public List<Metadata> ShareSafeFiles { get; set; }

        /// <summary>
        /// Whether the source files are deleted once they are uploaded.
        /// </summary>
        public bool? DeleteSourceAfterUpload { get; set; }
    }
}
