// Stand-in for the CommonUIFramework PFXTextBox control: a WPF TextBox that can check itself through ValidationHelper.
using System;
using System.Windows.Controls;
using System.Windows.Data;

namespace MELRILIX.CommonUIFramework.Controls
{
    /// <summary>A text box; a check set with <see cref="ValidationHelper.SetValidation"/> runs when <see cref="Validate"/> is called.</summary>
    public class PFXTextBox : TextBox, IDisposable
    {
        /// <summary>Runs the check set on this box; true when there is none or it passes.</summary>
        public bool Validate()
        {
            return ValidationHelper.Validate(this);
        }

        /// <summary>Lets go of the bindings set on the control.</summary>
        public void Dispose()
        {
            BindingOperations.ClearAllBindings(this);
        }
    }
}
