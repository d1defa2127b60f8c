// Stand-in for the favourite and saved search operations of the remote search service (MELRILIX.Pfx.Document.Services.SearchService.SearchServiceClient).
namespace MELRILIX.Pfx.Document.Services.SearchService
{
    using System;
    using System.Linq;
    using MELRILIX.Pfx.Services.InMemory;

    public partial class SearchServiceClient
    {
        /// <summary>The firm's favourites (<see cref="ServiceStore.FavouriteEntities"/>), in display order.</summary>
        public FavouriteEntityList GetFavouriteEntityByFirmIntID()
        {
            this.EnsureOpen();
            return ServiceStore.Read(() => ServiceStore.CopyAll<FavouriteEntity, FavouriteEntityList>(
                ServiceStore.FavouriteEntities.OrderBy(f => f.DisplayOrder)));
        }

        /// <summary>
        /// Deletes the favourite from <see cref="ServiceStore.FavouriteEntities"/>. It throws when there is no such
        /// favourite, or when <paramref name="timeStamp"/> is not the stored version.
        /// </summary>
        public void DeleteFavouriteEntity(long favouriteIntID, byte[] timeStamp)
        {
            this.EnsureOpen();
            ServiceStore.Change(() =>
            {
                FavouriteEntity stored = ServiceStore.FavouriteEntities.FirstOrDefault(f => f.FavouriteIntID == favouriteIntID);
                if (stored == null)
                {
                    throw new InvalidOperationException("BL_FavouriteEntity_NotFound");
                }

                if (stored.Timestamp != null && (timeStamp == null || !stored.Timestamp.SequenceEqual(timeStamp)))
                {
                    throw new InvalidOperationException("BL_FavouriteEntity_ModifiedByAnotherUser");
                }

                ServiceStore.FavouriteEntities.Remove(stored);
            });
        }

        /// <summary>
        /// Deletes the saved search from <see cref="ServiceStore.SavedSearches"/>. It throws when there is no such search,
        /// or when <paramref name="timeStamp"/> is not the stored version (someone changed it since it was read).
        /// </summary>
        public void DeleteSavedSearch(long savedSearchIntID, byte[] timeStamp)
        {
            this.EnsureOpen();
            ServiceStore.Change(() =>
            {
                SavedSearch stored = ServiceStore.SavedSearches.FirstOrDefault(s => s.SavedSearchIntID == savedSearchIntID);
                if (stored == null)
                {
                    throw new InvalidOperationException("BL_SavedSearch_NotFound");
                }

                if (stored.Timestamp != null && (timeStamp == null || !stored.Timestamp.SequenceEqual(timeStamp)))
                {
                    throw new InvalidOperationException("BL_SavedSearch_ModifiedByAnotherUser");
                }

                ServiceStore.SavedSearches.Remove(stored);
            });
        }
    }
}
