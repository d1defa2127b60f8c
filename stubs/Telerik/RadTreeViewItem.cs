// Stand-in for Telerik's WPF tree view item (RadTreeViewItem): its data item, parent and root items, the drop flag and ExpandAll.
using System.Windows;
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class RadTreeViewItem : TreeViewItem
    {
        // The data item this container shows.
        public object Item
        {
            get { return DataContext; }
        }

        // The item containing this one, or null for a top-level item.
        public RadTreeViewItem ParentItem
        {
            get { return ItemsControl.ItemsControlFromItemContainer(this) as RadTreeViewItem; }
        }

        // The top-level item above this one (this item itself when it is top-level).
        public RadTreeViewItem RootItem
        {
            get
            {
                RadTreeViewItem root = this;
                while (root.ParentItem != null)
                {
                    root = root.ParentItem;
                }
                return root;
            }
        }

        public bool IsDropAllowed { get; set; } = true;

        // Expands this item and every item below it.
        public void ExpandAll()
        {
            ExpandSubtree();
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new RadTreeViewItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is RadTreeViewItem;
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            RadTreeViewItem container = element as RadTreeViewItem;
            RadTreeView tree = FindTree();
            if (container != null && tree != null)
            {
                tree.OnItemPrepared(container);
            }
        }

        private RadTreeView FindTree()
        {
            ItemsControl owner = ItemsControl.ItemsControlFromItemContainer(RootItem);
            return owner as RadTreeView;
        }
    }
}
