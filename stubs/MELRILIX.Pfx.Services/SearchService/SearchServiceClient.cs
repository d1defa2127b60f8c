// Stand-in for the generated client of the remote search service (MELRILIX.Pfx.Document.Services.SearchService.SearchServiceClient).
namespace MELRILIX.Pfx.Document.Services.SearchService
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using MELRILIX.Pfx.Services.InMemory;

    /// <summary>Works on <see cref="ServiceStore"/>; opens no connection.</summary>
    public partial class SearchServiceClient : ServiceClientBase
    {
        /// <summary>Takes the endpoint configuration name ("SearchServiceEndpoint") and opens nothing.</summary>
        public SearchServiceClient(string endpointConfigurationName)
            : base(endpointConfigurationName)
        {
        }

        /// <summary>
        /// The signed-in user's files kept for offline work that need synchronizing. The search results carry no
        /// external-client mark, so <paramref name="includeExternalClients"/> narrows nothing here.
        /// </summary>
        public DocumentSearchResultList GetOfflineSyncDocumentSearchResultList(bool includeExternalClients)
        {
            this.EnsureOpen();
            return ServiceStore.Read(() => ServiceStore.CopyAll<DocumentSearchResult, DocumentSearchResultList>(ServiceStore.OfflineSyncDocumentsOfSignedInUser));
        }

        /// <summary>Every standard report, each with its own copy of its criteria and columns.</summary>
        public StandardReportList GetAllStandardReports()
        {
            this.EnsureOpen();
            return ServiceStore.Read(() =>
            {
                StandardReportList reports = new StandardReportList();
                foreach (StandardReport stored in ServiceStore.StandardReports)
                {
                    StandardReport report = ServiceStore.Copy(stored);
                    if (stored.ReportCriteriaList != null)
                    {
                        report.ReportCriteriaList = ServiceStore.CopyAll<FieldCriteria, FieldCriteriaList>(stored.ReportCriteriaList);
                    }

                    if (stored.ReportcolumnsList != null)
                    {
                        report.ReportcolumnsList = ServiceStore.CopyAll<ReportColumns, ReportColumnsList>(stored.ReportcolumnsList);
                    }

                    reports.Add(report);
                }

                return reports;
            });
        }

        /// <summary>
        /// The report documents that meet every criterion that has a value. "Office", "Class", "Subclass" and "Client"
        /// match an ID, "Business Unit" a name, "Published" "Y" or "N"; a date criterion bounds its date from the start
        /// (operator BetweenDate) or up to the end (any other operator), by calendar day. A criterion without a value
        /// (null, empty, DateTime.MinValue) or with a field name not listed here narrows nothing.
        /// </summary>
        public DocumentSearchResultList GetReportResultList(FieldCriteriaList fieldCriteriaList)
        {
            this.EnsureOpen();
            List<FieldCriteria> criteria = (fieldCriteriaList ?? new FieldCriteriaList()).Where(c => c != null && HasValue(c.FieldValue)).ToList();
            return ServiceStore.Read(() => ServiceStore.CopyAll<DocumentSearchResult, DocumentSearchResultList>(
                ServiceStore.ReportDocuments.Where(d => criteria.All(c => Meets(d, c)))));
        }

        private static bool HasValue(object value)
        {
            if (value == null)
            {
                return false;
            }

            if (value is string text)
            {
                return text.Trim().Length > 0;
            }

            if (value is DateTime date)
            {
                return date != DateTime.MinValue;
            }

            return true;
        }

        private static bool Meets(DocumentSearchResult document, FieldCriteria criterion)
        {
            switch ((criterion.FieldName ?? string.Empty).Trim().ToUpperInvariant())
            {
                case "OFFICE":
                    return document.OfficeIntID == Convert.ToInt64(criterion.FieldValue);
                case "BUSINESS UNIT":
                    return string.Equals(document.BusinessUnitName, Convert.ToString(criterion.FieldValue), StringComparison.CurrentCultureIgnoreCase);
                case "CLASS":
                    return document.ClassIntID == Convert.ToInt64(criterion.FieldValue);
                case "SUBCLASS":
                    return document.SubclassIntID == Convert.ToInt64(criterion.FieldValue);
                case "CLIENT":
                    return document.EntityType == "C" && document.EntityIntID == Convert.ToInt64(criterion.FieldValue);
                case "PUBLISHED":
                    return string.Equals(document.Publish, Convert.ToString(criterion.FieldValue), StringComparison.OrdinalIgnoreCase);
                case "CHECK IN DATE":
                    return InRange(document.CheckInDate, criterion);
                case "CHECKED OUT DATE":
                    return InRange(document.CheckOutDate, criterion);
                case "CREATED DATE":
                    return InRange(document.CreatedDate, criterion);
                case "EXPIRATION DATE":
                    return InRange(document.ExpirationDate, criterion);
                case "EXPECTED RETURN DATE":
                    return InRange(document.ExpectedCheckinDate, criterion);
                default:
                    return true;
            }
        }

        private static bool InRange(DateTime? date, FieldCriteria criterion)
        {
            if (!date.HasValue)
            {
                return false;
            }

            DateTime bound = Convert.ToDateTime(criterion.FieldValue).Date;
            return criterion.Operator == ReportOperators.BetweenDate ? date.Value.Date >= bound : date.Value.Date <= bound;
        }
    }
}
