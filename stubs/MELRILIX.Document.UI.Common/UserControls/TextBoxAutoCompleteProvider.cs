// Stand-in for MELRILIX.Document.UI.Common.UserControls.TextBoxAutoCompleteProvider: offers matching items under a text box as the user types.
namespace MELRILIX.Document.UI.Common.UserControls
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;

    /// <summary>
    /// Serves the text box placed just before it in the same panel. Each change of the text asks SearchMethod for
    /// up to ten items and lists them in a popup under the box. Choosing one (click or Enter) puts the item in the
    /// box's Tag, its text in the box, and raises ItemSelected.
    /// The text of an item is its own ToString() when its type defines one, otherwise the first of its string
    /// properties that contains what was typed (the value the search matched).
    /// </summary>
    public class TextBoxAutoCompleteProvider : Control
    {
        private static readonly RoutedEvent ItemSelectedEvent = EventManager.RegisterRoutedEvent(
            "ItemSelected", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(TextBoxAutoCompleteProvider));

        private const int MaxResults = 10;
        private readonly Popup popup = new Popup();
        private readonly ListBox list = new ListBox();
        private TextBox target;
        private bool choosing;

        public TextBoxAutoCompleteProvider()
        {
            this.popup.Child = this.list;
            this.popup.StaysOpen = false;
            this.popup.Placement = PlacementMode.Bottom;
            this.list.PreviewMouseLeftButtonUp += (s, e) => this.Choose();
            this.list.PreviewKeyDown += this.OnListKeyDown;
            this.Loaded += this.OnLoaded;
        }

        public event RoutedEventHandler ItemSelected
        {
            add { this.AddHandler(ItemSelectedEvent, value); }
            remove { this.RemoveHandler(ItemSelectedEvent, value); }
        }

        /// <summary>Finds the items for a search text: (text, largest number of items wanted) to items.</summary>
        public Func<string, int, IEnumerable<object>> SearchMethod { get; set; }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (this.target != null)
            {
                return;
            }

            Panel panel = this.Parent as Panel;
            if (panel == null)
            {
                return;
            }

            int index = panel.Children.IndexOf(this);
            this.target = panel.Children.OfType<UIElement>().Take(index).OfType<TextBox>().LastOrDefault();
            if (this.target == null)
            {
                return;
            }

            this.popup.PlacementTarget = this.target;
            this.target.TextChanged += this.OnTextChanged;
            this.target.PreviewKeyDown += this.OnTargetKeyDown;
        }

        private void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            if (this.choosing || !this.target.IsKeyboardFocusWithin)
            {
                return;
            }

            string text = this.target.Text.Trim();
            List<object> items = text.Length == 0 || this.SearchMethod == null
                ? new List<object>()
                : (this.SearchMethod(text, MaxResults) ?? Enumerable.Empty<object>()).Take(MaxResults).ToList();

            this.list.ItemsSource = items.Select(item => new KeyValuePair<string, object>(TextOf(item, text), item)).ToList();
            this.list.DisplayMemberPath = "Key";
            this.popup.MinWidth = this.target.ActualWidth;
            this.popup.IsOpen = items.Count > 0;
        }

        private void OnTargetKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Down && this.popup.IsOpen)
            {
                this.list.SelectedIndex = 0;
                this.list.Focus();
                e.Handled = true;
            }
            else if (e.Key == Key.Escape)
            {
                this.popup.IsOpen = false;
            }
        }

        private void OnListKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                this.Choose();
                e.Handled = true;
            }
            else if (e.Key == Key.Escape)
            {
                this.popup.IsOpen = false;
                this.target.Focus();
                e.Handled = true;
            }
        }

        private void Choose()
        {
            if (!(this.list.SelectedItem is KeyValuePair<string, object>))
            {
                return;
            }

            KeyValuePair<string, object> chosen = (KeyValuePair<string, object>)this.list.SelectedItem;
            this.popup.IsOpen = false;
            this.choosing = true;
            try
            {
                this.target.Tag = chosen.Value;
                this.target.Text = chosen.Key;
                this.target.CaretIndex = this.target.Text.Length;
            }
            finally
            {
                this.choosing = false;
            }

            this.target.Focus();
            this.RaiseEvent(new RoutedEventArgs(ItemSelectedEvent, this));
        }

        private static string TextOf(object item, string searchText)
        {
            if (item == null)
            {
                return string.Empty;
            }

            Type type = item.GetType();
            if (type.GetMethod("ToString", Type.EmptyTypes).DeclaringType != typeof(object))
            {
                return item.ToString();
            }

            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.PropertyType == typeof(string) && property.GetIndexParameters().Length == 0)
                {
                    string value = property.GetValue(item) as string;
                    if (value != null && value.IndexOf(searchText, StringComparison.CurrentCultureIgnoreCase) >= 0)
                    {
                        return value;
                    }
                }
            }

            return item.ToString();
        }
    }
}
