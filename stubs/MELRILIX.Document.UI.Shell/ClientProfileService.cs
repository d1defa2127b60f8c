// Stand-in for the FAM shell's client profile (its implementation of MELRILIX.CommonUI.FAM.Interface.Services.IClientProfileService).
namespace MELRILIX.Document.UI.Shell.Services
{
    using System;
    using System.Diagnostics;
    using MELRILIX.CommonUI.FAM.Interface.Services;

    /// <summary>The host has no client profile module: a request to open a profile is traced, and nothing opens.</summary>
    public class ClientProfileService : IClientProfileService
    {
        public void OpenClientProfile(Guid clientGuid)
        {
            Trace.TraceInformation("Shell: open the client profile of {0}.", clientGuid);
        }
    }
}
