// The stand-in's own in-memory server: ShareSafe files, address and permission (no real counterpart).
namespace MELRILIX.Pfx.Services.InMemory
{
    using System.Collections.Generic;
    using MELRILIX.Pfx.Document.Services.FileService;

    public static partial class ServiceStore
    {
        private static readonly bool ShareSafeResetRegistered = OnClear(() =>
        {
            ShareSafeUrl = null;
            ShareSafePermissionOfSignedInUser = false;
        });

        /// <summary>The files clients sent to the firm through ShareSafe (DocumentServiceClient.GetFilesFromShareSafe, ...).</summary>
        public static List<ShareSafeMetadata> ShareSafeIncomingFiles { get; } = NewList<ShareSafeMetadata>();

        /// <summary>The firm's ShareSafe address (DocumentServiceClient.GetShareSafeUrl / SaveShareSafeUrl).</summary>
        public static string ShareSafeUrl { get; set; }

        /// <summary>Whether the signed-in user has the ShareSafe permission (a permission, not a licence); false until a test sets it.</summary>
        public static bool ShareSafePermissionOfSignedInUser { get; set; }
    }
}
