/*
 * Presenter for the top frame view: it registers itself in the root work item as the
 * IFavouriteService, replacing any earlier registration, so other parts of the UI can update the
 * view's favourite and selection state through it. When the view is ready it checks security
 * permissions and enables or disables features on the view. Its click handlers build
 * DefaultMetadata from the current firm, the current user and the optionally selected entity and
 * pass it to the document services. Favourite and recent-entity changes go through WCF clients
 * created per call from named endpoint configurations. Failures are caught and reported to the
 * user rather than passed on to the caller.
 */
namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    using Melrilix.ProSystemFx.Security;
    using Melrilix.ProSystemFx.Security.Authorization.Permissions;
    using System;
    using System.Diagnostics.CodeAnalysis;

    using Microsoft.Practices.CompositeUI;
    using Microsoft.Practices.ObjectBuilder;
    using MELRILIX.Document.UI.DocumentCentral.Interface;
    using MELRILIX.Document.UI.DocumentCentral.Interface.Entities;
    using MELRILIX.Document.UI.DocumentCentral.Interface.Services;
    using MELRILIX.Document.UI.Common;
    using MELRILIX.Document.UI.Common.UIClasses;
    using FileService = MELRILIX.Pfx.Document.Services.FileService;
    using AdminService = MELRILIX.Pfx.Document.Services.AdminService;
    using MELRILIX.Pfx.Document.Services.SearchService;
    using MELRILIX.Document.UI.DocumentCentral.Module.UIClasses;
    using MELRILIX.CommonUIFramework.Infrastructure.Interface;
    using Resources = Melrilix.Document.Ui.Resources;

    /// <summary>
    /// Presenter for the DocumentCentral Top Frame
    /// </summary>
    public sealed class TopFramePresenter : Presenter<ITopFrame>, IFavouriteService
    {
        #region Field
        /// <summary>
        /// Recycle bin object
        /// </summary>
        private RecycleBin recyleBin;
        #endregion

        #region Construction
        /// <summary>
        /// Initializes a new instance of the <see cref="TopFramePresenter"/> class.
        /// </summary>
        public TopFramePresenter()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TopFramePresenter"/> class.
        /// </summary>
        /// <param name="workItem">The work item.</param>
        [InjectionConstructor]
        public TopFramePresenter([ServiceDependency] WorkItem workItem)
        {
            // Removing the old registration first leaves the root work item holding only this
            // presenter as IFavouriteService, so the most recently constructed presenter receives
            // all favourite calls.
            if (workItem.RootWorkItem.Services.Contains<IFavouriteService>())
                workItem.RootWorkItem.Services.Remove<IFavouriteService>();

            workItem.RootWorkItem.Services.Add<IFavouriteService>(this);
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Called when view is ready.
        /// </summary>
        public override void OnViewReady()
        {
            base.OnViewReady();

            // Each feature's permission object is checked against the current user; the result
            // decides whether the view enables that feature.
            PfxPermission recycleBinView = ProSystemfxDocument.DocumentCentral.RecycleBinView.Instance();
            bool isRecycleBinEnable = SecurityHelper.HasPermission(recycleBinView);

            PfxPermission reports = ProSystemfxDocument.DocumentCentral.ReportsView.Instance();
            bool isReportsEnable = SecurityHelper.HasPermission(reports);

            // Opening in Windows Explorer is not tied to any permission here and is always
            // enabled.
            bool isOpenInWindowsExplorerEnable = true;

            // The argument order must match ApplyPermissions: recycle bin, then reports, then
            // Explorer.
            View.ApplyPermissions(
                isRecycleBinEnable,
                isReportsEnable,
                isOpenInWindowsExplorerEnable
                );
        }
        #endregion

        #region QuickAccess
        /// <summary>
        /// Close the TopFrame View
        /// </summary>
        public void OnCloseView()
        {
            this.CloseView();
        }
        #endregion

        /// <summary>
        /// Called when TopFrameViewAdd files link clicked.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void AddFilesClicked(FavouriteEntity selectedEntity)
        {
            try
            {
                // Every new document starts with the firm and the current user's integer ID and
                // GUID; entity fields are filled in below only when an entity applies.
                DefaultMetadata defaultMetaData = new DefaultMetadata
                {
                    FirmIntID = DocumentHelper.GetFirmIntID(),
                    CurrentUserIntID = DocumentHelper.GetUser().UserIntID,
                    CurrentUserGUID = DocumentHelper.GetUser().UserGuid
                };

                // Entity details are copied only when an entity is selected and its type text
                // differs from Const_ClientOtherEntity; otherwise EntityIntID, EntityType and
                // FolderGUID stay at their defaults. A missing folder GUID becomes Guid.Empty.
                if (selectedEntity != null && selectedEntity.EntityType.ToString() != Resources.Common.Const_ClientOtherEntity)
                {
                    defaultMetaData.EntityIntID = selectedEntity.EntityIntID;
                    defaultMetaData.EntityType = selectedEntity.EntityType;
                    defaultMetaData.FolderGUID = selectedEntity.FolderGUID ?? Guid.Empty;
                }

                this.GetDocumentServices().AddDocument(this.WorkItem, defaultMetaData);
            }
            catch (Exception exc)
            {
                // Only the exception message is shown, under the central title; the stack trace is
                // not displayed.
                MELRILIX.Document.UI.Common.UIClasses.ExceptionHelper.DisplayErrorMessage(Resources.Central.Central_Title, exc.Message);
            }
        }

        /// <summary>
        /// Called when RecycleBin link clicked.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void RecycleBinClicked()
        {
            try
            {
                // The manager returns one shared window and points it at this presenter's work
                // item, so repeated clicks reuse that window and reapply the settings below.
                RecycleBin recyclebin = RecycleBinManager.GetInstance(WorkItem);
                // The minimum size matches the initial size, so the user can enlarge the window to
                // more than 900 by 650 but cannot shrink it below that.
                recyclebin.Width = 900;
                recyclebin.Height = 650;
                recyclebin.MinWidth = 900;
                recyclebin.MinHeight = 650;
                recyclebin.Title = Resources.Central.Recyclebin_Title;
                recyclebin.Icon = DocumentHelper.GetApplicationIcon();
                recyclebin.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
                // Show opens the window without blocking; FireWindowShownEvent runs only after the
                // window has been shown.
                recyclebin.Show();
                recyclebin.FireWindowShownEvent();
            }
            catch (Exception exc)
            {
                MELRILIX.Document.UI.Common.UIClasses.ExceptionHelper.DisplayErrorMessage(Resources.Central.Central_Title, exc.Message);
            }
        }

        /// <summary>
        /// Called when Advanced Search is Clicked.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void AdvancedSearchClicked()
        {
            try
            {
                // Passes the work item and null for both remaining arguments, so nothing extra is
                // handed to the search.
                this.GetDocumentServices().AdvancedSearch(this.WorkItem,
                    null,
                    null);
            }
            catch (Exception exc)
            {
                MELRILIX.Document.UI.Common.UIClasses.ExceptionHelper.DisplayErrorMessage(Resources.Central.Central_Title, exc.Message);
            }
        }


        /// <summary>
        /// Inserts the favourite entity.
        /// </summary>
        /// <param name="favouriteEntity">The favourite entity.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void InsertFavouriteEntity(FavouriteEntity favouriteEntity)
        {

            try
            {


                // A client is created for each call from the "SearchServiceEndpoint"
                // configuration; the using block disposes it even when the call fails.
                using (MELRILIX.Pfx.Document.Services.SearchService.SearchServiceClient client = new MELRILIX.Pfx.Document.Services.SearchService.SearchServiceClient("SearchServiceEndpoint"))
                {
                    client.InsertFavouriteEntity(favouriteEntity);

                }
            }
            catch (Exception exc)
            {
                // A failure goes to two handlers: the general PfxExceptionService, then
                // DocumentExceptionHandler with a specific message and numeric code. Neither
                // rethrows here, so the caller sees no exception.
                MELRILIX.Document.UI.Common.Main.PfxExceptionService.HandleUIException(exc);
                DocumentExceptionHandler.HandleUIException(exc,
                    Resources.Central.TopFrame_Msg_AddFavoriteEntityFailed,
                    1071);
            }

        }
        /// <summary>
        /// Deletes the favourite entity.
        /// </summary>
        /// <param name="favouriteEntity">The favourite entity.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void DeleteFavouriteEntity(FavouriteEntity favouriteEntity)
        {

            try
            {


                using (MELRILIX.Pfx.Document.Services.SearchService.SearchServiceClient client = new MELRILIX.Pfx.Document.Services.SearchService.SearchServiceClient("SearchServiceEndpoint"))
                {
                    // The server identifies the favourite by its integer ID and its timestamp. A
                    // null entity throws inside the try and is reported like a service failure.
                    client.DeleteFavouriteEntity(favouriteEntity.FavouriteIntID, favouriteEntity.Timestamp);


                }
            }
            catch (Exception exc)
            {
                MELRILIX.Document.UI.Common.Main.PfxExceptionService.HandleUIException(exc);
                DocumentExceptionHandler.HandleUIException(exc,
                    Resources.Central.TopFrame_Msg_DeleteFavoriteEntityFailed,
                    1072);
            }

        }

        /// <summary>
        /// Deletes the recent entity.
        /// </summary>
        /// <param name="docEntity">The entity.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void DeleteRecentEntity(FavouriteEntity docEntity)
        {
            try
            {
                // Recent entities are handled by the document (file) service, not the search
                // service, so the search-service entity must be converted into that service's
                // types.
                using (MELRILIX.Pfx.Document.Services.FileService.DocumentServiceClient client = new MELRILIX.Pfx.Document.Services.FileService.DocumentServiceClient("DocumentServiceEndpoint"))
                {

                    MELRILIX.Pfx.Document.Services.FileService.RecentEntities entity = new MELRILIX.Pfx.Document.Services.FileService.RecentEntities();
                    entity.FirmIntID = docEntity.FirmIntID;
                    entity.EntityIntID = docEntity.EntityIntID;
                    // The two services define separate EntityType enums, so the value is mapped by
                    // name. Documents, ProcessDocument and any unlisted value leave
                    // entity.EntityType at its default, so the request is still sent, just without
                    // a mapped type.
                    switch (docEntity.EntityType)
                    {
                        case MELRILIX.Pfx.Document.Services.SearchService.EntityType.Client:
                            entity.EntityType = MELRILIX.Pfx.Document.Services.FileService.EntityType.Client;
                            break;
                        case MELRILIX.Pfx.Document.Services.SearchService.EntityType.Matter:
                            entity.EntityType = MELRILIX.Pfx.Document.Services.FileService.EntityType.Matter;
                            break;
                        case MELRILIX.Pfx.Document.Services.SearchService.EntityType.Clientless:
                            entity.EntityType = MELRILIX.Pfx.Document.Services.FileService.EntityType.Clientless;
                            break;
                        case MELRILIX.Pfx.Document.Services.SearchService.EntityType.Employee:
                            entity.EntityType = MELRILIX.Pfx.Document.Services.FileService.EntityType.Employee;
                            break;
                        case MELRILIX.Pfx.Document.Services.SearchService.EntityType.ExpectedDocuments:
                            entity.EntityType = MELRILIX.Pfx.Document.Services.FileService.EntityType.ExpectedDocuments;
                            break;
                        case MELRILIX.Pfx.Document.Services.SearchService.EntityType.General:
                            entity.EntityType = MELRILIX.Pfx.Document.Services.FileService.EntityType.General;
                            break;
                        case MELRILIX.Pfx.Document.Services.SearchService.EntityType.Documents:
                            break;
                        case MELRILIX.Pfx.Document.Services.SearchService.EntityType.ProcessDocument:
                            break;
                    }

                    // The user ID comes from the current session, not from docEntity, so only the
                    // current user's recent entry is targeted.
                    entity.UserIntID = DocumentHelper.GetUser().UserIntID;
                    // The service call takes a list, so the single entity is wrapped in a one-item
                    // list.
                    MELRILIX.Pfx.Document.Services.FileService.RecentEntitiesList entities = new MELRILIX.Pfx.Document.Services.FileService.RecentEntitiesList();
                    entities.Add(entity);
                    client.DeleteRecentEntity(entities);
                }
            }
            catch (Exception exc)
            {
                MELRILIX.Document.UI.Common.Main.PfxExceptionService.HandleUIException(exc);
                DocumentExceptionHandler.HandleUIException(
                    exc, Resources.Central.RecentEntities_Msg_DeleteFailed,
                    1122);
            }
        }

        /// <summary>
        /// Called when TopFrameView add hyperlinks link clicked.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void AddHyperlinks(FavouriteEntity selectedEntity)
        {
            try
            {
                // Same metadata as AddFilesClicked, except that the source is marked as Hyperlink,
                // so the add is treated as a link rather than a file upload.
                DefaultMetadata defaultMetaData = new DefaultMetadata
                {
                    FirmIntID = DocumentHelper.GetFirmIntID(),
                    CurrentUserIntID = DocumentHelper.GetUser().UserIntID,
                    CurrentUserGUID = DocumentHelper.GetUser().UserGuid,
                    Source = FileService.SourceType.Hyperlink
                };
                // Unlike AddFilesClicked there is no Const_ClientOtherEntity check, so any
                // selected entity's details are copied.
                if (selectedEntity != null)
                {
                    defaultMetaData.EntityIntID = selectedEntity.EntityIntID;
                    defaultMetaData.EntityType = selectedEntity.EntityType;
                    defaultMetaData.FolderGUID = selectedEntity.FolderGUID ?? Guid.Empty;
                }

                this.GetDocumentServices().AddDocument(this.WorkItem, defaultMetaData);
            }
            catch (Exception exc)
            {
                MELRILIX.Document.UI.Common.UIClasses.ExceptionHelper.DisplayErrorMessage(Resources.Central.Central_Title, exc.Message);
            }
        }


        #region IFavouriteService Members

        /// <summary>
        /// The IFavouriteService members are implemented explicitly, so they can be called only
        /// through the interface, for example after resolving the service from the root work item.
        /// Each one only forwards to the view, and the view does the work.
        /// </summary>
        void IFavouriteService.SetSelectedFavoriteEntity(DocumentSearchResult document)
        {
            this.View.SetSelectedFavoriteEntity(document);

        }

        void IFavouriteService.SetSelectedFavoriteEntity(FavouriteEntity favoriteEntity)
        {
            this.View.SetSelectedFavoriteEntity(favoriteEntity);
        }

        void IFavouriteService.SetSelectedEntity(FavouriteEntity favouriteEntity)
        {
            this.View.SetSelectedEntity(favouriteEntity);
        }

        void IFavouriteService.AddFavorite(FavouriteEntity favoriteEntity)
        {
            this.View.AddFavorite(favoriteEntity);
        }

        void IFavouriteService.RemoveFavorite(FavouriteEntity favoriteEntity)
        {
            this.View.RemoveFavorite(favoriteEntity);
        }

        void IFavouriteService.SetEnableDisableDeleteFavorite(bool isEnableDeleteFavorite)
        {
            this.View.SetEnableDisableDeleteFavorite(isEnableDeleteFavorite);
        }
        #endregion
    }
}
