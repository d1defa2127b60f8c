// Stand-in for the file service's record state enumeration (MELRILIX.Pfx.Document.Services.FileService.EntityMode).
namespace MELRILIX.Pfx.Document.Services.FileService
{
    /// <summary>What happened to a record on the client side, or that it is a placeholder.</summary>
    public enum EntityMode
    {
        Update,
        UPDATED,
        Modified,
        Edited,
        Deleted,
        DELETED,
        NotAvailableDummy,
    }
}
