// Stand-in for MELRILIX.CommonUI.FAM.Interface.Services.IClientProfileService: the client profile of the FAM shell.
namespace MELRILIX.CommonUI.FAM.Interface.Services
{
    using System;

    /// <summary>Opens a client's profile (its portal management) in the FAM shell.</summary>
    public interface IClientProfileService
    {
        void OpenClientProfile(Guid clientGuid);
    }
}
