using MELRILIX.Pfx.Document.Services.SearchService;
using Xunit;

namespace MELRILIX.Document.UI.DocumentCentral.Tests
{
    /// <summary>The left navigation bar job: favourites are typed and ordered through FavoriteEntityHelper.</summary>
    public class LeftNavigationBarTests
    {
        [Fact]
        public void FavouriteCodesMapToTheirTypeAndUnknownOrLowerCaseCodesFallBackToFolder()
        {
            Assert.Equal(EntityType.Client, FavoriteEntityHelper.GetEntityType("B"));
            Assert.Equal(EntityType.Company, FavoriteEntityHelper.GetEntityType("C"));
            Assert.Equal(EntityType.Security, FavoriteEntityHelper.GetEntityType("N"));
            Assert.Equal(EntityType.Folder, FavoriteEntityHelper.GetEntityType("s"));
            Assert.Equal(EntityType.Folder, FavoriteEntityHelper.GetEntityType(null));
        }

        [Fact]
        public void FilesSortInTheOGSlotAndTypesWithoutASlotSortWithFolders()
        {
            Assert.Equal(FavouriteEntityDisplayOrder.OG, FavoriteEntityHelper.GetDisplayOrder(FavoriteEntityHelper.GetEntityType("O")));
            Assert.Equal(FavouriteEntityDisplayOrder.Staff, FavoriteEntityHelper.GetDisplayOrder(EntityType.Staff));
            Assert.Equal(FavouriteEntityDisplayOrder.Folder, FavoriteEntityHelper.GetDisplayOrder(EntityType.Client));
        }
    }
}
