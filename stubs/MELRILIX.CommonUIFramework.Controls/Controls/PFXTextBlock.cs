// Stand-in for the CommonUIFramework PFXTextBlock control: a WPF TextBlock.
using System.Windows.Controls;

namespace MELRILIX.CommonUIFramework.Controls
{
    /// <summary>A block of text.</summary>
    public class PFXTextBlock : TextBlock
    {
    }
}
