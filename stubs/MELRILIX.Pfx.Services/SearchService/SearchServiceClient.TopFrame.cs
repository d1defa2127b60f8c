// Stand-in for the single-favourite operations of the remote search service (MELRILIX.Pfx.Document.Services.SearchService.SearchServiceClient) that the top frame uses.
namespace MELRILIX.Pfx.Document.Services.SearchService
{
    using System;
    using System.Linq;
    using MELRILIX.Pfx.Services.InMemory;

    public partial class SearchServiceClient
    {
        /// <summary>
        /// Adds the favourite with the next free FavouriteIntID and a first Timestamp. One that its user already has
        /// (same CreatedBy, entity type, entity and folder) is refused with "BL_FavouriteEntity_AlreadyExists".
        /// </summary>
        public void InsertFavouriteEntity(FavouriteEntity favouriteEntity)
        {
            this.EnsureOpen();
            if (favouriteEntity == null)
            {
                throw new ArgumentNullException(nameof(favouriteEntity));
            }

            FavouriteEntity added = ServiceStore.Copy(favouriteEntity);
            string error = ServiceStore.Read(() => AddFavourite(added));
            if (error != null)
            {
                throw new InvalidOperationException(error);
            }
        }

    }
}
