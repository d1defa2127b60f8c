// Stand-in for MELRILIX.Document.UI.Common.UIClasses.IXamGridExtensions: what a view with a grid offers the bar over that grid.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    /// <summary>
    /// Refresh, expand all and collapse all of a view's grid.
    /// </summary>
    public interface IXamGridExtensions
    {
        void Refresh();

        void ExpandAll();

        void CollapseAll();
    }
}
