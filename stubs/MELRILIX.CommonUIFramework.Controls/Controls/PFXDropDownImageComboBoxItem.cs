// Stand-in for the CommonUIFramework PFXDropDownImageComboBoxItem control: a WPF ComboBoxItem that the module also disposes.
using System;
using System.Windows.Controls;
using System.Windows.Data;

namespace MELRILIX.CommonUIFramework.Controls
{
    /// <summary>An entry of a PFXDropDownImageComboBox.</summary>
    public class PFXDropDownImageComboBoxItem : ComboBoxItem, IDisposable
    {
        /// <summary>Lets go of the bindings set on the control.</summary>
        public void Dispose()
        {
            BindingOperations.ClearAllBindings(this);
        }
    }
}
