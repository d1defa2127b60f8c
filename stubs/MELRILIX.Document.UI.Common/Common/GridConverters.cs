// Stand-in for the grid value converters of MELRILIX.Document.UI.Common (FileTypeConvertor, CloudPurgeFileStatusConvertor, GridDateTimeValueConverter).
namespace MELRILIX.Document.UI.Common
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using MELRILIX.Document.UI.Common.UIClasses;

    /// <summary>Shows a file's extension as its kind (FileTypeImageManager).</summary>
    public class FileTypeConvertor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == null ? string.Empty : FileTypeImageManager.GetImageType(value.ToString()).FileImageType;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }

    /// <summary>Shows the one-letter status of a file in cloud storage: "Q" queued for restore, "U" restore unfinished, otherwise purged.</summary>
    public class CloudPurgeFileStatusConvertor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string status = value == null ? string.Empty : value.ToString().Trim().ToUpperInvariant();
            switch (status)
            {
                case "Q":
                    return "Queued for restore";
                case "U":
                    return "Restore not finished";
                default:
                    return "Purged";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }

    /// <summary>Shows a stored (UTC) date in local time; no date shows empty.</summary>
    public class GridDateTimeValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is DateTime))
            {
                return string.Empty;
            }

            DateTime date = (DateTime)value;
            if (date == DateTime.MinValue)
            {
                return string.Empty;
            }

            return (date.Kind == DateTimeKind.Unspecified ? DateTime.SpecifyKind(date, DateTimeKind.Utc) : date).ToLocalTime().ToString(culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
