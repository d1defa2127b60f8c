// Stand-in for MELRILIX.Document.UI.Common.UIClasses.SecurityHelper (continued): a permission at an entity's scope.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    using System;
    using Melrilix.ProSystemFx.Security;
    using MELRILIX.Pfx.Document.Services.AdminService;

    public static partial class SecurityHelper
    {
        /// <summary>
        /// Whether the signed-in user holds the permission at the entity's office, business unit and entity. The host
        /// grants permissions for the whole firm here, so the answer is the same at every scope.
        /// </summary>
        public static bool HasPermission(PfxPermission permission, Guid officeGuid, Guid businessUnitGuid, Guid entityGuid, EntityType entityType)
        {
            return HasPermission(permission);
        }
    }
}
