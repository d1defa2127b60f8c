namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    using System.ComponentModel;
    using MELRILIX.Pfx.Document.Services.AdminService;

    /// <summary>
    /// The value lists of the report criteria's combo boxes (resource "officeComboInfo" of the Report window).
    /// The combos bind to these properties, so each change is announced.
    /// </summary>
    public class ReportValueCustomEntity : INotifyPropertyChanged
    {
        private EntityList officeEntityList;
        private EntityList businessUnitList;
        private FileClassList classList;
        private FileSubclassList subclassList;
        private EntityList clientList;

        /// <summary>
        /// Raised when one of the lists is replaced.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The offices, each with its business units as children.
        /// </summary>
        public EntityList OfficeEntityList
        {
            get { return this.officeEntityList; }
            set { this.officeEntityList = value; this.OnPropertyChanged("OfficeEntityList"); }
        }

        /// <summary>
        /// The business units of the selected office.
        /// </summary>
        public EntityList BusinessUnitList
        {
            get { return this.businessUnitList; }
            set { this.businessUnitList = value; this.OnPropertyChanged("BusinessUnitList"); }
        }

        /// <summary>
        /// The file classes, each with its subclasses.
        /// </summary>
        public FileClassList ClassList
        {
            get { return this.classList; }
            set { this.classList = value; this.OnPropertyChanged("ClassList"); }
        }

        /// <summary>
        /// The subclasses of the selected class.
        /// </summary>
        public FileSubclassList SubclassList
        {
            get { return this.subclassList; }
            set { this.subclassList = value; this.OnPropertyChanged("SubclassList"); }
        }

        /// <summary>
        /// The clients the client box suggests from.
        /// </summary>
        public EntityList ClientList
        {
            get { return this.clientList; }
            set { this.clientList = value; this.OnPropertyChanged("ClientList"); }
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
