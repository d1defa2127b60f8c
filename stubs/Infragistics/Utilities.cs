// Stand-in for Infragistics' static WPF helper (Infragistics.Windows.Utilities): finding an ancestor or descendant element of a given type.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Infragistics.Windows
{
    public static class Utilities
    {
        // The nearest ancestor of element (itself excluded) that is of type, walking the visual tree and,
        // where an element has no visual parent and useLogicalTree is set, the logical tree.
        public static DependencyObject GetAncestorFromType(DependencyObject element, Type type, bool useLogicalTree)
        {
            DependencyObject current = element == null ? null : GetParent(element, useLogicalTree);
            while (current != null)
            {
                if (type.IsInstanceOfType(current))
                {
                    return current;
                }
                current = GetParent(current, useLogicalTree);
            }
            return null;
        }

        // The nearest visual descendant of element (itself excluded) that is of type, breadth first;
        // with useLogicalTree, logical children are searched as well.
        public static DependencyObject GetDescendantFromType(DependencyObject element, Type type, bool useLogicalTree)
        {
            if (element == null)
            {
                return null;
            }
            Queue<DependencyObject> pending = new Queue<DependencyObject>();
            EnqueueChildren(element, useLogicalTree, pending);
            while (pending.Count > 0)
            {
                DependencyObject current = pending.Dequeue();
                if (type.IsInstanceOfType(current))
                {
                    return current;
                }
                EnqueueChildren(current, useLogicalTree, pending);
            }
            return null;
        }

        private static DependencyObject GetParent(DependencyObject element, bool useLogicalTree)
        {
            DependencyObject parent = null;
            if (element is Visual || element is System.Windows.Media.Media3D.Visual3D)
            {
                parent = VisualTreeHelper.GetParent(element);
            }
            if (parent == null && useLogicalTree)
            {
                parent = LogicalTreeHelper.GetParent(element);
            }
            return parent;
        }

        private static void EnqueueChildren(DependencyObject element, bool useLogicalTree, Queue<DependencyObject> pending)
        {
            if (element is Visual || element is System.Windows.Media.Media3D.Visual3D)
            {
                int count = VisualTreeHelper.GetChildrenCount(element);
                for (int i = 0; i < count; i++)
                {
                    pending.Enqueue(VisualTreeHelper.GetChild(element, i));
                }
            }
            else if (useLogicalTree)
            {
                foreach (object child in LogicalTreeHelper.GetChildren(element))
                {
                    DependencyObject childObject = child as DependencyObject;
                    if (childObject != null)
                    {
                        pending.Enqueue(childObject);
                    }
                }
            }
        }
    }
}
