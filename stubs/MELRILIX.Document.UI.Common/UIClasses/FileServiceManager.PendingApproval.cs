// Stand-in for the pending approval operations of MELRILIX.Document.UI.Common.UIClasses.FileServiceManager: the document UI's front to the file service.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    using System;
    using System.IO;
    using MELRILIX.Pfx.Document.Services.FileService;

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
    }
}
