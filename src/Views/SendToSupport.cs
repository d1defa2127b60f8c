/*
 * Shows a WPF dialog that emails a support report. The constructor copies the given report into a
 * fresh temporary folder, writes a system-information file to the temp directory and prefills the
 * subject, body and attachment label. Validation callbacks on the To and Cc boxes check each
 * comma- or semicolon-separated address before Send goes ahead. Send merges the system-info file
 * and the report copy into one temporary file and streams it through SendToSupportPresenter to the
 * admin service. Closing deletes both temporary items, so the two path fields must keep their
 * values until the window closes.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Input;
using MELRILIX.CommonUIFramework.Controls;
using MELRILIX.Document.UI.Common;
using MELRILIX.Document.UI.Common.UIClasses;
using MELRILIX.Pfx.Document.Services.AdminService;
using Resources = Melrilix.Document.Ui.Resources;
using MELRILIX.CommonUIFramework.Infrastructure.Library.PfxCursors;

namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    public sealed partial class SendToSupport : Window, IDisposable
    {
        #region Constructor

        public SendToSupport(string reportFilePath)
        {
            InitializeComponent();
            base.KeyDown += new KeyEventHandler(SendToSupport_KeyDown);
            base.Closing += new System.ComponentModel.CancelEventHandler(SendToSupport_Closing);
            btnSend.Click += new RoutedEventHandler(BtnSend_Click);
            btnCancel.Click += new RoutedEventHandler(BtnCancel_Click);
            lblAttachFile.MouseLeftButtonDown += new MouseButtonEventHandler(LblAttachFile_MouseLeftButtonDown);
            lblFileDeletionLog.MouseLeftButtonDown += new MouseButtonEventHandler(LblFileDeletionLog_MouseLeftButtonDown);

            // The report must name an existing file; otherwise the same DocumentUIException is
            // thrown before any temporary folder is created.
            if (reportFilePath == null || !File.Exists(reportFilePath))
            {
                throw new DocumentUIException(Resources::Central.SendtoSupport_Msg_ReportNotAvailable);
            }

            // A new GUID gives each dialog its own folder under the temp path, so two open dialogs
            // never collide on the fixed name FileDeletionLog.xml. GetTempPath ends with a
            // separator, so this yields the temp path followed directly by the GUID.
            string xmlDir = Path.GetTempPath() + Guid.NewGuid().ToString();
            string filePath = xmlDir + "\\FileDeletionLog.xml";
            // Any failure creating the folder or copying the file is turned into the same
            // report-not-available exception as a missing report.
            try
            {
                Directory.CreateDirectory(xmlDir);
                File.Copy(reportFilePath, filePath);
            }
            catch
            {
                throw new DocumentUIException(Resources::Central.SendtoSupport_Msg_ReportNotAvailable);
            }
            // From here on the field points at the copy, not the caller's file. Send, the
            // deletion-log label and Closing all use this copy.
            this.reportFilePath = filePath;
            #region UIValidation
            MELRILIX.CommonUIFramework.Controls.ValidationHelper.SetValidation(txtTo, string.Empty, new ValidateCallBack(TxtTo_Validate));
            MELRILIX.CommonUIFramework.Controls.ValidationHelper.SetValidation(txtCc, string.Empty, new ValidateCallBack(TxtCc_Validate));
            #endregion

            // The order matters: FillUIIfo sets uniqueReferenceID in FillSubject, and
            // GetSystemInfo builds the system-info file name from it.
            FillUIIfo();
            GetSystemInfo();
        }
        #endregion

        #region Private Variables
        /// <summary>
        /// Full path of the system-info temp file. GetSystemInfo sets it, the attachment label
        /// opens it and Closing deletes it.
        /// </summary>
        private string systemInfoFileStorePath = null;
        /// <summary>
        /// Path of the report copy inside the GUID folder. Closing deletes that whole folder
        /// through this value.
        /// </summary>
        private string reportFilePath = null;
        private bool isDisposed = false;
        /// <summary>
        /// Generated once per window. It prefixes both the attachment label and the system-info
        /// file name.
        /// </summary>
        private string uniqueReferenceID;
        #endregion

        #region Dispose
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        public void Dispose()
        {
            // The flag is set after the try even if a step throws, so a second call does nothing
            // and a failed Dispose is not retried.
            if (!isDisposed)
            {
                // An exception in any step skips the remaining steps and is swallowed.
                try
                {
                    this.KeyDown -= new KeyEventHandler(SendToSupport_KeyDown);
                    base.Closing -= new System.ComponentModel.CancelEventHandler(SendToSupport_Closing);
                    this.Resources.Clear();
                    this.Resources = null;
                    this.Content = null;
                    this.Resources.MergedDictionaries.Clear();
                    // Once these are null, Closing finds nothing to delete, so temporary files are
                    // removed only if the window closes before Dispose runs.
                    systemInfoFileStorePath = null;
                    reportFilePath = null;
                    btnSend.Click -= new RoutedEventHandler(BtnSend_Click);
                    btnCancel.Click -= new RoutedEventHandler(BtnCancel_Click);
                    lblAttachFile.MouseLeftButtonDown -= new MouseButtonEventHandler(LblAttachFile_MouseLeftButtonDown);
                    lblFileDeletionLog.MouseLeftButtonDown -= new MouseButtonEventHandler(LblFileDeletionLog_MouseLeftButtonDown);

                    //Close Controls
                    btnSend.Dispose();
                    btnCancel.Dispose();
                    lblAttachFile.Dispose();
                }
                catch
                {
                    // Cannot recover here.

                }

                isDisposed = true;
            }
        }


        #endregion

        #region Events
        #region Forms Events
        /// <summary>
        /// Cleans up the temporary files when closing the window.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="CancelEventArgs"/> instance containing the event data.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        private void SendToSupport_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Both deletions share one try, so a failure deleting the system-info file also skips
            // the folder delete. Errors never cancel closing, because e.Cancel is left untouched.
            try
            {
                // Delete system info temp file
                if (systemInfoFileStorePath != null && File.Exists(systemInfoFileStorePath))
                {
                    File.Delete(systemInfoFileStorePath);
                }
                // Delete the temporary copy of the report
                if (reportFilePath != null && Directory.Exists(Path.GetDirectoryName(reportFilePath)))
                {
                    // Path.GetDirectoryName of the copy is the GUID folder. The recursive delete
                    // removes that folder together with the copied report.
                    Directory.Delete(Path.GetDirectoryName(reportFilePath), true);
                }
            }
            catch
            {
                // Ignore cleanup errors
            }
        }



        /// <summary>
        /// Handles KeyDown events to close the window on Escape key.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="KeyEventArgs"/> instance containing the event data.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        private void SendToSupport_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape goes through Close, so the Closing cleanup runs just as it does for Cancel
            // and after a successful send.
            if (e.Key == Key.Escape)
            {
                Close();
            }
        }

        /// <summary>
        /// Validates the send to support form 
        /// </summary>
        /// <returns>True if the form is valid else False</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        private bool Validate()
        {
            // Returns true only when the registered field validations pass. BtnSend_Click sends
            // nothing on false.
            return ValidationHelper.Validate(this);
        }
        #endregion

        #region VixPreLoginSetting

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        private bool TxtTo_Validate(string value)
        {
            // To is required: empty or whitespace-only text focuses the box and sets the
            // required-address message.
            if (txtTo.Text.Trim() == string.Empty)
            {
                txtTo.Focus();
                ValidationHelper.SetValidationErrorMessage(txtTo, Resources::Central.SendtoSupport_Msg_Req_EmailAddress);
                return false;
            }
            else
            {
                string[] ccEmails = txtTo.Text.Trim().Split(',', ';');

                if (ccEmails != null)
                {
                    foreach (string email in ccEmails)
                    {
                        // The first invalid address focuses the box, sets the invalid-addresses
                        // message and stops the loop.
                        if (!CommonHelper.ValidateEmailAddress(email.Trim()))
                        {
                            txtTo.Focus();
                            ValidationHelper.SetValidationErrorMessage(txtTo, Resources::Central.SendtoSupport_Msg_EmailAddressesInvalid);
                            return false;
                        }
                    }
                }
                return true;
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        private bool TxtCc_Validate(string value)
        {

            // Cc is optional: empty or whitespace-only text is accepted without setting any
            // message.
            if (txtCc.Text.Trim() == string.Empty)
            {
                return true;

            }
            else
            {
                // Splits and checks addresses the same way as the To box.
                string[] ccEmails = txtCc.Text.Trim().Split(',', ';');

                if (ccEmails != null)
                {
                    foreach (string email in ccEmails)
                    {
                        if (!CommonHelper.ValidateEmailAddress(email.Trim()))
                        {
                            txtCc.Focus();
                            ValidationHelper.SetValidationErrorMessage(txtCc, Resources::Central.SendtoSupport_Msg_EmailAddressesInvalid);
                            return false;
                        }
                    }
                }
                return true;
            }
        }

        #endregion
        #endregion

        #region Methods
        /// <summary>
        /// Fills the UI information.
        /// </summary>
        private void FillUIIfo()
        {
            // The subject is filled first because FillSubject creates the reference ID that the
            // rest of construction relies on.
            FillSubject();
            FillReportDetails();
        }

        /// <summary>
        /// Fills the Subject with Unique ref Number
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        private void FillSubject()
        {
            // A new reference for each window, so each dialog's system-info file gets its own
            // name.
            uniqueReferenceID = RandomNumberGenerator.Generate();
            txtSubject.Text = Resources::Central.FileDeletionLog_Title;
            // The label reads "<id> __SystemInfo.txt". GetSystemInfo assigns the same text again
            // and uses it as the file name.
            lblAttachFile.Content = uniqueReferenceID + " __SystemInfo.txt";
        }

        /// <summary>
        /// Fills details of the report.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        private void FillReportDetails()
        {
            // The body comes from a format resource with six arguments in this order: staff name,
            // phone, email, user ID, phone extension, account number. The resource's placeholders
            // must follow that order.
            FirmContact firmContactDetails = FirmContact.GetFirmContact();
            txtReport.Text = string.Format(CultureInfo.CurrentCulture, Resources::Central.SendtoSupport_Msg_MailFormat, firmContactDetails.StaffName,
                                                firmContactDetails.StaffPhone, firmContactDetails.StaffEmail, firmContactDetails.UserID, firmContactDetails.StaffPhoneExt, DocumentHelper.GetAccountNumber());
        }
        /// <summary>
        /// Gets the system information.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        private void GetSystemInfo()
        {

            // The label content doubles as the file name, so what the user sees matches the temp
            // file on disk.
            lblAttachFile.Content = uniqueReferenceID + " __SystemInfo.txt";
            systemInfoFileStorePath = Path.GetTempPath();
            // GetTempPath ends with a separator, so appending the label text gives the temp path
            // followed by "<id> __SystemInfo.txt".
            systemInfoFileStorePath += lblAttachFile.Content.ToString();
            // The system information is written once, when the dialog opens. Its contents stay
            // fixed for the life of the window.
            ErrorReport.WriteSystemInfoToFile(systemInfoFileStorePath);
        }
        #endregion

        #region PFX Controls Events
        /// <summary>
        /// Sends transactional logging file to support
        /// </summary>
        /// <param name="sender">Object of sender</param>
        /// <param name="e">Represents RoutedEventAr</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        private void BtnSend_Click(object sender, RoutedEventArgs e)
        {
            // If validation fails, no email object and no temporary file are created.
            if (Validate())
            {
                SendSupportEmail _sendSupportEmail = null;

                string confirmationMessage = Resources::Central.SendtoSupport_Msg_ReportSent;

                _sendSupportEmail = new SendSupportEmail();

                _sendSupportEmail.EmailPriority = EmailPriority.Default;
                _sendSupportEmail.OtherDetails = txtOther.Text.Trim();
                // A blank line is appended after the trimmed report text.
                _sendSupportEmail.Report = txtReport.Text.Trim() + "\n\n";
                _sendSupportEmail.RecepientAddress = txtTo.Text.Trim();
                _sendSupportEmail.Subject = txtSubject.Text.Trim();
                // The sender is the current user's address, not anything typed in the form.
                _sendSupportEmail.SenderAddress = DocumentHelper.GetUser().EmailAddress;
                _sendSupportEmail.ccTo = txtCc.Text.Trim();

                //Create temporary files
                string tmpCompressFile = Path.GetTempFileName();

                try
                {
                    // Merges the system-info file and the report copy into the new temporary file.
                    // Both sources stay in place for Closing to delete.
                    CommonHelper.CombineFiles(new[] { systemInfoFileStorePath, reportFilePath }, tmpCompressFile);


                    // The attachment gets a fresh GUID name with a .zip extension, unrelated to
                    // the temporary file's own name.
                    _sendSupportEmail.AttachFileName = System.Guid.NewGuid().ToString() + ".zip";
                    // The using blocks close the file stream (the presenter closes its client) before the
                    // confirmation box and Close. This matters because the finally block deletes
                    // the file, and that delete needs the stream closed.
                    using (PfxCursorManager pCursor = new PfxCursorManager())
                    {
                        //Open stream of report file and pass it to AdminService.SendSupportEmail service to dispatch email.
                        using (FileStream logFile = new FileStream(tmpCompressFile, FileMode.Open))
                        {
                            // The presenter opens an AdminServiceClient for this one call and
                            // disposes it when the call returns.
                            new SendToSupportPresenter().SendReportByEmail(_sendSupportEmail, logFile);
                        }
                    }
                    // The confirmation appears only after the send returns without an exception.
                    // Close then triggers the Closing cleanup.
                    PFXMessageBox.Show(PFXMessageBoxType.OkCancel, Resources::Central.SendtoSupport_Title, confirmationMessage, false);
                    this.Close();
                }
                catch (Exception ex)
                {
                    // On failure the window stays open with the error shown, so the user can
                    // retry. Each retry builds a new combined file.
                    PFXMessageBox.Show(PFXMessageBoxType.ErrorOk, Resources::Central.SendtoSupport_Title, ex.Message, false);
                }
                finally
                {
                    // Always cleanup temp file
                    if (File.Exists(tmpCompressFile))
                    {
                        // Runs on success and on failure, so no combined file outlives the click.
                        File.Delete(tmpCompressFile);
                    }
                }
            }
        }

        /// <summary>
        /// Handles the Click event of the BtnCancel control.Cancels report sending to support department.
        /// </summary>
        ///  Shuts down window on close
        /// <param name="sender">Object of sender</param>
        /// <param name="e">Represents RoutedEventAr</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Close triggers the same Closing cleanup as Escape.
            this.Close();

        }

        /// <summary>
        /// Loads the system information file into notepad application.
        /// </summary>
        /// <param name="sender">Object of sender</param>
        /// <param name="e">Represents MouseButtonEventArgs</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        private void LblAttachFile_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Opens the system-info file that was written when the dialog opened.
            Process.Start("notepad.exe ", systemInfoFileStorePath);
        }

        /// <summary>
        /// Opens the file deletion log with its associated application.
        /// </summary>
        /// <param name="sender">Object of sender</param>
        /// <param name="e">Represents MouseButtonEventArgs</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Used during unit testing")]
        private void LblFileDeletionLog_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // UseShellExecute lets the shell choose the application by the copy's .xml extension.
            // This opens the temporary copy, not the caller's original.
            Process.Start(new ProcessStartInfo(reportFilePath) { UseShellExecute = true });
        }
        #endregion
    }
}
