// Stand-in for the ShareSafe operations of the document SDK's service client (ELDETEC.Axcess.Document.Services.SDK.Clients.DocServiceClient).
namespace ELDETEC.Axcess.Document.Services.SDK.Clients
{
    using System;
    using System.Linq;
    using ELDETEC.Axcess.Document.Common.Models;
    using MELRILIX.Pfx.Document.BusinessEntities.Common;
    using MELRILIX.Pfx.Services.InMemory;

    public partial class DocServiceClient
    {
        /// <summary>
        /// The active ShareSafe files of the firm: with <see cref="ShareSafeFileView.Sender"/> those that the user
        /// <paramref name="userGuid"/> sent (<see cref="ServiceStore.ShareSafeActiveFileSenders"/>), with
        /// <see cref="ShareSafeFileView.All"/> all of them.
        /// </summary>
        public BaseList<ShareSafeFileMetadata> GetActiveFilesFromShareSafe(ShareSafeFileView sfeFileViewFilter, Guid userGuid)
        {
            this.EnsureOpen();
            return ServiceStore.Read(() => ServiceStore.CopyAll<ShareSafeFileMetadata, BaseList<ShareSafeFileMetadata>>(
                ServiceStore.ShareSafeActiveFiles.Where(f => sfeFileViewFilter == ShareSafeFileView.All || SentBy(f.FileGUID, userGuid))));
        }

        private static bool SentBy(Guid fileGuid, Guid userGuid)
        {
            Guid senderGuid;
            return ServiceStore.ShareSafeActiveFileSenders.TryGetValue(fileGuid, out senderGuid) && senderGuid == userGuid;
        }
    }
}
