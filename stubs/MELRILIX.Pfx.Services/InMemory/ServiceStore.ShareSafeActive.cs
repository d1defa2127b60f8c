// The stand-in's own in-memory server: who sent the active ShareSafe files (no real counterpart).
namespace MELRILIX.Pfx.Services.InMemory
{
    using System;
    using System.Collections.Generic;

    public static partial class ServiceStore
    {
        private static readonly bool ShareSafeActiveResetRegistered = OnClear(() => ShareSafeActiveFileSenders.Clear());

        /// <summary>
        /// The sender of each active ShareSafe file (<see cref="ShareSafeActiveFiles"/>): the file's GUID to the GUID
        /// of the user who sent it (the document SDK client's GetActiveFilesFromShareSafe with Sender).
        /// </summary>
        public static Dictionary<Guid, Guid> ShareSafeActiveFileSenders { get; } = new Dictionary<Guid, Guid>();
    }
}
