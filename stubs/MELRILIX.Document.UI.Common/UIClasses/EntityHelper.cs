// Stand-in for MELRILIX.Document.UI.Common.UIClasses.EntityHelper: the firm's entities for the pickers of the views.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;
    using MELRILIX.Pfx.Document.Services.AdminService;

    public static partial class EntityHelper
    {
        /// <summary>The firm's staff (each staff member is one of the firm's users), by display name.</summary>
        public static BindingList<Entity> GetStaffs(long firmIntID)
        {
            using (AdminServiceClient client = new AdminServiceClient())
            {
                return new BindingList<Entity>(client.GetUserByFirmIntID()
                    .Where(u => u.FirmIntID == firmIntID)
                    .OrderBy(u => u.DisplayName)
                    .Select(u => new Entity
                    {
                        EntityType = EntityType.Staff,
                        EntityIntID = u.UserIntID,
                        EntityID = u.UserID,
                        EntityGuid = u.UserGuid,
                        Name = u.DisplayName,
                        DisplayName = u.DisplayName,
                        DisplayNameWithID = string.Format(CultureInfo.CurrentCulture, "{0} ({1})", u.DisplayName, u.UserID),
                        FirmIntID = u.FirmIntID,
                    })
                    .ToList());
            }
        }
    }
}
