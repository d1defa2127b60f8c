// Stand-in for the CommonUIFramework PFXDropDownImageComboBox control: a WPF ComboBox of PFXDropDownImageComboBoxItem entries with a caption.
using System.Windows.Controls;

namespace MELRILIX.CommonUIFramework.Controls
{
    /// <summary>A drop-down of entries; <see cref="DisplayContent"/> is the caption it shows for itself.</summary>
    public class PFXDropDownImageComboBox : ComboBox
    {
        /// <summary>The caption of the drop-down.</summary>
        public string DisplayContent { get; set; }
    }
}
