// Stand-in for the sequence extension methods of MELRILIX.Document.UI.Common.UIClasses that the pending approval files use.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;

    public static partial class CollectionExtensions
    {
        /// <summary>Runs the action on each item, in order.</summary>
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (T item in source)
            {
                action(item);
            }
        }

        /// <summary>Copies the items, in order, into a new BindingList.</summary>
        public static BindingList<T> ToBindingList<T>(this IEnumerable<T> source)
        {
            return source.ToCustomList<T, BindingList<T>>();
        }
    }
}
