/*
 * Contract for the pending-approval view: it handles an approval event and an event carrying
 * metadata for files added from share safe.
 */
using Microsoft.Practices.CompositeUI.Utility;
using MELRILIX.Document.UI.Common.UIClasses;
using MELRILIX.Pfx.Document.Services.FileService;

namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    public interface IPendingApproval
    {
        void ProcessApproveEvent(PendingApprovalEventArgs pae);
        void AddFilesFromShareSafeEvent(DataEventArgs<Metadata> pae);
    }
}
