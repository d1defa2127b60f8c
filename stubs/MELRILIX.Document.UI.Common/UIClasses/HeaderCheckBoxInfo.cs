// Stand-in for MELRILIX.Document.UI.Common.UIClasses.HeaderCheckBoxInfo: the state behind a grid's "select all" header check box.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    using System.ComponentModel;

    /// <summary>
    /// Whether the header check box is ticked and how many rows are ticked; the header binds to IsSelectAll.
    /// </summary>
    public class HeaderCheckBoxInfo : INotifyPropertyChanged
    {
        private bool isSelectAll;

        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsSelectAll
        {
            get
            {
                return this.isSelectAll;
            }

            set
            {
                if (this.isSelectAll != value)
                {
                    this.isSelectAll = value;
                    PropertyChangedEventHandler handler = this.PropertyChanged;
                    if (handler != null)
                    {
                        handler(this, new PropertyChangedEventArgs("IsSelectAll"));
                    }
                }
            }
        }

        public int SelectedRecordsCount { get; set; }
    }
}
