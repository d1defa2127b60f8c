// Stand-in for MELRILIX.Document.UI.Common.UIClasses.DocumentHelper: facts about the signed-in user and the installation.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    using System;
    using System.Windows;
    using System.Windows.Media;
    using MELRILIX.Pfx.Document.Services.AdminService;

    public static partial class DocumentHelper
    {
        private static readonly object SyncRoot = new object();
        private static User signedInUser;

        /// <summary>
        /// The signed-in user. The host sets it after sign-in (as the shell does in the product); tests set it
        /// before driving a presenter.
        /// </summary>
        public static User SignedInUser
        {
            get { lock (SyncRoot) { return signedInUser; } }
            set { lock (SyncRoot) { signedInUser = value; } }
        }

        /// <summary>The signed-in user; throws when nobody has signed in.</summary>
        public static User GetUser()
        {
            User user = SignedInUser;
            if (user == null)
            {
                throw new InvalidOperationException("No user is signed in.");
            }

            return user;
        }

        /// <summary>
        /// False: this stand-in stands for the hosted installation, not the on-premises one.
        /// </summary>
        public static bool IsOPModel
        {
            get { return false; }
        }

        /// <summary>The signed-in user's firm.</summary>
        public static long GetFirmIntID()
        {
            return GetUser().FirmIntID;
        }

        /// <summary>The icon of the application's main window, for the dialogs the views open (UI thread only).</summary>
        public static ImageSource GetApplicationIcon()
        {
            Application application = Application.Current;
            return application == null || application.MainWindow == null ? null : application.MainWindow.Icon;
        }

        /// <summary>
        /// Whether the file belongs to the third-party working-paper application that only the on-premises installation
        /// integrates with. This stand-in carries no knowledge of that application's file formats; the module asks only
        /// when IsOPModel is true, which it never is here.
        /// </summary>
        public static bool IsCasewareFile(string fileName)
        {
            throw new NotSupportedException("The stand-in does not know the working-paper application's file types.");
        }
    }
}
