namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    /// <summary>
    /// The cloud purge restore view, as its presenter (CloudPurgeRestorePresenter) sees it. The presenter asks nothing
    /// of the view: the view loads the purged files and starts their restore through it.
    /// </summary>
    public interface ICloudPurgeRestore
    {
    }
}
