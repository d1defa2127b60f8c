// Stand-in for the generated client of the remote admin service (MELRILIX.Pfx.Document.Services.AdminService.AdminServiceClient).
namespace MELRILIX.Pfx.Document.Services.AdminService
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using MELRILIX.Pfx.Services.InMemory;

    /// <summary>Works on <see cref="ServiceStore"/>; opens no connection. The firm is the store's firm.</summary>
    public partial class AdminServiceClient : ServiceClientBase
    {
        public AdminServiceClient()
            : base(null)
        {
        }

        /// <summary>
        /// The firm's portal clients: those of <paramref name="portalIntID"/>, or all for null. The stand-in keeps no
        /// per-user portal rights, so <paramref name="userGuid"/> (the asking user) narrows nothing.
        /// <paramref name="sortByClientSortName"/> orders the list by ClientSortName; <paramref name="distinctPortals"/>
        /// keeps one entry per portal.
        /// </summary>
        public PortalClientInfoList GetPortalClientsByFirmIntID(long? portalIntID, Guid userGuid, bool sortByClientSortName, bool distinctPortals)
        {
            this.EnsureOpen();
            return ServiceStore.Read(() =>
            {
                IEnumerable<PortalClientInfo> clients = ServiceStore.PortalClients
                    .Where(c => !portalIntID.HasValue || c.PortalIntID == portalIntID);
                if (distinctPortals)
                {
                    clients = clients.GroupBy(c => c.PortalIntID).Select(g => g.First());
                }

                if (sortByClientSortName)
                {
                    clients = clients.OrderBy(c => c.ClientSortName, StringComparer.CurrentCultureIgnoreCase);
                }

                return ServiceStore.CopyAll<PortalClientInfo, PortalClientInfoList>(clients);
            });
        }

        /// <summary>The firm's file classes, each with its own copy of its subclass list.</summary>
        public FileClassList GetByFirmIntID()
        {
            this.EnsureOpen();
            return ServiceStore.Read(() =>
            {
                FileClassList classes = new FileClassList();
                foreach (FileClass stored in ServiceStore.FileClasses)
                {
                    FileClass fileClass = ServiceStore.Copy(stored);
                    fileClass.Subclasses = ServiceStore.CopyAll<FileSubclass, FileSubclassList>(stored.Subclasses ?? new FileSubclassList());
                    classes.Add(fileClass);
                }

                return classes;
            });
        }

        /// <summary>
        /// Sends the e-mail: the stand-in puts it in <see cref="ServiceStore.SentEmails"/>, with the bytes of
        /// <paramref name="attachment"/> read from its current position when <paramref name="hasAttachment"/> is true.
        /// </summary>
        public void SendSupportEmail(bool hasAttachment, SendSupportEmail email, System.IO.Stream attachment)
        {
            this.EnsureOpen();
            if (email == null)
            {
                throw new ArgumentNullException(nameof(email));
            }

            byte[] content = null;
            if (hasAttachment && attachment != null)
            {
                using (System.IO.MemoryStream buffer = new System.IO.MemoryStream())
                {
                    attachment.CopyTo(buffer);
                    content = buffer.ToArray();
                }
            }

            ServiceStore.Change(() => ServiceStore.SentEmails.Add(new SentEmail(ServiceStore.Copy(email), content)));
        }

        /// <summary>The user of the staff member: the stand-in's users are found by their UserGuid (null when none).</summary>
        public User GetUserByStaffGuid(Guid staffGuid)
        {
            this.EnsureOpen();
            return ServiceStore.Read(() => ServiceStore.Copy(ServiceStore.Users.FirstOrDefault(u => u.UserGuid == staffGuid)));
        }

        /// <summary>The firm's users.</summary>
        public UserList GetUserByFirmIntID()
        {
            this.EnsureOpen();
            return ServiceStore.Read(() => ServiceStore.CopyAll<User, UserList>(ServiceStore.Users));
        }
    }
}
