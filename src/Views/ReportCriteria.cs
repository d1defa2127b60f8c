/*
 * Carries a report's selection: the chosen portal plus an optional begin and end date, either of
 * which may be null.
 */
namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    using System;
    using MELRILIX.Pfx.Document.Services;
    using MELRILIX.Pfx.Document.Services.AdminService;

    public class ReportCriteria
    {
        public PortalClientInfo PortalClientInfo { get; set; }
        public DateTime? BeginDate { get; set; }
        public DateTime? EndDate { get; set; }
    }
}
