// Stand-in for Infragistics' WPF DataPresenter event argument classes the module handles.
using System;
using System.ComponentModel;
using Infragistics.Windows.Editors;

namespace Infragistics.Windows.DataPresenter.Events
{
    /// <summary>
    /// These argument classes derive from EventArgs or CancelEventArgs here, while the Infragistics
    /// DataPresenter ones are routed event arguments, so they carry no routed source.
    /// </summary>
    public class InitializeRecordEventArgs : EventArgs
    {
        public InitializeRecordEventArgs(Record record)
        {
            Record = record;
        }

        public Record Record { get; private set; }
    }

    public class GroupingEventArgs : CancelEventArgs
    {
        public GroupingEventArgs(FieldSortDescription[] groups)
        {
            Groups = groups;
        }

        public FieldSortDescription[] Groups { get; private set; }
    }

    public class GroupedEventArgs : EventArgs
    {
        public GroupedEventArgs(FieldSortDescription[] groups)
        {
            Groups = groups;
        }

        public FieldSortDescription[] Groups { get; private set; }
    }

    public class SortingEventArgs : EventArgs
    {
    }

    public class SortedEventArgs : EventArgs
    {
    }

    /// <summary>
    /// This stub carries no list of the records being deleted, unlike the Infragistics arguments,
    /// which hand them to the handler.
    /// </summary>
    public class RecordsDeletingEventArgs : CancelEventArgs
    {
        public bool DisplayPromptMessage { get; set; }
    }

    public class CellChangedEventArgs : EventArgs
    {
        public CellChangedEventArgs(Cell cell, ValueEditor editor)
        {
            Cell = cell;
            Editor = editor;
        }

        public Cell Cell { get; private set; }
        public ValueEditor Editor { get; private set; }
    }

    public class CellUpdatedEventArgs : EventArgs
    {
        public CellUpdatedEventArgs(Cell cell)
        {
            Cell = cell;
        }

        public Cell Cell { get; private set; }

        public DataRecord Record
        {
            get { return Cell == null ? null : Cell.Record; }
        }
    }

    public class EditModeStartingEventArgs : CancelEventArgs
    {
        public EditModeStartingEventArgs(Cell cell)
        {
            Cell = cell;
        }

        public Cell Cell { get; private set; }
    }

    public class EditModeEndingEventArgs : EventArgs
    {
        public EditModeEndingEventArgs(Cell cell, ValueEditor editor, bool acceptChanges)
        {
            Cell = cell;
            Editor = editor;
            AcceptChanges = acceptChanges;
        }

        public Cell Cell { get; private set; }
        public ValueEditor Editor { get; private set; }
        public bool AcceptChanges { get; private set; }
    }

    public class FieldPositionChangingEventArgs : EventArgs
    {
    }

    public class FieldPositionChangedEventArgs : EventArgs
    {
    }

    public class RecordActivatedEventArgs : EventArgs
    {
    }

    public class RecordAddedEventArgs : EventArgs
    {
    }

    public class RecordUpdatingEventArgs : EventArgs
    {
        public RecordUpdatingEventArgs(DataRecord record)
        {
            Record = record;
        }

        public DataRecord Record { get; private set; }
        public RecordUpdatingAction Action { get; set; }
    }

    public class RecordUpdatedEventArgs : EventArgs
    {
        public RecordUpdatedEventArgs(DataRecord record)
        {
            Record = record;
        }

        public DataRecord Record { get; private set; }
    }

    public class RecordsInViewChangedEventArgs : EventArgs
    {
    }

    public class SelectedItemsChangedEventArgs : EventArgs
    {
    }
}
