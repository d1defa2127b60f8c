// Part of the CommonUIFramework export stand-ins: writes lines of text as a plain PDF document (PFXDataGrid.ExportToPDF).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace MELRILIX.CommonUIFramework.Controls
{
    /// <summary>A PDF of A4 landscape pages, 50 lines of 8-point Courier per page.</summary>
    internal static class PdfText
    {
        private const int LinesPerPage = 50;

        public static void Write(string fileName, IList<string> lines)
        {
            List<List<string>> pages = new List<List<string>>();
            for (int i = 0; i < lines.Count || pages.Count == 0; i += LinesPerPage)
                pages.Add(lines.Skip(i).Take(LinesPerPage).ToList());

            // Objects: 1 catalog, 2 page tree, 3 font, then a page and its content stream for each page.
            List<string> objects = new List<string>
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [" + string.Join(" ", pages.Select((p, i) => (4 + 2 * i) + " 0 R")) + "] /Count " + pages.Count + " >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Courier >>"
            };
            for (int i = 0; i < pages.Count; i++)
            {
                StringBuilder text = new StringBuilder("BT /F1 8 Tf 10 TL 30 565 Td\n");
                foreach (string line in pages[i])
                    text.Append('(').Append(Escape(line)).Append(") Tj T*\n");
                text.Append("ET");
                objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 842 595] /Resources << /Font << /F1 3 0 R >> >> /Contents " + (5 + 2 * i) + " 0 R >>");
                objects.Add("<< /Length " + text.Length + " >>\nstream\n" + text + "\nendstream");
            }

            StringBuilder pdf = new StringBuilder("%PDF-1.4\n");
            List<int> offsets = new List<int>();
            for (int i = 0; i < objects.Count; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            int xref = pdf.Length;
            pdf.Append("xref\n0 ").Append(objects.Count + 1).Append("\n0000000000 65535 f \n");
            foreach (int offset in offsets)
                pdf.Append(offset.ToString("D10", CultureInfo.InvariantCulture)).Append(" 00000 n \n");
            pdf.Append("trailer\n<< /Size ").Append(objects.Count + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            File.WriteAllBytes(fileName, Encoding.ASCII.GetBytes(pdf.ToString()));
        }

        /// <summary>Keeps printable ASCII (other characters become '?') and escapes the PDF string delimiters.</summary>
        private static string Escape(string line)
        {
            StringBuilder escaped = new StringBuilder();
            foreach (char c in line ?? string.Empty)
            {
                if (c == '(' || c == ')' || c == '\\')
                    escaped.Append('\\').Append(c);
                else
                    escaped.Append(c >= ' ' && c <= '~' ? c : '?');
            }
            return escaped.ToString();
        }
    }
}
