// Stand-in for MELRILIX.Document.UI.Common.UIClasses.HeaderCheckBoxInfo: the state of a grid's select-all header check box.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    using System.ComponentModel;

    /// <summary>
    /// Declared as a resource of a view and bound (two-way) by the header check box; the view clears IsSelectAll
    /// after each load, which the bound check box shows.
    /// </summary>
    public class HeaderCheckBoxInfo : INotifyPropertyChanged
    {
        private bool isSelectAll;

        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsSelectAll
        {
            get
            {
                return isSelectAll;
            }

            set
            {
                if (isSelectAll != value)
                {
                    isSelectAll = value;
                    PropertyChangedEventHandler handler = PropertyChanged;
                    if (handler != null)
                    {
                        handler(this, new PropertyChangedEventArgs("IsSelectAll"));
                    }
                }
            }
        }
    }
}
