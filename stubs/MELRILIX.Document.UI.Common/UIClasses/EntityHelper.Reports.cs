// Stand-in for MELRILIX.Document.UI.Common.UIClasses.EntityHelper: the firm's offices, business units and clients.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    using MELRILIX.Pfx.Document.Services.AdminService;
    using MELRILIX.Pfx.Services.InMemory;

    /// <summary>Reads the firm's entities from the stand-in's in-memory server.</summary>
    public static partial class EntityHelper
    {
        /// <summary>The firm's offices.</summary>
        public static EntityList GetOffices(long firmIntID)
        {
            return ServiceStore.GetEntities(firmIntID, EntityType.Office).ToCustomList<Entity, EntityList>();
        }

        /// <summary>The firm's business units (each names its office in ParentIntID).</summary>
        public static EntityList GetBusinessUnits(long firmIntID)
        {
            return ServiceStore.GetEntities(firmIntID, EntityType.BusinessUnit).ToCustomList<Entity, EntityList>();
        }

        /// <summary>The firm's clients.</summary>
        public static EntityList GetClients(long firmIntID)
        {
            return ServiceStore.GetEntities(firmIntID, EntityType.Client).ToCustomList<Entity, EntityList>();
        }
    }
}
