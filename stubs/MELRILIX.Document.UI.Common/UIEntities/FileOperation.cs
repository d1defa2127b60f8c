// Stand-in for MELRILIX.Document.UI.Common.UIEntities.FileOperation: the operations on one file whose permission the views ask for.
namespace MELRILIX.Document.UI.Common.UIEntities
{
    public enum FileOperation
    {
        Restore,
        ManageHistoricalVersions,
        OpenForApproval,
        Delete,
    }
}
