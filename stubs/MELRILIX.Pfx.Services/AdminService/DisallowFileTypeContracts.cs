// Stand-in for the admin service's disallowed file type contracts (MELRILIX.Pfx.Document.Services.AdminService.DisallowFileType, DisallowFileTypeList).
namespace MELRILIX.Pfx.Document.Services.AdminService
{
    using System.Collections.Generic;

    /// <summary>
    /// A file extension the firm does not allow, with a flag for each kind of entity it is refused for.
    /// </summary>
    public class DisallowFileType
    {
        public long FirmIntID { get; set; }

        /// <summary>The extension, with or without its leading dot (".exe", "exe").</summary>
        public string FileType { get; set; }

        public bool FirmFlg { get; set; }

        public bool OfficeFlg { get; set; }

        public bool StaffFlg { get; set; }

        public bool BusinessUnitFlg { get; set; }

        public bool ClientFlg { get; set; }

        public bool NonClientFlg { get; set; }
    }

    public class DisallowFileTypeList : List<DisallowFileType>
    {
    }
}
