// Stand-in for MELRILIX.Pfx.Document.Services.FileService.EntityObject: the base of the service's data objects that tell bound views of their changes.
namespace MELRILIX.Pfx.Document.Services.FileService
{
    using System.ComponentModel;

    /// <summary>
    /// Raises PropertyChanged for the property a derived object names.
    /// </summary>
    public abstract class EntityObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
