// Stand-in for MELRILIX.Document.UI.Layout.Interface.EntityObject: the base of bindable entities, which tells bound views of changed properties.
namespace MELRILIX.Document.UI.Layout.Interface
{
    using System.ComponentModel;

    public class EntityObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Tells the bound views that the property named has changed.</summary>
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
