/*
 * Operations a grid wrapper offers: refresh, expand all and collapse all.
 */
namespace MELRILIX.Document.UI.DocumentCentral.UIClasses
{
    public interface IXamGridExtension
    {
        void Refresh();
        void ExpandAll();
        void CollapseAll();
    }
}
