// Stand-in for MELRILIX.Document.UI.Common.UIClasses.DocumentCentralSettings and EntityListSetting: the user's document central layout settings.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    /// <summary>How the entity lists name an entity.</summary>
    public enum EntityListSetting
    {
        NAMEASC,
        NAMEORI,
        Name,
        NameAndID,
        ID,
        IDAndName,
        IDAndDisplayName,
        IDOnly,
        IDWithSortName,
        SortNameOnly,
        SortNameWithID,
        DisplayNameOnly,
        DisplayNameAndId,
        BigEntityName,
        BigEntityClientNumberName,
        BigEntityNumberClientName,
    }

    /// <summary>The user's document central layout, kept between sessions.</summary>
    public partial class DocumentCentralSettings
    {
        public long SelectedEntityIntID { get; set; }

        /// <summary>The selected folders as comma-separated GUIDs.</summary>
        public string SelectedFolderGuids { get; set; }
    }
}
