/*
 * Declares two private enums nested in LeftNavigationBar, usable only within the class's own
 * partial parts. SelectAction repeats each Selection case with a Get prefix and adds incremental
 * add/remove cases plus NoChangeIsRequired.
 */
namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    using MELRILIX.Document.UI.DocumentCentral.Interface;
    using System;
    using System.Windows.Controls;

    public sealed partial class LeftNavigationBar : UserControl, ILeftNavigationBar, IDisposable
    {
        #region Enum ...
        /// <summary>
        /// No member has an explicit value, so None is 0 and is the default of an unset field.
        /// Reordering or inserting members shifts the number of every member after it.
        /// </summary>
        private enum SelectAction
        {
            None,
            GetFilesOfAnEntity,
            GetFilesOfManagedStorage,
            GetFilesOfManagedStorageAndFilesOfSelectedFoldersInExtendedStorage,
            GetFilesOfExtendedStorage,
            GetFilesOfExtendedStorageAndFilesOfSelectedFoldersInManagedStorage,
            GetFilesOfSelectedFolders,
            GetFilesOfPortalStorage,
            /// <summary>
            /// From here on, entries have no counterpart in Selection. The entries above mirror
            /// Selection in the same order, so GetFilesOfSelectedFolders and FilesOfSelectedFolders
            /// both equal 6.
            /// </summary>
            NoChangeIsRequired,
            RemoveFilesOfRemovedFolders,
            RemoveFilesOfRemovedFoldersInExtendedStorage,
            RemoveFilesOfRemovedFoldersInManagedStorage,
            AddFilesOfAddedFolders,
            AddFilesOfAddedFoldersInExtendedStorage,
            AddFilesOfAddedFoldersInManagedStorage,
            AddFilesOfAddedFoldersAndRemoveFilesOfRemovedFolders,
            AddFilesOfAddedFoldersAndRemoveFilesOfRemovedFoldersInExtendedStorage,
            AddFilesOfAddedFoldersAndRemoveFilesOfRemovedFoldersInManagedStorage
        }

        /// <summary>
        /// Also numbered from 0, so an unset Selection value reads None.
        /// </summary>
        private enum Selection
        {
            None,
            FilesOfAnEntity,
            FilesOfManagedStorage,
            FilesOfManagedStorageAndFilesOfSelectedFoldersInExtendedStorage,
            FilesOfExtendedStorage,
            FilesOfExtendedStorageAndFilesOfSelectedFoldersInManagedStorage,
            FilesOfSelectedFolders,
            FilesOfPortalStorage
        }
        #endregion
    }
}
