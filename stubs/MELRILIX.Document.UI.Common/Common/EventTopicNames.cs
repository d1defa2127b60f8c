// Stand-in for MELRILIX.Document.UI.Common.EventTopicNames: the names of the event topics the pending approval tab fires.
namespace MELRILIX.Document.UI.Common
{
    public static class EventTopicNames
    {
        /// <summary>A file was added to the firm's files (DataEventArgs of Metadata).</summary>
        public const string DocumentAdded = "DocumentAdded";

        /// <summary>A pending portal file was approved or otherwise processed (PendingApprovalEventArgs).</summary>
        public const string DocumentApproved = "DocumentApproved";
    }
}
