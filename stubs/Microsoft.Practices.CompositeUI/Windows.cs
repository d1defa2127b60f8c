// Stand-in for the Composite UI Application Block's WPF workspaces: a tab workspace that shows each smart part on a tab,
// a window workspace that shows each in a window of its own, and the information they take with a smart part.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Practices.CompositeUI.SmartParts;

namespace Microsoft.Practices.CompositeUI.Windows
{
    /// <summary>Where a tab workspace puts a new tab.</summary>
    public enum TabPosition
    {
        /// <summary>Before the other tabs.</summary>
        First,
        /// <summary>After the other tabs.</summary>
        After
    }

    /// <summary>The title, place and activation of a smart part shown on a tab.</summary>
    public class TabSmartPartInfo : SmartPartInfo
    {
        public TabSmartPartInfo()
        {
            ActivateTab = true;
            Position = TabPosition.After;
        }

        public bool ActivateTab { get; set; }

        public TabPosition Position { get; set; }
    }

    /// <summary>The window a window workspace opens for a smart part.</summary>
    public class WindowSmartPartInfo : SmartPartInfo
    {
        public WindowSmartPartInfo()
        {
            Width = double.NaN;
            Height = double.NaN;
            ResizeMode = ResizeMode.CanResize;
            WindowStyle = WindowStyle.SingleBorderWindow;
            WindowState = WindowState.Normal;
        }

        public bool Modal { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }

        public double MinWidth { get; set; }

        public double MinHeight { get; set; }

        public ImageSource Icon { get; set; }

        public ResizeMode ResizeMode { get; set; }

        public WindowStyle WindowStyle { get; set; }

        public WindowState WindowState { get; set; }

        public WindowStartupLocation WindowStartupLocation { get; set; }
    }
}

namespace Microsoft.Practices.CompositeUI.Windows.Workspaces
{
    /// <summary>Shows each smart part on a tab of its own.</summary>
    public class TabWorkspace : TabControl, IWorkspace
    {
        private readonly Dictionary<object, TabItem> _tabItems = new Dictionary<object, TabItem>();

        /// <summary>The tab of each smart part shown.</summary>
        public ReadOnlyDictionary<object, TabItem> TabItems
        {
            get { return new ReadOnlyDictionary<object, TabItem>(_tabItems); }
        }

        public ReadOnlyCollection<object> SmartParts
        {
            get { return _tabItems.Keys.ToList().AsReadOnly(); }
        }

        public void Show(object smartPart)
        {
            Show(smartPart, new TabSmartPartInfo());
        }

        public void Show(object smartPart, ISmartPartInfo smartPartInfo)
        {
            TabSmartPartInfo info = smartPartInfo as TabSmartPartInfo;
            if (!_tabItems.TryGetValue(smartPart, out TabItem tab))
            {
                tab = new TabItem { Content = smartPart };
                _tabItems.Add(smartPart, tab);
                if (info != null && info.Position == TabPosition.First)
                    Items.Insert(0, tab);
                else
                    Items.Add(tab);
            }
            if (smartPartInfo != null)
            {
                tab.Header = smartPartInfo.Title;
                tab.ToolTip = smartPartInfo.Description;
            }
            if (info == null || info.ActivateTab)
                SelectedItem = tab;
        }

        public void Activate(object smartPart)
        {
            if (_tabItems.TryGetValue(smartPart, out TabItem tab))
                SelectedItem = tab;
        }

        /// <summary>Lets go of the smart part; its callers remove the tab item themselves.</summary>
        public void Close(object smartPart)
        {
            if (_tabItems.TryGetValue(smartPart, out TabItem tab))
            {
                tab.Content = null;
                _tabItems.Remove(smartPart);
            }
        }
    }

    /// <summary>Shows each smart part in a window of its own.</summary>
    public class WindowWorkspace : IWorkspace
    {
        private readonly Dictionary<object, Window> _windows = new Dictionary<object, Window>();

        public ReadOnlyCollection<object> SmartParts
        {
            get { return _windows.Keys.ToList().AsReadOnly(); }
        }

        public void Show(object smartPart)
        {
            Show(smartPart, new WindowSmartPartInfo());
        }

        public void Show(object smartPart, ISmartPartInfo smartPartInfo)
        {
            if (_windows.TryGetValue(smartPart, out Window shown))
            {
                shown.Activate();
                return;
            }
            WindowSmartPartInfo info = smartPartInfo as WindowSmartPartInfo ?? new WindowSmartPartInfo { Title = smartPartInfo?.Title };
            var window = new Window
            {
                Content = smartPart,
                Title = info.Title,
                Width = info.Width,
                Height = info.Height,
                MinWidth = info.MinWidth,
                MinHeight = info.MinHeight,
                ResizeMode = info.ResizeMode,
                WindowStyle = info.WindowStyle,
                WindowState = info.WindowState,
                WindowStartupLocation = info.WindowStartupLocation,
                Icon = info.Icon
            };
            if (Application.Current != null && Application.Current.MainWindow != null && Application.Current.MainWindow != window)
                window.Owner = Application.Current.MainWindow;
            _windows.Add(smartPart, window);
            window.Closed += (sender, e) =>
            {
                _windows.Remove(smartPart);
                window.Content = null;
            };
            if (info.Modal)
                window.ShowDialog();
            else
                window.Show();
        }

        public void Activate(object smartPart)
        {
            if (_windows.TryGetValue(smartPart, out Window window))
                window.Activate();
        }

        public void Close(object smartPart)
        {
            if (_windows.TryGetValue(smartPart, out Window window))
                window.Close();
        }
    }
}
