// Stand-in for MELRILIX.Document.UI.Common.Associate: the log entry numbers of the UI areas.
namespace MELRILIX.Document.UI.Common
{
    public static class Associate
    {
        /// <summary>Log entry numbers of Document Central.</summary>
        public enum CentralUI
        {
            EntityFileLookup = 1
        }
    }
}
