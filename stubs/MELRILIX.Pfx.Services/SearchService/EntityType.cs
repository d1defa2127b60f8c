// Stand-in for the search service's entity type enumeration (MELRILIX.Pfx.Document.Services.SearchService.EntityType).
namespace MELRILIX.Pfx.Document.Services.SearchService
{
    /// <summary>
    /// The kind of entity, folder or file a search, a favourite or a tree node stands for. A kind the file service also
    /// names has the same value there (the module casts between the services' entity types). NonClientFolder, which the
    /// non-client tree sends, is the non-client.
    /// </summary>
    public enum EntityType
    {
        Undefined,
        Firm,
        FIRM,
        FIRMBADGE,
        Office,
        OFFICE,
        OFFICEBADGE,
        BusinessUnit,
        BUSINESSUNIT,
        BusinessUnitFile,
        Staff,
        STAFF,
        StaffFile,
        StaffGroup,
        Employee,
        User,
        Client,
        CLIENT,
        ClientFile,
        ClientGroup,
        Clientless,
        NonClient,
        NONCLIENT,
        NonClientFile,
        Company = 25,
        Individual,
        Engagement,
        Matter,
        General,
        ExpectedDocuments,
        Documents,
        ProcessDocument,
        Folder,
        File,
        Task,
        Security,
        Confidential,
        Disclosure,
        ExternalClient = 100,
        Container = 102,
        RecentTabDocuments = 103,
        NonClientFolder = NonClient,
    }
}
