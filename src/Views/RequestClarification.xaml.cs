/*
 * A dialog collects To, Cc, Bcc, subject and body, validates them, and on OK asks a presenter to
 * move one document into the awaiting-clarification state with that email attached. It then shows
 * a success message and closes. The constructor stores the document data passed in and wires
 * button, key, load and close handlers, plus a static server-connection event. Any validation or
 * service failure is shown as an error and leaves the dialog open for correction. Every way of
 * closing (Cancel, OK, or a lost server connection) raises Closed, which runs Dispose once to
 * detach the handlers and release the controls.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Input;
using MELRILIX.Document.UI.Common;
using MELRILIX.Document.UI.Common.UIClasses;
using MELRILIX.Document.UI.DocumentCentral.UIClasses;
using MELRILIX.Pfx.Document.Services.FileService;
using Melrilix.Document.Ui.Resources;
using PFXLibrary = MELRILIX.CommonUIFramework.Infrastructure.Library.PfxCursors;
namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public sealed partial class RequestClarification : IDisposable
    {

        #region Private Fields

        /// <summary>
        /// Shared title for the success box and the error box shown by btnOK_Click.
        /// </summary>
        private readonly string messageTitle = Central.ReasonForClarification_Msg_Title;

        /// <summary>
        /// Fetched when the dialog is constructed; its EmailAddress becomes the sender of the
        /// clarification email, and Dispose sets it to null.
        /// </summary>
        private MELRILIX.Pfx.Document.Services.AdminService.User user = DocumentHelper.GetUser();
        /// <summary>
        /// Supplies the default recipient and the file identifiers; it is read in Loaded and OK and
        /// nulled in Dispose, so neither handler may run after closing.
        /// </summary>
        private DataForRequestClarification _dataForRequestClarification = null;
        /// <summary>
        /// Guards Dispose, which the Closed handler calls and outside callers may also call.
        /// </summary>
        private bool isDisposed = false;

        #endregion

        #region Constructor
        public RequestClarification(DataForRequestClarification dataForRequestClarification)
        {

            InitializeComponent();

            Title = Central.ReasonForClarification_Msg_Title;

            _dataForRequestClarification = dataForRequestClarification;

            btnCancel.Click += new RoutedEventHandler(btnCancel_Click);
            this.Loaded += new RoutedEventHandler(RequestClarification_Loaded);
            btnOK.Click += new RoutedEventHandler(btnOK_Click);
            this.KeyDown += new KeyEventHandler(RequestClarification_KeyDown);
            btnHelp.Click += new RoutedEventHandler(btnHelp_Click);
            this.Closed += new System.EventHandler(RequestClarification_Closed);
            // The event is static, so this subscription keeps the window reachable from the
            // monitor until Dispose removes it.
            PortalServerMonitor.PortalServerConnectionStatusChanged += new PortalServerConnectionStatusChangedEventHandler(OnPortalServerConnectionStatusChanged);

        }
        #endregion

        /// <summary>
        /// Closes the dialog when the monitor reports the server is disconnected; any exception is
        /// swallowed so it does not reach the code raising the event.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void OnPortalServerConnectionStatusChanged(object sender, PortalServerConnectionStatusEventArgs e)
        {
            try
            {
                if (e.IsPortalServerConnected == false)
                {
                    this.Close();
                }
            }
            catch
            {//eat exception
            }
        }

        /// <summary>
        /// Ties cleanup to the window closing, so callers need not dispose the dialog themselves.
        /// </summary>
        private void RequestClarification_Closed(object sender, EventArgs e)
        {
            Dispose();
        }


        private void RequestClarification_KeyDown(object sender, KeyEventArgs e)
        {
            // F1 opens the same help topic as the Help button.
            if (e.Key == Key.F1)
            {
                CommonHelper.ShowPfxHelp("13534");
            }
        }

        private void btnHelp_Click(object sender, RoutedEventArgs e)
        {
            CommonHelper.ShowPfxHelp("13534");
        }

        private void RequestClarification_Loaded(object sender, RoutedEventArgs e)
        {

            // There is no null check, so the constructor must be given non-null data.
            txtToAddress.Text = _dataForRequestClarification.UserEmailAddress;

            txtToAddress.Focus();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Marks the document as awaiting clarification and sends the email for that
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {

            // FieldValidation throws DocumentApplicationException on the first bad field; the
            // catch below shows its message, and Close is skipped, so the user can correct the
            // input.
            try
            {
                // The using block disposes the cursor manager even when validation or the service
                // call throws.
                using (PFXLibrary.PfxCursorManager cursor = new PFXLibrary.PfxCursorManager())
                {
                    FieldValidation();

                    Email objEmail;
                    objEmail = new Email();
                    // Each field is trimmed before sending, while validation splits the untrimmed
                    // text.
                    objEmail.Bcc = txtBcc.Text.Trim();
                    objEmail.Cc = txtCcAddress.Text.Trim();
                    objEmail.From = user.EmailAddress;
                    objEmail.Message = txtBody.Text.Trim();
                    objEmail.Subject = txtSubject.Text.Trim();
                    objEmail.To = txtToAddress.Text.Trim();

                    using (PendingApprovalPresenter pendingApprovalPresenter = new PendingApprovalPresenter())
                    {
                        // Only the GUID and portal ID are set; the presenter identifies the file
                        // from these two values.
                        FileSearchResult fileSearchResult = new FileSearchResult();
                        fileSearchResult.FileGuid = _dataForRequestClarification.FileGuid;
                        fileSearchResult.PortalIntID = _dataForRequestClarification.PortalIntID;

                        // The email travels with the state change in the same call, so a failure
                        // there reports one error and leaves the dialog open.
                        pendingApprovalPresenter.ApproveDocument(fileSearchResult, FileApprovalProcess.AwaitingClarification, string.Empty, objEmail);
                    }
                    ExceptionHelper.DisplayInformationMessage(messageTitle, Central.ReqClarification_Msg_Success);
                }

                 // This line is reached only when nothing threw; closing raises Closed, which runs
                 // Dispose.
                 this.Close();
            }
            catch (Exception ex)
            {
                // Only the exception message is shown, not its type or stack.
                ExceptionHelper.DisplayErrorMessage(messageTitle, ex.Message);
            }
        }

        /// <summary>
        /// Checks run in the order To, Cc, Bcc, subject, body; the first failure focuses its box
        /// and throws, so later fields are not checked.
        /// </summary>
        private void FieldValidation()
        {
            if (txtToAddress.Text.Trim().Length == 0)
            {
                txtToAddress.Focus();
                throw new DocumentApplicationException(Melrilix.Document.Ui.Resources.Common.EmailEncKey_ToAddressRequired);
            }

            string[] strToEmail = txtToAddress.Text.Split(new char[] { ',', ';' });
            if (strToEmail != null)
            {
                foreach (string email in strToEmail)
                {
                    if (CommonHelper.ValidateEmailAddress(email) == false)
                    {
                        txtToAddress.Focus();
                        throw new DocumentApplicationException(Melrilix.Document.Ui.Resources.Common.EmailEncKey_InvalidEmailAddress);
                    }
                }
            }

            // Cc is optional and is validated only when it is non-blank; a bad entry reports a
            // different message than To and Bcc use.
            if (txtCcAddress.Text.Trim().Length > 0)
            {
                string[] strCcEmail = txtCcAddress.Text.Split(new char[] { ',', ';' });
                if (strCcEmail != null)
                {
                    foreach (string email in strCcEmail)
                    {
                        if (CommonHelper.ValidateEmailAddress(email) == false)
                        {
                            txtCcAddress.Focus();
                            throw new DocumentApplicationException(Central.SendtoSupport_Msg_EmailAddressesInvalid);
                        }
                    }
                }
            }

            // Bcc is optional like Cc, but an invalid entry reuses the To message.
            if (txtBcc.Text.Trim().Length > 0)
            {
                string[] strBccEmail = txtBcc.Text.Split(new char[] { ',', ';' });
                if (strBccEmail != null)
                {
                    foreach (string email in strBccEmail)
                    {
                        if (CommonHelper.ValidateEmailAddress(email) == false)
                        {
                            txtBcc.Focus();
                            throw new DocumentApplicationException(Melrilix.Document.Ui.Resources.Common.EmailEncKey_InvalidEmailAddress);
                        }
                    }
                }
            }

            // The subject and body must hold more than whitespace.
            if (txtSubject.Text.Trim().Length == 0)
            {
                txtSubject.Focus();
                throw new DocumentApplicationException(Melrilix.Document.Ui.Resources.Common.EmailEncKey_EmailSubjectRequired);
            }

            if (txtBody.Text.Trim().Length == 0)
            {
                txtBody.Focus();
                throw new DocumentApplicationException(Melrilix.Document.Ui.Resources.Common.EmailEncKey_EmailBodyRequired);
            }
        }

        #region Dispose
        /// <summary>
        /// Dispose all the objects and handlers.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void Dispose()
        {
            // Only the first call does any work; later calls fall through.
            if (isDisposed == false)
            {
                try
                {
                    // Removing with new delegate instances works because delegates compare equal
                    // by target and method.
                    btnCancel.Click -= new RoutedEventHandler(btnCancel_Click);
                    this.Loaded -= new RoutedEventHandler(RequestClarification_Loaded);
                    btnOK.Click -= new RoutedEventHandler(btnOK_Click);
                    this.KeyDown -= new KeyEventHandler(RequestClarification_KeyDown);
                    btnHelp.Click -= new RoutedEventHandler(btnHelp_Click);
                    this.Closed -= new System.EventHandler(RequestClarification_Closed);
                    // Dropping the static subscription lets the monitor release this window.
                    PortalServerMonitor.PortalServerConnectionStatusChanged -= new PortalServerConnectionStatusChangedEventHandler(OnPortalServerConnectionStatusChanged);

                    //Dispose the controls on the form.  
               
                    btnHelp.Dispose();
                    // Clearing these references makes a late Loaded or OK event fail rather than
                    // act on stale data.
                    _dataForRequestClarification = null;
                    user = null;

                    lblRed1.Dispose();
                    lblTo.Dispose();
                    txtToAddress.Dispose();
                    lblCc.Dispose();
                    txtCcAddress.Dispose();
                    lblBcc.Dispose();
                    txtBcc.Dispose();
                    lblRed2.Dispose();
                    lblSubject.Dispose();
                    txtSubject.Dispose();
                    lblRed3.Dispose();
                    lblBody.Dispose();
                    txtBody.Dispose();

                    btnOK.Dispose();
                    btnCancel.Dispose();

                    // Detaching the content, the layout children and the resources drops the
                    // window's references to its visual tree.
                    this.Content = null;
                    LayoutRoot.Children.RemoveRange(0, LayoutRoot.Children.Count);
                    this.Resources.MergedDictionaries.Clear();
                    this.Resources.Clear();
                    this.Resources = null;
                }
                catch
                {//eat exception
                }
                // The flag is set even when cleanup threw partway, so a failed cleanup is never
                // retried.
                isDisposed = true;
            }
        }
        #endregion
    }
}
