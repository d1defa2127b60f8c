/*
 * Tests the Share Safe presenter and ShareSafeManager against files seeded in the static
 * ServiceStore. Active files are keyed to a sender guid and incoming files to a list of recipient
 * guids. The constructor resets the store, signs in one user and builds the presenter on a work
 * item, so the DocumentAdded topic reaches the fake view. The manager is created with new and
 * disposed after use. Downloads are checked in LocalCacheManager's drafts folder, and a
 * clarification request goes through a PendingApprovalPresenter created directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ELDETEC.Axcess.Document.Common.Models;
using MELRILIX.Document.UI.Common.UIClasses;
using MELRILIX.Document.UI.DocumentCentral.UIClasses;
using ShareSafeFileView = ELDETEC.Axcess.Document.Common.Models.ShareSafeFileView;
using MELRILIX.Pfx.Document.Services.AdminService;
using MELRILIX.Pfx.Document.Services.FileService;
using MELRILIX.Pfx.Services.InMemory;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Utility;
using Xunit;

namespace MELRILIX.Document.UI.DocumentCentral.Tests
{
    /// <summary>The Share Safe tab: active files sent through Share Safe, files received through it, and its manager.</summary>
    public class ShareSafeTests : IDisposable
    {
        private readonly User _user = new User { UserIntID = 7, UserGuid = Guid.NewGuid(), FirmIntID = 1 };
        private readonly WorkItem _workItem = new WorkItem();
        private readonly FakeShareSafeView _view = new FakeShareSafeView();
        private readonly ShareSafePresenter _presenter;

        public ShareSafeTests()
        {
            ServiceStore.Clear();
            DocumentHelper.SignedInUser = _user;
            _presenter = _workItem.Items.AddNew<ShareSafePresenter>();
            _presenter.View = _view;
        }

        public void Dispose()
        {
            ServiceStore.Clear();
            DocumentHelper.SignedInUser = null;
        }

        [Fact]
        public void ActiveFilesSentByTheUserComeBackNewestFirstAndAnExpiredFileLeavesThem()
        {
            // Sizes of 1 and 1025 bytes are expected back as 1 and 2, that is, bytes rounded up to
            // whole kilobytes. The downloaded flags come back as "Yes" and "No".
            ShareSafeFileMetadata older = AddActiveFile("older.pdf", _user.UserGuid, 1, new DateTime(2024, 1, 1), true);
            ShareSafeFileMetadata newer = AddActiveFile("newer.pdf", _user.UserGuid, 1025, new DateTime(2024, 2, 1), false);
            // Sent by another user, so it's left out of the Sender view but counted in the All
            // view, which holds 3 files.
            AddActiveFile("other.pdf", Guid.NewGuid(), 10, new DateTime(2024, 3, 1), false);

            ShareSafeMetadataInfoList mine = _presenter.GetActiveFilesFromShareSafe(ShareSafeFileView.Sender, _user.UserGuid);

            Assert.Equal(new[] { "newer.pdf", "older.pdf" }, mine.Select(f => f.FileName));
            Assert.Equal(new long[] { 2, 1 }, mine.Select(f => f.Size));
            Assert.Equal(new[] { "No", "Yes" }, mine.Select(f => f.IsDownloaded));
            Assert.Equal(3, _presenter.GetActiveFilesFromShareSafe(ShareSafeFileView.All, _user.UserGuid).Count);

            // Expiring the newer file takes it out of the active list, leaving only the older one.
            _presenter.ExpireFiles(new List<Guid> { newer.FileGUID });

            Assert.Equal(new[] { older.FileGUID }, _presenter.GetActiveFilesFromShareSafe(ShareSafeFileView.Sender, _user.UserGuid).Select(f => f.FileGUID));
        }

        [Fact]
        public void ReceivedFilesComeBackNewestFirstAndReadyForPurgeKeepsOnlyThoseExpiringSoon()
        {
            // a.pdf is flagged as expiring within five days, and b.pdf is the newer upload.
            AddIncomingFile("a.pdf", new DateTime(2024, 1, 1), true);
            AddIncomingFile("b.pdf", new DateTime(2024, 2, 1), false);

            // The default view lists newest upload first. The Purgable filter keeps only the file
            // flagged as expiring soon.
            Assert.Equal(new[] { "b.pdf", "a.pdf" }, _presenter.GetFilesFromShareSafe(SFEIncomingFileFilter.DefaultView, _user.UserGuid).Select(f => f.FileName));
            Assert.Equal(new[] { "a.pdf" }, _presenter.GetFilesFromShareSafe(SFEIncomingFileFilter.Purgable, _user.UserGuid).Select(f => f.FileName));
        }

        [Fact]
        public void NoActiveFilesGiveAnEmptyListNotNull()
        {
            // Nothing is seeded, so both lookups must return empty lists; Assert.Empty would fail
            // on null.
            Assert.Empty(_presenter.GetActiveFilesFromShareSafe(ShareSafeFileView.Sender, _user.UserGuid));
            Assert.Empty(_presenter.GetFilesFromShareSafe(SFEIncomingFileFilter.All, _user.UserGuid));
        }

        [Fact]
        public void AFileAddedToTheFirmsFilesReachesTheView()
        {
            Metadata added = new Metadata { FileGUID = Guid.NewGuid() };

            // Fired globally on the presenter's work item. The presenter is expected to forward
            // the metadata to the view's AddFilesFromShareSafeEvent.
            _workItem.EventTopics["DocumentAdded"].Fire(this, new DataEventArgs<Metadata>(added), _workItem, PublicationScope.Global);

            Assert.Equal(new[] { added.FileGUID }, _view.Added.Select(m => m.FileGUID));
        }

        [Fact]
        public void OneDownloadedFileIsWrittenAsItIsAndSeveralAreUnzippedIntoTheDraftsFolder()
        {
            // Names built from new guids can't clash with files already in the drafts folder.
            // Content is seeded so that each download has known text to check.
            ShareSafeMetadata single = AddIncomingFile(Guid.NewGuid() + ".txt", DateTime.Now, false, "one");
            ShareSafeMetadata first = AddIncomingFile(Guid.NewGuid() + ".txt", DateTime.Now, false, "first");
            ShareSafeMetadata second = AddIncomingFile(Guid.NewGuid() + ".txt", DateTime.Now, false, "second");
            string drafts = LocalCacheManager.DraftsFolderpath;
            // The drafts folder may already hold zips, so the count is taken first; the two-file
            // download must leave it unchanged.
            int zipsBefore = Directory.GetFiles(drafts, "*.zip").Length;

            using (ShareSafeManager manager = new ShareSafeManager())
            {
                // The single file is expected to be written with its own content. The two-file
                // call must also leave each file's own content in the folder, with no extra zip.
                manager.DownloadFilesFromShareSafe(new List<ShareSafeMetadata> { single }, true);
                manager.DownloadFilesFromShareSafe(new List<ShareSafeMetadata> { first, second }, true);
            }

            Assert.Equal("one", File.ReadAllText(Path.Combine(drafts, single.FileName)));
            Assert.Equal("first", File.ReadAllText(Path.Combine(drafts, first.FileName)));
            Assert.Equal("second", File.ReadAllText(Path.Combine(drafts, second.FileName)));
            Assert.Equal(zipsBefore, Directory.GetFiles(drafts, "*.zip").Length);
        }

        [Fact]
        public void DeletingTakesOnlyTheGivenFilesOutOfTheReceivedFiles()
        {
            ShareSafeMetadata kept = AddIncomingFile("kept.pdf", DateTime.Now, false);
            ShareSafeMetadata deleted = AddIncomingFile("deleted.pdf", DateTime.Now, false);

            using (ShareSafeManager manager = new ShareSafeManager())
            {
                // Only the listed guid is expected to be removed, leaving kept.pdf among the
                // incoming files.
                manager.DeleteFilesFromShareSafe(new guidList { deleted.FileGUID });
            }

            Assert.Equal(new[] { kept.FileGUID }, ServiceStore.ShareSafeIncomingFiles.Select(f => f.FileGUID));
        }

        [Fact]
        public void AClarificationRequestSendsTheEmailTypedInTheDialog()
        {
            ShareSafeMetadata file = AddIncomingFile("return.pdf", DateTime.Now, false);

            // What the clarification dialog's OK does once its fields are valid.
            using (MELRILIX.Document.UI.DocumentCentral.Views.PendingApprovalPresenter presenter = new MELRILIX.Document.UI.DocumentCentral.Views.PendingApprovalPresenter())
            {
                presenter.RequestClarificationFromShareSafe(file.FileGUID, new Email { To = "client@example.com", Subject = "Which year?" });
            }

            Assert.Equal(new[] { "client@example.com" }, ServiceStore.ApprovalEmails.Select(m => m.To));
        }

        private static ShareSafeFileMetadata AddActiveFile(string name, Guid sender, long size, DateTime uploaded, bool downloaded)
        {
            ShareSafeFileMetadata file = new ShareSafeFileMetadata { FileGUID = Guid.NewGuid(), FileName = name, Size = size, UploadedtDateTime = uploaded, IsDownloaded = downloaded };
            ServiceStore.ShareSafeActiveFiles.Add(file);
            // The sender is kept in a separate map keyed by the file guid, which is what the
            // Sender view's filter by user guid depends on.
            ServiceStore.ShareSafeActiveFileSenders[file.FileGUID] = sender;
            return file;
        }

        private static ShareSafeMetadata AddIncomingFile(string name, DateTime uploaded, bool expiresSoon, string content = null)
        {
            ShareSafeMetadata file = new ShareSafeMetadata { FileGUID = Guid.NewGuid(), FileName = name, UploadedtDateTime = uploaded, IsExpiredWithinFiveDays = expiresSoon };
            ServiceStore.ShareSafeIncomingFiles.Add(file);
            // The signed-in user is the only recipient, so incoming lookups for that user find the
            // file.
            ServiceStore.ShareSafeIncomingFileRecipients[file.FileGUID] = new List<Guid> { DocumentHelper.SignedInUser.UserGuid };
            // Content is stored only when given, which only the download test does.
            if (content != null)
            {
                ServiceStore.FileContents[file.FileGUID] = System.Text.Encoding.UTF8.GetBytes(content);
            }

            return file;
        }

        /// <summary>
        /// Collects the metadata of each DocumentAdded event the presenter forwards to the view.
        /// </summary>
        private sealed class FakeShareSafeView : IShareSafe
        {
            public List<Metadata> Added { get; } = new List<Metadata>();

            public void AddFilesFromShareSafeEvent(DataEventArgs<Metadata> pae)
            {
                Added.Add(pae.Data);
            }
        }
    }
}
