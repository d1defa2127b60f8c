// Stand-in for the grid layout operations of the remote search service (MELRILIX.Pfx.Document.Services.SearchService.SearchServiceClient).
namespace MELRILIX.Pfx.Document.Services.SearchService
{
    using System;
    using System.Linq;
    using MELRILIX.Pfx.Services.InMemory;

    public partial class SearchServiceClient
    {
        /// <summary>
        /// Saves a user's layout of a grid page: it replaces the stored layout of the same SearchGridLayoutIntID, or,
        /// for a layout without one (0), the stored layout of the same firm, user and page; otherwise it is added
        /// with the next free SearchGridLayoutIntID.
        /// </summary>
        public void UpdateSearchGridLayout(SearchGridLayout searchGridLayout)
        {
            this.EnsureOpen();
            if (searchGridLayout == null)
            {
                throw new ArgumentNullException(nameof(searchGridLayout));
            }

            SearchGridLayout layout = CopyLayout(searchGridLayout);
            ServiceStore.Change(() =>
            {
                SearchGridLayout stored = layout.SearchGridLayoutIntID > 0
                    ? ServiceStore.SearchGridLayouts.FirstOrDefault(l => l.SearchGridLayoutIntID == layout.SearchGridLayoutIntID)
                    : ServiceStore.SearchGridLayouts.FirstOrDefault(l =>
                        l.FirmIntID == layout.FirmIntID && l.UserIntID == layout.UserIntID && l.GridLayoutPage == layout.GridLayoutPage);
                if (stored != null)
                {
                    layout.SearchGridLayoutIntID = stored.SearchGridLayoutIntID;
                    ServiceStore.SearchGridLayouts[ServiceStore.SearchGridLayouts.IndexOf(stored)] = layout;
                    return;
                }

                if (layout.SearchGridLayoutIntID <= 0)
                {
                    layout.SearchGridLayoutIntID = ServiceStore.SearchGridLayouts.Select(l => l.SearchGridLayoutIntID).DefaultIfEmpty(0).Max() + 1;
                }

                ServiceStore.SearchGridLayouts.Add(layout);
            });
        }

        /// <summary>Removes the saved layout with this ID (nothing happens when there is none).</summary>
        public void DeleteSearchGridLayout(long searchGridLayoutIntID)
        {
            this.EnsureOpen();
            ServiceStore.Change(() => ServiceStore.SearchGridLayouts.RemoveAll(l => l.SearchGridLayoutIntID == searchGridLayoutIntID));
        }

        private static SearchGridLayout CopyLayout(SearchGridLayout layout)
        {
            SearchGridLayout copy = ServiceStore.Copy(layout);
            if (layout.LayoutDetailsEntity != null)
            {
                copy.LayoutDetailsEntity = ServiceStore.CopyAll<LayoutInfo, LayoutInfoList>(layout.LayoutDetailsEntity);
            }

            return copy;
        }
    }
}
