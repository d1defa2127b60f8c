/*
 * Writes a grid to a temporary file in the format named by the file type and sends it through the
 * admin service with the prepared email request. ".PDF" and ".XLS" are matched case-insensitively
 * after trimming; after a PDF is sent, its temporary file is closed and deleted. Failures go to
 * two UI exception handlers, and the method then returns true.
 */
using System;
using AdminService = MELRILIX.Pfx.Document.Services.AdminService;
using System.IO;
using MELRILIX.CommonUIFramework.Controls.DataGrid.Export;
using MELRILIX.CommonUIFramework.Controls;
using Infragistics.Windows.DataPresenter;
using MELRILIX.Document.UI.DocumentCentral.Views;
using MELRILIX.Document.UI.Common.Main;
using MELRILIX.Document.UI.Common;
using MELRILIX.Document.UI.Common.UIClasses;

namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    /// <summary>
    /// Send email presenter
    /// </summary>
    public class SendEmailPresenter
    {
        /// <summary>
        /// Exports the grid to a temporary file and sends it by email
        /// </summary>
        /// <param name="sendSupportEmail"></param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public bool SendMail(AdminService.SendSupportEmail sendSupportEmail, PFXDataGrid gridToExport, string fileType)
        {
            // Declared outside the try so the finally block can dispose the stream whichever path
            // is taken.
            FileStream fs = null;
            string fileName = string.Empty;
            try
            {
                fileName = System.IO.Path.GetTempPath();
                // The attachment name chosen in the window becomes the temp file's name, so an
                // export overwrites any earlier file of the same name in the temp folder.
                fileName = fileName + "\\" + sendSupportEmail.AttachFileName.Trim();

                if (fileType.Trim().Equals(".PDF", StringComparison.OrdinalIgnoreCase))
                {
                    // The grid is exported to disk first, and the file is then reopened as a
                    // stream to send as the attachment.
                    gridToExport.ExportToPDF(fileName);
                    fs = new FileStream(fileName, FileMode.Open);
                }
                else if (fileType.Trim().Equals(".XLS", StringComparison.OrdinalIgnoreCase))
                {
                    DataGridExcelExporter excelExport = new DataGridExcelExporter();
                    excelExport.Export(gridToExport, fileName);                    
                    fs = new FileStream(fileName, FileMode.Open);
                    
                }

                // The using block disposes the service client after the call, including when the
                // call throws.
                using (AdminService.AdminServiceClient adminService = new AdminService.AdminServiceClient())
                {
                 adminService.SendSupportEmail(
                        true, sendSupportEmail, fs);

                 if (fileType.Trim().Equals(".PDF", StringComparison.OrdinalIgnoreCase))
                 {
                     // Setting fs to null after closing it stops the finally block from disposing
                     // the same stream again.
                     fs.Close();
                     fs = null;
                     File.Delete(fileName);
                 }
                }
            }
            catch (Exception ex)
            {
                // The same exception is passed to both handlers, with a send-failure message and
                // numeric code given to the second.
                PfxExceptionService.HandleUIException(ex);
                DocumentExceptionHandler.HandleUIException(ex, Melrilix.Document.Ui.Resources.Central.SendEmail_Msg_SendMailFailed, 1073);                
            }
            finally
            {
                if (fs != null)
                    fs.Dispose();
            }
            // This return is reached both after a successful send and after an exception has been
            // handled, so the window's check closes it in either case.
            return true;
        }
    }
}
