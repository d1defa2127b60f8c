// Stand-in for the portal services' user contracts (namespaces Melrilix.Pfx.Portal.Services and Melrilix.Pfx.Portal.Services.PortalAdmin).
namespace Melrilix.Pfx.Portal.Services
{
    /// <summary>A portal user who has never signed in (a row of the portal users never logged in report).</summary>
    public class UserNotLoggedIn
    {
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
