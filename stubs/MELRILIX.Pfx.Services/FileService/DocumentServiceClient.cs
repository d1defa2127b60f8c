// Stand-in for the generated client of the remote document (file) service (MELRILIX.Pfx.Document.Services.FileService.DocumentServiceClient).
namespace MELRILIX.Pfx.Document.Services.FileService
{
    using System.Linq;
    using MELRILIX.Pfx.Services.InMemory;

    /// <summary>Works on <see cref="ServiceStore"/>; opens no connection.</summary>
    public partial class DocumentServiceClient : ServiceClientBase
    {
        /// <summary>Takes the endpoint configuration name ("DocumentServiceEndpoint", ...) and opens nothing.</summary>
        public DocumentServiceClient(string endpointConfigurationName)
            : base(endpointConfigurationName)
        {
        }

        /// <summary>
        /// The signed-in user's recent list (recent files and checked-out files together, told apart by ResultType).
        /// Entries of external clients come only when <paramref name="includeExternalClients"/> is true.
        /// </summary>
        public DocumentEntityList GetRecentFiles(bool includeExternalClients)
        {
            this.EnsureOpen();
            return ServiceStore.Read(() => ServiceStore.CopyAll<DocumentEntity, DocumentEntityList>(
                ServiceStore.RecentFilesOfSignedInUser.Where(d => includeExternalClients || d.EntityType != EntityType.ExternalClient)));
        }
    }
}
