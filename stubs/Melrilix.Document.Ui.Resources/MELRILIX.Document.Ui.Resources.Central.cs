// Stand-in for the product's resource strings (Central) as UIClasses/PendingApproval.cs imports them, under the upper-case namespace MELRILIX.Document.Ui.Resources: each key returns its own name, a format keeps its placeholder.

namespace MELRILIX.Document.Ui.Resources
{
    public static class Central
    {
        public static string PendingApproval_FileCountFormat { get { return "PendingApproval_FileCountFormat"; } }
        // Used as a string.Format format with 1 argument.
        public static string PendingApproval_FilesCountFormat { get { return "PendingApproval_FilesCountFormat {0}"; } }
    }
}
