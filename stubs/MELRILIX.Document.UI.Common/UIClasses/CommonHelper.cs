// Stand-in for MELRILIX.Document.UI.Common.UIClasses.CommonHelper: small shared helpers of the document views.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Controls;
    using Infragistics.Windows.DataPresenter;

    public static partial class CommonHelper
    {
        private static readonly HashSet<Guid> DirectEditing = new HashSet<Guid>();

        /// <summary>The files (by file GUID) now open for direct editing; a second direct edit of one is refused.</summary>
        public static ICollection<Guid> DirectEditingFiles
        {
            get { return DirectEditing; }
        }

        /// <summary>
        /// Lets the grid's context menu open only over a record: a right click on the header, the group-by area or
        /// the empty space below the rows opens nothing.
        /// </summary>
        public static void DisableNonRecordAreaContextMenu(XamDataGrid grid)
        {
            if (grid == null)
            {
                return;
            }

            grid.ContextMenuOpening -= OnGridContextMenuOpening;
            grid.ContextMenuOpening += OnGridContextMenuOpening;
        }

        /// <summary>
        /// Opens the help topic of the FAM help. No help content ships with this stand-in: the request is traced and,
        /// when a WPF application is running, the topic asked for is shown.
        /// </summary>
        public static void ShowPfxFAMHelp(string topicId)
        {
            string message = string.Format(CultureInfo.CurrentCulture, "Help topic {0}", topicId);
            UserNotification.TraceInformation("Help", message);
            UserNotification.Show("Help", message, NotificationKind.Information);
        }

        private static void OnGridContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // Inside a record every element's DataContext is the record; anywhere else (headers, group-by area,
            // empty space) it is not.
            FrameworkElement source = e.OriginalSource as FrameworkElement;
            bool overRecord = source != null && source.DataContext is Record;
            if (!overRecord)
            {
                e.Handled = true;
            }
        }
    }
}
