// Stand-in for Melrilix.ProSystemFx.Security.PfxPermission: one permission a signed-in user may hold.
namespace Melrilix.ProSystemFx.Security
{
    using System.Collections.Generic;

    /// <summary>
    /// A permission is known by its single instance (Permissions.ProSystemfxDocument.....Instance(), or Named for the
    /// file operations and file permissions); two checks of the same permission get the same object.
    /// </summary>
    public sealed class PfxPermission
    {
        private static readonly Dictionary<string, PfxPermission> Instances = new Dictionary<string, PfxPermission>();
        private readonly string path;

        private PfxPermission(string path)
        {
            this.path = path;
        }

        /// <summary>The one permission of the name, such as "FileOperation.Delete" or "FilePermission.checkout".</summary>
        public static PfxPermission Named(string path)
        {
            lock (Instances)
            {
                PfxPermission permission;
                if (!Instances.TryGetValue(path, out permission))
                {
                    permission = new PfxPermission(path);
                    Instances.Add(path, permission);
                }

                return permission;
            }
        }

        public override string ToString()
        {
            return this.path;
        }
    }
}
