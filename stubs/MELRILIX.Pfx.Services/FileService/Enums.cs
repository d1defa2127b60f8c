// Stand-in for the file service's enumerations (namespace MELRILIX.Pfx.Document.Services.FileService).
namespace MELRILIX.Pfx.Document.Services.FileService
{
    /// <summary>The kind of entity a file belongs to, as the file service names it. A kind the search service also names has the same value there
    /// (the module casts between the services' entity types). FIRM names the firm, as there.</summary>
    public enum EntityType
    {
        Firm = 1,
        FIRM = Firm,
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

    /// <summary>
    /// What an entry of a document list stands for. An entity kind's spellings (the kind, its folders, its folders and
    /// files) are one value.
    /// </summary>
    public enum ResultType
    {
        All,
        File,
        Document,
        Recent,
        CheckOut,
        Client,
        ClientFolder = Client,
        ClientFoldersAndFiles = Client,
        NonClient = 8,
        Nonclient = NonClient,
        NonClientFolder = NonClient,
        NonClientFoldersAndFiles = NonClient,
        Staff = 12,
        StaffFolder = Staff,
        StaffFoldersAndFiles = Staff,
        BusinessUnit = 15,
        BusinessUnitFolder = BusinessUnit,
        BusinessUnitFoldersAndFiles = BusinessUnit,
    }
}
