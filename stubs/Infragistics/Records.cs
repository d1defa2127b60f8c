// Stand-in for Infragistics' WPF DataPresenter records and cells (Record, DataRecord, GroupByRecord, Cell and their collections, selection holder, record manager).
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace Infragistics.Windows.DataPresenter
{
    public class Record
    {
        private readonly RecordCollection childRecords = new RecordCollection();

        internal Record(RecordType recordType)
        {
            RecordType = recordType;
        }

        public RecordType RecordType { get; private set; }
        public int Index { get; internal set; }
        public bool IsActive { get; set; }
        /// <summary>
        /// Here IsActive and IsSelected are plain flags: setting them does not change the grid's
        /// active record or its selected items, as it does in the Infragistics grid.
        /// </summary>
        public bool IsSelected { get; set; }
        internal bool IsExpanded { get; set; }
        public string Description { get; set; }

        public RecordCollection ChildRecords
        {
            get { return childRecords; }
        }

        // The child records shown under this record (the stand-in hides none).
        public RecordCollection ViewableChildRecords
        {
            get { return childRecords; }
        }

        internal void Expand(bool recursive)
        {
            IsExpanded = true;
            if (!recursive)
            {
                return;
            }
            foreach (Record child in childRecords)
            {
                child.Expand(true);
            }
        }
    }

    public class DataRecord : Record
    {
        private CellCollection cells;

        internal DataRecord(object dataItem, FieldLayout fieldLayout, DataRecord parentDataRecord)
            : base(RecordType.DataRecord)
        {
            DataItem = dataItem;
            FieldLayout = fieldLayout;
            ParentDataRecord = parentDataRecord;
        }

        public object DataItem { get; private set; }
        public FieldLayout FieldLayout { get; private set; }
        public DataRecord ParentDataRecord { get; private set; }
        public bool IsAddRecord { get; internal set; }

        // One cell per field of the record's field layout.
        public CellCollection Cells
        {
            get
            {
                if (cells == null)
                {
                    cells = new CellCollection();
                    if (FieldLayout != null)
                    {
                        foreach (Field layoutField in FieldLayout.Fields)
                        {
                            cells.Add(new Cell(this, layoutField));
                        }
                    }
                }
                return cells;
            }
        }

        // Ends editing of this record; the stand-in holds no pending cell values, so nothing else is undone.
        public void CancelUpdate()
        {
            if (cells == null)
            {
                return;
            }
            foreach (Cell cell in cells)
            {
                cell.IsInEditMode = false;
            }
        }
    }

    public class GroupByRecord : Record
    {
        internal GroupByRecord(Field groupByField)
            : base(RecordType.GroupByField)
        {
            GroupByField = groupByField;
        }

        public Field GroupByField { get; private set; }
    }

    public class RecordCollection : Collection<Record>
    {
    }

    // The grid's selection; enumerating it yields the selected records.
    public class SelectedItemsHolder : IEnumerable<Record>
    {
        private readonly RecordCollection records = new RecordCollection();

        public RecordCollection Records
        {
            get { return records; }
        }

        public IEnumerator<Record> GetEnumerator()
        {
            return records.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class RecordManager
    {
        public DataRecord CurrentAddRecord { get; internal set; }
    }

    public class Cell
    {
        internal Cell(DataRecord record, Field field)
        {
            Record = record;
            Field = field;
        }

        public DataRecord Record { get; private set; }
        public Field Field { get; private set; }
        public bool IsActive { get; set; }
        public bool IsSelected { get; set; }
        public bool IsInEditMode { get; internal set; }
        internal CellValuePresenter Presenter { get; set; }

        // The value of the record's data item property named like the field.
        public object Value
        {
            // Read-only in this stub and looked up on the data item at each read, whereas the
            // Infragistics cell's Value also has a setter that writes the record's value.
            get
            {
                if (Record.DataItem == null || Field.Name == null)
                {
                    return null;
                }
                PropertyDescriptor property = TypeDescriptor.GetProperties(Record.DataItem)[Field.Name];
                return property == null ? null : property.GetValue(Record.DataItem);
            }
        }
    }

    public class CellCollection : Collection<Cell>
    {
        // The cell of the field with this name, or null.
        public Cell this[string fieldName]
        {
            get { return this.FirstOrDefault(c => c.Field.Name == fieldName); }
        }
    }
}
