// The stand-in's own in-memory server: the firm's organisational entities (no real counterpart).
namespace MELRILIX.Pfx.Services.InMemory
{
    using System.Collections.Generic;
    using MELRILIX.Pfx.Document.Services.AdminService;

    public static partial class ServiceStore
    {
        /// <summary>The offices, business units, staff and clients of the firms (read by EntityHelper).</summary>
        public static List<Entity> Entities { get; } = NewList<Entity>();

        /// <summary>Copies of the stored entities of one firm and one kind, in stored order.</summary>
        public static List<Entity> GetEntities(long firmIntID, EntityType entityType)
        {
            return Read(() => CopyAll<Entity, List<Entity>>(Entities.FindAll(e => e.FirmIntID == firmIntID && e.EntityType == entityType)));
        }
    }
}
