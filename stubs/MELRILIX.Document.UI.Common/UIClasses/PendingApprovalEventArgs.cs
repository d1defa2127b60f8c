// Stand-in for MELRILIX.Document.UI.Common.UIClasses.PendingApprovalEventArgs: the data of the DocumentApproved event topic.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    using System;

    /// <summary>
    /// Carries an approval decision to the DocumentApproved subscribers. (Entity and ApprovalProcess, which the
    /// pending-approval views set and read, come with that job.)
    /// </summary>
    public class PendingApprovalEventArgs : EventArgs
    {
    }
}
