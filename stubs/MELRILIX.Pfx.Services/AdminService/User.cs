// Stand-in for the admin service's user contracts (MELRILIX.Pfx.Document.Services.AdminService.User and UserList).
namespace MELRILIX.Pfx.Document.Services.AdminService
{
    using System;
    using System.Collections.Generic;

    /// <summary>A staff member who signs in to the document system.</summary>
    public class User
    {
        public long UserIntID { get; set; }

        public Guid UserGuid { get; set; }

        /// <summary>The sign-in name.</summary>
        public string UserID { get; set; }

        public string DisplayName { get; set; }

        public string EmailAddress { get; set; }

        public long FirmIntID { get; set; }

        /// <summary>True for a firm administrator.</summary>
        public bool AdminFlg { get; set; }
    }

    public class UserList : List<User>
    {
    }
}
