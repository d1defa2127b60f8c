// Stand-in for MELRILIX.Document.UI.Common.UIClasses.SecurityHelper (permissions on an entity): whether the signed-in user holds a permission for one entity.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    using System;
    using Melrilix.ProSystemFx.Security;
    using EntityType = MELRILIX.Pfx.Document.Services.AdminService.EntityType;

    public static partial class SecurityHelper
    {
        /// <summary>
        /// True when the host granted the signed-in user the permission. The stand-in keeps no per-office,
        /// per-business-unit or per-entity rights, so the answer is the same for every entity.
        /// </summary>
        public static bool HasPermission(PfxPermission permission, Guid officeGuid, Guid businessUnitGuid, Guid entityGuid, EntityType entityType)
        {
            return HasPermission(permission);
        }
    }
}
