// Stand-in for Infragistics' WPF DataPresenter visual elements (CellValuePresenter, LabelPresenter, DataRecordCellArea, HeaderLabelArea, HeaderPresenter, RecordSelector, GroupByRecordPresenter).
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Windows.DataPresenter
{
    public class CellValuePresenter : Control
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(object), typeof(CellValuePresenter));

        public DataRecord Record { get; internal set; }

        public object Value
        {
            get { return GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        // The presenter of the record's cell of this field (made on first request and kept with the cell), or null when the record has no such cell.
        public static CellValuePresenter FromRecordAndField(DataRecord record, Field field)
        {
            if (record == null || field == null)
            {
                return null;
            }
            Cell cell = record.Cells.FirstOrDefault(c => c.Field == field);
            if (cell == null)
            {
                return null;
            }
            if (cell.Presenter == null)
            {
                cell.Presenter = new CellValuePresenter { Record = record, Value = cell.Value };
            }
            return cell.Presenter;
        }
    }

    public class LabelPresenter : ContentControl
    {
        public Field Field { get; internal set; }
    }

    public class DataRecordCellArea : Control
    {
        public DataRecord Record { get; internal set; }
    }

    public class HeaderLabelArea : Control
    {
        public FieldLayout FieldLayout { get; internal set; }
    }

    public class HeaderPresenter : Control
    {
    }

    public class RecordSelector : Control
    {
    }

    public class GroupByRecordPresenter : Control
    {
        public GroupByRecord Record { get; internal set; }
    }
}
