// Stand-in for the search service's document search and standard report contracts (namespace MELRILIX.Pfx.Document.Services.SearchService).
namespace MELRILIX.Pfx.Document.Services.SearchService
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// A document found by a search or a report. The properties the report grid shows are named by the report
    /// columns' ColumnKey.
    /// </summary>
    public class DocumentSearchResult
    {
        public Guid FileGuid { get; set; }

        /// <summary>One-letter entity type code ("F" firm, "O" office, "S" staff, "C" client, "N" non-client, ...).</summary>
        public string EntityType { get; set; }

        public long EntityIntID { get; set; }

        public string EntityName { get; set; }

        public Guid EntityGuid { get; set; }

        public Guid OfficeGuid { get; set; }

        public Guid BusinessUnitGuid { get; set; }

        public string FileName { get; set; }

        public long Size { get; set; }

        public string CreatedByUser { get; set; }

        public string ModifiedByUser { get; set; }

        public string CheckedOutUserName { get; set; }

        /// <summary>Class name (report column "Class").</summary>
        public string Class { get; set; }

        /// <summary>Subclass name (report column "Subclass").</summary>
        public string Subclass { get; set; }

        public string Year { get; set; }

        public string Permanent { get; set; }

        /// <summary>"Y" when the file is published, "N" when not.</summary>
        public string Publish { get; set; }

        public string RoutingSlipID { get; set; }

        public int? DaysOverDue { get; set; }

        public DateTime? CheckInDate { get; set; }

        public DateTime? CheckOutDate { get; set; }

        public DateTime? ExpirationDate { get; set; }

        public DateTime? ExpectedCheckinDate { get; set; }

        // The keys a report criterion selects by (the report's "Office", "Class", ... criteria carry IDs, not names).

        /// <summary>The office of the document's entity (report criterion "Office").</summary>
        public long OfficeIntID { get; set; }

        /// <summary>The business unit's name (report criterion "Business Unit").</summary>
        public string BusinessUnitName { get; set; }

        /// <summary>Report criterion "Class".</summary>
        public long ClassIntID { get; set; }

        /// <summary>Report criterion "Subclass".</summary>
        public long SubclassIntID { get; set; }

        /// <summary>Report criterion "Created Date" (UTC).</summary>
        public DateTime? CreatedDate { get; set; }

        /// <summary>The document's file metadata as far as the search result carries it.</summary>
        public MELRILIX.Pfx.Document.Services.FileService.Metadata ToMetadata()
        {
            return new MELRILIX.Pfx.Document.Services.FileService.Metadata
            {
                FileGUID = this.FileGuid,
                Name = this.FileName,
                FileName = this.FileName,
                FileSize = this.Size,
                EntityType = MELRILIX.Pfx.Services.InMemory.EntityTypeCodes.ToCode(this.EntityType),
                EntityIntID = this.EntityIntID,
                EntityName = this.EntityName,
                EntityGuid = this.EntityGuid,
                OfficeGuid = this.OfficeGuid,
                BusinessUnitGuid = this.BusinessUnitGuid,
                PublishedFlg = string.Equals(this.Publish, "Y", StringComparison.OrdinalIgnoreCase),
            };
        }
    }

    public class DocumentSearchResultList : List<DocumentSearchResult>
    {
    }

    /// <summary>A column a standard report can show.</summary>
    public class ReportColumns
    {
        public int ColumnID { get; set; }

        /// <summary>The DocumentSearchResult property the column shows.</summary>
        public string ColumnKey { get; set; }

        public string ColumnName { get; set; }

        public double ColumnSize { get; set; }

        public int DisplayOrder { get; set; }
    }

    /// <summary>Announces its changes: the column chooser's list boxes show these lists as they are edited.</summary>
    public class ReportColumnsList : System.Collections.ObjectModel.ObservableCollection<ReportColumns>
    {
    }

    /// <summary>
    /// The operator of a report criterion. A date criterion with BetweenDate gives the start of the range; a date
    /// criterion with any other value (the default 0 included) gives its end.
    /// </summary>
    public enum ReportOperators
    {
        BetweenDate = 1,
    }

    /// <summary>One criterion of a standard report; the user fills FieldValue.</summary>
    public partial class FieldCriteria
    {
        /// <summary>"Office", "Business Unit", "Class", "Subclass", "Client", "Published" or a date: "Check In Date", ...</summary>
        public string FieldName { get; set; }

        public ReportOperators Operator { get; set; }

        public object FieldValue { get; set; }
    }

    public class FieldCriteriaList : List<FieldCriteria>
    {
    }

    /// <summary>A predefined document report: its criteria and its default columns.</summary>
    public class StandardReport
    {
        public long StandardReportIntID { get; set; }

        public string ReportName { get; set; }

        public FieldCriteriaList ReportCriteriaList { get; set; }

        public ReportColumnsList ReportcolumnsList { get; set; }
    }

    public class StandardReportList : List<StandardReport>
    {
    }
}
