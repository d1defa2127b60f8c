// Stand-in for MELRILIX.Document.UI.Common.UIClasses.DocumentHelper (account): the firm's account number.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    public static partial class DocumentHelper
    {
        /// <summary>The signed-in firm's account number; the host sets it after sign-in (empty until then).</summary>
        public static string AccountNumber { get; set; } = string.Empty;

        public static string GetAccountNumber()
        {
            return AccountNumber;
        }
    }
}
