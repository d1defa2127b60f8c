// Stand-in for namespaces the module only imports: the master data service's admin proxies (MELRILIX.Pfx.MDS.Proxies.AdminService) and the e-mail service (MELRILIX.Pfx.Document.Services.EmailService).
namespace MELRILIX.Pfx.MDS.Proxies.AdminService
{
    using MELRILIX.Pfx.Services.InMemory;

    /// <summary>The master data admin service. PendingApproval.cs only names the namespace (an unused alias), so it has no operation.</summary>
    public class AdminServiceClient : ServiceClientBase
    {
        public AdminServiceClient()
            : base(null)
        {
        }
    }
}

namespace MELRILIX.Pfx.Document.Services.EmailService
{
    using MELRILIX.Pfx.Services.InMemory;

    /// <summary>The e-mail service. ProcessPendingApprovalManager only imports the namespace, so it has no operation.</summary>
    public class EmailServiceClient : ServiceClientBase
    {
        public EmailServiceClient()
            : base(null)
        {
        }
    }
}
