// Stand-in for MELRILIX.Document.UI.Common.UIEntities.EntityViewAllFilesDetail: the data of the EntityViewAllFilesClicked topic.
namespace MELRILIX.Document.UI.Common.UIEntities
{
    using MELRILIX.Pfx.Document.Services.SearchService;

    /// <summary>The entity (and favourite folder) whose files the file list is to show.</summary>
    public class EntityViewAllFilesDetail
    {
        public long EntityIntID { get; set; }

        public EntityType EntityType { get; set; }

        public FavouriteFolderType FolderType { get; set; }
    }
}
