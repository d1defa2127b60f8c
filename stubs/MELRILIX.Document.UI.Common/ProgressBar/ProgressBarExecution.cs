// Stand-in for MELRILIX.Document.UI.Common.ProgressBar.ProgressBarExecution: the busy indicator shown while a long step runs.
namespace MELRILIX.Document.UI.Common.ProgressBar
{
    using System;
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
                    SetCursor(Cursors.Wait);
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
                    SetCursor(null);
                }
            }
        }

        private static void SetCursor(Cursor cursor)
        {
            Application application = Application.Current;
            if (application != null)
            {
                application.Dispatcher.BeginInvoke(new Action(() => Mouse.OverrideCursor = cursor));
            }
        }
    }
}
