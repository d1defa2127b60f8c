/*
 * Two ways to group share-safe files: by firm or by user.
 */
namespace MELRILIX.Document.UI.DocumentCentral.UIClasses
{
    public enum ShareSafeFileView
    {
        ByFirm = 0,
        ByUser = 1
    }
}
