// Stand-in for the firm, entity synchronisation and list option operations of the remote admin service (MELRILIX.Pfx.Document.Services.AdminService.AdminServiceClient).
namespace MELRILIX.Pfx.Document.Services.AdminService
{
    using MELRILIX.Pfx.Services.InMemory;

    public partial class AdminServiceClient
    {
        /// <summary>The signed-in firm (<see cref="ServiceStore.Firm"/>); null when none is stored.</summary>
        public Firm GetFirmByFirmIntID()
        {
            this.EnsureOpen();
            return ServiceStore.Read(() => ServiceStore.Copy(ServiceStore.Firm));
        }

        /// <summary>
        /// Asks the server to bring the firm's entities up to date with their source. The store holds one entity list
        /// and no source behind it, so the stand-in only counts the request (<see cref="ServiceStore.EntitySynchronizations"/>).
        /// </summary>
        public void SynchronizeEntities()
        {
            this.EnsureOpen();
            ServiceStore.Change(() => ServiceStore.EntitySynchronizations++);
        }

        /// <summary>Stores which list-option sections the signed-in user has open (<see cref="ServiceStore.ListOptionStateOfSignedInUser"/>).</summary>
        public void UpdateListOptionState(ListOptionState listOptionState)
        {
            this.EnsureOpen();
            ServiceStore.Change(() => ServiceStore.ListOptionStateOfSignedInUser = listOptionState);
        }
    }
}
