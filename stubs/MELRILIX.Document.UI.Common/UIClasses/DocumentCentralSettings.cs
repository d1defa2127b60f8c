// Stand-in for MELRILIX.Document.UI.Common.UIClasses.DocumentCentralSettings and EntityListSetting: the user's document central layout settings.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    /// <summary>
    /// How the entity lists name an entity: four choices (the bar's radio buttons), each under every spelling the module
    /// sets or reads it by; NAMEASC, the choice the bar starts with, is the name with the ID. NAMEORI is a saved choice
    /// the bar replaces.
    /// </summary>
    public enum EntityListSetting
    {
        NAMEASC,
        NAMEORI,
        Name,
        NameAndID = NAMEASC,
        ID = 3,
        IDAndName,
        IDAndDisplayName = IDAndName,
        IDOnly = ID,
        IDWithSortName = IDAndName,
        SortNameOnly = Name,
        SortNameWithID = NAMEASC,
        DisplayNameOnly = Name,
        DisplayNameAndId = NAMEASC,
        BigEntityName = Name,
        BigEntityClientNumberName = ID,
        BigEntityNumberClientName = IDAndName,
    }

    /// <summary>The user's document central layout, kept between sessions.</summary>
    public partial class DocumentCentralSettings
    {
        public long SelectedEntityIntID { get; set; }

        /// <summary>The selected folders as comma-separated GUIDs.</summary>
        public string SelectedFolderGuids { get; set; }
    }
}
