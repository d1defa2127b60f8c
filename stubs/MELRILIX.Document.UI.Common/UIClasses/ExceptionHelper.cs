// Stand-in for MELRILIX.Document.UI.Common.UIClasses.ExceptionHelper: shows errors and questions to the user.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    using System;

    /// <summary>
    /// Every message is traced; a message box is shown only when a WPF application is running, so the helpers can be
    /// called from presenters and tests.
    /// </summary>
    public static partial class ExceptionHelper
    {
        /// <summary>Reports an exception caught by a view or presenter, with no particular title.</summary>
        public static void Handle(Exception exception)
        {
            Handle(exception, string.Empty);
        }

        /// <summary>Reports an exception caught by a view or presenter under the given title.</summary>
        public static void Handle(Exception exception, string title)
        {
            string message = exception == null ? string.Empty : exception.Message;
            UserNotification.TraceError(title, message, exception);
            UserNotification.Show(title, message, NotificationKind.Error);
        }

        public static void DisplayErrorMessage(string title, string message)
        {
            UserNotification.TraceError(title, message, null);
            UserNotification.Show(title, message, NotificationKind.Error);
        }

        public static void DisplayErrorMessage(string title, DocumentUIException exception)
        {
            string message = exception == null ? string.Empty : exception.Message;
            UserNotification.TraceError(title, message, exception);
            UserNotification.Show(title, message, NotificationKind.Error);
        }

        public static void DisplayInformationMessage(string title, string message)
        {
            UserNotification.TraceInformation(title, message);
            UserNotification.Show(title, message, NotificationKind.Information);
        }
    }
}
