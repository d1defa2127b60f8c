// Stand-in for MELRILIX.CommonUI.FAM.Interface.Services: the services the FAM shell offers its modules.
namespace MELRILIX.CommonUI.FAM.Interface.Services
{
    /// <summary>Answers whether a named feature switch of the shell is on.</summary>
    public interface IFAMFeatureManagerService
    {
        bool IsFeatureEnabled(string featureName);
    }
}
