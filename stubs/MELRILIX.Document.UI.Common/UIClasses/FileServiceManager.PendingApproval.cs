// Stand-in for the pending approval operations of MELRILIX.Document.UI.Common.UIClasses.FileServiceManager: the document UI's front to the file service.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using MELRILIX.Pfx.Document.Services.AdminService;
    using MELRILIX.Pfx.Document.Services.ClientService;
    using MELRILIX.Pfx.Document.Services.FileService;
    using Microsoft.Win32;
    using EntityType = MELRILIX.Pfx.Document.Services.AdminService.EntityType;

    public static partial class FileServiceManager
    {
        /// <summary>The firm's file of that FileGUID, or null.</summary>
        public static Metadata GetDocumentByFileGUID(Guid fileGuid)
        {
            using (DocumentServiceClient client = new DocumentServiceClient("DocumentServiceEndpoint"))
            {
                return client.GetDocumentByFileGUID(fileGuid);
            }
        }

        /// <summary>
        /// Fetches a zip a download left on the server (by the path the download returned). The progress callback,
        /// when given, is told the number of bytes once the zip is here.
        /// </summary>
        public static Stream DownloadDocument(string filePath, Action<long> progress)
        {
            using (DocumentServiceClient client = new DocumentServiceClient("DocumentFileTransferServiceEndpoint"))
            {
                Stream content = client.DownloadCompressedDocument(Path.GetFileName(filePath));
                if (progress != null)
                {
                    progress(content.Length);
                }

                return content;
            }
        }
        /// <summary>The firm's files of the given FileGUIDs that exist.</summary>
        public static MetadataList GetMetadataByFileGuids(BindingList<Guid> fileGuids)
        {
            using (DocumentServiceClient client = new DocumentServiceClient("DocumentServiceEndpoint"))
            {
                return client.GetMetadataByFileGuids(fileGuids);
            }
        }

        /// <summary>The firm's document types.</summary>
        public static FileTypeList GetFileTypes()
        {
            using (AdminServiceClient client = new AdminServiceClient())
            {
                return client.GetFileTypes();
            }
        }

        /// <summary>The firm's years.</summary>
        public static YearList GetYears()
        {
            using (AdminServiceClient client = new AdminServiceClient())
            {
                return client.GetYears();
            }
        }

        /// <summary>The firm's file classes (the same for every entity here).</summary>
        public static FileClassList GetClasses(long firmIntID, EntityType entityType, long entityIntID)
        {
            using (AdminServiceClient client = new AdminServiceClient())
            {
                return client.GetByFirmIntID();
            }
        }

        /// <summary>The storage folders of the entity.</summary>
        public static EntityFolderList GetFolders(EntityType entityType, long entityIntID)
        {
            using (ClientServiceClient client = new ClientServiceClient())
            {
                return client.GetEntityFolders(entityType, entityIntID);
            }
        }

        /// <summary>
        /// The folder of the entity's folders that the given folder GUID names or, with an empty GUID, the one made
        /// from the given template; its path and image come back through the ref parameters. Null when none matches.
        /// </summary>
        public static EntityFolderDetail ParseFolders(string entityName, EntityType entityType, EntityFolderList folders, Guid folderGuid, long templateIntID, ref string folderPath, ref string folderImageUri, string subFolderPath)
        {
            EntityFolderDetail folder = (folders ?? new EntityFolderList()).FirstOrDefault(f =>
                folderGuid != Guid.Empty ? f.FolderGuid == folderGuid : f.TemplateIntID == templateIntID);
            if (folder != null)
            {
                folderPath = folder.FullFolderPath;
                folderImageUri = folder.FolderImageFilePath;
            }

            return folder;
        }

        /// <summary>
        /// When a file filed now expires: the retention counted from today, or, for calendar retention, from the end
        /// of the file's year (the current year when it has none). No retention (0): never (null).
        /// </summary>
        public static DateTime? GetExpiryDate(short retention, MELRILIX.Pfx.Document.Services.AdminService.PeriodType periodType, DateTime? fromDate, RetentionType retentionType, short year)
        {
            if (retention <= 0)
            {
                return null;
            }

            DateTime start = fromDate ?? DateTime.Today;
            if (retentionType == RetentionType.Calendar)
            {
                start = new DateTime(year > 0 ? year : DateTime.Today.Year, 12, 31);
            }

            switch (periodType)
            {
                case MELRILIX.Pfx.Document.Services.AdminService.PeriodType.PeriodTypeDaily:
                    return start.AddDays(retention);
                case MELRILIX.Pfx.Document.Services.AdminService.PeriodType.PeriodTypeMonthly:
                    return start.AddMonths(retention);
                case MELRILIX.Pfx.Document.Services.AdminService.PeriodType.PeriodTypeWeekly:
                    return start.AddDays(7 * retention);
                case MELRILIX.Pfx.Document.Services.AdminService.PeriodType.Permanent:
                    return null;
                default:
                    return start.AddYears(retention);
            }
        }

        /// <summary>Asks the user where to save a file; empty when the user cancels.</summary>
        public static string GetFilePathFromUser(string fileName)
        {
            SaveFileDialog dialog = new SaveFileDialog { FileName = fileName, OverwritePrompt = true };
            return dialog.ShowDialog() == true ? dialog.FileName : string.Empty;
        }

        /// <summary>Asks the user for a folder; empty when the user cancels.</summary>
        public static string GetFolderPathFromUser(string description)
        {
            OpenFolderDialog dialog = new OpenFolderDialog { Title = description };
            return dialog.ShowDialog() == true ? dialog.FolderName : string.Empty;
        }

        /// <summary>The file name itself when the folder has no such file, otherwise "name (n).ext" with the first free n.</summary>
        public static string GetNextAvailableFileName(string folderPath, string fileName)
        {
            string candidate = fileName;
            for (int n = 1; File.Exists(Path.Combine(folderPath, candidate)); n++)
            {
                candidate = string.Format(CultureInfo.InvariantCulture, "{0} ({1}){2}", Path.GetFileNameWithoutExtension(fileName), n, Path.GetExtension(fileName));
            }

            return candidate;
        }
    }
}
