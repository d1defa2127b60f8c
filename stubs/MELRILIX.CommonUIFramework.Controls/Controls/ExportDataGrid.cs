// Stand-in for the CommonUIFramework ExportDataGrid: exports a grid to an Excel workbook under a given title.
namespace MELRILIX.CommonUIFramework.Controls
{
    /// <summary>Writes a grid to an Excel file whose sheet carries the title given here.</summary>
    public class ExportDataGrid
    {
        private readonly string _title;

        public ExportDataGrid(string title)
        {
            _title = title;
        }

        public void Export(PFXDataGrid grid, string fileName)
        {
            SpreadsheetXml.Write(grid, fileName, _title);
        }
    }
}
