// Stand-in for the admin service's portal client contracts (namespace MELRILIX.Pfx.Document.Services.AdminService).
namespace MELRILIX.Pfx.Document.Services.AdminService
{
    using System.Collections.Generic;

    /// <summary>A client that has a portal.</summary>
    public class PortalClientInfo
    {
        /// <summary>The portal; the portal reports' "All" entry has 0.</summary>
        public long? PortalIntID { get; set; }

        /// <summary>The client number shown beside a portal in the reports.</summary>
        public string ClientID { get; set; }

        /// <summary>The client's name as the reports list and search it.</summary>
        public string ClientSortName { get; set; }
    }

    public class PortalClientInfoList : List<PortalClientInfo>
    {
    }
}
