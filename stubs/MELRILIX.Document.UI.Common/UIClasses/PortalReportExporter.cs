// Stand-in for MELRILIX.Document.UI.Common.UIClasses.PortalReportExporter: the CSV text of a portal report cell.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    using System;
    using System.Globalization;
    using System.Linq;
    using Infragistics.Windows.DataPresenter;

    public static class PortalReportExporter
    {
        /// <summary>
        /// The text written to the CSV file for one field of a report row (used as the grid export's CsvRecordDelegate):
        /// empty for no value, a date without its time when the time is midnight, otherwise the value as the
        /// current culture writes it.
        /// </summary>
        public static string CsvConverter(DataRecord record, Field field)
        {
            if (record == null || field == null)
            {
                return string.Empty;
            }

            Cell cell = record.Cells.FirstOrDefault(c => c.Field == field)
                ?? record.Cells.FirstOrDefault(c => c.Field != null && c.Field.Name == field.Name);
            object value = cell == null ? null : cell.Value;
            if (value == null)
            {
                return string.Empty;
            }

            if (value is DateTime)
            {
                DateTime date = (DateTime)value;
                return date.TimeOfDay == TimeSpan.Zero
                    ? date.ToString("d", CultureInfo.CurrentCulture)
                    : date.ToString("g", CultureInfo.CurrentCulture);
            }

            return Convert.ToString(value, CultureInfo.CurrentCulture);
        }
    }
}
