// Stand-in for the shell layout's document workspace (its implementation of MELRILIX.Document.UI.Layout.Interface.Services.IDocumentWorkspaceService): the quick search hint the left navigation bar sets.
namespace MELRILIX.Document.UI.Shell.Services
{
    public partial class DocumentWorkspaceService
    {
        /// <summary>The hint the quick search box shows.</summary>
        public string SearchMaskText { get; private set; }

        /// <summary>The entity type code the quick search searches in (empty for all).</summary>
        public string SearchEntityType { get; private set; }

        /// <summary>The entity the quick search searches in (0 for a whole list).</summary>
        public long SearchEntityIntID { get; private set; }

        public void SetSearchMaskText(string maskText, string entityType, long entityIntID)
        {
            SearchMaskText = maskText;
            SearchEntityType = entityType;
            SearchEntityIntID = entityIntID;
        }
    }
}
