namespace MELRILIX.Document.UI.DocumentCentral.Module.DocumentMenu
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using Infragistics.Windows;
    using Infragistics.Windows.DataPresenter;
    using MELRILIX.Document.UI.Common.UIClasses;
    using MELRILIX.Pfx.Document.Services.FileService;

    /// <summary>
    /// Drags the selected rows of a Share Safe grid: the files travel as a <see cref="MetadataList"/> (under
    /// <see cref="DataFormat"/>) whose files are marked <see cref="SourceType.ShareSafe"/>, so that a folder they are
    /// dropped on adds them to the firm's files from their copy in the drafts folder.
    /// </summary>
    public static class ShareSafeMetadataDragDropManager
    {
        /// <summary>
        /// The data format of the dragged files.
        /// </summary>
        public static readonly string DataFormat = typeof(MetadataList).FullName;

        /// <summary>
        /// Where the left button went down on a row; null when no drag can start.
        /// </summary>
        private static Point? _dragStartPoint;

        public static void DragSource_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A drag starts only from a row, not from the headers or the scroll bars.
            bool isOnRecord = Utilities.GetAncestorFromType(e.OriginalSource as DependencyObject, typeof(CellValuePresenter), true) != null;
            _dragStartPoint = isOnRecord ? e.GetPosition(null) : (Point?)null;
        }

        public static void DragSource_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _dragStartPoint = null;
        }

        public static void DragSource_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            XamDataGrid grid = sender as XamDataGrid;
            if (grid == null || _dragStartPoint == null || e.LeftButton != MouseButtonState.Pressed)
                return;

            Vector moved = _dragStartPoint.Value - e.GetPosition(null);
            if (Math.Abs(moved.X) < SystemParameters.MinimumHorizontalDragDistance && Math.Abs(moved.Y) < SystemParameters.MinimumVerticalDragDistance)
                return;

            _dragStartPoint = null;
            MetadataList files = new MetadataList();
            foreach (ShareSafeMetadata file in grid.SelectedItems.Records.OfType<DataRecord>().Select(r => r.DataItem).OfType<ShareSafeMetadata>())
            {
                files.Add(new Metadata { FileGUID = file.FileGUID, Name = file.FileName, FileName = file.FileName, LocalSourceFilePath = Path.Combine(LocalCacheManager.DraftsFolderpath, file.FileName), SourceType = SourceType.ShareSafe });
            }

            if (files.Count > 0)
                DragDrop.DoDragDrop(grid, new DataObject(DataFormat, files), DragDropEffects.Copy);
        }
    }
}
