// Stand-in for the download of a server-side zip by the remote document file transfer service (MELRILIX.Pfx.Document.Services.FileService.DocumentServiceClient); the client's FileServiceManager.DownloadDocument calls it.
namespace MELRILIX.Pfx.Document.Services.FileService
{
    using System.IO;
    using MELRILIX.Pfx.Services.InMemory;

    public partial class DocumentServiceClient
    {
        /// <summary>
        /// The bytes of a zip a download left on the server (by the ZipFilePath it answered), as a stream;
        /// FileNotFoundException when there is none.
        /// </summary>
        public Stream DownloadCompressedDocument(string fileName)
        {
            this.EnsureOpen();
            byte[] content = ServiceStore.Read(() =>
            {
                byte[] bytes;
                return ServiceStore.CompressedDocuments.TryGetValue(fileName ?? string.Empty, out bytes) ? bytes : null;
            });
            if (content == null)
            {
                throw new FileNotFoundException("No such compressed document on the server.", fileName);
            }

            return new MemoryStream(content, false);
        }
    }
}
