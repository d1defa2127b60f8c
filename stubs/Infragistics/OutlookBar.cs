// Stand-in for Infragistics' WPF outlook bar (XamOutlookBar, OutlookBarGroup): groups, the selected group, minimizing and the events the module handles.
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Windows.OutlookBar.Events;

namespace Infragistics.Windows.OutlookBar
{
    public class XamOutlookBar : Control
    {
        private readonly OutlookBarGroupCollection groups = new OutlookBarGroupCollection();
        private OutlookBarGroup selectedGroup;
        private bool isMinimized;

        public OutlookBarGroupCollection Groups
        {
            get { return groups; }
        }

        // Selecting a group marks it (and only it) IsSelected and raises SelectedGroupChanged with this bar as source.
        public OutlookBarGroup SelectedGroup
        {
            get { return selectedGroup; }
            set
            {
                if (selectedGroup == value)
                {
                    return;
                }
                selectedGroup = value;
                foreach (OutlookBarGroup group in groups)
                {
                    group.IsSelected = group == value;
                }
                RoutedEventHandler handler = SelectedGroupChanged;
                if (handler != null)
                {
                    handler(this, new RoutedEventArgs(null, this));
                }
            }
        }

        // Leaving the minimized state raises NavigationPaneExpanding first.
        public bool IsMinimized
        {
            get { return isMinimized; }
            set
            {
                if (isMinimized && !value)
                {
                    EventHandler<OutlookBarCancelableRoutedEventArgs> handler = NavigationPaneExpanding;
                    if (handler != null)
                    {
                        handler(this, new OutlookBarCancelableRoutedEventArgs());
                    }
                }
                isMinimized = value;
            }
        }

        public int NavigationAreaMaxGroups { get; set; }

        public event RoutedEventHandler SelectedGroupChanged;
        public event EventHandler<OutlookBarCancelableRoutedEventArgs> NavigationPaneExpanding;
    }

    public class OutlookBarGroupCollection : ObservableCollection<OutlookBarGroup>
    {
        // Removes count groups starting at index.
        public void RemoveRange(int index, int count)
        {
            for (int i = 0; i < count; i++)
            {
                RemoveAt(index);
            }
        }
    }

    public class OutlookBarGroup : ContentControl
    {
        public string Key { get; set; }
        public bool IsSelected { get; set; }

        // True while the mouse is over the group.
        public bool IsMouseOverGroup
        {
            get { return IsMouseOver; }
        }
    }
}

namespace Infragistics.Windows.OutlookBar.Events
{
    public class OutlookBarCancelableRoutedEventArgs : RoutedEventArgs
    {
    }
}
