// Stand-in for the pending approval lookups of MELRILIX.Document.UI.Common.UIClasses.CacheManager: data of the firm kept for the session.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    using System.Collections.Generic;
    using MELRILIX.Pfx.Document.Services.AdminService;
    using MELRILIX.Pfx.Document.Services.SearchService;

    public static partial class CacheManager
    {
        private static readonly Dictionary<long, PortalCustomEntity> PortalEntities = new Dictionary<long, PortalCustomEntity>();

        /// <summary>The entity behind each portal of the firm, by PortalIntID; the host (or a test) fills it at sign-in.</summary>
        public static IDictionary<long, PortalCustomEntity> PortalCustomEntities
        {
            get { return PortalEntities; }
        }

        /// <summary>The entity behind the portal, or null when the cache holds none.</summary>
        public static PortalCustomEntity GetPortalCustomEntity(long portalIntID)
        {
            lock (PortalEntities)
            {
                PortalCustomEntity entity;
                return PortalEntities.TryGetValue(portalIntID, out entity) ? entity : null;
            }
        }

        /// <summary>The layouts the signed-in user saved for the grid page.</summary>
        public static UserSearchDetails GetUserSearchDetailsForFileList(GridLayoutPages gridLayoutPage)
        {
            User user = DocumentHelper.GetUser();
            using (SearchServiceClient client = new SearchServiceClient("SearchServiceEndpoint"))
            {
                return client.GetUserSearchDetails(user.FirmIntID, user.UserIntID, gridLayoutPage);
            }
        }
        private static readonly UserOption SignedInUserOption = new UserOption { IsShowSuccessPrompt = true };

        /// <summary>The firm's configuration.</summary>
        public static FirmConfiguration GetFirmConfiguration()
        {
            using (AdminServiceClient client = new AdminServiceClient())
            {
                return client.GetFirmConfigurationByFirmIntID();
            }
        }

        /// <summary>The signed-in user's options (success prompts are shown).</summary>
        public static UserOption GetUserOption()
        {
            return SignedInUserOption;
        }
    }
}
