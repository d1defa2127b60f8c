// Stand-in for MELRILIX.Document.UI.Common.UIClasses.CacheManager: what the client keeps of the signed-in user's settings and the portals.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    using System.Collections.Generic;
    using System.Linq;
    using MELRILIX.Pfx.Document.Services.SearchService;
    using MELRILIX.Pfx.Services.InMemory;

    public static partial class CacheManager
    {
        private static readonly UserOption userOption = new UserOption();
        private static readonly Dictionary<long, PortalCustomEntity> portalCustomEntities = new Dictionary<long, PortalCustomEntity>();

        /// <summary>The entity each portal belongs to, by the portal's id; the host (or a test) fills it.</summary>
        public static IDictionary<long, PortalCustomEntity> PortalCustomEntities
        {
            get { return portalCustomEntities; }
        }

        /// <summary>The signed-in user's options.</summary>
        public static UserOption GetUserOption()
        {
            return userOption;
        }

        /// <summary>The entity of the portal; null when the portal is not known.</summary>
        public static PortalCustomEntity GetPortalCustomEntity(long portalIntID)
        {
            PortalCustomEntity entity;
            return portalCustomEntities.TryGetValue(portalIntID, out entity) ? entity : null;
        }

        /// <summary>The grid layouts the signed-in user saved for the page.</summary>
        public static UserSearchDetails GetUserSearchDetailsForFileList(GridLayoutPages gridLayoutPage)
        {
            long userIntID = DocumentHelper.GetUser().UserIntID;
            SearchGridLayoutList layouts = new SearchGridLayoutList();
            layouts.AddRange(ServiceStore.SearchGridLayouts.Where(l => l.UserIntID == userIntID && l.GridLayoutPage == gridLayoutPage).ToList());

            return new UserSearchDetails { SearchGridLayoutInfo = layouts };
        }
    }

    /// <summary>The signed-in user's options.</summary>
    public class UserOption
    {
        public UserOption()
        {
            IsShowSuccessPrompt = true;
        }

        /// <summary>Whether a message confirms each operation that succeeded (true unless the user turned it off).</summary>
        public bool IsShowSuccessPrompt { get; set; }
    }

    /// <summary>The entity a portal belongs to.</summary>
    public class PortalCustomEntity
    {
        public System.Guid EntityGuid { get; set; }

        /// <summary>The entity's one-letter type code.</summary>
        public char EntityType { get; set; }
    }
}
