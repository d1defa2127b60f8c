// Stand-in for the file list the shell's document module hands the entity file lookup (an IFileListGrid that follows the lookup's entity).
namespace MELRILIX.Document.UI.Shell.Views
{
    using System;
    using MELRILIX.Document.UI.Common.UIEntities;
    using MELRILIX.Pfx.Document.Services.SearchService;
    using Microsoft.Practices.CompositeUI.EventBroker;
    using Microsoft.Practices.CompositeUI.Utility;

    /// <summary>Lists the documents of the entity the lookup picks; entity 0 empties the list.</summary>
    public class EntityFileListPart : FileListPart
    {
        [EventSubscription("DashboardEntityFilesLookupEntityChanged", ThreadOption.UserInterface)]
        public void OnEntityChanged(object sender, DataEventArgs<EntityViewAllFilesDetail> e)
        {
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
