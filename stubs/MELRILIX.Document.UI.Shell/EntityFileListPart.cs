// Stand-in for the file list the shell's document module hands the entity file lookup (an IFileListGrid that follows the lookup's entity).
namespace MELRILIX.Document.UI.Shell.Views
{
    using System;
    using MELRILIX.Document.UI.Common.UIEntities;
    using MELRILIX.Document.UI.DocumentCentral.Views;
    using MELRILIX.Pfx.Document.Services.SearchService;
    using Microsoft.Practices.CompositeUI.EventBroker;
    using Microsoft.Practices.CompositeUI.Utility;

    /// <summary>
    /// Lists the documents of the entity its lookup picks; entity 0 empties the list. Another lookup's picks leave it as
    /// it is.
    /// </summary>
    public class EntityFileListPart : FileListPart
    {
        /// <summary>The smart part name of the lookup the list belongs to.</summary>
        public string LookupName { get; set; }

        [EventSubscription("DashboardEntityFilesLookupEntityChanged", ThreadOption.UserInterface)]
        public void OnEntityChanged(object sender, DataEventArgs<EntityViewAllFilesDetail> e)
        {
            EntityFileLookup lookup = sender as EntityFileLookup;
            if (lookup == null || lookup.SmartPartName != LookupName)
                return;

            if (e.Data.EntityIntID == 0)
            {
                RefreshDocuments(0, new DocumentSearchResultList());
                return;
            }

            using (SearchServiceClient client = new SearchServiceClient("SearchServiceEndpoint"))
            {
                RefreshDocuments(e.Data.EntityIntID, client.GetAllDocumentSearchResultListByEntity(e.Data.EntityType, e.Data.EntityIntID, false));
            }
        }
    }
}
