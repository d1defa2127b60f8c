// Stand-in for the shared document UI's string extension ContainsAIText (MELRILIX.Document.UI.Common.UIClasses): a search-as-you-type match.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    using System.Globalization;

    public static class StringExtensions
    {
        /// <summary>Whether the text contains the part, ignoring case and accents; an empty part is in every text.</summary>
        public static bool ContainsAIText(this string text, string part)
        {
            if (text == null)
            {
                return false;
            }

            return CultureInfo.CurrentCulture.CompareInfo.IndexOf(text, part ?? string.Empty, CompareOptions.IgnoreCase | CompareOptions.IgnoreNonSpace) >= 0;
        }
    }
}
