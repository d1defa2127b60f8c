// Stand-in for the CommonUIFramework ControlledWorkItem<TController>: a child WorkItem that builds its module's controller.
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;

namespace MELRILIX.CommonUIFramework.Infrastructure.Interface
{
    /// <summary>
    /// The WorkItem of one module. The shell adds it to its root WorkItem (AddChild or Items.AddNew); while the
    /// WorkItem is built, it builds <see cref="Controller"/> inside itself, so the controller's WorkItem is this one and
    /// its Parent is the shell's. The shell then calls Controller.Run().
    /// </summary>
    public class ControlledWorkItem<TController> : WorkItem
        where TController : WorkItemController
    {
        /// <summary>The module's controller, built in this WorkItem.</summary>
        [CreateNew]
        public TController Controller { get; private set; }
    }
}
