/*
 * Backs the pending approval view. It fetches documents awaiting approval and groups them per
 * portal into summary entries. It approves a document through one of two service clients, chosen
 * by a storage flag, and sends clarification requests. Event broker topics are relayed to the
 * view, the grid layout is saved through the search service, and added files are handed to
 * IDocumentServices from the WorkItem. Most service calls catch every exception and report it to
 * two handlers instead of rethrowing, so callers see an empty or unchanged result rather than an
 * error.
 */
namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using MELRILIX.Document.UI.Common;
    using MELRILIX.Document.UI.Common.Main;
    using MELRILIX.Document.UI.Common.UIClasses;
    using MELRILIX.Document.UI.DocumentCentral.Interface;
    using MELRILIX.Document.UI.DocumentCentral.UIClasses;
    using MELRILIX.CommonUIFramework.Infrastructure.Interface;
    using MELRILIX.Pfx.Document.Services.FileService;
    using Microsoft.Practices.CompositeUI.EventBroker;
    using Microsoft.Practices.CompositeUI.Utility;
    using Melrilix.Document.Ui.Resources;
    using MELRILIX.Document.UI.DocumentCentral.Interface.Services;
    using MELRILIX.Document.UI.DocumentCentral.Interface.Entities;
    using MELRILIX.Pfx.Document.Services.SearchService;
    using Newtonsoft.Json;

    /// <summary>
    /// The base Presenter supplies the View, WorkItem and CloseView members used below.
    /// </summary>
    public class PendingApprovalPresenter : Presenter<IPendingApproval>
    {
        /// <summary>
        /// Called when [view ready].
        /// </summary>
        public override void OnViewReady()
        {
            base.OnViewReady();
        }
        /// <summary>
        /// Called when [close view].
        /// </summary>
        public void OnCloseView()
        {
            // Called by the view to close itself through the base presenter.
            this.CloseView();
        }

        /// <summary>
        /// Gets the pending approval entities list.
        /// </summary>
        /// <returns>The files pending approval, grouped by portal.</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public PendingApprovalEntityInfoList GetPendingApprovalDocuments()
        {
            FileSearchResultList pendingApprovalDocumentsList = null;
            // Starts as an empty list, so the method returns a non-null list when there are no
            // documents and when the fetch fails.
            PendingApprovalEntityInfoList pendingApprovalEntityInfoList = new PendingApprovalEntityInfoList();
            try
            {
                // The client is built from the "DocumentServiceEndpoint" configuration name, and
                // the using block disposes it straight after the single call.
                using (Pfx.Document.Services.FileService.DocumentServiceClient client = new Pfx.Document.Services.FileService.DocumentServiceClient("DocumentServiceEndpoint"))
                {
                    pendingApprovalDocumentsList = client.GetPendingApprovalDocuments();
                }
                // A null or empty result returns the empty list before any grouping.
                if (pendingApprovalDocumentsList == null || pendingApprovalDocumentsList.Count == 0)
                    return pendingApprovalEntityInfoList;

                // Files are grouped by PortalIntID. For example, three files of one portal with
                // modified dates d1 < d2 < d3 give FileCount 3, Latest d3 and Oldest d1, and Name
                // comes from the first file in the group. Each group is non-empty, so
                // FirstOrDefault does not yield null here.
                pendingApprovalEntityInfoList = pendingApprovalDocumentsList
                                                    .GroupBy(f => f.PortalIntID)
                                                    .Select(g => new PendingApprovalEntityInfo
                                                    {
                                                        ID = g.Key,
                                                        Name = g.FirstOrDefault().PortalName,
                                                        FileCount = g.Count(),
                                                        LatestFileApprovalRequestDateTime = g.Max(r => r.ModifiedDate),
                                                        OldestFileApprovalRequestDateTime = g.Min(r => r.ModifiedDate),
                                                        FileSearchResultList = g.Select(r => r).ToCustomList<FileSearchResult, FileSearchResultList>()
                                                    })
                                                    .ToCustomList<PendingApprovalEntityInfo, PendingApprovalEntityInfoList>();

                // SourceAppInfo is cleared on every file. For a file with no ReviewedOn and
                // Version 0, the ReviewedUser value moves into SourceAppInfo and ReviewedUser is
                // blanked.
                pendingApprovalEntityInfoList.ForEach(p => p.FileSearchResultList.ForEach(f =>
                    {
                        f.SourceAppInfo = string.Empty;
                        if (f.ReviewedOn == null && f.Version == 0)
                        {
                            f.SourceAppInfo = f.ReviewedUser;
                            f.ReviewedUser = string.Empty;
                        }
                    }));

            }
            catch (Exception ex)
            {
                // Both handlers receive the same exception; the method then returns whatever list
                // was assigned before the failure.
                PfxExceptionService.HandleUIException(ex);
                DocumentExceptionHandler.HandleUIException(ex, Melrilix.Document.Ui.Resources.Central.PendingApproval_Msg_ApprovalFailed, 1051);
            }


            return pendingApprovalEntityInfoList;
        }
        /// <summary>
        ///  Approves the selected document.
        /// </summary>
        /// <param name="selectedPortalDocument">selected portal document file</param>
        /// <param name="approvalProcess">file approval process</param>
        /// <param name="comments">The comments</param>
        /// <param name="email">Email entity</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void ApproveDocument(FileSearchResult selectedPortalDocument, FileApprovalProcess approvalProcess, string comments, Email email)
        {
            try
            {
                // With the flag set, the request goes through the SDK DocServiceClient; otherwise
                // the document service receives just the file GUID.
                if (FileUploadHelper.IsDocumentDistributedStorageEnabled)
                {
                    using (ELDETEC.Axcess.Document.Services.SDK.Clients.DocServiceClient client = new ELDETEC.Axcess.Document.Services.SDK.Clients.DocServiceClient())
                    {
                        MELRILIX.Pfx.Document.Services.FileService.Metadata metaDataEntity = null;
                        try
                        {                            
                            // If this lookup throws, a minimal Metadata is built from the cached
                            // portal entity and the selected file's GUID instead.
                            metaDataEntity = FileServiceManager.GetDocumentByFileGUID(selectedPortalDocument.FileGuid);
                        }
                        catch (Exception)
                        {
                            PortalCustomEntity portalCustomEntity = CacheManager.GetPortalCustomEntity(selectedPortalDocument.PortalIntID);
                            metaDataEntity = new Pfx.Document.Services.FileService.Metadata() { EntityGuid = portalCustomEntity.EntityGuid, FileGUID = selectedPortalDocument.FileGuid, EntityType = portalCustomEntity.EntityType, StrgCategory = 'M' };
                        }
                        // Each argument is serialized to JSON and read back as the business-entity
                        // type. Properties are carried over by name, and by default Json.NET
                        // ignores properties that the target type lacks.
                        client.ApproveDocument(
                                                JsonConvert.DeserializeObject<MELRILIX.Pfx.Document.BusinessEntities.Document.Metadata>(JsonConvert.SerializeObject(metaDataEntity)),
                                                JsonConvert.DeserializeObject<MELRILIX.Pfx.Document.BusinessEntities.Document.FileApprovalProcess>(JsonConvert.SerializeObject(approvalProcess)),
                                                comments,
                                                JsonConvert.DeserializeObject<MELRILIX.Pfx.Document.BusinessEntities.Document.Email>(JsonConvert.SerializeObject(email))
                                                );
                    }
                }
                else
                {
                    using (DocumentServiceClient service = new DocumentServiceClient("DocumentServiceEndpoint"))
                    {
                        // This path sends the file GUID rather than full metadata.
                        service.ApproveDocument(selectedPortalDocument.FileGuid, approvalProcess, comments, email);
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are reported through both handlers and are not rethrown to the view.
                PfxExceptionService.HandleUIException(ex);
                DocumentExceptionHandler.HandleUIException(ex, Melrilix.Document.Ui.Resources.Central.PendingApproval_Msg_AddDocumentFalied, 1052);
            }
        }
        /// <summary>
        ///  Requests the clarification from share safe.
        /// </summary>
        /// <param name="fileGuid">selected file GUID</param>
        /// <param name="emailEntity">Email entity</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void RequestClarificationFromShareSafe(Guid fileGuid, Email emailEntity)
        {
            try
            {

                // The action data carries only the email entity.
                FileApprovalActionData fileApprovalActionData = new FileApprovalActionData();

                fileApprovalActionData.EmailInfo = emailEntity;

                // Uses the same configured endpoint name as the other document service calls, and
                // disposes the client after the request.
                using (DocumentServiceClient service = new DocumentServiceClient("DocumentServiceEndpoint"))
                {
                    FileApprovalActionResultList fileApprovalActionResultList = service.RequestForClarificationFromShareSafe(fileGuid, fileApprovalActionData);
                }
            }
            catch (Exception ex)
            {
                // Reports failures the same way as ApproveDocument and returns normally.
                PfxExceptionService.HandleUIException(ex);
                DocumentExceptionHandler.HandleUIException(ex, Melrilix.Document.Ui.Resources.Central.PendingApproval_Msg_AddDocumentFalied, 1052);
            }
        }

        #region EventsHandler

        /// <summary>
        /// Documents the approved.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="pae">The pae.</param>
        [EventSubscription("DocumentApproved")]
        public void DocumentApproved(object sender, PendingApprovalEventArgs pae)
        {
            // The event broker calls this whenever the "DocumentApproved" topic fires, and the
            // arguments are forwarded unchanged to the view.
            this.View.ProcessApproveEvent(pae);
        }

        /// <summary>
        /// Documents the added.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="pae">The pae.</param>
        [EventSubscription("DocumentAdded", ThreadOption.UserInterface)]
        public void DocumentAdded(object sender, DataEventArgs<Pfx.Document.Services.FileService.Metadata> pae)
        {
            // ThreadOption.UserInterface makes the broker deliver on the UI thread, so the view
            // can update its controls directly.
            this.View.AddFilesFromShareSafeEvent(pae);
        }
        #endregion

        /// <summary>
        /// Gets the user search details.
        /// </summary>
        /// <returns>The user search details</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public UserSearchDetails GetUserSearchDetails()
        {            
            // Reads the layout stored under the PendingApproval page key; this method has no
            // try/catch, so exceptions from the cache reach the caller.
            return CacheManager.GetUserSearchDetailsForFileList(GridLayoutPages.PendingApproval);
        }

        /// <summary>
        /// Updates the grid layout.
        /// </summary>
        /// <param name="searchGridLayout">The search grid layout.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void UpdateGridLayout(SearchGridLayout searchGridLayout)
        {
            try
            {
                using (SearchServiceClient client = new SearchServiceClient("SearchServiceEndpoint"))
                {
                    // Saves the layout through the "SearchServiceEndpoint" client, which is
                    // disposed after the call.
                    client.UpdateSearchGridLayout(searchGridLayout);
                }
            }
            catch (Exception ex)
            {
                PfxExceptionService.HandleUIException(ex);
                DocumentExceptionHandler.HandleUIException(ex, Melrilix.Document.Ui.Resources.Central.FileDeletionLog_Msg_UpdateLayoutFailed, 1097);
            }
        }

        /// <summary>
        /// Resolves IDocumentServices from the WorkItem's services and passes it default metadata
        /// built from the current firm and user. Entity fields are set to 0 and null, and the
        /// source type is AddDocumentFromShareSafe.
        /// </summary>
        internal void AddFiles(List<Pfx.Document.Services.FileService.Metadata> exchangeMetadata)
        {
            this.WorkItem.Services.Get<IDocumentServices>().AddDocumentFromShareSafe(
                    this.WorkItem, new DefaultMetadata
                    {
                        FirmIntID = DocumentHelper.GetFirmIntID(),
                        CurrentUserIntID = DocumentHelper.GetUser().UserIntID,
                        CurrentUserGUID = DocumentHelper.GetUser().UserGuid,
                        EntityIntID = 0,
                        EntityType = null,
                        DragDropSourceType = Pfx.Document.Services.FileService.SourceType.AddDocumentFromShareSafe
                    },
                    exchangeMetadata);
        }

    }
}
