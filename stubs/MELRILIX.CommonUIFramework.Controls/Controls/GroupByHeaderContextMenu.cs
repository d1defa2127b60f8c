// Stand-in for the CommonUIFramework group-row menu of a grid (GroupByHeaderContextMenu).
using System.Windows.Controls;
using Infragistics.Windows.DataPresenter;

namespace MELRILIX.CommonUIFramework.Controls
{
    /// <summary>Builds the menu shown on a grid's group rows: expand every group, or end the grouping.</summary>
    public class GroupByHeaderContextMenu
    {
        public ContextMenu CreateGroupByHeaderContextMenu(XamDataGrid grid)
        {
            MenuItem expandAll = new MenuItem { Header = "Expand All" };
            expandAll.Click += (sender, e) => grid.ExpandAllRecords(true);
            MenuItem unGroupAll = new MenuItem { Header = "Ungroup All" };
            unGroupAll.Click += (sender, e) => HeaderContextMenuHelper.MnuGroupUnGroup(grid, "UnGroupByAll", null);

            PFXContextMenu menu = new PFXContextMenu();
            menu.Items.Add(expandAll);
            menu.Items.Add(unGroupAll);
            return menu;
        }
    }
}
