// Stand-in for the shell's on-demand module loader (its implementation of MELRILIX.CommonUIFramework.Infrastructure.Interface.Services.ILoadonDemandService).
namespace MELRILIX.Document.UI.Shell.Services
{
    using System.Collections.Generic;
    using System.Diagnostics;
    using MELRILIX.CommonUIFramework.Infrastructure.Interface.Services;
    using Microsoft.Practices.CompositeUI;

    /// <summary>
    /// Loads the modules a module asks for into a WorkItem. The host has no further module to load: a request is
    /// noted once per WorkItem, module and profile, and loads nothing.
    /// </summary>
    public class LoadonDemandService : ILoadonDemandService
    {
        private readonly HashSet<string> _loaded = new HashSet<string>();

        public void LoadModules(WorkItem workItem, string moduleName, string profileName)
        {
            string request = workItem.GetHashCode() + "/" + moduleName + "/" + profileName;
            if (_loaded.Add(request))
                Trace.TraceInformation("Shell: no module {0} ({1}) to load in this host.", moduleName, profileName);
        }
    }
}
