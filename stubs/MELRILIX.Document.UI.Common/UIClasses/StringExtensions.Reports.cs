// Stand-in for the text search extension of MELRILIX.Document.UI.Common.UIClasses (ContainsAIText).
namespace MELRILIX.Document.UI.Common.UIClasses
{
    using System.Globalization;

    public static partial class StringExtensions
    {
        /// <summary>
        /// Whether the text contains the searched text, ignoring case and accents (a null text contains nothing).
        /// </summary>
        public static bool ContainsAIText(this string text, string searched)
        {
            if (text == null || searched == null)
            {
                return false;
            }

            return CultureInfo.CurrentCulture.CompareInfo.IndexOf(text, searched, CompareOptions.IgnoreCase | CompareOptions.IgnoreNonSpace) >= 0;
        }
    }
}
