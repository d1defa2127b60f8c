using MELRILIX.Pfx.Document.Services.FileService;
using Microsoft.Practices.CompositeUI.Utility;

namespace MELRILIX.Document.UI.DocumentCentral
{
    /// <summary>
    /// The Share Safe tab: the active files sent through Share Safe and the files received through it.
    /// </summary>
    public interface IShareSafe
    {
        /// <summary>
        /// Takes a file that was added to the firm's files out of the received files.
        /// </summary>
        void AddFilesFromShareSafeEvent(DataEventArgs<Metadata> pae);
    }
}
