// Stand-in for the file service's per-file permissions (MELRILIX.Pfx.Document.Services.FileService.FilePermission).
namespace MELRILIX.Pfx.Document.Services.FileService
{
    /// <summary>A right on one file that the server checks.</summary>
    public enum FilePermission
    {
        checkout,
    }
}
