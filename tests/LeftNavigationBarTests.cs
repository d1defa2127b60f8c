/*
 * Tests drive the left navigation bar's presenter against the in-memory ServiceStore. The
 * presenter is built through a CompositeUI work item, and FileListListener is added to the same
 * work item, which is how it receives the entity selection events the presenter publishes.
 * ServiceStore and DocumentHelper.SignedInUser are static, so the constructor resets both before
 * each test and Dispose resets them after. A fake view stands in for the WPF bar and holds the
 * DocumentCentralSettings the presenter writes the selection into. FavoriteEntityHelper's static
 * mapping from codes to types and display order is checked on its own.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using MELRILIX.Document.UI.Common.UIClasses;
using MELRILIX.Document.UI.Common.UIEntities;
using MELRILIX.Document.UI.DocumentCentral.Interface.Entities;
using MELRILIX.Document.UI.DocumentCentral.Views;
using MELRILIX.Pfx.Document.Services.AdminService;
using MELRILIX.Pfx.Document.Services.FileService;
using MELRILIX.Pfx.Document.Services.SearchService;
using MELRILIX.Pfx.Services.InMemory;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Utility;
using Xunit;
using Central = Melrilix.Document.Ui.Resources.Central;
using EntityType = MELRILIX.Pfx.Document.Services.SearchService.EntityType;
using FileEntityType = MELRILIX.Pfx.Document.Services.FileService.EntityType;

namespace MELRILIX.Document.UI.DocumentCentral.Tests
{
    /// <summary>The left navigation bar: its presenter built by the work item, favourites typed through FavoriteEntityHelper.</summary>
    public class LeftNavigationBarTests : IDisposable
    {
        /// <summary>
        /// Presenter and listener are both added to this one work item, which is how
        /// FileListListener's subscriptions receive the presenter's events in the first test.
        /// </summary>
        private readonly WorkItem _workItem = new WorkItem();
        private readonly FakeBar _view = new FakeBar();

        public LeftNavigationBarTests()
        {
            // The store and signed-in user are static, so each test starts from scratch. FirmIntID
            // 1 and UserIntID 7 match the ids the tests seed and query with, such as
            // GetSavedSearches(1, 7).
            ServiceStore.Clear();
            DocumentHelper.SignedInUser = new User { UserIntID = 7, UserGuid = Guid.NewGuid(), FirmIntID = 1 };
        }

        public void Dispose()
        {
            ServiceStore.Clear();
            DocumentHelper.SignedInUser = null;
        }

        /// <summary>
        /// AddNew builds the presenter through the work item before the view is assigned. Every
        /// presenter in this class shares the one FakeBar.
        /// </summary>
        private LeftNavigationBarPresenter NewPresenter()
        {
            LeftNavigationBarPresenter presenter = _workItem.Items.AddNew<LeftNavigationBarPresenter>();
            presenter.View = _view;
            return presenter;
        }

        /// <summary>
        /// Returns everything written to Trace while the action runs, which is how tests see
        /// failures the presenter reports instead of throwing. Flush is needed because
        /// TextWriterTraceListener can buffer. The finally removes the listener even if the action
        /// throws, so it can't collect output from other tests.
        /// </summary>
        private static string Traced(Action action)
        {
            var traced = new StringWriter();
            var listener = new TextWriterTraceListener(traced);
            Trace.Listeners.Add(listener);
            try
            {
                action();
                listener.Flush();
                return traced.ToString();
            }
            finally
            {
                Trace.Listeners.Remove(listener);
            }
        }

        [Fact]
        public void SelectingAnEntityOrFoldersTellsTheFileListAndKeepsTheSelectionInTheSettings()
        {
            var fileList = _workItem.Items.AddNew<FileListListener>();
            LeftNavigationBarPresenter presenter = NewPresenter();
            Guid first = Guid.NewGuid(), second = Guid.NewGuid();

            // The single-entity overload is expected to publish on EntityChanged, and the
            // listener's captured detail must carry the id, type, folder guid and name passed
            // here.
            presenter.InvokeEntityChangedEvent(FileEntityType.Client, 42, first, "Acme");
            Assert.Equal((42L, FileEntityType.Client, (Guid?)first, "Acme"),
                (fileList.Entity.EntityIntID, fileList.Entity.EntityType, fileList.Entity.FolderGUID, fileList.Entity.DocumentOrFolderName));

            // An Add change for entity 42 in folder first is expected to store 42 as the selected
            // entity and the folder guid string as the selected folder list.
            presenter.InvokeEntityChangedEvent(Change(EntityChangeAction.Add, 42, first));
            Assert.Equal((42L, first.ToString()), (_view.DocumentCentralSettings.SelectedEntityIntID, _view.DocumentCentralSettings.SelectedFolderGuids));
            // entityChangeDetail is static and is seeded with a comma-terminated list of both
            // guids, so the Delete below has a guid to remove. Afterwards only the second guid and
            // its trailing comma should remain.
            LeftNavigationBarPresenter.entityChangeDetail = first + "," + second + ",";
            presenter.InvokeEntityChangedEvent(Change(EntityChangeAction.Delete, 42, first));

            Assert.Equal(second + ",", _view.DocumentCentralSettings.SelectedFolderGuids);
            // The multiple-change overload is expected to publish on MutipleEntityChanged, and the
            // listener keeps only the latest, so it holds the Delete.
            Assert.Equal(EntityChangeAction.Delete, fileList.Changes.Actions.Single().Action);
        }

        [Fact]
        public void FavouritesInsertedThroughThePresenterAreReadBackAndADuplicateIsAnswered()
        {
            LeftNavigationBarPresenter presenter = NewPresenter();
            var favourite = new FavouriteEntity { FirmIntID = 1, EntityType = EntityType.Client, EntityIntID = 42, CreatedBy = "u", EntityDisplayName = "Acme" };

            // The first insert returns an empty list, meaning nothing was rejected. Inserting the
            // same favourite again returns one entry, the duplicate, and the store still holds
            // just one favourite, with id 42.
            Assert.Empty(presenter.InsertFavouriteEntityList(new FavouriteEntityList { favourite }));
            Assert.Single(presenter.InsertFavouriteEntityList(new FavouriteEntityList { favourite }));

            Assert.Equal(42, Assert.Single(presenter.GetFavouriteEntites()).EntityIntID);
        }

        [Fact]
        public void ASavedSearchIsDeletedOnlyWhileNoOneElseChangedIt()
        {
            // Both saved searches carry timestamp {1}. A delete is expected to succeed only when
            // the timestamp passed matches the stored one.
            ServiceStore.SavedSearches.Add(new SavedSearch { SavedSearchIntID = 1, UserIntID = 7, Timestamp = new byte[] { 1 } });
            ServiceStore.SavedSearches.Add(new SavedSearch { SavedSearchIntID = 2, UserIntID = 7, Timestamp = new byte[] { 1 } });
            LeftNavigationBarPresenter presenter = NewPresenter();

            presenter.DeleteSavedSearch(1, new byte[] { 1 });
            // Search 2 is deleted with the mismatched timestamp {9}. The failure message must show
            // up in the trace rather than as an exception, and only search 2 may remain, since
            // search 1 was deleted with a matching timestamp.
            string traced = Traced(() => presenter.DeleteSavedSearch(2, new byte[] { 9 }));

            Assert.Contains(Central.LeftNavBar_Msg_DeleteSaveSearchFailed, traced);
            Assert.Equal(new long[] { 2 }, presenter.GetSavedSearches(1, 7).SavedSearches.Select(s => s.SavedSearchIntID));
        }

        [Fact]
        public void RefreshingAListReadsTheRecentEntitiesOfItsKindAndListOptionsAreSaved()
        {
            // Three recent entities of different types; each ResultType asked for is expected to
            // return only the entity of the matching FileEntityType.
            ServiceStore.RecentStaffsClientsOfSignedInUser.Add(new RecentStaffClientEntity { EntityIntID = 1, EntityType = FileEntityType.Client });
            ServiceStore.RecentStaffsClientsOfSignedInUser.Add(new RecentStaffClientEntity { EntityIntID = 2, EntityType = FileEntityType.NonClient });
            ServiceStore.RecentStaffsClientsOfSignedInUser.Add(new RecentStaffClientEntity { EntityIntID = 3, EntityType = FileEntityType.BusinessUnit, EntityID = "BU" });
            LeftNavigationBarPresenter presenter = NewPresenter();

            StaffClientFolderEntity nonClient = Assert.Single(presenter.GetRecentlyAccessedClientsStaffs(ResultType.NonClient));
            StaffClientFolderEntity unit = Assert.Single(presenter.GetRecentlyAccessedClientsStaffs(ResultType.BusinessUnit));
            presenter.UpdateListOptionState(ListOptionState.Client | ListOptionState.Staff);

            // The non-client row must carry the presenter's _nonClientImage. The business unit's
            // EntityID must be its EntityIntID as text ("3"), not the stored "BU".
            Assert.Equal((2L, presenter._nonClientImage), (nonClient.EntityIntID, nonClient.EntityImage));
            Assert.Equal("3", unit.EntityID);
            // The combined flags passed to UpdateListOptionState must land unchanged in the
            // signed-in user's stored list option state.
            Assert.Equal(ListOptionState.Client | ListOptionState.Staff, ServiceStore.ListOptionStateOfSignedInUser);
        }

        [Fact]
        public void FavouriteCodesMapToTheirTypeAndUnknownOrLowerCaseCodesFallBackToFolder()
        {
            // B maps to Client, C to Company and N to Security. A lower-case code and null both
            // fall back to Folder.
            Assert.Equal(EntityType.Client, FavoriteEntityHelper.GetEntityType("B"));
            Assert.Equal(EntityType.Company, FavoriteEntityHelper.GetEntityType("C"));
            Assert.Equal(EntityType.Security, FavoriteEntityHelper.GetEntityType("N"));
            Assert.Equal(EntityType.Folder, FavoriteEntityHelper.GetEntityType("s"));
            Assert.Equal(EntityType.Folder, FavoriteEntityHelper.GetEntityType(null));
        }

        [Fact]
        public void FilesSortInTheOGSlotAndTypesWithoutASlotSortWithFolders()
        {
            // The type for code O sorts in the OG slot and Staff sorts in its own slot. Client,
            // which has no slot, sorts with Folder.
            Assert.Equal(FavouriteEntityDisplayOrder.OG, FavoriteEntityHelper.GetDisplayOrder(FavoriteEntityHelper.GetEntityType("O")));
            Assert.Equal(FavouriteEntityDisplayOrder.Staff, FavoriteEntityHelper.GetDisplayOrder(EntityType.Staff));
            Assert.Equal(FavouriteEntityDisplayOrder.Folder, FavoriteEntityHelper.GetDisplayOrder(EntityType.Client));
        }

        /// <summary>
        /// Wraps a single action on one entity and folder in the multiple-change detail that the
        /// presenter's other overload takes.
        /// </summary>
        private static MultipleEntityChangedDetail Change(EntityChangeAction action, long entityIntID, Guid folder)
        {
            return new MultipleEntityChangedDetail
            {
                Actions = new List<EntityChangedAction>
                {
                    new EntityChangedAction { Action = action, EntityChangedDetail = new EntityChangedDetail { EntityIntID = entityIntID, FolderGUID = folder } }
                }
            };
        }

        /// <summary>Listens to the selection topics as the file list does.</summary>
        public class FileListListener
        {
            public EntityChangedDetail Entity { get; private set; }

            public MultipleEntityChangedDetail Changes { get; private set; }

            /// <summary>
            /// Topic names must match the presenter's publications exactly, including the spelling
            /// MutipleEntityChanged.
            /// </summary>
            [EventSubscription("EntityChanged")]
            public void OnEntityChanged(object sender, DataEventArgs<EntityChangedDetail> e)
            {
                Entity = e.Data;
            }

            [EventSubscription("MutipleEntityChanged")]
            public void OnMultipleEntityChanged(object sender, DataEventArgs<MultipleEntityChangedDetail> e)
            {
                Changes = e.Data;
            }
        }

        /// <summary>The bar's view, without WPF.</summary>
        private sealed class FakeBar : ILeftNavigationBar
        {
            /// <summary>
            /// FavouritesLoaded counts LoadFavorites calls, and SelectedForDelete is what
            /// GetSelectedEntityItemForDelete hands back.
            /// </summary>
            public int FavouritesLoaded;
            public FavouriteEntity SelectedForDelete;

            /// <summary>
            /// The presenter writes the selected entity and folder guids into this settings object,
            /// and the first test reads them back from it.
            /// </summary>
            public DocumentCentralSettings DocumentCentralSettings { get; } = new DocumentCentralSettings();

            public FavouriteEntity GetSelectedEntityItemForDelete()
            {
                return SelectedForDelete;
            }

            public void LoadFavorites()
            {
                FavouritesLoaded++;
            }
        }
    }
}
