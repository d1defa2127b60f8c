// Stand-in for the shared helpers the left navigation bar uses from MELRILIX.Document.UI.Common.UIClasses (CacheManager, EntityHelper, FileServiceManager, UserOption, entity type conversions).
namespace MELRILIX.Document.UI.Common.UIClasses
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.IO.Compression;
    using System.Linq;
    using MELRILIX.Pfx.Document.Services.AdminService;
    using MELRILIX.Pfx.Document.Services.ClientService;
    using MELRILIX.Pfx.Document.Services.SearchService;
    using MELRILIX.Pfx.Services.InMemory;
    using AdminEntityType = MELRILIX.Pfx.Document.Services.AdminService.EntityType;
    using FileEntityType = MELRILIX.Pfx.Document.Services.FileService.EntityType;
    using SearchEntityType = MELRILIX.Pfx.Document.Services.SearchService.EntityType;

    /// <summary>
    /// The signed-in user's options. A new copy is read for each caller; changes stay in it until the caller sends
    /// the list option state to the admin service.
    /// </summary>
    public class UserOption
    {
        public UserOption()
        {
            IsShowSuccessPrompt = true;
        }

        /// <summary>Whether a message confirms each operation that succeeded (true unless the user turned it off).</summary>
        public bool IsShowSuccessPrompt { get; set; }

        public ArchieveFileOption DndArchiveFile { get; set; }

        public OutlookFileOption DndOutlookFile { get; set; }

        /// <summary>The list-option sections that are open.</summary>
        public ListOptionState LeftNavListOption { get; set; }

        public bool IsClientListOptionOpen
        {
            get { return (this.LeftNavListOption & ListOptionState.Client) != 0; }
        }

        public bool IsStaffListOptionOpen
        {
            get { return (this.LeftNavListOption & ListOptionState.Staff) != 0; }
        }

        public bool IsNonClientListOptionOpen
        {
            get { return (this.LeftNavListOption & ListOptionState.NonClient) != 0; }
        }

        public bool IsBusinessUnitListOptionOpen
        {
            get { return (this.LeftNavListOption & ListOptionState.BusinessUnit) != 0; }
        }

        /// <summary>Records a section as open or not open.</summary>
        public void UpdateListOption(ListOptionState listOptionState, bool isOpen)
        {
            this.LeftNavListOption = isOpen ? this.LeftNavListOption | listOptionState : this.LeftNavListOption & ~listOptionState;
        }
    }

    /// <summary>
    /// The client's cache of firm and user data. The stand-in keeps no cache of its own: every read goes to the
    /// in-memory server, so there is nothing stale to drop.
    /// </summary>
    public static partial class CacheManager
    {
        /// <summary>The firm's configuration (a new one with every flag off when none is stored).</summary>
        public static FirmConfiguration GetFirmConfiguration()
        {
            using (AdminServiceClient client = new AdminServiceClient())
            {
                return client.GetFirmConfigurationByFirmIntID() ?? new FirmConfiguration();
            }
        }

        /// <summary>The signed-in user's options as the server holds them.</summary>
        public static UserOption GetUserOption()
        {
            return ServiceStore.Read(() => new UserOption
            {
                DndArchiveFile = ServiceStore.ArchiveFileOptionOfSignedInUser,
                DndOutlookFile = ServiceStore.OutlookFileOptionOfSignedInUser,
                LeftNavListOption = ServiceStore.ListOptionStateOfSignedInUser,
            });
        }

        /// <summary>The signed-in user's grid layouts of the page and saved searches.</summary>
        public static UserSearchDetails GetUserSearchDetailsForFileList(GridLayoutPages gridLayoutPage)
        {
            long userIntID = DocumentHelper.GetUser().UserIntID;
            return ServiceStore.Read(() => new UserSearchDetails
            {
                SearchGridLayoutInfo = ServiceStore.CopyAll<SearchGridLayout, SearchGridLayoutList>(
                    ServiceStore.SearchGridLayouts.Where(l => l.UserIntID == userIntID && l.GridLayoutPage == gridLayoutPage)),
                SavedSearches = ServiceStore.CopyAll<SavedSearch, SavedSearchList>(ServiceStore.SavedSearches.Where(s => s.UserIntID == userIntID)),
            });
        }

        /// <summary>Drops a deleted saved search from the cache; the stand-in keeps none (see the class).</summary>
        public static void RemoveSavedSearch(long savedSearchIntID)
        {
        }
    }

    /// <summary>File and folder helpers of the upload paths.</summary>
    public static partial class FileServiceManager
    {
        /// <summary>The file types the firm does not allow.</summary>
        public static DisallowFileTypeList GetDiallowedFileTypes()
        {
            return ServiceStore.Read(() => ServiceStore.CopyAll<DisallowFileType, DisallowFileTypeList>(ServiceStore.DisallowFileTypes));
        }

        /// <summary>The signed-in user's options.</summary>
        public static UserOption GetUserOption()
        {
            return CacheManager.GetUserOption();
        }

        /// <summary>
        /// True when the file's extension is among the firm's disallowed types for the entity kind
        /// ('F' firm, 'O' office, 'B' business unit, 'S' staff, 'C' client, 'N' non-client).
        /// </summary>
        public static bool IsFileTypeDisallowed(long firmIntID, char entityType, string fileName, DisallowFileTypeList disallowFileTypeList)
        {
            string extension = Path.GetExtension(fileName ?? string.Empty).TrimStart('.');
            return (disallowFileTypeList ?? new DisallowFileTypeList()).Any(d =>
                d.FirmIntID == firmIntID
                && string.Equals((d.FileType ?? string.Empty).TrimStart('.'), extension, StringComparison.OrdinalIgnoreCase)
                && Applies(d, char.ToUpperInvariant(entityType)));
        }

        private static bool Applies(DisallowFileType disallowFileType, char entityType)
        {
            switch (entityType)
            {
                case 'F':
                    return disallowFileType.FirmFlg;
                case 'O':
                    return disallowFileType.OfficeFlg;
                case 'B':
                    return disallowFileType.BusinessUnitFlg;
                case 'S':
                    return disallowFileType.StaffFlg;
                case 'C':
                    return disallowFileType.ClientFlg;
                case 'N':
                    return disallowFileType.NonClientFlg;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Unpacks a zip archive into a new temporary folder and returns the paths of its files. The stand-in cannot
        /// take mail files or other archives apart.
        /// </summary>
        public static List<string> GetChildFileNames(string fileName)
        {
            if (!string.Equals(Path.GetExtension(fileName), ".zip", StringComparison.OrdinalIgnoreCase))
            {
                throw new NotSupportedException("The stand-in unpacks zip archives only.");
            }

            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            ZipFile.ExtractToDirectory(fileName, folder);
            return Directory.GetFiles(folder, "*", SearchOption.AllDirectories).ToList();
        }

        /// <summary>
        /// The folders of the entity's portal. Asked only for an account licensed for the integrated portal, which no
        /// account is here.
        /// </summary>
        public static List<PortalFolderDetail> GetPortalFolders(AdminEntityType entityType, long entityIntID)
        {
            throw new NotSupportedException("The account holds no integrated portal licence.");
        }
    }

    /// <summary>Conversions between the services' entity types and their one-letter codes.</summary>
    public static partial class EntityTypeExtensions
    {
        /// <summary>'F' firm, 'O' office, 'B' business unit, 'S' staff, 'C' client, 'E' external client, 'N' non-client; '\0' otherwise.</summary>
        public static char ToChar(this AdminEntityType entityType)
        {
            switch (entityType)
            {
                case AdminEntityType.Firm:
                    return 'F';
                case AdminEntityType.Office:
                    return 'O';
                case AdminEntityType.BusinessUnit:
                    return 'B';
                case AdminEntityType.Staff:
                    return 'S';
                case AdminEntityType.Client:
                    return 'C';
                case AdminEntityType.ExternalClient:
                    return 'E';
                case AdminEntityType.NonClient:
                    return 'N';
                default:
                    return default(char);
            }
        }

        /// <summary>The one-letter code of a search service entity type (as for the admin service's); '\0' for a kind without one.</summary>
        public static char ToChar(this SearchEntityType entityType)
        {
            return EntityTypeCodes.ToCode(entityType);
        }

        /// <summary>The admin service's entity type of a one-letter code (All for an unknown code).</summary>
        public static AdminEntityType ConvertCharToAdminEntityType(this char entityType)
        {
            switch (char.ToUpperInvariant(entityType))
            {
                case 'F':
                    return AdminEntityType.Firm;
                case 'O':
                    return AdminEntityType.Office;
                case 'B':
                    return AdminEntityType.BusinessUnit;
                case 'S':
                    return AdminEntityType.Staff;
                case 'C':
                    return AdminEntityType.Client;
                case 'E':
                    return AdminEntityType.ExternalClient;
                case 'N':
                    return AdminEntityType.NonClient;
                default:
                    return AdminEntityType.All;
            }
        }

        /// <summary>The file service's entity type of a one-letter code (General for an unknown code).</summary>
        public static FileEntityType ToEntityType(this char entityType)
        {
            return EntityTypeCodes.ToFileServiceEntityType(entityType);
        }
    }
}
