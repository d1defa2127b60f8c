// Stand-in for MELRILIX.Document.UI.Common.ProgressBar.ProgressBarExecution: the busy indicator shown while a long step runs.
namespace MELRILIX.Document.UI.Common.ProgressBar
{
    using System;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Input;

    /// <summary>
    /// Shows the wait cursor over the application from ShowProgressBar until the matching EndProgressBar; nested
    /// calls keep it until the outermost one ends. Without a running application it shows nothing.
    /// </summary>
    public static class ProgressBarExecution
    {
        private static readonly object SyncRoot = new object();
        private static int openCount;

        public static void ShowProgressBar()
        {
            lock (SyncRoot)
            {
                openCount++;
                if (openCount == 1)
                {
                    SetWaitCursor(true);
                }
            }
        }

        public static void EndProgressBar()
        {
            lock (SyncRoot)
            {
                if (openCount == 0)
                {
                    return;
                }

                openCount--;
                if (openCount == 0)
                {
                    SetWaitCursor(false);
                }
            }
        }

        private static void SetWaitCursor(bool wait)
        {
            if (AppDomain.CurrentDomain.GetAssemblies().Any(a => a.GetName().Name == "PresentationFramework"))
            {
                SetCursorInRunningApplication(wait);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void SetCursorInRunningApplication(bool wait)
        {
            Application application = Application.Current;
            if (application != null)
            {
                application.Dispatcher.BeginInvoke(new Action(() => Mouse.OverrideCursor = wait ? Cursors.Wait : null));
            }
        }
    }
}
