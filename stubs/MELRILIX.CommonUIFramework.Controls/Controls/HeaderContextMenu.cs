// Stand-in for the CommonUIFramework column-header menu of a grid (HeaderContextMenu): sort, group and print items for one column.
using System;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Infragistics.Windows.DataPresenter;

namespace MELRILIX.CommonUIFramework.Controls
{
    /// <summary>
    /// The menu of a grid's column header. It opens at the mouse over the grid as soon as it is built; the view hooks
    /// the items' Click events and HeaderContextMenuHelper does the sorting and grouping. Print sends
    /// <see cref="DataGridCommands.Print"/> to the grid.
    /// </summary>
    public class HeaderContextMenu : ContextMenu, IDisposable
    {
        public HeaderContextMenu(XamDataGrid grid)
        {
            MnuAscending = new MenuItem { Header = "Sort Ascending" };
            MnuDescending = new MenuItem { Header = "Sort Descending" };
            MnuGroupBy = new MenuItem { Header = "Group By This Field" };
            MnuUnGroupBy = new MenuItem { Header = "Ungroup" };
            MnuUnGroupAll = new MenuItem { Header = "Ungroup All" };
            MnuAddRemoveColumns = new MenuItem { Header = "Add/Remove Columns" };
            MnuPrint = new MenuItem { Header = "Print", Command = DataGridCommands.Print, CommandTarget = grid };

            Items.Add(MnuAscending);
            Items.Add(MnuDescending);
            Items.Add(new Separator());
            Items.Add(MnuGroupBy);
            Items.Add(MnuUnGroupBy);
            Items.Add(MnuUnGroupAll);
            Items.Add(new Separator());
            Items.Add(MnuAddRemoveColumns);
            Items.Add(MnuPrint);

            PlacementTarget = grid;
            Placement = PlacementMode.MousePoint;
            IsOpen = true;
        }

        public MenuItem MnuAscending { get; private set; }

        public MenuItem MnuDescending { get; private set; }

        public MenuItem MnuGroupBy { get; private set; }

        public MenuItem MnuUnGroupBy { get; private set; }

        public MenuItem MnuUnGroupAll { get; private set; }

        public MenuItem MnuAddRemoveColumns { get; private set; }

        public MenuItem MnuPrint { get; private set; }

        /// <summary>Closes the menu and lets go of its items and of the grid.</summary>
        public void Dispose()
        {
            IsOpen = false;
            Items.Clear();
            PlacementTarget = null;
        }
    }
}
