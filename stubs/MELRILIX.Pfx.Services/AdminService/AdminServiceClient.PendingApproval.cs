// Stand-in for the document type and year lookups of the remote admin service (MELRILIX.Pfx.Document.Services.AdminService.AdminServiceClient).
namespace MELRILIX.Pfx.Document.Services.AdminService
{
    using MELRILIX.Pfx.Services.InMemory;

    public partial class AdminServiceClient
    {
        /// <summary>The firm's document types.</summary>
        public FileTypeList GetFileTypes()
        {
            this.EnsureOpen();
            return ServiceStore.Read(() => ServiceStore.CopyAll<FileType, FileTypeList>(ServiceStore.FileTypes));
        }

        /// <summary>The firm's years.</summary>
        public YearList GetYears()
        {
            this.EnsureOpen();
            return ServiceStore.Read(() => ServiceStore.CopyAll<Year, YearList>(ServiceStore.Years));
        }
    }
}
