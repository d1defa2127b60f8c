// Stand-in for MELRILIX.Document.UI.Common.UIClasses.EntityHelper: the firm and non-clients, and the entity types of the entity file lookup.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    using MELRILIX.Pfx.Document.Services.AdminService;
    using MELRILIX.Pfx.Services.InMemory;
    using ResourceCommon = Melrilix.Document.Ui.Resources.Common;

    public static partial class EntityHelper
    {
        /// <summary>The firm itself, as an entity.</summary>
        public static EntityList GetFirms(long firmIntID)
        {
            return ServiceStore.GetEntities(firmIntID, EntityType.Firm).ToCustomList<Entity, EntityList>();
        }

        /// <summary>The firm's non-clients.</summary>
        public static EntityList GetNonclients(long firmIntID)
        {
            return ServiceStore.GetEntities(firmIntID, EntityType.NonClient).ToCustomList<Entity, EntityList>();
        }

        /// <summary>
        /// The kinds of entity a picker offers under the given root (firm, office, business unit, client, staff,
        /// non-client), each named by its resource name. The root may still be unknown (null); this stand-in offers
        /// the same kinds whatever the root and the flag.
        /// </summary>
        public static EntityList GetEntityComboItems(Entity rootEntity, bool option)
        {
            EntityList items = new EntityList();
            items.Add(ComboItem(EntityType.Firm, ResourceCommon.Const_Entity_Firm));
            items.Add(ComboItem(EntityType.Office, ResourceCommon.Const_Entity_Office));
            items.Add(ComboItem(EntityType.BusinessUnit, ResourceCommon.Const_Entity_BU));
            items.Add(ComboItem(EntityType.Client, ResourceCommon.Const_Entity_Client));
            items.Add(ComboItem(EntityType.Staff, ResourceCommon.Const_Entity_Staff));
            items.Add(ComboItem(EntityType.NonClient, ResourceCommon.Const_Entity_Nonclient));
            return items;
        }

        private static Entity ComboItem(EntityType entityType, string name)
        {
            return new Entity { EntityType = entityType, Name = name, DisplayName = name, DisplayNameWithID = name };
        }
    }
}
