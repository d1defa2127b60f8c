// Stand-in for MELRILIX.Document.UI.Common.Windows.FeedBack: the dialog in which the user writes feedback on the product.
namespace MELRILIX.Document.UI.Common.Windows
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>A modal window with a text box for the feedback and a Close button.</summary>
    public class FeedBack : Window, IDisposable
    {
        public FeedBack()
        {
            Title = "Feedback";
            Width = 420;
            Height = 300;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            Button close = new Button { Content = "Close", IsCancel = true, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(8) };
            DockPanel panel = new DockPanel();
            DockPanel.SetDock(close, Dock.Bottom);
            panel.Children.Add(close);
            panel.Children.Add(new TextBox { AcceptsReturn = true, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(8) });
            Content = panel;
        }

        public void Dispose()
        {
            Content = null;
        }
    }
}
