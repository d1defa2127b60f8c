// Stand-in for the file service's DocumentEntity contract: the picture a recent entity is shown with.
namespace MELRILIX.Pfx.Document.Services.FileService
{
    public partial class DocumentEntity
    {
        public string FileStatusImage { get; set; }
    }
}
