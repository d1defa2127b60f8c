// Stand-in for the entity folder lookup of the remote client service (MELRILIX.Pfx.Document.Services.ClientService.ClientServiceClient).
namespace MELRILIX.Pfx.Document.Services.ClientService
{
    using System.Linq;
    using MELRILIX.Pfx.Services.InMemory;
    using EntityType = MELRILIX.Pfx.Document.Services.AdminService.EntityType;

    public partial class ClientServiceClient
    {
        /// <summary>The storage folders of one entity.</summary>
        public EntityFolderList GetEntityFolders(EntityType entityType, long entityIntID)
        {
            this.EnsureOpen();
            return ServiceStore.Read(() => ServiceStore.CopyAll<EntityFolderDetail, EntityFolderList>(ServiceStore.EntityFolders
                .Where(f => f.EntityType == entityType && f.EntityIntID == entityIntID)
                .Select(f => f.Folder)));
        }
    }
}
