/*
 * Lets the user email the rows of a grid as a PDF or XLS attachment, with the attachment name and
 * file type kept in step with the subject line. The constructor stores the grid and fills the
 * subject and name fields, then wires handlers that rebuild the subject as name plus file type
 * whenever either changes. The OK path validates the fields in a fixed order, builds a
 * SendSupportEmail request and passes it with the grid and file type to
 * SendEmailPresenter.SendMail, closing the window only when that call returns true.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Diagnostics.CodeAnalysis;
using MELRILIX.Document.UI.Common.UIClasses;
using AdminService = MELRILIX.Pfx.Document.Services.AdminService;
using MELRILIX.CommonUIFramework.Controls.DataGrid.Export;
using MELRILIX.Document.UI.Common;
using MELRILIX.CommonUIFramework.Controls;
using Infragistics.Windows.Editors.Events;

namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    /// <summary>
    /// Interaction logic for SendEmail.xaml
    /// </summary>
    public partial class SendEmail : Window{
        #region Fields
        /// <summary>
        /// Grid whose contents are exported and attached; it is set once in the constructor and
        /// handed unchanged to the presenter.
        /// </summary>
        PFXDataGrid _gridToExport;
        #endregion         

        #region Constructor
        /// <summary>
        /// Send email interface class
        /// </summary>
        public SendEmail(string reportName, PFXDataGrid gridToExport)
        {
            // InitializeComponent must run first, because every later line reads or wires controls
            // created from the XAML.
            InitializeComponent();
            btnHelp.Click += new RoutedEventHandler(btnHelp_Click);
            KeyDown += new KeyEventHandler(SendEmail_KeyDown);
            Loaded += new RoutedEventHandler(SendEmail_Loaded);
            _gridToExport = gridToExport;
            // Both fields start as the report name; SendEmail_Loaded later appends the file type
            // to the subject only.
            txtSubject.Text = reportName;
            txtAttachmentReportName.Text = reportName;
            // The handler is attached after the text is set on the line above, so that initial
            // assignment does not run the validation or rewrite the subject.
            txtAttachmentReportName.TextChanged += new TextChangedEventHandler(txtAttachmentReportName_TextChanged);
            cboFileType.SelectionChanged += new SelectionChangedEventHandler(cboFileType_SelectionChanged);

        }
        #endregion

        #region Functions

        /// <summary>
        /// Handles Key down event on Send email window
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SendEmail_KeyDown(object sender, KeyEventArgs e) {
            // F1 opens the same help topic as the help button, and Escape closes the window
            // without sending.
            if (e.Key == Key.F1)
            {
                CommonHelper.ShowPfxHelp("13621");
            }
            else if (e.Key == Key.Escape)
            {
                Close();
            }

        }

        /// <summary>
        /// Handles the Click event of the help button to invoke help.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void btnHelp_Click(object sender, RoutedEventArgs e)
        {
            CommonHelper.ShowPfxHelp("13621");
        }

        /// <summary>
        /// Event raised on selection change in file type combo box
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void cboFileType_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // AddedItems can be empty when the selection is cleared, so the subject is only
            // rebuilt when a new item was actually chosen.
            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                // The newly selected item's content is read here rather than cboFileType.Text. For
                // example, with name "Sales" and a selected item showing ".PDF", the subject
                // becomes "Sales.PDF".
                txtSubject.Text = this.txtAttachmentReportName.Text + (e.AddedItems[0] as ComboBoxItem).Content;
            }


        }
        
        /// <summary>
        /// Event raised when text changes in attachment report name field
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void txtAttachmentReportName_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            // These characters are rejected because the name becomes a temporary file name in
            // SendEmailPresenter.SendMail. An invalid name shows an error and keeps the focus
            // there, and the subject is left as it was.
            if (this.txtAttachmentReportName.Text.IndexOfAny(new char[] { '/', '\\', '*', '?', '"', '<', '>', '|' }) > -1)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Report_Title, Melrilix.Document.Ui.Resources.Central.SendEmail_Msg_InvalidReportName);                
                txtAttachmentReportName.Focus();
            }
            else
                AssignSubjectValue();
        }

        /// <summary>
        /// Method to assign values in subject field
        /// </summary>
        private void AssignSubjectValue()
        {
            // Subject is rebuilt from scratch, so any text the user typed into it is replaced each
            // time the attachment name changes.
            this.txtSubject.Text = this.txtAttachmentReportName.Text + this.cboFileType.Text; ;
        }

        /// <summary>
        /// Send email window load event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void SendEmail_Loaded(object sender, RoutedEventArgs e)
        {
            // Completes the constructor's subject by appending the current file type, so "Sales"
            // becomes "Sales" followed by the combo's text.
            this.txtSubject.Text = this.txtSubject.Text + this.cboFileType.Text;
        }


        /// <summary>
        /// Handles the Click event of the OK button, closes the form when trying to save
        /// </summary>
        /// <param name="sender">The object where the event handler is attached.</param>
        /// <param name="e">The event data.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // AssignValues catches its own exceptions, so this handler only receives anything
                // that escapes those catch blocks.
                AssignValues();
               
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        /// <summary>
        /// Assign the values to parameter object
        /// </summary>        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void AssignValues()
        {
            // Checks run in order: To is required, attachment name is required, To must be a valid
            // address, Cc is validated only when filled, and the name must contain none of the
            // rejected characters. The first failure shows a message, focuses the offending field
            // and returns without sending.
            AdminService.SendSupportEmail sendSupportEmail = null;
            try
            {

                // Emptiness is tested on the untrimmed text, while the address check below uses
                // the trimmed text.
                if (String.IsNullOrEmpty(txtTo.Text))
                {
                    ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Report_Title, Melrilix.Document.Ui.Resources.Central.SendEmail_Msg_Req_Address);                   
                    txtTo.Focus();
                    return;
                }

                if (String.IsNullOrEmpty(txtAttachmentReportName.Text))
                {
                    ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Report_Title, Melrilix.Document.Ui.Resources.Central.SendEmail_Msg_Req_ReportnameField);                  
                    txtAttachmentReportName.Focus();
                    return;
                }

                if (!CommonHelper.ValidateEmailAddress(txtTo.Text.Trim()))
                {
                    ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Report_Title, Melrilix.Document.Ui.Resources.Central.SendtoSupport_Msg_EmailAddressesInvalid);                   
                    txtTo.Focus();
                    return;

                }

                // Cc is optional, so an empty Cc skips validation and is sent as an empty string.
                if (!String.IsNullOrEmpty(txtCc.Text))
                {
                    if (!CommonHelper.ValidateEmailAddress(txtCc.Text.Trim()))
                    {
                        ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Report_Title, Melrilix.Document.Ui.Resources.Central.SendtoSupport_Msg_EmailAddressesInvalid);                        
                        txtCc.Focus();
                        return;
                    }
                }

                // Repeats the TextChanged check, because that handler only warns and does not stop
                // the user from pressing OK with an invalid name.
                if (this.txtAttachmentReportName.Text.IndexOfAny(new char[] { '/', '\\', '*', '?', '"', '<', '>', '|' }) > -1)
                {
                    ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Report_Title, Melrilix.Document.Ui.Resources.Central.SendEmail_Msg_InvalidReportName);                    
                    txtAttachmentReportName.Focus();
                    return;
                }

                // The file type text is used both as the attachment's extension and by the
                // presenter to choose the export format.
                string fileType = this.cboFileType.Text;
                sendSupportEmail = new AdminService.SendSupportEmail();
                sendSupportEmail.SenderAddress = DocumentHelper.GetUser().EmailAddress;
                // For example, "Sales " with ".XLS" gives "Sales.XLS", which the presenter also
                // uses as the temporary file name.
                sendSupportEmail.AttachFileName = txtAttachmentReportName.Text.Trim() + fileType;
                sendSupportEmail.RecepientAddress = txtTo.Text.Trim();
                sendSupportEmail.ccTo = txtCc.Text.Trim();
                sendSupportEmail.EmailPriority = AdminService.EmailPriority.Normal;
                sendSupportEmail.Report = txtEmailBody.Text.Trim();
                sendSupportEmail.OtherDetails = string.Empty;
                sendSupportEmail.Subject = txtSubject.Text.Trim();

                SendEmailPresenter sendEmailPre = new SendEmailPresenter();
                // The window closes only on a true result and otherwise stays open with the user's
                // input intact.
                if (sendEmailPre.SendMail(sendSupportEmail, _gridToExport, fileType))
                {
                    Close();
                }

            }
            catch (DocumentUIException docEx)
            {
                // Document UI exceptions are displayed from the exception object itself, while any
                // other exception shows only its message. This catch must come before the general
                // one.
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Report_Title, docEx);
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Report_Title, ex.Message);
            }             
        }

        /// <summary>
        /// Handles the Click event of the cancel button, closes the form when trying to cancel
        /// </summary>
        /// <param name="sender">The object where the event handler is attached.</param>
        /// <param name="e">The event data.</param>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancel closes the window without validating or sending, the same as Escape.
            Close();
        }
        #endregion 
    }
}
