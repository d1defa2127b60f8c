// Stand-in for the search service's Entities contract (MELRILIX.Pfx.Document.Services.SearchService.Entities): an entity or folder another application drops on the favourites.
namespace MELRILIX.Pfx.Document.Services.SearchService
{
    using System;

    [Serializable]
    public class Entities
    {
        /// <summary>The entity's one-letter code.</summary>
        public string EntityType { get; set; }

        public long? EntityIntID { get; set; }

        public string Name { get; set; }

        /// <summary>"F" or "G" for a folder, otherwise an entity.</summary>
        public string Type { get; set; }

        /// <summary>The folder's GUID when the dropped item is a folder.</summary>
        public Guid? FolderTemplateDetailGuid { get; set; }

        public bool? IsCustomFolder { get; set; }
    }
}
