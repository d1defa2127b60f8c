// Stand-in for the CommonUIFramework PFXGroupBox control: a WPF GroupBox that the module also disposes.
using System;
using System.Windows.Controls;
using System.Windows.Data;

namespace MELRILIX.CommonUIFramework.Controls
{
    /// <summary>A group box.</summary>
    public class PFXGroupBox : GroupBox, IDisposable
    {
        /// <summary>Lets go of the bindings set on the control.</summary>
        public void Dispose()
        {
            BindingOperations.ClearAllBindings(this);
        }
    }
}
