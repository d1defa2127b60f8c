namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    /// <summary>
    /// The file deletion log view, as its presenter (FileDeletionLogPresenter) sees it. The presenter asks nothing of
    /// the view: the view loads the purge history and the grid layout through it.
    /// </summary>
    public interface IFileDeletionLog
    {
    }
}
