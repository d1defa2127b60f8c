// Stand-in for MELRILIX.Document.UI.Common.UIClasses.UserOption: the signed-in user's display options.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    public class UserOption
    {
        /// <summary>Whether a box tells the user that a step succeeded.</summary>
        public bool IsShowSuccessPrompt { get; set; }
    }
}
