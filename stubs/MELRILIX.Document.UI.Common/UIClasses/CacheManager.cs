// Stand-in for MELRILIX.Document.UI.Common.UIClasses.CacheManager: what the client keeps of the signed-in user's settings and the portals.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    using System.Collections.Generic;

    public static partial class CacheManager
    {
        private static readonly Dictionary<long, PortalCustomEntity> portalCustomEntities = new Dictionary<long, PortalCustomEntity>();

        /// <summary>The entity each portal belongs to, by the portal's id; the host (or a test) fills it.</summary>
        public static IDictionary<long, PortalCustomEntity> PortalCustomEntities
        {
            get { return portalCustomEntities; }
        }

        /// <summary>The entity of the portal; null when the portal is not known.</summary>
        public static PortalCustomEntity GetPortalCustomEntity(long portalIntID)
        {
            PortalCustomEntity entity;
            return portalCustomEntities.TryGetValue(portalIntID, out entity) ? entity : null;
        }
    }
}
