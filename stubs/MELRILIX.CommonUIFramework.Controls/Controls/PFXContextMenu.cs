// Stand-in for the CommonUIFramework PFXContextMenu control: a WPF ContextMenu, also the base of the module's own menus.
using System.Windows.Controls;

namespace MELRILIX.CommonUIFramework.Controls
{
    /// <summary>A context menu.</summary>
    public class PFXContextMenu : ContextMenu
    {
    }
}
