// Stand-in for the CommonUIFramework DataGridExcelExporter (namespace Controls.DataGrid.Export): exports a grid to an Excel file.
namespace MELRILIX.CommonUIFramework.Controls.DataGrid.Export
{
    /// <summary>Writes a grid to an Excel file.</summary>
    public class DataGridExcelExporter
    {
        public void Export(PFXDataGrid grid, string fileName)
        {
            SpreadsheetXml.Write(grid, fileName, "Sheet1");
        }
    }
}
