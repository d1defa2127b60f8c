// Stand-in for the members the left navigation bar uses of MELRILIX.Document.UI.Common.UIClasses (DocumentHelper, EntityHelper, LocalCacheManager).
namespace MELRILIX.Document.UI.Common.UIClasses
{
    using System.IO;
    using MELRILIX.Pfx.Document.Services.AdminService;
    using MELRILIX.Pfx.Services.InMemory;

    public static partial class DocumentHelper
    {
        /// <summary>Whether this is a Canadian installation (clients are also found by tax id); this stand-in's is not.</summary>
        public static bool IsCanadaInstall
        {
            get { return false; }
        }
    }

    public static partial class EntityHelper
    {
        /// <summary>
        /// Brings the client's copy of the firm's entities up to date. The stand-in keeps no copy: every read goes to
        /// the in-memory server, so there is nothing to bring up to date.
        /// </summary>
        public static void DoIncrementalSync(long firmIntID)
        {
        }
    }

    public static partial class LocalCacheManager
    {
        /// <summary>The user's temporary folder (created when first asked for).</summary>
        public static string UserTempFolderPath
        {
            get
            {
                string folder = Path.Combine(Path.GetTempPath(), "MELRILIX.Document", "Temp");
                Directory.CreateDirectory(folder);
                return folder;
            }
        }
    }
}
