// Stand-in for MELRILIX.Document.UI.Common.Main.PfxExceptionService: the shell-wide handler of exceptions caught in the UI.
namespace MELRILIX.Document.UI.Common.Main
{
    using System;

    /// <summary>
    /// Traces the exception and, when a WPF application is running, shows its message. It does not rethrow.
    /// </summary>
    public static class PfxExceptionService
    {
        public static void HandleUIException(Exception exception)
        {
            string message = exception == null ? string.Empty : exception.Message;
            UserNotification.TraceError("Error", message, exception);
            UserNotification.Show("Error", message, NotificationKind.Error);
        }
    }
}
