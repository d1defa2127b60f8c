// Stand-in for the collection extension methods of MELRILIX.Document.UI.Common.UIClasses (lists of the views): bindable copies and per-item actions.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;

    public static partial class ListExtensions
    {
        /// <summary>The items, in order, in a new BindingList (a null sequence gives an empty one).</summary>
        public static BindingList<T> ToBindingList<T>(this IEnumerable<T> source)
        {
            BindingList<T> list = new BindingList<T>();
            if (source != null)
            {
                foreach (T item in source)
                {
                    list.Add(item);
                }
            }

            return list;
        }

        /// <summary>Runs the action on each item in order (for lists that are not List&lt;T&gt;).</summary>
        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (T item in source)
            {
                action(item);
            }
        }
    }
}
