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
        /// NonClient, BusinessUnit).
        /// </summary>
        public RecentStaffClientEntityList GetRecentStaffsClients(ResultType resultType)
        {
            this.EnsureOpen();
            return ServiceStore.Read(() => ServiceStore.CopyAll<RecentStaffClientEntity, RecentStaffClientEntityList>(
                ServiceStore.RecentStaffsClientsOfSignedInUser.Where(e => resultType == ResultType.All || Kind(e.EntityType) == Kind(resultType))));
        }

        /// <summary>
        /// Puts the entity on its user's recent list (<see cref="ServiceStore.SavedRecentEntities"/>), in place of the
        /// entry of the same firm, user, entity type and entity.
        /// </summary>
        public void SaveRecentEntities(RecentEntities recentEntities)
        {
            this.EnsureOpen();
            RecentEntities saved = ServiceStore.Copy(recentEntities);
            ServiceStore.Change(() =>
            {
                ServiceStore.SavedRecentEntities.RemoveAll(s =>
                    s.FirmIntID == saved.FirmIntID && s.UserIntID == saved.UserIntID && s.EntityType == saved.EntityType && s.EntityIntID == saved.EntityIntID);
                ServiceStore.SavedRecentEntities.Add(saved);
            });
        }

        private static string Kind(EntityType entityType)
        {
            return entityType == EntityType.Nonclient ? "NonClient" : entityType == EntityType.Employee ? "Staff" : entityType.ToString();
        }

        private static string Kind(ResultType resultType)
        {
            return resultType == ResultType.Nonclient ? "NonClient" : resultType.ToString();
        }
    }
}
