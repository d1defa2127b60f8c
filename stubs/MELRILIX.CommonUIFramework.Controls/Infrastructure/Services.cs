// Stand-in for the CommonUIFramework shell service contracts the module asks its WorkItem for.
using System.Collections.Generic;
using Microsoft.Practices.CompositeUI;

namespace MELRILIX.CommonUIFramework.Infrastructure.Interface.Services
{
    /// <summary>Loads further modules into a WorkItem when they are first needed.</summary>
    public interface ILoadonDemandService
    {
        void LoadModules(WorkItem workItem, string moduleName, string profileName);
    }

    /// <summary>The running application as the shell sees it.</summary>
    public interface IApplicationService
    {
        /// <summary>The command-line arguments by switch name; the arguments without a switch are under the empty key.</summary>
        IDictionary<string, string[]> CommandLineArgs { get; }
    }
}
