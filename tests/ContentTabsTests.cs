/*
 * Tests the presenters behind the content tabs against the in-memory service store. Each test
 * starts from an empty store and a signed-in user 7 of firm 1, and creates its presenters through
 * one WorkItem so their event topics reach each other and a RemovedListener. A FakeTab stands in
 * for the view and records what the presenters push to it, so the assertions read the store, the
 * view and the listener. Dispose empties the store and the user again, because the store is shared
 * by the whole process.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MELRILIX.Document.UI.Common.UIClasses;
using MELRILIX.Document.UI.Common.UIEntities;
using MELRILIX.Document.UI.DocumentCentral.Interface.Entities;
using MELRILIX.Document.UI.DocumentCentral.Views;
using MELRILIX.Pfx.Document.Services.AdminService;
using MELRILIX.Pfx.Document.Services.FileDiscussionService;
using MELRILIX.Pfx.Document.Services.FileService;
using MELRILIX.Pfx.Document.Services.SearchService;
using MELRILIX.Pfx.Services.InMemory;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Utility;
using Xunit;
using FileEntityType = MELRILIX.Pfx.Document.Services.FileService.EntityType;
using SearchEntityType = MELRILIX.Pfx.Document.Services.SearchService.EntityType;

namespace MELRILIX.Document.UI.DocumentCentral.Tests
{
    /// <summary>The content tabs: recent entities, checked-out files, file groups, discussions and the entity file lookup.</summary>
    public class ContentTabsTests : IDisposable
    {
        /// <summary>
        /// One WorkItem per test instance; presenters and listeners added with Items.AddNew are
        /// hooked to its event topics, and topics fired on it reach them.
        /// </summary>
        private readonly WorkItem workItem = new WorkItem();
        /// <summary>
        /// A test may hand this one view to several presenters, so its recorded fields collect
        /// calls from all of them.
        /// </summary>
        private readonly FakeTab view = new FakeTab();

        public ContentTabsTests()
        {
            // The store is process-wide, so rows left by an earlier test would show up here
            // without this.
            ServiceStore.Clear();
            // The tests seed rows with FirmIntID 1 and expect UserIntID 7 on what the presenters
            // send, so both numbers must match this user.
            DocumentHelper.SignedInUser = new User { UserIntID = 7, UserGuid = Guid.NewGuid(), FirmIntID = 1 };
        }

        public void Dispose()
        {
            ServiceStore.Clear();
            // Leaves no signed-in user behind for the next test, which sets its own in its
            // constructor.
            DocumentHelper.SignedInUser = null;
        }

        [Fact]
        public void RemovingRecentEntitiesDeletesThemAndTellsOthersOfTheClientRowsOnly()
        {
            // Seeds three recent entities: clients 10 and 30 and staff member 20.
            ServiceStore.RecentFilesOfSignedInUser.Add(new DocumentEntity { FirmIntID = 1, EntityIntID = 10, EntityType = FileEntityType.Client, ResultType = ResultType.Recent });
            ServiceStore.RecentFilesOfSignedInUser.Add(new DocumentEntity { FirmIntID = 1, EntityIntID = 20, EntityType = FileEntityType.Staff, ResultType = ResultType.Recent });
            ServiceStore.RecentFilesOfSignedInUser.Add(new DocumentEntity { FirmIntID = 1, EntityIntID = 30, EntityType = FileEntityType.Client, ResultType = ResultType.Recent });
            var listener = workItem.Items.AddNew<RemovedListener>();
            var presenter = workItem.Items.AddNew<RecentEntitiesPresenter>();
            presenter.View = view;

            // Removes client 10 and staff 20. The test expects the store to keep only 30, the
            // RecentEntitiesRemoved topic to carry only client 10, and the view to get both 10 and
            // 20, each stamped with user 7.
            presenter.DeleteRecentEntity(new List<DocumentEntity>
            {
                new DocumentEntity { FirmIntID = 1, EntityIntID = 10, EntityType = FileEntityType.Client },
                new DocumentEntity { FirmIntID = 1, EntityIntID = 20, EntityType = FileEntityType.Staff }
            });

            Assert.Equal(new long[] { 30 }, ServiceStore.RecentFilesOfSignedInUser.Select(e => e.EntityIntID));
            Assert.Equal(new long[] { 10 }, listener.Removed.Select(e => e.EntityIntID));
            Assert.Equal(new long[] { 10, 20 }, view.RemovedRecent.Select(r => r.EntityIntID));
            Assert.All(view.RemovedRecent, r => Assert.Equal(7, r.UserIntID));
        }

        [Fact]
        public void AFailedRemovalKeepsTheRowsAndRaisesNothing()
        {
            var listener = workItem.Items.AddNew<RemovedListener>();
            var presenter = workItem.Items.AddNew<RecentEntitiesPresenter>();
            presenter.View = view;
            // With no signed-in user, the removal is expected to fail, so neither the topic nor
            // the view call may happen.
            DocumentHelper.SignedInUser = null;

            presenter.DeleteRecentEntity(new List<DocumentEntity> { new DocumentEntity { EntityIntID = 10, EntityType = FileEntityType.Client } });

            // Removed is set only by OnRemoved, so null here means the topic was never raised.
            Assert.Null(listener.Removed);
            Assert.Null(view.RemovedRecent);
        }

        [Fact]
        public void TheListsRefreshWhenADocumentCentralContextMenuOperationCompletes()
        {
            var recent = workItem.Items.AddNew<RecentEntitiesPresenter>();
            recent.View = view;
            var checkedOut = workItem.Items.AddNew<CheckedOutFilesPresenter>();
            var checkedOutView = new FakeTab();
            checkedOut.View = checkedOutView;

            // Fires both completion topics globally. The DocumentCentral topic is expected to
            // refresh the recent list once. The CheckIn completion is expected to refresh the
            // checked-out view once and hand it the StateInfo.
            workItem.EventTopics["DocumentCentralContextMenuOperationCompleted"].Fire(this, new DataEventArgs<StateInfo>(new StateInfo()), workItem, PublicationScope.Global);
            workItem.EventTopics["ContextMenuOperationCompleted"].Fire(this, new DataEventArgs<StateInfo>(new StateInfo { MenuOperation = ContextMenuOperations.CheckIn }), workItem, PublicationScope.Global);

            Assert.Equal(1, view.Refreshed);
            Assert.Equal(1, checkedOutView.Refreshed);
            Assert.Equal(ContextMenuOperations.CheckIn, checkedOutView.Completed.MenuOperation);
        }

        [Fact]
        public void EachTabReadsTheGridLayoutItsViewSaves()
        {
            using (var search = new SearchServiceClient("SearchServiceEndpoint"))
            {
                // Saves one layout per page for firm 1 and user 7. Single() below throws unless
                // each presenter returns exactly one layout, so each must keep only its own page.
                foreach (var page in new[] { GridLayoutPages.RecentEntities, GridLayoutPages.Checkout, GridLayoutPages.FileGroups, GridLayoutPages.DiscussionsList, GridLayoutPages.PendingApproval, GridLayoutPages.ManagedFilesShareSafe })
                {
                    search.UpdateSearchGridLayout(new SearchGridLayout { FirmIntID = 1, UserIntID = 7, GridLayoutPage = page });
                }
            }

            var layouts = new[]
            {
                workItem.Items.AddNew<RecentEntitiesPresenter>().GetUserSearchDetails(),
                workItem.Items.AddNew<CheckedOutFilesPresenter>().GetUserSearchDetails(),
                workItem.Items.AddNew<FileGroupsPresenter>().GetUserSearchDetails(),
                workItem.Items.AddNew<DiscussionsPresenter>().GetUserSearchDetails(),
                workItem.Items.AddNew<PendingApprovalPresenter>().GetUserSearchDetails(),
                workItem.Items.AddNew<ShareSafePresenter>().GetUserSearchDetails()
            };

            // The layouts array follows the page array, so position i must hold page i: the recent
            // tab reads RecentEntities, the checked-out tab reads Checkout, and so on.
            Assert.Equal(new[] { GridLayoutPages.RecentEntities, GridLayoutPages.Checkout, GridLayoutPages.FileGroups, GridLayoutPages.DiscussionsList, GridLayoutPages.PendingApproval, GridLayoutPages.ManagedFilesShareSafe },
                layouts.Select(l => l.SearchGridLayoutInfo.Single().GridLayoutPage));
        }

        [Fact]
        public void FileGroupsAreCreatedRenamedAndDeleted()
        {
            var presenter = workItem.Items.AddNew<FileGroupsPresenter>();
            presenter.View = view;

            var group = new FileGroup { FirmIntID = 1, Name = "Audit" };
            // The test expects AddFileGroup to write the new FileGroupIntID back onto the object
            // passed in.
            presenter.AddFileGroup(group);
            FileGroup stored = presenter.GetFileGroupsByFirm().Single();
            Assert.Equal(group.FileGroupIntID, stored.FileGroupIntID);

            // The rename carries the Timestamp just read; the next test shows that a stale
            // Timestamp blocks the change.
            presenter.UpdateFileGroup(new FileGroup { FileGroupIntID = stored.FileGroupIntID, FirmIntID = 1, Name = "Audit 2020", Timestamp = stored.Timestamp });
            Assert.Equal("Audit 2020", presenter.GetFileGroupsByFirm().Single().Name);

            presenter.DeleteFileGroup(presenter.GetFileGroupsByFirm().Single());
            Assert.Empty(presenter.GetFileGroupsByFirm());
        }

        [Fact]
        public void AFileGroupChangedSinceItWasReadIsNeitherRenamedNorDeleted()
        {
            var presenter = workItem.Items.AddNew<FileGroupsPresenter>();
            presenter.View = view;
            presenter.AddFileGroup(new FileGroup { FirmIntID = 1, Name = "Audit" });
            FileGroup read = presenter.GetFileGroupsByFirm().Single();
            // This first rename carries the freshly read Timestamp and succeeds, turning the name
            // to Tax.
            presenter.UpdateFileGroup(new FileGroup { FileGroupIntID = read.FileGroupIntID, Name = "Tax", Timestamp = read.Timestamp });

            // Both of these still carry the Timestamp read before the rename. The test expects
            // both to be refused, so the group survives and keeps the name Tax.
            presenter.UpdateFileGroup(new FileGroup { FileGroupIntID = read.FileGroupIntID, Name = "Stale", Timestamp = read.Timestamp });
            presenter.DeleteFileGroup(read);

            Assert.Equal("Tax", presenter.GetFileGroupsByFirm().Single().Name);
        }

        [Fact]
        public void TheDiscussionsListIsTheUsersDiscussions()
        {
            ServiceStore.DiscussionsOfSignedInUser.Add(new FileDiscussion { ThreadID = 3 });
            // Thread 5 is closed but is still expected in the list, so ClosedFlg does not filter
            // it out.
            ServiceStore.DiscussionsOfSignedInUser.Add(new FileDiscussion { ThreadID = 5, ClosedFlg = true });
            var presenter = workItem.Items.AddNew<DiscussionsPresenter>();
            presenter.View = view;

            Assert.Equal(new long[] { 3, 5 }, presenter.GetDiscussionListByUser().Select(d => d.ThreadID));
        }

        [Fact]
        public void TheEntityFileLookupFindsTheEntitysDocumentsAndNeverNull()
        {
            // Two documents of client entities 10 and 11, with the entity type held as the string
            // "C". A lookup by SearchEntityType.Client and 10 is expected to return only the
            // first.
            ServiceStore.SearchDocuments.Add(new DocumentSearchResult { FileGuid = Guid.NewGuid(), EntityType = "C", EntityIntID = 10 });
            ServiceStore.SearchDocuments.Add(new DocumentSearchResult { FileGuid = Guid.NewGuid(), EntityType = "C", EntityIntID = 11 });
            var presenter = workItem.Items.AddNew<EntityFileLookupPreasenter>();
            presenter.View = view;

            Assert.Equal(new long[] { 10 }, presenter.GetAllDocumentSearchResultListByEntity(SearchEntityType.Client, 10).Select(d => d.EntityIntID));
            // Without a user, the lookup is expected to fail into an empty list. Assert.Empty
            // throws on null, so this also checks that null is never returned.
            DocumentHelper.SignedInUser = null;
            Assert.Empty(presenter.GetAllDocumentSearchResultListByEntity(SearchEntityType.Client, 10));
        }

        [Fact]
        public void ViewingARecentEntitysFilesNamesTheSameKindOfEntityToTheFileList()
        {
            var listener = workItem.Items.AddNew<RemovedListener>();
            var presenter = workItem.Items.AddNew<RecentEntitiesPresenter>();
            presenter.View = view;

            // Each entity's FileService type is expected to arrive on EntityViewAllFilesClicked as
            // the SearchService type of the same kind, with its ID unchanged.
            presenter.LoadFileList(new DocumentEntity { EntityIntID = 10, EntityType = FileEntityType.Client }, false);
            presenter.LoadFileList(new DocumentEntity { EntityIntID = 20, EntityType = FileEntityType.Staff }, false);

            Assert.Equal(new[] { SearchEntityType.Client, SearchEntityType.Staff }, listener.Viewed.Select(d => d.EntityType));
            Assert.Equal(new long[] { 10, 20 }, listener.Viewed.Select(d => d.EntityIntID));
        }

        /// <summary>Listens to the RecentEntitiesRemoved and EntityViewAllFilesClicked topics as the other lists do.</summary>
        public class RemovedListener
        {
            /// <summary>
            /// Stays null until RecentEntitiesRemoved arrives; the tests read null as "never
            /// raised".
            /// </summary>
            public List<DocumentEntity> Removed { get; private set; }

            /// <summary>
            /// Starts empty and grows by one entry per EntityViewAllFilesClicked, in the order the
            /// topics are fired.
            /// </summary>
            public List<EntityViewAllFilesDetail> Viewed { get; } = new List<EntityViewAllFilesDetail>();

            /// <summary>
            /// The event broker calls this method because the listener is created with Items.AddNew
            /// on the test's WorkItem.
            /// </summary>
            [EventSubscription("EntityViewAllFilesClicked")]
            public void OnViewAllFiles(object sender, DataEventArgs<EntityViewAllFilesDetail> e)
            {
                Viewed.Add(e.Data);
            }

            [EventSubscription("RecentEntitiesRemoved")]
            public void OnRemoved(object sender, DataEventArgs<List<DocumentEntity>> e)
            {
                // Replaces rather than appends, so only the last removal raised is kept.
                Removed = e.Data;
            }
        }

        /// <summary>Stands for the WPF tab views.</summary>
        private class FakeTab : IRecentEntities, ICheckedOutFiles, IFileGroups, IDiscussions, IEntityFileLookup
        {
            /// <summary>
            /// Null until RemoveRecentEntityList is called.
            /// </summary>
            public RecentEntitiesList RemovedRecent;
            /// <summary>
            /// Holds the StateInfo from whichever completion callback ran last.
            /// </summary>
            public StateInfo Completed;
            /// <summary>
            /// Counts Refresh calls, so a test can tell one refresh from several.
            /// </summary>
            public int Refreshed;

            /// <summary>
            /// The remaining members do nothing, because no test checks them.
            /// </summary>
            public void ShowList(DocumentEntityList resultList) { }
            public void ShowList(FileDiscussionList resultList) { }
            public void ContextMenu_OperationCompleted(StateInfo completedStateInfo) { Completed = completedStateInfo; }
            public void ContextMenu_OperationComplete(StateInfo stateInfo) { Completed = stateInfo; }
            public void AddItem(DocumentEntity documentEntity) { }
            public void Refresh() { Refreshed++; }
            public void RemoveRecentEntityItem(MELRILIX.Pfx.Document.Services.FileService.RecentEntities recentEntity) { }
            public void RemoveRecentEntityList(RecentEntitiesList recentEntityList) { RemovedRecent = recentEntityList; }
        }
    }
}
