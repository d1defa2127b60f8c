/*
 * Presenter for a recent-entities view. It turns view actions into global event-broker
 * publications and service calls, and applies incoming broker events back to the view. Opening an
 * entity's files raises EntityViewAllFilesClicked and can also fire ActivateFileList. Deletion
 * calls the file service first, then broadcasts RecentEntitiesRemoved for a filtered subset, then
 * removes the rows from the view. Favourite inserts and grid-layout saves each use a
 * search-service client that is disposed after its single call, and most failures are handled here
 * instead of being rethrown.
 */
using MELRILIX.CommonUIFramework.Infrastructure.Interface;
using MELRILIX.Document.UI.Common;
using MELRILIX.Document.UI.Common.Main;
using MELRILIX.Document.UI.Common.UIClasses;
using MELRILIX.Document.UI.Common.UIEntities;
using MELRILIX.Document.UI.DocumentCentral.Interface.Entities;
using MELRILIX.Pfx.Document.Services.FileService;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Utility;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using AdminEntityType = MELRILIX.Pfx.Document.Services.AdminService.EntityType;

namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    public class RecentEntitiesPresenter : Presenter<IRecentEntities>
    {
        /// <summary>
        /// Published with global scope, so subscribers outside this presenter's work item also
        /// receive it.
        /// </summary>
        [EventPublication("EntityViewAllFilesClicked", PublicationScope.Global)]
        public event EventHandler<DataEventArgs<EntityViewAllFilesDetail>> EntityViewAllFilesClicked;

        public override void OnViewReady()
        {
            base.OnViewReady();
        }

        public void OnCloseView()
        {
            CloseView();
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void LoadFileList(DocumentEntity recentEntity, bool activateFileList)
        {
            try
            {
                // A null event means no subscribers; nothing is published then, but
                // ActivateFileList below still fires when requested. The entity type is cast to
                // the search-service enum by its underlying value, so both enums must number their
                // members alike.
                if (EntityViewAllFilesClicked != null)
                    EntityViewAllFilesClicked(this, new DataEventArgs<EntityViewAllFilesDetail>(new EntityViewAllFilesDetail() { EntityIntID = recentEntity.EntityIntID, EntityType = (Pfx.Document.Services.SearchService.EntityType)recentEntity.EntityType }));

                if (activateFileList)
                {
                    // Fired by topic name only after the publication above, so passing false
                    // requests the file list without activating it.
                    WorkItem.EventTopics["ActivateFileList"].Fire(this, new EventArgs(), WorkItem, PublicationScope.Global);
                }
            }
            catch (DocumentUIException ex)
            {
                // A DocumentUIException is passed whole to the error display, while any other
                // exception shows only its message text.
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, ex);
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, ex.Message);
            }
        }

        // Add files directly from recent files
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void AddFilesClicked(DocumentEntity documentEntity)
        {
            try
            {
                // The firm and user come from DocumentHelper, not from the entity. The entity type
                // is cast by value to the nullable admin-service enum.
                this.GetDocumentServices().AddDocument(WorkItem, new DocumentCentral.Interface.Entities.DefaultMetadata()
                {
                    FirmIntID = DocumentHelper.GetFirmIntID(),
                    CurrentUserIntID = DocumentHelper.GetUser().UserIntID,
                    CurrentUserGUID = DocumentHelper.GetUser().UserGuid,
                    EntityIntID = documentEntity.EntityIntID,
                    EntityType = (AdminEntityType?)documentEntity.EntityType
                });
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, ex.Message);
            }
        }

        #region Event Subcription

        //Handles context menu operation complete event
        [EventSubscription("ContextMenuOperationCompleted")]
        public void ConextMenu_OperationCompleted(object sender, DataEventArgs<StateInfo> e)
        {
            // This subscription sets no ThreadOption, unlike the handlers below, so it runs with
            // the broker's default thread choice.
            View.ContextMenu_OperationCompleted(e.Data);
        }

        /// <summary>
        /// UserInterface marshals the call onto the UI thread, which lets the handler touch View
        /// directly.
        /// </summary>
        [EventSubscription("DocumentAdded", ThreadOption = ThreadOption.UserInterface)]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void DocumentAdded(object sender, DataEventArgs<Metadata> e)
        {
            try
            {
                // A null payload is ignored rather than added as an empty row.
                if (e.Data == null)
                    return;
                // The Metadata payload is converted to a DocumentEntity before the view adds it.
                View.AddItem(e.Data.ToDocumentEntityForRecentEntities());
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        [EventSubscription("RecentEntityAdded", ThreadOption = ThreadOption.UserInterface)]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void RecentEntityAdded(object sender, DataEventArgs<DocumentEntity> e)
        {
            try
            {
                if (e.Data == null)
                    return;
                View.AddItem(e.Data);
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        /// <summary>
        ///  Refreshes the list when delete, change tab or move file is done from context menus
        /// </summary>
        [EventSubscription("DocumentCentralContextMenuOperationCompleted", ThreadOption = ThreadOption.UserInterface)]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void DocumentCentralModuleContextMenuOperationCompleted(object sender, DataEventArgs<StateInfo> completedStateInfo)
        {
            try
            {
                // The whole list is refreshed whatever the StateInfo payload holds.
                View.Refresh();
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        #endregion

        #region Delete Recent Entitties
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void DeleteRecentEntity(List<DocumentEntity> docEntityList)
        {
            try
            {
                // The client lives only for this delete and is disposed when the using block ends.
                using (DocumentServiceClient docService = new DocumentServiceClient("DocumentServiceEndpoint"))
                {
                    RecentEntitiesList recentEntitiesList = new RecentEntitiesList();
                    // One service record is built per entity. The user ID always comes from the
                    // current user, not the entity. An empty list still sends an empty request and
                    // broadcasts an empty list.
                    foreach (DocumentEntity entity in docEntityList)
                    {
                        Pfx.Document.Services.FileService.RecentEntities tabEntity = new Pfx.Document.Services.FileService.RecentEntities();
                        tabEntity.FirmIntID = entity.FirmIntID;
                        tabEntity.EntityIntID = entity.EntityIntID;
                        tabEntity.EntityType = entity.EntityType;
                        tabEntity.UserIntID = DocumentHelper.GetUser().UserIntID;
                        recentEntitiesList.Add(tabEntity);
                    }

                    // The server delete runs first. If it throws, control jumps to the catch, so
                    // nothing is broadcast and the view keeps its rows.
                    docService.DeleteRecentEntity(recentEntitiesList);
                    if (WorkItem != null)
                    {
                        // Only Client, Container, Engagement and RecentTabDocuments entries are
                        // broadcast. Entries of other types are still deleted and removed from the
                        // view, but are not announced.
                        var newDestDocEntityListForInbox = docEntityList.Where(x => x.EntityType == EntityType.Client || x.EntityType == EntityType.Container || x.EntityType == EntityType.Engagement || x.EntityType == EntityType.RecentTabDocuments).ToList();
                        WorkItem.EventTopics["RecentEntitiesRemoved"].Fire(this, new DataEventArgs<List<DocumentEntity>>(newDestDocEntityListForInbox), WorkItem, PublicationScope.Global);
                    }

                    // The view removes rows by the service records built above, not by the
                    // original DocumentEntity objects.
                    View.RemoveRecentEntityList(recentEntitiesList);
                }
            }
            catch (Exception ex)
            {
                // Both handlers receive the same exception. The second also gets a message
                // resource and a numeric code.
                PfxExceptionService.HandleUIException(ex);
                DocumentExceptionHandler.HandleUIException(ex, Melrilix.Document.Ui.Resources.Central.RecentEntities_Msg_DeleteFailed, 1122);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public BindingList<string> InsertFavouriteEntityList(MELRILIX.Pfx.Document.Services.SearchService.FavouriteEntityList favouriteEntityList)
        {

            try
            {
                // For a null or empty list the service is never called, and the method falls
                // through to return null.
                if ((favouriteEntityList != null && favouriteEntityList.Count > 0))
                {
                    using (MELRILIX.Pfx.Document.Services.SearchService.SearchServiceClient searchService = new MELRILIX.Pfx.Document.Services.SearchService.SearchServiceClient("SearchServiceEndpoint"))
                    {
                        return searchService.InsertFavouriteEntityList(favouriteEntityList);
                    }
                }
            }
            catch (Exception ex)
            {
                PfxExceptionService.HandleUIException(ex);
                DocumentExceptionHandler.HandleUIException(ex, Melrilix.Document.Ui.Resources.Central.LeftNavBar_Msg_InsertFailed, 1123);
            }
            // Null means either the input was null or empty, or the insert failed and was handled
            // above.
            return null;
        }
        #endregion

        /// <summary>
        /// API called from recent entities to get user search details for taking sorting and paging informartion
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public Pfx.Document.Services.SearchService.UserSearchDetails GetUserSearchDetails()
        {
            // The settings are read from the cache for the RecentEntities page, with no service
            // call and no exception handling here.
            return CacheManager.GetUserSearchDetailsForFileList(Pfx.Document.Services.SearchService.GridLayoutPages.RecentEntities);
        }


        /// <summary>
        /// Gets called from RecentEntities on dropping of a column
        /// </summary>
        /// <param name="searchGridLayout">Layout of the grid to save</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void UpdateGridLayout(Pfx.Document.Services.SearchService.SearchGridLayout searchGridLayout)
        {
            try
            {
                using (MELRILIX.Pfx.Document.Services.SearchService.SearchServiceClient searchService = new MELRILIX.Pfx.Document.Services.SearchService.SearchServiceClient("SearchServiceEndpoint"))
                {
                    // A failed save is reported through the handlers below, and the method returns
                    // normally.
                    searchService.UpdateSearchGridLayout(searchGridLayout);
                }
            }
            catch (Exception ex)
            {
                PfxExceptionService.HandleUIException(ex);
                DocumentExceptionHandler.HandleUIException(ex, Melrilix.Document.Ui.Resources.Central.FileDeletionLog_Msg_UpdateLayoutFailed, 1097);
            }

        }

    }
}
