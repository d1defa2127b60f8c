// Stand-in for MELRILIX.Document.UI.Common.UIClasses.CommonHelper (recycle bin views): images, help, grouping texts, service messages, e-mail checks and zips.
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
    using Infragistics.Windows.DataPresenter.Events;

    public static partial class CommonHelper
    {
        /// <summary>
        /// A 16x16 image of the shared library's images by file name. No art ships with the stand-in: the image is a
        /// blank placeholder of that size, named after the file in its Tag.
        /// </summary>
        public static Image GetImage(string imageName)
        {
            return new Image { Width = 16, Height = 16, Tag = imageName };
        }

        /// <summary>As GetImage, for the document images.</summary>
        public static Image GetDocumentImage(string imageName)
        {
            return GetImage(imageName);
        }

        /// <summary>Opens a help topic of the product help; as ShowPfxFAMHelp, the request is traced and shown.</summary>
        public static void ShowPfxHelp(string topicId)
        {
            ShowPfxFAMHelp(topicId);
        }

        /// <summary>
        /// The text of an error a service answered by resource key. The stand-in's resource texts are their keys,
        /// so the key itself is the text (an empty key gives an empty text).
        /// </summary>
        public static string GetServiceResourceMessage(string resourceKey)
        {
            return resourceKey ?? string.Empty;
        }

        /// <summary>True for one well-formed e-mail address (no display name, no list).</summary>
        public static bool ValidateEmailAddress(string emailAddress)
        {
            if (string.IsNullOrWhiteSpace(emailAddress))
            {
                return false;
            }

            MailAddress address;
            return MailAddress.TryCreate(emailAddress, out address) && address.Address == emailAddress && address.Host.Contains('.');
        }

        /// <summary>Gives a group-by record the text "value (n items)" of its group (other records are left alone).</summary>
        public static void ModifyGroupByText(ref InitializeRecordEventArgs e)
        {
            if (e == null || e.Record == null || e.Record.RecordType != RecordType.GroupByField)
            {
                return;
            }

            int count = e.Record.ViewableChildRecords == null ? 0 : e.Record.ViewableChildRecords.Count;
            string value = e.Record.Description ?? string.Empty;
            int open = value.LastIndexOf(" (", StringComparison.Ordinal);
            if (open > 0)
            {
                value = value.Substring(0, open);
            }

            e.Record.Description = string.Format(CultureInfo.CurrentCulture, "{0} ({1}{2}", value, count,
                count == 1 ? Melrilix.Document.Ui.Resources.Module.Grid_GroupByText_Item : Melrilix.Document.Ui.Resources.Module.Grid_GroupByText_Items);
        }

        /// <summary>The file deletion log's and the cloud purge list's group-by text: the same as ModifyGroupByText.</summary>
        public static void ModifyGroupByFileDeletionLogGrid(ref InitializeRecordEventArgs e)
        {
            ModifyGroupByText(ref e);
        }

        /// <summary>
        /// Groups the grid by the one field of <paramref name="groups"/> only: the grid's other group-by fields are
        /// ungrouped (they stay sorted).
        /// </summary>
        public static void ModifyGroupByType(FieldSortDescription[] groups, XamDataGrid grid)
        {
            if (groups == null || groups.Length != 1 || grid == null || grid.FieldLayouts.Count == 0)
            {
                return;
            }

            string name = groups[0].Field != null ? groups[0].Field.Name : groups[0].FieldName;
            foreach (FieldSortDescription sorted in grid.FieldLayouts[0].SortedFields)
            {
                string sortedName = sorted.Field != null ? sorted.Field.Name : sorted.FieldName;
                if (sorted.IsGroupBy && sortedName != name)
                {
                    sorted.IsGroupBy = false;
                }
            }
        }

        /// <summary>Extracts a zip into a new folder beside it (named after the zip) and returns that folder.</summary>
        public static string UnZipFiles(string zipFilePath)
        {
            string folder = Path.Combine(Path.GetDirectoryName(zipFilePath), Path.GetFileNameWithoutExtension(zipFilePath));
            Directory.CreateDirectory(folder);
            ZipFile.ExtractToDirectory(zipFilePath, folder, true);
            return folder;
        }

        /// <summary>Puts the given files, by their file names, into one zip at <paramref name="targetFilePath"/> (replaced).</summary>
        public static void CombineFiles(string[] filePaths, string targetFilePath)
        {
            using (FileStream target = new FileStream(targetFilePath, FileMode.Create, FileAccess.Write))
            using (ZipArchive zip = new ZipArchive(target, ZipArchiveMode.Create))
            {
                foreach (string filePath in filePaths)
                {
                    zip.CreateEntryFromFile(filePath, Path.GetFileName(filePath));
                }
            }
        }
    }
}
