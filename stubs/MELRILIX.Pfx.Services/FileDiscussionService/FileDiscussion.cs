// Stand-in for the file discussion service's client and contracts (namespace MELRILIX.Pfx.Document.Services.FileDiscussionService).
namespace MELRILIX.Pfx.Document.Services.FileDiscussionService
{
    using System;
    using System.Collections.Generic;
    using MELRILIX.Pfx.Services.InMemory;

    /// <summary>A discussion thread on a file.</summary>
    public class FileDiscussion
    {
        public long ThreadID { get; set; }

        public Guid FileGuid { get; set; }

        public bool StickyFlg { get; set; }

        public bool ClosedFlg { get; set; }
    }

    public class FileDiscussionList : List<FileDiscussion>
    {
    }

    /// <summary>Works on <see cref="ServiceStore"/>; opens no connection.</summary>
    public class FileDiscussionServiceClient : ServiceClientBase
    {
        public FileDiscussionServiceClient()
            : base(null)
        {
        }

        /// <summary>The discussions the signed-in user takes part in.</summary>
        public FileDiscussionList GetDiscussionListByUser()
        {
            this.EnsureOpen();
            return ServiceStore.Read(() => ServiceStore.CopyAll<FileDiscussion, FileDiscussionList>(ServiceStore.DiscussionsOfSignedInUser));
        }
    }
}
