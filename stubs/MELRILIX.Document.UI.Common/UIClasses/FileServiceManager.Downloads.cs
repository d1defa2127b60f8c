// Stand-in for MELRILIX.Document.UI.Common.UIClasses.FileServiceManager (downloads): the target folder, the download of a server zip and free file names.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    using System.Globalization;
    using System.IO;
    using MELRILIX.Pfx.Document.Services.FileService;

    public static partial class FileServiceManager
    {
        /// <summary>Asks the user for a folder (UI thread only); empty when the user cancels.</summary>
        public static string GetFolderPathFromUser(string description)
        {
            Microsoft.Win32.OpenFolderDialog dialog = new Microsoft.Win32.OpenFolderDialog { Title = description };
            return dialog.ShowDialog() == true ? dialog.FolderName : string.Empty;
        }

        /// <summary>
        /// The content of a zip a download left on the server, from the file transfer service at the endpoint
        /// (null: the default one).
        /// </summary>
        public static Stream DownloadDocument(string fileName, string endpointName)
        {
            using (DocumentServiceClient client = new DocumentServiceClient(endpointName ?? "DocumentFileTransferServiceEndpoint"))
            {
                return client.DownloadCompressedDocument(fileName);
            }
        }

        /// <summary>
        /// <paramref name="fileName"/> when the folder has no file of that name, otherwise the name with the first
        /// free " (n)" before its extension.
        /// </summary>
        public static string GetNextAvailableFileName(string folderPath, string fileName)
        {
            string name = Path.GetFileNameWithoutExtension(fileName);
            string extension = Path.GetExtension(fileName);
            string candidate = fileName;
            for (int n = 1; File.Exists(Path.Combine(folderPath, candidate)); n++)
            {
                candidate = string.Format(CultureInfo.InvariantCulture, "{0} ({1}){2}", name, n, extension);
            }

            return candidate;
        }
    }
}
