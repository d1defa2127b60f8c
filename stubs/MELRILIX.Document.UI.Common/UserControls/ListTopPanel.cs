// Stand-in for MELRILIX.Document.UI.Common.UserControls.ListTopPanel: the Refresh / Expand all / Collapse all bar over a grid.
namespace MELRILIX.Document.UI.Common.UserControls
{
    using System;
    using System.Windows.Controls;

    /// <summary>
    /// The bar over a grid. (Only what the pending approval view uses: the grid top panel job brings the rest.)
    /// </summary>
    public class ListTopPanel : UserControl, IDisposable
    {
        /// <summary>Lets go of the panel's content.</summary>
        public void Dispose()
        {
            this.Content = null;
        }
    }
}
