// Stand-in for the pending approval operations of MELRILIX.Document.UI.Common.UIClasses.FileServiceManager: the document UI's front to the file service.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    using System;
    using System.Collections.Generic;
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
            EntityFolderDetail folder = (folders ?? new EntityFolderList()).SelectMany(area => area.EntityFolderDetails ?? new List<EntityFolderDetail>()).FirstOrDefault(f =>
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



    }
}
