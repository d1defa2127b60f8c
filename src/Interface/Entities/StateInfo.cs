using MELRILIX.Pfx.Document.Services.AdminService;
using MELRILIX.Pfx.Document.Services.FileService;
using Microsoft.Practices.CompositeUI;

namespace MELRILIX.Document.UI.DocumentCentral.Interface.Entities
{
    /// <summary>
    /// The files a context-menu operation works on, who runs it and which operation it is. The same object is
    /// handed back when the operation completes (DataEventArgs of the "ContextMenuOperationCompleted" topics).
    /// </summary>
    public class StateInfo
    {
        /// <summary>
        /// The signed-in user who runs the operation.
        /// </summary>
        public User CurrentUser { get; set; }

        /// <summary>
        /// The work item the operation runs in; null when the operation needs none.
        /// </summary>
        public WorkItem WorkItem { get; set; }

        /// <summary>
        /// The files the operation works on.
        /// </summary>
        public MetadataList Documents { get; set; }

        /// <summary>
        /// The operation; Undefined until one is set.
        /// </summary>
        public ContextMenuOperations MenuOperation { get; set; }
    }
}
