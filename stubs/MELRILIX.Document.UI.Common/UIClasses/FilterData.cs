// Stand-in for MELRILIX.Document.UI.Common.UIClasses.FilterData: one column filter of a grid, or a request to group or sort a grid by a column.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    /// <summary>One filter set on a grid column.</summary>
    public partial class FilterData
    {
        /// <summary>The column to act on.</summary>
        public string ColumnName { get; set; }

        /// <summary>What to do with it ("GroupBy", "SortBy").</summary>
        public string TagValue { get; set; }
    }
}
