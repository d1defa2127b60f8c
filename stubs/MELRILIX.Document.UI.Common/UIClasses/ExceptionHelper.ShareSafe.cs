// Stand-in for MELRILIX.Document.UI.Common.UIClasses.ExceptionHelper (continued): an error message with no title of its own.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    public static partial class ExceptionHelper
    {
        public static void DisplayErrorMessage(string message)
        {
            DisplayErrorMessage(string.Empty, message);
        }
    }
}
