// Stand-in for the product's resource strings (Plugin): each key returns its own name.

namespace Melrilix.Document.Ui.Resources
{
    public static class Plugin
    {
        public static string FirmPlugin_Msg_GetPortalMapFailed { get { return "FirmPlugin_Msg_GetPortalMapFailed"; } }
        public static string StaffPlugin_Msg_GetUsersFailed { get { return "StaffPlugin_Msg_GetUsersFailed"; } }
    }
}
