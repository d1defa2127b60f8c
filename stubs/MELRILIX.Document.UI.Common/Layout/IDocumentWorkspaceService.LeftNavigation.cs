// Stand-in for the shell layout's document workspace service (MELRILIX.Document.UI.Layout.Interface.Services.IDocumentWorkspaceService): the member the left navigation bar uses.
namespace MELRILIX.Document.UI.Layout.Interface.Services
{
    public partial interface IDocumentWorkspaceService
    {
        /// <summary>Sets the hint of the quick search box and what the quick search searches in (entity type code and id; 0 for a whole list).</summary>
        void SetSearchMaskText(string maskText, string entityType, long entityIntID);
    }
}
