// Stand-in for the CommonUIFramework header-menu helper (HeaderContextMenuHelper): finds the clicked column, sorts and groups by it.
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Infragistics.Windows.DataPresenter;

namespace MELRILIX.CommonUIFramework.Controls
{
    /// <summary>What the items of a <see cref="HeaderContextMenu"/> do to a grid's sort descriptions.</summary>
    public static class HeaderContextMenuHelper
    {
        /// <summary>The field whose header shows the given text (its Label, or its Name when it has none); null when none does.</summary>
        public static Field GetSelectedColumn(XamDataGrid grid, string headerText)
        {
            return grid.FieldLayouts.SelectMany(layout => layout.Fields)
                .FirstOrDefault(field => Convert.ToString(field.Label ?? field.Name, CultureInfo.CurrentCulture) == headerText);
        }

        /// <summary>
        /// Sorts by the field alone in the given direction ("Ascending" or "Descending"): the other sorts go, the groupings
        /// stay, and a grouped field stays grouped.
        /// </summary>
        public static void ContextMenuAscDesc(XamDataGrid grid, string direction, Field field)
        {
            if (field == null)
                return;
            FieldLayout layout = LayoutOf(grid, field);
            bool grouped = layout.SortedFields.Any(s => IsOf(s, field) && s.IsGroupBy);
            foreach (FieldSortDescription sort in layout.SortedFields.Where(s => !s.IsGroupBy || IsOf(s, field)).ToList())
                layout.SortedFields.Remove(sort);
            FieldSortDescription description = new FieldSortDescription
            {
                Field = field,
                FieldName = field.Name,
                Direction = direction == "Descending" ? ListSortDirection.Descending : ListSortDirection.Ascending,
                IsGroupBy = grouped
            };
            if (grouped)
                layout.SortedFields.Insert(layout.SortedFields.Count(s => s.IsGroupBy), description);
            else
                layout.SortedFields.Add(description);
        }

        /// <summary>
        /// "GroupBy" groups by the field (after the existing groupings), "UnGroupBy" ends the grouping by the field,
        /// "UnGroupByAll" ends every grouping of the grid.
        /// </summary>
        public static void MnuGroupUnGroup(XamDataGrid grid, string action, Field field)
        {
            if (action == "UnGroupByAll")
            {
                foreach (FieldLayout each in grid.FieldLayouts)
                {
                    foreach (FieldSortDescription sort in each.SortedFields.Where(s => s.IsGroupBy).ToList())
                        each.SortedFields.Remove(sort);
                }
                return;
            }
            if (field == null)
                return;
            FieldLayout layout = LayoutOf(grid, field);
            FieldSortDescription current = layout.SortedFields.FirstOrDefault(s => IsOf(s, field));
            if (action == "GroupBy")
            {
                if (current != null)
                    layout.SortedFields.Remove(current);
                layout.SortedFields.Insert(layout.SortedFields.Count(s => s.IsGroupBy), new FieldSortDescription
                {
                    Field = field,
                    FieldName = field.Name,
                    Direction = current != null ? current.Direction : ListSortDirection.Ascending,
                    IsGroupBy = true
                });
            }
            else if (action == "UnGroupBy" && current != null && current.IsGroupBy)
            {
                layout.SortedFields.Remove(current);
            }
        }

        /// <summary>Offers Group By for a field that is not grouped, Ungroup for one that is, and Ungroup All while anything is grouped.</summary>
        public static void SetGroupByMenuItem(HeaderContextMenu menu, XamDataGrid grid, Field field)
        {
            FieldLayout layout = field == null ? grid.DefaultFieldLayout : LayoutOf(grid, field);
            bool grouped = field != null && layout.SortedFields.Any(s => IsOf(s, field) && s.IsGroupBy);
            menu.MnuGroupBy.IsEnabled = field != null && !grouped;
            menu.MnuUnGroupBy.IsEnabled = grouped;
            menu.MnuUnGroupAll.IsEnabled = grid.FieldLayouts.Any(l => l.HasGroupBySortFields);
        }

        private static FieldLayout LayoutOf(XamDataGrid grid, Field field)
        {
            return grid.FieldLayouts.FirstOrDefault(layout => layout.Fields.Contains(field)) ?? grid.DefaultFieldLayout;
        }

        private static bool IsOf(FieldSortDescription sort, Field field)
        {
            return sort.Field == field || (sort.Field == null && sort.FieldName == field.Name);
        }
    }
}
