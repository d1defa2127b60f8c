// Stand-in for Infragistics' WPF DataPresenter field model (FieldLayout, Field, FieldSettings, FieldLayoutSettings, FieldSortDescription and their collections).
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Infragistics.Windows.Controls;

namespace Infragistics.Windows.DataPresenter
{
    public class FieldLayoutCollection : Collection<FieldLayout>
    {
    }

    public class FieldLayout
    {
        private readonly FieldCollection fields;
        /// <summary>
        /// Entries added here only feed this stub's SortStatus and IsGroupBy answers; the
        /// Infragistics grid re-sorts and groups its records when this collection changes.
        /// </summary>
        private readonly FieldSortDescriptionCollection sortedFields = new FieldSortDescriptionCollection();

        public FieldLayout()
        {
            fields = new FieldCollection(this);
        }

        public FieldCollection Fields
        {
            get { return fields; }
        }

        public FieldSortDescriptionCollection SortedFields
        {
            get { return sortedFields; }
        }

        // True when some sorted field is also a group-by field.
        public bool HasGroupBySortFields
        {
            get { return sortedFields.Any(s => s.IsGroupBy); }
        }

        public object Tag { get; set; }
    }

    public class FieldCollection : Collection<Field>
    {
        private readonly FieldLayout owner;

        internal FieldCollection(FieldLayout owner)
        {
            this.owner = owner;
        }

        // The field with this name, or null.
        public Field this[string name]
        {
            get { return this.FirstOrDefault(f => f.Name == name); }
        }

        protected override void InsertItem(int index, Field item)
        {
            base.InsertItem(index, item);
            item.Owner = owner;
        }

        protected override void SetItem(int index, Field item)
        {
            this[index].Owner = null;
            base.SetItem(index, item);
            item.Owner = owner;
        }

        protected override void RemoveItem(int index)
        {
            this[index].Owner = null;
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            foreach (Field field in this)
            {
                field.Owner = null;
            }
            base.ClearItems();
        }
    }

    public class Field
    {
        public Field()
        {
            Settings = new FieldSettings();
        }

        internal FieldLayout Owner { get; set; }

        public string Name { get; set; }
        public object Label { get; set; }
        public FieldSettings Settings { get; set; }
        public int Column { get; set; }
        public IValueConverter Converter { get; set; }

        // Position in the owning layout's Fields, or -1.
        public int Index
        {
            get { return Owner == null ? -1 : Owner.Fields.IndexOf(this); }
        }

        // True when the owning layout's sorted fields group by this field.
        public bool IsGroupBy
        {
            get
            {
                FieldSortDescription sort = FindSort();
                return sort != null && sort.IsGroupBy;
            }
        }

        // The sort direction the owning layout's sorted fields give this field.
        public SortStatus SortStatus
        {
            get
            {
                FieldSortDescription sort = FindSort();
                if (sort == null)
                {
                    return SortStatus.NotSorted;
                }
                return sort.Direction == ListSortDirection.Descending ? SortStatus.Descending : SortStatus.Ascending;
            }
        }

        private FieldSortDescription FindSort()
        {
            if (Owner == null)
            {
                return null;
            }
            return Owner.SortedFields.FirstOrDefault(s => s.Field == this || (s.Field == null && s.FieldName == Name));
        }
    }

    /// <summary>
    /// Unset values are read here as they stand, while the Infragistics grid falls back to its
    /// layout's and its own default field settings for them.
    /// </summary>
    public class FieldSettings
    {
        public FieldSettings()
        {
            CellWidth = double.NaN;
            LabelWidth = double.NaN;
        }

        public bool? AllowEdit { get; set; }
        public bool? AllowGroupBy { get; set; }
        public double CellMinWidth { get; set; }
        public double CellWidth { get; set; }
        public double LabelWidth { get; set; }
        public Style CellValuePresenterStyle { get; set; }
        public Style LabelPresenterStyle { get; set; }
        public Style EditorStyle { get; set; }
        public Type EditorType { get; set; }
        public Type EditAsType { get; set; }
        public object GroupByEvaluator { get; set; }
        public IComparer SortComparer { get; set; }
        /// <summary>
        /// An unset value reads as SelectCell here, the only member of this stub's enum, whereas
        /// the Infragistics settings default to CellClickAction.Default.
        /// </summary>
        public CellClickAction CellClickAction { get; set; }
        public ExpandableFieldRecordExpansionMode ExpandableFieldRecordExpansionMode { get; set; }
    }

    public class FieldLayoutSettings
    {
        public bool? AllowAddNew { get; set; }
        public bool? AllowDelete { get; set; }
        public bool? AutoGenerateFields { get; set; }
        public ExpansionIndicatorDisplayMode ExpansionIndicatorDisplayMode { get; set; }
    }

    public class FieldSortDescription
    {
        public FieldSortDescription()
        {
        }

        public FieldSortDescription(string fieldName, ListSortDirection direction, bool isGroupBy)
        {
            FieldName = fieldName;
            Direction = direction;
            IsGroupBy = isGroupBy;
        }

        public Field Field { get; set; }
        public string FieldName { get; set; }
        public ListSortDirection Direction { get; set; }
        public bool IsGroupBy { get; set; }
        public bool IsSealed { get; set; }
    }

    public partial class FieldSortDescriptionCollection : Collection<FieldSortDescription>
    {
        // The sort description of the field with this name, or null.
        public FieldSortDescription this[string fieldName]
        {
            get { return this.FirstOrDefault(s => (s.Field != null ? s.Field.Name : s.FieldName) == fieldName); }
        }
    }
}
