// Stand-in for Melrilix.ProSystemFx.Security.PfxPermission: one permission a signed-in user may hold.
namespace Melrilix.ProSystemFx.Security
{
    /// <summary>
    /// A permission is known by its single instance (Permissions.ProSystemfxDocument.....Instance()); two checks of
    /// the same permission get the same object.
    /// </summary>
    public sealed class PfxPermission
    {
        private readonly string path;

        internal PfxPermission(string path)
        {
            this.path = path;
        }

        public override string ToString()
        {
            return this.path;
        }
    }
}
