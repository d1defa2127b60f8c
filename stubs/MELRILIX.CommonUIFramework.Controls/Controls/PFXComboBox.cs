// Stand-in for the CommonUIFramework PFXComboBox control: a WPF ComboBox with a width for its entries and access to its text box.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace MELRILIX.CommonUIFramework.Controls
{
    /// <summary>A combo box.</summary>
    public class PFXComboBox : ComboBox, IDisposable
    {
        /// <summary>The width given to each entry of the drop-down list (NaN: as wide as its content).</summary>
        public double ItemWidth { get; set; } = double.NaN;

        /// <summary>The text box of an editable combo box (the template part PART_EditableTextBox); null until the template is applied.</summary>
        public TextBox EditableTextBox
        {
            get { return GetTemplateChild("PART_EditableTextBox") as TextBox; }
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            if (!double.IsNaN(ItemWidth) && element is FrameworkElement container)
                container.Width = ItemWidth;
        }

        /// <summary>Lets go of the bindings set on the control.</summary>
        public void Dispose()
        {
            BindingOperations.ClearAllBindings(this);
        }
    }
}
