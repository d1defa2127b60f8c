// Stand-in for MELRILIX.Document.UI.Common.UIClasses.CollectionExtensions (continued): running an action on each item of a bindable list.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    using System;
    using System.Collections.ObjectModel;

    public static partial class CollectionExtensions
    {
        /// <summary>Runs the action on each item of the list, in order.</summary>
        public static void ForEach<T>(this Collection<T> source, Action<T> action)
        {
            foreach (T item in source)
            {
                action(item);
            }
        }
    }
}
