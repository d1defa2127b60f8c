// Stand-in for Actipro's WPF breadcrumb (Breadcrumb, BreadcrumbItem): the root and selected item the module reads and sets.
using System.Windows.Controls;

namespace ActiproSoftware.Windows.Controls.Navigation
{
    public class Breadcrumb : Control
    {
        public object RootItem { get; set; }
        public object SelectedItem { get; set; }
    }

    public class BreadcrumbItem : HeaderedItemsControl
    {
    }
}
