// Stand-in for the left navigation bar's part of MELRILIX.Document.UI.Common.UIClasses.DocumentCentralSettings, OutlookBarType and DocumentCentralSettingsHelper.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    using System;
    using System.IO;
    using System.Text.Json;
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

        // The bar's groups are keyed "Firm", "Non-Clients" (read as "NonClients") and "EntityListSetting"; the selected
        // group's key is parsed into this type, so each key names the same value as the group's member above.
        Firm = Firms,
        NonClients = NonClient,
        EntityListSetting = Settings,
    }

    public partial class DocumentCentralSettings
    {
        // The group visibilities are kept as numbers, so that the settings load without the WPF assemblies.
        private int outlookBarFirmVisibility;
        private int outlookBarOfficesVisibility;
        private int outlookBarBuVisibility;
        private int outlookBarStaffVisibility;
        private int outlookBarClientVisibility;
        private int outlookBarNonclientVisibility;
        private int outlookBarSavedSearchVisibility;
        private int outlookBarFavoritesVisibility;
        private int outlookBarEntityListSettingVisibility;

        public long UserIntID { get; set; }

        /// <summary>The bar's saved group layout ("" when none is saved).</summary>
        public string CustomizedValue { get; set; } = string.Empty;

        public double LeftNavWidthInPixel { get; set; } = 200d;

        public bool OutlookBarIsMinimized { get; set; }

        public Visibility OutlookBarFirmVisibility
        {
            get { return (Visibility)outlookBarFirmVisibility; }
            set { outlookBarFirmVisibility = (int)value; }
        }

        public Visibility OutlookBarOfficesVisibility
        {
            get { return (Visibility)outlookBarOfficesVisibility; }
            set { outlookBarOfficesVisibility = (int)value; }
        }

        public Visibility OutlookBarBuVisibility
        {
            get { return (Visibility)outlookBarBuVisibility; }
            set { outlookBarBuVisibility = (int)value; }
        }

        public Visibility OutlookBarStaffVisibility
        {
            get { return (Visibility)outlookBarStaffVisibility; }
            set { outlookBarStaffVisibility = (int)value; }
        }

        public Visibility OutlookBarClientVisibility
        {
            get { return (Visibility)outlookBarClientVisibility; }
            set { outlookBarClientVisibility = (int)value; }
        }

        public Visibility OutlookBarNonclientVisibility
        {
            get { return (Visibility)outlookBarNonclientVisibility; }
            set { outlookBarNonclientVisibility = (int)value; }
        }

        public Visibility OutlookBarSavedSearchVisibility
        {
            get { return (Visibility)outlookBarSavedSearchVisibility; }
            set { outlookBarSavedSearchVisibility = (int)value; }
        }

        public Visibility OutlookBarFavoritesVisibility
        {
            get { return (Visibility)outlookBarFavoritesVisibility; }
            set { outlookBarFavoritesVisibility = (int)value; }
        }

        public Visibility OutlookBarEntityListSettingVisibility
        {
            get { return (Visibility)outlookBarEntityListSettingVisibility; }
            set { outlookBarEntityListSettingVisibility = (int)value; }
        }

        public OutlookBarType SelectedOutlookBar { get; set; }

        /// <summary>The header of the content tab that was selected.</summary>
        public string SelectedTab { get; set; }

        public EntityListSetting EntityListSetting { get; set; }

        public LeftNavSortOrder BuSortOrder { get; set; }

        public LeftNavSortOrder ClientSortOrder { get; set; }

        public LeftNavSortOrder StaffSortOrder { get; set; }

        public LeftNavSortOrder NonclientSortOrder { get; set; }
    }

    /// <summary>
    /// Keeps the user's document central settings between sessions, in a JSON file in the user's application data
    /// folder, read at the first load.
    /// </summary>
    public static class DocumentCentralSettingsHelper
    {
        private static readonly string SettingsFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "MELRILIX", "DocumentCentralSettings.json");
        private static DocumentCentralSettings saved = File.Exists(SettingsFile) ? JsonSerializer.Deserialize<DocumentCentralSettings>(File.ReadAllText(SettingsFile)) : null;

        /// <summary>The settings saved last; null when none were saved.</summary>
        public static DocumentCentralSettings Get()
        {
            return saved;
        }

        public static void Save(DocumentCentralSettings settings)
        {
            saved = settings;
            Directory.CreateDirectory(Path.GetDirectoryName(SettingsFile));
            File.WriteAllText(SettingsFile, JsonSerializer.Serialize(settings));
        }
    }
}
