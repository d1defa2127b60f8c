// Stand-in for the search service's grid layout contracts (SearchGridLayout, LayoutInfo, UserSearchDetails, GridLayoutPages in MELRILIX.Pfx.Document.Services.SearchService).
namespace MELRILIX.Pfx.Document.Services.SearchService
{
    using System.Collections.Generic;

    /// <summary>The grid whose layout a user saves.</summary>
    public enum GridLayoutPages
    {
        DocumentCentral,
        FileList,
        RecentFiles,
        RecentEntities,
        Checkout,
        CheckedoutFilesList,
        DiscussionsList,
        FileGroups,
        PendingApproval,
        PendingApprovalFilesList,
        ShareSafe,
        ManagedFilesShareSafe,
        RecycleBin,
        RECYCLEBIN,
        PurgeHistory,
        FileDeletionLog,
        CloudPurge,
    }

    /// <summary>One column of a saved grid layout.</summary>
    public class LayoutInfo
    {
        public string FieldName { get; set; }

        public string DisplayName { get; set; }

        public int Order { get; set; }

        public double Width { get; set; }

        public double MinWidth { get; set; }

        public bool IsChecked { get; set; }

        public bool IsGroupBy { get; set; }

        /// <summary>'A' ascending, 'D' descending, 'N' not sorted.</summary>
        public char SortBy { get; set; }

        /// <summary>The grid's grouping was expanded; the views read it from the first column.</summary>
        public bool IsExpanded { get; set; }

        public string CellValuePresenterStyle { get; set; }
    }

    public class LayoutInfoList : List<LayoutInfo>
    {
    }

    /// <summary>A user's saved layout of one grid page.</summary>
    public class SearchGridLayout
    {
        public long SearchGridLayoutIntID { get; set; }

        public long FirmIntID { get; set; }

        public long UserIntID { get; set; }

        public GridLayoutPages GridLayoutPage { get; set; }

        public LayoutInfoList LayoutDetailsEntity { get; set; }
    }

    public class SearchGridLayoutList : List<SearchGridLayout>
    {
    }

    /// <summary>What the search service keeps for a user and a page: the saved grid layouts.</summary>
    public partial class UserSearchDetails
    {
        public SearchGridLayoutList SearchGridLayoutInfo { get; set; }
    }
}
