/*
 * Tests the pending approval presenter and ProcessPendingApprovalManager against uploads seeded in
 * the static ServiceStore. The constructor resets the store, signs in a reviewer and builds the
 * presenter through the work item. That way, event topics fired on the work item reach the
 * presenter and, through it, the fake view. Pending adds a file to the store's pending approval
 * documents and returns the same object, so tests can read back fields changed on it. Dispose also
 * clears FileUploadHelper's static distributed-storage flag with the other shared state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MELRILIX.Document.UI.Common.UIClasses;
using MELRILIX.Document.UI.DocumentCentral.UIClasses;
using MELRILIX.Document.UI.DocumentCentral.Views;
using MELRILIX.Pfx.Document.Services.AdminService;
using MELRILIX.Pfx.Document.Services.FileService;
using MELRILIX.Pfx.Services.InMemory;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Utility;
using Xunit;

namespace MELRILIX.Document.UI.DocumentCentral.Tests
{
    /// <summary>
    /// Pending approval: the tab's presenter (built as the view's [CreateNew] presenter would be) and the manager
    /// behind its menu and the Process Pending Files dialog, against uploads in the service store.
    /// </summary>
    public class PendingApprovalTests : IDisposable
    {
        private readonly WorkItem workItem = new WorkItem();
        private readonly FakePendingApprovalView view = new FakePendingApprovalView();
        private readonly PendingApprovalPresenter presenter;

        public PendingApprovalTests()
        {
            ServiceStore.Clear();
            DocumentHelper.SignedInUser = new User { UserIntID = 5, UserGuid = Guid.NewGuid(), FirmIntID = 1, EmailAddress = "reviewer@firm.example" };
            // Built through AddNew, as the view's [CreateNew] presenter would be, so its event
            // subscriptions are wired to this work item.
            this.presenter = this.workItem.Items.AddNew<PendingApprovalPresenter>();
            this.presenter.View = this.view;
        }

        public void Dispose()
        {
            ServiceStore.Clear();
            DocumentHelper.SignedInUser = null;
            FileUploadHelper.IsDocumentDistributedStorageEnabled = false;
        }

        [Fact]
        public void RejectingWithAReasonTakesTheFileOutOfThePendingList()
        {
            FileSearchResult letter = Pending(7, "Smith portal", "letter.pdf");
            FileSearchResult invoice = Pending(7, "Smith portal", "invoice.pdf");
            // Two files on portal 7 and one on portal 9. After one Smith file is rejected, portal
            // 7 should hold one file and there should still be two portals.
            Pending(9, "Jones portal", "return.pdf");

            this.presenter.ApproveDocument(letter, FileApprovalProcess.Reject, "Wrong year", null);

            var portals = this.presenter.GetPendingApprovalDocuments();
            var smith = portals.Single(p => p.ID == 7);
            Assert.Equal(new[] { invoice.FileGuid }, smith.FileSearchResultList.Select(f => f.FileGuid));
            // FileCount follows what remains: 2 uploads minus 1 rejected gives 1.
            Assert.Equal(1, smith.FileCount);
            Assert.Equal(2, portals.Count);
        }

        [Fact]
        public void PortalsAreGroupedWithTheirDatesAndTheUploaderMovesToSourceAppForAFirstUploadNotReviewed()
        {
            FileSearchResult first = Pending(7, "Smith portal", "a.pdf", new DateTime(2024, 1, 1));
            // This file has a ReviewedUser but no ReviewedOn, so the value is expected to move to
            // SourceAppInfo and ReviewedUser to become empty. The reviewed file below, which has
            // ReviewedOn, keeps its reviewer and gets an empty SourceAppInfo.
            first.ReviewedUser = "TaxApp";
            FileSearchResult reviewed = Pending(7, "Smith portal", "b.pdf", new DateTime(2024, 1, 5));
            reviewed.ReviewedUser = "reviewer@firm.example";
            reviewed.ReviewedOn = new DateTime(2024, 1, 6);

            var smith = this.presenter.GetPendingApprovalDocuments().Single();

            // Oldest and latest are the earliest and latest ModifiedDate of the portal's files.
            // The later ReviewedOn of b is not used.
            Assert.Equal(new DateTime(2024, 1, 1), smith.OldestFileApprovalRequestDateTime);
            Assert.Equal(new DateTime(2024, 1, 5), smith.LatestFileApprovalRequestDateTime);
            FileSearchResult a = smith.FileSearchResultList.Single(f => f.FileName == "a.pdf");
            FileSearchResult b = smith.FileSearchResultList.Single(f => f.FileName == "b.pdf");
            Assert.Equal(("TaxApp", string.Empty), (a.SourceAppInfo, a.ReviewedUser));
            Assert.Equal((string.Empty, "reviewer@firm.example"), (b.SourceAppInfo, b.ReviewedUser));
        }

        [Fact]
        public void AStepOnAFileNoLongerWaitingIsReportedNotThrown()
        {
            // This file is never added to the store, so nothing is pending for it. The test only
            // requires that no exception escapes and no file is created.
            FileSearchResult gone = new FileSearchResult { FileGuid = Guid.NewGuid(), PortalIntID = 7, FileName = "gone.pdf" };

            this.presenter.ApproveDocument(gone, FileApprovalProcess.Approve, string.Empty, null);

            Assert.Empty(ServiceStore.Files);
        }

        [Fact]
        public void TheDocumentTopicsReachTheViewThroughThePresenter()
        {
            FileSearchResult file = Pending(7, "Smith portal", "a.pdf");
            Metadata added = new Metadata { FileGUID = file.FileGuid };

            // Fired globally on the presenter's work item. The presenter is expected to pass each
            // event's own args object to the view's matching method.
            this.workItem.EventTopics["DocumentApproved"].Fire(this, new PendingApprovalEventArgs { Entity = file, ApprovalProcess = FileApprovalProcess.Approve }, this.workItem, PublicationScope.Global);
            this.workItem.EventTopics["DocumentAdded"].Fire(this, new DataEventArgs<Metadata>(added), this.workItem, PublicationScope.Global);

            Assert.Same(file, this.view.Approved.Single().Entity);
            Assert.Same(added, this.view.Added.Single().Data);
        }

        [Fact]
        public void PendingFilesSortThoseWithAClassNoLongerListedTogetherAndFirst()
        {
            // The comparer knows only class 1. Two unlisted ids compare equal (0), and an unlisted
            // id sorts before a listed one in either order: Compare(5, 1) is -1 and Compare(1, 5)
            // is 1.
            var byClass = new ClassSortComparer(new FileClassList { new FileClass { ClassIntID = 1, Name = "Tax" } });

            Assert.Equal(0, byClass.Compare(5L, 6L));
            Assert.Equal((-1, 1), (byClass.Compare(5L, 1L), byClass.Compare(1L, 5L)));
        }

        [Fact]
        public void TheManagerPutsTheChosenFilesInReviewAndReportsAFileNoLongerWaiting()
        {
            FileSearchResult waiting = Pending(7, "Smith portal", "a.pdf");
            Guid gone = Guid.NewGuid();
            ServiceStore.Users.Add(DocumentHelper.SignedInUser);
            var manager = this.workItem.Items.AddNew<ProcessPendingApprovalManager>();
            var data = new DataForApproval { Entity = new Entity { EntityType = MELRILIX.Pfx.Document.Services.AdminService.EntityType.Client, EntityIntID = 3 }, WorkItem = this.workItem };

            // One waiting file and one guid never seeded. Each file gets its own result, Success
            // for the first and Failure for the second, rather than the whole call failing.
            var results = manager.MarkFilesAsInReview(new[] { new PendingFile { FileGuid = waiting.FileGuid }, new PendingFile { FileGuid = gone } }, data);

            Assert.Equal(Result.Success, results.Single(r => r.FileGuid == waiting.FileGuid).Result);
            Assert.Equal(Result.Failure, results.Single(r => r.FileGuid == gone).Result);
            // The waiting file is expected to get status "R" and the signed-in user's email
            // address as its reviewer.
            Assert.Equal(("R", "reviewer@firm.example"), (waiting.FileStatus, waiting.ReviewedUser));
            // An empty input gives null rather than an empty result list.
            Assert.Null(manager.MarkFilesAsInReview(new PendingFile[0], data));
        }

        /// <summary>
        /// ModifiedDate defaults to now, so tests that don't look at dates need not pass one.
        /// </summary>
        private static FileSearchResult Pending(long portalIntID, string portalName, string fileName, DateTime? modified = null)
        {
            FileSearchResult file = new FileSearchResult
            {
                FileGuid = Guid.NewGuid(),
                FirmIntID = 1,
                PortalIntID = portalIntID,
                PortalName = portalName,
                FileName = fileName,
                FileSize = 10,
                ModifiedDate = modified ?? DateTime.UtcNow,
            };
            ServiceStore.PendingApprovalDocuments.Add(file);
            return file;
        }

        /// <summary>
        /// Records what the presenter forwards from the two document topics, so tests can check
        /// that the same args objects arrived.
        /// </summary>
        private sealed class FakePendingApprovalView : IPendingApproval
        {
            public List<PendingApprovalEventArgs> Approved { get; } = new List<PendingApprovalEventArgs>();

            public List<DataEventArgs<Metadata>> Added { get; } = new List<DataEventArgs<Metadata>>();

            public void ProcessApproveEvent(PendingApprovalEventArgs pae)
            {
                this.Approved.Add(pae);
            }

            public void AddFilesFromShareSafeEvent(DataEventArgs<Metadata> pae)
            {
                this.Added.Add(pae);
            }
        }
    }
}
