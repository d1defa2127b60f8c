// Stand-in for MELRILIX.Document.UI.Common.UIClasses ServiceHelper and NasHelper: the names and the setup of the firm's file storages.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    using MELRILIX.Pfx.Document.Services.AdminService;

    public static class ServiceHelper
    {
        /// <summary>
        /// The display name of a storage area code: "E" (extended, the firm's own storage) or the managed storage
        /// for any other code (the main storage, 'M').
        /// </summary>
        public static string GetStorageAreaTypeName(string storageArea)
        {
            return string.Equals(storageArea, "E", System.StringComparison.OrdinalIgnoreCase)
                ? Melrilix.Document.Ui.Resources.Common.Const_ExtStorage
                : Melrilix.Document.Ui.Resources.Common.Const_MangedStorage;
        }
    }

    /// <summary>
    /// The hosted installation (DocumentHelper.IsOPModel false) keeps managed files in the cloud; a firm whose
    /// configuration turns on extended storage (ExtendedStorageFlg) keeps files in its local managed storage too.
    /// </summary>
    public static class NasHelper
    {
        public static bool IsCloudManagedConfigured()
        {
            return !DocumentHelper.IsOPModel;
        }

        public static bool IsCloudAndLocalManagedBothConfigured()
        {
            if (!IsCloudManagedConfigured())
            {
                return false;
            }

            using (AdminServiceClient client = new AdminServiceClient())
            {
                FirmConfiguration configuration = client.GetFirmConfigurationByFirmIntID();
                return configuration != null && configuration.ExtendedStorageFlg;
            }
        }
    }
}
