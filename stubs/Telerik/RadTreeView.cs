// Stand-in for Telerik's WPF tree view (RadTreeView): single and multiple selection, expand/collapse of all items and the item-prepared and expanded events the module uses.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Telerik.Windows.Controls
{
    public class RadTreeView : Selector
    {
        private readonly List<object> selectedItems = new List<object>();

        public RadTreeView()
        {
            AddHandler(TreeViewItem.ExpandedEvent, new RoutedEventHandler(OnItemExpanded));
        }

        // All selected items; SelectedItem is one of them.
        public List<object> SelectedItems
        {
            get { return selectedItems; }
        }

        // Raised when an item of the tree is expanded; OriginalSource is the RadTreeViewItem.
        public event EventHandler<RadRoutedEventArgs> Expanded;
        public event SelectionChangedEventHandler PreviewSelectionChanged;
        // Raised when a container of the tree (at any depth) has been prepared for its item.
        public event EventHandler<RadTreeViewItemPreparedEventArgs> ItemPrepared;

        public void ExpandAll()
        {
            foreach (object item in Items)
            {
                RadTreeViewItem container = ItemContainerGenerator.ContainerFromItem(item) as RadTreeViewItem;
                if (container != null)
                {
                    container.ExpandAll();
                }
            }
        }

        public void CollapseAll()
        {
            foreach (object item in Items)
            {
                RadTreeViewItem container = ItemContainerGenerator.ContainerFromItem(item) as RadTreeViewItem;
                if (container != null)
                {
                    container.IsExpanded = false;
                }
            }
        }

        internal void OnItemPrepared(RadTreeViewItem item)
        {
            EventHandler<RadTreeViewItemPreparedEventArgs> handler = ItemPrepared;
            if (handler != null)
            {
                handler(this, new RadTreeViewItemPreparedEventArgs(item));
            }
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
            if (container != null)
            {
                OnItemPrepared(container);
            }
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            SelectionChangedEventHandler preview = PreviewSelectionChanged;
            if (preview != null)
            {
                // Handlers see SelectedItems as it was before this change; one that marks the
                // change handled keeps it out of SelectedItems and SelectionChanged.
                preview(this, e);
                if (e.Handled)
                {
                    return;
                }
            }
            foreach (object item in e.RemovedItems)
            {
                selectedItems.Remove(item);
            }
            foreach (object item in e.AddedItems)
            {
                if (!selectedItems.Contains(item))
                {
                    selectedItems.Add(item);
                }
            }
            base.OnSelectionChanged(e);
        }

        private void OnItemExpanded(object sender, RoutedEventArgs e)
        {
            EventHandler<RadRoutedEventArgs> handler = Expanded;
            if (handler != null)
            {
                handler(this, new RadRoutedEventArgs(e.RoutedEvent, e.OriginalSource));
            }
        }
    }
}
