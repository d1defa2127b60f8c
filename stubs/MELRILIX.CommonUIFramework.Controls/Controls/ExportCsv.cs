// Stand-in for the CommonUIFramework CSV export of a grid (ExportCsv with its per-cell CsvRecordDelegate).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Infragistics.Windows.DataPresenter;

namespace MELRILIX.CommonUIFramework.Controls
{
    /// <summary>Gives the CSV text of one cell: the field of a row.</summary>
    public delegate string CsvRecordDelegate(DataRecord record, Field field);

    /// <summary>Writes a grid to a CSV file.</summary>
    public static class ExportCsv
    {
        /// <summary>Writes a header line of the field labels and a line per row; each cell's text comes from the converter.</summary>
        public static void ExportToCSV(PFXDataGrid grid, string fileName, CsvRecordDelegate converter)
        {
            GridTable table = GridTable.Of(grid);
            List<string> lines = new List<string> { string.Join(",", table.Headers.Select(Quote)) };
            foreach (DataRecord record in table.Records)
                lines.Add(string.Join(",", table.Fields.Select(field => Quote(converter != null ? converter(record, field) : GridTable.Text(record, field)))));
            File.WriteAllLines(fileName, lines, Encoding.UTF8);
        }

        private static string Quote(string text)
        {
            text = text ?? string.Empty;
            return text.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0 ? text : "\"" + text.Replace("\"", "\"\"") + "\"";
        }
    }
}
