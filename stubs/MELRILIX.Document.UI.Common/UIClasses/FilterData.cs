// Stand-in for MELRILIX.Document.UI.Common.UIClasses.FilterData: one column filter of a grid.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    /// <summary>One filter set on a grid column.</summary>
    public partial class FilterData
    {
    }
}
