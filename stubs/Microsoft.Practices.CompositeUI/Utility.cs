// Stand-in for the Composite UI Application Block's utility types: the event arguments that carry one value.
using System;

namespace Microsoft.Practices.CompositeUI.Utility
{
    /// <summary>Event arguments that carry one value to the subscribers of a topic.</summary>
    public class DataEventArgs<TData> : EventArgs
    {
        public DataEventArgs(TData data)
        {
            Data = data;
        }

        public TData Data { get; private set; }
    }
}
