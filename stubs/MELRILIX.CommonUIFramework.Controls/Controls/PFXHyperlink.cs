// Stand-in for the CommonUIFramework PFXHyperlink element: a WPF Hyperlink that the module also disposes.
using System;
using System.Windows.Data;
using System.Windows.Documents;

namespace MELRILIX.CommonUIFramework.Controls
{
    /// <summary>A hyperlink inside text.</summary>
    public class PFXHyperlink : Hyperlink, IDisposable
    {
        /// <summary>Lets go of the bindings set on the element.</summary>
        public void Dispose()
        {
            BindingOperations.ClearAllBindings(this);
        }
    }
}
