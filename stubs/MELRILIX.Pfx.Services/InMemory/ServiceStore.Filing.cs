// The stand-in's own in-memory server: the firm's document types and years (no real counterpart).
namespace MELRILIX.Pfx.Services.InMemory
{
    using System.Collections.Generic;
    using MELRILIX.Pfx.Document.Services.AdminService;

    public static partial class ServiceStore
    {
        /// <summary>The firm's document types (AdminServiceClient.GetFileTypes).</summary>
        public static List<FileType> FileTypes { get; } = NewList<FileType>();

        /// <summary>The firm's years (AdminServiceClient.GetYears).</summary>
        public static List<Year> Years { get; } = NewList<Year>();
    }
}
