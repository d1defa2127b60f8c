// Stand-in for the entity folder and portal map operations of the remote client service (MELRILIX.Pfx.Document.Services.ClientService.ClientServiceClient).
namespace MELRILIX.Pfx.Document.Services.ClientService
{
    using System.Linq;
    using MELRILIX.Pfx.Services.InMemory;

    public partial class ClientServiceClient
    {
        /// <summary>
        /// The storage areas of the entity's folder tree (<see cref="ServiceStore.EntityFolders"/> of that entity type and
        /// entity), each with its own copy of its folder list.
        /// </summary>
        public EntityFolderList GetFolders(EntityType entityType, long entityIntID)
        {
            this.EnsureOpen();
            return ServiceStore.Read(() =>
            {
                EntityFolderList folders = new EntityFolderList();
                foreach (EntityFolder stored in ServiceStore.EntityFolders.Where(f => f.EntityType == entityType && f.EntityIntID == entityIntID))
                {
                    EntityFolder folder = ServiceStore.Copy(stored);
                    folder.EntityFolderDetails = stored.EntityFolderDetails == null ? null : stored.EntityFolderDetails.Select(d => d.Clone()).ToList();
                    folders.Add(folder);
                }

                return folders;
            });
        }

        /// <summary>The portal of the entity (<see cref="ServiceStore.PortalMaps"/>); null when it has none.</summary>
        public PortalMap GetPortalMapByFirmIntIDEntityIntID(EntityType entityType, long entityIntID)
        {
            this.EnsureOpen();
            return ServiceStore.Read(() => ServiceStore.Copy(ServiceStore.PortalMaps.FirstOrDefault(p => p.EntityType == entityType && p.EntityIntID == entityIntID)));
        }
    }
}
