// Stand-in for the CommonUIFramework input validation helper (ValidationHelper with its ValidateCallBack check).
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace MELRILIX.CommonUIFramework.Controls
{
    /// <summary>A check of an input's text: true when the text is valid.</summary>
    public delegate bool ValidateCallBack(string value);

    /// <summary>
    /// Checks attached to input controls. A control with an error shows its message as its tool tip until the error
    /// is cleared; the tool tip it had before then comes back.
    /// </summary>
    public static class ValidationHelper
    {
        private sealed class Entry
        {
            public ValidateCallBack Check;
            public string ErrorMessage;
            public bool HasError;
            public object SavedToolTip;
        }

        private static readonly ConditionalWeakTable<DependencyObject, Entry> Entries = new ConditionalWeakTable<DependencyObject, Entry>();

        /// <summary>Attaches a check to a control, with the message to show when it fails.</summary>
        public static void SetValidation(DependencyObject control, string errorMessage, ValidateCallBack check)
        {
            Entry entry = Entries.GetOrCreateValue(control);
            entry.Check = check;
            entry.ErrorMessage = errorMessage;
        }

        /// <summary>Sets the message of a control's error and marks the control as in error.</summary>
        public static void SetValidationErrorMessage(DependencyObject control, string errorMessage)
        {
            Entries.GetOrCreateValue(control).ErrorMessage = errorMessage;
            SetHasError(control, true);
        }

        /// <summary>Marks a control as in error (its message becomes its tool tip) or clears the mark.</summary>
        public static void SetHasError(DependencyObject control, bool hasError)
        {
            Entry entry = Entries.GetOrCreateValue(control);
            FrameworkElement element = control as FrameworkElement;
            if (hasError)
            {
                if (!entry.HasError && element != null)
                    entry.SavedToolTip = element.ToolTip;
                if (element != null && !string.IsNullOrEmpty(entry.ErrorMessage))
                    element.ToolTip = entry.ErrorMessage;
            }
            else if (entry.HasError && element != null)
            {
                element.ToolTip = entry.SavedToolTip;
                entry.SavedToolTip = null;
            }
            entry.HasError = hasError;
        }

        /// <summary>
        /// Runs the checks of the element and of every element inside it; true when all pass. A failing check marks its
        /// control as in error, a passing one clears the mark.
        /// </summary>
        public static bool Validate(DependencyObject root)
        {
            bool valid = true;
            if (Entries.TryGetValue(root, out Entry entry) && entry.Check != null)
            {
                TextBox textBox = root as TextBox;
                bool passed = entry.Check(textBox != null ? textBox.Text : null);
                if (!passed && !entry.HasError)
                    SetHasError(root, true);
                else if (passed && entry.HasError)
                    SetHasError(root, false);
                valid = passed;
            }
            foreach (object child in LogicalTreeHelper.GetChildren(root))
            {
                DependencyObject element = child as DependencyObject;
                if (element != null && !Validate(element))
                    valid = false;
            }
            return valid;
        }
    }
}
