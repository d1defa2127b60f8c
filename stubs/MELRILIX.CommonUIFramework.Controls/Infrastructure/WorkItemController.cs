// Stand-in for the CommonUIFramework module controller base (WorkItemController): the start of a module in its WorkItem.
using Microsoft.Practices.CompositeUI;

namespace MELRILIX.CommonUIFramework.Infrastructure.Interface
{
    /// <summary>
    /// Base of a module's controller. The WorkItem that builds the controller fills <see cref="WorkItem"/>;
    /// the shell then calls <see cref="Run"/>. A derived controller that holds resources overrides <see cref="Dispose(bool)"/>.
    /// </summary>
    public abstract class WorkItemController
    {
        /// <summary>The WorkItem that built this controller.</summary>
        [ServiceDependency]
        public WorkItem WorkItem { get; set; }

        /// <summary>Starts the module; the base has nothing to start.</summary>
        public virtual void Run()
        {
        }

        /// <summary>Releases what the controller holds; the base holds nothing.</summary>
        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
