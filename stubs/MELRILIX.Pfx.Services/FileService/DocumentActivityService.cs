// Stand-in for the document activity service's client (namespace MELRILIX.Pfx.Document.Services.DocumentActivityService).
namespace MELRILIX.Pfx.Document.Services.DocumentActivityService
{
    using MELRILIX.Pfx.Services.InMemory;

    /// <summary>The document activity service. CloudPurgeRestorePresenter only imports the namespace, so it has no operation.</summary>
    public class DocumentActivityServiceClient : ServiceClientBase
    {
        public DocumentActivityServiceClient()
            : base(null)
        {
        }
    }
}
