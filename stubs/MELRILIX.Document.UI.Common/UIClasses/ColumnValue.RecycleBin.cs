// Stand-in for MELRILIX.Document.UI.Common.UIClasses.ColumnValue (recycle bin members) with ClassDistinctComparer: the column filters the views keep between menu openings.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Static lists shared by a view and its filter context menu: the checked filters of each grid, so that a menu
    /// opened again shows its check marks, and the column history the views reset when they close.
    /// </summary>
    public partial class ColumnValue
    {
        /// <summary>The value shown as one item of a column's filter menu.</summary>
        public string Name { get; set; }

        public static List<FilterData> RecycleBinFilterList { get; set; }

        public static List<FilterData> PurgeHistoryFilterList { get; set; }

        public static List<FilterData> CloudPurgeFileFilterList { get; set; }

        public static List<ColumnValue> RecycleBinHistory { get; set; }

        public static List<ColumnValue> PurgeHistory { get; set; }
    }

    /// <summary>Two filter menu values are the same when their names are (ordinal); used to list each value once.</summary>
    public class ClassDistinctComparer : IEqualityComparer<ColumnValue>
    {
        public bool Equals(ColumnValue x, ColumnValue y)
        {
            if (x == null || y == null)
            {
                return x == y;
            }

            return string.Equals(x.Name, y.Name, StringComparison.Ordinal);
        }

        public int GetHashCode(ColumnValue obj)
        {
            return obj == null || obj.Name == null ? 0 : StringComparer.Ordinal.GetHashCode(obj.Name);
        }
    }
}
