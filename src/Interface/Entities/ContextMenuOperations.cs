namespace MELRILIX.Document.UI.DocumentCentral.Interface.Entities
{
    /// <summary>
    /// The operations of the file context menus, as a <see cref="StateInfo"/> names them.
    /// </summary>
    public enum ContextMenuOperations
    {
        Undefined,
        Open,
        OpenEdit,
        DirectEdit,
        Edit,
        CheckIn,
        Undo,
        SaveMetadata,
        Download,
        Delete,
        RemoveFromView,
        FileGroupDelete,
        FileGroupRecalculate
    }
}
