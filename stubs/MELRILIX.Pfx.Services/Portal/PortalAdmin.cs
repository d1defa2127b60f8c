// Stand-in for the portal services' user contracts (namespaces Melrilix.Pfx.Portal.Services and Melrilix.Pfx.Portal.Services.PortalAdmin).
namespace Melrilix.Pfx.Portal.Services
{
    /// <summary>
    /// A portal user who has never signed in (a row of the portal users never logged in report, whose grid shows these
    /// fields as its columns; the report names the portal itself: the view does not match it against the portal list).
    /// </summary>
    public class UserNotLoggedIn
    {
        public long PortalIntID { get; set; }

        public string ClientIDSubID { get; set; }

        public string UserName { get; set; }

        public string EmailAddress { get; set; }
    }
}

namespace Melrilix.Pfx.Portal.Services.PortalAdmin
{
    using System.Collections.Generic;
    using Melrilix.Pfx.Portal.Services;

    public class UserNotLoggedInList : List<UserNotLoggedIn>
    {
    }
}
