// Stand-in for MELRILIX.Document.UI.Common.UIClasses.ExceptionHelper (questions): asks the user yes/no or yes/no/cancel.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    using MELRILIX.CommonUIFramework.Controls;

    public static partial class ExceptionHelper
    {
        /// <summary>Asks a yes/no question; No when no message box could be shown (no WPF application running).</summary>
        public static PFXMessageBoxResult DisplayYesNoMessage(string title, string message)
        {
            UserNotification.TraceInformation(title, message);
            return UserNotification.Show(title, message, NotificationKind.YesNo) == NotificationAnswer.Yes
                ? PFXMessageBoxResult.Yes
                : PFXMessageBoxResult.No;
        }

        /// <summary>Asks a yes/no/cancel question; Cancel when the box was closed or could not be shown.</summary>
        public static PFXMessageBoxResult DisplayYesNoCancelMessage(string title, string message)
        {
            UserNotification.TraceInformation(title, message);
            switch (UserNotification.Show(title, message, NotificationKind.YesNoCancel))
            {
                case NotificationAnswer.Yes:
                    return PFXMessageBoxResult.Yes;
                case NotificationAnswer.No:
                    return PFXMessageBoxResult.No;
                default:
                    return PFXMessageBoxResult.Cancel;
            }
        }
    }
}
