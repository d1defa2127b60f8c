// Stand-in helper of MELRILIX.Document.UI.Common (no public counterpart): the one place the stand-in's helpers trace an error and show a message box.
namespace MELRILIX.Document.UI.Common
{
    using System;
    using System.Diagnostics;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Windows;

    /// <summary>The kind of message box asked for.</summary>
    internal enum NotificationKind
    {
        Error,
        Information,
        YesNo,
        YesNoCancel,
    }

    /// <summary>The button the user pressed; None when no message box could be shown.</summary>
    internal enum NotificationAnswer
    {
        None,
        Ok,
        Yes,
        No,
        Cancel,
    }

    /// <summary>
    /// Traces every message, and shows it only when a WPF Application is running (System.Windows.Application.Current != null).
    /// No WPF type appears in a signature here, and PresentationFramework is touched only after it is known to be
    /// loaded, so presenters and tests that run without the WPF runtime can call the exception helpers.
    /// </summary>
    internal static class UserNotification
    {
        internal static void TraceError(string title, string message, Exception exception)
        {
            Trace.TraceError("{0}: {1}{2}", title, message, exception == null ? string.Empty : Environment.NewLine + exception);
        }

        internal static void TraceInformation(string title, string message)
        {
            Trace.TraceInformation("{0}: {1}", title, message);
        }

        /// <summary>Shows the message and returns the button pressed (None when no WPF application is running).</summary>
        internal static NotificationAnswer Show(string title, string message, NotificationKind kind)
        {
            if (!AppDomain.CurrentDomain.GetAssemblies().Any(a => a.GetName().Name == "PresentationFramework"))
            {
                return NotificationAnswer.None;
            }

            return ShowInRunningApplication(title, message, kind);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static NotificationAnswer ShowInRunningApplication(string title, string message, NotificationKind kind)
        {
            Application application = Application.Current;
            if (application == null)
            {
                return NotificationAnswer.None;
            }

            MessageBoxButton buttons = kind == NotificationKind.YesNo ? MessageBoxButton.YesNo
                : kind == NotificationKind.YesNoCancel ? MessageBoxButton.YesNoCancel
                : MessageBoxButton.OK;
            MessageBoxImage image = kind == NotificationKind.Error ? MessageBoxImage.Error
                : kind == NotificationKind.Information ? MessageBoxImage.Information
                : MessageBoxImage.Question;

            MessageBoxResult result = application.Dispatcher.CheckAccess()
                ? MessageBox.Show(message, title, buttons, image)
                : application.Dispatcher.Invoke(() => MessageBox.Show(message, title, buttons, image));

            switch (result)
            {
                case MessageBoxResult.OK: return NotificationAnswer.Ok;
                case MessageBoxResult.Yes: return NotificationAnswer.Yes;
                case MessageBoxResult.No: return NotificationAnswer.No;
                case MessageBoxResult.Cancel: return NotificationAnswer.Cancel;
                default: return NotificationAnswer.None;
            }
        }
    }
}
