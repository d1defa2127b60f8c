// Stand-in for MELRILIX.Document.UI.Common.UIClasses.FilterData: one checked item of a grid's column filter menu, or a request to group or sort a grid by a column.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    /// <summary>
    /// The column the filter is on, the value checked (FilterCriteria) and the menu item's tag (which kind of item:
    /// a value, a date range, "GroupBy", "SortBy"...).
    /// </summary>
    public partial class FilterData
    {
        public string ColumnName { get; set; }

        public string FilterCriteria { get; set; }

        public string TagValue { get; set; }
    }
}
