// Stand-in for MELRILIX.Document.UI.Common.UIClasses.FileServiceManager: file transfers and file choices of the document views.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    using System;
    using System.Globalization;
    using System.IO;
    using Microsoft.Win32;
    using MELRILIX.Pfx.Document.Services.FileService;
    using MELRILIX.Pfx.Services.InMemory;

    public static partial class FileServiceManager
    {
        /// <summary>
        /// The firm's file record with this GUID (from the file service); null when the firm has no such file.
        /// </summary>
        public static Metadata GetDocumentByFileGUID(Guid fileGuid)
        {
            using (DocumentServiceClient client = new DocumentServiceClient("DocumentServiceEndpoint"))
            {
                return client.GetDocumentByFileGUID(fileGuid);
            }
        }

        /// <summary>
        /// The zip the server prepared under this path, as a stream. No caller follows the transfer's progress:
        /// <paramref name="progress"/> is null.
        /// </summary>
        public static Stream DownloadDocument(string zipFilePath, IProgress<long> progress)
        {
            byte[] content;
            if (!ServiceStore.CompressedDocuments.TryGetValue(zipFilePath ?? string.Empty, out content))
            {
                throw new DocumentUIException(string.Format(CultureInfo.CurrentCulture, "The file {0} is not on the server.", zipFilePath));
            }

            return new MemoryStream(content, false);
        }

        /// <summary>The path the user chose to save the file under; empty when the user cancelled (UI thread only).</summary>
        public static string GetFilePathFromUser(string fileName)
        {
            SaveFileDialog dialog = new SaveFileDialog { FileName = fileName };
            return dialog.ShowDialog() == true ? dialog.FileName : string.Empty;
        }

        /// <summary>The folder the user chose; empty when the user cancelled (UI thread only).</summary>
        public static string GetFolderPathFromUser(string description)
        {
            OpenFolderDialog dialog = new OpenFolderDialog { Title = description };
            return dialog.ShowDialog() == true ? dialog.FolderName : string.Empty;
        }

        /// <summary>
        /// The file name, or when the folder already holds a file of that name, the first free "name (n).ext".
        /// </summary>
        public static string GetNextAvailableFileName(string folderPath, string fileName)
        {
            string name = Path.GetFileNameWithoutExtension(fileName);
            string extension = Path.GetExtension(fileName);
            string candidate = fileName;
            for (int number = 1; File.Exists(Path.Combine(folderPath, candidate)); number++)
            {
                candidate = string.Format(CultureInfo.InvariantCulture, "{0} ({1}){2}", name, number, extension);
            }

            return candidate;
        }
    }
}
