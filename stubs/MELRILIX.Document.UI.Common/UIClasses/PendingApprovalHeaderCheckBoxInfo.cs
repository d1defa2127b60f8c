// Stand-in for MELRILIX.Document.UI.Common.UIClasses.PendingApprovalHeaderCheckBoxInfo: the state of the "select all" check box over a grid of pending files.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    using System.ComponentModel;

    /// <summary>
    /// What the header check box of the pending files grid shows: whether all rows are selected, how many are, and
    /// whether a selected file was published from the portal SDK. Each change is announced so the bound box follows.
    /// </summary>
    public class PendingApprovalHeaderCheckBoxInfo : INotifyPropertyChanged
    {
        private bool isSelectAll;
        private int selectedRecordsCount;
        private bool hasFileFromPortalSDK;

        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsSelectAll
        {
            get { return this.isSelectAll; }
            set { this.isSelectAll = value; this.OnPropertyChanged("IsSelectAll"); }
        }

        public int SelectedRecordsCount
        {
            get { return this.selectedRecordsCount; }
            set { this.selectedRecordsCount = value; this.OnPropertyChanged("SelectedRecordsCount"); }
        }

        public bool HasFileFromPortalSDK
        {
            get { return this.hasFileFromPortalSDK; }
            set { this.hasFileFromPortalSDK = value; this.OnPropertyChanged("HasFileFromPortalSDK"); }
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
