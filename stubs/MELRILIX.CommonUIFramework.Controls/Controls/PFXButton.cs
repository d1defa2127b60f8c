// Stand-in for the CommonUIFramework PFXButton control: a WPF Button that the module also disposes.
using System;
using System.Windows.Controls;
using System.Windows.Data;

namespace MELRILIX.CommonUIFramework.Controls
{
    /// <summary>A push button.</summary>
    public class PFXButton : Button, IDisposable
    {
        /// <summary>Lets go of the bindings set on the control.</summary>
        public void Dispose()
        {
            BindingOperations.ClearAllBindings(this);
        }
    }
}
