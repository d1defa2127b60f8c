/*
 * Disposable report view over a data grid: it reports its client and All options, loads, and runs
 * or refreshes with criteria.
 */
using System;

using MELRILIX.CommonUIFramework.Controls;

namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    public interface IPortalReport: IDisposable
    {
        PFXDataGrid DataGrid{ get; }
        bool CanChooseClient();
        bool IncludeOptionAll();
        void LoadReport();
        void RunReport(ReportCriteria criteria);
        void Refresh(ReportCriteria criteria);
        
    }
}
