// Stand-in for MELRILIX.Document.UI.Common.ProgressBar.ProgressBarExecution: the busy window shown while a long operation runs.
namespace MELRILIX.Document.UI.Common.ProgressBar
{
    using System;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// ShowProgressBar opens one small window with a running progress bar, EndProgressBar closes it; a second Show
    /// while it is open does nothing. The window is shown only when a WPF application is running, so presenters and
    /// tests that run without the WPF runtime can call both.
    /// </summary>
    public static class ProgressBarExecution
    {
        private static readonly object SyncRoot = new object();
        private static object window;

        public static void ShowProgressBar()
        {
            if (IsWpfLoaded())
            {
                ShowInRunningApplication();
            }
        }

        public static void EndProgressBar()
        {
            if (IsWpfLoaded())
            {
                CloseInRunningApplication();
            }
        }

        private static bool IsWpfLoaded()
        {
            return AppDomain.CurrentDomain.GetAssemblies().Any(a => a.GetName().Name == "PresentationFramework");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ShowInRunningApplication()
        {
            Application application = Application.Current;
            if (application == null)
            {
                return;
            }

            application.Dispatcher.Invoke(() =>
            {
                lock (SyncRoot)
                {
                    if (window != null)
                    {
                        return;
                    }

                    Window busy = new Window
                    {
                        Width = 300,
                        Height = 80,
                        WindowStyle = WindowStyle.ToolWindow,
                        ResizeMode = ResizeMode.NoResize,
                        WindowStartupLocation = WindowStartupLocation.CenterScreen,
                        Topmost = true,
                        Content = new ProgressBar { IsIndeterminate = true, Margin = new Thickness(10) }
                    };
                    window = busy;
                    busy.Show();
                }
            });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void CloseInRunningApplication()
        {
            Application application = Application.Current;
            if (application == null)
            {
                return;
            }

            application.Dispatcher.Invoke(() =>
            {
                lock (SyncRoot)
                {
                    Window busy = window as Window;
                    window = null;
                    if (busy != null)
                    {
                        busy.Close();
                    }
                }
            });
        }
    }
}
