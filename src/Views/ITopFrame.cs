/*
 * Contract for the top frame: it applies recycle-bin, report and advanced-search permissions, sets
 * the selected favorite from a search result or a favorite entity, adds and removes favorites, and
 * enables or disables favorite deletion.
 */
using MELRILIX.Pfx.Document.Services.SearchService;

namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    public interface ITopFrame
    {
        void ApplyPermissions(bool canViewRecycleBin, bool canViewReport, bool canViewAdvancedSearch);
        void SetSelectedFavoriteEntity(DocumentSearchResult document);
        void SetSelectedFavoriteEntity(FavouriteEntity favoriteEntity);
        void SetSelectedEntity(FavouriteEntity favoriteEntity);
        void AddFavorite(FavouriteEntity favoriteEntity);
        void RemoveFavorite(FavouriteEntity favoriteEntity);
        void SetEnableDisableDeleteFavorite(bool isEnableDeleteFavorite);
    }
}
