// Stand-in for the portal licence module (MELRILIX.Document.UI.PortalLicense: Interface.Loader, Interface.IPortalLicenseRenewalService, Services.PortalLicenseRenewalService).
namespace MELRILIX.Document.UI.PortalLicense.Interface
{
    using MELRILIX.Document.UI.PortalLicense.Services;
    using Microsoft.Practices.CompositeUI;

    /// <summary>The portal licence checks the views ask for before a portal operation.</summary>
    public interface IPortalLicenseRenewalService
    {
        /// <summary>Whether the account's portal licence has an issue to resolve first.</summary>
        bool HasPortalLicenseIssues();

        /// <summary>Asks the user to resolve the issue; true when the portal operation may go ahead.</summary>
        bool ResolvePortalLicense();

        /// <summary>Asks the user at sign-in to resolve the issue.</summary>
        void ResolvePortalLicenseForLogin();
    }

    /// <summary>Loads the portal licence module into a work item.</summary>
    public static class Loader
    {
        /// <summary>Registers the licence renewal service with the work item, once.</summary>
        public static void LoadPortalLicenseModule(WorkItem workItem)
        {
            if (!workItem.Services.Contains<IPortalLicenseRenewalService>())
            {
                workItem.Services.Add<IPortalLicenseRenewalService>(new PortalLicenseRenewalService());
            }
        }
    }
}

namespace MELRILIX.Document.UI.PortalLicense.Services
{
    using MELRILIX.Document.UI.PortalLicense.Interface;

    /// <summary>No portal licence is held here: there is always an issue, and it is never resolved.</summary>
    public class PortalLicenseRenewalService : IPortalLicenseRenewalService
    {
        public bool HasPortalLicenseIssues()
        {
            return true;
        }

        public bool ResolvePortalLicense()
        {
            return false;
        }

        public void ResolvePortalLicenseForLogin()
        {
        }
    }
}
