// Stand-in for MELRILIX.Document.UI.Common.UIClasses.DropTargetHelper: the drag image a drop target shows under the mouse.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    using System.Windows;

    /// <summary>
    /// Moves and takes down the drag image of a drag over a drop target. An image is shown only once a drag has
    /// entered the target through the helper, and no caller enters one: so there is no image to move or take down,
    /// and the drag shows the system's cursor alone.
    /// </summary>
    public static class DropTargetHelper
    {
        public static void DragOver(Point cursorPosition, DragDropEffects effect)
        {
        }

        public static void Drop(IDataObject data, Point cursorPosition, DragDropEffects effect)
        {
        }
    }
}
