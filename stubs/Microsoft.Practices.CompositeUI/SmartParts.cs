// Stand-in for the Composite UI Application Block's smart parts: the attribute that marks a view, the workspace
// contract the views are shown through, and the information a workspace takes with a view.
using System;
using System.Collections.ObjectModel;

namespace Microsoft.Practices.CompositeUI.SmartParts
{
    /// <summary>Marks a class whose objects are views (smart parts) of a WorkItem.</summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = true)]
    public sealed class SmartPartAttribute : Attribute
    {
    }

    /// <summary>What a workspace shows with a smart part.</summary>
    public interface ISmartPartInfo
    {
        string Title { get; set; }

        string Description { get; set; }
    }

    /// <summary>The title and description of a smart part in a workspace.</summary>
    public class SmartPartInfo : ISmartPartInfo, IDisposable
    {
        public string Title { get; set; }

        public string Description { get; set; }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>A place on screen that shows smart parts.</summary>
    public interface IWorkspace
    {
        ReadOnlyCollection<object> SmartParts { get; }

        void Show(object smartPart);

        void Show(object smartPart, ISmartPartInfo smartPartInfo);

        void Activate(object smartPart);

        void Close(object smartPart);
    }
}
