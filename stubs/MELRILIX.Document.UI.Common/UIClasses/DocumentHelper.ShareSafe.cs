// Stand-in for MELRILIX.Document.UI.Common.UIClasses.DocumentHelper (continued): whether a user has full rights in the firm.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    using System;
    using System.Linq;
    using MELRILIX.Pfx.Document.Services.AdminService;

    public static partial class DocumentHelper
    {
        /// <summary>
        /// Whether the user is one of the firm's administrators: the signed-in user's own record, or else the firm's
        /// user list from the admin service.
        /// </summary>
        public static bool IsUserWithfullRights(Guid userGuid)
        {
            User user = SignedInUser;
            if (user == null || user.UserGuid != userGuid)
            {
                using (AdminServiceClient client = new AdminServiceClient())
                {
                    user = client.GetUserByFirmIntID().FirstOrDefault(u => u.UserGuid == userGuid);
                }
            }

            return user != null && user.AdminFlg;
        }
    }
}
