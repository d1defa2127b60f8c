// Stand-in for the recently used staff and clients operations of the remote document service (MELRILIX.Pfx.Document.Services.FileService.DocumentServiceClient).
namespace MELRILIX.Pfx.Document.Services.FileService
{
    using System.Linq;
    using MELRILIX.Pfx.Services.InMemory;

    public partial class DocumentServiceClient
    {
        /// <summary>
        /// The entities the signed-in user worked with lately (<see cref="ServiceStore.RecentStaffsClientsOfSignedInUser"/>):
        /// all of them for ResultType.All, otherwise those of the entity kind the result type names (Client, Staff,
        /// NonClient, BusinessUnit, under any of their spellings).
        /// </summary>
        public RecentStaffClientEntityList GetRecentStaffsClients(ResultType resultType)
        {
            this.EnsureOpen();
            return ServiceStore.Read(() => ServiceStore.CopyAll<RecentStaffClientEntity, RecentStaffClientEntityList>(
                ServiceStore.RecentStaffsClientsOfSignedInUser.Where(e => resultType == ResultType.All || Kind(e.EntityType) == Kind(resultType))));
        }

        /// <summary>
        /// Puts the firm's stored entity (<see cref="ServiceStore.Entities"/>) first on the signed-in user's recent list
        /// (<see cref="ServiceStore.RecentStaffsClientsOfSignedInUser"/>), in place of its earlier entry; an entity the
        /// store does not hold is not put on.
        /// </summary>
        public void SaveRecentEntities(RecentEntities recentEntities)
        {
            this.EnsureOpen();
            RecentEntities saved = ServiceStore.Copy(recentEntities);
            ServiceStore.Change(() =>
            {
                AdminService.Entity entity = ServiceStore.Entities.FirstOrDefault(e =>
                    e.FirmIntID == saved.FirmIntID && e.EntityIntID == saved.EntityIntID && Kind((EntityType)(int)e.EntityType) == Kind(saved.EntityType));
                if (entity == null)
                {
                    return;
                }

                ServiceStore.RecentStaffsClientsOfSignedInUser.RemoveAll(r => r.EntityIntID == saved.EntityIntID && Kind(r.EntityType) == Kind(saved.EntityType));
                ServiceStore.RecentStaffsClientsOfSignedInUser.Insert(0, new RecentStaffClientEntity
                {
                    EntityType = saved.EntityType,
                    EntityIntID = entity.EntityIntID,
                    EntityID = entity.EntityID,
                    EntityName = entity.Name,
                    EntityGuid = entity.EntityGuid,
                    OfficeGuid = entity.OfficeGuid,
                    BusinessUnitGuid = entity.BusinessUnitGuid,
                    HasClientPortal = ServiceStore.PortalMaps.Any(p => p.EntityIntID == entity.EntityIntID && Kind(saved.EntityType) == p.EntityType.ToString()),
                });
            });
        }

        private static string Kind(EntityType entityType)
        {
            return entityType == EntityType.Nonclient ? "NonClient" : entityType == EntityType.Employee ? "Staff" : entityType.ToString();
        }

        private static string Kind(ResultType resultType)
        {
            // A kind's spellings are one value, which ToString may give under any of them: the kind goes by the value.
            switch (resultType)
            {
                case ResultType.Client:
                    return "Client";
                case ResultType.NonClient:
                    return "NonClient";
                case ResultType.Staff:
                    return "Staff";
                case ResultType.BusinessUnit:
                    return "BusinessUnit";
                default:
                    return resultType.ToString();
            }
        }
    }
}
