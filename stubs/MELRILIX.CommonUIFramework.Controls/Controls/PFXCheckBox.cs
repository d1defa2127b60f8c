// Stand-in for the CommonUIFramework PFXCheckBox control: a WPF CheckBox that the module also disposes.
using System;
using System.Windows.Controls;
using System.Windows.Data;

namespace MELRILIX.CommonUIFramework.Controls
{
    /// <summary>A check box.</summary>
    public class PFXCheckBox : CheckBox, IDisposable
    {
        /// <summary>Lets go of the bindings set on the control.</summary>
        public void Dispose()
        {
            BindingOperations.ClearAllBindings(this);
        }
    }
}
