// Stand-in for Infragistics' WPF data grid (XamDataGrid): field layouts, settings, records, selection, commands and the grid events the module and PFXDataGrid use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Infragistics.Windows.DataPresenter.Events;

namespace Infragistics.Windows.DataPresenter
{
    public class XamDataGrid : Control
    {
        public static readonly DependencyProperty DataSourceProperty = DependencyProperty.Register(
            "DataSource", typeof(IEnumerable), typeof(XamDataGrid), new FrameworkPropertyMetadata(null, OnDataSourceChanged));

        private readonly FieldLayoutCollection fieldLayouts = new FieldLayoutCollection();
        private readonly RecordCollection records = new RecordCollection();
        private readonly SelectedItemsHolder selectedItems = new SelectedItemsHolder();
        private readonly RecordManager recordManager = new RecordManager();
        private Record activeRecord;

        public XamDataGrid()
        {
            FieldLayoutSettings = new FieldLayoutSettings();
            FieldSettings = new FieldSettings();
        }

        public IEnumerable DataSource
        {
            get { return (IEnumerable)GetValue(DataSourceProperty); }
            set { SetValue(DataSourceProperty, value); }
        }

        public FieldLayoutCollection FieldLayouts
        {
            get { return fieldLayouts; }
        }

        // The first field layout; one is added when the grid has none yet.
        public FieldLayout DefaultFieldLayout
        {
            get
            {
                if (fieldLayouts.Count == 0)
                {
                    fieldLayouts.Add(new FieldLayout());
                }
                return fieldLayouts[0];
            }
        }

        public FieldLayoutSettings FieldLayoutSettings { get; set; }
        public FieldSettings FieldSettings { get; set; }

        // Top-level records: one DataRecord per item of DataSource, each announced by InitializeRecord.
        public RecordCollection Records
        {
            get { return records; }
        }

        public SelectedItemsHolder SelectedItems
        {
            get { return selectedItems; }
        }

        // Setting another record raises RecordActivated.
        public Record ActiveRecord
        {
            get { return activeRecord; }
            set
            {
                if (activeRecord == value)
                {
                    return;
                }
                activeRecord = value;
                EventHandler<RecordActivatedEventArgs> handler = RecordActivated;
                if (value != null && handler != null)
                {
                    handler(this, new RecordActivatedEventArgs());
                }
            }
        }

        public Cell ActiveCell { get; set; }

        public RecordManager RecordManager
        {
            get { return recordManager; }
        }

        public bool IsGroupByAreaExpanded { get; set; }

        /// <summary>
        /// Of these events this stub raises only InitializeRecord, RecordActivated and
        /// RecordsInViewChanged; the rest are declared but never raised here, whereas the
        /// Infragistics grid raises them as the user sorts, groups, edits, moves fields, adds,
        /// updates, deletes, expands or selects records.
        /// </summary>
        public event EventHandler<InitializeRecordEventArgs> InitializeRecord;
        public event EventHandler<GroupingEventArgs> Grouping;
        public event EventHandler<GroupedEventArgs> Grouped;
        public event EventHandler<SortingEventArgs> Sorting;
        public event EventHandler<SortedEventArgs> Sorted;
        public event EventHandler<RecordsDeletingEventArgs> RecordsDeleting;
        public event EventHandler<CellChangedEventArgs> CellChanged;
        public event EventHandler<CellUpdatedEventArgs> CellUpdated;
        public event EventHandler<EditModeStartingEventArgs> EditModeStarting;
        public event EventHandler<EditModeEndingEventArgs> EditModeEnding;
        public event EventHandler<FieldPositionChangingEventArgs> FieldPositionChanging;
        public event EventHandler<FieldPositionChangedEventArgs> FieldPositionChanged;
        public event EventHandler<RecordActivatedEventArgs> RecordActivated;
        public event EventHandler<RecordAddedEventArgs> RecordAdded;
        public event EventHandler<RecordUpdatingEventArgs> RecordUpdating;
        public event EventHandler<RecordUpdatedEventArgs> RecordUpdated;
        public event EventHandler RecordExpanding;
        public event EventHandler RecordExpanded;
        public event EventHandler<RecordsInViewChangedEventArgs> RecordsInViewChanged;
        public event EventHandler<SelectedItemsChangedEventArgs> SelectedItemsChanged;

        // Runs a DataPresenterCommands command: both end-edit commands take the active cell out of edit mode.
        public bool ExecuteCommand(RoutedCommand command)
        {
            // In this stub any command other than the two end-edit commands does nothing and
            // returns false, unlike Infragistics, whose ExecuteCommand carries out the other
            // DataPresenterCommands as well.
            if (command != DataPresenterCommands.EndEditModeAndAcceptChanges && command != DataPresenterCommands.EndEditModeAndCommitRecord)
            {
                return false;
            }
            if (ActiveCell != null)
            {
                ActiveCell.IsInEditMode = false;
            }
            return true;
        }

        // Expands every top-level record; with recursive, their descendants too.
        public void ExpandAllRecords(bool recursive)
        {
            foreach (Record record in records)
            {
                record.Expand(recursive);
            }
        }

        private static void OnDataSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            XamDataGrid grid = (XamDataGrid)d;
            grid.records.Clear();
            grid.selectedItems.Records.Clear();
            grid.ActiveRecord = null;
            grid.ActiveCell = null;
            IEnumerable items = e.NewValue as IEnumerable;
            if (items == null)
            {
                grid.RaiseRecordsInViewChanged();
                return;
            }
            FieldLayout layout = grid.DefaultFieldLayout;
            // A layout without fields gets one per public property of the items, unless AutoGenerateFields is false.
            Type itemType = ItemType(items);
            if (layout.Fields.Count == 0 && grid.FieldLayoutSettings.AutoGenerateFields != false && itemType != null)
            {
                foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(itemType))
                {
                    layout.Fields.Add(new Field { Name = property.Name });
                }
            }
            foreach (object item in items)
            {
                DataRecord record = new DataRecord(item, layout, null);
                record.Index = grid.records.Count;
                grid.records.Add(record);
                EventHandler<InitializeRecordEventArgs> handler = grid.InitializeRecord;
                if (handler != null)
                {
                    handler(grid, new InitializeRecordEventArgs(record));
                }
            }
            grid.RaiseRecordsInViewChanged();
        }

        // The type of the source's items: the first item's, or for an empty source the T of its IEnumerable<T>.
        private static Type ItemType(IEnumerable items)
        {
            object first = items.Cast<object>().FirstOrDefault(item => item != null);
            if (first != null)
            {
                return first.GetType();
            }
            Type enumerable = items.GetType().GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>));
            return enumerable == null ? null : enumerable.GetGenericArguments()[0];
        }

        // Raised after the records were built anew from DataSource.
        private void RaiseRecordsInViewChanged()
        {
            // This stub raises RecordsInViewChanged only when DataSource changes, not when
            // scrolling brings other records into view as the Infragistics grid does.
            EventHandler<RecordsInViewChangedEventArgs> handler = RecordsInViewChanged;
            if (handler != null)
            {
                handler(this, new RecordsInViewChangedEventArgs());
            }
        }
    }
}
