// Stand-in for the CommonUIFramework PFXExpander control: a WPF Expander that the module also disposes.
using System;
using System.Windows.Controls;
using System.Windows.Data;

namespace MELRILIX.CommonUIFramework.Controls
{
    /// <summary>An expander.</summary>
    public class PFXExpander : Expander, IDisposable
    {
        /// <summary>Lets go of the bindings set on the control.</summary>
        public void Dispose()
        {
            BindingOperations.ClearAllBindings(this);
        }
    }
}
