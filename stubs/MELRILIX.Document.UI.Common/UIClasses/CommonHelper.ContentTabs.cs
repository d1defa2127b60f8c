// Stand-in for MELRILIX.Document.UI.Common.UIClasses.CommonHelper (continued): resetting a grid before it is bound again.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    using System.ComponentModel;
    using MELRILIX.CommonUIFramework.Controls;

    public static partial class CommonHelper
    {
        /// <summary>Binds the grid to an empty temporary list, so no state of the old list stays when the new one is bound.</summary>
        public static void BindTempCollection(ref PFXDataGrid grid)
        {
            grid.DataSource = new BindingList<object>();
        }
    }
}
