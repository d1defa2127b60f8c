// Stand-in for MELRILIX.Document.UI.Common.UIClasses.CommonHelper (continued): the name of an entity the left navigation bar selects.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    using MELRILIX.Pfx.Document.Services.AdminService;
    using MELRILIX.Pfx.Services.InMemory;
    using FileEntityType = MELRILIX.Pfx.Document.Services.FileService.EntityType;

    public static partial class CommonHelper
    {
        /// <summary>The name of the signed-in firm's entity of this kind and id; empty when there is none.</summary>
        public static string GetEntityName(FileEntityType entityType, long entityIntID)
        {
            Entity entity = ServiceStore.GetEntities(DocumentHelper.GetFirmIntID(), (EntityType)entityType).Find(e => e.EntityIntID == entityIntID);
            return entity == null ? string.Empty : entity.Name;
        }
    }
}
