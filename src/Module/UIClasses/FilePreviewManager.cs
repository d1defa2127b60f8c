namespace MELRILIX.Document.UI.DocumentCentral.Module.UIClasses
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.IO.Compression;
    using System.Linq;

    using MELRILIX.Document.UI.Common;
    using MELRILIX.Document.UI.Common.UIClasses;
    using MELRILIX.Document.UI.DocumentCentral.Interface.Entities;
    using MELRILIX.Pfx.Document.Services.FileService;

    /// <summary>
    /// Previews a file that is not yet a managed file of the firm: a file pending approval or a ShareSafe file.
    /// </summary>
    public static class FilePreviewManager
    {
        /// <summary>
        /// Downloads the first document of the state into a folder of its own under the temporary folder and opens
        /// it read-only with the program registered for its type. Errors are left to the caller.
        /// </summary>
        /// <param name="stateInfo">The state whose first document (FileGUID and Name) is previewed.</param>
        /// <param name="isPendingApprovalFile">True: the copy pending approval on the portal is downloaded.</param>
        /// <param name="isShareSafeFile">True: the file is downloaded from ShareSafe.</param>
        public static void PreviewFile(StateInfo stateInfo, bool isPendingApprovalFile, bool isShareSafeFile)
        {
            Metadata document = stateInfo.Documents[0];
            string previewFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            string previewFilePath = Path.Combine(previewFolder, Path.GetFileName(document.Name));
            Directory.CreateDirectory(previewFolder);

            if (isShareSafeFile)
            {
                // For a single file ShareSafe sends the file itself.
                using (DocumentServiceClient client = new DocumentServiceClient("DocumentFileTransferServiceEndpoint"))
                using (Stream fileStream = client.DownloadFilesFromShareSafe(new guidList { document.FileGUID }))
                using (Stream previewStream = File.Create(previewFilePath))
                {
                    fileStream.CopyTo(previewStream);
                }
            }
            else
            {
                // The file service puts the file into a zip on the server, which is fetched and then deleted.
                using (DocumentServiceClient client = new DocumentServiceClient("DocumentServiceEndpoint"))
                {
                    FileDownloadResultInfo download = client.DownloadFiles(new BindingList<Guid> { document.FileGUID },
                        new FileDownloadData { DownloadUnApprovedVersionFromPortal = isPendingApprovalFile, CheckPermission = true, WriteFileAudit = true });
                    FileDownloadResult result = download.FileDownloadResults.First();
                    if (result.Result != Result.Success || !download.HasZipFile)
                        throw new DocumentUIException(CommonHelper.GetServiceResourceMessage(result.ErrorMessage));

                    using (Stream zipStream = FileServiceManager.DownloadDocument(download.ZipFilePath, null))
                    using (ZipArchive zip = new ZipArchive(zipStream, ZipArchiveMode.Read))
                    {
                        zip.Entries[0].ExtractToFile(previewFilePath);
                    }
                    client.DeleteCompressedDocument(Path.GetFileName(download.ZipFilePath));
                }
            }

            File.SetAttributes(previewFilePath, File.GetAttributes(previewFilePath) | FileAttributes.ReadOnly);
            Process.Start(new ProcessStartInfo(previewFilePath) { UseShellExecute = true });
        }
    }
}
