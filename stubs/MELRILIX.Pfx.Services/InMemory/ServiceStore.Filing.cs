// The stand-in's own in-memory server: the firm's document types, years and the storage folders of entities (no real counterpart).
namespace MELRILIX.Pfx.Services.InMemory
{
    using System.Collections.Generic;
    using MELRILIX.Pfx.Document.Services.AdminService;
    using MELRILIX.Pfx.Document.Services.ClientService;

    public static partial class ServiceStore
    {
        /// <summary>The firm's document types (AdminServiceClient.GetFileTypes).</summary>
        public static List<FileType> FileTypes { get; } = NewList<FileType>();

        /// <summary>The firm's years (AdminServiceClient.GetYears).</summary>
        public static List<Year> Years { get; } = NewList<Year>();

        /// <summary>The storage folders of each entity (ClientServiceClient.GetEntityFolders).</summary>
        public static List<EntityFolder> EntityFolders { get; } = NewList<EntityFolder>();
    }

    /// <summary>One storage folder of one entity.</summary>
    public class EntityFolder
    {
        public EntityType EntityType { get; set; }

        public long EntityIntID { get; set; }

        public EntityFolderDetail Folder { get; set; }
    }
}
