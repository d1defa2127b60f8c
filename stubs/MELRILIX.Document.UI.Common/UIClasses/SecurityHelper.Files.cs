// Stand-in for MELRILIX.Document.UI.Common.UIClasses.SecurityHelper (file operations): whether the signed-in user may do an operation on a file.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    using System.Linq;
    using MELRILIX.Document.UI.Common.UIEntities;
    using MELRILIX.Pfx.Document.Services.FileService;

    public static partial class SecurityHelper
    {
        /// <summary>
        /// True when the host granted the signed-in user the operation's file permission, named
        /// "FileOperation.&lt;operation&gt;" in GrantedPermissions (a PfxPermission of that name). The stand-in keeps no per-entity rights, so the
        /// answer is the same for every file.
        /// </summary>
        public static bool HasPermission(Metadata metadata, FileOperation operation)
        {
            string name = "FileOperation." + operation;
            lock (Granted)
            {
                return metadata != null && Granted.Any(p => p.ToString() == name);
            }
        }
    }
}
