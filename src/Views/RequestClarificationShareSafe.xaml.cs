namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    #region Using namespaces.

    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Input;
    using Melrilix.Document.Ui.Resources;
    using MELRILIX.Document.UI.Common.UIClasses;
    using MELRILIX.Pfx.Document.Services.FileService;
    using MELRILIX.Document.UI.Common;
    using MELRILIX.CommonUIFramework.Infrastructure.Library.PfxCursors;
    using MELRILIX.Pfx.Document.Services.AdminService;

    #endregion Using namespaces.

    /// <summary>
    /// This is responsible for RequestClarification window.
    /// </summary>    
    public sealed partial class RequestClarificationShareSafe : Window, IDisposable
    {
        #region Private Variables

        /// <summary>
        /// The title is read once here and reused for every message box this dialog shows.
        /// </summary>
        private string messageTitle = Melrilix.Document.Ui.Resources.Central.ReasonForClarification_Msg_Title;
        /// <summary>
        /// The sender address is taken from the user resolved when the dialog is constructed, not
        /// when OK is pressed.
        /// </summary>
        private User user = DocumentHelper.GetUser();

        private UIClasses.DataForRequestClarification _dataForRequestClarification = null;
        private bool isDisposed = false;

        #endregion Private Variables

        #region Constructor

        /// <summary>
        /// This is the constructor of the request clarification share safe form
        /// </summary>
        /// <param name="dataForRequestClarification"></param>
        public RequestClarificationShareSafe(UIClasses.DataForRequestClarification dataForRequestClarification)
        {
            // InitializeComponent must run first so the named controls exist before handlers are
            // attached to them.
            this.InitializeComponent();
            Title = Central.ReasonForClarification_Msg_Title;

            this._dataForRequestClarification = dataForRequestClarification;

            // Attach the event handlers.
            btnCancel.Click += new RoutedEventHandler(this.btnCancel_Click);
            // The To box is filled on Loaded rather than here, so the focus call in that handler
            // lands on a visible control.
            Loaded += new RoutedEventHandler(this.RequestClarification_Loaded);
            btnOK.Click += new RoutedEventHandler(this.btnOK_Click);
            KeyDown += new KeyEventHandler(this.RequestClarification_KeyDown);
            btnHelp.Click += new RoutedEventHandler(this.btnHelp_Click);
            Closed += RequestClarification_Closed;
            // This is a static event, so the subscription keeps the dialog reachable until Dispose
            // removes it.
            PortalServerMonitor.PortalServerConnectionStatusChanged += OnPortalServerConnectionStatusChanged;
        }

        /// <summary>
        /// This method handles the portal server connection status changed event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void OnPortalServerConnectionStatusChanged(object sender, PortalServerConnectionStatusEventArgs e)
        {
            // Close can raise Closed and then Dispose while the connection is dropping; any
            // exception from that is swallowed.
            try
            {
                //Closes the LDM if the connection status is false.
                //If LDM is closed, portal will be offline automatically.
                if (e.IsPortalServerConnected)
                {
                    //Do nothing & continue.
                }
                else
                {
                    // A lost portal connection closes the dialog without sending, and anything
                    // typed is discarded.
                    Close();
                }
            }
            catch
            {
                //Exceptions are ignored because on lost of connection, some events are triggered, thus exceptions are thrown.
            }
        }

        /// <summary>
        /// This method is handling Closed event of RequestClarification_Closed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RequestClarification_Closed(object sender, EventArgs e)
        {
            // Closing always disposes, so a closed instance cannot be shown again.
            Dispose();
        }

        /// <summary>
        /// This method is handling KeyDown event of RequestClarification Form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RequestClarification_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F1)
            {
                // F1 opens the same help topic as the Help button; the two ids must stay in step.
                CommonHelper.ShowPfxHelp("13534");
            }
        }

        /// <summary>
        /// This method is handling Click event of btnHelp
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnHelp_Click(object sender, RoutedEventArgs e)
        {            
           CommonHelper.ShowPfxHelp("13534");          
        }     
      
        #endregion Constructor

        #region Private Methods

        /// <summary>
        /// This method is handling Loaded event of this view.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RequestClarification_Loaded(object sender, RoutedEventArgs e)
        {
            // The recipient defaults to the address carried in the request data; the user may edit
            // or replace it.
            txtToAddress.Text = _dataForRequestClarification.UserEmailAddress;
            txtToAddress.Focus();
        }

        /// <summary>
        /// Handles the Click event of the btnCancel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Handles the Click event of the btnOK.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The cursor manager restores the cursor when this block exits, including when
                // validation throws.
                using (new PfxCursorManager())
                {
                    // Validation throws on the first bad field after focusing it, so nothing is
                    // sent and the catch below shows the message.
                    FieldValidation();

                    Pfx.Document.Services.FileService.Email email;
                    email = new Pfx.Document.Services.FileService.Email();

                    // Cc and Bcc are passed as typed, after trimming, and may be empty strings.
                    email.Bcc = txtBcc.Text.Trim();
                    email.Cc = txtCcAddress.Text.Trim();

                    email.From = user.EmailAddress;
                    email.Message = txtBody.Text.Trim();
                    email.Subject = txtSubject.Text.Trim();
                    email.To = txtToAddress.Text.Trim();

                    // The presenter is disposed as soon as the single request has been made.
                    using (PendingApprovalPresenter pendingApprovalPresenter = new PendingApprovalPresenter())
                    {
                        pendingApprovalPresenter.RequestClarificationFromShareSafe(_dataForRequestClarification.FileGuid, email);
                    }
                    // The success message is shown only when the request call returned without
                    // throwing.
                    ExceptionHelper.DisplayInformationMessage(messageTitle, Central.ReqClarification_Msg_Success);              
                }
                // Close is reached only on success; on any failure the dialog stays open so the
                // user can correct and retry.
                Close();
            }
            catch (Exception ex)
            {
                // Only the exception message is shown, so failures from validation and from the
                // service look the same to the user.
                ExceptionHelper.DisplayErrorMessage(messageTitle, ex.Message);
            }
        }

        /// <summary>
        /// This method validates the fields.
        /// </summary>
        private void FieldValidation()
        {
            if (txtToAddress.Text.Trim().Length == 0)
            {
                txtToAddress.Focus();
                throw new DocumentApplicationException((Melrilix.Document.Ui.Resources.Common.EmailEncKey_ToAddressRequired));
            }

            string[] toAddressArray = txtToAddress.Text.Split(new char[] { ',', ';' });
            // String.Split never returns null, so this check always passes.
            if (toAddressArray!=null)
            {
                foreach (string address in toAddressArray)
                { 
                      if (!CommonHelper.ValidateEmailAddress(address))
                      {
                        txtToAddress.Focus();
                        throw new DocumentApplicationException((Melrilix.Document.Ui.Resources.Common.EmailEncKey_InvalidEmailAddress));
                      }
                }
            }         
            // Cc and Bcc are optional; they are checked only when they contain non-blank text.
            if (txtCcAddress.Text.Trim().Length > 0)
            {
                string[] ccAddressArray = txtCcAddress.Text.Split(new char[] { ',', ';' });
                if (ccAddressArray != null)
                {
                    foreach (string address in ccAddressArray)
                    {
                        if (!CommonHelper.ValidateEmailAddress(address))
                        {
                            txtCcAddress.Focus();
                            // Unlike the To and Bcc checks, an invalid Cc address uses a different
                            // message resource.
                            throw new DocumentApplicationException((Central.SendtoSupport_Msg_EmailAddressesInvalid));
                        }
                    }
                }         
            }
            if (txtBcc.Text.Trim().Length > 0)
            {
                string[] bccAddressArray = txtBcc.Text.Split(new char[] { ',', ';' });
                if (bccAddressArray != null)
                {
                    foreach (string address in bccAddressArray)
                    {
                        if (!CommonHelper.ValidateEmailAddress(address))
                        {
                            txtBcc.Focus();
                            throw new DocumentApplicationException((Melrilix.Document.Ui.Resources.Common.EmailEncKey_InvalidEmailAddress));
                        }
                    }
                }                
            }
            // Subject and body are checked after the addresses, so an address error is reported
            // first.
            if (txtSubject.Text.Trim().Length == 0)
            {
                txtSubject.Focus();
                throw new DocumentApplicationException((Melrilix.Document.Ui.Resources.Common.EmailEncKey_EmailSubjectRequired));
            }
            if (txtBody.Text.Trim().Length == 0)
            {
                txtBody.Focus();
                throw new DocumentApplicationException((Melrilix.Document.Ui.Resources.Common.EmailEncKey_EmailBodyRequired));
            }
        }    
   
        #endregion Private Methods

        #region IDisposable

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void Dispose()
        {
            // The flag makes repeated calls harmless; Closed and an explicit call may both reach
            // here.
            if (!isDisposed)
            {
                try
                {
                    // Detach the event handlers.
                    btnCancel.Click -= new RoutedEventHandler(this.btnCancel_Click);
                    Loaded -= new RoutedEventHandler(this.RequestClarification_Loaded);
                    btnOK.Click -= new RoutedEventHandler(this.btnOK_Click);
                    KeyDown -= new KeyEventHandler(this.RequestClarification_KeyDown);
                    btnHelp.Click -= new RoutedEventHandler(this.btnHelp_Click);
                    Closed -= RequestClarification_Closed;
                    // Removing the static subscription is what lets the window be collected.
                    PortalServerMonitor.PortalServerConnectionStatusChanged -= OnPortalServerConnectionStatusChanged;

                    btnHelp.Dispose();

                    this._dataForRequestClarification = null;

                    user = null;

                    // Dispose off all controls.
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
                    
                    // The content is cleared before the layout children are removed.
                    this.Content = null;
                    LayoutRoot.Children.RemoveRange(0, LayoutRoot.Children.Count);
                    Resources.MergedDictionaries.Clear();
                    Resources.Clear();
                    this.Resources = null;
                }
                catch { /* Exceptions are ignored because if dispose cannot dispose any control / object,
                             * we cannot do anything */ }
                // The flag is set even when the cleanup above threw partway, so cleanup is never
                // retried.
                this.isDisposed = true;
            }
        }

        #endregion IDisposable
    }
}
