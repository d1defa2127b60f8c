// The stand-in's own in-memory server: the firm, entity folders, portals, recent staff and clients, saved searches and list options of the left navigation bar (no real counterpart).
namespace MELRILIX.Pfx.Services.InMemory
{
    using System.Collections.Generic;
    using MELRILIX.Pfx.Document.Services.AdminService;
    using MELRILIX.Pfx.Document.Services.ClientService;
    using MELRILIX.Pfx.Document.Services.FileService;
    using MELRILIX.Pfx.Document.Services.SearchService;

    public static partial class ServiceStore
    {
        private static readonly bool LeftNavigationResets = OnClear(() =>
        {
            Firm = null;
            EntitySynchronizations = 0;
            ListOptionStateOfSignedInUser = ListOptionState.None;
            ArchiveFileOptionOfSignedInUser = ArchieveFileOption.UploadAsIs;
            OutlookFileOptionOfSignedInUser = OutlookFileOption.UploadAsIs;
        });

        /// <summary>The signed-in firm (AdminServiceClient.GetFirmByFirmIntID).</summary>
        public static Firm Firm { get; set; }

        /// <summary>The storage areas of the entities' folder trees (ClientServiceClient.GetFolders).</summary>
        public static List<EntityFolder> EntityFolders { get; } = NewList<EntityFolder>();

        /// <summary>The portals of the clients (ClientServiceClient.GetPortalMapByFirmIntIDEntityIntID).</summary>
        public static List<PortalMap> PortalMaps { get; } = NewList<PortalMap>();

        /// <summary>
        /// The entities the signed-in user worked with lately, newest first (DocumentServiceClient.GetRecentStaffsClients;
        /// SaveRecentEntities puts one on, DeleteRecentEntity takes them off).
        /// </summary>
        public static List<RecentStaffClientEntity> RecentStaffsClientsOfSignedInUser { get; } = NewList<RecentStaffClientEntity>();

        /// <summary>The saved searches (SearchServiceClient.DeleteSavedSearch).</summary>
        public static List<SavedSearch> SavedSearches { get; } = NewList<SavedSearch>();

        /// <summary>The file types the firm does not allow.</summary>
        public static List<DisallowFileType> DisallowFileTypes { get; } = NewList<DisallowFileType>();

        /// <summary>How many times the entities were asked to be synchronised (AdminServiceClient.SynchronizeEntities).</summary>
        public static int EntitySynchronizations { get; set; }

        /// <summary>The list-option sections the signed-in user has open (AdminServiceClient.UpdateListOptionState).</summary>
        public static ListOptionState ListOptionStateOfSignedInUser { get; set; }

        /// <summary>What the signed-in user has dropped archives do.</summary>
        public static ArchieveFileOption ArchiveFileOptionOfSignedInUser { get; set; }

        /// <summary>What the signed-in user has dropped mail files do.</summary>
        public static OutlookFileOption OutlookFileOptionOfSignedInUser { get; set; }
    }
}
