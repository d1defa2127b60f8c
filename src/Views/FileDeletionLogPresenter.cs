/*
 * Backs the file deletion log view by fetching purge history from the document service, reading
 * cached search details for this page, and saving or deleting grid layouts through the search
 * service. Each service method creates its own client inside a using block, so no connection or
 * other state is shared between calls. Service failures are caught, passed to both exception
 * handlers, and swallowed: the history read returns an empty list and the layout methods simply
 * return.
 */
namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    #region using directives
    using System;
    using System.Diagnostics.CodeAnalysis;
    using MELRILIX.CommonUIFramework.Infrastructure.Interface;
    using MELRILIX.Pfx.Document.Services.FileService;
    using MELRILIX.Pfx.Document.Services.SearchService;
    using MELRILIX.Document.UI.Common.Main;
    using MELRILIX.Document.UI.Common.UIClasses;
    using MELRILIX.Document.UI.Common;
    #endregion | using directives |


    /// <summary>
    /// Class FileDeletionLogPresenter
    /// </summary>
    public class FileDeletionLogPresenter : Presenter<IFileDeletionLog>
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="FileDeletionLogPresenter"/> class.
        /// </summary>
        public FileDeletionLogPresenter()
        {
        }

        #endregion | Constructor |

        #region Methods

        /// <summary>
        /// Method to get all purge history data
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public PurgeHistoryList GetPurgeHistoryByFirmIntID(out string clientStaffAssignmentName)
        {
            // An out parameter must be set on every path, so it is assigned before the try; if the
            // client throws, the caller gets an empty string alongside the empty list.
            clientStaffAssignmentName = string.Empty;
            try
            {
                using (DocumentServiceClient proxy = new DocumentServiceClient("DocumentServiceEndpoint"))
                {
                    // Returning from inside the using block still disposes the client before the
                    // result reaches the caller.
                    return proxy.GetPurgeHistoryByFirmIntID(out clientStaffAssignmentName);
                }
            }
            catch(Exception ex)
            {
                // The same exception goes first to the platform handler, then to the document
                // handler with this method's message resource and log entry number.
                PfxExceptionService.HandleUIException(ex);
                DocumentExceptionHandler.HandleUIException(ex, Melrilix.Document.Ui.Resources.Central.FileDeletionLog_Msg_GetAllFailed, UiLogEntryNumber.FileDeletionLog_GetAll);
            }
            // Reached only after a caught failure; callers get an empty list rather than null.
            return new PurgeHistoryList();
        }

        /// <summary>
        /// Method to get user search details
        /// </summary>
        /// <returns>UserSearchDetails</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public UserSearchDetails GetUserSearchDetails()
        {
            // Read from the cache manager for the deletion-log page with no service call and no
            // try block, so any exception here reaches the caller.
            return CacheManager.GetUserSearchDetailsForFileList(GridLayoutPages.FileDeletionLog);
        }

        /// <summary>
        /// Method to update search grid layout.
        /// </summary>
        /// <param name="searchGridLayout">SearchGridLayout</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void UpdateGridLayout(SearchGridLayout searchGridLayout)
        {
            try
            {
                using (SearchServiceClient proxy = new SearchServiceClient("SearchServiceEndpoint"))
                {
                    // The update returns nothing, and failures are swallowed below, so the caller
                    // cannot tell whether the layout was saved.
                    proxy.UpdateSearchGridLayout(searchGridLayout);
                }
            }
            catch (Exception ex)
            {
                PfxExceptionService.HandleUIException(ex);
                DocumentExceptionHandler.HandleUIException(ex, Melrilix.Document.Ui.Resources.Central.FileDeletionLog_Msg_UpdateLayoutFailed, UiLogEntryNumber.FileDeletionLog_UpdateSearchGridLayout);
            }
        }

        /// <summary>
        /// Method to delete search grid layout.
        /// </summary>
        /// <param name="searchGridLayoutIntID">long searchGridLayoutIntID</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void DeleteGridLayout(long searchGridLayoutIntID)
        {
            try
            {
                using (SearchServiceClient proxy = new SearchServiceClient("SearchServiceEndpoint"))
                {
                    // Follows the update pattern: a per-call client, then disposal, with errors
                    // reported but not rethrown.
                    proxy.DeleteSearchGridLayout(searchGridLayoutIntID);
                }
            }
            catch (Exception ex)
            {
                PfxExceptionService.HandleUIException(ex);
                DocumentExceptionHandler.HandleUIException(ex, Melrilix.Document.Ui.Resources.Central.FileDeletionLog_Msg_DeleteLayoutFailed, UiLogEntryNumber.FileDeletionLog_UpdateSearchGridLayout);
            }
        }
        #endregion | Methods |
    }
}
