/*
 * A WPF user control that shows two grids of shared files: active files sent out, in
 * xamGridActiveFiles, and incoming files, in xamGridFilesExchange, which is hidden for accounts
 * without the SAAS license check. The constructor attaches every event handler. ShareSafe_Loaded
 * reads the current user once, shows or hides controls by that user's rights, and starts both
 * loads on the thread pool, which bind their results through the Dispatcher. Filter fields chosen
 * by the view combos and the staff pickers are read by Refresh and RefreshExchange when they
 * reload each grid through the presenter. Right-click and selection handlers fill the
 * selected-file lists that the context menu items act on, and Dispose detaches the handlers and
 * releases the grids.
 */
using Melrilix.Document.Ui.Resources;
using MELRILIX.CommonUIFramework.Controls;
using MELRILIX.CommonUIFramework.Infrastructure.Library.PfxCursors;
using MELRILIX.Document.UI.Common.ProgressBar;
using MELRILIX.Document.UI.Common.UIClasses;
using MELRILIX.Document.UI.Common.UserControls;
using MELRILIX.Document.UI.DocumentCentral.Module.DocumentMenu;
using MELRILIX.Document.UI.DocumentCentral.UIClasses;
using MELRILIX.Document.UI.Layout.Interface.Services;
using MELRILIX.Pfx.Document.Services.AdminService;
using MELRILIX.Pfx.Document.Services.FileService;
using MELRILIX.Pfx.Document.Services.SearchService;
using Infragistics.Windows;
using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.DataPresenter.Events;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.Utility;
using Microsoft.Practices.ObjectBuilder;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using ELDETEC.Axcess.Document.Common.Models;
using MELRILIX.CommonUIFramework.Infrastructure.Interface;
using MELRILIX.Document.UI.Common;
using System.Threading;

namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    using ShareSafeFileView = ELDETEC.Axcess.Document.Common.Models.ShareSafeFileView;

    /// <summary>
    /// Interaction logic for ShareSafe.xaml
    /// </summary>
    [SmartPart]
    public sealed partial class ShareSafe : UserControl, IShareSafe, IXamGridExtension, IDisposable
    {
        /// <summary>
        /// Guid of the user whose active files are requested. ShareSafe_Loaded sets it to the
        /// current user, the active view combo resets it to the current user, and the active-files
        /// staff picker replaces it with the picked staff member's user guid.
        /// </summary>
        Guid _searchUserGuidForActiveFiles;
        /// <summary>
        /// Firm id of the signed-in user, captured once during the first Loaded pass.
        /// </summary>
        long _firmIntID;
        /// <summary>
        /// Guid of the user whose incoming files are requested from GetFilesFromShareSafe. View
        /// changes and ResetExchange reset it to the current user, and the incoming staff picker
        /// replaces it with the picked staff member's user guid.
        /// </summary>
        Guid _searchUserGuid;
        /// <summary>
        /// Signed-in user's guid, captured once on first load. Both filters fall back to it, and
        /// the expire-menu rights check reads it.
        /// </summary>
        Guid _currentUserGuid;
        /// <summary>
        /// Active-files view sent to GetActiveFilesFromShareSafe together with
        /// _searchUserGuidForActiveFiles: Sender for one user, All for the firm.
        /// </summary>
        ShareSafeFileView _sfeFileViewFilter;
        /// <summary>
        /// Incoming-files view sent to GetFilesFromShareSafe together with _searchUserGuid:
        /// DefaultView, All or Purgable, chosen from cboGridView.
        /// </summary>
        SFEIncomingFileFilter _sfeIncomingFileFilter;
        /// <summary>
        /// Worker that replays a multi-field grouping. GroupField creates a new one on every call,
        /// and Dispose disposes the latest one.
        /// </summary>
        private BackgroundWorker _groupFieldWorker;
        /// <summary>
        /// Injected through the Presenter setter before the control loads. Dispose sets it to null,
        /// so any presenter call made after disposal would throw.
        /// </summary>
        ShareSafePresenter _presenter;

        /// <summary>
        /// Attaches every named handler the control uses. Dispose removes each one with -=, so a
        /// handler added here also needs a matching removal there, or the element keeps a reference
        /// to this control.
        /// </summary>
        public ShareSafe()
        {
            // Must run first, because every named element used below is created from the XAML and
            // is null until then.
            InitializeComponent();

            // Allow to resize content.
            Width = Double.NaN;
            Height = Double.NaN;

            // Loaded can fire each time the control is put back into the visual tree.
            // ShareSafe_Loaded uses _isLoaded so that reading the user and loading the grids
            // happens only on the first pass.
            Loaded += ShareSafe_Loaded;
            // On unload the active grid's layout and expansion state are saved through GridLayout.
            Unloaded += ShareSafe_Unloaded;

            // With CheckOnExpand, the grid finds out whether a record has child records only when
            // the user expands it, so records are not checked for children up front.
            xamGridActiveFiles.FieldLayoutSettings.ExpansionIndicatorDisplayMode = ExpansionIndicatorDisplayMode.CheckOnExpand;
            // After each grouping of the active grid, the top panel buttons are rebuilt from the
            // new groups.
            xamGridActiveFiles.Grouped += new EventHandler<GroupedEventArgs>(xamGridActiveFiles_Grouped);

            // Context Menu.
            xamGridActiveFiles.MouseRightButtonUp += new MouseButtonEventHandler(xamGridActiveFiles_MouseRightButtonUp);
            // CellChanged keeps the count of checked IsSelected cells that drives the expire
            // button and the 100-file limit.
            xamGridActiveFiles.CellChanged += new EventHandler<CellChangedEventArgs>(xamGridActiveFiles_CellChanged);
            // Fires when the expire context menu opens, and shows or hides its items from the
            // current right-click selection.
            mnuShareSafeExpireFiles.Loaded += new RoutedEventHandler(mnuShareSafeExpireFiles_Loaded);
            // The menu item expires the rows selected in the grid, while the button below expires
            // the rows whose checkbox is ticked.
            mnuExpireFile.Click += new RoutedEventHandler(mnuExpireFile_Click);
            BtnExpireFile.Click += new RoutedEventHandler(BtnExpireFile_Click);

            // Ribbon Menu.
            mnuShareSafe.Loaded += new RoutedEventHandler(mnuShareSafe_Loaded);
            // Add copies the selected incoming files into the document store through
            // GetMetadataForAddFiles and the presenter.
            btnAddFilesExchange.Click += new RoutedEventHandler(btnAddFilesExchange_Click);            
            btnRefreshExchange.Click += new RoutedEventHandler(btnRefreshExchange_Click);
            btnResetExchange.Click += new RoutedEventHandler(btnResetExchange_Click);
            // Right-click builds _selectedShareSafeFiles and attaches mnuShareSafe before the menu
            // opens.
            xamGridFilesExchange.MouseRightButtonUp += new MouseButtonEventHandler(xamGridFilesExchange_MouseRightButtonUp);

            // Drag and Drop.
            xamGridFilesExchange.PreviewMouseMove += new MouseEventHandler(ShareSafeMetadataDragDropManager.DragSource_PreviewMouseMove);
            // The drag handlers are static members of ShareSafeMetadataDragDropManager, so the
            // same delegates are created again in Dispose in order to remove them.
            xamGridFilesExchange.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(ShareSafeMetadataDragDropManager.DragSource_PreviewMouseLeftButtonDown);
            xamGridFilesExchange.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(ShareSafeMetadataDragDropManager.DragSource_PreviewMouseLeftButtonUp);

            // Grouping may cancel a multi-field group request and replay it as a single grouping
            // through the background worker.
            xamGridFilesExchange.Grouping += new EventHandler<GroupingEventArgs>(xamGridFilesExchange_Grouping);
            // Keeps _selectedShareSafeFiles in step with the incoming grid's selection and enables
            // the Add button.
            xamGridFilesExchange.SelectedItemsChanged += new EventHandler<SelectedItemsChangedEventArgs>(xamGridFilesExchange_SelectedItemsChanged);

            // PortalServerMonitor exposes a static event. Subscribing keeps this control reachable
            // from it until Dispose removes the handler.
            PortalServerMonitor.PortalServerConnectionStatusChanged += new PortalServerConnectionStatusChangedEventHandler(OnPortalServerConnectionStatusChanged);
            
            // Attach Context Menu - Share Safe.
            mnuPreviewFromShareSafe.Click += new RoutedEventHandler(mnuPreviewFromShareSafe_Click);
            // Preview, download, clarification and delete all act on _selectedShareSafeFiles as it
            // stood when the menu opened.
            mnuDownloadFromShareSafe.Click += new RoutedEventHandler(mnuDownloadFromShareSafe_Click);
            mnuRequestClarificationFromShareSafe.Click += new RoutedEventHandler(mnuRequestClarificationFromShareSafe_Click);
            mnuDeleteFromShareSafe.Click += new RoutedEventHandler(mnuDeleteFromShareSafe_Click);

            //Filter by Entity
            txtFilterByStaff.PreviewKeyDown += new KeyEventHandler(txtFilterByStaff_PreviewKeyDown);
            // The text box and list box form the staff picker for the incoming grid. The text
            // filters the list, and keys or clicks in the list pick a staff member whose files are
            // shown.
            listStaff.PreviewKeyDown += new KeyEventHandler(listStaff_PreviewKeyDown);
            txtFilterByStaff.TextChanged += new TextChangedEventHandler(txtFilterByStaff_TextChanged);
            listStaff.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(listStaff_PreviewMouseLeftButtonUp);
            txtFilterByStaff.LostFocus += new RoutedEventHandler(txtFilterByStaff_LostFocus);
            txtFilterByStaff.GotFocus += new RoutedEventHandler(txtFilterByStaff_GotFocus);
            listStaff.LostFocus += new RoutedEventHandler(listStaff_LostFocus);
            listStaff.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(listStaff_PreviewMouseLeftButtonDown);

            // The same picker pattern for the active grid, writing _searchUserGuidForActiveFiles
            // and _sfeFileViewFilter instead of the incoming filters.
            TxtActiveFilesFilterByStaff.PreviewKeyDown += new KeyEventHandler(TxtActiveFilesFilterByStaff_PreviewKeyDown);
            LstActiveFilesStaff.PreviewKeyDown += new KeyEventHandler(LstActiveFilesStaff_PreviewKeyDown);
            TxtActiveFilesFilterByStaff.TextChanged += new TextChangedEventHandler(TxtActiveFilesFilterByStaff_TextChanged);
            LstActiveFilesStaff.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(LstActiveFilesStaff_PreviewMouseLeftButtonUp);
            TxtActiveFilesFilterByStaff.LostFocus += new RoutedEventHandler(TxtActiveFilesFilterByStaff_LostFocus);
            TxtActiveFilesFilterByStaff.GotFocus += new RoutedEventHandler(TxtActiveFilesFilterByStaff_GotFocus);
            LstActiveFilesStaff.LostFocus += new RoutedEventHandler(LstActiveFilesStaff_LostFocus);
            LstActiveFilesStaff.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(LstActiveFilesStaff_PreviewMouseLeftButtonDown);


            // A progress bar covers the time a record takes to expand: Expanding shows it and
            // Expanded ends it.
            xamGridActiveFiles.RecordExpanding += (s, e1) =>
            {
                ProgressBarExecution.ShowProgressBar();
            };

            xamGridActiveFiles.RecordExpanded += (s, e1) =>
            {
                ProgressBarExecution.EndProgressBar();
            };


            // Each combo switches the view of one grid and reloads that grid.
            cboGridView.SelectionChanged += cboGridView_SelectionChanged;
            CboActiveFilesGridView.SelectionChanged += CboActiveFilesGridView_SelectionChanged;

            // Resources
            _headerCheckBoxInfo = Resources["headerCheckBoxInfo"] as HeaderCheckBoxInfo;
        }

        /// <summary>
        /// Rebuilds _selectedShareSafeFiles from the incoming grid's selection. When at most one
        /// record is selected and an active record exists, the list is replaced by the active
        /// record alone, so a single clicked row counts even when SelectedItems is empty. Any
        /// exception is swallowed.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        void xamGridFilesExchange_SelectedItemsChanged(object sender, SelectedItemsChangedEventArgs e)
        {
            try
            {
                // The cast runs for every selected record. If a selected record is not a
                // DataRecord holding ShareSafeMetadata, the cast throws, the assignment never
                // happens, and the list keeps its previous contents.
                _selectedShareSafeFiles = xamGridFilesExchange.SelectedItems.Records.Cast<DataRecord>().Select(record => (ShareSafeMetadata)record.DataItem).ToList();

                // Example: with no rows selected and row A active, the list becomes [A]. With row
                // B selected and row A active, the list also becomes [A], because the active
                // record replaces the single selected one.
                if (_selectedShareSafeFiles.Count <= 1 && xamGridFilesExchange.ActiveRecord != null)
                {
                    _selectedShareSafeFiles.Clear();
                    ShareSafeMetadata metadata = (ShareSafeMetadata)((DataRecord)xamGridFilesExchange.ActiveRecord).DataItem;
                    _selectedShareSafeFiles.Add(metadata);
                }

                // This handler only ever enables Add. RefreshExchange is the place that disables
                // it again after a reload.
                if(_selectedShareSafeFiles.Count > 0)
                btnAddFilesExchange.IsEnabled = true;

            }
            catch { }
        }

        /// <summary>
        /// Runs when the incoming menu opens and sets its items from the count of
        /// _selectedShareSafeFiles: preview and clarification need exactly one file, download and
        /// delete need at least one. A grid menu already collapsed by a right-click outside a file
        /// row returns early and leaves the items unchanged.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        void mnuShareSafe_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (xamGridFilesExchange.ContextMenu != null && xamGridFilesExchange.ContextMenu.Visibility == Visibility.Collapsed) return;
                // The count comes from the last right-click or selection change, whichever wrote
                // the list most recently.
                var toatalnoOfSelectedFiles = _selectedShareSafeFiles.Count;
                var isSingleFileSelected = toatalnoOfSelectedFiles == 1;

                // Enable Share Safe files menus.
                mnuShareSafe.Visibility = toatalnoOfSelectedFiles == 0 ? Visibility.Collapsed : Visibility.Visible; ;
                mnuRequestClarificationFromShareSafe.IsEnabled = isSingleFileSelected;
                mnuPreviewFromShareSafe.IsEnabled = isSingleFileSelected;
                mnuDownloadFromShareSafe.IsEnabled = toatalnoOfSelectedFiles != 0;
                mnuDeleteFromShareSafe.IsEnabled = toatalnoOfSelectedFiles != 0;
            }
            catch (Exception ex)
            {
                // The exception is passed with an as-cast, so for any type other than
                // DocumentUIException the helper receives null.
                ExceptionHelper.DisplayErrorMessage(Central.AssignFileProperties_Title, ex as DocumentUIException);
            }
        }

        #region Context Menu and Ribbon Menu.

        /// <summary>
        /// Right-click on the active grid. Walks from the hit element up to its cell, makes sure
        /// the clicked row is part of the selection, copies the selection into
        /// _selectedShareSafeActiveFiles, and attaches the expire menu, but only for users with
        /// full rights. Rows holding PendingApprovalEntityInfo never get a menu.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        void xamGridActiveFiles_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // A fresh list on every click, so a click that returns early leaves it empty. The
                // expire menu's Loaded handler then collapses the menu because the count is zero.
                _selectedShareSafeActiveFiles = new List<ShareSafeMetadata>();

                // When the hit source is not a DependencyObject there is no cell to find, so the
                // grid's menu is collapsed and nothing is selected.
                var dependencyObject = e.OriginalSource as DependencyObject;
                if (dependencyObject == null)
                {
                    if (xamGridActiveFiles.ContextMenu != null)
                        xamGridActiveFiles.ContextMenu.Visibility = Visibility.Collapsed;
                    return;
                }

                CellValuePresenter cellValuePresenter;
                //***** This is done to avoid drop-down button being shown when right-clicking on the top as well or any other issues
                if (dependencyObject is CellValuePresenter)
                    cellValuePresenter = dependencyObject as CellValuePresenter;
                else if (dependencyObject is Border || dependencyObject is ScrollViewer)
                {
                    // A hit on a Border or ScrollViewer counts as a click outside any row: the
                    // event is marked handled and the selection and menu are left as they were.
                    e.Handled = true;
                    return;
                }
                else
                    cellValuePresenter = Utilities.GetAncestorFromType(dependencyObject, typeof(CellValuePresenter), true) as CellValuePresenter;

                // No cell, or a PendingApprovalEntityInfo row (the list type bound when the portal
                // connection drops), collapses the menu rather than offering expire.
                if (cellValuePresenter == null || cellValuePresenter.Record.DataItem is PendingApprovalEntityInfo)
                {
                    if (xamGridActiveFiles.ContextMenu != null)
                    {
                        xamGridActiveFiles.ContextMenu.Visibility = Visibility.Collapsed;
                    }
                    return;
                }


                // Right-clicking a row that is already selected keeps the whole multi-selection,
                // while an unselected row replaces it. Example: with rows 1 and 2 selected,
                // right-clicking row 5 leaves only row 5 selected.
                if (!xamGridActiveFiles.SelectedItems.Records.Contains(cellValuePresenter.Record))
                {
                    xamGridActiveFiles.SelectedItems.Records.Clear();
                    cellValuePresenter.Record.IsSelected = true;
                }

                xamGridActiveFiles.ActiveRecord = cellValuePresenter.Record;
                // Get the selected files from the grid for the context menu
                if (xamGridActiveFiles.SelectedItems.Any())
                {
                    // Each selected DataRecord contributes its item. Because of the as-cast, an
                    // item that is not ShareSafeMetadata is added as null rather than skipped.
                    for (int i = 0; i < xamGridActiveFiles.SelectedItems.Count(); i++)
                    {
                        var dr = xamGridActiveFiles.SelectedItems.Records[i] as DataRecord;
                        if (dr != null) _selectedShareSafeActiveFiles.Add(dr.DataItem as ShareSafeMetadata);
                    }
                }

                // Without full rights the grid's ContextMenu is never assigned here, and
                // ShareSafe_Loaded cleared it, so no menu opens for those users.
                if (_selectedShareSafeActiveFiles != null && _selectedShareSafeActiveFiles.Count > 0 && _isUserWithFullRights)
                {
                    // The single-file expire item is hidden once more than one row is selected.
                    // Example: three selected rows collapse it, one row shows it.
                    mnuExpireFile.Visibility = (_selectedShareSafeActiveFiles.Count > 1) ? Visibility.Collapsed : Visibility.Visible;
                    // The menu is attached during the right-click rather than in XAML, because
                    // ShareSafe_Loaded clears it. Attaching it here makes it the menu WPF opens
                    // for this click.
                    xamGridActiveFiles.ContextMenu = mnuShareSafeExpireFiles;
                    if (xamGridActiveFiles.ContextMenu != null)
                        xamGridActiveFiles.ContextMenu.Visibility = Visibility.Visible;
                }
                else
                    return;
                
            }
            catch (Exception ex)
            {
                // Shows the full exception text, stack included, rather than the message only.
                PFXMessageBox.Show(ex.ToString(), PFXMessageBoxType.Error);
            }
        }

        /// <summary>
        /// Right-click on the incoming grid, following the same steps as the active-grid handler.
        /// There is no rights check here, and a hit that is not on a ShareSafeMetadata row returns
        /// without collapsing any menu.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        void xamGridFilesExchange_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // This list is also written by xamGridFilesExchange_SelectedItemsChanged, so
                // whichever handler runs last decides what the menu items act on.
                _selectedShareSafeFiles = new List<ShareSafeMetadata>();

                var dependencyObject = e.OriginalSource as DependencyObject;
                if (dependencyObject == null)
                {
                    if (xamGridFilesExchange.ContextMenu != null)
                        xamGridFilesExchange.ContextMenu.Visibility = Visibility.Collapsed;
                    return;
                }

                CellValuePresenter cellValuePresenter;
                //***** This is done to avoid drop-down button being shown when right-clicking on the top as well or any other issues
                if (dependencyObject is CellValuePresenter)
                    cellValuePresenter = dependencyObject as CellValuePresenter;
                else if (dependencyObject is Border || dependencyObject is ScrollViewer)
                {
                    e.Handled = true;
                    return;
                }
                else
                    cellValuePresenter = Utilities.GetAncestorFromType(dependencyObject, typeof(CellValuePresenter), true) as CellValuePresenter;

                // An early return here leaves the list empty. If a menu attached earlier still
                // opens, mnuShareSafe_Loaded sees a count of zero and collapses it.
                if (cellValuePresenter == null || !(cellValuePresenter.Record.DataItem is ShareSafeMetadata))
                {
                    return;
                }


                // The same rule as the active grid: an already selected row keeps the
                // multi-selection, and an unselected row replaces it.
                if (!xamGridFilesExchange.SelectedItems.Records.Contains(cellValuePresenter.Record))
                {
                    xamGridFilesExchange.SelectedItems.Records.Clear();
                    cellValuePresenter.Record.IsSelected = true;
                }

                xamGridFilesExchange.ActiveRecord = cellValuePresenter.Record;
                // Get the selected files from the grid for the context menu
                if (xamGridFilesExchange.SelectedItems.Any())
                {
                    for (int i = 0; i < xamGridFilesExchange.SelectedItems.Count(); i++)
                    {
                        var dr = xamGridFilesExchange.SelectedItems.Records[i] as DataRecord;
                        if (dr != null) _selectedShareSafeFiles.Add(dr.DataItem as ShareSafeMetadata);
                    }
                }

                if (_selectedShareSafeFiles != null && _selectedShareSafeFiles.Count > 0)
                {
                    // Preview and request-clarification work on one file only, so they are
                    // collapsed when two or more rows are selected.
                    mnuPreviewFromShareSafe.Visibility = (_selectedShareSafeFiles.Count > 1) ? Visibility.Collapsed : Visibility.Visible;
                    mnuRequestClarificationFromShareSafe.Visibility = (_selectedShareSafeFiles.Count > 1) ? Visibility.Collapsed : Visibility.Visible;
                    // Attaching mnuShareSafe here makes it the menu that opens for this
                    // right-click, since the grid's menu starts out null after load.
                    xamGridFilesExchange.ContextMenu = mnuShareSafe;
                    if (xamGridFilesExchange.ContextMenu != null)
                        xamGridFilesExchange.ContextMenu.Visibility = Visibility.Visible;
                }
                else
                    return;

            }
            catch (Exception ex)
            {
                PFXMessageBox.Show(ex.ToString(), PFXMessageBoxType.Error);
            }
        }

        /// <summary>
        /// Saves the active grid's layout together with _isExpanded under the ManagedFilesShareSafe
        /// page, so the next load can restore it. Dispose saves it the same way.
        /// </summary>
        void ShareSafe_Unloaded(object sender, RoutedEventArgs e)
        {
            GridLayout.UpdateSearchGridLayout(true, userSearchDetails, GridLayoutPages.ManagedFilesShareSafe, xamGridActiveFiles, _isExpanded);
        }

        /// <summary>
        /// Handler for Portal Server connection status change
        /// </summary>
        /// <param name="sender">the event source</param>
        /// <param name="e">has bool IsPortalServerConnected = true if connected to server</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        void OnPortalServerConnectionStatusChanged(object sender, PortalServerConnectionStatusEventArgs e)
        {
            try
            {

                if (e.IsPortalServerConnected)
                {
                }
                else
                {
                    xamGridActiveFiles.DataSource = new PendingApprovalEntityInfoList();
                    xamGridActiveFiles.SelectedItems.Records.Clear();
                }
            }
            catch { }
        }

        #endregion Context Menu and Ribbon Menu.

        #region Ribbon Buttons.

        /// <summary>
        /// Copies the selected incoming files into the document store. The list comes from
        /// GetMetadataForAddFiles, and the cursor manager is disposed when the block exits, even on
        /// error. DocumentUIException is shown with its own details, and any other exception by
        /// message.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        void btnAddFilesExchange_Click(object sender, RoutedEventArgs e)
        {
            List<Metadata> listOfFiles = null;
            try
            {
                using (new PfxCursorManager())
                {
                    if (_selectedShareSafeFiles != null)
                    {
                        // With a null selection list, listOfFiles stays null and AddFiles receives
                        // null.
                        listOfFiles = GetMetadataForAddFiles();
                    }
                    // The presenter receives only files not already found in the store; see
                    // GetMetadataForAddFiles.
                    _presenter.AddFiles(listOfFiles);
                }
            }
            catch (DocumentUIException docEx)
            {
                ExceptionHelper.DisplayErrorMessage(Central.Central_Title, docEx);
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Central.Central_Title, ex.Message);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        void btnRefreshExchange_Click(object sender, RoutedEventArgs e)
        {
            RefreshExchange();
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        void btnResetExchange_Click(object sender, RoutedEventArgs e)
        {
            ResetExchange();
        }

        /// <summary>
        /// Downloads every selected file, then builds one new-file Metadata entry per file whose
        /// GUID is not already in the document store. Example: with A and B selected and B already
        /// stored, both are downloaded but only A is returned.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private List<Metadata> GetMetadataForAddFiles()
        {
            List<Metadata> _listOfFiles = new List<Metadata>();
            // The download runs first and covers every selected file, including files skipped
            // below as already present.
            _shareSafeManager.DownloadFilesFromShareSafe(_selectedShareSafeFiles, true);
            foreach (ShareSafeMetadata shareSafeFile in _selectedShareSafeFiles)
            {
                Metadata metadata = new Metadata();
                metadata.Name = shareSafeFile.FileName;
                metadata.FileGUID = shareSafeFile.FileGUID;
                // The local path is built from the file name alone, so two selected files with the
                // same name map to the same path in the drafts folder.
                metadata.LocalSourceFilePath = Path.Combine(LocalCacheManager.DraftsFolderpath, shareSafeFile.FileName);
                metadata.SourceFileName = shareSafeFile.FileName;
                metadata.FileName = shareSafeFile.FileName;
                // Sizes start at zero and the version at one, marking each entry as a new upload.
                metadata.FileSize = 0;
                metadata.TotFileSize = metadata.FileSize;
                metadata.UploadedFileSize = 0;
                // Status and source are fixed character codes, set the same way for every file
                // added from this grid.
                metadata.FileStatus = 'T';
                metadata.Source = 'D';
                metadata.IsNewFile = true;
                metadata.IsSelected = true;
                metadata.Version = 1;
                metadata.UploadStatus = true;
                metadata.DeleteSourceAfterUpload = true;
                metadata.IsShareSafe = true;

                Metadata fileMetaData = null;
                try
                {
                    // A failed lookup is swallowed and leaves fileMetaData null, so that file is
                    // treated as not yet stored and is included.
                    fileMetaData = FileServiceManager.GetDocumentByFileGUID(shareSafeFile.FileGUID);
                }
                catch { }
                if (fileMetaData == null) _listOfFiles.Add(metadata);
            } return _listOfFiles;
        }

        #endregion Ribbon Buttons.

        #region Group Fields

        /// <summary>
        /// Rebuilds the top panel buttons from the groups now applied to the active grid.
        /// </summary>
        void xamGridActiveFiles_Grouped(object sender, GroupedEventArgs e)
        {
            TopPanelHelper.ShowTopButtons(e.Groups, lstTopPanel);
        }

        /// <summary>
        /// One group is passed to CommonHelper.ModifyGroupByType. For several groups, the grid's
        /// own grouping is cancelled and the first description that is not sealed is replayed as a
        /// single GroupBy through GroupField. The incoming grid therefore ends up grouped by that
        /// one field. Errors are swallowed.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void xamGridFilesExchange_Grouping(object sender, GroupingEventArgs e)
        {
            try
            {
                if (e.Groups != null && e.Groups.Length > 0)
                {
                    if (e.Groups.Length == 1)
                        CommonHelper.ModifyGroupByType(e.Groups, xamGridFilesExchange);
                    else
                    {
                        var groupbyFields = e.Groups.Where(n => !n.IsSealed);
                        if (groupbyFields.Any())
                        {
                            FilterData filterData = new FilterData();
                            // Only the first unsealed field is kept; any other requested groups
                            // are dropped.
                            filterData.ColumnName = groupbyFields.ToArray()[0].FieldName;
                            filterData.TagValue = "GroupBy";
                            GroupField(filterData);
                            // Cancelling stops the grid from applying the multi-field grouping.
                            // The regrouping arrives later from the worker's completion handler.
                            e.Cancel = true;
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Starts a new BackgroundWorker that only carries filterData through DoWork. The
        /// regrouping itself runs in the completion handler on the UI thread, after this Grouping
        /// event has already returned.
        /// </summary>
        private void GroupField(FilterData filterData)
        {
            _groupFieldWorker = new BackgroundWorker();
            _groupFieldWorker.DoWork += new DoWorkEventHandler(groupFieldWorker_DoWork);
            _groupFieldWorker.RunWorkerCompleted +=
                            new RunWorkerCompletedEventHandler(groupFieldWorker_RunWorkerCompleted);

            if (!_groupFieldWorker.IsBusy)
                _groupFieldWorker.RunWorkerAsync(filterData);

        }

        /// <summary>
        /// Completion of the grouping worker. An error is rethrown as DocumentApplicationException
        /// and reported by this handler's own catch, unless the control is disposed. Cancellation
        /// shows an information message, and a null result does nothing.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void groupFieldWorker_RunWorkerCompleted(object sender,
                                                            RunWorkerCompletedEventArgs e)
        {
            try
            {
                if (e.Error != null)
                {
                    // Rethrowing carries only the message, and the catch below reports it.
                    throw new DocumentApplicationException(e.Error.Message);
                }
                else if (e.Cancelled)
                {
                    ExceptionHelper.DisplayInformationMessage(Central.DocSearch_Title, Central.DocSearch_Msg_SearchCancelled);
                }
                else
                {
                    if (e.Result == null) return;

                    // The worker was started from the UI thread, so this runs on it. Invoke
                    // executes the regrouping synchronously before the handler returns.
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        FilterData filterDataResult = e.Result as FilterData;
                        if (filterDataResult != null)
                            OrganizeResultsChanged(this, new DataEventArgs<FilterData>(filterDataResult));

                    }), null);
                }
            }
            catch (Exception ex)
            {
                if (!_isDisposed)
                    ExceptionHelper.Handle(ex, Central.DocSearch_Title);
            }
        }

        /// <summary>
        /// Applies a GroupBy or SortBy request to the incoming grid's first field layout. The
        /// column is found by exact name, and a missing column throws with the ColumnDoesNotExist
        /// message, which the catch reports unless the control is disposed. Other tag values do
        /// nothing.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void OrganizeResultsChanged(object sender, DataEventArgs<FilterData> organizeInfo)
        {
            try
            {
                if (organizeInfo.Data.TagValue == "GroupBy")
                {
                    // The lookup uses FieldLayouts[0] only, so the name must match a field there
                    // exactly, case included.
                    var fields = this.xamGridFilesExchange.FieldLayouts[0].Fields.Where(n => n.Name == organizeInfo.Data.ColumnName);
                    if (fields.Count() > 0)
                    {
                        _selectedHeaderField = fields.ToArray()[0];
                        // Clearing SortedFields first removes every existing group and sort, so
                        // the grid ends with the one grouping MnuGroupUnGroup applies.
                        this.xamGridFilesExchange.FieldLayouts[0].SortedFields.Clear();
                        HeaderContextMenuHelper.MnuGroupUnGroup(xamGridFilesExchange,
                            "GroupBy", _selectedHeaderField);
                        // The top panel is rebuilt from the incoming grid's layout after the
                        // grouping has changed.
                        TopPanelHelper.ShowTopButtons(this.xamGridFilesExchange.DefaultFieldLayout.HasGroupBySortFields, lstTopPanel);
                    }
                    else
                        throw new DocumentApplicationException(String.Format(CultureInfo.CurrentCulture, Central.FileDeletionLog_Msg_ColumnDoesNotExist,
                            organizeInfo.Data.ColumnName));

                }
                else if (organizeInfo.Data.TagValue == "SortBy")
                {
                    // Sorting keeps the groups on other fields and toggles or starts a sort on the
                    // named field.
                    var fields = this.xamGridFilesExchange.FieldLayouts[0].Fields.Where(n => n.Name == organizeInfo.Data.ColumnName);
                    if (fields.Count() > 0)
                    {
                        _selectedHeaderField = fields.ToArray()[0];

                        FieldSortDescription fieldSortDescription = new FieldSortDescription();
                        fieldSortDescription.FieldName = _selectedHeaderField.Name;
                        fieldSortDescription.Field = _selectedHeaderField;

                        IEnumerable<FieldSortDescription> groupByFields = null;
                        // Group-by descriptions on other fields are saved before SortedFields is
                        // cleared, so a sort does not ungroup the grid.
                        if (this.xamGridFilesExchange.FieldLayouts[0].SortedFields != null
                            && this.xamGridFilesExchange.FieldLayouts[0].SortedFields.Count > 0)
                            groupByFields = this.xamGridFilesExchange.FieldLayouts[0].SortedFields.Where(n => n.IsGroupBy && n.FieldName != organizeInfo.Data.ColumnName);

                        FieldSortDescription[] tempArray = null;
                        if (groupByFields != null)
                            tempArray = groupByFields.ToArray();

                        // An existing sort on this field flips direction; a new one starts
                        // Ascending. Example: Name Ascending becomes Name Descending, and an
                        // unsorted Name becomes Ascending.
                        if (this.xamGridFilesExchange.FieldLayouts[0].SortedFields.Contains(organizeInfo.Data.ColumnName))
                        {
                            var direction = this.xamGridFilesExchange.FieldLayouts[0].SortedFields[organizeInfo.Data.ColumnName].Direction;
                            if (direction == ListSortDirection.Ascending)
                                fieldSortDescription.Direction = ListSortDirection.Descending;
                            else
                                fieldSortDescription.Direction = ListSortDirection.Ascending;

                            FieldSortDescription tempFieldSortDescription = this.xamGridFilesExchange.FieldLayouts[0].SortedFields[organizeInfo.Data.ColumnName];
                            // Keeps the field's group-by status, so sorting a grouped field
                            // reorders its groups instead of removing them.
                            fieldSortDescription.IsGroupBy = tempFieldSortDescription.IsGroupBy;
                            this.xamGridFilesExchange.FieldLayouts[0].SortedFields.Clear();
                        }
                        else
                        {
                            this.xamGridFilesExchange.FieldLayouts[0].SortedFields.Clear();
                            fieldSortDescription.Direction = ListSortDirection.Ascending;
                        }
                        // The saved groups are added back first and the new description last.
                        // Example: group Owner plus sort Name gives [Owner (group), Name].
                        if (tempArray != null)
                            foreach (FieldSortDescription fd in tempArray)
                            {
                                this.xamGridFilesExchange.FieldLayouts[0].SortedFields.Add(fd);
                            }

                        this.xamGridFilesExchange.FieldLayouts[0].SortedFields.Add(fieldSortDescription);
                    }
                    else
                        throw new DocumentApplicationException(String.Format(CultureInfo.CurrentCulture, Central.FileDeletionLog_Msg_ColumnDoesNotExist, organizeInfo.Data.ColumnName));
                }
            }
            catch (Exception ex)
            {
                if (!_isDisposed)
                    ExceptionHelper.Handle(ex, Central.DocSearch_Title);
            }
        }

        /// <summary>
        /// Runs on the worker thread. It stops with Cancel when cancellation is pending, otherwise
        /// it passes the FilterData argument on as the result.
        /// </summary>
        private void groupFieldWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker w = sender as BackgroundWorker;

            if (w != null && w.CancellationPending)
            {
                e.Cancel = true;
                return;
            }

            e.Result = GroupGridField((FilterData)e.Argument, w, e);

        }

        /// <summary>
        /// Returns the FilterData it was given unchanged, or null with Cancel set when cancellation
        /// is pending.
        /// </summary>
        private FilterData GroupGridField(FilterData filterData, BackgroundWorker worker, DoWorkEventArgs e)
        {
            if (worker.CancellationPending)
            {
                e.Cancel = true;
                return null;
            }

            return filterData;

        }

        #endregion Group Fields
        
        #region Context Menu - Share Safe

        #region ShareSafe

        /// <summary>
        /// Runs on every Loaded. It always resets the menus, default filters, workspace labels and
        /// header checkbox. Under !_isLoaded it reads the user, applies rights, and starts the data
        /// loads a single time.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        void ShareSafe_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Clear Context Menu associated with grid
                // In order to invoke the grid context menus, it should be explicitly invoked
                xamGridActiveFiles.ContextMenu = null;
                // Both grid menus start out null and are attached only by the right-click
                // handlers, so a right-click outside a file row opens nothing.
                xamGridFilesExchange.ContextMenu = null;

                // Variables for ShareSafe Active Files filter options - defaults,
                // In order to show the active files in the grid irrespective of ShareSafe Active Files combo selection
                _sfeFileViewFilter = ShareSafeFileView.Sender;

                // Variable for ShareSafe Incoming Files filter options - defaults
                _sfeIncomingFileFilter = SFEIncomingFileFilter.DefaultView;

                // The workspace filter count and virtual folder path are cleared only when this
                // control is the active smart part of the presenter's work item.
                IDocumentWorkspaceService workspaceService = _presenter.GetDocumentWorkspaceService();
                if (workspaceService != null)
                {
                    if (CommonHelper.IsActivaSmartPart(_presenter.WorkItem, this))
                    {
                        workspaceService.SetFilterDataCount(string.Empty);
                        workspaceService.SetVirtualFolderPath(string.Empty);
                    }
                }

                // Both fields now point to the object taken from the XAML resources, so count
                // changes made through _activeHeaderCheckBoxInfo reach the header checkbox bound
                // to that resource.
                _headerCheckBoxInfo.IsSelectAll = false;
                _activeHeaderCheckBoxInfo = _headerCheckBoxInfo;

                if (!_isLoaded)
                {
                    // The user is read once. Later Loaded passes keep these values and the rights
                    // flag.
                    User currentUser = DocumentHelper.GetUser();
                    _firmIntID = currentUser.FirmIntID;
                    _searchUserGuidForActiveFiles = currentUser.UserGuid;
                    _searchUserGuid = currentUser.UserGuid;
                    _currentUserGuid = currentUser.UserGuid;

                    // The rights flag is stored for the active-grid right-click handler. The
                    // expire menu's Loaded handler checks rights again itself.
                    _isUserWithFullRights = DocumentHelper.IsUserWithfullRights(_currentUserGuid);

                    if (_isUserWithFullRights)
                    {
                        // With full rights the active view combo, the expire button and menu, and
                        // the incoming staff filter are shown.
                        CboActiveFilesGridView.SelectedValue = 0;
                        CboActiveFilesGridView.Visibility = Visibility.Visible;
                        BtnExpireFile.Visibility = Visibility.Visible;
                        mnuShareSafeExpireFiles.Visibility = Visibility.Visible;
                        mnuExpireFile.Visibility = Visibility.Visible;
                        grdStaffFilter.Visibility = Visibility.Visible;

                        // cboGridView is set back to -1 after every pick, so its handler sees a
                        // change even when the same entry is chosen again.
                        cboGridView.SelectedValue = -1;
                        cboGridView.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        // Without full rights both staff filters and both view combos are hidden,
                        // leaving each grid on its default view for the current user.
                        GrdActivFilesStaffFilter.Visibility = Visibility.Collapsed;
                        CboActiveFilesGridView.SelectedValue = 0;
                        CboActiveFilesGridView.Visibility = Visibility.Collapsed;
                        grdStaffFilter.Visibility = Visibility.Collapsed;

                        cboGridView.SelectedValue = -1;
                        cboGridView.Visibility = Visibility.Collapsed;
                    }

                    userSearchDetails = _presenter.GetUserSearchDetails();
                    TopPanelHelper.ShowTopButtons(xamGridActiveFiles.DefaultFieldLayout.HasGroupBySortFields, lstTopPanel);
                    // Set before the loads start, so a Loaded that fires again while they run
                    // skips this block.
                    _isLoaded = true;

                    // Active files always load. The incoming grid loads only when the account
                    // passes the SAAS license check.
                    LoadShareSafeActiveFilesAsync();
                    if (SecurityHelper.IsAccountLicensedForDocumentSAAS())
                    {
                        // The saved layout is applied before the data arrives, so the grid binds
                        // with its stored columns and groups.
                        GridLayout.AssignGridLayout(GridLayout.GetGridLayoutInfo(this.xamGridFilesExchange, true), this.xamGridFilesExchange, true);
                        TopPanelHelper.ShowTopButtons(xamGridFilesExchange.DefaultFieldLayout.HasGroupBySortFields, lstTopPanel);
                        LoadShareSafeDocumentsAsync();
                    }
                    else
                    {
                        // Without the license the incoming grid, its splitters and text are
                        // hidden, and rows 1 and 2 shrink to their content.
                        mainGrid2.Visibility = Visibility.Collapsed;
                        txtSplitter.Visibility = Visibility.Collapsed;
                        grdSplitter.Visibility = Visibility.Collapsed;
                        mainGrid.RowDefinitions[1].Height = GridLength.Auto;
                        mainGrid.RowDefinitions[2].Height = GridLength.Auto;

                    }
                }

                // Restores the expanded state set by ExpandAll when the control is shown again.
                if (_isExpanded)
                {
                    xamGridActiveFiles.ExpandAllRecords(true);
                    _isExpanded = true;
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        #endregion ShareSafe

        #region ShareSafe - Incoming Files

        /// <summary>
        /// Maps the picked item's x:Name to an incoming filter. Each known item also resets
        /// _searchUserGuid to the current user, so choosing a view drops any staff filter. The
        /// handler then restores the placeholder, reloads, and sets the combo back to -1. An
        /// unknown name changes no filter but still reloads.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        void cboGridView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                string itemValue = string.Empty;
                if (e.AddedItems != null && e.AddedItems.Count > 0 && e.AddedItems[0] != null)
                    itemValue = (e.AddedItems[0] as ComboBoxItem).Name;
                else
                    return;

                switch (itemValue)
                {
                    case "FilesSentToMe":
                        _searchUserGuid = _currentUserGuid;
                        _sfeIncomingFileFilter = SFEIncomingFileFilter.DefaultView;
                        break;
                    case "AllFilesSentToFirm":
                        _searchUserGuid = _currentUserGuid;
                        _sfeIncomingFileFilter = SFEIncomingFileFilter.All;
                        break;
                    case "AllFilesReadyForPurge":
                        _searchUserGuid = _currentUserGuid;
                        _sfeIncomingFileFilter = SFEIncomingFileFilter.Purgable;
                        break;
                    default:
                        break;
                }
                // Setting the placeholder raises TextChanged, which opens the staff canvas for the
                // non-empty text. Collapsing the canvas after that call is what keeps it closed.
                txtFilterByStaff.Text = "Enter staff name";
                txtFilterByStaff.Foreground = Brushes.Gray;
                txtFilterByStaff.FontStyle = FontStyles.Italic;
                entityStaffCanvas.Visibility = Visibility.Collapsed;
                RefreshExchange();
                // Setting -1 raises SelectionChanged again with no added item, and the handler
                // returns from that call early.
                cboGridView.SelectedValue = -1;
            }
            catch (DocumentUIException docEx)
            {
                // On failure the combo is still set back to -1 before the error is shown.
                cboGridView.SelectedValue = -1;
                ExceptionHelper.DisplayErrorMessage(Central.LeftNavBar_Title_Fovorite, docEx);
            }
            catch (Exception ex)
            {
                cboGridView.SelectedValue = -1;
                ExceptionHelper.DisplayErrorMessage(Central.LeftNavBar_Title_Fovorite, ex.Message);
            }
        }


        /// <summary>
        /// Restores the placeholder and closes the picker only when neither the text box nor the
        /// list has keyboard focus or the mouse over it, so moving between them keeps the picker
        /// open. The one-shot _ignoreLostFocusStaff flag is always cleared afterwards.
        /// </summary>
        private void txtFilterByStaff_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!_ignoreLostFocusStaff && !txtFilterByStaff.IsKeyboardFocusWithin && !txtFilterByStaff.IsKeyboardFocused && !txtFilterByStaff.IsMouseOver && !listStaff.IsKeyboardFocusWithin && !listStaff.IsKeyboardFocused && !listStaff.IsMouseOver)
            {
                TextBox_LostFocus(txtFilterByStaff);
                entityStaffCanvas.Visibility = Visibility.Collapsed;
            }
            _ignoreLostFocusStaff = false;
        }

        /// <summary>
        /// The list's counterpart: it closes the picker under the same focus and mouse test, but
        /// leaves the text unchanged.
        /// </summary>
        private void listStaff_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!_ignoreLostFocusStaff && !txtFilterByStaff.IsKeyboardFocusWithin && !txtFilterByStaff.IsKeyboardFocused && !txtFilterByStaff.IsMouseOver && !listStaff.IsKeyboardFocusWithin && !listStaff.IsKeyboardFocused && !listStaff.IsMouseOver)
            {
                entityStaffCanvas.Visibility = Visibility.Collapsed;
            }
            _ignoreLostFocusStaff = false;
        }

        /// <summary>
        /// Clears the placeholder when the text box receives focus.
        /// </summary>
        private void txtFilterByStaff_GotFocus(object sender, RoutedEventArgs e)
        {
            TextBox_GotFocus(txtFilterByStaff);
        }

        /// <summary>
        /// Keys pressed inside the incoming staff list. The ignore flag is set first, so focus
        /// moves inside the picker do not close it. Escape closes the picker and returns to the
        /// text box, Back returns to the text box so typing goes on, Return or Tab picks the entry,
        /// and Up or Down keep the flag only while the move stays inside the list.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void listStaff_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                _ignoreLostFocusStaff = true;

                if (e.Key == Key.Escape)
                {
                    entityStaffCanvas.Visibility = Visibility.Collapsed;
                    txtFilterByStaff.Focus();
                    e.Handled = true;
                }
                else if (e.Key == Key.Back)
                {
                    txtFilterByStaff.Focus();
                }
                else if (e.Key == Key.Return || e.Key == Key.Tab)
                {
                    SelectStaff();
                }
                else if (e.Key == Key.Down)
                {
                    // Handles the first Down after the text box handed focus over: the current
                    // item's container gets focus and, with more than two items, the selection
                    // jumps to index 2. Example: with five items, the selection moves from 1 to 2.
                    if (_isDownArrowPressedFromTextbox)
                    {
                        _isDownArrowPressedFromTextbox = false;
                        ListBoxItem item = (ListBoxItem)listStaff.ItemContainerGenerator.ContainerFromItem(listStaff.SelectedItem);
                        item.Focus();
                        if (listStaff.Items.Count > 2)
                            listStaff.SelectedIndex = 2;
                    }
                    // At the last item the flag is cleared, so leaving the list by pressing Down
                    // again lets LostFocus close the picker. Example: four items at index 2 keep
                    // the flag; at index 3 they clear it.
                    if (listStaff.SelectedIndex < listStaff.Items.Count - 1)
                    {
                        _ignoreLostFocusStaff = true;
                    }
                    else
                    {
                        _ignoreLostFocusStaff = false;
                    }
                }
                else if (e.Key == Key.Up)
                {
                    // At the first item the flag is cleared, so moving up out of the list lets
                    // LostFocus close the picker.
                    if (listStaff.SelectedIndex > 0)
                    {
                        _ignoreLostFocusStaff = true;
                    }
                    else
                    {
                        _ignoreLostFocusStaff = false;
                    }
                }
            }
            catch (DocumentUIException docEx)
            {
                ExceptionHelper.DisplayErrorMessage(Central.Central_Title, docEx);
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Central.Central_Title, ex.Message);
            }
        }


        /// <summary>
        /// From press to release inside the list, neither LostFocus handler runs, so focus moving
        /// to the clicked item cannot close the picker. listStaff_PreviewMouseLeftButtonUp adds
        /// them back.
        /// </summary>
        private void listStaff_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            //Work around to fix the error "No reference exists to object of type ToolTip".
            txtFilterByStaff.LostFocus -= new RoutedEventHandler(txtFilterByStaff_LostFocus);
            listStaff.LostFocus -= new RoutedEventHandler(listStaff_LostFocus);
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void listStaff_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The handlers are added back before any early return, so a scrollbar click also
                // restores them.
                txtFilterByStaff.LostFocus += new RoutedEventHandler(txtFilterByStaff_LostFocus);
                listStaff.LostFocus += new RoutedEventHandler(listStaff_LostFocus);
                // Thumb and RepeatButton hits come from the list's scrollbar, so they scroll
                // without picking anyone.
                if (e.OriginalSource is Thumb || e.OriginalSource is RepeatButton) return;

                // e.Source is the list box itself, and its SelectedItem is the entry under the
                // released click.
                Entity selectedStaff = ((System.Windows.Controls.ListBox)e.Source).SelectedItem as Entity;

                if (selectedStaff != null)
                {
                    txtFilterByStaff.Text = selectedStaff.DisplayName;
                    // When no user matches the staff guid, the filters stay as they were, but the
                    // text still shows the name and the grid still reloads.
                    User entityUser = _presenter.GetUserByStaffGuid(selectedStaff.EntityGuid);
                    if (entityUser != null)
                    {
                        // A picked staff member switches the incoming grid to the default view for
                        // that user's guid.
                        _sfeIncomingFileFilter = SFEIncomingFileFilter.DefaultView;
                        _searchUserGuid = entityUser.UserGuid;
                    }
                    entityStaffCanvas.Visibility = Visibility.Collapsed;
                    RefreshExchange();
                }
            }
            catch (DocumentUIException docEx)
            {
                ExceptionHelper.DisplayErrorMessage(Central.Central_Title, docEx);
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Central.Central_Title, ex.Message);
            }
        }

        /// <summary>
        /// Keyboard counterpart of the click pick. Focus goes back to the text box first. Setting
        /// the text reopens the canvas through TextChanged, which is why the canvas is collapsed
        /// afterwards.
        /// </summary>
        private void SelectStaff()
        {
            Entity selectedStaff = listStaff.SelectedItem as Entity;
            txtFilterByStaff.Focus();
            txtFilterByStaff.Text = selectedStaff.DisplayName;
            User entityUser = _presenter.GetUserByStaffGuid(selectedStaff.EntityGuid);
            if (entityUser != null)
            {
                _sfeIncomingFileFilter = SFEIncomingFileFilter.DefaultView;
                _searchUserGuid = entityUser.UserGuid;
            }

            entityStaffCanvas.Visibility = Visibility.Collapsed;
            RefreshExchange();

        }

        /// <summary>
        /// Keys pressed in the incoming staff text box. Escape closes the picker. Return or Tab
        /// picks the highlighted entry when the picker is open with items, and Return also reloads.
        /// When an entry is picked, Return therefore reloads twice: once in SelectStaff and once
        /// here. Down opens the picker and moves focus into it.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void txtFilterByStaff_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                _ignoreLostFocusStaff = false;

                if (e.Key == Key.Escape)
                {
                    entityStaffCanvas.Visibility = Visibility.Collapsed;
                    e.Handled = true;
                }
                else if (e.Key == Key.Return || e.Key == Key.Tab)
                {
                    if (entityStaffCanvas.IsVisible && listStaff.HasItems)
                        SelectStaff();
                    if (e.Key == Key.Return)
                        RefreshExchange();
                }
                else if (e.Key == Key.Back)
                {
                    _ignoreLostFocusStaff = false;
                }
                else if (e.Key == Key.Down)
                {
                    // The canvas state is read before it is shown, so Down can tell a fresh open
                    // from a second press while the list is already visible.
                    bool isEntityStaffCanvasVisible = entityStaffCanvas.IsVisible;
                    string nameToBeSearched = txtFilterByStaff.Text;
                    entityStaffCanvas.Visibility = Visibility.Visible;
                    if (_staffEntities != null)
                    {
                        // ItemsSource receives the deferred query itself. Matching is done by the
                        // ContainsAIText extension on DisplayNameWithID.
                        var filteredEntities = _staffEntities.Where(staffentity => staffentity.DisplayNameWithID.ContainsAIText(nameToBeSearched));
                        listStaff.DisplayMemberPath = "DisplayNameWithID";
                        listStaff.SelectedValuePath = "EntityIntID";
                        listStaff.ItemsSource = filteredEntities;

                        if (listStaff.HasItems)
                        {
                            _isDownArrowPressedFromTextbox = true;
                            listStaff.Focus();
                            // The flag is raised around the focus and selection changes, then
                            // lowered. When the picker was already open, the second entry is
                            // selected, since TextChanged has already highlighted the first.
                            // Example: with one item, index 0 is selected.
                            _ignoreLostFocusStaff = true;
                            if (isEntityStaffCanvasVisible)
                                listStaff.SelectedIndex = listStaff.Items.Count == 1 ? 0 : 1;
                            else
                                listStaff.SelectedIndex = 0;
                            _ignoreLostFocusStaff = false;
                        }
                    }
                }
            }
            catch (DocumentUIException docEx)
            {
                ExceptionHelper.DisplayErrorMessage(Central.Central_Title, docEx);
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Central.Central_Title, ex.Message);
            }
        }

        /// <summary>
        /// Each change to non-empty text opens the picker and refilters it with the first match
        /// selected and scrolled into view. Empty text leaves the canvas as it is. Programmatic
        /// text changes, such as the placeholder or a picked name, trigger this too.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void txtFilterByStaff_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                _ignoreLostFocusStaff = false;
                string nameToBeSearched = txtFilterByStaff.Text;
                if (!string.IsNullOrEmpty(nameToBeSearched))
                {
                    entityStaffCanvas.Visibility = Visibility.Visible;
                    if (_staffEntities != null)
                    {
                        var filteredEntities = _staffEntities.Where(staffEntity => staffEntity.DisplayNameWithID.ContainsAIText(nameToBeSearched));
                        listStaff.DisplayMemberPath = "DisplayNameWithID";
                        listStaff.SelectedValuePath = "EntityIntID";
                        listStaff.ItemsSource = filteredEntities;

                        if (listStaff.HasItems)
                        {
                            listStaff.SelectedIndex = 0;
                            listStaff.ScrollIntoView(listStaff.Items[0]);
                        }
                    }
                }
            }
            catch (DocumentUIException docEx)
            {
                ExceptionHelper.DisplayErrorMessage(Central.Central_Title, docEx);
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Central.Central_Title, ex.Message);
            }
        }

        /// <summary>
        /// Placeholder text, matched case-insensitively, is cleared and the normal style restored.
        /// Setting the text to empty raises TextChanged, which does nothing for empty text.
        /// </summary>
        private void TextBox_GotFocus(PFXTextBox textBox)
        {
            if (textBox.Text.Equals("Enter staff name", StringComparison.CurrentCultureIgnoreCase))
            {
                textBox.Text = "";
                textBox.Foreground = Brushes.Black;
                textBox.FontStyle = FontStyles.Normal;
            }
        }

        /// <summary>
        /// Empty text, or text equal to the placeholder, is reset to the gray italic placeholder.
        /// The search guid is left unchanged, so the last picked staff filter stays in effect until
        /// a view change or reset.
        /// </summary>
        private void TextBox_LostFocus(PFXTextBox textBox)
        {
            if (textBox.Text == "" || string.Equals(textBox.Text, "Enter staff name", StringComparison.CurrentCultureIgnoreCase))
            {
                textBox.Text = "Enter staff name";
                textBox.Foreground = Brushes.Gray;
                textBox.FontStyle = FontStyles.Italic;
            }
        }

        #endregion ShareSafe - Incoming Files        

        #region ShareSafe Active Files - Filter

        /// <summary>
        /// Switches the active grid between files sent by the current user (Sender, staff filter
        /// hidden) and files sent by the firm (All, staff filter shown). The user guid is reset
        /// first, then the placeholder is restored and Refresh reloads. Unlike cboGridView, the
        /// selection is set back to -1 only on error.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void CboActiveFilesGridView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                string itemValue = string.Empty;
                if (e.AddedItems != null && e.AddedItems.Count > 0 && e.AddedItems[0] != null)
                    itemValue = (e.AddedItems[0] as ComboBoxItem).Name;
                else
                    return;

                // Resetting before the switch means an unknown item also drops any picked staff
                // member.
                _searchUserGuidForActiveFiles = _currentUserGuid;
                switch (itemValue)
                {
                    case "ActiveFilesSentByMe":
                        GrdActivFilesStaffFilter.Visibility = Visibility.Collapsed;
                        _sfeFileViewFilter = ShareSafeFileView.Sender;
                        // DisplayContent is what Refresh writes into lblActiveFiles.
                        CboActiveFilesGridView.DisplayContent = "Active Files Sent By Me";
                        break;
                    case "ActiveFilesSentByFirm":
                        GrdActivFilesStaffFilter.Visibility = Visibility.Visible;
                        _sfeFileViewFilter = ShareSafeFileView.All;
                        CboActiveFilesGridView.DisplayContent = "Active Files Sent By Firm";
                        break;
                    default:
                        break;
                }

                TxtActiveFilesFilterByStaff.Text = "Enter staff name";
                TxtActiveFilesFilterByStaff.Foreground = Brushes.Gray;
                TxtActiveFilesFilterByStaff.FontStyle = FontStyles.Italic;
                ActiveFilesStaffCanvas.Visibility = Visibility.Collapsed;
                // With the firm view (index 1) and the placeholder text, Refresh applies the All
                // view.
                Refresh();

            }
            catch (DocumentUIException docEx)
            {
                CboActiveFilesGridView.SelectedValue = -1;
                ExceptionHelper.DisplayErrorMessage(Central.LeftNavBar_Title_Fovorite, docEx);
            }
            catch (Exception ex)
            {
                CboActiveFilesGridView.SelectedValue = -1;
                ExceptionHelper.DisplayErrorMessage(Central.LeftNavBar_Title_Fovorite, ex.Message);
            }
        }

        /// <summary>
        /// The same closing rule as the incoming picker, using _ignoreLostFocusStaffForActiveFiles
        /// and the active-files controls.
        /// </summary>
        private void TxtActiveFilesFilterByStaff_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!_ignoreLostFocusStaffForActiveFiles && !TxtActiveFilesFilterByStaff.IsKeyboardFocusWithin && !TxtActiveFilesFilterByStaff.IsKeyboardFocused && !TxtActiveFilesFilterByStaff.IsMouseOver && !LstActiveFilesStaff.IsKeyboardFocusWithin && !LstActiveFilesStaff.IsKeyboardFocused && !LstActiveFilesStaff.IsMouseOver)
            {
                TextBox_LostFocus(TxtActiveFilesFilterByStaff);
                ActiveFilesStaffCanvas.Visibility = Visibility.Collapsed;
            }
            _ignoreLostFocusStaffForActiveFiles = false;
        }

        /// <summary>
        /// Closes the active-files picker when focus and mouse have left both of its controls; the
        /// text is left unchanged.
        /// </summary>
        private void LstActiveFilesStaff_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!_ignoreLostFocusStaffForActiveFiles && !TxtActiveFilesFilterByStaff.IsKeyboardFocusWithin && !TxtActiveFilesFilterByStaff.IsKeyboardFocused && !TxtActiveFilesFilterByStaff.IsMouseOver && !LstActiveFilesStaff.IsKeyboardFocusWithin && !LstActiveFilesStaff.IsKeyboardFocused && !LstActiveFilesStaff.IsMouseOver)
            {
                ActiveFilesStaffCanvas.Visibility = Visibility.Collapsed;
            }
            _ignoreLostFocusStaffForActiveFiles = false;
        }

        /// <summary>
        /// Clears the placeholder on focus.
        /// </summary>
        private void TxtActiveFilesFilterByStaff_GotFocus(object sender, RoutedEventArgs e)
        {
            TextBox_GotFocus(TxtActiveFilesFilterByStaff);
        }

        /// <summary>
        /// The same key handling as listStaff_PreviewKeyDown, for the active-files staff list and
        /// its own flags.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void LstActiveFilesStaff_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                _ignoreLostFocusStaffForActiveFiles = true;

                if (e.Key == Key.Escape)
                {
                    ActiveFilesStaffCanvas.Visibility = Visibility.Collapsed;
                    TxtActiveFilesFilterByStaff.Focus();
                    e.Handled = true;
                }
                else if (e.Key == Key.Back)
                {
                    TxtActiveFilesFilterByStaff.Focus();
                }
                else if (e.Key == Key.Return || e.Key == Key.Tab)
                {
                    SelectActiveFilesStaff();
                }
                else if (e.Key == Key.Down)
                {
                    // Handles the first Down after the text box handed focus over: the selected
                    // item's container gets focus, and the selection jumps to index 2 when there
                    // are more than two items.
                    if (_isDownArrowPressedFromActiveFilesTextbox)
                    {
                        _isDownArrowPressedFromActiveFilesTextbox = false;
                        ListBoxItem item = (ListBoxItem)LstActiveFilesStaff.ItemContainerGenerator.ContainerFromItem(LstActiveFilesStaff.SelectedItem);
                        item.Focus();
                        if (LstActiveFilesStaff.Items.Count > 2)
                            LstActiveFilesStaff.SelectedIndex = 2;
                    }
                    // At the last item the flag clears, so moving out lets LostFocus close the
                    // picker.
                    if (LstActiveFilesStaff.SelectedIndex < LstActiveFilesStaff.Items.Count - 1)
                    {
                        _ignoreLostFocusStaffForActiveFiles = true;
                    }
                    else
                    {
                        _ignoreLostFocusStaffForActiveFiles = false;
                    }

                }
                else if (e.Key == Key.Up)
                {
                    // At the first item the flag clears, so moving up out of the list lets
                    // LostFocus close the picker.
                    if (LstActiveFilesStaff.SelectedIndex > 0)
                    {
                        _ignoreLostFocusStaffForActiveFiles = true;
                    }
                    else
                    {
                        _ignoreLostFocusStaffForActiveFiles = false;
                    }

                }
            }
            catch (DocumentUIException docEx)
            {
                ExceptionHelper.DisplayErrorMessage(Central.Central_Title, docEx);
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Central.Central_Title, ex.Message);
            }
        }

        /// <summary>
        /// LostFocus is suspended while the mouse is pressed in the list;
        /// LstActiveFilesStaff_PreviewMouseLeftButtonUp adds the handlers back.
        /// </summary>
        private void LstActiveFilesStaff_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            //Work around to fix the error "No reference exists to object of type ToolTip".
            TxtActiveFilesFilterByStaff.LostFocus -= new RoutedEventHandler(TxtActiveFilesFilterByStaff_LostFocus);
            LstActiveFilesStaff.LostFocus -= new RoutedEventHandler(LstActiveFilesStaff_LostFocus);
        }

        /// <summary>
        /// Click pick for the active grid. The LostFocus handlers are restored, scrollbar hits are
        /// ignored, and the picked staff member's user guid is applied, then the grid is refreshed.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void LstActiveFilesStaff_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                TxtActiveFilesFilterByStaff.LostFocus += new RoutedEventHandler(TxtActiveFilesFilterByStaff_LostFocus);
                LstActiveFilesStaff.LostFocus += new RoutedEventHandler(LstActiveFilesStaff_LostFocus);
                if (e.OriginalSource is Thumb || e.OriginalSource is RepeatButton) return;

                Entity selectedStaff = ((System.Windows.Controls.ListBox)e.Source).SelectedItem as Entity;

                if (selectedStaff != null)
                {
                    TxtActiveFilesFilterByStaff.Text = selectedStaff.DisplayName;
                    User entityUser = _presenter.GetUserByStaffGuid(selectedStaff.EntityGuid);
                    if (entityUser != null)
                    {
                        // Picking a staff member sets the Sender view for that user's guid, so the
                        // grid lists files that person sent.
                        _sfeFileViewFilter = ShareSafeFileView.Sender;
                        _searchUserGuidForActiveFiles = entityUser.UserGuid;
                    }
                    ActiveFilesStaffCanvas.Visibility = Visibility.Collapsed;
                    Refresh();
                }

            }
            catch (DocumentUIException docEx)
            {
                ExceptionHelper.DisplayErrorMessage(Central.Central_Title, docEx);
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Central.Central_Title, ex.Message);
            }
        }

        /// <summary>
        /// Keyboard pick for the active grid. When nothing is highlighted, the picker just closes
        /// and the grid reloads with the filters unchanged.
        /// </summary>
        private void SelectActiveFilesStaff()
        {
            Entity selectedStaff = LstActiveFilesStaff.SelectedItem as Entity;
            TxtActiveFilesFilterByStaff.Focus();
            if (selectedStaff != null)
            {
                TxtActiveFilesFilterByStaff.Text = selectedStaff.DisplayName;
                User entityUser = _presenter.GetUserByStaffGuid(selectedStaff.EntityGuid);
                if (entityUser != null)
                {
                    _sfeFileViewFilter = ShareSafeFileView.Sender;
                    _searchUserGuidForActiveFiles = entityUser.UserGuid;
                }
            }
            ActiveFilesStaffCanvas.Visibility = Visibility.Collapsed;
            Refresh();
        }

        /// <summary>
        /// Keys pressed in the active-files staff text box. This works like the incoming one, with
        /// one addition: Return or Tab with empty text switches to the All view before Return
        /// reloads.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void TxtActiveFilesFilterByStaff_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                _ignoreLostFocusStaffForActiveFiles = false;

                if (e.Key == Key.Escape)
                {
                    ActiveFilesStaffCanvas.Visibility = Visibility.Collapsed;
                    e.Handled = true;
                }
                else if (e.Key == Key.Return || e.Key == Key.Tab)
                {
                    if (ActiveFilesStaffCanvas.IsVisible && LstActiveFilesStaff.HasItems)
                        SelectActiveFilesStaff();
                    // Example: after the text has been cleared, Return sets All and Refresh lists
                    // the whole firm's active files.
                    if (string.IsNullOrEmpty(TxtActiveFilesFilterByStaff.Text))
                    {
                        _sfeFileViewFilter = ShareSafeFileView.All;
                    }
                    if (e.Key == Key.Return)
                        Refresh();
                }
                else if (e.Key == Key.Back)
                {
                    _ignoreLostFocusStaffForActiveFiles = false;
                }
                else if (e.Key == Key.Down)
                {
                    // The canvas state is read before it is shown, so a second Down selects the
                    // second entry instead of the first.
                    bool isActiveFilesStaffCanvasVisible = ActiveFilesStaffCanvas.IsVisible;
                    string nameToBeSearched = TxtActiveFilesFilterByStaff.Text;
                    ActiveFilesStaffCanvas.Visibility = Visibility.Visible;
                    if (_staffEntities != null)
                    {
                        var filteredEntities = _staffEntities.Where(staffentity => staffentity.DisplayNameWithID.ContainsAIText(nameToBeSearched));
                        LstActiveFilesStaff.DisplayMemberPath = "DisplayNameWithID";
                        LstActiveFilesStaff.SelectedValuePath = "EntityIntID";
                        LstActiveFilesStaff.ItemsSource = filteredEntities;

                        if (LstActiveFilesStaff.HasItems)
                        {
                            _isDownArrowPressedFromActiveFilesTextbox = true;
                            LstActiveFilesStaff.Focus();
                            // The flag is raised only while focus and selection move into the
                            // list.
                            _ignoreLostFocusStaffForActiveFiles = true;
                            if (isActiveFilesStaffCanvasVisible)
                                LstActiveFilesStaff.SelectedIndex = LstActiveFilesStaff.Items.Count == 1 ? 0 : 1;
                            else
                                LstActiveFilesStaff.SelectedIndex = 0;
                            _ignoreLostFocusStaffForActiveFiles = false;
                        }
                    }
                }
            }
            catch (DocumentUIException docEx)
            {
                ExceptionHelper.DisplayErrorMessage(Central.Central_Title, docEx);
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Central.Central_Title, ex.Message);
            }
        }

        /// <summary>
        /// Refilters the active-files staff list on each non-empty text change and selects the
        /// first match. Empty text leaves the picker as it is.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void TxtActiveFilesFilterByStaff_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                _ignoreLostFocusStaffForActiveFiles = false;
                string nameToBeSearched = TxtActiveFilesFilterByStaff.Text;
                if (!string.IsNullOrEmpty(nameToBeSearched))
                {
                    ActiveFilesStaffCanvas.Visibility = Visibility.Visible;
                    if (_staffEntities != null)
                    {
                        var filteredEntities = _staffEntities.Where(staffEntity => staffEntity.DisplayNameWithID.ContainsAIText(nameToBeSearched));
                        LstActiveFilesStaff.DisplayMemberPath = "DisplayNameWithID";
                        LstActiveFilesStaff.SelectedValuePath = "EntityIntID";
                        LstActiveFilesStaff.ItemsSource = filteredEntities;

                        if (LstActiveFilesStaff.HasItems)
                        {
                            LstActiveFilesStaff.SelectedIndex = 0;
                            LstActiveFilesStaff.ScrollIntoView(LstActiveFilesStaff.Items[0]);
                        }
                    }
                }
            }
            catch (DocumentUIException docEx)
            {
                ExceptionHelper.DisplayErrorMessage(Central.Central_Title, docEx);
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Central.Central_Title, ex.Message);
            }
        }

        #endregion ShareSafe Active Files - Filter

        #endregion Context Menu - Share Safe

        #region IShareSafe Members

        /// <summary>
        /// ObjectBuilder creates a new presenter and injects it here. The setter links the
        /// presenter back to this view, which must happen before Loaded, since Loaded calls the
        /// presenter.
        /// </summary>
        [CreateNew]
        public ShareSafePresenter Presenter
        {
            set
            {
                _presenter = value;
                _presenter.View = this;
            }
        }

        /// <summary>
        /// Synchronous reload used by Refresh. On DocumentUIException a generic message is shown
        /// and the previous data source stays in _gridDataSource. Any other exception shows the
        /// blank label and the message.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        void LoadActiveShareSafeFiles()
        {
            try
            {
                _gridDataSource = _presenter.GetActiveFilesFromShareSafe(_sfeFileViewFilter,_searchUserGuidForActiveFiles);
                xamGridActiveFiles.DataSource = _gridDataSource;
                // The reload clears the grid's selection, so the right-click lists start empty
                // again after a refresh.
                xamGridActiveFiles.SelectedItems.Records.Clear();
            }
            catch (DocumentUIException)
            {
                ExceptionHelper.DisplayErrorMessage(Central.Central_Title, Central.IncomingFiles_Msg_Error);
            }
            catch (Exception ex)
            {
                lblActiveShareSafeFilesBlank.Visibility = Visibility.Visible;
                ExceptionHelper.DisplayErrorMessage(Central.Central_Title, ex.Message);
            }
        }

        /// <summary>
        /// Synchronous reload of the incoming grid, used by RefreshExchange. Here the blank label
        /// is shown for DocumentUIException, and other errors show only their message.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        void LoadSimpleFileTransferDocument()
        {
            try
            {
                _gridFileExchangeDataSource = _presenter.GetFilesFromShareSafe(_sfeIncomingFileFilter, _searchUserGuid);
                xamGridFilesExchange.DataSource = _gridFileExchangeDataSource;
                xamGridFilesExchange.SelectedItems.Records.Clear();
            }
            catch (DocumentUIException)
            {
                lblShareSafeBlank.Visibility = Visibility.Visible;
                ExceptionHelper.DisplayErrorMessage(Central.Central_Title, Central.IncomingFiles_Msg_Error);
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Central.Central_Title, ex.Message);
            }
        }

        /// <summary>
        /// Loads active files on a thread-pool thread, then binds them through Dispatcher.Invoke,
        /// which blocks the worker until the UI thread has applied them. After that it fetches the
        /// staff list for the pickers. Errors are shown on the UI thread unless the control has
        /// been disposed by then.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void LoadShareSafeActiveFilesAsync()
        {
            // Local flag captured by the closure, limiting expansion to a single pass within this
            // load.
            var isShareSafeFilesExpanded = false;
            ThreadPool.QueueUserWorkItem(state =>
            {
                try
                {
                    _gridDataSource = _presenter.GetActiveFilesFromShareSafe(_sfeFileViewFilter, _searchUserGuidForActiveFiles);
                    Dispatcher.Invoke(new Action(() =>
                    {
                        xamGridActiveFiles.DataSource = _gridDataSource;

                        // Reapplies the expansion chosen by ExpandAll to the newly bound rows.
                        if (_isExpanded && !isShareSafeFilesExpanded)
                        {
                            xamGridActiveFiles.ExpandAllRecords(true);
                            isShareSafeFilesExpanded = true;
                            _isExpanded = true;
                        }

                        // A null or empty result shows the blank label.
                        if (_gridDataSource == null || (_gridDataSource != null && _gridDataSource.Count == 0))
                            lblActiveShareSafeFilesBlank.Visibility = Visibility.Visible;
                        else
                            lblActiveShareSafeFilesBlank.Visibility = Visibility.Collapsed;

                    }));

                    // The staff list is fetched on the worker thread after the grid is bound.
                    // Until a load finishes, _staffEntities is null and typing in a picker shows
                    // an empty list.
                    _staffEntities = _presenter.GetStaffEntities();

                }
                catch (DocumentUIException)
                {
                    // The message is shown only while the control is alive, so a load that
                    // finishes after Dispose stays silent.
                    Dispatcher.Invoke(new Action(() =>
                    {
                        if(!_isDisposed)
                        ExceptionHelper.DisplayErrorMessage(Central.Central_Title, Central.IncomingFiles_Msg_Error);
                    }));
                }
                catch (Exception ex)
                {
                    Dispatcher.Invoke(new Action(() =>
                    {
                        if (!_isDisposed)
                        ExceptionHelper.DisplayErrorMessage(Central.Central_Title, ex.Message);
                    }));
                }
            });
        }

        /// <summary>
        /// Background load of the incoming grid, following the same pattern as the active load. It
        /// also fetches the staff list, so whichever load finishes last sets _staffEntities.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void LoadShareSafeDocumentsAsync()
        {
            ThreadPool.QueueUserWorkItem(state =>
            {
                try
                {
                    _gridFileExchangeDataSource = _presenter.GetFilesFromShareSafe(_sfeIncomingFileFilter, _searchUserGuid);
                    Dispatcher.Invoke(new Action(() =>
                    {
                        xamGridFilesExchange.DataSource = _gridFileExchangeDataSource;

                        if (_gridFileExchangeDataSource == null || (_gridFileExchangeDataSource != null && _gridFileExchangeDataSource.Count == 0))
                            lblShareSafeBlank.Visibility = Visibility.Visible;
                        else
                            lblShareSafeBlank.Visibility = Visibility.Collapsed;
                    }));

                    _staffEntities = _presenter.GetStaffEntities();

                }
                catch (DocumentUIException)
                {
                    // The blank label is shown even when the message is suppressed after disposal.
                    Dispatcher.Invoke(new Action(() =>
                    {
                        if (!_isDisposed)
                            ExceptionHelper.DisplayErrorMessage(Central.Central_Title, Central.IncomingFiles_Msg_Error);
                        lblShareSafeBlank.Visibility = Visibility.Visible;
                    }));
                }
                catch (Exception ex)
                {
                    Dispatcher.Invoke(new Action(() =>
                    {
                        if (!_isDisposed)
                            ExceptionHelper.DisplayErrorMessage(Central.Central_Title, ex.Message);
                    }));
                }
            });
        }


        /// <summary>
        /// Removes the incoming row whose FileGUID matches the added file. SingleOrDefault throws
        /// when two rows share the GUID; that exception is swallowed and nothing is removed.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void AddFilesFromShareSafeEvent(DataEventArgs<Metadata> pae)
        {
            try
            {
                var selectd = _gridFileExchangeDataSource.Where(p => p.FileGUID == pae.Data.FileGUID).SingleOrDefault();
                if (selectd != null)
                    _gridFileExchangeDataSource.Remove(selectd);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reloads the active grid. It disables the expire button, chooses the All view when the
        /// firm view has no staff picked, reapplies sorting, reloads, updates the label, and resets
        /// the header checkbox count so that CellChanged counting starts again from zero.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void Refresh()
        {
            try
            {
                BtnExpireFile.IsEnabled = false;
                using (new PfxCursorManager())
                {
                    // Example: firm view with the placeholder gives All. Firm view with a picked
                    // name keeps Sender for that staff member.
                    if (CboActiveFilesGridView.SelectedIndex == 1 && (string.IsNullOrEmpty(TxtActiveFilesFilterByStaff.Text) || TxtActiveFilesFilterByStaff.Text == "Enter staff name"))
                        _sfeFileViewFilter = ShareSafeFileView.All;
                    CommonHelper.RefreshSorting(xamGridActiveFiles);
                    LoadActiveShareSafeFiles();
                    if (CboActiveFilesGridView.IsVisible)
                    {
                        // The label echoes the combo's DisplayContent, for example "Active Files
                        // Sent By Firm:", and is updated only while the combo is visible, which
                        // requires full rights.
                        lblActiveFiles.Content = CboActiveFilesGridView.DisplayContent + ":";
                    }
                }
                _activeHeaderCheckBoxInfo.IsSelectAll = false;
                _activeHeaderCheckBoxInfo.SelectedRecordsCount = 0;
                // Uses whatever _gridDataSource holds after the reload. When the load failed, that
                // is still the previous list.
                if (_gridDataSource == null || (_gridDataSource != null && _gridDataSource.Count == 0))
                    lblActiveShareSafeFilesBlank.Visibility = Visibility.Visible;
                else
                    lblActiveShareSafeFilesBlank.Visibility = Visibility.Collapsed;
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        /// <summary>
        /// Reloads the incoming grid with the current filters, sets the blank label, and disables
        /// Add until SelectedItemsChanged finds a selection again.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void RefreshExchange()
        {
            try
            {
                using (new PfxCursorManager())
                {
                    CommonHelper.RefreshSorting(xamGridFilesExchange);
                    LoadSimpleFileTransferDocument();
                }
                if (_gridFileExchangeDataSource == null || (_gridFileExchangeDataSource != null && _gridFileExchangeDataSource.Count == 0))
                    lblShareSafeBlank.Visibility = Visibility.Visible;
                else
                    lblShareSafeBlank.Visibility = Visibility.Collapsed;
                btnAddFilesExchange.IsEnabled = false;
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        /// <summary>
        /// Expands every active record and stores the state that unload saves and load reapplies.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void ExpandAll()
        {
            try
            {
                xamGridActiveFiles.ExpandAllRecords(true);
                _isExpanded = true;
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        /// <summary>
        /// Collapses every active record and stores the state that the layout save and reload use.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void CollapseAll()
        {
            try
            {
                xamGridActiveFiles.ExpandAllRecords(false);
                _isExpanded = false;
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        /// <summary>
        /// Clears the active grid's sorting and grouping, refreshes the top panel, and reloads. The
        /// view and staff filters are kept.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void Reset()
        {
            try
            {
                using (new PfxCursorManager())
                {
                    xamGridActiveFiles.DefaultFieldLayout.SortedFields.Clear();
                    TopPanelHelper.ShowTopButtons(xamGridActiveFiles.DefaultFieldLayout.HasGroupBySortFields, lstTopPanel);
                    Refresh();
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        /// <summary>
        /// Clears the incoming grid's sorting and grouping and returns its filter to the current
        /// user's default view. The placeholder text is set before the canvas is collapsed, because
        /// TextChanged reopens it, and the grid then reloads.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void ResetExchange()
        {
            try
            {
                using (new PfxCursorManager())
                {
                    xamGridFilesExchange.DefaultFieldLayout.SortedFields.Clear();
                    _searchUserGuid = _currentUserGuid;
                    _sfeIncomingFileFilter = SFEIncomingFileFilter.DefaultView;
                    txtFilterByStaff.Text = "Enter staff name";
                    txtFilterByStaff.Foreground = Brushes.Gray;
                    txtFilterByStaff.FontStyle = FontStyles.Italic;
                    entityStaffCanvas.Visibility = Visibility.Collapsed;
                    TopPanelHelper.ShowTopButtons(xamGridActiveFiles.DefaultFieldLayout.HasGroupBySortFields, lstTopPanel);
                    RefreshExchange();
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }


        /// <summary>
        /// Runs once, guarded by _isDisposed. It saves the layout, detaches each named handler,
        /// disposes the manager, worker, top panel and grids, clears resources, and unlinks the
        /// presenter. An exception partway through skips the remaining steps, but the control is
        /// still marked disposed.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void Dispose()
        {
            if (!_isDisposed)
            {
                try
                {
                    // The layout is saved first, while xamGridActiveFiles still has its field
                    // layouts.
                    GridLayout.UpdateSearchGridLayout(true, userSearchDetails, GridLayoutPages.ManagedFilesShareSafe, xamGridActiveFiles, _isExpanded);
                    // This handler is removed twice. Removing a delegate that is no longer
                    // subscribed does nothing, so the second removal is harmless.
                    PortalServerMonitor.PortalServerConnectionStatusChanged -= new PortalServerConnectionStatusChangedEventHandler(OnPortalServerConnectionStatusChanged);
                    _sfeIncomingFileFilter = SFEIncomingFileFilter.DefaultView;
                    Loaded -= new RoutedEventHandler(ShareSafe_Loaded);
                    Unloaded -= new RoutedEventHandler(ShareSafe_Unloaded);
                    xamGridActiveFiles.Grouped -= new EventHandler<GroupedEventArgs>(xamGridActiveFiles_Grouped);
                    // Context Menu.
                    xamGridActiveFiles.MouseRightButtonUp -= new MouseButtonEventHandler(xamGridActiveFiles_MouseRightButtonUp);
                    xamGridActiveFiles.CellChanged -= new EventHandler<CellChangedEventArgs>(xamGridActiveFiles_CellChanged);
                    mnuShareSafeExpireFiles.Loaded -= new RoutedEventHandler(mnuShareSafeExpireFiles_Loaded);
                    mnuExpireFile.Click -= new RoutedEventHandler(mnuExpireFile_Click);
                    BtnExpireFile.Click -= new RoutedEventHandler(BtnExpireFile_Click);

                    // Ribbon Menu.
                    mnuShareSafe.Loaded -= new RoutedEventHandler(mnuShareSafe_Loaded);
                    btnAddFilesExchange.Click -= new RoutedEventHandler(btnAddFilesExchange_Click);                   
                    btnRefreshExchange.Click -= new RoutedEventHandler(btnRefreshExchange_Click);
                    btnResetExchange.Click -= new RoutedEventHandler(btnResetExchange_Click);
                    xamGridFilesExchange.MouseRightButtonUp -= new MouseButtonEventHandler(xamGridFilesExchange_MouseRightButtonUp);

                    // Drag and Drop.
                    xamGridFilesExchange.PreviewMouseMove -= new MouseEventHandler(ShareSafeMetadataDragDropManager.DragSource_PreviewMouseMove);
                    xamGridFilesExchange.PreviewMouseLeftButtonDown -= new MouseButtonEventHandler(ShareSafeMetadataDragDropManager.DragSource_PreviewMouseLeftButtonDown);
                    xamGridFilesExchange.PreviewMouseLeftButtonUp -= new MouseButtonEventHandler(ShareSafeMetadataDragDropManager.DragSource_PreviewMouseLeftButtonUp);

                    xamGridFilesExchange.Grouping -= new EventHandler<GroupingEventArgs>(xamGridFilesExchange_Grouping);
                    xamGridFilesExchange.SelectedItemsChanged -= new EventHandler<SelectedItemsChangedEventArgs>(xamGridFilesExchange_SelectedItemsChanged);


                    cboGridView.SelectionChanged -= cboGridView_SelectionChanged;

                    PortalServerMonitor.PortalServerConnectionStatusChanged -= new PortalServerConnectionStatusChangedEventHandler(OnPortalServerConnectionStatusChanged);

                    mnuPreviewFromShareSafe.Click -= new RoutedEventHandler(mnuPreviewFromShareSafe_Click);
                    mnuDeleteFromShareSafe.Click -= new RoutedEventHandler(mnuDeleteFromShareSafe_Click);
                    mnuRequestClarificationFromShareSafe.Click -= new RoutedEventHandler(mnuRequestClarificationFromShareSafe_Click);
                    mnuDownloadFromShareSafe.Click -= new RoutedEventHandler(mnuDownloadFromShareSafe_Click);

                    txtFilterByStaff.PreviewKeyDown -= new KeyEventHandler(txtFilterByStaff_PreviewKeyDown);
                    listStaff.PreviewKeyDown -= new KeyEventHandler(listStaff_PreviewKeyDown);
                    txtFilterByStaff.TextChanged -= new TextChangedEventHandler(txtFilterByStaff_TextChanged);
                    listStaff.PreviewMouseLeftButtonUp -= new MouseButtonEventHandler(listStaff_PreviewMouseLeftButtonUp);
                    txtFilterByStaff.LostFocus -= new RoutedEventHandler(txtFilterByStaff_LostFocus);
                    txtFilterByStaff.GotFocus -= new RoutedEventHandler(txtFilterByStaff_GotFocus);
                    listStaff.LostFocus -= new RoutedEventHandler(listStaff_LostFocus);
                    listStaff.PreviewMouseLeftButtonDown -= new MouseButtonEventHandler(listStaff_PreviewMouseLeftButtonDown);

                    TxtActiveFilesFilterByStaff.PreviewKeyDown -= new KeyEventHandler(TxtActiveFilesFilterByStaff_PreviewKeyDown);
                    LstActiveFilesStaff.PreviewKeyDown -= new KeyEventHandler(LstActiveFilesStaff_PreviewKeyDown);
                    TxtActiveFilesFilterByStaff.TextChanged -= new TextChangedEventHandler(TxtActiveFilesFilterByStaff_TextChanged);
                    LstActiveFilesStaff.PreviewMouseLeftButtonUp -= new MouseButtonEventHandler(LstActiveFilesStaff_PreviewMouseLeftButtonUp);
                    TxtActiveFilesFilterByStaff.LostFocus -= new RoutedEventHandler(TxtActiveFilesFilterByStaff_LostFocus);
                    TxtActiveFilesFilterByStaff.GotFocus -= new RoutedEventHandler(TxtActiveFilesFilterByStaff_GotFocus);
                    LstActiveFilesStaff.LostFocus -= new RoutedEventHandler(LstActiveFilesStaff_LostFocus);
                    LstActiveFilesStaff.PreviewMouseLeftButtonDown -= new MouseButtonEventHandler(LstActiveFilesStaff_PreviewMouseLeftButtonDown);
                    CboActiveFilesGridView.SelectionChanged -= new SelectionChangedEventHandler(CboActiveFilesGridView_SelectionChanged);

                    // The manager created with the control is disposed and the field set to null,
                    // so later menu actions would fail rather than reuse it.
                    if (_shareSafeManager != null)
                    {
                        _shareSafeManager.Dispose();
                    }
                    _shareSafeManager = null;

                    if (_groupFieldWorker != null)
                    {
                        _groupFieldWorker.Dispose();
                        _groupFieldWorker = null;
                    }
                    _selectedShareSafeFiles = null;
                    _selectedShareSafeActiveFiles = null;
                    lstTopPanel.Dispose();

                    // Each grid is unbound before its layouts are cleared and the grid itself is
                    // disposed.
                    xamGridActiveFiles.DataSource = null;
                    xamGridActiveFiles.FieldLayoutSettings = null;
                    xamGridActiveFiles.FieldLayouts.Clear();
                    xamGridActiveFiles.Tag = null;
                    xamGridActiveFiles.Dispose();

                    xamGridFilesExchange.DataSource = null;
                    xamGridFilesExchange.FieldLayoutSettings = null;
                    xamGridFilesExchange.FieldLayouts.Clear();
                    xamGridFilesExchange.Tag = null;
                    xamGridFilesExchange.Dispose();

                    _gridDataSource = null;
                    _gridFileExchangeDataSource = null;
                    // Clearing the content, child elements and resources drops references to the
                    // visual tree and the header checkbox resource.
                    Content = null;
                    this.mainGrid.Children.RemoveRange(0, mainGrid.Children.Count);
                    Resources.MergedDictionaries.Clear();
                    Resources.Clear();
                    Resources = null;
                    // Breaking the presenter's link to the view lets the view be collected even if
                    // the presenter lives on.
                    _presenter.View = null;
                    _presenter = null;
                }
                catch
                {
                }
                // Set after the try, so a failed cleanup still stops later async loads from
                // showing errors and prevents a second Dispose pass.
                _isDisposed = true;
            }
        }

        #endregion IShareSafe Members

        #region Context Menu

        /// <summary>
        /// Previews the first selected file. The menu offers preview only for a single selection,
        /// and an empty list throws, which is reported by the handler.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "It will be disposed in the window close.")]
        public void mnuPreviewFromShareSafe_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                _shareSafeManager.PreviewFileFromShareSafe(_selectedShareSafeFiles[0].FileGUID, _selectedShareSafeFiles[0].FileName);
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        /// <summary>
        /// Downloads every selected file. The false argument differs from the true used by
        /// GetMetadataForAddFiles when preparing an add.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void mnuDownloadFromShareSafe_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                _shareSafeManager.DownloadFilesFromShareSafe(_selectedShareSafeFiles, false);                
            }
            catch (Exception ex)
            {
                HandleExecption(ex);
            }
        }

        /// <summary>
        /// Sends a clarification request for the first selected file, addressed by its GUID, with
        /// its UploadedBy value passed as ModifiedUser.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void mnuRequestClarificationFromShareSafe_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var fileSearchResult = new FileSearchResult();
                fileSearchResult.FileGuid = _selectedShareSafeFiles[0].FileGUID;
                fileSearchResult.ModifiedUser = _selectedShareSafeFiles[0].UploadedBy;
                _shareSafeManager.RequestForClarificationFromShareSafe(fileSearchResult);
            }
            catch (Exception ex)
            {
                HandleExecption(ex);
            }
        }

        /// <summary>
        /// Asks for confirmation, then deletes every selected file by GUID, shows a singular or
        /// plural success message when the user option asks for it, and reloads the incoming grid.
        /// Example: three selected files give the plural message.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void mnuDeleteFromShareSafe_Click(object sender, RoutedEventArgs e)
        {
            try
            { 
                using (DeleteManagedFile deleteFile = new DeleteManagedFile())
                {
                    deleteFile.Icon = DocumentHelper.GetApplicationIcon();
                    deleteFile.ShowDialog();

                    if (deleteFile.IsCancelled)
                        return;
                }

                // The new list is replaced by the converted GUID list on the next line.
                guidList sharesafeFilesForDeletion = new guidList();
                sharesafeFilesForDeletion = _selectedShareSafeFiles.Select(m => m.FileGUID).ToCustomList<Guid, guidList>();
                _shareSafeManager.DeleteFilesFromShareSafe(sharesafeFilesForDeletion);
                if (CacheManager.GetUserOption().IsShowSuccessPrompt)
                {
                    string message = Melrilix.Document.Ui.Resources.Module.DeleteFile_Msg_Success;
                    if (sharesafeFilesForDeletion.Count > 1)
                        message = Melrilix.Document.Ui.Resources.Module.DeleteFiles_Msg_Success;
                    ExceptionHelper.DisplayInformationMessage(Melrilix.Document.Ui.Resources.Common.Msg_Title_Delete, message);
                }
                RefreshExchange();
            }
            catch (Exception ex)
            {
                HandleExecption(ex);
            }
        }


        /// <summary>
        /// DocumentUIException goes to the overload that takes the exception, and other exceptions
        /// are shown by message. A null exception shows nothing.
        /// </summary>
        private void HandleExecption(Exception ex)
        {
            if (ex is DocumentUIException)
            {
                ExceptionHelper.DisplayErrorMessage(Central.AssignFileProperties_Title, ex as DocumentUIException);
            }
            else if (ex != null)
            {
                ExceptionHelper.DisplayErrorMessage(Central.AssignFileProperties_Title, ex.Message);
            }
        }

        /// <summary>
        /// Set by Down in a staff text box and consumed by the list's next Down, which moves focus
        /// to the item container.
        /// </summary>
        private bool _isDownArrowPressedFromTextbox = false;
        private bool _isDownArrowPressedFromActiveFilesTextbox = false;
        /// <summary>
        /// Shared by both pickers. It is null until a background load fetches it, and while it is
        /// null the pickers show no entries.
        /// </summary>
        private BindingList<Entity> _staffEntities = null;

        /// <summary>
        /// Start empty and are replaced by presenter results, which may be null; the blank labels
        /// treat null and empty the same way.
        /// </summary>
        private DocumentCentral.UIClasses.ShareSafeMetadataInfoList _gridDataSource = new DocumentCentral.UIClasses.ShareSafeMetadataInfoList();
        private DocumentCentral.UIClasses.ShareSafeMetadataInfoList _gridFileExchangeDataSource = new DocumentCentral.UIClasses.ShareSafeMetadataInfoList();

        /// <summary>
        /// Replaced in the constructor by the XAML resource of the same key.
        /// </summary>
        private HeaderCheckBoxInfo _headerCheckBoxInfo = new HeaderCheckBoxInfo();
        /// <summary>
        /// Made to point at _headerCheckBoxInfo in Loaded. It holds the checked-row count and the
        /// select-all flag for the active grid.
        /// </summary>
        private HeaderCheckBoxInfo _activeHeaderCheckBoxInfo = new HeaderCheckBoxInfo();

        /// <summary>
        /// Rows the expire actions apply to, filled by right-click, GetActiveFile or
        /// GetSelectedFiles.
        /// </summary>
        private List<ShareSafeMetadata> _selectedShareSafeActiveFiles = new List<ShareSafeMetadata>();
        private bool _isUserWithFullRights = false;
        private bool _isLoaded = false;
        /// <summary>
        /// Loaded replaces it with the presenter's details; unload and Dispose pass it when saving
        /// the layout.
        /// </summary>
        private UserSearchDetails userSearchDetails = new UserSearchDetails();
        private bool _isExpanded = false;
        /// <summary>
        /// Created with the control and disposed in Dispose; all incoming-file menu actions go
        /// through it.
        /// </summary>
        private ShareSafeManager _shareSafeManager = new ShareSafeManager();
        private List<ShareSafeMetadata> _selectedShareSafeFiles = new List<ShareSafeMetadata>();
        /// <summary>
        /// Field most recently grouped or sorted by OrganizeResultsChanged.
        /// </summary>
        private Field _selectedHeaderField = null;
        /// <summary>
        /// One-shot flag: when set, the next LostFocus in the incoming picker leaves the canvas
        /// open, and that handler then clears it.
        /// </summary>
        private bool _ignoreLostFocusStaff = false;
        private bool _ignoreLostFocusStaffForActiveFiles = false;
        /// <summary>
        /// Checked by error paths and async loads so that nothing is shown after disposal.
        /// </summary>
        private bool _isDisposed = false;

        #region Delete Files(s)
        
        /// <summary>
        /// Header checkbox checked. The count restarts at zero, and rows are ticked one by one up
        /// to 100. On the 101st row the method stops, undoes that count, and warns. Example: 250
        /// rows leave 100 ticked with IsSelectAll false; 80 rows tick all 80.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void ChkSelectAll_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (xamGridActiveFiles == null || xamGridActiveFiles.DataSource == null) return;

                // When every row is already counted as ticked, there is nothing to do.
                if (_activeHeaderCheckBoxInfo.SelectedRecordsCount == _gridDataSource.Count) return;

                PFXCheckBox chkSelectAll = (PFXCheckBox)sender;
                bool isChecked = chkSelectAll.IsChecked.Value;
                if (isChecked)
                {
                    _activeHeaderCheckBoxInfo.SelectedRecordsCount = 0;
                    BtnExpireFile.IsEnabled = true;

                    foreach (ShareSafeMetadata shareSafefiles in xamGridActiveFiles.DataSource as BindingList<ShareSafeMetadata>)
                    {
                        _activeHeaderCheckBoxInfo.SelectedRecordsCount++;
                        // The limit counts rows, not files already expired; the row over the limit
                        // is never ticked.
                        if (_activeHeaderCheckBoxInfo.SelectedRecordsCount > 100)
                        {
                            _activeHeaderCheckBoxInfo.SelectedRecordsCount--;

                            _activeHeaderCheckBoxInfo.IsSelectAll = _activeHeaderCheckBoxInfo.SelectedRecordsCount == _gridDataSource.Count;
                            int dialogResult = PFXMessageBox.ShowCustomMessageBox(
                                Melrilix.Document.Ui.Resources.Module.Msg_Title_ShareSafe,
                                Melrilix.Document.Ui.Resources.Module.Msg_Title_Expire100Files,
                                (int)PFXMessageBoxButton.OK,
                                Melrilix.Document.Ui.Resources.Common.Button_Close,
                                string.Empty,
                                string.Empty,
                                (int)PFXMessageBoxType.Warning);
                            e.Handled = true;
                            return;
                        }
                        shareSafefiles.IsSelected = true;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex, Central.ModuleController_Const_ShareSafe);
            }
        }

        /// <summary>
        /// Header checkbox unchecked. Rows are unticked only when every row is counted as ticked.
        /// Otherwise only the header flag is cleared, so after a select-all capped at 100 the
        /// ticked rows stay ticked.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void ChkSelectAll_UnChecked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (xamGridActiveFiles == null || xamGridActiveFiles.DataSource == null) return;

                if (_activeHeaderCheckBoxInfo.SelectedRecordsCount == _gridDataSource.Count)
                {
                    PFXCheckBox chkSelectAll = (PFXCheckBox)sender;
                    bool isChecked = chkSelectAll.IsChecked.Value;
                    if (!isChecked)
                    {
                        BtnExpireFile.IsEnabled = false;
                        foreach (ShareSafeMetadata shareSafefiles in xamGridActiveFiles.DataSource as BindingList<ShareSafeMetadata>)
                        {
                            shareSafefiles.IsSelected = false;
                            _activeHeaderCheckBoxInfo.SelectedRecordsCount--;
                        }
                        // Commits the grid's pending edit so a checkbox cell still in edit mode
                        // does not keep its old value.
                        xamGridActiveFiles.ExecuteCommand(DataPresenterCommands.EndEditModeAndCommitRecord);
                    }
                    _activeHeaderCheckBoxInfo.IsSelectAll = false;
                }
                else
                {
                    _activeHeaderCheckBoxInfo.IsSelectAll = false;

                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex, Central.ModuleController_Const_ShareSafe);
            }
        }


        /// <summary>
        /// Tracks manual ticks in the IsSelected column. Each tick adds one to the count and each
        /// untick removes one. A tick that would pass 100 is undone with a warning. The expire
        /// button follows whether the count is above zero, and the header flag follows whether
        /// every row is ticked.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void xamGridActiveFiles_CellChanged(object sender, CellChangedEventArgs e)
        {
            try
            {
                if (e.Cell.Field.Name == "IsSelected")
                {
                    // The editor holds the cell's new value, so true means the row was just
                    // ticked.
                    bool isChecked = (bool)e.Editor.Value;

                    // The changed row's own file is unchecked to undo a refused check.
                    ShareSafeMetadata selectedFile = (ShareSafeMetadata)e.Cell.Record.DataItem;

                    if (isChecked)
                    {

                        _activeHeaderCheckBoxInfo.SelectedRecordsCount++;
                        if (_activeHeaderCheckBoxInfo.SelectedRecordsCount > 100)
                        {
                            _activeHeaderCheckBoxInfo.SelectedRecordsCount--;
                            selectedFile.IsSelected = false;

                            int dialogResult = PFXMessageBox.ShowCustomMessageBox(
                               Melrilix.Document.Ui.Resources.Module.Msg_Title_ShareSafe,
                               Melrilix.Document.Ui.Resources.Module.Msg_Title_Expire100Files,
                               (int)PFXMessageBoxButton.OK,
                               Melrilix.Document.Ui.Resources.Common.Button_Close,
                               string.Empty,
                               string.Empty,
                               (int)PFXMessageBoxType.Warning);

                            return;
                        }
                    }
                    else
                    {
                        _activeHeaderCheckBoxInfo.SelectedRecordsCount--;
                    }
                    // Example: unticking the last ticked row brings the count to 0 and disables
                    // the expire button.
                    if (_activeHeaderCheckBoxInfo.SelectedRecordsCount > 0)
                    {
                        BtnExpireFile.IsEnabled = true;
                    }
                    else
                    {
                        BtnExpireFile.IsEnabled = false;

                    }
                    // Example: with three rows all ticked, the count equals 3 and the header shows
                    // select-all.
                    _activeHeaderCheckBoxInfo.IsSelectAll = _activeHeaderCheckBoxInfo.SelectedRecordsCount == _gridDataSource.Count;

                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex, Central.ModuleController_Const_ShareSafe);
            }
        }

        /// <summary>
        /// Runs when the expire menu opens and checks rights through DocumentHelper again, rather
        /// than using the cached flag. The menu hides itself when nothing is selected.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void mnuShareSafeExpireFiles_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (DocumentHelper.IsUserWithfullRights(_currentUserGuid))
                {
                    if (xamGridActiveFiles.ContextMenu != null && xamGridActiveFiles.ContextMenu.Visibility == Visibility.Collapsed) return;
                    int totalnoOfSelectedFiles = _selectedShareSafeActiveFiles.Count;
                    mnuShareSafeExpireFiles.Visibility = totalnoOfSelectedFiles == 0 ? Visibility.Collapsed : Visibility.Visible; ;
                    mnuExpireFile.IsEnabled = totalnoOfSelectedFiles != 0;
                    mnuExpireFile.Visibility = Visibility.Visible;
                }
                else
                {
                    mnuShareSafeExpireFiles.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Central.AssignFileProperties_Title, ex as DocumentUIException);
            }
        }

        /// <summary>
        /// Collects the rows ticked in the grid's data source into _selectedShareSafeActiveFiles
        /// and returns their GUIDs. It returns null when nothing is ticked or an error occurs.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private List<Guid> GetSelectedFiles()
        {
            try
            {
                _selectedShareSafeActiveFiles = _gridDataSource.Where(f => f.IsSelected).ToList();
                if (_selectedShareSafeActiveFiles.Count > 0)
                {
                    BtnExpireFile.IsEnabled = true;
                    return GetSelectedFileGuids();
                }
            }
            catch { } return null;

        }

        /// <summary>
        /// Collects the grid's selected records, rather than ticked rows, into
        /// _selectedShareSafeActiveFiles and returns their GUIDs. It returns null when nothing is
        /// selected or the cast fails.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private List<Guid> GetActiveFile()
        {
            try
            {
                _selectedShareSafeActiveFiles = xamGridActiveFiles.SelectedItems.Records.Cast<DataRecord>().Select(record => (ShareSafeMetadata)record.DataItem).ToList();

                if (_selectedShareSafeActiveFiles.Count > 0)
                {
                    BtnExpireFile.IsEnabled = true;
                    return GetSelectedFileGuids();
                }
            }
            catch { } return null;

        }

        
        /// <summary>
        /// Expire from the context menu. The GUIDs are taken from the grid selection before the
        /// confirmation dialog, then the files are expired, a singular or plural message is shown
        /// when enabled, and the grid reloads.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void mnuExpireFile_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                List<Guid> shareSafeIfiles = GetActiveFile();

                using (ExpireFile expireFile = new ExpireFile())
                {
                    expireFile.Icon = DocumentHelper.GetApplicationIcon();
                    expireFile.ShowDialog();

                    if (expireFile.IsCancelled)
                        return;
                }

                if (shareSafeIfiles != null)
                    _presenter.ExpireFiles(shareSafeIfiles);

                if (CacheManager.GetUserOption().IsShowSuccessPrompt)
                {
                    string message = Melrilix.Document.Ui.Resources.Module.ExpireFile_Msg_Success;
                    if (shareSafeIfiles.Count > 1)
                        message = Melrilix.Document.Ui.Resources.Module.ExpireFiles_Msg_Success;
                    ExceptionHelper.DisplayInformationMessage(Melrilix.Document.Ui.Resources.Module.Msg_Title_ExpireFile, message);
                }
                Refresh();
            }
            catch (Exception ex)
            {
                HandleExecption(ex);
            }

        }


        /// <summary>
        /// Expire from the button. It confirms first, then collects the ticked rows, expires them,
        /// shows the optional message, and reloads.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void BtnExpireFile_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (ExpireFile expireFile = new ExpireFile())
                {
                    expireFile.Icon = DocumentHelper.GetApplicationIcon();
                    expireFile.ShowDialog();

                    if (expireFile.IsCancelled)
                        return;
                }

                List<Guid> shareSafeIfiles = GetSelectedFiles();

                if (shareSafeIfiles != null)
                    _presenter.ExpireFiles(shareSafeIfiles);
                if (CacheManager.GetUserOption().IsShowSuccessPrompt)
                {
                    string message = Melrilix.Document.Ui.Resources.Module.ExpireFile_Msg_Success;
                    if (shareSafeIfiles.Count > 1)
                        message = Melrilix.Document.Ui.Resources.Module.ExpireFiles_Msg_Success;
                    ExceptionHelper.DisplayInformationMessage(Melrilix.Document.Ui.Resources.Module.Msg_Title_ExpireFile, message);
                }
                Refresh();
            }
            catch (Exception ex)
            {
                HandleExecption(ex);
            }

        }

        /// <summary>
        /// Maps _selectedShareSafeActiveFiles to their GUIDs in list order, keeping duplicates.
        /// </summary>
        private List<Guid> GetSelectedFileGuids()
        {
            List<Guid> receivedFileGuid = new List<Guid>();
            foreach (ShareSafeMetadata handler in _selectedShareSafeActiveFiles)
            {
                receivedFileGuid.Add(handler.FileGUID);
            }
            return receivedFileGuid;
        }
        #endregion Delete Files(s)

        #endregion Context Menu
    }
}
