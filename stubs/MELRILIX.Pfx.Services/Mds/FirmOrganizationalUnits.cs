// Stand-in for the master data service's firm organizational units client and contracts (MELRILIX.Pfx.MDS.Service.FirmOrganizationalUnits, MELRILIX.Pfx.MDS.Proxies).
namespace MELRILIX.Pfx.MDS.Proxies
{
    using System;

    /// <summary>A role the firm assigns staff to clients under (e.g. "Partner").</summary>
    public class FirmClientStaffAssignment
    {
        public Guid Guid { get; set; }

        public string Name { get; set; }
    }
}

namespace MELRILIX.Pfx.MDS.Service.FirmOrganizationalUnits
{
    using System.Collections.Generic;
    using MELRILIX.Pfx.MDS.Proxies;
    using MELRILIX.Pfx.Services.InMemory;

    public class FirmClientStaffAssignmentList : List<FirmClientStaffAssignment>
    {
    }

    /// <summary>Works on <see cref="ServiceStore"/>; opens no connection.</summary>
    public class FirmOrganizationalUnitsServiceClient : ServiceClientBase
    {
        public FirmOrganizationalUnitsServiceClient()
            : base(null)
        {
        }

        /// <summary>Every client-staff assignment of the firm.</summary>
        public FirmClientStaffAssignmentList GetAllFirmClientStaffAssignments()
        {
            this.EnsureOpen();
            return ServiceStore.Read(() => ServiceStore.CopyAll<FirmClientStaffAssignment, FirmClientStaffAssignmentList>(ServiceStore.FirmClientStaffAssignments));
        }
    }
}
