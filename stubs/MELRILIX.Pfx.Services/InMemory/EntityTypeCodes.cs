// The stand-in's own mapping between the one-letter entity type codes of the stored records and the services' entity type enumerations (no real counterpart).
namespace MELRILIX.Pfx.Services.InMemory
{
    using FileEntityType = MELRILIX.Pfx.Document.Services.FileService.EntityType;
    using SearchEntityType = MELRILIX.Pfx.Document.Services.SearchService.EntityType;

    /// <summary>
    /// The codes the store's records use: 'F' firm, 'O' office, 'B' business unit, 'S' staff, 'C' client,
    /// 'E' external client, 'N' non-client; other kinds have no code ('\0' / "").
    /// </summary>
    internal static class EntityTypeCodes
    {
        internal static char ToCode(FileEntityType entityType)
        {
            switch (entityType)
            {
                case FileEntityType.Firm:
                    return 'F';
                case FileEntityType.Office:
                    return 'O';
                case FileEntityType.BusinessUnit:
                    return 'B';
                case FileEntityType.Staff:
                case FileEntityType.Employee:
                    return 'S';
                case FileEntityType.Client:
                    return 'C';
                case FileEntityType.ExternalClient:
                    return 'E';
                case FileEntityType.NonClient:
                case FileEntityType.Nonclient:
                    return 'N';
                default:
                    return default(char);
            }
        }

        internal static FileEntityType ToFileServiceEntityType(char code)
        {
            switch (char.ToUpperInvariant(code))
            {
                case 'F':
                    return FileEntityType.Firm;
                case 'O':
                    return FileEntityType.Office;
                case 'B':
                    return FileEntityType.BusinessUnit;
                case 'S':
                    return FileEntityType.Staff;
                case 'E':
                    return FileEntityType.ExternalClient;
                case 'N':
                    return FileEntityType.NonClient;
                case 'C':
                    return FileEntityType.Client;
                default:
                    return FileEntityType.General;
            }
        }

        internal static char ToCode(SearchEntityType entityType)
        {
            switch (entityType)
            {
                case SearchEntityType.Firm:
                    return 'F';
                case SearchEntityType.Office:
                    return 'O';
                case SearchEntityType.BusinessUnit:
                    return 'B';
                case SearchEntityType.Staff:
                case SearchEntityType.Employee:
                    return 'S';
                case SearchEntityType.Client:
                    return 'C';
                case SearchEntityType.NonClient:
                    return 'N';
                default:
                    return default(char);
            }
        }

        /// <summary>The code of a record's string code ("C", ...), or '\0' for none.</summary>
        internal static char ToCode(string code)
        {
            return string.IsNullOrEmpty(code) ? default(char) : char.ToUpperInvariant(code[0]);
        }
    }
}
