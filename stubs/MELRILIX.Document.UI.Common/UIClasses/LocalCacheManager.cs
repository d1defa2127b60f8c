// Stand-in for MELRILIX.Document.UI.Common.UIClasses.LocalCacheManager: the client's own folders on this machine.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    using System.IO;

    public static partial class LocalCacheManager
    {
        /// <summary>The folder where files wait to be added to the firm's files (created when first asked for).</summary>
        public static string DraftsFolderpath
        {
            get
            {
                string folder = Path.Combine(Path.GetTempPath(), "MELRILIX.Document", "Drafts");
                Directory.CreateDirectory(folder);
                return folder;
            }
        }
    }
}
