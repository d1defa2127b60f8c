// Stand-in for MELRILIX.Document.UI.Common.UIClasses.PortalCustomEntity: the entity (client) a portal of the firm belongs to.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    using System;

    public class PortalCustomEntity
    {
        public long EntityIntID { get; set; }

        public string EntityID { get; set; }

        public Guid EntityGuid { get; set; }

        /// <summary>One-letter entity type code ('C' client, 'N' non-client...).</summary>
        public char EntityType { get; set; }

        public Guid OfficeGuid { get; set; }

        public Guid BusinessUnitGuid { get; set; }
    }
}
