// Stand-in for the file lookups and compressed-file download of the remote document service (MELRILIX.Pfx.Document.Services.FileService.DocumentServiceClient).
namespace MELRILIX.Pfx.Document.Services.FileService
{
    using System;
    using System.IO;
    using System.Linq;
    using MELRILIX.Pfx.Services.InMemory;

    public partial class DocumentServiceClient
    {
        /// <summary>The firm's file of that FileGUID (not deleted), or null when there is none.</summary>
        public Metadata GetDocumentByFileGUID(Guid fileGuid)
        {
            this.EnsureOpen();
            return ServiceStore.Read(() => ServiceStore.Copy(ServiceStore.Files.FirstOrDefault(f => f.FileGUID == fileGuid && f.FileStatus != 'D')));
        }

        /// <summary>The firm's files of the given FileGUIDs that exist (not deleted), in the order asked.</summary>
        public MetadataList GetMetadataByFileGuids(System.Collections.Generic.IEnumerable<Guid> fileGuids)
        {
            this.EnsureOpen();
            return ServiceStore.Read(() =>
            {
                MetadataList found = new MetadataList();
                foreach (Guid fileGuid in fileGuids ?? Enumerable.Empty<Guid>())
                {
                    Metadata file = ServiceStore.Files.FirstOrDefault(f => f.FileGUID == fileGuid && f.FileStatus != 'D');
                    if (file != null)
                    {
                        found.Add(ServiceStore.Copy(file));
                    }
                }

                return found;
            });
        }

        /// <summary>The bytes of a zip a download left on the server; a name the server does not hold is refused.</summary>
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
                throw new FileNotFoundException("BL_File_Invalid", fileName);
            }

            return new MemoryStream(content, false);
        }
    }
}
