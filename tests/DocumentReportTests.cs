/*
 * Tests ReportPresenter against the in-memory store. The constructor empties the store, signs in
 * user 7 of firm 1 and creates the presenter through a fresh WorkItem. Each test seeds the store's
 * reports, report documents, classes or entities, then checks four things: how criteria filter
 * results, the blank choices that lead lookup lists, failure paths that log to Trace and return
 * empty lists, and how report columns are headed.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using MELRILIX.Document.UI.Common.UIClasses;
using MELRILIX.Document.UI.DocumentCentral.Views;
using MELRILIX.Pfx.Document.Services.AdminService;
using MELRILIX.Pfx.Document.Services.SearchService;
using MELRILIX.Pfx.Services.InMemory;
using Microsoft.Practices.CompositeUI;
using Xunit;
using EntityType = MELRILIX.Pfx.Document.Services.AdminService.EntityType;

namespace MELRILIX.Document.UI.DocumentCentral.Tests
{
    /// <summary>
    /// The document reports job: the Report window loads its reports, criteria values and results through
    /// ReportPresenter. (Sending a report by e-mail exports a PFXDataGrid, a WPF control, so it cannot run here.)
    /// </summary>
    public class DocumentReportTests : IDisposable
    {
        /// <summary>
        /// Built anew for each test, since xUnit creates one instance of the class per test.
        /// </summary>
        private readonly ReportPresenter presenter;

        public DocumentReportTests()
        {
            // The store is shared by the whole process, so it is emptied before each test.
            ServiceStore.Clear();
            DocumentHelper.SignedInUser = new User { UserIntID = 7, UserGuid = Guid.NewGuid(), FirmIntID = 1 };
            this.presenter = new WorkItem().Items.AddNew<ReportPresenter>();
        }

        public void Dispose()
        {
            ServiceStore.Clear();
            DocumentHelper.SignedInUser = null;
        }

        [Fact]
        public void RunningAReportReturnsTheStoredFilesThatMeetItsCriteria()
        {
            // Report 4 has two criteria, Office and Published, with no values yet.
            ServiceStore.StandardReports.Add(new StandardReport
            {
                StandardReportIntID = 4,
                ReportName = "Published files",
                ReportCriteriaList = new FieldCriteriaList { new FieldCriteria { FieldName = "Office" }, new FieldCriteria { FieldName = "Published" } },
            });
            // Only a.pdf has both office 10 and Publish "Y": b.pdf fails on Publish and c.pdf
            // fails on office.
            ServiceStore.ReportDocuments.Add(new DocumentSearchResult { FileName = "a.pdf", OfficeIntID = 10, Publish = "Y" });
            ServiceStore.ReportDocuments.Add(new DocumentSearchResult { FileName = "b.pdf", OfficeIntID = 10, Publish = "N" });
            ServiceStore.ReportDocuments.Add(new DocumentSearchResult { FileName = "c.pdf", OfficeIntID = 11, Publish = "Y" });

            // As Report.ExecuteReports fills the chosen report's criteria: the office's ID, "Y" for YES.
            StandardReport report = this.presenter.GetStandardReports().Single();
            // The office criterion takes the office ID as a long and the publish criterion takes
            // the string "Y", so only a.pdf is expected back.
            report.ReportCriteriaList[0].FieldValue = 10L;
            report.ReportCriteriaList[1].FieldValue = "Y";
            DocumentSearchResultList result = this.presenter.GetReportResultList(report.ReportCriteriaList);

            Assert.Equal(new[] { "a.pdf" }, result.Select(r => r.FileName));
        }

        [Fact]
        public void CriteriaWithoutValuesSelectEveryFileAndNoMatchGivesAnEmptyList()
        {
            ServiceStore.ReportDocuments.Add(new DocumentSearchResult { FileName = "a.pdf", ClassIntID = 2 });
            ServiceStore.ReportDocuments.Add(new DocumentSearchResult { FileName = "b.pdf", ClassIntID = 3 });
            // Class has no value and Created Date holds DateTime.MinValue. Both are expected to
            // act as no filter, so both files come back.
            var criteria = new FieldCriteriaList { new FieldCriteria { FieldName = "Class" }, new FieldCriteria { FieldName = "Created Date", FieldValue = DateTime.MinValue } };

            Assert.Equal(2, this.presenter.GetReportResultList(criteria).Count);

            // No file has class 9, so the result is expected to be an empty list rather than null.
            criteria[0].FieldValue = 9L;
            DocumentSearchResultList none = this.presenter.GetReportResultList(criteria);
            Assert.NotNull(none);
            Assert.Empty(none);
        }

        [Fact]
        public void ClassListLeadsWithABlankClassAndEveryClassWithABlankSubclass()
        {
            ServiceStore.FileClasses.Add(new FileClass { ClassIntID = 2, Name = "Tax", Subclasses = new FileSubclassList { new FileSubclass { SubClassIntID = 5, Name = "Returns" } } });

            FileClassList classes = this.presenter.GetClassSubclass();

            // A blank class is expected first with a single blank subclass of ID 0, and Tax gets
            // its own blank subclass 0 ahead of subclass 5.
            Assert.Equal(new[] { "", "Tax" }, classes.Select(c => c.Name));
            Assert.Equal(new long[] { 0 }, classes[0].Subclasses.Select(s => s.SubClassIntID));
            Assert.Equal(new long[] { 0, 5 }, classes[1].Subclasses.Select(s => s.SubClassIntID));
        }

        [Fact]
        public void AFailedClassLookupIsReportedAndGivesAnEmptyList()
        {
            ServiceStore.FileClasses.Add(new FileClass { ClassIntID = 2, Name = "Tax" });
            // With no signed-in user, the class lookup is expected to fail, log its failure
            // message to Trace and still return an empty list.
            DocumentHelper.SignedInUser = null;
            var traced = new StringWriter();
            var listener = new TextWriterTraceListener(traced);
            Trace.Listeners.Add(listener);
            try
            {
                Assert.Empty(this.presenter.GetClassSubclass());
                // Flushes the listener so everything written reaches the StringWriter before it is
                // read.
                listener.Flush();
                Assert.Contains(Melrilix.Document.Ui.Resources.Central.Report_Msg_GetClassFailed, traced.ToString());
            }
            finally
            {
                // Trace.Listeners is shared by the whole process, so the listener is removed even
                // when an assertion fails.
                Trace.Listeners.Remove(listener);
            }
        }

        [Fact]
        public void OfficesCarryOnlyTheirOwnBusinessUnitsBehindBlankChoices()
        {
            // With no entities the list is expected to be empty, so no blank choice is added on
            // its own.
            Assert.Empty(this.presenter.GetOfficeBusinessUnits(1));

            ServiceStore.Entities.Add(new Entity { FirmIntID = 1, EntityType = EntityType.Office, EntityIntID = 10, Name = "North" });
            ServiceStore.Entities.Add(new Entity { FirmIntID = 1, EntityType = EntityType.Office, EntityIntID = 11, Name = "South" });
            // The ParentIntID of 11 puts Audit under South only.
            ServiceStore.Entities.Add(new Entity { FirmIntID = 1, EntityType = EntityType.BusinessUnit, EntityIntID = 20, ParentIntID = 11, Name = "Audit" });

            EntityList offices = this.presenter.GetOfficeBusinessUnits(1);

            // A blank office is expected first, and each office's Children begin with a blank
            // choice. North has only the blank, since no unit has parent 10.
            Assert.Equal(new[] { "", "North", "South" }, offices.Select(o => o.Name));
            Assert.Equal(new[] { "" }, offices[1].Children.Select(b => b.Name));
            Assert.Equal(new[] { "", "Audit" }, offices[2].Children.Select(b => b.Name));
        }

        [Fact]
        public void EveryReportColumnIsHeadedByItsKeysDisplayNameInColumnOrder()
        {
            ReportColumnsList columns = this.presenter.GetAllReportColumns();

            // Expects 18 distinct column keys. Each column is headed by its key's display name,
            // and its DisplayOrder is one less than its ColumnID, so ColumnID 1 has order 0.
            Assert.Equal(18, columns.Select(c => c.ColumnKey).Distinct().Count());
            Assert.All(columns, c => Assert.Equal(c.ColumnName, ReportPresenter.GetReportFieldDisplayName(c.ColumnKey)));
            Assert.All(columns, c => Assert.Equal(c.ColumnID - 1, c.DisplayOrder));
            // A key with no display name of its own is expected to come back unchanged.
            Assert.Equal("Other", ReportPresenter.GetReportFieldDisplayName("Other"));
        }
    }
}
