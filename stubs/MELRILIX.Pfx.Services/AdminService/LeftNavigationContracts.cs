// Stand-in for the admin service's firm, list option, upload option and disallowed file type contracts (MELRILIX.Pfx.Document.Services.AdminService).
namespace MELRILIX.Pfx.Document.Services.AdminService
{
    using System;
    using System.Collections.Generic;

    public class Firm
    {
        public long FirmIntID { get; set; }

        public Guid FirmGuid { get; set; }

        public string FirmName { get; set; }
    }

    /// <summary>
    /// Which list-option sections of the left navigation bar are open. The callers name a section both with and
    /// without "Open" (expanding records Client, collapsing clears OpenClient), so each pair names one flag.
    /// </summary>
    [System.Flags]
    public enum ListOptionState
    {
        None = 0,
        Client = 1,
        OpenClient = Client,
        Staff = 2,
        OpenStaff = Staff,
        NonClient = 4,
        OpenNonClient = NonClient,
        BusinessUnit = 8,
        OpenBU = BusinessUnit,
    }

    /// <summary>What happens to a dropped archive.</summary>
    public enum ArchieveFileOption
    {
        UploadAsIs,
        UploadIndividually,
        PromptToForUpload,
    }

    /// <summary>What happens to a dropped mail file.</summary>
    public enum OutlookFileOption
    {
        UploadAsIs,
        UploadIndividually,
    }

    /// <summary>A file type the firm does not allow for the entity kinds whose flag is set.</summary>
    public class DisallowFileType
    {
        public long FirmIntID { get; set; }

        /// <summary>The extension, with or without its dot (".exe" or "exe").</summary>
        public string FileType { get; set; }

        public bool FirmFlg { get; set; }

        public bool OfficeFlg { get; set; }

        public bool BusinessUnitFlg { get; set; }

        public bool StaffFlg { get; set; }

        public bool ClientFlg { get; set; }

        public bool NonClientFlg { get; set; }
    }

    public class DisallowFileTypeList : List<DisallowFileType>
    {
    }
}
