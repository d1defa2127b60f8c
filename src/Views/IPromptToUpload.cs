namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    /// <summary>
    /// The dialog that asks how a dropped archive is uploaded: as it is, or each file in it on its own. Its callers
    /// read the choice from the window once it has closed.
    /// </summary>
    public interface IPromptToUpload
    {
    }
}
