// Stand-in for Infragistics' WPF editors (XamDateTimeEditor, XamTextEditor, XamCheckEditor, XamComboEditor) and their common Value.
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Windows.Editors
{
    // Common base of the editors: the edited value, as grid cell events hand it out.
    public class ValueEditor : Control
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(object), typeof(ValueEditor),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public object Value
        {
            get { return GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }
    }

    public class XamDateTimeEditor : ValueEditor
    {
        /// <summary>
        /// This stub never raises the event, whereas the Infragistics editors raise EditModeEnding
        /// as they leave edit mode.
        /// </summary>
        public event EventHandler<Infragistics.Windows.Editors.Events.EditModeEndingEventArgs> EditModeEnding;
    }

    public class XamTextEditor : ValueEditor
    {
        public static readonly DependencyProperty TextWrappingProperty = DependencyProperty.Register(
            "TextWrapping", typeof(TextWrapping), typeof(XamTextEditor), new FrameworkPropertyMetadata(TextWrapping.NoWrap));
    }

    public class XamCheckEditor : ValueEditor
    {
    }

    /// <summary>
    /// Setting ItemsSource here builds no drop-down, and ValuePath maps no chosen item into Value,
    /// unlike the Infragistics combo editor.
    /// </summary>
    public class XamComboEditor : ValueEditor
    {
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            "ItemsSource", typeof(IEnumerable), typeof(XamComboEditor));

        public static readonly DependencyProperty DisplayMemberPathProperty = DependencyProperty.Register(
            "DisplayMemberPath", typeof(string), typeof(XamComboEditor));

        public static readonly DependencyProperty ValuePathProperty = DependencyProperty.Register(
            "ValuePath", typeof(string), typeof(XamComboEditor));

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public string DisplayMemberPath
        {
            get { return (string)GetValue(DisplayMemberPathProperty); }
            set { SetValue(DisplayMemberPathProperty, value); }
        }

        public string ValuePath
        {
            get { return (string)GetValue(ValuePathProperty); }
            set { SetValue(ValuePathProperty, value); }
        }
    }
}

namespace Infragistics.Windows.Editors.Events
{
    public class EditModeEndingEventArgs : RoutedEventArgs
    {
    }
}
