// Stand-in for MELRILIX.Document.UI.Common.UIClasses.FileUploadHelper: the process-wide switch for distributed document storage.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    public static class FileUploadHelper
    {
        /// <summary>
        /// True when documents go to the distributed storage (through the SDK client) rather than the document
        /// service; the module sets it from the FAM feature switch when it starts.
        /// </summary>
        public static bool IsDocumentDistributedStorageEnabled { get; set; }
    }
}
