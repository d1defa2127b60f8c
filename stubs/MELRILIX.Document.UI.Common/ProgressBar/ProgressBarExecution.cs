// Stand-in for MELRILIX.Document.UI.Common.ProgressBar.ProgressBarExecution: the busy indicator shown during long operations.
namespace MELRILIX.Document.UI.Common.ProgressBar
{
    /// <summary>
    /// Counts the operations that asked for the busy indicator and have not ended it yet; ending more often than
    /// showing leaves it at zero.
    /// </summary>
    public static class ProgressBarExecution
    {
        private static readonly object SyncRoot = new object();
        private static int shownCount;

        public static void ShowProgressBar()
        {
            lock (SyncRoot)
            {
                shownCount++;
            }
        }

        public static void EndProgressBar()
        {
            lock (SyncRoot)
            {
                if (shownCount > 0)
                {
                    shownCount--;
                }
            }
        }
    }
}
