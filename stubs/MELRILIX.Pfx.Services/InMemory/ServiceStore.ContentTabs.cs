// The stand-in's own in-memory server: file groups, searchable documents, favourites and saved recent entities (no real counterpart).
namespace MELRILIX.Pfx.Services.InMemory
{
    using System;
    using System.Collections.Generic;
    using MELRILIX.Pfx.Document.Services.FileService;
    using MELRILIX.Pfx.Document.Services.SearchService;

    public static partial class ServiceStore
    {
        private static long timestampCounter;

        /// <summary>The firm's file groups (DocumentServiceClient.CreateFileGroup, UpdateFileGroup, DeleteFileGroup, GetFileGroupByFirmIntID).</summary>
        public static List<FileGroup> FileGroups { get; } = NewList<FileGroup>();

        /// <summary>Which file (FileGuid of <see cref="SearchDocuments"/>) is in which file group.</summary>
        public static List<FileGroupMember> FileGroupMembers { get; } = NewList<FileGroupMember>();

        /// <summary>The documents the search service finds by entity or by file group.</summary>
        public static List<DocumentSearchResult> SearchDocuments { get; } = NewList<DocumentSearchResult>();

        /// <summary>The users' favourites (SearchServiceClient.InsertFavouriteEntityList, ...).</summary>
        public static List<FavouriteEntity> FavouriteEntities { get; } = NewList<FavouriteEntity>();

        /// <summary>A new record version for a Timestamp (eight bytes, growing).</summary>
        internal static byte[] NextTimestamp()
        {
            return BitConverter.GetBytes(System.Threading.Interlocked.Increment(ref timestampCounter));
        }
    }

    /// <summary>A file's place in a file group.</summary>
    public class FileGroupMember
    {
        public FileGroupMember(long fileGroupIntID, Guid fileGuid)
        {
            this.FileGroupIntID = fileGroupIntID;
            this.FileGuid = fileGuid;
        }

        public long FileGroupIntID { get; private set; }

        public Guid FileGuid { get; private set; }
    }
}
