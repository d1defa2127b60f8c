// Stand-in for MELRILIX.Document.UI.Common.UIClasses.CommonHelper: the help and e-mail address helpers the report dialogs use.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    using System;
    using System.Globalization;
    using System.Linq;

    public static partial class CommonHelper
    {
        /// <summary>
        /// Opens a topic of the product help. No help content ships with this stand-in: the request is traced and,
        /// when a WPF application is running, the topic asked for is shown.
        /// </summary>
        public static void ShowPfxHelp(string topicId)
        {
            string message = string.Format(CultureInfo.CurrentCulture, "Help topic {0}", topicId);
            UserNotification.TraceInformation("Help", message);
            UserNotification.Show("Help", message, NotificationKind.Information);
        }

        /// <summary>
        /// Whether the text holds one or more well-formed e-mail addresses, separated by ';' or ','.
        /// </summary>
        public static bool ValidateEmailAddress(string emailAddresses)
        {
            if (string.IsNullOrWhiteSpace(emailAddresses))
            {
                return false;
            }

            string[] addresses = emailAddresses.Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(a => a.Trim()).Where(a => a.Length > 0).ToArray();
            return addresses.Length > 0 && addresses.All(IsAddress);
        }

        private static bool IsAddress(string address)
        {
            System.Net.Mail.MailAddress parsed;
            return System.Net.Mail.MailAddress.TryCreate(address, out parsed) && parsed.Address == address;
        }
    }
}
