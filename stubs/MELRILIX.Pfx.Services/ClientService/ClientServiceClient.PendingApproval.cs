// Stand-in for the entity folder lookup of the remote client service (MELRILIX.Pfx.Document.Services.ClientService.ClientServiceClient).
namespace MELRILIX.Pfx.Document.Services.ClientService
{
    using System.Linq;
    using MELRILIX.Pfx.Services.InMemory;
    using AdminEntityType = MELRILIX.Pfx.Document.Services.AdminService.EntityType;

    public partial class ClientServiceClient
    {
        /// <summary>
        /// The storage areas of one entity's folder tree (the admin service's entity type, matched by name in any case;
        /// a portal's entity, PortalCustom, by the entity id alone).
        /// </summary>
        public EntityFolderList GetEntityFolders(AdminEntityType entityType, long entityIntID)
        {
            this.EnsureOpen();
            return ServiceStore.Read(() => ServiceStore.CopyAll<EntityFolder, EntityFolderList>(ServiceStore.EntityFolders
                .Where(f => (entityType == AdminEntityType.PortalCustom || string.Equals(f.EntityType.ToString(), entityType.ToString(), System.StringComparison.OrdinalIgnoreCase))
                    && f.EntityIntID == entityIntID)));
        }
    }
}
