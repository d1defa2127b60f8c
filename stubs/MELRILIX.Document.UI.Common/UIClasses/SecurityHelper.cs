// Stand-in for MELRILIX.Document.UI.Common.UIClasses.SecurityHelper: the signed-in user's permissions and the account's licences.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    using System.Collections.Generic;
    using Melrilix.ProSystemFx.Security;

    /// <summary>
    /// Permissions are those the host grants the signed-in user (GrantedPermissions, empty until the host fills it).
    /// Licences are not permissions: every "is this account licensed for ..." answer is false.
    /// </summary>
    public static partial class SecurityHelper
    {
        private static readonly HashSet<PfxPermission> Granted = new HashSet<PfxPermission>();

        /// <summary>The permissions of the signed-in user; the host (or a test) fills this set.</summary>
        public static ISet<PfxPermission> GrantedPermissions
        {
            get { return Granted; }
        }

        public static bool HasPermission(PfxPermission permission)
        {
            lock (Granted)
            {
                return permission != null && Granted.Contains(permission);
            }
        }

        /// <summary>The account holds no integrated portal licence here.</summary>
        public static bool IsAccountLicensedForIntegratedPortal()
        {
            return false;
        }

        /// <summary>The account holds no document SaaS licence here.</summary>
        public static bool IsAccountLicensedForDocumentSAAS()
        {
            return false;
        }
    }
}
