/*
 * Presenter for the ShareSafe view that fetches ShareSafe file lists from two different document
 * service clients, expires files, saves the grid layout, looks up staff and users, and hands
 * selected files to the work item's document services to add them to Central. Each service call
 * opens its own client for that single call, and most methods catch every exception, report it
 * through the exception handlers and return an empty list or null. Apart from View and WorkItem no
 * state is shared between methods. The DocumentAdded subscription runs on the UI thread and passes
 * each added file straight to the view.
 */
namespace MELRILIX.Document.UI.DocumentCentral
{
    #region Using namespaces.

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using Melrilix.Document.Ui.Resources;
    using MELRILIX.CommonUIFramework.Infrastructure.Interface;
    using MELRILIX.CommonUIFramework.Infrastructure.Library;
    using MELRILIX.CommonUIFramework.Infrastructure.Library.PfxCursors;
    using MELRILIX.Document.UI.Common;
    using MELRILIX.Document.UI.Common.Constants;
    using MELRILIX.Document.UI.Common.Main;
    using MELRILIX.Document.UI.Common.UIClasses;
    using MELRILIX.Document.UI.DocumentCentral.Interface.Services;
    using MELRILIX.Pfx.Document.BusinessEntities.Common;
    using MELRILIX.Pfx.Document.Services.AdminService;
    using MELRILIX.Pfx.Document.Services.FileService;
    using MELRILIX.Pfx.Document.Services.SearchService;
    using ELDETEC.Axcess.Document.Common.Models;
    using ELDETEC.Axcess.Document.Services.SDK.Clients;
    using Microsoft.Practices.CompositeUI.EventBroker;
    using Microsoft.Practices.CompositeUI.Utility;

    #endregion Using namespace

    /// <summary>
    /// This is responsible for binding the data to be displayed in ShareSafe form.
    /// </summary>
    public class ShareSafePresenter : Presenter<IShareSafe>
    {
        #region Methods

        #region Get

        /// <summary>
        /// Returns the list active files from sharesafe
        /// </summary>
        /// <param name="sfeFileViewFilter"></param>
        /// <param name="userGuid"></param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public UIClasses.ShareSafeMetadataInfoList GetActiveFilesFromShareSafe(ShareSafeFileView sfeFileViewFilter, Guid userGuid)
        {
            // This empty list is returned when the service gives null or no rows, and also when a
            // step throws before the sorted list is assigned, so the view gets an empty list on
            // those paths.
            UIClasses.ShareSafeMetadataInfoList shareSafeMetadataInfoList = new UIClasses.ShareSafeMetadataInfoList();

            try
            {
                var documentServiceSdkClient = new DocServiceClient();
                // The SDK returns service-side entities, which are copied into UI
                // ShareSafeMetadata objects below rather than bound directly.
                BaseList<ShareSafeFileMetadata> shareSafeMetadataList = documentServiceSdkClient.GetActiveFilesFromShareSafe(sfeFileViewFilter, userGuid);

                // Stop here on null or empty input, so the projection and sort below never see a
                // null list.
                if (shareSafeMetadataList == null || shareSafeMetadataList.Count == 0)
                {
                    return shareSafeMetadataInfoList;
                }

                // Select is lazy, so this mapping runs inside the try when the sort enumerates it.
                // Size is divided by 1024 and rounded up, so 1500 becomes 2, 1024 becomes 1 and 0
                // stays 0. IsDownloaded is turned into the display text "Yes" or "No".
                var modifiedShareSafeMetadataList = shareSafeMetadataList.Select(m => new ShareSafeMetadata
                {
                    SimpleFileExchangeIntID = m.SimpleFileExchangeDetailsIntID,
                    FileGUID = m.FileGUID,
                    FileName = m.FileName,
                    UniqueFileName = m.UniqueFileName,
                    Size = (long)Math.Ceiling((m.Size / 1024d)),
                    FilePath = m.FilePath,
                    FileAccessState = m.FileAccessState,
                    IsEncrypted = m.IsEncrypted,
                    UploadedtDateTime = m.UploadedtDateTime,
                    ClientName = m.ClientName,
                    UploadedBy = m.UploadedBy,
                    PurgeDate = m.PurgeDate,
                    StaffName = m.StaffName,
                    IsExpiredWithinFiveDays = m.IsExpiredWithinFiveDays,
                    IsDownloaded = m.IsDownloaded ? "Yes" : "No"
                });

                //Bind the list of ShareSafe MetadataList
                shareSafeMetadataInfoList = modifiedShareSafeMetadataList.OrderByDescending(p => p.UploadedtDateTime).ToCustomList<ShareSafeMetadata, UIClasses.ShareSafeMetadataInfoList>();
            }
            catch (Exception ex)
            {
                // Both handlers receive the exception, and nothing is rethrown, so the caller
                // still receives the empty list built above.
                PfxExceptionService.HandleUIException(ex);
                DocumentExceptionHandler.HandleUIException(ex, Central.ShareSafeActiveFiles_msg_Loaded, OperationConstants.ShareSafeActivefiles);
            }

            return shareSafeMetadataInfoList;
        }

        /// <summary>
        /// Expire the sharesafe files based on the sfe id and file guid.
        /// </summary>
        /// <param name="fileGuidList"></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void ExpireFiles(List<Guid> fileGuidList)
        {
            try
            {
                // The GUID list goes to the service unchanged; this method does no check for null
                // or empty input.
                var documentServiceSdkClient = new DocServiceClient();
                documentServiceSdkClient.ExpireFiles(fileGuidList);
            }
            catch (Exception ex)
            {
                // A failure is reported to the user but not rethrown, so the caller cannot tell
                // whether the files were expired.
                PfxExceptionService.HandleUIException(ex);
                DocumentExceptionHandler.HandleUIException(ex, Central.ShareSafeActiveFiles_msg_ExpireFile, OperationConstants.ShareSafeActivefiles);
            }
        }

        /// <summary>
        /// This function will get the list of files from sharesafe
        /// </summary>
        /// <param name="sfeIncomingFileFilter"></param>
        /// <param name="userGuid"></param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public UIClasses.ShareSafeMetadataInfoList GetFilesFromShareSafe(SFEIncomingFileFilter sfeIncomingFileFilter, Guid userGuid)
        {
            ShareSafeMetadataList shareSafeMetadataList = null;
            UIClasses.ShareSafeMetadataInfoList shareSafeMetadataInfoList = new UIClasses.ShareSafeMetadataInfoList();

            try
            {
                // This client is built from the configuration named "DocumentServiceEndpoint" and
                // is disposed by the using block before the result is processed.
                using (Pfx.Document.Services.FileService.DocumentServiceClient documentServiceClient = new Pfx.Document.Services.FileService.DocumentServiceClient("DocumentServiceEndpoint"))
                {
                    shareSafeMetadataList = documentServiceClient.GetFilesFromShareSafe(sfeIncomingFileFilter, userGuid);
                }

                // Unlike the active-files path, the service already returns ShareSafeMetadata, so
                // there is no projection and no size conversion. The items are only sorted newest
                // upload first.
                if (shareSafeMetadataList==null || shareSafeMetadataList.Count==0)
                    return shareSafeMetadataInfoList;

                //Bind the list of ShareSafe MetadataList
                shareSafeMetadataInfoList = shareSafeMetadataList.OrderByDescending(p => p.UploadedtDateTime).ToCustomList<ShareSafeMetadata, UIClasses.ShareSafeMetadataInfoList>();
            }
            catch (Exception ex)
            {
                PfxExceptionService.HandleUIException(ex);
                // The failure is reported with the approval-failed message and the numeric code
                // 1051. The empty list is still returned.
                DocumentExceptionHandler.HandleUIException(ex, Central.PendingApproval_Msg_ApprovalFailed, 1051);
            }

            return shareSafeMetadataInfoList;
        }

        /// <summary>
        /// This function gets the latest user search details.
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public UserSearchDetails GetUserSearchDetails()
        {
            // The details come from the cache for the ManagedFilesShareSafe page, and no service call is made
            // here.
            return CacheManager.GetUserSearchDetailsForFileList(GridLayoutPages.ManagedFilesShareSafe);
        }

        /// <summary>
        /// This method to save user preferences of search grid layout.
        /// </summary>
        /// <param name="searchGridLayout"></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void UpdateGridLayout(SearchGridLayout searchGridLayout)
        {
            try
            {
                // This client uses the configuration named "SearchServiceEndpoint" and is closed
                // by the using block after the single update.
                using (SearchServiceClient searchServiceClient = new SearchServiceClient("SearchServiceEndpoint"))
                {
                    searchServiceClient.UpdateSearchGridLayout(searchGridLayout);
                }
            }
            catch (Exception ex)
            {
                // If the update fails, the error is reported and the layout is not saved. The
                // caller gets no signal that it failed.
                PfxExceptionService.HandleUIException(ex);
                DocumentExceptionHandler.HandleUIException(ex, Central.FileDeletionLog_Msg_UpdateLayoutFailed, 1097);
            }
        }

        /// <summary>
        /// Get staffs with his guid.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal BindingList<Entity> GetStaffEntities()
        {
            // This empty list is returned if the staff lookup throws, so the caller never receives
            // null from this method.
            BindingList<Entity> entityList = new BindingList<Entity>();

            try
            {
                // The cursor manager is held only for the staff lookup and released by the using
                // block, even when the lookup throws.
                using (new PfxCursorManager())
                {
                    // The lookup is scoped to the current firm's integer ID.
                    entityList = EntityHelper.GetStaffs(DocumentHelper.GetFirmIntID());
                }
            }
            catch (DocumentUIException ex)
            {
                // A DocumentUIException is shown with the exception object itself, while any other
                // exception shows only its message. The specific catch has to come before the
                // general one.
                ExceptionHelper.DisplayErrorMessage(Central.Central_Title, ex);
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Central.Central_Title, ex.Message);
            }

            return entityList;
        }

        /// <summary>
        /// To add sharesafe Files in central
        /// </summary>
        /// <param name="exchangeMetadata"></param>
        internal void AddFiles(List<Metadata> exchangeMetadata)
        {
            // The document service is resolved from the work item on each call. It receives the
            // current firm and user, entity ID 0, a null entity type and ShareSafe as the
            // drag-drop source. Nothing is caught here, so failures reach the caller.
            this.WorkItem.Services.Get<IDocumentServices>().AddDocumentFromShareSafe(this.WorkItem, new Interface.Entities.DefaultMetadata
            {
                FirmIntID = DocumentHelper.GetFirmIntID(),
                CurrentUserIntID = DocumentHelper.GetUser().UserIntID,
                CurrentUserGUID = DocumentHelper.GetUser().UserGuid,
                EntityIntID = 0,
                EntityType = null,
                DragDropSourceType = SourceType.ShareSafe
            }, exchangeMetadata);
        }

        #endregion Get

        /// <summary>
        /// A file was added to the firm's files: it leaves the received files of the view.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="pae">The file added.</param>
        [EventSubscription("DocumentAdded", ThreadOption.UserInterface)]
        public void DocumentAdded(object sender, DataEventArgs<Metadata> pae)
        {
            // The event broker calls this on the UI thread, so the view can change its controls
            // directly.
            this.View.AddFilesFromShareSafeEvent(pae);
        }

        /// <summary>
        /// This method gets the user by Staff Guid.
        /// </summary>
        /// <param name="staffGuid"></param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public User GetUserByStaffGuid(Guid staffGuid)
        {
            // This stays null if the admin service throws, so callers must handle a null user.
            User user = null;
            try
            {
                // This admin client is created with its default constructor and disposed after the
                // single lookup.
                using (var adminServiceClient = new AdminServiceClient())
                {
                    user = adminServiceClient.GetUserByStaffGuid(staffGuid);
                }
            }
            catch (Exception ex)
            {
                // Only the document exception handler is called here, with the staff-plugin
                // message and code 1074. The other methods also call the Pfx exception service.
                DocumentExceptionHandler.HandleUIException(ex, Plugin.StaffPlugin_Msg_GetUsersFailed, 1074);
            }
            return user;
        }

        #endregion Methods
    }
}
