// Stand-in for MELRILIX.Document.UI.Common.UIClasses.CommonHelper (continued): help, e-mail checks, unzipping and grid sorting and grouping.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.IO.Compression;
    using System.Linq;
    using System.Net.Mail;
    using System.Windows.Controls;
    using Infragistics.Windows.DataPresenter;
    using Microsoft.Practices.CompositeUI;
    using Microsoft.Practices.CompositeUI.Windows.Workspaces;

    public static partial class CommonHelper
    {

        /// <summary>Extracts the zip file into a new folder under the temporary folder and returns that folder.</summary>
        public static string UnZipFiles(string zipFilePath)
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            ZipFile.ExtractToDirectory(zipFilePath, folder);
            return folder;
        }

        /// <summary>Sorts the grid's records again by its sorted fields, after its data has changed.</summary>
        public static void RefreshSorting(this XamDataGrid grid)
        {
            FieldSortDescription[] sortedFields = grid.DefaultFieldLayout.SortedFields.ToArray();
            grid.DefaultFieldLayout.SortedFields.Clear();
            foreach (FieldSortDescription sortedField in sortedFields)
            {
                grid.DefaultFieldLayout.SortedFields.Add(sortedField);
            }
        }

        /// <summary>Groups the grid by the given fields, each one once, after the groups it already has.</summary>
        public static void ModifyGroupByType(FieldSortDescription[] groups, XamDataGrid grid)
        {
            foreach (FieldSortDescription group in groups)
            {
                string fieldName = group.Field != null ? group.Field.Name : group.FieldName;
                FieldSortDescription existing = grid.DefaultFieldLayout.SortedFields[fieldName];
                if (existing != null)
                {
                    existing.IsGroupBy = true;
                }
                else
                {
                    group.IsGroupBy = true;
                    grid.DefaultFieldLayout.SortedFields.Add(group);
                }
            }
        }

        /// <summary>Whether the smart part is the tab shown in front in the work item's document content workspace.</summary>
        public static bool IsActivaSmartPart(this WorkItem workItem, object smartPart)
        {
            TabWorkspace workspace = workItem.Workspaces["DocumentContentWorkspace"] as TabWorkspace;
            TabItem tab;
            return workspace != null && workspace.TabItems.TryGetValue(smartPart, out tab) && ReferenceEquals(workspace.SelectedItem, tab);
        }
    }
}
