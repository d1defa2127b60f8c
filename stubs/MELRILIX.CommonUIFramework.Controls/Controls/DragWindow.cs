// Stand-in for the CommonUIFramework DragWindow: the small window that follows the mouse while something is dragged.
using System.Linq;
using System.Windows;

namespace MELRILIX.CommonUIFramework.Controls
{
    /// <summary>A window shown during a drag; <see cref="Destroy"/> closes the ones still open when the drop is done.</summary>
    public class DragWindow : Window
    {
        /// <summary>Closes every drag window of the application.</summary>
        public static void Destroy()
        {
            if (Application.Current == null)
                return;
            foreach (DragWindow window in Application.Current.Windows.OfType<DragWindow>().ToList())
                window.Close();
        }
    }
}
