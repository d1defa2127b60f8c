// Stand-in for MELRILIX.Document.UI.Common.UIClasses.IXamGridExtensions: the grid operations of a list view that the grid top panel starts.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    public interface IXamGridExtensions
    {
        void Refresh();

        void ExpandAll();

        void CollapseAll();
    }
}
