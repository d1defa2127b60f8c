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
        /// "FileOperation.&lt;operation&gt;" in GrantedPermissions (PfxPermission.Named). The stand-in keeps no per-entity rights, so the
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

        /// <summary>Whether the signed-in user may do the operation on every one of the files.</summary>
        public static bool HasPermission(MetadataList metadataList, FileOperation operation)
        {
            return metadataList != null && metadataList.All(metadata => HasPermission(metadata, operation));
        }

        /// <summary>
        /// The server's answer whether the signed-in user holds the file permission on the file: the file must be on the
        /// server, and the host must have granted PfxPermission.Named("FilePermission.&lt;permission&gt;") (no per-file rights are kept here).
        /// </summary>
        public static bool HasServerSidePermission(System.Guid fileGuid, FilePermission permission)
        {
            string name = "FilePermission." + permission;
            if (FileServiceManager.GetDocumentByFileGUID(fileGuid) == null)
            {
                return false;
            }

            lock (Granted)
            {
                return Granted.Any(p => p.ToString() == name);
            }
        }
    }
}
