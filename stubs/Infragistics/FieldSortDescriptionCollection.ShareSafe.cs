// Stand-in for Infragistics' WPF DataPresenter sorted-field collection (FieldSortDescriptionCollection), continued: lookup by field name.
using System.Linq;

namespace Infragistics.Windows.DataPresenter
{
    public partial class FieldSortDescriptionCollection
    {
        // True when the collection holds a sort description of the field with this name.
        public bool Contains(string fieldName)
        {
            return this.Any(s => (s.Field != null ? s.Field.Name : s.FieldName) == fieldName);
        }
    }
}
