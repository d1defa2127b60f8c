// Stand-in for the configuration operations of the remote admin service (MELRILIX.Pfx.Document.Services.AdminService.AdminServiceClient).
namespace MELRILIX.Pfx.Document.Services.AdminService
{
    using System;
    using System.Linq;
    using MELRILIX.Pfx.Services.InMemory;

    public partial class AdminServiceClient
    {
        /// <summary>The firm's settings (null when the store holds none).</summary>
        public FirmConfiguration GetFirmConfigurationByFirmIntID()
        {
            this.EnsureOpen();
            return ServiceStore.Read(() => ServiceStore.Copy(ServiceStore.FirmConfiguration));
        }

        /// <summary>The firm's automatic purge schedule (until one is saved, the firm's default: automatic purge off).</summary>
        public PurgeConfigure GetPurgeConfigureByFirmIntID()
        {
            this.EnsureOpen();
            return ServiceStore.Read(() => ServiceStore.Copy(ServiceStore.PurgeConfiguration) ?? new PurgeConfigure());
        }

        /// <summary>Saves the firm's automatic purge schedule in place of the stored one.</summary>
        public void UpdatePurgeConfigure(PurgeConfigure purgeConfigure)
        {
            this.EnsureOpen();
            if (purgeConfigure == null)
            {
                throw new ArgumentNullException(nameof(purgeConfigure));
            }

            PurgeConfigure copy = ServiceStore.Copy(purgeConfigure);
            ServiceStore.Change(() => ServiceStore.PurgeConfiguration = copy);
        }

        /// <summary>
        /// The firm's recycle bin settings (until some are saved, the firm's default: a 1 GB bin that does not delete
        /// on full), with UsedDiskSpace worked out from the sizes of the files now in the recycle bin.
        /// </summary>
        public RecycleBinConfigure GetRecycleBinConfigByFirmIntID()
        {
            this.EnsureOpen();
            return ServiceStore.Read(() =>
            {
                RecycleBinConfigure configure = ServiceStore.Copy(ServiceStore.RecycleBinConfiguration) ??
                    new RecycleBinConfigure { MaxDiskSpace = 1024L * 1024 * 1024, DeleteOnFull = "F" };
                configure.UsedDiskSpace = ServiceStore.RecycleBinFiles.Sum(f => f.Size);
                return configure;
            });
        }

        /// <summary>Saves the firm's recycle bin settings in place of the stored ones (UsedDiskSpace is not a setting: it is kept out).</summary>
        public void UpdateRecycleBinConfig(RecycleBinConfigure recycleBinConfigure)
        {
            this.EnsureOpen();
            if (recycleBinConfigure == null)
            {
                throw new ArgumentNullException(nameof(recycleBinConfigure));
            }

            RecycleBinConfigure copy = ServiceStore.Copy(recycleBinConfigure);
            copy.UsedDiskSpace = 0;
            ServiceStore.Change(() => ServiceStore.RecycleBinConfiguration = copy);
        }
    }
}
