namespace MELRILIX.Document.UI.DocumentCentral.Module.UIClasses
{
    using Microsoft.Practices.CompositeUI;

    using MELRILIX.Document.UI.DocumentCentral.Views;
    using MELRILIX.Document.UI.Common;
    using global::MELRILIX.Document.UI.Common.UIClasses;

    /// <summary>
    /// All methods related to Recycle bin Object
    /// </summary>
    public static class RecycleBinManager
    {
        /// <summary>
        /// Gets the recycle bin instance.. if recycle bin instance null new instance is creating
        /// </summary>
        /// <param name="workItem">The work item.</param>
        /// <returns>recycle bin</returns>
        public static RecycleBin GetInstance(WorkItem workItem)
        {
            // One RecycleBin is shared by all callers. The unlocked null check avoids taking the
            // lock once the instance exists. The second check inside the lock stops two threads
            // from both creating one.
            if (recycleBinInstance == null)
            {
                lock (syncRoot)
                {
                    if (recycleBinInstance == null)
                        recycleBinInstance = new RecycleBin(workItem);
                }
            }
            else
            {
                lock (syncRoot)
                {
                        // Each later call points the existing window at the caller's work item, so
                        // the last caller wins.
                        recycleBinInstance._workItem = workItem;
                }
            }
            return recycleBinInstance;
        }

        /// <summary>
        /// The field is volatile so the unlocked read sees a fully assigned instance.
        /// </summary>
        static volatile RecycleBin recycleBinInstance;
        static object syncRoot = new object();
    }
}
