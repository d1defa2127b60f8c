/*
 * Contract for the left navigation bar: it exposes its settings, loads favorites and returns the
 * favorite chosen for deletion.
 */
using MELRILIX.Document.UI.Common.UIClasses;
using MELRILIX.Pfx.Document.Services.SearchService;

namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    public interface ILeftNavigationBar
    {
        DocumentCentralSettings DocumentCentralSettings { get; }

        FavouriteEntity GetSelectedEntityItemForDelete();

        void LoadFavorites();
    }

}
