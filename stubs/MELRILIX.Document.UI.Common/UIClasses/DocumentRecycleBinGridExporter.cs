// Stand-in for MELRILIX.Document.UI.Common.UIClasses.DocumentRecycleBinGridExporter: the CSV text of a cell of the recycle bin grids.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    using System;
    using System.Globalization;
    using Infragistics.Windows.DataPresenter;

    public static class DocumentRecycleBinGridExporter
    {
        /// <summary>The cell's value as text: dates in local time, a check box column as Yes/No, null as empty.</summary>
        public static string CsvConverter(DataRecord record, Field field)
        {
            if (record == null || field == null || record.DataItem == null)
            {
                return string.Empty;
            }

            var property = record.DataItem.GetType().GetProperty(field.Name);
            object value = property == null ? null : property.GetValue(record.DataItem, null);
            if (value is DateTime)
            {
                DateTime date = (DateTime)value;
                return (date.Kind == DateTimeKind.Utc ? date.ToLocalTime() : date).ToString(CultureInfo.CurrentCulture);
            }

            if (value is bool)
            {
                return (bool)value ? "Yes" : "No";
            }

            return Convert.ToString(value, CultureInfo.CurrentCulture) ?? string.Empty;
        }
    }
}
