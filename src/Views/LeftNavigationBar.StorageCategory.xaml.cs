/*
 * Converts a storage type into a short category code string, as one part of the left navigation
 * bar user control.
 */
using System.Windows.Controls;
using MELRILIX.Document.UI.DocumentCentral.Interface;
using MELRILIX.Pfx.Document.Services.ClientService;

namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    /// <summary>
    /// Interaction logic for LeftNavigationBar.xaml
    /// </summary>
    public sealed partial class LeftNavigationBar : UserControl, ILeftNavigationBar
    {
        /// <summary>
        /// Any StorageType other than Matter or Engagement returns the literal string "None", not
        /// null or an exception, so callers always get a string.
        /// </summary>
        public string StorageTypeToStorageCategory(StorageType StorageType)
        {
            if (StorageType == StorageType.Matter)
                return "M";
            else if (StorageType == StorageType.Engagement)
                return "E";
            else
                return "None";

        }
    }
}
