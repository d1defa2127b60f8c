using MELRILIX.Pfx.Document.Services.SearchService;

namespace MELRILIX.Document.UI.DocumentCentral.Interface.Services
{
    /// <summary>
    /// The favourites of the top frame, for the other parts of the shell. The top frame's presenter registers it
    /// on the root work item.
    /// </summary>
    public interface IFavouriteService
    {
        /// <summary>
        /// Overload that takes a search result instead of a favourite entity.
        /// </summary>
        void SetSelectedFavoriteEntity(DocumentSearchResult document);
        void SetSelectedFavoriteEntity(FavouriteEntity favoriteEntity);
        void SetSelectedEntity(FavouriteEntity favouriteEntity);
        void AddFavorite(FavouriteEntity favoriteEntity);
        void RemoveFavorite(FavouriteEntity favoriteEntity);
        /// <summary>
        /// Turns the delete-favourite action on or off.
        /// </summary>
        void SetEnableDisableDeleteFavorite(bool isEnableDeleteFavorite);
    }
}
