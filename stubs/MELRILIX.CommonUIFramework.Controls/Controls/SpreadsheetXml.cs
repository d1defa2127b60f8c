// Part of the CommonUIFramework export stand-ins: writes a grid as an Excel XML (SpreadsheetML) workbook of one sheet.
using System;
using System.Linq;
using System.Xml.Linq;

namespace MELRILIX.CommonUIFramework.Controls
{
    /// <summary>One worksheet: a row of the field labels, then a row per grid row, all cells as text.</summary>
    internal static class SpreadsheetXml
    {
        private static readonly XNamespace Ss = "urn:schemas-microsoft-com:office:spreadsheet";

        public static void Write(PFXDataGrid grid, string fileName, string sheetName)
        {
            GridTable table = GridTable.Of(grid);
            Func<string, XElement> cell = text => new XElement(Ss + "Cell", new XElement(Ss + "Data", new XAttribute(Ss + "Type", "String"), text ?? string.Empty));
            XElement sheet = new XElement(Ss + "Worksheet", new XAttribute(Ss + "Name", SheetName(sheetName)),
                new XElement(Ss + "Table",
                    new XElement(Ss + "Row", table.Headers.Select(cell)),
                    table.Records.Select(record => new XElement(Ss + "Row", table.Fields.Select(field => cell(GridTable.Text(record, field)))))));
            XDocument document = new XDocument(
                new XProcessingInstruction("mso-application", "progid=\"Excel.Sheet\""),
                new XElement(Ss + "Workbook", new XAttribute(XNamespace.Xmlns + "ss", Ss), sheet));
            document.Save(fileName);
        }

        /// <summary>Excel's rules for a sheet name: at most 31 characters, none of : \ / ? * [ ].</summary>
        private static string SheetName(string name)
        {
            string cleaned = new string((name ?? string.Empty).Where(c => ":\\/?*[]".IndexOf(c) < 0).ToArray()).Trim();
            if (cleaned.Length == 0)
                cleaned = "Sheet1";
            return cleaned.Length > 31 ? cleaned.Substring(0, 31) : cleaned;
        }
    }
}
