// Stand-in for MELRILIX.Document.UI.Common.UIClasses.FileStatus: the states of a file behind the one-letter FileStatus of its metadata.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    /// <summary>A file's state; each value is the one-letter code the file service stores in Metadata.FileStatus.</summary>
    public enum FileStatus
    {
        CheckedOut = 'O',
        PendingCheckIn = 'P',
        Missing = 'M',
        Orphan = 'X',
        HideFlagged = 'H',
        Repair = 'R',
        RemovedFromDocumentManagement = 'D',
    }

    public static class FileStatusExtensions
    {
        /// <summary>The state a one-letter FileStatus code stands for.</summary>
        public static FileStatus ToFileStatus(this char fileStatus)
        {
            return (FileStatus)char.ToUpperInvariant(fileStatus);
        }
    }
}
