/*
 * Auto-purge view contract that applies a single edit permission.
 */
namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    public interface IRecycleBinAutoPurge
    {
        void ApplyPermissions(bool canEdit);
    }
}
