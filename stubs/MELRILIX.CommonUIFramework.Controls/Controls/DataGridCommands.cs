// Stand-in for the CommonUIFramework grid commands (DataGridCommands): the routed commands that buttons send to a PFXDataGrid.
using System.Windows.Input;

namespace MELRILIX.CommonUIFramework.Controls
{
    /// <summary>Commands a button or menu item sends to a grid (its command target).</summary>
    public static class DataGridCommands
    {
        /// <summary>Prints the grid; PFXDataGrid handles it when the view does not.</summary>
        public static readonly RoutedUICommand Print = new RoutedUICommand("Print", "Print", typeof(DataGridCommands));

        /// <summary>Finds text in the grid.</summary>
        public static readonly RoutedUICommand Find = new RoutedUICommand("Find", "Find", typeof(DataGridCommands));
    }
}
