/*
 * Tests for TopFramePresenter, built inside a CompositeUI work item tree and given a fake view
 * that records what the presenter sends it. The constructor and Dispose reset static state that
 * every test shares: ServiceStore, SecurityHelper.GrantedPermissions and
 * DocumentHelper.SignedInUser. The tests check three things: that favourites added or removed
 * through the presenter reach ServiceStore, that failed operations are written to Trace without
 * changing the store, and that the root work item's IFavouriteService resolves to the presenter
 * built last.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using MELRILIX.Document.UI.Common.UIClasses;
using MELRILIX.Document.UI.DocumentCentral.Interface.Services;
using MELRILIX.Document.UI.DocumentCentral.Views;
using User = MELRILIX.Pfx.Document.Services.AdminService.User;
using MELRILIX.Pfx.Document.Services.SearchService;
using MELRILIX.Pfx.Services.InMemory;
using Microsoft.Practices.CompositeUI;
using Xunit;
using Permissions = Melrilix.ProSystemFx.Security.Authorization.Permissions.ProSystemfxDocument.DocumentCentral;

namespace MELRILIX.Document.UI.DocumentCentral.Tests
{
    /// <summary>The top frame: its presenter, built by the work item, keeps the favourites and serves IFavouriteService.</summary>
    public class TopFrameTests : IDisposable
    {
        /// <summary>
        /// Each presenter is built in a new child module under this root, and the third test reads
        /// IFavouriteService from the root's services.
        /// </summary>
        private readonly WorkItem _root = new WorkItem();
        /// <summary>
        /// All presenters in one test share this view, so its fields hold whatever the last call
        /// set.
        /// </summary>
        private readonly FakeTopFrame _view = new FakeTopFrame();

        public TopFrameTests()
        {
            // xUnit builds a fresh instance for every test, but these stores are static, so they
            // are cleared here and again in Dispose. Without this, favourites or permissions left
            // by one test would leak into the next.
            ServiceStore.Clear();
            SecurityHelper.GrantedPermissions.Clear();
            // The user's firm 1 matches the FirmIntID on the favourites the tests insert.
            DocumentHelper.SignedInUser = new User { UserIntID = 7, UserGuid = Guid.NewGuid(), FirmIntID = 1 };
        }

        public void Dispose()
        {
            ServiceStore.Clear();
            SecurityHelper.GrantedPermissions.Clear();
            DocumentHelper.SignedInUser = null;
        }

        private TopFramePresenter NewPresenter()
        {
            // AddNew has the work item build the presenter; View is then assigned by hand because
            // the fake is not built by the work item.
            WorkItem module = _root.Items.AddNew<WorkItem>();
            TopFramePresenter presenter = module.Items.AddNew<TopFramePresenter>();
            presenter.View = _view;
            return presenter;
        }

        [Fact]
        public void AFavouriteAddedAndRemovedThroughThePresenterReachesTheStore()
        {
            TopFramePresenter presenter = NewPresenter();
            var favourite = new FavouriteEntity { FirmIntID = 1, EntityType = EntityType.Client, EntityIntID = 42, CreatedBy = "u" };

            presenter.InsertFavouriteEntity(favourite);
            FavouriteEntity stored = Assert.Single(ServiceStore.FavouriteEntities);
            Assert.Equal(42, stored.EntityIntID);

            presenter.DeleteFavouriteEntity(stored);
            Assert.Empty(ServiceStore.FavouriteEntities);
        }

        [Fact]
        public void AFailedInsertOrAStaleDeleteIsReportedAndLeavesTheStoreAsItWas()
        {
            TopFramePresenter presenter = NewPresenter();
            var favourite = new FavouriteEntity { FirmIntID = 1, EntityType = EntityType.Client, EntityIntID = 42, CreatedBy = "u" };
            presenter.InsertFavouriteEntity(favourite);
            // The first insert succeeds, so the store now holds exactly this record, which the
            // rest of the test compares against.
            FavouriteEntity stored = ServiceStore.FavouriteEntities.Single();
            var traced = new StringWriter();
            var listener = new TextWriterTraceListener(traced);
            // Trace.Listeners is shared by the whole process, so the listener is removed in
            // finally even when an assertion fails.
            Trace.Listeners.Add(listener);
            try
            {
                // The same favourite is inserted again; the test expects this to be reported
                // through Trace instead of throwing.
                presenter.InsertFavouriteEntity(favourite);
                // The delete carries the stored ID but a timestamp the test chose itself, and the
                // test expects it to be rejected.
                presenter.DeleteFavouriteEntity(new FavouriteEntity { FavouriteIntID = stored.FavouriteIntID, Timestamp = new byte[] { 9 } });

                // Flushing makes sure all traced text is in the StringWriter before it is
                // searched.
                listener.Flush();
                Assert.Contains(Melrilix.Document.Ui.Resources.Central.TopFrame_Msg_AddFavoriteEntityFailed, traced.ToString());
                Assert.Contains(Melrilix.Document.Ui.Resources.Central.TopFrame_Msg_DeleteFavoriteEntityFailed, traced.ToString());
                // Assert.Same proves that the original stored object is still the only entry.
                Assert.Same(stored, Assert.Single(ServiceStore.FavouriteEntities));
            }
            finally
            {
                Trace.Listeners.Remove(listener);
            }
        }

        [Fact]
        public void TheLastTopFrameBuiltServesIFavouriteServiceForItsViewWithTheUsersPermissions()
        {
            SecurityHelper.GrantedPermissions.Add(Permissions.RecycleBinView.Instance());
            NewPresenter();
            TopFramePresenter last = NewPresenter();

            IFavouriteService service = _root.Services.Get<IFavouriteService>();
            var favourite = new FavouriteEntity { EntityIntID = 5 };
            service.AddFavorite(favourite);
            service.SetEnableDisableDeleteFavorite(true);

            Assert.Same(last, service);
            Assert.Same(favourite, _view.Added);
            Assert.True(_view.DeleteEnabled);
            Assert.Equal((true, false), (_view.CanViewRecycleBin, _view.CanViewReport));
        }

        /// <summary>The top frame's view, without WPF.</summary>
        private sealed class FakeTopFrame : ITopFrame
        {
            public bool CanViewRecycleBin;
            public bool CanViewReport;
            public FavouriteEntity Added;
            public bool DeleteEnabled;

            /// <summary>
            /// The advanced-search flag is ignored because no test checks it.
            /// </summary>
            public void ApplyPermissions(bool canViewRecycleBin, bool canViewReport, bool canViewAdvancedSearch)
            {
                CanViewRecycleBin = canViewRecycleBin;
                CanViewReport = canViewReport;
            }

            /// <summary>
            /// The overloads left empty are calls the tests never assert on.
            /// </summary>
            public void SetSelectedFavoriteEntity(DocumentSearchResult document)
            {
            }

            public void SetSelectedFavoriteEntity(FavouriteEntity favoriteEntity)
            {
            }

            public void SetSelectedEntity(FavouriteEntity favoriteEntity)
            {
            }

            public void AddFavorite(FavouriteEntity favoriteEntity)
            {
                Added = favoriteEntity;
            }

            public void RemoveFavorite(FavouriteEntity favoriteEntity)
            {
            }

            public void SetEnableDisableDeleteFavorite(bool isEnableDeleteFavorite)
            {
                DeleteEnabled = isEnableDeleteFavorite;
            }
        }
    }
}
