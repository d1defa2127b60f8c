// Stand-in for MELRILIX.Document.UI.Common.UIClasses.PendingApprovalEventArgs: the data of the DocumentApproved event topic.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    using System;
    using MELRILIX.Pfx.Document.Services.FileService;

    /// <summary>
    /// Carries an approval decision to the DocumentApproved subscribers: the pending file and the step taken on it.
    /// </summary>
    public class PendingApprovalEventArgs : EventArgs
    {
        public FileSearchResult Entity { get; set; }

        public FileApprovalProcess ApprovalProcess { get; set; }
    }
}
