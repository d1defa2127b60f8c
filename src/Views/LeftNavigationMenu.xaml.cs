namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.IO.IsolatedStorage;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using MELRILIX.Document.UI.Common.UIClasses;
    using MELRILIX.Document.UI.Common.UIEntities;
    using MELRILIX.Pfx.Document.Services.FileService;
    using Melrilix.ProSystemFx.Security;
    using Microsoft.Practices.CompositeUI;
    using Microsoft.Practices.CompositeUI.EventBroker;
    using Microsoft.Practices.CompositeUI.SmartParts;
    using Microsoft.Practices.CompositeUI.Utility;
    using Telerik.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using MELRILIX.CommonUIFramework.Controls;

    /// <summary>
    /// Interaction logic for LeftNavigationMenu.xaml
    /// </summary>
    [SmartPart]
    public sealed partial class LeftNavigationBar : UserControl, ILeftNavigationBar, IDisposable
    {
        #region Private Fields
        /// <summary>
        /// This field is static, so all instances share one settings object. Anything that replaces
        /// it affects every bar at once.
        /// </summary>
        private static DocumentCentralSettings documentCentralSettings;

        // The repeats below stay out of the build: LeftNavigationBar.MultipleFolderSelection.cs declares previousSelection,
        // currentSelection, selectAction and _presenter, and Selection is the enum of LeftNavigationBar.Enums.xaml.cs.
#if LEFTNAVIGATIONMENU_REPEATS
        /// <summary>
        /// Holds the previous selection object.
        /// </summary>
        private LeftNavigationBar.Selection previousSelection = new LeftNavigationBar.Selection
                                                    {
                                                        Entity = new UIEntity
                                                        {
                                                            ParentItem = LeftRibbon.Client.ToString(),
                                                            Type = LeftRibbon.Client.ToString(),
                                                            ParentIntID = default(long),
                                                            Name = string.Empty
                                                        },
                                                        EntityIDCsv = Convert.ToString(default(long))
                                                    };

        /// <summary>
        /// Holds the selection object.
        /// </summary>
        private LeftNavigationBar.Selection currentSelection = new LeftNavigationBar.Selection
        {
            Entity = new UIEntity
            {
                ParentItem = LeftRibbon.Client.ToString(),
                Type = LeftRibbon.Client.ToString(),
                ParentIntID = default(long),
                Name = string.Empty
            },
            EntityIDCsv = Convert.ToString(default(long))
        };

        /// <summary>
        /// Holds the select action object
        /// </summary>
        private LeftNavigationBar.SelectAction selectAction = new LeftNavigationBar.SelectAction();

        /// <summary>
        /// Holds the document central presenter.
        /// </summary>
        private LeftNavigationBarPresenter _presenter;
#endif

        /// <summary>
        /// Holds the Firm ID of the current logged user.
        /// </summary>
        private Int64 _firmIntID;

        /// <summary>
        /// Holds the User ID of the current logged user.
        /// </summary>
        private Int64 _userIntID;

        /// <summary>
        /// Holds the User Guid of the current logged user.
        /// </summary>
        private Guid _userGuid;

        #endregion

        #region Public Properties
        /// <summary>
        /// The name looks like a field, but this is a property whose storage is static. Every
        /// instance of this bar reads and writes the same right-clicked tree item, so a value set
        /// in one window is seen by all.
        /// </summary>
        public RadTreeViewItem _rightClickedItem
        {
            get { return _rightClickedItemStatic; }
            // Assigning here overwrites the shared item for every instance, not just this one.
            set { _rightClickedItemStatic = value; }
        }

        public MELRILIX.Document.UI.Common.UIClasses.EntityListSetting Options
        {
            get
            {
                return options;
            }
            set
            {
                options = value;
                // Raises the change notification after the store, so bound views read the new
                // display options. It fires even when the same object is assigned again.
                OnPropertyChanged("Options");
            }
        }

        /// <summary>
        /// This static flag is shared by every instance of the bar.
        /// </summary>
        public static bool isLoadVisibilityChanged { get; set; }

        /// <summary>
        /// Gets or sets firm folder entity as the current container.
        /// </summary>
        public MELRILIX.Document.UI.Common.UIEntities.FirmFolderEntity _firmFolderEntityAsCurrentContainer { get; set; }

        /// <summary>
        /// This is static and kept as a string, so one selected saved-search ID is shared across
        /// instances and needs parsing before use as a number.
        /// </summary>
        public static string selectedSearchIntID { get; set; }

        /// <summary>
        /// This flag marks expansion that starts from the load path rather than from the user, so
        /// handlers can tell the two apart.
        /// </summary>
        public bool expandCallFromLoad { get; set; }

        // Document central's settings instance.
        public DocumentCentralSettings DocumentCentralSettings
        {
            get
            {
                // Returns the shared static settings. It stays null until something assigns it, so
                // callers should expect null early on.
                return documentCentralSettings;
            }
        }
        #endregion

        #region Event Publication
        /// <summary>
        /// This event is for publishing the event for adding the recently accessed entities for the current user
        /// </summary>
        [EventPublication("RecentEntityAdded", PublicationScope.Global)]
        public event EventHandler<DataEventArgs<DocumentEntity>> RecentEntityAdded;

        /// <summary>
        /// Event dispatched when View All Files is clicked on a Entity
        /// </summary>
        [EventPublication("EntityViewAllFilesClicked", PublicationScope.Global)]
        public event EventHandler<DataEventArgs<EntityViewAllFilesDetail>> EntityViewAllFilesClicked;

        /// <summary>
        /// This event is published with Descendants scope, not Global like the other two. Only
        /// subscribers in this work item or its children receive the deleted saved-search ID.
        /// </summary>
        [EventPublication("topic://SavedSearchDeleted", PublicationScope.Descendants)]
        public event EventHandler<DataEventArgs<Int64>> SavedSearchDeleted;

        #endregion
    }
}
