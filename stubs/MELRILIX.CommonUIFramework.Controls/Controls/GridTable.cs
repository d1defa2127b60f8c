// Part of the CommonUIFramework export stand-ins: reads a grid's columns and rows for the CSV, Excel and PDF exports.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Infragistics.Windows.DataPresenter;

namespace MELRILIX.CommonUIFramework.Controls
{
    /// <summary>The columns (fields of the grid's first layout) and the data rows of a grid.</summary>
    internal sealed class GridTable
    {
        public List<Field> Fields { get; private set; }

        public List<string> Headers { get; private set; }

        public List<DataRecord> Records { get; private set; }

        public static GridTable Of(XamDataGrid grid)
        {
            FieldLayout layout = grid.FieldLayouts.FirstOrDefault();
            List<Field> fields = layout == null ? new List<Field>() : layout.Fields.ToList();
            return new GridTable
            {
                Fields = fields,
                Headers = fields.Select(f => Convert.ToString(f.Label ?? f.Name, CultureInfo.CurrentCulture)).ToList(),
                Records = DataRecords(grid.Records).ToList()
            };
        }

        /// <summary>The data rows in display order; a group row stands for the rows under it.</summary>
        private static IEnumerable<DataRecord> DataRecords(IEnumerable<Record> records)
        {
            foreach (Record record in records)
            {
                DataRecord dataRecord = record as DataRecord;
                if (dataRecord != null)
                {
                    yield return dataRecord;
                }
                else
                {
                    foreach (DataRecord child in DataRecords(record.ChildRecords))
                        yield return child;
                }
            }
        }

        /// <summary>The text of one cell: the value of the row's data item property named like the field.</summary>
        public static string Text(DataRecord record, Field field)
        {
            object item = record == null ? null : record.DataItem;
            if (item == null || string.IsNullOrEmpty(field.Name))
                return string.Empty;
            PropertyInfo property = item.GetType().GetProperty(field.Name, BindingFlags.Instance | BindingFlags.Public);
            object value = property == null ? null : property.GetValue(item);
            return Convert.ToString(value, CultureInfo.CurrentCulture) ?? string.Empty;
        }
    }
}
