// Stand-in for MELRILIX.Document.UI.Common.UIClasses.GridLayout: reading, applying and saving the user's layout of a grid.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    using System.ComponentModel;
    using System.Linq;
    using Infragistics.Windows.Controls;
    using Infragistics.Windows.DataPresenter;
    using MELRILIX.Pfx.Document.Services.SearchService;

    public static partial class GridLayout
    {
        /// <summary>The layout the grid shows now: its fields in order, with their sorting and grouping.</summary>
        public static LayoutInfoList GetGridLayoutInfo(XamDataGrid grid, bool isExpanded)
        {
            LayoutInfoList layout = new LayoutInfoList();
            foreach (Field field in grid.DefaultFieldLayout.Fields)
            {
                layout.Add(new LayoutInfo
                {
                    FieldName = field.Name,
                    DisplayName = field.Label == null ? field.Name : field.Label.ToString(),
                    Order = field.Index,
                    IsChecked = true,
                    IsGroupBy = field.IsGroupBy,
                    SortBy = field.SortStatus == SortStatus.Ascending ? 'A' : field.SortStatus == SortStatus.Descending ? 'D' : ' ',
                    IsExpanded = isExpanded,
                });
            }

            return layout;
        }

        /// <summary>Sorts and groups the grid as the layout says, and expands its records when asked.</summary>
        public static void AssignGridLayout(LayoutInfoList layout, XamDataGrid grid, bool isExpanded)
        {
            FieldSortDescriptionCollection sortedFields = grid.DefaultFieldLayout.SortedFields;
            sortedFields.Clear();
            foreach (LayoutInfo info in layout.Where(l => l.IsGroupBy || l.SortBy == 'A' || l.SortBy == 'D').OrderBy(l => l.IsGroupBy ? 0 : 1))
            {
                ListSortDirection direction = info.SortBy == 'D' ? ListSortDirection.Descending : ListSortDirection.Ascending;
                sortedFields.Add(new FieldSortDescription(info.FieldName, direction, info.IsGroupBy));
            }

            if (isExpanded)
            {
                grid.ExpandAllRecords(true);
            }
        }

        /// <summary>
        /// Saves the grid's layout as the signed-in user's layout of the page (replacing the one the user search
        /// details hold), when <paramref name="isChanged"/> is true.
        /// </summary>
        public static void UpdateSearchGridLayout(bool isChanged, UserSearchDetails userSearchDetails, GridLayoutPages gridLayoutPage, XamDataGrid grid, bool isExpanded)
        {
            if (!isChanged)
            {
                return;
            }

            SearchGridLayout saved = userSearchDetails == null || userSearchDetails.SearchGridLayoutInfo == null
                ? null
                : userSearchDetails.SearchGridLayoutInfo.FirstOrDefault(l => l.GridLayoutPage == gridLayoutPage);
            using (SearchServiceClient client = new SearchServiceClient("SearchServiceEndpoint"))
            {
                client.UpdateSearchGridLayout(new SearchGridLayout
                {
                    SearchGridLayoutIntID = saved == null ? 0 : saved.SearchGridLayoutIntID,
                    FirmIntID = DocumentHelper.GetFirmIntID(),
                    UserIntID = DocumentHelper.GetUser().UserIntID,
                    GridLayoutPage = gridLayoutPage,
                    LayoutDetailsEntity = GetGridLayoutInfo(grid, isExpanded),
                });
            }
        }
    }
}
