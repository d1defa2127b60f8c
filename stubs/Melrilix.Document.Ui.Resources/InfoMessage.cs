// Stand-in for the service's resource strings (Melrilix.Document.Service.Resources.InfoMessage, another assembly in the product): each key returns its own name.

namespace Melrilix.Document.Service.Resources
{
    public static class InfoMessage
    {
        public static string BL_File_Invalid { get { return "BL_File_Invalid"; } }
    }
}
