using System.IO;
using MELRILIX.Pfx.Document.Services.AdminService;

namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    /// <summary>
    /// SendToSupportPresenter contains presentation logic for the send to support form
    /// </summary>
    internal class SendToSupportPresenter
    {
        /// <summary>
        /// Sends report by email.
        /// Email contains error details of last exception with transactional logging file as attachment.
        /// </summary>
        /// <param name="supportEmail">object of SendSupportEmail</param>
        /// <param name="sourceStream">source stream</param>
        public void SendReportByEmail(SendSupportEmail supportEmail, Stream sourceStream)
        {
            // The client is disposed right after one call. The leading true argument matches what
            // the dialog passes to SendSupportEmail.
            using (AdminServiceClient client = new AdminServiceClient())
            {
                client.SendSupportEmail(true, supportEmail, sourceStream);
            }
        }

    }
}
