using MELRILIX.CommonUIFramework.Infrastructure.Interface;
using MELRILIX.Document.UI.DocumentCentral.Interface.Services;
using MELRILIX.Document.UI.Layout.Interface.Services;

namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    /// <summary>
    /// The shell services a presenter and its view use, taken from the presenter's work item (or a parent of it).
    /// Each returns null when the service is not registered.
    /// </summary>
    public static class PresenterServiceExtensions
    {
        /// <summary>
        /// The file operations of the shell's document module.
        /// </summary>
        public static IDocumentCentralServices GetDocumentCentralServices<TView>(this Presenter<TView> presenter)
        {
            return presenter.WorkItem.Services.Get<IDocumentCentralServices>();
        }

        /// <summary>
        /// The document lists, searches and uploads of the shell's document module.
        /// </summary>
        public static IDocumentServices GetDocumentServices<TView>(this Presenter<TView> presenter)
        {
            return presenter.WorkItem.Services.Get<IDocumentServices>();
        }

        /// <summary>
        /// The document workspace of the shell's layout.
        /// </summary>
        public static IDocumentWorkspaceService GetDocumentWorkspaceService<TView>(this Presenter<TView> presenter)
        {
            return presenter.WorkItem.Services.Get<IDocumentWorkspaceService>();
        }
    }
}
