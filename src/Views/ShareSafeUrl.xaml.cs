/*
 * Shows the firm's share-safe URL in a window, lets the user copy it to the clipboard, and lets
 * the user enter a new value and save it through DocumentServiceClient. The constructor wires the
 * button handlers and loads the current URL from the service. Edit switches to an editor grid that
 * shows the URL's prefix, and Apply validates and saves the typed text. Apply and Cancel both end
 * in SetVisibility, which restores the read-only view and reloads the URL from the service.
 * Dispose detaches the handlers and clears the visual tree and resources once.
 */
using MELRILIX.Document.UI.Common;
using MELRILIX.Document.UI.Common.Constants;
using MELRILIX.Document.UI.Common.Main;
using MELRILIX.Document.UI.Common.UIClasses;
using Melrilix.Document.Ui.Resources;
using MELRILIX.Pfx.Document.Services.FileService;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Text.RegularExpressions;

namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    using Central = Melrilix.Document.Ui.Resources.Central;
    using Common = Melrilix.Document.Ui.Resources.Common;
    using Module = Melrilix.Document.Ui.Resources.Module;

    internal sealed partial class  ShareSafeUrl : Window, IDisposable
    {
        /// <summary>
        /// To detect redundant calls
        /// </summary>
        private bool _isDisposed = false;

        public ShareSafeUrl()
        {
            // InitializeComponent must run before any named control is touched, because those
            // controls are created from the XAML.
            InitializeComponent();
            btnCopy.Click += new RoutedEventHandler(btnCopy_Click);
            imageButtonEdit.Click += new RoutedEventHandler(btnEdit_Click);
            Title = Module.ShareSafeFirmURL_Window_Title;
            lblActionTitle.Text = Module.ShareSafeFirmURL_ActionTitle;
            btnCopy.Content = Common.Button_Copy;
            btnClose.Content = Common.Button_Close;
            // Non-admin users get the button bar collapsed and a fixed shorter window height of
            // 207.
            if (!DocumentHelper.GetUser().AdminFlg)
            {
                dckpnlButtonBar.Visibility = Visibility.Collapsed;
                Height = 207;
            }
            // Loads the current URL into txtURL; if this fails, the error is reported and
            // construction still continues.
            SetFirmUrlForShareSafe();
            imageButtonApply.Click += new RoutedEventHandler(btnApply_Click);
            imageButtonCancelEdit.Click += new RoutedEventHandler(btnCancelEdit_Click);

        }



        /// <summary>
        /// Cancel discards the editor contents by returning to the read-only view, which refetches
        /// the stored URL.
        /// </summary>
        private void btnCancelEdit_Click(object sender, RoutedEventArgs e)
        {
            SetVisibility();
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The input is trimmed first, so surrounding whitespace is neither saved nor
                // counted toward the length limit.
                string shareSafeURL = txtURLEditor.Text.Trim();

                if (shareSafeURL == string.Empty)
                {
                    ExceptionHelper.DisplayErrorMessage(Common.Msg_Title_EditShareSafeUrl_Blank);
                    return;
                }
                // Accepted lengths are 1 to 48 characters after trimming; for example, a
                // 49-character value shows the too-long message and nothing is saved.
                if (shareSafeURL.Length < 1 || shareSafeURL.Length > 48)
                {
                    ExceptionHelper.DisplayErrorMessage(Common.Msg_Title_EditShareSafeUrl_TooLong);
                    return;
                }

                // IsSpecialCharacter returns true when the value is acceptable, so a false result
                // is the rejection path.
                if (IsSpecialCharacter(shareSafeURL) == false)
                {
                    ExceptionHelper.DisplayErrorMessage(Common.Msg_Title_EditShareSafeUrl_Invalid);
                    return;
                }

                // A client is created and disposed for each save. SetVisibility runs only when the
                // save does not throw, so a failed save leaves the editor open with the typed
                // value.
                using (DocumentServiceClient documentServiceClient = new DocumentServiceClient(@"DocumentServiceEndpoint"))
                {
                    documentServiceClient.SaveShareSafeUrl(shareSafeURL);
                }

                SetVisibility();
            }
            catch (Exception ex)
            {
                // Any exception from this handler goes to both exception handlers, and the window
                // stays open.
                PfxExceptionService.HandleUIException(ex);
                DocumentExceptionHandler.HandleUIException(ex,Central.PendingApproval_Msg_ApprovalFailed,OperationConstants.GetShareSafeUrl);
            }
        }

        #region Helper Methods

        private bool IsValid(string url)
        {

            if (url.Contains("!"))
                return false;

            if (url.Contains("#"))
                return false;

            if (url.Contains("$"))
                return false;

            if (url.Contains("%"))
                return false;

            if (url.Contains("&"))
                return false;

            if (url.Contains("*"))
                return false;

            if (url.Contains("+"))
                return false;

            if (url.Contains(","))
                return false;

            if (url.Contains("/"))
                return false;

            if (url.Contains("\""))
                return false;

            if (url.Contains(" "))
                return false;


            return true;
        }

        /// <summary>
        /// Returns true only if the whole string consists of letters, digits, parentheses, hyphen,
        /// underscore, dot or apostrophe, and does not start with a digit run that ends at a word
        /// boundary. For example, "firm-1" passes, while "123" and "123.a" fail because the digits
        /// are followed by the end or a dot. "123abc" passes because no boundary follows any of its
        /// digit prefixes.
        /// </summary>
        public static bool IsSpecialCharacter(string inputString)
        {
            bool retVal = true;
            string regexSpace = @"^(?!\d+\b)[a-zA-Z\d()\-_.']+$";
            char[] specialCharacter = { '@', '^', '*', '+', '=', '<', '>', '/', '\\', ';', ':', '?', '|' };
            if (!Regex.IsMatch(inputString, regexSpace))
            {
                return false;
            }
            else if (inputString.IndexOfAny(specialCharacter) > -1)
            {
                return false;
            }
            return retVal;
        }

        /// <summary>
        /// Returns to read-only mode and reloads the URL, so the display shows whatever the service
        /// now holds.
        /// </summary>
        private void SetVisibility()
        {
            grdEditor.Visibility = Visibility.Collapsed;
            txtURL.Visibility = Visibility.Visible;
            btnCopy.IsEnabled = true;
            SetFirmUrlForShareSafe();
            imageButtonApply.Visibility = Visibility.Collapsed;
            imageButtonCancelEdit.Visibility = Visibility.Collapsed;
            imageButtonEdit.Visibility = Visibility.Visible;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string url = txtURL.Text;
                // Keeps everything up to and including the last slash as the fixed prefix shown
                // beside the editor; for example, "a/b/firm" gives "a/b/". With no slash,
                // LastIndexOf returns -1 and the prefix is empty.
                txtShareSafeURL.Text = url.Substring(0, url.LastIndexOf("/") + 1);

                grdEditor.Visibility = Visibility.Visible;
                txtURL.Visibility = Visibility.Collapsed;
                // Copy is disabled while editing because it reads the hidden txtURL, not the value
                // being typed.
                btnCopy.IsEnabled = false;
                imageButtonApply.Visibility = Visibility.Visible;
                imageButtonCancelEdit.Visibility = Visibility.Visible;
                imageButtonEdit.Visibility = Visibility.Collapsed;
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void SetFirmUrlForShareSafe()
        {
            // If the service call throws, txtURL is not assigned and keeps its previous text.
            string sAcceptedFromURL = string.Empty;

            try
            {

                using (DocumentServiceClient documentServiceClient = new DocumentServiceClient(@"DocumentServiceEndpoint"))
                {
                    sAcceptedFromURL = documentServiceClient.GetShareSafeUrl();
                }

                txtURL.Text = sAcceptedFromURL;


            }
            catch (Exception ex)
            {
                PfxExceptionService.HandleUIException(ex);

                DocumentExceptionHandler.HandleUIException(ex, Central.PendingApproval_Msg_ShareSafeFailed, 1051);
            }
        }
        #endregion

        private void btnCopy_Click(object sender, RoutedEventArgs e)
        {
            // Copies the text currently in txtURL, which is the last value loaded from the
            // service.
            System.Windows.Clipboard.SetText(txtURL.Text);
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void Dispose()
        {
            // The flag turns repeated Dispose calls into no-ops.
            if (!this._isDisposed)
            {
                try
                {
                    // A new delegate for the same instance method compares equal to the one that
                    // was added, so -= removes the original subscription.
                    btnCopy.Click -= new RoutedEventHandler(btnCopy_Click);
                    imageButtonEdit.Click -= new RoutedEventHandler(btnEdit_Click);
                    imageButtonApply.Click -= new RoutedEventHandler(btnApply_Click);
                    imageButtonCancelEdit.Click -= new RoutedEventHandler(btnCancelEdit_Click);
                    // Any exception during this teardown is swallowed, and the window is still
                    // marked as disposed.
                    mainGrid.Children.RemoveRange(0, mainGrid.Children.Count);
                    this.Resources.MergedDictionaries.Clear();
                    this.Resources.Clear();
                    this.Resources = null;
                }
                catch { }                    
                
                _isDisposed = true;
            }
        }
    }

    /// <summary>
    /// Class for Regular Expression pattern
    /// </summary>
    public class RegexPattern
    {
        public RegexPattern()
        {
        }

        /// <summary>
        /// These pattern strings are public static fields, so every reader shares one copy and any
        /// code can reassign them.
        /// </summary>
        public static string Allowed = "[()-_.']";
        public static string AlphaNumeric = "^[a-zA-Z0-9()-_.']*$#' '";
        public static string Alpha = "^[a-zA-Z0-9]*$#' '";
    }
}
