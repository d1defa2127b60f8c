namespace MELRILIX.Document.UI.DocumentCentral.Interface.Callback
{
    /// <summary>
    /// Implemented by a view that shows a file context menu: the menu asks it for the selection to work on and
    /// tells it when an operation has completed.
    /// </summary>
    /// <typeparam name="TSelection">What the menu works on (the selected files, or a file group with its files).</typeparam>
    /// <typeparam name="TState">What describes a completed operation.</typeparam>
    public interface IFileContextMenuCallback<TSelection, TState>
    {
        /// <summary>
        /// The selection the menu's operations work on.
        /// </summary>
        TSelection GetSelectedDocuments();
        /// <summary>
        /// Called once an operation of the menu finishes.
        /// </summary>
        void OperationCompleted(TState completedState);
    }
}
