// Stand-in for MELRILIX.Document.UI.Common.UIClasses.CommonHelper: the product help.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    using System.Globalization;

    public static partial class CommonHelper
    {
        /// <summary>
        /// Opens the help topic of the product help. No help content ships with this stand-in: the request is traced
        /// and, when a WPF application is running, the topic asked for is shown.
        /// </summary>
        public static void ShowPfxHelp(string topicId)
        {
            string message = string.Format(CultureInfo.CurrentCulture, "Help topic {0}", topicId);
            UserNotification.TraceInformation("Help", message);
            UserNotification.Show("Help", message, NotificationKind.Information);
        }
    }
}
