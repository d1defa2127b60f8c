// Stand-in for MELRILIX.Document.UI.Common.UIClasses.ColumnValue (file lists): the column filters set on the file list grids.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    using System.Collections.Generic;

    public partial class ColumnValue
    {
        public static List<FilterData> FileListFilterList { get; set; }

        public static List<FilterData> FilegroupFilterList { get; set; }

        public static List<FilterData> RecentAccessFileFilterList { get; set; }

        public static List<FilterData> SyncFileFilterList { get; set; }
    }
}
