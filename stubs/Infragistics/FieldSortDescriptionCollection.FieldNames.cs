// Stand-in for Infragistics' FieldSortDescriptionCollection (lookups by field name).
namespace Infragistics.Windows.DataPresenter
{
    public partial class FieldSortDescriptionCollection
    {
        /// <summary>True when a field of this name is sorted (or grouped).</summary>
        public bool Contains(string fieldName)
        {
            return this[fieldName] != null;
        }
    }
}
