// Stand-in for the file service's enumerations (namespace MELRILIX.Pfx.Document.Services.FileService).
namespace MELRILIX.Pfx.Document.Services.FileService
{
    /// <summary>The kind of entity a file belongs to, as the file service names it.</summary>
    public enum EntityType
    {
        Firm,
        FIRM,
        Office,
        BusinessUnit,
        Staff,
        Employee,
        Client,
        ExternalClient,
        NonClient,
        Nonclient,
        Clientless,
        Container,
        Engagement,
        Matter,
        General,
        ExpectedDocuments,
        RecentTabDocuments,
    }

    /// <summary>What an entry of a document list stands for.</summary>
    public enum ResultType
    {
        All,
        File,
        Document,
        Recent,
        CheckOut,
        Client,
        ClientFolder,
        ClientFoldersAndFiles,
        NonClient,
        Nonclient,
        NonClientFolder,
        NonClientFoldersAndFiles,
        Staff,
        StaffFolder,
        StaffFoldersAndFiles,
        BusinessUnit,
        BusinessUnitFolder,
        BusinessUnitFoldersAndFiles,
    }
}
