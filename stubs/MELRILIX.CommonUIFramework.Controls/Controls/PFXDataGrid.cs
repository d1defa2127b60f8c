// Stand-in for the CommonUIFramework PFXDataGrid: the Infragistics XamDataGrid with the product's own additions
// (in-place row errors, saved layout XML, PDF export, printing, Dispose).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Xml.Linq;
using Infragistics.Windows.DataPresenter;

namespace MELRILIX.CommonUIFramework.Controls
{
    /// <summary>
    /// The grid of the module's lists and reports. Beyond the XamDataGrid it marks faulty rows, writes its layout as XML,
    /// exports itself to PDF and prints itself on <see cref="DataGridCommands.Print"/> when the view has no handler of its own.
    /// </summary>
    public partial class PFXDataGrid : XamDataGrid, IDisposable
    {
        private readonly List<FaultRecords> _faultRecords = new List<FaultRecords>();

        static PFXDataGrid()
        {
            CommandManager.RegisterClassCommandBinding(typeof(PFXDataGrid), new CommandBinding(DataGridCommands.Print, (sender, e) =>
            {
                PrintDialog dialog = new PrintDialog();
                if (dialog.ShowDialog() == true)
                    dialog.PrintVisual((PFXDataGrid)sender, "Grid");
                e.Handled = true;
            }));
        }

        /// <summary>The rows marked by the last <see cref="ShowInplaceError"/>.</summary>
        public List<FaultRecords> FaultRecordsCollection
        {
            get { return _faultRecords; }
        }

        /// <summary>Marks the given rows as faulty: they become <see cref="FaultRecordsCollection"/> and their messages the grid's tool tip.</summary>
        public void ShowInplaceError(IEnumerable<FaultRecords> faultRecords)
        {
            _faultRecords.Clear();
            _faultRecords.AddRange(faultRecords.Where(f => f != null));
            ToolTip = _faultRecords.Count == 0 ? null : string.Join(Environment.NewLine, _faultRecords.Select(f => f.Message));
        }

        /// <summary>Removes the marks of <see cref="ShowInplaceError"/>.</summary>
        public void ClearInplaceError()
        {
            _faultRecords.Clear();
            ClearValue(ToolTipProperty);
        }

        /// <summary>
        /// The grid's layout as XML: &lt;xamDataPresenter&gt;&lt;fieldLayouts&gt;&lt;fieldLayout&gt;&lt;fields&gt; with one
        /// &lt;field name=".." column=".."/&gt; per field, column being the field's position.
        /// </summary>
        public string SaveCustomizations()
        {
            XElement layouts = new XElement("fieldLayouts",
                FieldLayouts.Select(layout => new XElement("fieldLayout",
                    new XElement("fields", layout.Fields.Select((field, position) => new XElement("field",
                        new XAttribute("name", field.Name ?? string.Empty),
                        new XAttribute("column", position)))))));
            return new XElement("xamDataPresenter", layouts).ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>Writes the grid's columns and rows to a PDF file.</summary>
        public void ExportToPDF(string fileName)
        {
            GridTable table = GridTable.Of(this);
            List<string> lines = new List<string> { string.Join(" | ", table.Headers) };
            lines.AddRange(table.Records.Select(record => string.Join(" | ", table.Fields.Select(field => GridTable.Text(record, field)))));
            PdfText.Write(fileName, lines);
        }

        /// <summary>Lets go of the row marks and the bindings set on the grid.</summary>
        public void Dispose()
        {
            _faultRecords.Clear();
            BindingOperations.ClearAllBindings(this);
        }
    }
}
