namespace MELRILIX.Document.UI.DocumentCentral.Interface.Entities
{
    /// <summary>
    /// From where the synchronisation of the offline files is started.
    /// </summary>
    public enum OfflineSyncAccessType
    {
        /// <summary>
        /// When Document Central loads.
        /// </summary>
        Central,

        /// <summary>
        /// When the application exits.
        /// </summary>
        AppExit
    }
}
