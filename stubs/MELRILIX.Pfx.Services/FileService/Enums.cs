// Stand-in for the file service's enumerations (namespace MELRILIX.Pfx.Document.Services.FileService).
namespace MELRILIX.Pfx.Document.Services.FileService
{
    /// <summary>The kind of entity a file belongs to, as the file service names it. A kind the search service also names has the same value there
    /// (the module casts between the services' entity types).</summary>
    public enum EntityType
    {
        Firm = 1,
        FIRM = 2,
        Office = 4,
        BusinessUnit = 7,
        Staff = 10,
        Employee = 14,
        Client = 16,
        ExternalClient = 100,
        NonClient = 21,
        Nonclient = 101,
        Clientless = 20,
        Container = 102,
        Engagement = 27,
        Matter = 28,
        General = 29,
        ExpectedDocuments = 30,
        RecentTabDocuments = 103,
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
