// Stand-in for MELRILIX.Document.UI.Common.Constants.OperationConstants: the codes of the operations whose failures are reported.
namespace MELRILIX.Document.UI.Common.Constants
{
    public static partial class OperationConstants
    {
        public const int ShareSafeActivefiles = 1130;

        public const int GetShareSafeUrl = 1131;
    }
}
