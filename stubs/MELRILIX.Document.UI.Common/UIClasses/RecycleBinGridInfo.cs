// Stand-in for MELRILIX.Document.UI.Common.UIClasses RecycleBinGridInfo, PurgeHistoryGridInfo, CloudPurgeFileGridInfo and FieldLayoutComparer: the default columns of the recycle bin grids.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    using System;
    using System.Collections.Generic;
    using MELRILIX.Pfx.Document.Services.SearchService;

    /// <summary>
    /// Each call gives a new list (the views insert their check box column into it). Columns are named after the
    /// contract's properties; the label of a column is its field name unless a display name is given.
    /// </summary>
    public static class RecycleBinGridInfo
    {
        public static LayoutInfoList GetRecycleBinDefaultFieldsList()
        {
            return GridColumns.Of("Name", "EntityName", "OriginalLocation", "Type", "Size", "UserID", "DateDeleted", "DateModified", "DateCreated", "ClassName", "SubclassName", "AssociatedPartner");
        }

        public static string GetRecycleBinFieldDisplayName(string fieldName, string displayName)
        {
            return string.IsNullOrEmpty(displayName) ? fieldName : displayName;
        }
    }

    public static class PurgeHistoryGridInfo
    {
        /// <summary>The deletion log's columns; the view adds StorageArea itself when both storages are configured.</summary>
        public static LayoutInfoList GetPurgeHistoryGridFieldsList(bool isCloudAndLocalManagedBothConfigured)
        {
            return GridColumns.Of("DisplayName", "EntityName", "VirtualFolderPath", "Type", "FileSize", "DeletedBy", "DeletedDtTm", "LastUpdatedDtTm", "AssociatedPartner");
        }
    }

    public static class CloudPurgeFileGridInfo
    {
        public static LayoutInfoList GetCloudPurgeFileGridFieldsList()
        {
            return GridColumns.Of("DisplayName", "EntityName", "VirtualFolderPath", "Type", "FileSize", "FileStatus", "CloudPurgedDtTm", "LastUpdatedDtTm", "AssociatedPartner");
        }
    }

    /// <summary>Two layout columns are the same when their field names are.</summary>
    public class FieldLayoutComparer : IEqualityComparer<LayoutInfo>
    {
        public bool Equals(LayoutInfo x, LayoutInfo y)
        {
            if (x == null || y == null)
            {
                return x == y;
            }

            return string.Equals(x.FieldName, y.FieldName, StringComparison.Ordinal);
        }

        public int GetHashCode(LayoutInfo obj)
        {
            return obj == null || obj.FieldName == null ? 0 : StringComparer.Ordinal.GetHashCode(obj.FieldName);
        }
    }

    internal static class GridColumns
    {
        internal static LayoutInfoList Of(params string[] fieldNames)
        {
            LayoutInfoList list = new LayoutInfoList();
            for (int i = 0; i < fieldNames.Length; i++)
            {
                list.Add(new LayoutInfo { FieldName = fieldNames[i], Order = i + 1, Width = 120, MinWidth = 50, IsChecked = true, SortBy = 'N' });
            }

            return list;
        }
    }
}
