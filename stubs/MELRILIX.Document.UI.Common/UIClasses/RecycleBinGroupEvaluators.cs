// Stand-in for the group-by evaluators of MELRILIX.Document.UI.Common.UIClasses (DateGroupEvaluator, FileSizeGroupEvaluator, FileNameGroupEvaluator, StorageAreaGroupEvaluator).
namespace MELRILIX.Document.UI.Common.UIClasses
{
    /// <summary>Groups a date column into date ranges; the views only create it and hand it to the grid.</summary>
    public class DateGroupEvaluator
    {
    }

    /// <summary>Groups a file size column into size ranges.</summary>
    public class FileSizeGroupEvaluator
    {
    }

    /// <summary>Groups a file name column by first letter.</summary>
    public class FileNameGroupEvaluator
    {
    }

    /// <summary>Groups a storage area column by storage kind.</summary>
    public class StorageAreaGroupEvaluator
    {
    }
}
