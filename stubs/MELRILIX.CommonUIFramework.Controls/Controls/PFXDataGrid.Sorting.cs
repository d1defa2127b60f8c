// Stand-in for the CommonUIFramework PFXDataGrid (continued): sorting again after the data changed.
namespace MELRILIX.CommonUIFramework.Controls
{
    using System.Linq;
    using Infragistics.Windows.DataPresenter;

    public partial class PFXDataGrid
    {
        /// <summary>Sorts the records again by the grid's sorted fields, after rows were added or changed.</summary>
        public void RefreshSorting()
        {
            FieldSortDescription[] sortedFields = DefaultFieldLayout.SortedFields.ToArray();
            DefaultFieldLayout.SortedFields.Clear();
            foreach (FieldSortDescription sortedField in sortedFields)
            {
                DefaultFieldLayout.SortedFields.Add(sortedField);
            }
        }
    }
}
