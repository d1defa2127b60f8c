// Stand-in for the entity type conversions of MELRILIX.Document.UI.Common.UIClasses: the admin service's entity type as a one-letter code.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    using MELRILIX.Pfx.Document.Services.AdminService;

    public static class EntityTypeExtensions
    {
        /// <summary>'F' firm, 'O' office, 'U' business unit, 'S' staff, 'C' client, 'N' non-client, 'P' portal; ' ' otherwise.</summary>
        public static char ToChar(this EntityType entityType)
        {
            switch (entityType)
            {
                case EntityType.Firm:
                    return 'F';
                case EntityType.Office:
                    return 'O';
                case EntityType.BusinessUnit:
                case EntityType.BUSINESSUNIT:
                    return 'U';
                case EntityType.Staff:
                case EntityType.STAFF:
                    return 'S';
                case EntityType.Client:
                case EntityType.CLIENT:
                case EntityType.ExternalClient:
                    return 'C';
                case EntityType.NonClient:
                case EntityType.NONCLIENT:
                    return 'N';
                case EntityType.PortalCustom:
                    return 'P';
                default:
                    return ' ';
            }
        }
    }
}
