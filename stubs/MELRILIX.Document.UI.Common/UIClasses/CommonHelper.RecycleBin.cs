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
