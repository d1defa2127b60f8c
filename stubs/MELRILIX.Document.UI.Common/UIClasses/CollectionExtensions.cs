// Stand-in for the collection extension methods of MELRILIX.Document.UI.Common.UIClasses: copy a sequence into a list type.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    using System.Collections.Generic;

    public static partial class CollectionExtensions
    {
        /// <summary>
        /// Copies the items, in order, into a new list of the given list type (a service contract list, a BindingList...).
        /// The items themselves are not copied. A null sequence gives an empty list.
        /// </summary>
        public static TList ToCustomList<TItem, TList>(this IEnumerable<TItem> source) where TList : ICollection<TItem>, new()
        {
            TList result = new TList();
            if (source != null)
            {
                foreach (TItem item in source)
                {
                    result.Add(item);
                }
            }

            return result;
        }
    }
}
