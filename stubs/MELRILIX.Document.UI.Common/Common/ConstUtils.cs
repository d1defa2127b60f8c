// Stand-in for MELRILIX.Document.UI.Common.ConstUtils: field names the views look saved grid layouts up by.
namespace MELRILIX.Document.UI.Common
{
    public static class ConstUtils
    {
        /// <summary>The pending approval grid's file count field: a saved layout holding it is that grid's.</summary>
        public const string FileCountDisplayFormat = "FileCountDisplayFormat";
    }
}
