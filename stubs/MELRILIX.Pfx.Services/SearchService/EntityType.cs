// Stand-in for the search service's entity type enumeration (MELRILIX.Pfx.Document.Services.SearchService.EntityType).
namespace MELRILIX.Pfx.Document.Services.SearchService
{
    /// <summary>
    /// The kind of entity, folder or file a search, a favourite or a tree node stands for. A kind the file service also
    /// names has the same value there (the module casts between the services' entity types). The capital spellings the
    /// module also uses, and NonClientFolder, which the non-client tree sends, name the same kind.
    /// </summary>
    public enum EntityType
    {
        Undefined,
        Firm,
        FIRM = Firm,
        FIRMBADGE = 3,
        Office,
        OFFICE = Office,
        OFFICEBADGE = 6,
        BusinessUnit,
        BUSINESSUNIT = BusinessUnit,
        BusinessUnitFile = 9,
        Staff,
        STAFF = Staff,
        StaffFile = 12,
        StaffGroup,
        Employee,
        User,
        Client,
        CLIENT = Client,
        ClientFile = 18,
        ClientGroup,
        Clientless,
        NonClient,
        NONCLIENT = NonClient,
        NonClientFile = 23,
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
