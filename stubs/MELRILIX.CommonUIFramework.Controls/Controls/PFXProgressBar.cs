// Stand-in for the CommonUIFramework PFXProgressBar control: a WPF ProgressBar that the module also disposes.
using System;
using System.Windows.Controls;
using System.Windows.Data;

namespace MELRILIX.CommonUIFramework.Controls
{
    /// <summary>A progress bar.</summary>
    public class PFXProgressBar : System.Windows.Controls.ProgressBar, IDisposable
    {
        /// <summary>Lets go of the bindings set on the control.</summary>
        public void Dispose()
        {
            BindingOperations.ClearAllBindings(this);
        }
    }
}
