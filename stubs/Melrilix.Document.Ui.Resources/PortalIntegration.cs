// Stand-in for the product's resource strings (PortalIntegration): each key returns its own name.

namespace Melrilix.Document.Ui.Resources
{
    public static class PortalIntegration
    {
        public static string PortalIntegration_Title_FileApproval { get { return "PortalIntegration_Title_FileApproval"; } }
    }
}
