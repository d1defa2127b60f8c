// Stand-in for MELRILIX.Document.UI.Common's error types and log numbers of the recycle bin views (DocumentExceptionCode, UiLogEntryNumber).
namespace MELRILIX.Document.UI.Common
{
    using System;


    /// <summary>The error codes DocumentExceptionHandler logs a failed operation under.</summary>
    public static class DocumentExceptionCode
    {
        public const int GetCloudPurgeFilesByFirmIntIdFailed = 1101;
        public const int FailedToRestoreFiles = 1102;
        public const int UpdateSearchGridLayoutFailed = 1103;
        public const int GetFirmConfigFailed = 1108;
    }

    /// <summary>The UI log entry numbers of the file deletion log's operations.</summary>
    public static class UiLogEntryNumber
    {
        public const int FileDeletionLog_GetAll = 1055;
        public const int FileDeletionLog_UpdateSearchGridLayout = 1097;
    }
}
