// Stand-in for the CommonUIFramework PFXDatePicker control: a WPF DatePicker whose date is read and set as Value.
using System;
using System.Windows;
using System.Windows.Controls;

namespace MELRILIX.CommonUIFramework.Controls
{
    /// <summary>A date picker; <see cref="Value"/> is the picked date and <see cref="ValueChanged"/> tells when it changes.</summary>
    public class PFXDatePicker : DatePicker
    {
        /// <summary>The routed event behind <see cref="ValueChanged"/> (routed, so handlers can be set in templates).</summary>
        public static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent(
            "ValueChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<DateTime?>), typeof(PFXDatePicker));

        public PFXDatePicker()
        {
            SelectedDateChanged += (sender, e) =>
            {
                DateTime? oldValue = e.RemovedItems.Count > 0 ? (DateTime?)e.RemovedItems[0] : null;
                DateTime? newValue = e.AddedItems.Count > 0 ? (DateTime?)e.AddedItems[0] : null;
                RaiseEvent(new RoutedPropertyChangedEventArgs<DateTime?>(oldValue, newValue, ValueChangedEvent));
            };
        }

        /// <summary>The picked date, or null.</summary>
        public DateTime? Value
        {
            get { return SelectedDate; }
            set { SelectedDate = value; }
        }

        /// <summary>Raised when the picked date changes.</summary>
        public event RoutedPropertyChangedEventHandler<DateTime?> ValueChanged
        {
            add { AddHandler(ValueChangedEvent, value); }
            remove { RemoveHandler(ValueChangedEvent, value); }
        }
    }
}
