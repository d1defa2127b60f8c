// Stand-in for the filing operations of the remote admin service (MELRILIX.Pfx.Document.Services.AdminService.AdminServiceClient).
namespace MELRILIX.Pfx.Document.Services.AdminService
{
    using System;
    using System.Linq;
    using MELRILIX.Pfx.Services.InMemory;

    public partial class AdminServiceClient
    {
        /// <summary>The firm's tax mappings.</summary>
        public TaxMappingList GetTaxMappingByFirmIntID()
        {
            this.EnsureOpen();
            return ServiceStore.Read(() => ServiceStore.CopyAll<TaxMapping, TaxMappingList>(ServiceStore.TaxMappings));
        }

        /// <summary>
        /// The default properties of the folder: those stored for this template, template folder, entity type and
        /// entity (a portal's entity, PortalCustom, by the entity id alone), or else for the template and template folder
        /// alone (an entry of <see cref="ServiceStore.FolderDefaults"/> without an entity). With none stored the answer is an
        /// empty DefaultMetadata (FirmIntID 0).
        /// </summary>
        public DefaultMetadata GetDefaultMetaDataByEntity(long templateIntID, Guid folderTemplateDetailGuid, EntityType entityType, long entityIntID)
        {
            this.EnsureOpen();
            return ServiceStore.Read(() =>
            {
                FolderDefaultMetadata entry = ServiceStore.FolderDefaults
                    .Where(d => d.TemplateIntID == templateIntID && d.FolderTemplateDetailGuid == folderTemplateDetailGuid)
                    .Where(d => !d.EntityIntID.HasValue || (d.EntityIntID == entityIntID && (d.EntityType == entityType || entityType == EntityType.PortalCustom)))
                    .OrderByDescending(d => d.EntityIntID.HasValue)
                    .FirstOrDefault();
                return entry == null ? new DefaultMetadata() : ServiceStore.Copy(entry.DefaultMetadata);
            });
        }
    }
}
