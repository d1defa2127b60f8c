// Stand-in for MELRILIX.Document.UI.Common.UserControls.ListTopPanel: the panel above a grid with its expand-all and collapse-all buttons.
namespace MELRILIX.Document.UI.Common.UserControls
{
    using System;
    using System.Windows.Controls;

    /// <summary>
    /// Holds the two buttons the views switch on while their grid is grouped (TopPanelHelper.ShowTopButtons).
    /// </summary>
    public class ListTopPanel : UserControl, IDisposable
    {
        public ListTopPanel()
        {
            btnExpandAll = new Button { Content = "Expand All", IsEnabled = false };
            btnCollapseAll = new Button { Content = "Collapse All", IsEnabled = false };
            StackPanel panel = new StackPanel { Orientation = Orientation.Horizontal };
            panel.Children.Add(btnExpandAll);
            panel.Children.Add(btnCollapseAll);
            Content = panel;
        }

        public Button btnExpandAll { get; private set; }

        public Button btnCollapseAll { get; private set; }

        public void Dispose()
        {
            Content = null;
        }
    }
}
