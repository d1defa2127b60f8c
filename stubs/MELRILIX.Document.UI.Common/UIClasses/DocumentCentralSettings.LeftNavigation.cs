// Stand-in for the left navigation bar's part of MELRILIX.Document.UI.Common.UIClasses.DocumentCentralSettings, OutlookBarType and DocumentCentralSettingsHelper.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    using System.Windows;
    using MELRILIX.Pfx.Document.Services.SearchService;

    /// <summary>The groups of the left navigation bar.</summary>
    public enum OutlookBarType
    {
        Firms,
        Offices,
        BusinessUnits,
        Clients,
        Staff,
        NonClient,
        SavedSearches,
        Favorites,
        Settings,
    }

    public partial class DocumentCentralSettings
    {
        public long UserIntID { get; set; }

        /// <summary>The bar's saved group layout ("" when none is saved).</summary>
        public string CustomizedValue { get; set; } = string.Empty;

        public double LeftNavWidthInPixel { get; set; } = 200d;

        public bool OutlookBarIsMinimized { get; set; }

        public Visibility OutlookBarFirmVisibility { get; set; }

        public Visibility OutlookBarOfficesVisibility { get; set; }

        public Visibility OutlookBarBuVisibility { get; set; }

        public Visibility OutlookBarStaffVisibility { get; set; }

        public Visibility OutlookBarClientVisibility { get; set; }

        public Visibility OutlookBarNonclientVisibility { get; set; }

        public Visibility OutlookBarSavedSearchVisibility { get; set; }

        public Visibility OutlookBarFavoritesVisibility { get; set; }

        public Visibility OutlookBarEntityListSettingVisibility { get; set; }

        public OutlookBarType SelectedOutlookBar { get; set; }

        /// <summary>The header of the content tab that was selected.</summary>
        public string SelectedTab { get; set; }

        public EntityListSetting EntityListSetting { get; set; }

        public LeftNavSortOrder BuSortOrder { get; set; }

        public LeftNavSortOrder ClientSortOrder { get; set; }

        public LeftNavSortOrder StaffSortOrder { get; set; }

        public LeftNavSortOrder NonclientSortOrder { get; set; }
    }

    /// <summary>Keeps the user's document central settings between sessions (here: for the life of the process).</summary>
    public static class DocumentCentralSettingsHelper
    {
        private static DocumentCentralSettings saved;

        /// <summary>The settings saved last; null when none were saved.</summary>
        public static DocumentCentralSettings Get()
        {
            return saved;
        }

        public static void Save(DocumentCentralSettings settings)
        {
            saved = settings;
        }
    }
}
