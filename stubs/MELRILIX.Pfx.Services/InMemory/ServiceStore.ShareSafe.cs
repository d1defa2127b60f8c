// The stand-in's own in-memory server: ShareSafe files, their recipients, address and permission (no real counterpart).
namespace MELRILIX.Pfx.Services.InMemory
{
    using System;
    using System.Collections.Generic;
    using MELRILIX.Pfx.Document.Services.FileService;

    public static partial class ServiceStore
    {
        private static readonly bool ShareSafeResetRegistered = OnClear(() =>
        {
            ShareSafeIncomingFileRecipients.Clear();
            ShareSafeUrl = null;
            ShareSafePermissionOfSignedInUser = false;
        });

        /// <summary>The files clients sent to the firm through ShareSafe (DocumentServiceClient.GetFilesFromShareSafe, ...).</summary>
        public static List<ShareSafeMetadata> ShareSafeIncomingFiles { get; } = NewList<ShareSafeMetadata>();

        /// <summary>
        /// The users each incoming ShareSafe file (<see cref="ShareSafeIncomingFiles"/>) was sent to: the file's GUID to
        /// the recipients' user GUIDs (DocumentServiceClient.GetFilesFromShareSafe with DefaultView).
        /// </summary>
        public static Dictionary<Guid, List<Guid>> ShareSafeIncomingFileRecipients { get; } = new Dictionary<Guid, List<Guid>>();

        /// <summary>The firm's ShareSafe address (DocumentServiceClient.GetShareSafeUrl / SaveShareSafeUrl).</summary>
        public static string ShareSafeUrl { get; set; }

        /// <summary>Whether the signed-in user has the ShareSafe permission (a permission, not a licence); false until a test sets it.</summary>
        public static bool ShareSafePermissionOfSignedInUser { get; set; }
    }
}
