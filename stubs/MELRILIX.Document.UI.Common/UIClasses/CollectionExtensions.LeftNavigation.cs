// Stand-in for the sequence extension methods of MELRILIX.Document.UI.Common.UIClasses that the left navigation bar uses.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    using System.Collections.Generic;
    using System.Linq;

    public static partial class CollectionExtensions
    {
        /// <summary>Whether the value is one of the given values.</summary>
        public static bool In<T>(this T value, IEnumerable<T> values)
        {
            return values.Contains(value);
        }
    }
}
