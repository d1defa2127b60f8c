/*
 * Fetches every document search result linked to one entity from the search service for the entity
 * file lookup view. Any failure is turned into UI error handling and an empty list, so callers
 * never receive null.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using MELRILIX.CommonUIFramework.Infrastructure.Interface;
using MELRILIX.Document.UI.Common;
using MELRILIX.Document.UI.Common.Main;
using MELRILIX.Document.UI.Common.UIClasses;
using MELRILIX.Pfx.Document.Services.SearchService;
using Melrilix.Document.Ui.Resources;
using MELRILIX.CommonUIFramework.Infrastructure.Library.PfxCursors;

namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    public class EntityFileLookupPreasenter : Presenter<IEntityFileLookup>
    {
        /// <summary>
        /// The general catch below sends every failure to UI reporting instead of propagating it,
        /// which is why this analysis rule is suppressed.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public DocumentSearchResultList GetAllDocumentSearchResultListByEntity(EntityType entityType, long entityIntID)
        {
            // Stays null if anything throws or the service returns null; the final check covers
            // both cases.
            DocumentSearchResultList documentSearchResultListByEntity = null;
            try
            {
                Pfx.Document.Services.AdminService.User currentUser = DocumentHelper.GetUser();
                long firmIntID = currentUser.FirmIntID;
                long userIntID = currentUser.UserIntID;
                
                using (new PfxCursorManager())
                {
                    // The client is built from the named endpoint configuration and disposed as
                    // soon as the single call returns.
                    using (var searchServiceClient = new SearchServiceClient("SearchServiceEndpoint"))
                    {
                        // The integrated-portal licence check is evaluated on every call and
                        // passed along with the entity.
                        documentSearchResultListByEntity = searchServiceClient.GetAllDocumentSearchResultListByEntity(entityType, entityIntID, SecurityHelper.IsAccountLicensedForIntegratedPortal());
                    }
                }
            }
            catch (Exception exception)
            {
                // The framework handler runs first, then the document handler with this lookup's
                // message and source identifier.
                PfxExceptionService.HandleUIException(exception);
                
                DocumentExceptionHandler.HandleUIException(exception, Central.EntFileLookup_Msg_GetDocSearchList, (int)Associate.CentralUI.EntityFileLookup);
            }
            if (documentSearchResultListByEntity == null) return new DocumentSearchResultList();
            
            return documentSearchResultListByEntity;
        }

    }
}
