/*
 * Tests the recycle bin presenters (the bin itself, its auto-purge settings, the deletion log and
 * cloud purge restore) and send to support, against the static ServiceStore with an admin user
 * signed in. Presenters are added to one shared work item. ChooseClientStaffAssignment saves a bin
 * configuration through the auto-purge presenter, and the bin and deletion log then report that
 * assignment's name as their partner column. BinFile builds a bin entry whose delete mode decides
 * which tab lists it. Send to support's presenter is found by name through reflection.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using MELRILIX.Document.UI.Common.UIClasses;
using MELRILIX.Document.UI.DocumentCentral.Views;
using MELRILIX.Pfx.Document.Services.AdminService;
using MELRILIX.Pfx.Document.Services.FileService;
using MELRILIX.Pfx.Document.Services.SearchService;
using MELRILIX.Pfx.MDS.Proxies;
using MELRILIX.Pfx.Services.InMemory;
using Microsoft.Practices.CompositeUI;
using Xunit;
using RecycleBinFile = MELRILIX.Pfx.Document.Services.FileService.RecycleBin;

namespace MELRILIX.Document.UI.DocumentCentral.Tests
{
    /// <summary>The recycle bin family: the recycle bin, its purge settings, the deletion log, the cloud purge tab and send to support.</summary>
    public class RecycleBinTests : IDisposable
    {
        private readonly WorkItem workItem = new WorkItem();

        public RecycleBinTests()
        {
            ServiceStore.Clear();
            DocumentHelper.SignedInUser = new User { UserIntID = 7, UserGuid = Guid.NewGuid(), FirmIntID = 1, AdminFlg = true };
        }

        public void Dispose()
        {
            ServiceStore.Clear();
            DocumentHelper.SignedInUser = null;
        }

        [Fact]
        public void RestoreMovesTheUserDeletedFilesOfTheTabOutOfTheBin()
        {
            // Saves Partner as the chosen assignment, so GetRecycleBin should report it through
            // partnerColumn.
            ChooseClientStaffAssignment("Partner");
            RecycleBinFile letter = BinFile("Letter.docx", DeleteMode.UserDelete);
            RecycleBinFile expired = BinFile("Old.pdf", DeleteMode.Expiry);
            ServiceStore.RecycleBinFiles.AddRange(new[] { letter, expired });
            var presenter = workItem.Items.AddNew<RecycleBinPresenter>();
            presenter.View = new FakeRecycleBin();

            string partnerColumn;
            // Only the UserDelete tab is loaded, so the Expiry file must not appear in it.
            var tab = presenter.GetRecycleBin(DeleteMode.UserDelete, out partnerColumn);
            // Restoring that tab is expected to take only the letter out of the bin and put it
            // back among the live files under its name. The expired file stays in the bin.
            presenter.RestoreFiles(tab.ToCustomList<RecycleBinFile, RecycleBinList>(), 7, workItem);

            Assert.Equal("Partner", partnerColumn);
            Assert.Equal(new[] { "Letter.docx" }, tab.Select(f => f.Name));
            Assert.Equal(new[] { expired.FileGUID }, ServiceStore.RecycleBinFiles.Select(f => f.FileGUID));
            Assert.Contains(ServiceStore.Files, f => f.FileGUID == letter.FileGUID && f.Name == "Letter.docx");
        }

        [Fact]
        public void EmptyAllPurgesTheWholeLoadedBinAcrossBothTabsAndLogsEachFile()
        {
            ServiceStore.RecycleBinFiles.AddRange(new[] { BinFile("A.docx", DeleteMode.UserDelete), BinFile("B.pdf", DeleteMode.Expiry) });
            var presenter = workItem.Items.AddNew<RecycleBinPresenter>();

            string partnerColumn;
            // Only the UserDelete tab is loaded, yet DeleteAllFiles is expected to purge both
            // files, the Expiry one included, and write one purge history entry per file.
            presenter.GetRecycleBin(DeleteMode.UserDelete, out partnerColumn);
            presenter.DeleteAllFiles();

            Assert.Empty(ServiceStore.RecycleBinFiles);
            // The order of history entries isn't asserted, so names are sorted before comparing.
            Assert.Equal(new[] { "A.docx", "B.pdf" }, ServiceStore.PurgeHistory.Select(p => p.DisplayName).OrderBy(n => n));
        }

        [Fact]
        public void AnEmptyBinListsNothingAndItsBulkActionsTouchNothing()
        {
            // A live file outside the bin checks that bulk restore and purge on an empty bin leave
            // other files alone.
            ServiceStore.Files.Add(new Metadata { FileGUID = Guid.NewGuid(), Name = "Live.docx" });
            var presenter = workItem.Items.AddNew<RecycleBinPresenter>();

            string partnerColumn;
            Assert.Empty(presenter.GetRecycleBin(DeleteMode.Expiry, out partnerColumn));
            presenter.RestoreAllFiles(1, workItem);
            presenter.DeleteAllFiles();

            Assert.Single(ServiceStore.Files);
            Assert.Empty(ServiceStore.PurgeHistory);
            // Nothing is seeded in CloudPurgeFiles, so the cloud purge count must be 0.
            Assert.Equal(0, presenter.GetCloudPurgeFilesCountByFirmIntId());
        }

        [Fact]
        public void EachTabReadsBackTheGridLayoutSavedUnderItsOwnPage()
        {
            var recycleBin = workItem.Items.AddNew<RecycleBinPresenter>();
            var deletionLog = workItem.Items.AddNew<FileDeletionLogPresenter>();
            var cloudPurge = workItem.Items.AddNew<CloudPurgeRestorePresenter>();

            // The pages the views save under (RecycleBin.UpdateSearchGridLayout and the two tabs' own saves).
            recycleBin.UpdateGridLayout(Layout(GridLayoutPages.RecycleBin, "Name"));
            deletionLog.UpdateGridLayout(Layout(GridLayoutPages.FileDeletionLog, "DisplayName"));
            cloudPurge.UpdateGridLayout(Layout(GridLayoutPages.CloudPurge, "FileStatus"));

            // All three layouts are saved for the same firm and user, so each presenter must read
            // back only its own page's layout, with exactly one layout in each result.
            Assert.Equal("Name", FirstColumn(recycleBin.GetUserSearchDetails()));
            Assert.Equal("DisplayName", FirstColumn(deletionLog.GetUserSearchDetails()));
            Assert.Equal("FileStatus", FirstColumn(cloudPurge.GetUserSearchDetails()));
        }

        [Fact]
        public void SavedPurgeSettingsAreStoredAndReadBackWithTheSpaceTheBinUses()
        {
            ServiceStore.RecycleBinFiles.Add(BinFile("A.docx", DeleteMode.UserDelete));
            var presenter = workItem.Items.AddNew<RecycleBinAutoPurgePresenter>();

            // WeekDays is expected to be stored and read back as the same string.
            presenter.UpdatePurgeConfig(new PurgeConfigure { AutoPurgeFlg = true, PurgeType = PurgeType.Both, Recurrence = PeriodType.PeriodTypeWeekly, WeekEveryNDay = 2, WeekDays = "0100010" });
            // MaxDiskSpace is 100 MB in bytes: 100 × 1024 × 1024 = 104857600. The UsedDiskSpace of
            // 5 passed here is not what comes back.
            presenter.UpdateRecycleBinConfig(new RecycleBinConfigure { MaxDiskSpace = 100L * 1024 * 1024, DeleteOnFull = "T", UsedDiskSpace = 5 });

            PurgeConfigure purge = presenter.GetPurgeConfig();
            RecycleBinConfigure bin = presenter.GetRecycleBinConfig();
            Assert.True(purge.AutoPurgeFlg);
            Assert.Equal(PurgeType.Both, purge.PurgeType);
            Assert.Equal("0100010", purge.WeekDays);
            Assert.Equal(100L * 1024 * 1024, bin.MaxDiskSpace);
            Assert.Equal("T", bin.DeleteOnFull);
            // Used space is expected to come from the bin's contents: the single seeded file is
            // 1024 bytes, so the result is 1024, not the 5 saved above.
            Assert.Equal(1024, bin.UsedDiskSpace);
        }

        [Fact]
        public void TheDeletionLogListsThePurgeHistory()
        {
            // With Manager chosen, the deletion log must report Manager as its partner column.
            ChooseClientStaffAssignment("Manager");
            ServiceStore.PurgeHistory.Add(new PurgeHistory { PurgeHistoryIntID = 1, FileGUID = Guid.NewGuid(), DisplayName = "Gone.docx", DeletedBy = "jdoe" });
            var presenter = workItem.Items.AddNew<FileDeletionLogPresenter>();

            string partnerColumn;
            PurgeHistoryList log = presenter.GetPurgeHistoryByFirmIntID(out partnerColumn);

            Assert.Equal("Manager", partnerColumn);
            Assert.Equal("jdoe", Assert.Single(log).DeletedBy);
        }

        [Fact]
        public void QueueingACloudRestoreMarksTheKnownFilesAndReportsTheOthers()
        {
            PurgeHistory inCloud = new PurgeHistory { FileGUID = Guid.NewGuid(), DisplayName = "Cloud.docx" };
            ServiceStore.CloudPurgeFiles.Add(inCloud);
            var presenter = workItem.Items.AddNew<CloudPurgeRestorePresenter>();
            var traced = new StringWriter();
            var listener = new TextWriterTraceListener(traced);
            Trace.Listeners.Add(listener);
            try
            {
                // One file exists in CloudPurgeFiles and one doesn't. The status char 'Q' is
                // expected to be stored on the known file as the string "Q". The unknown file
                // should produce a trace containing BL_File_Invalid rather than an exception.
                presenter.QueueFiles(new PurgeHistoryList { inCloud, new PurgeHistory { FileGUID = Guid.NewGuid(), DisplayName = "Gone.docx" } }, 'Q');
                listener.Flush();
            }
            finally
            {
                Trace.Listeners.Remove(listener);
            }

            Assert.Equal("Q", ServiceStore.CloudPurgeFiles.Single().FileStatus);
            Assert.Contains("BL_File_Invalid", traced.ToString());
        }

        [Fact]
        public void ACloudRestoreIsSentInBatchesOfAThousand()
        {
            // 2500 files split into chunks of 1000 give batches of 1000, 1000 and 500. Flattening
            // the batches must give back the input in the same order.
            var files = Enumerable.Range(0, 2500).Select(i => new FileRestoreData { FileGuid = Guid.NewGuid() }).ToCustomList<FileRestoreData, FileRestoreDataList>();

            var batches = workItem.Items.AddNew<CloudPurgeRestorePresenter>().ChunkBy(files, 1000);

            Assert.Equal(new[] { 1000, 1000, 500 }, batches.Select(b => b.Count));
            Assert.Equal(files, batches.SelectMany(b => b));
        }

        [Fact]
        public void SendToSupportReachesTheServiceWithTheLogAttached()
        {
            string logFile = Path.GetTempFileName();
            // The stream's bytes must reach the sent email unchanged, so the attachment is
            // compared with this file's contents on disk.
            File.WriteAllText(logFile, "<ArrayOfPurgeHistory />");
            // Looked up by full type name, then created with nonPublic true, which lets Activator
            // use a non-public parameterless constructor.
            Type presenterType = typeof(RecycleBinPresenter).Assembly.GetType("MELRILIX.Document.UI.DocumentCentral.Views.SendToSupportPresenter");
            object presenter = Activator.CreateInstance(presenterType, true);
            try
            {
                using (FileStream log = File.OpenRead(logFile))
                {
                    // Invoke passes the email and the open stream; the using disposes the stream
                    // only after the call returns.
                    presenterType.GetMethod("SendReportByEmail").Invoke(presenter, new object[] { new SendSupportEmail { Subject = "Log", RecepientAddress = "support@example.com" }, log });
                }

                SentEmail sent = Assert.Single(ServiceStore.SentEmails);
                Assert.Equal("Log", sent.Email.Subject);
                Assert.Equal(File.ReadAllBytes(logFile), sent.Attachment);
            }
            finally
            {
                // Deleted in finally, so the temp file is removed even if an assertion fails.
                File.Delete(logFile);
            }
        }

        /// <summary>Saves, as the recycle bin options do, the choice of the firm's client-staff assignment of that name.</summary>
        private void ChooseClientStaffAssignment(string name)
        {
            // An assignment named Other is added first, so the name read back must come from the
            // saved GUID, not from the first entry in the list.
            Guid chosen = Guid.NewGuid();
            ServiceStore.FirmClientStaffAssignments.Add(new FirmClientStaffAssignment { Guid = Guid.NewGuid(), Name = "Other" });
            ServiceStore.FirmClientStaffAssignments.Add(new FirmClientStaffAssignment { Guid = chosen, Name = name });
            workItem.Items.AddNew<RecycleBinAutoPurgePresenter>().UpdateRecycleBinConfig(new RecycleBinConfigure { FirmClientStaffAssignmentGUID = chosen });
        }

        private static RecycleBinFile BinFile(string name, DeleteMode deleteMode)
        {
            // Each entry is 1024 bytes; the purge settings test expects that size back as the
            // bin's used space.
            return new RecycleBinFile { FileGUID = Guid.NewGuid(), Name = name, FirmIntID = 1, EntityType = "C", FolderGUID = Guid.NewGuid(), DeleteMode = deleteMode, Size = 1024 };
        }

        private static SearchGridLayout Layout(GridLayoutPages page, string column)
        {
            return new SearchGridLayout { FirmIntID = 1, UserIntID = 7, GridLayoutPage = page, LayoutDetailsEntity = new LayoutInfoList { new LayoutInfo { FieldName = column } } };
        }

        /// <summary>
        /// Asserts that exactly one layout came back and returns its first column's field name.
        /// </summary>
        private static string FirstColumn(UserSearchDetails details)
        {
            return Assert.Single(details.SearchGridLayoutInfo).LayoutDetailsEntity[0].FieldName;
        }

        /// <summary>
        /// The bin's view; any permissions applied to it are ignored.
        /// </summary>
        private sealed class FakeRecycleBin : IRecycleBin
        {
            public void ApplyPermissions(bool canEdit, bool canDelete, bool canConfigure)
            {
            }
        }
    }
}
