// Stand-in for the portal licence and activation service clients (MELRILIX.Pfx.Portal.Services.PortalLicenseService, .PortalActivationService).
namespace MELRILIX.Pfx.Portal.Services.PortalLicenseService
{
    using MELRILIX.Pfx.Services.InMemory;

    /// <summary>
    /// The portal licence service. No file of the module calls an operation of it (ModuleController only imports the
    /// namespace), so it has none; any licence question put to this stand-in is to be answered "not licensed".
    /// </summary>
    public class PortalLicenseServiceClient : ServiceClientBase
    {
        public PortalLicenseServiceClient()
            : base(null)
        {
        }
    }
}

namespace MELRILIX.Pfx.Portal.Services.PortalActivationService
{
    using MELRILIX.Pfx.Services.InMemory;

    /// <summary>The portal activation service. ModuleController only imports the namespace, so it has no operation.</summary>
    public class PortalActivationServiceClient : ServiceClientBase
    {
        public PortalActivationServiceClient()
            : base(null)
        {
        }
    }
}
