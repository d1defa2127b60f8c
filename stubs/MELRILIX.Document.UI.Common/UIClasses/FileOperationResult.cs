// Stand-in for MELRILIX.Document.UI.Common.UIClasses.FileOperationResult: the outcome of an operation on a file, as the file properties dialog reads it.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    public class FileOperationResult
    {
        /// <summary>True when the operation failed.</summary>
        public bool IsError { get; set; }

        /// <summary>The error to show when it failed.</summary>
        public string Message { get; set; }
    }
}
