// Stand-in for the admin service's data contracts: entities, file classes, support e-mail (namespace MELRILIX.Pfx.Document.Services.AdminService).
namespace MELRILIX.Pfx.Document.Services.AdminService
{
    using System;
    using System.Collections.Generic;
    using MELRILIX.Pfx.Document.Services.FileService;

    /// <summary>The kind of an organisational entity, as the admin service names it. A kind the search service also names has the same value there
    /// (the module casts between the services' entity types). The capital spellings the module also uses name the same kind.</summary>
    public enum EntityType
    {
        All = 0,
        Firm = 1,
        Office = 4,
        BusinessUnit = 7,
        BUSINESSUNIT = BusinessUnit,
        Staff = 10,
        STAFF = Staff,
        Client = 16,
        CLIENT = Client,
        ExternalClient = 100,
        NonClient = 21,
        NONCLIENT = NonClient,
        PortalCustom = 104,
        File = 34,
        Engagement = 27,
    }

    /// <summary>A firm, office, business unit, staff member or client.</summary>
    public partial class Entity
    {
        public EntityType EntityType { get; set; }

        public long EntityIntID { get; set; }

        public string EntityID { get; set; }

        public Guid EntityGuid { get; set; }

        public string Name { get; set; }

        public string DisplayName { get; set; }

        /// <summary>The name with the entity's ID, as the client pickers show it.</summary>
        public string DisplayNameWithID { get; set; }

        public long FirmIntID { get; set; }

        public Guid OfficeGuid { get; set; }

        public Guid BusinessUnitGuid { get; set; }

        public EntityType ParentEntityType { get; set; }

        public long ParentIntID { get; set; }

        public EntityMode Mode { get; set; }

        /// <summary>The entities under this one (an office's business units).</summary>
        public EntityList Children { get; set; }

        /// <summary>A copy of the entity to send with a request (its Children list is not copied).</summary>
        public Entity ToEntity()
        {
            Entity copy = (Entity)this.MemberwiseClone();
            copy.Children = null;
            return copy;
        }
    }

    public class EntityList : List<Entity>
    {
    }

    /// <summary>A file class of the firm with its subclasses.</summary>
    public class FileClass
    {
        public long ClassIntID { get; set; }

        public long FirmIntID { get; set; }

        public string Name { get; set; }

        public FileSubclassList Subclasses { get; set; }
    }

    public class FileClassList : List<FileClass>
    {
    }

    public class FileSubclass
    {
        public long SubClassIntID { get; set; }

        public long ClassIntID { get; set; }

        public string Name { get; set; }

        /// <summary>The subclass's own retention period (null: none of its own).</summary>
        public short? Retention { get; set; }

        /// <summary>The retention period that applies (its own or the one it inherits).</summary>
        public short? EffectiveRetention { get; set; }

        public PeriodType? EffectivePeriodType { get; set; }
    }

    public class FileSubclassList : List<FileSubclass>
    {
    }

    public enum EmailPriority
    {
        Default,
        Normal,
    }

    /// <summary>An e-mail the admin service sends for the user (to support, or a report to anyone).</summary>
    public class SendSupportEmail
    {
        public string SenderAddress { get; set; }

        public string RecepientAddress { get; set; }

        public string ccTo { get; set; }

        public string Subject { get; set; }

        /// <summary>The body.</summary>
        public string Report { get; set; }

        public string OtherDetails { get; set; }

        public EmailPriority EmailPriority { get; set; }

        /// <summary>The file name the attachment is sent under.</summary>
        public string AttachFileName { get; set; }
    }
}
