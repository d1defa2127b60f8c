/*
 * Tests PortalReportPresenter's file list and client list reports against the static in-memory
 * ServiceStore. The constructor and Dispose clear the store and the signed-in user. The presenter
 * is created with new, not through a work item, and each test reads one report.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using MELRILIX.Document.UI.Common.UIClasses;
using MELRILIX.Document.UI.DocumentCentral.Views;
using MELRILIX.Pfx.Document.Services.AdminService;
using MELRILIX.Pfx.Document.Services.ClientService;
using MELRILIX.Pfx.Services.InMemory;
using Xunit;

namespace MELRILIX.Document.UI.DocumentCentral.Tests
{
    /// <summary>The portal reports job: the report views run their report through PortalReportPresenter.</summary>
    public class PortalReportTests : IDisposable
    {
        public PortalReportTests()
        {
            ServiceStore.Clear();
            DocumentHelper.SignedInUser = new User { UserIntID = 7, UserGuid = Guid.NewGuid(), FirmIntID = 1 };
        }

        public void Dispose()
        {
            ServiceStore.Clear();
            DocumentHelper.SignedInUser = null;
        }

        [Fact]
        public void FileListReportReturnsThePortalsRowsWithRootFoldersNamedAfterTheirEntity()
        {
            // Two rows belong to portal 1 and one to portal 2. The root folder row, whose name is
            // a single backslash, is expected to show its entity name instead, while the subfolder
            // keeps its path.
            ServiceStore.PortalFileListReport.Add(new PortalReportMetadata { PortalIntID = 1, FolderName = "\\", EntityName = "Tax 2019" });
            ServiceStore.PortalFileListReport.Add(new PortalReportMetadata { PortalIntID = 1, FolderName = "\\Letters", EntityName = "Tax 2019" });
            ServiceStore.PortalFileListReport.Add(new PortalReportMetadata { PortalIntID = 2, FolderName = "\\", EntityName = "Audit" });

            var rows = new PortalReportPresenter().GetFileListByPortalReport(1);

            Assert.Equal(new[] { "Tax 2019", "\\Letters" }, rows.Select(r => r.FolderName));
            Assert.All(rows, r => Assert.Equal(1, r.PortalIntID));
        }

        [Fact]
        public void ClientListIsEmptyNotNullWhenTheFirmHasNoPortal()
        {
            // No portal clients are seeded, yet the result must be a non-null, empty list.
            PortalClientInfoList clients = new PortalReportPresenter().GetPortalClientList();

            Assert.NotNull(clients);
            Assert.Empty(clients);
        }

        [Fact]
        public void AFailedClientLookupIsReportedAndGivesAnEmptyList()
        {
            ServiceStore.PortalClients.Add(new PortalClientInfo { PortalIntID = 3, ClientSortName = "Smith" });
            // Clearing the signed-in user after seeding a client makes the lookup fail. The
            // presenter must trace its failure message and still return an empty list.
            DocumentHelper.SignedInUser = null;
            var traced = new StringWriter();
            var listener = new TextWriterTraceListener(traced);
            Trace.Listeners.Add(listener);
            try
            {
                PortalClientInfoList clients = new PortalReportPresenter().GetPortalClientList();

                Assert.Empty(clients);
                // Flushed so that any buffered trace text reaches the writer before it is
                // searched.
                listener.Flush();
                Assert.Contains(Melrilix.Document.Ui.Resources.Central.Report_Msg_GetPortalClientListFailed, traced.ToString());
            }
            finally
            {
                Trace.Listeners.Remove(listener);
            }
        }
    }
}
