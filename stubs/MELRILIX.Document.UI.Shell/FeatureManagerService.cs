// Stand-in for the FAM shell's feature switches (its implementation of MELRILIX.CommonUI.FAM.Interface.Services.IFAMFeatureManagerService).
namespace MELRILIX.Document.UI.Shell.Services
{
    using System;
    using System.Collections.Generic;
    using MELRILIX.CommonUI.FAM.Interface.Services;

    /// <summary>A feature is on when the host named it when it made the service; every other feature is off.</summary>
    public class FeatureManagerService : IFAMFeatureManagerService
    {
        private readonly HashSet<string> _enabled;

        public FeatureManagerService(params string[] enabledFeatures)
        {
            _enabled = new HashSet<string>(enabledFeatures ?? new string[0], StringComparer.OrdinalIgnoreCase);
        }

        public bool IsFeatureEnabled(string featureName)
        {
            return featureName != null && _enabled.Contains(featureName);
        }
    }
}
