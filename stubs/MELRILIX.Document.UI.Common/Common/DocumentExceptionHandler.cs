// Stand-in for MELRILIX.Document.UI.Common.DocumentExceptionHandler: reports a failed document UI operation to the user.
namespace MELRILIX.Document.UI.Common
{
    using System;
    using System.Globalization;

    /// <summary>
    /// Handles an exception caught by a presenter: traces it with the operation's message and error code, and shows
    /// the message when a WPF application is running. It does not rethrow, so the caller goes on (typically returning
    /// an empty result).
    /// </summary>
    public static class DocumentExceptionHandler
    {
        public static void HandleUIException(Exception exception, string message, int errorCode)
        {
            string title = string.Format(CultureInfo.CurrentCulture, "Error {0}", errorCode);
            UserNotification.TraceError(title, message, exception);
            UserNotification.Show(title, message, NotificationKind.Error);
        }
    }
}
