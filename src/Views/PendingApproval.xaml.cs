/*
 * Shows the records waiting for approval in a grouped grid. The portal rows come from the
 * presenter and each one expands to its files. On its first load the view restores the saved grid
 * layout and reads the current user's IDs. It then fetches the rows on a worker thread and binds
 * them on the UI thread. Other screens' events can remove rows from the shared data source. The
 * presenter has to be injected through the Presenter setter before the Loaded event fires, because
 * nearly every handler reaches the work item and services through _presenter.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using MELRILIX.Document.UI.Common.UIClasses;
using MELRILIX.Document.UI.Common.UserControls;
using MELRILIX.Document.UI.DocumentCentral.UIClasses;
using Infragistics.Windows.DataPresenter;
using MELRILIX.Pfx.Document.Services.SearchService;
using MELRILIX.Pfx.Document.Services.FileService;
using MELRILIX.Document.UI.Common;
using MELRILIX.Pfx.Document.Services.AdminService;
using MELRILIX.Document.UI.Layout.Interface.Services;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.ComponentModel;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Utility;
using MELRILIX.CommonUIFramework.Infrastructure.Interface;
using MELRILIX.Document.UI.Common.ProgressBar;


namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    /// <summary>
    /// Interaction logic for PendingApproval.xaml
    /// </summary>
    [SmartPart]
	public sealed partial class PendingApproval : UserControl, IPendingApproval,
        IXamGridExtension, IDisposable
    {
        #region Declarations

        /// <summary>
        /// Copied from the current user on the first load, whether or not the account is licensed.
        /// GetDataForApproval and ProcessEvent later stamp these IDs onto the records they build.
        /// </summary>
        private long _firmIntID;
        private long _userIntID;
        private Guid _searchUserGuid;
        private Guid _currentUserGuid;
        /// <summary>
        /// Reset to AllFiles on every load and again in Dispose.
        /// </summary>
        private SFEIncomingFileFilter _sfeIncomingFileFilter;
        bool isDownArrowPressedFromTextbox = false;

        private BindingList<Entity> _staffEntities = null;

        /// <summary>
        /// The collection bound to the grid. Each load replaces it with a new instance, so code
        /// that removes a row has to go through this field rather than an older reference to the
        /// list.
        /// </summary>
        PendingApprovalEntityInfoList _gridDataSource = new PendingApprovalEntityInfoList();
        ShareSafeMetadataInfoList _gridFileExchangeDataSource = new ShareSafeMetadataInfoList();
        /// <summary>
        /// Set on the first Loaded event so that later Loaded events skip the layout restore and
        /// the data fetch.
        /// </summary>
        bool _isLoaded = false;
        UserSearchDetails userSearchDetails = new UserSearchDetails();
        SearchGridLayout _gridLayoutInfo = null;
        /// <summary>
        /// Whether every record is expanded. It is restored from the saved layout, set by ExpandAll
        /// and CollapseAll, and saved back with the layout on Unloaded and in Dispose.
        /// </summary>
        bool _isExpanded = false;
        string _errorMsgTitle = Melrilix.Document.Ui.Resources.Central.PendingApproval_Title;
        private BackgroundWorker groupFieldWorker;
        /// <summary>
        /// Runs the context-menu actions for the selected files. Dispose disposes it and sets it to
        /// null.
        /// </summary>
        private ProcessPendingApprovalManager _processPendingApprovalManager = new ProcessPendingApprovalManager();
        /// <summary>
        /// Holds the pending files the context menu acts on. Each right-click replaces it, and it
        /// is then narrowed to the selected rows.
        /// </summary>
        private ProcessPendingApprovalFilesInfo processPendingApprovalFilesInfo =new ProcessPendingApprovalFilesInfo();
        /// <summary>
        /// Approval data for the right-clicked portal. The right-click handler rebuilds it, and the
        /// menu actions and ProcessSuccessFiles read it.
        /// </summary>
        private DataForApproval _dataForApproval = new DataForApproval();
        private ShareSafeManager _shareSafeManager = new ShareSafeManager();
        private PendingApprovalPresenter _presenter;
        private List<ShareSafeMetadata> _selectedShareSafeFiles = new List<ShareSafeMetadata>();
        string _maskText = string.Empty;
        Field selectedHeaderField = null;
        bool _ignoreLostFocusStaff = false;
        bool isDisposed = false;
        #endregion

        #region Initialization Code

        /// <summary>
        /// Initializes a new instance of the <see cref="PendingApproval"/> class.
        /// </summary>
        public PendingApproval()
        {
            // InitializeComponent has to run first because it creates the grid and the menu items
            // that the subscriptions below attach to.
            InitializeComponent();

            // Set Size to Auto
            this.Width = double.NaN;
            // NaN is WPF's value for Auto, so the control sizes to its container instead of
            // keeping a fixed size.
            this.Height = double.NaN;

            // Loaded can fire again each time the view is shown, and the _isLoaded flag keeps the
            // one-time work from repeating.
            this.Loaded += new RoutedEventHandler(PendingApproval_Loaded);
            this.Unloaded += new RoutedEventHandler(PendingApproval_Unloaded);

            // Sets the grid's expansion indicator mode to CheckOnExpand.
            xamGridPendingApproval.FieldLayoutSettings.ExpansionIndicatorDisplayMode = Infragistics.Windows.DataPresenter.ExpansionIndicatorDisplayMode.CheckOnExpand;

            // Grouping changes toggle the top-panel buttons.
            this.xamGridPendingApproval.Grouped += new EventHandler<Infragistics.Windows.DataPresenter.Events.GroupedEventArgs>(xamGridPendingApproval_Grouped);

            // The right-click handler builds the selection and approval data that the menu's
            // Loaded and Click handlers later read, so it has to run before them.
            this.xamGridPendingApproval.MouseRightButtonUp += new MouseButtonEventHandler(xamGridPendingApproval_MouseRightButtonUp);
            mnuPendingApproval.Loaded += new RoutedEventHandler(mnuPendingApproval_Loaded);

            btnProcessPendingFiles.Click += new RoutedEventHandler(btnProcessPendingFiles_Click);
            // A static event keeps a reference to this view until Dispose removes the handler.
            PortalServerMonitor.PortalServerConnectionStatusChanged += new PortalServerConnectionStatusChangedEventHandler(OnPortalServerConnectionStatusChanged);
            this.mnuPreview.Click += new RoutedEventHandler(mnuPreview_Click);
            this.mnuInReview.Click += new RoutedEventHandler(mnuInReview_Click);
            this.mnuDownloadExistingCopy.Click += new RoutedEventHandler(mnuDownloadExistingCopy_Click);
            this.mnuDownloadPreviousCopy.Click += new RoutedEventHandler(mnuDownloadPreviousCopy_Click);
            this.mnuRequestClarification.Click += new RoutedEventHandler(mnuRequestClarification_Click);
            this.mnuReject.Click += new RoutedEventHandler(mnuReject_Click);

            // Expanding a portal row can take a while, so a progress bar is shown from
            // RecordExpanding until RecordExpanded.
            this.xamGridPendingApproval.RecordExpanding += (s, e1) => { ProgressBarExecution.ShowProgressBar(); };
            this.xamGridPendingApproval.RecordExpanded += (s, e1) => { ProgressBarExecution.EndProgressBar(); };
        }
        #endregion

        /// <summary>
        /// Handles the Loaded event of the xamDataGrid1 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void PendingApproval_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The grid has no context menu until a right-click on a file row assigns
                // mnuPendingApproval. Clearing it here hides the menu until that happens.
                this.xamGridPendingApproval.ContextMenu = null;
                _sfeIncomingFileFilter = SFEIncomingFileFilter.AllFiles;

                // The filter count and the virtual folder path are cleared only when this view is
                // the active smart part, so a hidden view does not overwrite another view's
                // status.
                IDocumentWorkspaceService documentworkspaceService = this._presenter.GetDocumentWorkspaceService();
                if (documentworkspaceService != null)
                {
                    if (_presenter.WorkItem.IsActivaSmartPart(this))
                    {
                        documentworkspaceService.SetFilterDataCount(string.Empty);
                        documentworkspaceService.SetVirtualFolderPath(string.Empty);
                    }
                }
                #region Load
                // Licensed accounts restore the layout and start the asynchronous fetch.
                // Unlicensed accounts collapse the grid without fetching anything.
                if (_isLoaded == false)
                {
                    if (SecurityHelper.IsAccountLicensedForIntegratedPortal() == true)
                    {
                        userSearchDetails = _presenter.GetUserSearchDetails();
                        if (userSearchDetails == null)
                            userSearchDetails = new UserSearchDetails();
                        // Grid Layout.
                        if (userSearchDetails.SearchGridLayoutInfo != null && userSearchDetails.SearchGridLayoutInfo.Count > 0)
                        {
                            // The saved layouts cover several pages. This picks the first one
                            // whose field details include the field named by
                            // ConstUtils.FileCountDisplayFormat, and that one is treated as this
                            // grid's layout.
                            _gridLayoutInfo = userSearchDetails.SearchGridLayoutInfo.Where(searchGridLayoutInfo => searchGridLayoutInfo.LayoutDetailsEntity.Any(layoutDetails => layoutDetails.FieldName == ConstUtils.FileCountDisplayFormat)).FirstOrDefault();

                            // over ride with the last searched grid layout information
                            if (_gridLayoutInfo != null)
                            {
                                if (_gridLayoutInfo.LayoutDetailsEntity != null && _gridLayoutInfo.LayoutDetailsEntity.Count > 0)
                                {
                                    // The first layout detail's IsExpanded flag records whether
                                    // the records were left expanded. It is passed to the grid and
                                    // kept in _isExpanded.
                                    GridLayout.AssignGridLayout(_gridLayoutInfo.LayoutDetailsEntity, xamGridPendingApproval, _gridLayoutInfo.LayoutDetailsEntity[0].IsExpanded);
                                    if (_gridLayoutInfo.LayoutDetailsEntity[0].IsExpanded == true)
                                        _isExpanded = true;
                                    
                                }
                            }
                        }
                        else
                        {
                            // With no saved layouts, the grid's current layout is read back and
                            // applied with the current expansion state.
                            GridLayout.AssignGridLayout(GridLayout.GetGridLayoutInfo(xamGridPendingApproval, _isExpanded), xamGridPendingApproval, _isExpanded);
                        }

                        // The top-panel buttons depend on whether the layout restored group-by or
                        // sort fields.
                        TopPanelHelper.ShowTopButtons(xamGridPendingApproval.DefaultFieldLayout.HasGroupBySortFields, lstTopPanel);

                        _isLoaded = true;
                        // _isLoaded is set before the fetch starts, so a second Loaded event
                        // arriving during the fetch does not queue another one.
                        LoadPendingapprovalDocumentsAsync();
                    }
                    else
                    {
                        _isLoaded = true;
                        // Without the portal license the whole grid area is hidden and no data is
                        // requested.
                        mainGrid1.Visibility = Visibility.Collapsed;
                    }

                    #region User Props Load
                    // These IDs are read even when the grid is hidden.
                    User user = DocumentHelper.GetUser();
                    _firmIntID = user.FirmIntID;
                    _userIntID = user.UserIntID;
                    _searchUserGuid = user.UserGuid;
                    _currentUserGuid = user.UserGuid;
                    #endregion
                }
                #endregion

                // Expanding here covers records that are already bound. The asynchronous load
                // expands again once its data arrives.
                if (_isExpanded == true)
                { 
                    xamGridPendingApproval.ExpandAllRecords(true);
                    _isExpanded = true;
                }

            }
            catch (Exception ex)
            {
                // Any failure during load is passed to ExceptionHelper.Handle rather than thrown
                // out of the event.
                ExceptionHelper.Handle(ex);
            }
        }

        #region Attach Presenter

        /// <summary>
        /// The presenter for this view.
        /// </summary>
        /// <value>The presenter.</value>
        [CreateNew]
        public PendingApprovalPresenter Presenter
        {
            // ObjectBuilder injects a new presenter through this setter because of CreateNew. The
            // back-reference to this view has to be set before the presenter calls into the view.
            set
            {
                this._presenter = value;
                this._presenter.View = this;
            }
        }

        #endregion

        #region Methods
        /// <summary>
        /// Loads the pendingapproval documents.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void LoadPendingapprovalDocuments()
        {
            try
            {
                // The synchronous fetch used by Refresh. It runs on the calling thread and blocks
                // it until the presenter returns.
                _gridDataSource = _presenter.GetPendingApprovalDocuments();
                xamGridPendingApproval.DataSource = _gridDataSource;

                // The records are replaced, so the old selection is cleared and no stale rows stay
                // selected.
                xamGridPendingApproval.SelectedItems.Records.Clear();
            }
            catch (DocumentUIException documentUIException)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, documentUIException);
            }
            catch (Exception exception)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, exception.Message);
            }
        }

        /// <summary>
        /// Loads the pendingapproval documents async
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void LoadPendingapprovalDocumentsAsync()
        {
            // A local variable, so it starts out false on every call and all-expansion is applied
            // at most once per load.
            bool _isPendingApprovalFilesExpanded = false;
            System.Threading.ThreadPool.QueueUserWorkItem(delegate(Object state)
            {
                try
                {
                    // The presenter call runs on a thread-pool thread. Only the assignment to
                    // _gridDataSource happens here, and the binding is marshalled back to the UI
                    // thread.
                    _gridDataSource = _presenter.GetPendingApprovalDocuments();
                    // WPF controls may be touched only on their dispatcher's thread, which is why
                    // the binding and the label update run inside Dispatcher.Invoke.
                    this.Dispatcher.Invoke(new Action(delegate
                    {
                        xamGridPendingApproval.DataSource = _gridDataSource;
                        if (_isExpanded && !_isPendingApprovalFilesExpanded)
                        {
                            xamGridPendingApproval.ExpandAllRecords(true);
                            _isPendingApprovalFilesExpanded = true;
                            _isExpanded = true;
                        }

                        // The blank-list label is shown for a null result and also for an empty
                        // one.
                        if (_gridDataSource == null || (_gridDataSource != null && _gridDataSource.Count == 0))
                            lblPendingApprovalBlank.Visibility = Visibility.Visible;
                        else
                            lblPendingApprovalBlank.Visibility = Visibility.Collapsed;
                    }));
                }
                catch (DocumentUIException ex)
                {
                    this.Dispatcher.Invoke(new Action(delegate
                    {
                        // The view may be disposed while the fetch is still running, and in that
                        // case the error is dropped instead of shown.
                        if (!isDisposed)
                            ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, ex);
                    }));

                }
                catch (Exception ex)
                {
                    this.Dispatcher.Invoke(new Action(delegate
                    {
                        if (!isDisposed)
                            ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, ex.Message);
                    }));
                }
            });

        }
        /// <summary>
        /// Processes the approve event.
        /// </summary>
        /// <param name="pae">The pae.</param>
        public void ProcessApproveEvent(PendingApprovalEventArgs pae)
        {
            // The approved file's PortalIntID identifies its portal row, and that whole row is
            // removed. SingleOrDefault throws if two rows share the ID.
            PendingApprovalEntityInfo pendingApprovalEntityInfo = _gridDataSource.Where<PendingApprovalEntityInfo>(p => p.ID == pae.Entity.PortalIntID).SingleOrDefault<PendingApprovalEntityInfo>();
            if (pendingApprovalEntityInfo != null) _gridDataSource.Remove(pendingApprovalEntityInfo);
        }

        /// <summary>
        /// Adds the files from share safe event.
        /// </summary>
        /// <param name="pae">Add the file from share safe Download it and Add to pending approval</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void AddFilesFromShareSafeEvent(DataEventArgs<Metadata> pae)
        {
            try
            {
                // Removes the share-safe entry with the same file GUID. Any exception, including
                // one from duplicate matches, is swallowed.
                ShareSafeMetadata shareSafeMetadata = _gridFileExchangeDataSource.Where<ShareSafeMetadata>(p => p.FileGUID == pae.Data.FileGUID).SingleOrDefault<ShareSafeMetadata>();
                if (shareSafeMetadata != null) _gridFileExchangeDataSource.Remove(shareSafeMetadata);
            }
            catch { }
        }
        #endregion
    }
}
