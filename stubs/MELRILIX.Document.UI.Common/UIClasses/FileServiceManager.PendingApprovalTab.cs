// Stand-in for the approval operations of MELRILIX.Document.UI.Common.UIClasses.FileServiceManager: expiry text, the folder breadcrumb and the previously approved copy.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.IO;
    using System.IO.Compression;
    using System.Linq;
    using ActiproSoftware.Windows.Controls.Navigation;
    using MELRILIX.Pfx.Document.Services.AdminService;
    using MELRILIX.Pfx.Document.Services.ClientService;
    using MELRILIX.Pfx.Document.Services.FileService;
    using FileEntityType = MELRILIX.Pfx.Document.Services.FileService.EntityType;
    using PeriodType = MELRILIX.Pfx.Document.Services.AdminService.PeriodType;

    public static partial class FileServiceManager
    {
        /// <summary>
        /// The expiry of a file filed now under a subclass, as text, with the date itself (null: never expires) left in
        /// <paramref name="expiryDate"/>. The date counts the effective retention as <see cref="GetExpiryDate"/> does;
        /// <paramref name="year"/> is the file's year as shown (empty or not a number: none).
        /// </summary>
        public static string GetExpiryDateDesc(short retention, short effectiveRetention, PeriodType periodType, DateTime? fromDate, RetentionType retentionType, string year, ref DateTime? expiryDate)
        {
            short fileYear;
            short.TryParse(year, NumberStyles.Integer, CultureInfo.InvariantCulture, out fileYear);
            expiryDate = GetExpiryDate(effectiveRetention, periodType, fromDate, retentionType, fileYear);
            if (expiryDate == null)
            {
                return Melrilix.Document.Ui.Resources.Module.AddFiles_Msg_PermanentFileExpiryDesc;
            }

            return string.Format(CultureInfo.CurrentCulture, "{0:d} ({1} {2})", expiryDate.Value, effectiveRetention, periodType);
        }

        /// <summary>
        /// The breadcrumb's root: the entity, with one item per folder of the entity (its Tag the folder). The item of the
        /// folder whose id is <paramref name="selectedFolderIntID"/>, or else the root, becomes the breadcrumb's selected item,
        /// and its name comes back in <paramref name="selectedFolderName"/>.
        /// </summary>
        public static BreadcrumbItem PopulateFolders(string entityName, FileEntityType entityType, EntityFolderList folders, ref Breadcrumb breadcrumb, long selectedFolderIntID, ref string selectedFolderName)
        {
            BreadcrumbItem root = new BreadcrumbItem { Header = entityName };
            BreadcrumbItem selected = root;
            foreach (EntityFolderDetail folder in (folders ?? new EntityFolderList()).SelectMany(area => area.EntityFolderDetails ?? new List<EntityFolderDetail>()))
            {
                BreadcrumbItem item = new BreadcrumbItem { Header = folder.Name, Tag = folder };
                root.Items.Add(item);
                if (selectedFolderIntID != 0 && folder.EntityFolderDetailIntID == selectedFolderIntID)
                {
                    selected = item;
                }
            }

            breadcrumb.SelectedItem = selected;
            selectedFolderName = selected == root ? string.Empty : ((EntityFolderDetail)selected.Tag).Name;
            return root;
        }

        /// <summary>
        /// Saves the firm's stored (last approved) copy of each file into a folder the user chooses, each under a free
        /// name; nothing when the user cancels. A file the service could not give is reported in a DocumentUIException
        /// after the others are saved.
        /// </summary>
        public static void DownloadPreviousVersionFileFromPortal(MetadataList documents)
        {
            SaveStoredCopies(documents, Melrilix.Document.Ui.Resources.Central.ProcPendingApproval_Msg_DownloadSelectedFile);
        }

        /// <summary>
        /// Saves the files the signed-in user may download (the service checks each one) into a folder the user
        /// chooses, as <see cref="DownloadPreviousVersionFileFromPortal"/> does.
        /// </summary>
        public static void DownloadPermittedFiles(MetadataList documents)
        {
            SaveStoredCopies(documents, "Download");
        }

        private static void SaveStoredCopies(MetadataList documents, string folderPrompt)
        {
            string folderPath = GetFolderPathFromUser(folderPrompt);
            if (string.IsNullOrEmpty(folderPath) || documents == null || documents.Count == 0)
            {
                return;
            }

            FileDownloadResultInfo download;
            using (DocumentServiceClient client = new DocumentServiceClient("DocumentServiceEndpoint"))
            {
                download = client.DownloadFiles(new BindingList<Guid>(documents.Select(d => d.FileGUID).ToList()), new FileDownloadData { DownloadUnApprovedVersionFromPortal = false, UseFileNameForCompression = true, CheckPermission = true, WriteFileAudit = true });
                if (download.HasZipFile)
                {
                    using (Stream zipStream = DownloadDocument(download.ZipFilePath, null))
                    using (ZipArchive zip = new ZipArchive(zipStream, ZipArchiveMode.Read))
                    {
                        foreach (ZipArchiveEntry entry in zip.Entries)
                        {
                            entry.ExtractToFile(Path.Combine(folderPath, GetNextAvailableFileName(folderPath, entry.Name)));
                        }
                    }

                    client.DeleteCompressedDocument(download.ZipFilePath);
                }
            }

            List<FileDownloadResult> failed = download.FileDownloadResults.Where(r => r.Result != Result.Success).ToList();
            if (failed.Count > 0)
            {
                throw new DocumentUIException(string.Join(Environment.NewLine, failed.Select(r => string.Format(CultureInfo.CurrentCulture, "{0} : [{1}]",
                    documents.First(d => d.FileGUID == r.FileGuid).Name, r.ErrorMessage.GetServiceResourceMessage()))));
            }
        }
    }
}
