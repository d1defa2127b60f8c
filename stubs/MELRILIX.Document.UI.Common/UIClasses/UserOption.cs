// Stand-in for MELRILIX.Document.UI.Common.UIClasses.UserOption: the signed-in user's client options.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    public class UserOption
    {
        /// <summary>Whether a message confirms an operation that succeeded; on unless the user turned it off.</summary>
        public bool IsShowSuccessPrompt { get; set; } = true;
    }
}
