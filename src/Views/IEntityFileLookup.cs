namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    /// <summary>
    /// The entity file lookup view, which shows the files of the entity the user picks.
    /// </summary>
    public interface IEntityFileLookup
    {
    }
}
