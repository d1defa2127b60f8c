/*
 * Recycle bin view contract that applies edit, delete and configure permissions.
 */
namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    public interface IRecycleBin
    {
        void ApplyPermissions(bool canEdit, bool canDelete, bool canConfigure);
    }
}
