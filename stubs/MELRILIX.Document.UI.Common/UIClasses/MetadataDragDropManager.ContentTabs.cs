// Stand-in for MELRILIX.Document.UI.Common.UIClasses.MetadataDragDropManager (continued): dragging the selected rows of a grid.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using Infragistics.Windows;
    using Infragistics.Windows.DataPresenter;
    using MELRILIX.Pfx.Document.Services.FileService;

    /// <summary>The selected rows of a grid (files or entities) travel as a MetadataList, which IsMetadataDropped recognises.</summary>
    public static partial class MetadataDragDropManager
    {
        /// <summary>Where the left button went down on a row; null when no drag can start.</summary>
        private static Point? dragStartPoint;

        /// <summary>Whether the mouse event happened on a row's cell (not on a header, the group area or a scroll bar).</summary>
        public static bool IsFileAreaSelected(object sender, MouseButtonEventArgs e)
        {
            return Utilities.GetAncestorFromType(e.OriginalSource as DependencyObject, typeof(CellValuePresenter), true) != null;
        }

        public static void DragSource_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            dragStartPoint = IsFileAreaSelected(sender, e) ? e.GetPosition(null) : (Point?)null;
        }

        public static void DragSource_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            dragStartPoint = null;
        }

        /// <summary>Drags the selected files of the grid.</summary>
        public static void DragSource_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            DragSelectedRows(sender as XamDataGrid, e);
        }

        /// <summary>Drags the selected entities of the grid (each row's entity, as its metadata).</summary>
        public static void Entities_DragSource_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            DragSelectedRows(sender as XamDataGrid, e);
        }

        private static void DragSelectedRows(XamDataGrid grid, MouseEventArgs e)
        {
            if (grid == null || dragStartPoint == null || e.LeftButton != MouseButtonState.Pressed)
                return;

            Vector moved = dragStartPoint.Value - e.GetPosition(null);
            if (Math.Abs(moved.X) < SystemParameters.MinimumHorizontalDragDistance && Math.Abs(moved.Y) < SystemParameters.MinimumVerticalDragDistance)
                return;

            dragStartPoint = null;
            MetadataList dragged = new MetadataList();
            foreach (object item in grid.SelectedItems.Records.OfType<DataRecord>().Select(r => r.DataItem))
            {
                Metadata metadata = item as Metadata;
                DocumentEntity entity = item as DocumentEntity;
                if (metadata != null)
                    dragged.Add(metadata);
                else if (entity != null)
                    dragged.Add(entity.ToMetadata());
            }

            if (dragged.Count > 0)
                DragDrop.DoDragDrop(grid, new DataObject(typeof(MetadataList), dragged), DragDropEffects.Copy);
        }
    }
}
