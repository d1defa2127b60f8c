// Stand-in for MELRILIX.Document.UI.Common.UIClasses.FileTypeImageManager: the kind of a file (as its icon shows it) by its name or extension.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    public static class FileTypeImageManager
    {
        private static readonly Dictionary<string, string> Kinds = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { ".doc", "Word" }, { ".docx", "Word" }, { ".rtf", "Word" },
            { ".xls", "Excel" }, { ".xlsx", "Excel" }, { ".csv", "Excel" },
            { ".ppt", "PowerPoint" }, { ".pptx", "PowerPoint" },
            { ".pdf", "PDF" },
            { ".txt", "Text" },
            { ".msg", "E-mail" }, { ".eml", "E-mail" },
            { ".jpg", "Image" }, { ".jpeg", "Image" }, { ".png", "Image" }, { ".gif", "Image" }, { ".bmp", "Image" }, { ".tif", "Image" }, { ".tiff", "Image" },
            { ".zip", "Compressed" },
            { ".url", "Hyperlink" },
        };

        /// <summary>
        /// The kind of the file by the extension of <paramref name="fileName"/> (a bare extension such as "pdf" or
        /// ".pdf" works too); an unknown extension is its own kind in capitals, no extension is "File".
        /// </summary>
        public static DocumentImageType GetImageType(string fileName)
        {
            string name = (fileName ?? string.Empty).Trim();
            string extension = Path.GetExtension(name);
            if (string.IsNullOrEmpty(extension) && name.Length > 0 && name.IndexOfAny(new[] { '.', ' ' }) < 0)
            {
                extension = "." + name;
            }

            string kind;
            if (!Kinds.TryGetValue(extension, out kind))
            {
                kind = string.IsNullOrEmpty(extension) ? "File" : extension.TrimStart('.').ToUpperInvariant();
            }

            return new DocumentImageType { FileImageType = kind };
        }

        /// <summary>The kind of a file: its display name (FileImageType).</summary>
        public class DocumentImageType
        {
            public string FileImageType { get; set; }
        }
    }
}
