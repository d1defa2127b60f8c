// Stand-in for MELRILIX.Document.UI.Common.UIClasses.ColumnValue: the column filters kept for the document report.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    using System.Collections.Generic;

    public partial class ColumnValue
    {
        /// <summary>The column filters set on the document report's grid (reset on every run of a report).</summary>
        public static List<FilterData> ReportFileFilterList { get; set; }
    }
}
