/*
 * Presenter for a file-groups view: it adds, updates, deletes and lists file groups through a
 * document service client, and fetches the documents in one group through a search service client.
 * Each operation opens its own client inside a using block, so no connection is kept between
 * calls. Every service method catches any exception and passes it to two handlers in turn, with an
 * operation-specific message and numeric code. If the handlers return, the caller gets no change,
 * null or an empty list instead of an exception. Context-menu completion events are relayed to the
 * view.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using MELRILIX.CommonUIFramework.Infrastructure.Interface;
using MELRILIX.Document.UI.Common;
using MELRILIX.Document.UI.Common.Main;
using MELRILIX.Document.UI.Common.UIClasses;
using MELRILIX.Document.UI.DocumentCentral.Interface;
using MELRILIX.Pfx.Document.Services.FileService;
using MELRILIX.Pfx.Document.Services.SearchService;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Utility;
using Melrilix.Document.Ui.Resources;

namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    /// <summary>
    /// Works against the IFileGroups view interface through the base Presenter's View property.
    /// </summary>
    public class FileGroupsPresenter : Presenter<IFileGroups>
    {
        public override void OnViewReady()
        {
            base.OnViewReady();
        }

        public void OnCloseView()
        {
            base.CloseView();
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void AddFileGroup(FileGroup fileGroup)
        {
            try
            {

                using (DocumentServiceClient documentService = new DocumentServiceClient("DocumentServiceEndpoint"))
                {
                    // The service's returned ID is written back onto the caller's own object; on
                    // failure the object keeps whatever FileGroupIntID it had before.
                    fileGroup.FileGroupIntID = documentService.CreateFileGroup(fileGroup);
                }
            }
            catch (Exception ex)
            {
                PfxExceptionService.HandleUIException(ex);
                DocumentExceptionHandler.HandleUIException(ex, Central.FileGroup_Msg_AddFailed, 1034);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void UpdateFileGroup(FileGroup fileGroup)
        {
            try
            {

                using (DocumentServiceClient documentService = new DocumentServiceClient("DocumentServiceEndpoint"))
                {
                    // The whole object goes to the service; nothing is copied back, so the
                    // caller's instance is unchanged by a successful update.
                    documentService.UpdateFileGroup(fileGroup);
                }
            }
            catch (Exception ex)
            {
                PfxExceptionService.HandleUIException(ex);
                DocumentExceptionHandler.HandleUIException(ex, Central.FileGroup_Msg_UpdateFailed, 1035);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void DeleteFileGroup(FileGroup fileGroup)
        {
            try
            {

                using (DocumentServiceClient documentService = new DocumentServiceClient("DocumentServiceEndpoint"))
                {
                    // Only the ID and timestamp are sent, so no other field of the object affects
                    // the delete.
                    documentService.DeleteFileGroup(fileGroup.FileGroupIntID, fileGroup.Timestamp);
                }
            }
            catch (Exception ex)
            {
                PfxExceptionService.HandleUIException(ex);
                DocumentExceptionHandler.HandleUIException(ex, Central.FileGroup_Msg_DeleteFailed, 1034);
            }
        }

        /// <summary>
        /// Gets the list of file Groups.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public FileGroupList GetFileGroupsByFirm()
        {
            try
            {
                using (DocumentServiceClient documentService = new DocumentServiceClient("DocumentServiceEndpoint"))
                {
                    // Takes no firm argument, so the service decides which firm's groups come
                    // back.
                    return documentService.GetFileGroupByFirmIntID();
                }
            }
            catch (Exception ex)
            {
                PfxExceptionService.HandleUIException(ex);
                DocumentExceptionHandler.HandleUIException(ex, Central.FileGroup_Msg_GetFileGroupFailed, 1021);
            }
            // Reached only after a handled exception, so callers must allow for null here, unlike
            // GetDocumentsByFileGroup, which returns an empty list.
            return null;
        }

        /// <summary>
        /// Get User Search Details of selected Search Grid Layout
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public UserSearchDetails GetUserSearchDetails()
        {
            // Reads from the cache rather than a service, keyed by the FileGroups grid page;
            // exceptions from this call are not caught here.
            return
                CacheManager.GetUserSearchDetailsForFileList(GridLayoutPages.FileGroups);
        }

        /// <summary>
        /// Conext menu_ operation completed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Microsoft.Practices.CompositeUI.Utility.DataEventArgs{MELRILIX.Document.UI.DocumentCentral.Interface.Entities.StateInfo}"/> instance containing the event data.</param>
        [EventSubscription("ContextMenuOperationCompleted", ThreadOption = ThreadOption.UserInterface)]
        public void ConextMenu_OperationCompleted(object sender, DataEventArgs<MELRILIX.Document.UI.DocumentCentral.Interface.Entities.StateInfo> e)
        {
            // The subscription runs on the user-interface thread, so the view can update its
            // controls directly with the passed state.
            View.ContextMenu_OperationComplete(e.Data);
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public DocumentSearchResultList GetDocumentsByFileGroup(long fileGroupIntID)
        {
            try
            {
                DocumentSearchResultList result = null;
                using (SearchServiceClient service = new SearchServiceClient("SearchServiceEndpoint"))
                {
                    // The licensing check is evaluated on every call, so a licence change affects
                    // the next search without a restart.
                    result = service.GetFilesByFileGroup(fileGroupIntID, SecurityHelper.IsAccountLicensedForIntegratedPortal());
                    // An empty file group returns no list; use an empty one instead
                    if (result == null)
                        result = new DocumentSearchResultList();
                }

                // Never null at this point because of the substitution above, so callers can
                // iterate it without a check.
                return result;

            }
            catch (Exception ex)
            {
                PfxExceptionService.HandleUIException(ex);
                // Execution then falls through to the empty-list return below rather than
                // rethrowing here.
                DocumentExceptionHandler.HandleUIException(ex, Central.Filegroup_Msg_GetDocumentFileGroupFailed, 1038);
            }
            // In some exceptional cases if code reaches here, return empty object instead of NULL
            return new DocumentSearchResultList();
        }
    }
}
