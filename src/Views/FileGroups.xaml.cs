/*
 * Shows the firm's file groups in a data grid next to an embedded file list, which displays the
 * documents of the active group. Users add, rename, retype and delete groups in the grid.
 * RecordUpdating validates each row edit. RecordUpdated and the Save button pass the values to
 * FileGroupSave, which sends them to the presenter, reloads the list and reselects the saved
 * group. The string field _fileGroupMode switches between "Add" and "Edit" handling and goes back
 * to "Edit" once an add is saved or rejected and after a delete. Context menu callbacks work from
 * _selectedFileGroup, and the grid layout is restored on first load and written back on unload and
 * disposal.
 */
using MELRILIX.CommonUIFramework.Controls;
using MELRILIX.CommonUIFramework.Infrastructure;
using MELRILIX.CommonUIFramework.Infrastructure.Interface;
using Melrilix.Document.Ui.Resources;
using MELRILIX.Document.UI.Common;
using MELRILIX.Document.UI.Common.UIClasses;
using MELRILIX.Document.UI.DocumentCentral.Interface.Callback;
using MELRILIX.Document.UI.DocumentCentral.Interface.Entities;
using MELRILIX.Document.UI.DocumentCentral.Interface.Views;
using MELRILIX.Document.UI.Layout.Interface.Services;
using MELRILIX.Pfx.Document.Services.AdminService;
using MELRILIX.Pfx.Document.Services.FileService;
using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.DataPresenter.Events;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MELRILIX.Document.UI.DocumentCentral.Views
{

    [SmartPart]
    public sealed partial class FileGroups : UserControl, IFileGroups, IFileContextMenuCallback<FileGroupWithDetail, StateInfo>, IFileContextMenuCallback<MetadataList, StateInfo>, UIClasses.IXamGridExtension, IDisposable
    {
        /// <summary>
        /// Firm of the current user, read once in FileGroups_Loaded and stamped onto every group
        /// created in FileGroupSave's Add branch.
        /// </summary>
        private long _firmIntID;
        private long _userIntID;
        private Guid _userGuid;
        /// <summary>
        /// Starts as "Edit". RecordAdded switches it to "Add", and that value decides whether
        /// FileGroupSave creates or updates a group and whether RecordActivated loads details.
        /// </summary>
        private string _fileGroupMode = "Edit";
        /// <summary>
        /// Embedded document list created by ShowFileListSmartPart. LoadFilesGroupDetail calls
        /// RefreshDocuments on it, so it must exist before any group is activated.
        /// </summary>
        private IFileListGrid _fileListGrid;
        private FileGroupsPresenter _presenter;
        /// <summary>
        /// Documents of the group last loaded by LoadFilesGroupDetail, or an empty list after it is
        /// called with 0. GetSelectedDocuments converts these to metadata for the context menu.
        /// </summary>
        private Pfx.Document.Services.SearchService.DocumentSearchResultList _gridDataSourceFiles;
        /// <summary>
        /// Group list currently bound to the grid, replaced on every load. The duplicate-name
        /// checks and the delete callback read and modify this same list.
        /// </summary>
        private FileGroupList _gridDataSourceFileGroup;
        /// <summary>
        /// Group the last save or context menu request worked on. ReloadFileGroups matches records
        /// against its id, and OperationCompleted removes it or clears it.
        /// </summary>
        private FileGroup _selectedFileGroup;

        /// <summary>
        /// Guards the one-time setup in FileGroups_Loaded, because WPF can raise Loaded again when
        /// the control is re-attached.
        /// </summary>
        private bool _isLoaded = false;
        /// <summary>
        /// Becomes true when the grid's group-by area is expanded at first load, and is passed
        /// along with every layout save and apply call.
        /// </summary>
        private bool _isExpanded = false;
        /// <summary>
        /// Starts as a fresh instance so that a layout save on Unloaded or Dispose has an object to
        /// write to before the presenter's copy is fetched in FileGroups_Loaded.
        /// </summary>
        private MELRILIX.Pfx.Document.Services.SearchService.UserSearchDetails userSearchDetails = new MELRILIX.Pfx.Document.Services.SearchService.UserSearchDetails();
        /// <summary>
        /// First saved layout entry from userSearchDetails, kept only when the user has one stored.
        /// </summary>
        private MELRILIX.Pfx.Document.Services.SearchService.SearchGridLayout _gridLayoutInfo = null;

        /// <summary>
        /// The composite UI builder calls this constructor with the work item. Each grid and button
        /// capability is set from a separate permission check, and handlers are attached before the
        /// control is shown.
        /// </summary>
        [InjectionConstructor]
        public FileGroups([ServiceDependency] WorkItem workitem)
            : base()
        {
            InitializeComponent();

            //Ensure that viewadapters sets the ContentHeight/ContentWidth param correctly.
            Width = Double.NaN;
            Height = Double.NaN;

            btnFileGroupSave.Click += btnFileGroupSave_Click;
            xamGridFileGroups.RecordActivated += new EventHandler<RecordActivatedEventArgs>(xamGridFileGroups_RecordActivated);
            // The Delete button depends only on the delete permission here, while
            // DeleteFileGroup_CanDelete adds the per-record ownership and admin rules on top of
            // it.
            btnDeleteFileGroup.IsEnabled = SecurityHelper.HasPermission(Melrilix.ProSystemFx.Security.Authorization.Permissions.ProSystemfxDocument.DocumentCentral.FileGroupsDelete.Instance());
            xamGridFileGroups.InitializeRecord += new System.EventHandler<InitializeRecordEventArgs>(xamGridFileGroups_InitializeRecord);
            // AllowAddNew and AllowDelete are nullable settings; assigning the permission results
            // gives them values, which the .Value reads below depend on.
            xamGridFileGroups.FieldLayoutSettings.AllowAddNew = SecurityHelper.HasPermission(Melrilix.ProSystemFx.Security.Authorization.Permissions.ProSystemfxDocument.DocumentCentral.FileGroupsAdd.Instance());
            xamGridFileGroups.FieldLayoutSettings.AllowDelete = SecurityHelper.HasPermission(Melrilix.ProSystemFx.Security.Authorization.Permissions.ProSystemfxDocument.DocumentCentral.FileGroupsDelete.Instance());

            xamGridFileGroups.FieldSettings.AllowEdit = SecurityHelper.HasPermission(Melrilix.ProSystemFx.Security.Authorization.Permissions.ProSystemfxDocument.DocumentCentral.FileGroupsEdit.Instance());
            // Saving is offered when the user may either add or edit, so a user with only one of
            // those rights still gets the button. For example, add allowed and edit denied gives
            // true || false, which enables it.
            btnFileGroupSave.IsEnabled = (xamGridFileGroups.FieldLayoutSettings.AllowAddNew.Value || xamGridFileGroups.FieldSettings.AllowEdit.Value);
            // Most initialisation waits for Loaded because it needs the injected presenter, which
            // is not set yet when the constructor runs.
            Loaded += FileGroups_Loaded;
            Unloaded += FileGroups_Unloaded;

            xamGridFileGroups.RecordAdded += new System.EventHandler<RecordAddedEventArgs>(xamGridFileGroups_RecordAdded);
            xamGridFileGroups.RecordUpdated += new EventHandler<RecordUpdatedEventArgs>(xamGridFileGroups_RecordUpdated);
            xamGridFileGroups.RecordUpdating += new EventHandler<RecordUpdatingEventArgs>(xamGridFileGroups_RecordUpdating);
            btnDeleteFileGroup.Click += btnDeleteFileGroup_Click;
            btnRefreshFileGroup.Click += btnRefreshFileGroup_Click;
            // Limits the grid's context menu to record rows, so right-clicking headers or empty
            // space does not open the file group menu assigned in FileGroups_Loaded.
            CommonHelper.DisableNonRecordAreaContextMenu(xamGridFileGroups);
        }

        void FileGroups_Unloaded(object sender, RoutedEventArgs e)
        {
            // Writes the current column layout and expansion state back into userSearchDetails
            // under the FileGroups page, so the next load can restore it.
            MELRILIX.Document.UI.Common.UIClasses.GridLayout.UpdateSearchGridLayout(true, userSearchDetails, MELRILIX.Pfx.Document.Services.SearchService.GridLayoutPages.FileGroups, xamGridFileGroups, _isExpanded); 
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        void xamGridFileGroups_RecordActivated(object sender, RecordActivatedEventArgs e)
        {
            try
            {
                // While a new row is being added, activating records must not replace the file
                // list or the mode, otherwise the pending add would be handled as an edit.
                if (_fileGroupMode != "Add")
                {
                    // Reads the grid's ActiveRecord rather than the event arguments, which is why
                    // IFileGroups.ContextMenu_OperationComplete can call this handler with null
                    // sender and args.
                    DataRecord dataRecord = xamGridFileGroups.ActiveRecord as DataRecord;
                    FileGroup selectedFileGroup = null;
                    // Group-by header rows are not DataRecords, so the cast yields null and
                    // activating them leaves the file list unchanged.
                    if (dataRecord != null && dataRecord.DataItem != null)
                    {
                        //Change mode
                        _fileGroupMode = "Edit";

                        selectedFileGroup = dataRecord.DataItem as FileGroup;
                        // Fetches the documents of the activated group and pushes them into the
                        // embedded file list.
                        LoadFilesGroupDetail(selectedFileGroup.FileGroupIntID);
                    }
                }
            }
            catch (DocumentUIException ex)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, ex);
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, ex.Message);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        void xamGridFileGroups_RecordUpdating(object sender, RecordUpdatingEventArgs e)
        {
            try
            {
                // Validation runs before the grid commits the row. Each failed rule keeps the
                // user's typed values, focuses the first cell and shows a message, and the order
                // of the checks is empty name, then invalid characters, then duplicate name.
                FileGroup fileGroupToSave = e.Record.DataItem as FileGroup;
                //Validate the filegroup validations
                if (fileGroupToSave != null)
                {
                    // A null name, or one made only of whitespace such as "   ", fails because
                    // Trim reduces it to the empty string.
                    if (fileGroupToSave.Name == null || fileGroupToSave.Name.Trim() == string.Empty)
                    {
                        // CancelUpdateRetainChanges stops the commit but leaves the typed text in
                        // the cells, so the user can correct it instead of retyping.
                        e.Action = Infragistics.Windows.DataPresenter.RecordUpdatingAction.CancelUpdateRetainChanges;
                        //select the first cell.
                        e.Record.Cells[0].IsActive = true;
                        PFXMessageBox.ShowCustomMessageBox(Melrilix.Document.Ui.Resources.Central.FileGroup_Title, Melrilix.Document.Ui.Resources.Central.FileGroup_Msg_Req_GroupName, 1, Melrilix.Document.Ui.Resources.Common.Button_OK, String.Empty, String.Empty, 1, null, PFXMessageBoxImage.Exclamation);
                        // A rejected new row is dropped completely and the mode returns to "Edit".
                        // Otherwise the next activation and save would still treat the grid as
                        // adding.
                        if (e.Record.IsAddRecord)
                        {
                            e.Record.CancelUpdate();
                            _fileGroupMode = "Edit";
                        }
                    }
                    else if (fileGroupToSave.Name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                    {
                        // Names are checked against the platform's invalid file-name characters,
                        // so a name such as "A/B" is rejected here.
                        e.Action = Infragistics.Windows.DataPresenter.RecordUpdatingAction.CancelUpdateRetainChanges;
                        //select the first cell.
                        e.Record.Cells[0].IsActive = true;
                        PFXMessageBox.ShowCustomMessageBox(Melrilix.Document.Ui.Resources.Central.FileGroup_Title, Melrilix.Document.Ui.Resources.Central.FileGroup_Msg_InvalidCharsInFileGroupName, 1, Melrilix.Document.Ui.Resources.Common.Button_OK, String.Empty, String.Empty, 1, null, PFXMessageBoxImage.Exclamation);
                        if (e.Record.IsAddRecord)
                        {
                            e.Record.CancelUpdate();
                            _fileGroupMode = "Edit";
                        }
                    }
                    else if (_gridDataSourceFileGroup != null)
                    {
                        // Names are compared trimmed and case-insensitively against the loaded
                        // list. For example, "Tax" and " tax " count as the same name.
                        var existingFiles = from x in _gridDataSourceFileGroup where x.Name.Trim().Equals(fileGroupToSave.Name.Trim(), StringComparison.CurrentCultureIgnoreCase) select x;
                        // A single match is allowed, because that match can be the record being
                        // edited itself. Only two or more entries with the same name are treated
                        // as a duplicate.
                        if (existingFiles.Count() > 1)
                        {
                            e.Action = Infragistics.Windows.DataPresenter.RecordUpdatingAction.CancelUpdateRetainChanges;
                            //select the first cell.
                            e.Record.Cells[0].IsActive = true;
                            PFXMessageBox.ShowCustomMessageBox(Melrilix.Document.Ui.Resources.Central.FileGroup_Title, Melrilix.Document.Ui.Resources.Central.FileGroup_Msg_FileGroupAlreasyExist, 1, Melrilix.Document.Ui.Resources.Common.Button_OK, String.Empty, String.Empty, 1, null, PFXMessageBoxImage.Exclamation);
                            if (e.Record.IsAddRecord)
                            {
                                e.Record.CancelUpdate();
                                _fileGroupMode = "Edit";
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, ex.Message);
            }
        }

        /// <summary>
        /// Reloads the group list on a background thread through Refresh. The current file list is
        /// left as it is.
        /// </summary>
        private void btnRefreshFileGroup_Click(object sender, RoutedEventArgs e)
        {
            Refresh();
        }

        private void btnDeleteFileGroup_Click(object sender, RoutedEventArgs e)
        {
            // Raises the routed Delete command on this control. The command binding added in
            // FileGroups_Loaded connects it to DeleteFileGroup_CanDelete and
            // DeleteFileGroup_Executed.
            ApplicationCommands.Delete.Execute(null, this);
        }


        void xamGridFileGroups_RecordUpdated(object sender, RecordUpdatedEventArgs e)
        {
            // Runs after the grid commits a row, and forwards the Name, Description and
            // FileGroupType cell texts to FileGroupSave. A null description is sent as "", and a
            // null name with a description present is sent as "".
            if (e.Record.Cells["Description"].Value != null && e.Record.Cells["Name"].Value != null)
                FileGroupSave(true, e.Record.Cells["Name"].Value.ToString(), e.Record.Cells["Description"].Value.ToString(), e.Record.Cells["FileGroupType"].Value.ToString()); //save the filegroup through presenter
            else if (e.Record.Cells["Description"].Value == null)
                FileGroupSave(true, e.Record.Cells["Name"].Value.ToString(), "", e.Record.Cells["FileGroupType"].Value.ToString());
            else if (e.Record.Cells["Name"].Value == null)
                FileGroupSave(true, "", e.Record.Cells["Description"].Value.ToString(), e.Record.Cells["FileGroupType"].Value.ToString());
        }

        /// <summary>
        /// The grid raises this when a new row is added. From then on FileGroupSave takes its Add
        /// branch until a save or rejection resets the mode.
        /// </summary>
        void xamGridFileGroups_RecordAdded(object sender, RecordAddedEventArgs e)
        {
            //Change to Add mode
            _fileGroupMode = "Add";
        }

        void btnFileGroupSave_Click(object sender, RoutedEventArgs e)
        {
            // With fromGrid false, FileGroupSave ignores these empty arguments on the add path and
            // reads the values straight from the grid's current add record.
            FileGroupSave(false, "", "", "");    //save the filegroup through presenter
        }

        //..show the filelist smart part created by this control.
        private void ShowFileListSmartPart()
        {
            // The document services build the file list view for the presenter's work item, and it
            // is placed in gridFileListContainer. This runs once, from the first Loaded.
            _fileListGrid = _presenter.GetDocumentServices()
                                                  .GetFileGroupFileList(_presenter.WorkItem);
            gridFileListContainer.Children.Add(_fileListGrid as UserControl);
        }

        /// <summary>
        /// Performs delete action when a delete command is executed.
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event arguements</param>
        public void DeleteFileGroup_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Called through the Delete command binding. Confirmation and the presenter call
            // happen in FileGroupDelete.
            FileGroupDelete();
        }

        /// <summary>
        /// Checks whether the selected filegroup can be deleted or not.
        /// </summary>
        /// <param name="sender">sender of the event</param>
        /// <param name="e">Event args</param>
        public void DeleteFileGroup_CanDelete(object sender, CanExecuteRoutedEventArgs e)
        {
            // Group-by header rows are excluded before the cast to DataRecord, since their data
            // item is not a file group.
            if (xamGridFileGroups.ActiveRecord != null && xamGridFileGroups.ActiveRecord.GetType() != typeof(GroupByRecord))
            {
                // Any active record whose data item is not a FileGroup disables the command.
                FileGroup selectedFileGroup = ((DataRecord)xamGridFileGroups.ActiveRecord).DataItem as FileGroup;
                if (selectedFileGroup == null)
                {
                    e.CanExecute = false;
                    return;
                }

                // Only groups in Active status can be deleted; any other status falls through to
                // the false result at the end.
                if (selectedFileGroup.GroupStatus == Pfx.Document.Services.FileService.FileGroupStatus.Active)
                {
                    // Because && binds tighter than ||, this allows deletion when the user has the
                    // delete permission and created the group, or when the group is Public and the
                    // user is an admin. For example, an admin without the permission can still
                    // delete a Public group made by someone else.
                    if (SecurityHelper.HasPermission(Melrilix.ProSystemFx.Security.Authorization.Permissions.ProSystemfxDocument.DocumentCentral.FileGroupsDelete.Instance()) &&
                         (selectedFileGroup.CreatedUserIntID == DocumentHelper.GetUser().UserIntID) ||
                    ((selectedFileGroup.FileGroupType == FileGroupType.Public) && (DocumentHelper.GetUser().AdminFlg)))
                    {
                        e.CanExecute = true;
                        return;
                    }
                }
            }

            // Reached when there is no active record, when a group-by row is active, when the
            // status is not Active, or when neither ownership rule holds.
            e.CanExecute = false;
        }

        /// <summary>
        /// Fires for every record the grid initialises, including group-by rows, whose header text
        /// CommonHelper rewrites.
        /// </summary>
        void xamGridFileGroups_InitializeRecord(object sender, InitializeRecordEventArgs e)
        {
            //if this is a group-by record then modify the text as per business rule (Private/Public)
            CommonHelper.ModifyGroupByText(ref e);
        }

        /// <summary>
        /// To attach event handlers when control is loaded.
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event Args</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void FileGroups_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Routes the Delete command, raised both by the button and by the grid's key
                // handling, to this control's delete handlers.
                CommandBindings.Add(new CommandBinding(ApplicationCommands.Delete, DeleteFileGroup_Executed, DeleteFileGroup_CanDelete));

                // Each time the control loads while it is the active smart part, the workspace's
                // filter count and virtual folder path are blanked, since a file group view has
                // neither.
                IDocumentWorkspaceService documentWorkspaceService = _presenter.GetDocumentWorkspaceService();
                if (documentWorkspaceService != null)
                {
                    if (CommonHelper.IsActivaSmartPart(_presenter.WorkItem, this))
                    {
                        documentWorkspaceService.SetFilterDataCount(string.Empty);
                        documentWorkspaceService.SetVirtualFolderPath(string.Empty);
                    }
                }

                // Everything below runs once per control instance. It needs the presenter, which
                // has been injected by the time Loaded fires.
                if (!_isLoaded)
                {
                    //show file list by default
                    ShowFileListSmartPart();

                    // The user's firm is copied into a field so that new groups can be stamped
                    // with it without looking the user up again.
                    User user = DocumentHelper.GetUser();
                    _firmIntID = user.FirmIntID;
                    _userIntID = user.UserIntID;
                    _userGuid = user.UserGuid;
                    _isLoaded = true;

                    // The presenter's services build the group context menu with this control as
                    // its callback. The same menu is kept in Tag as well.
                    xamGridFileGroups.ContextMenu = _presenter
                                                      .GetDocumentCentralServices()
                                                      .CreateFileGroupContextMenu(this, _presenter.WorkItem);
                    xamGridFileGroups.Tag = xamGridFileGroups.ContextMenu;
                    // The list loads on a worker thread, so the layout code below can run while
                    // the grid is still empty.
                    LoadFileGroupsAsync();
                    // The presenter may return null, in which case a blank instance is used so
                    // that later layout saves have a target.
                    userSearchDetails = _presenter.GetUserSearchDetails();

                    if (userSearchDetails == null)
                        userSearchDetails = new MELRILIX.Pfx.Document.Services.SearchService.UserSearchDetails();

                    // Only the first saved layout entry is used, and it is applied only if it
                    // contains column details. Otherwise the grid keeps its XAML layout.
                    if (userSearchDetails.SearchGridLayoutInfo != null && userSearchDetails.SearchGridLayoutInfo.Count > 0)
                    {
                        _gridLayoutInfo = userSearchDetails.SearchGridLayoutInfo[0];
                        if (_gridLayoutInfo != null)
                        {
                            if (_gridLayoutInfo.LayoutDetailsEntity != null && _gridLayoutInfo.LayoutDetailsEntity.Count > 0)
                            {
                                // Applies the stored column settings to the grid.
                                MELRILIX.Document.UI.Common.UIClasses.GridLayout.AssignGridLayout(_gridLayoutInfo.LayoutDetailsEntity, xamGridFileGroups, _isExpanded);
                            }
                        }

                    }
                    else
                    {
                        //Assign Default Grid Layout;
                        MELRILIX.Document.UI.Common.UIClasses.GridLayout.AssignGridLayout(MELRILIX.Document.UI.Common.UIClasses.GridLayout.GetGridLayoutInfo(xamGridFileGroups, _isExpanded), xamGridFileGroups, _isExpanded);
                    }

                    //Expand all records in grid
                    if (xamGridFileGroups.IsGroupByAreaExpanded)
                    {
                        // Records the expanded state so that later layout saves and applies keep
                        // it, then opens every group-by row.
                        _isExpanded = true;
                        xamGridFileGroups.ExpandAllRecords(true);
                    }

                }
            }
            catch (DocumentUIException ex)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, ex);
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, ex.Message);
            }
        }

        /// <summary>
        /// To save or update filegroup.
        /// </summary>
        /// <param name="fromGrid">True if function is by raising recordupdating event</param>
        /// <param name="grpName">File group name</param>
        /// <param name="desc">File group description</param>
        /// <param name="fileGroupType">File group type</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void FileGroupSave(bool fromGrid, string grpName, string desc, String fileGroupType)
        {
            try
            {
                FileGroup thisGroup = null;

                // The Save button path validates the pending add row here, because that row has
                // not gone through RecordUpdating.
                if (!fromGrid)
                {
                    DataRecord addRecord = xamGridFileGroups.RecordManager.CurrentAddRecord;

                    // Without a pending add row the Save button does nothing.
                    if (addRecord == null) return;

                    thisGroup = addRecord.DataItem as FileGroup;

                    //Validate the filegroup
                    if (thisGroup == null) return;
                    // Same empty-name rule as RecordUpdating. A failure discards the add row and
                    // returns the mode to "Edit".
                    if (thisGroup.Name == null || thisGroup.Name.Trim() == string.Empty)
                    {
                        //Show err message
                        PFXMessageBox.ShowCustomMessageBox(Melrilix.Document.Ui.Resources.Central.FileGroup_Title, Melrilix.Document.Ui.Resources.Central.FileGroup_Msg_Req_GroupName, 1, Melrilix.Document.Ui.Resources.Common.Button_OK, String.Empty, String.Empty, 1, null, PFXMessageBoxImage.Exclamation);
                        // Drops the whole pending row, unlike the grid path, which keeps the typed
                        // values.
                        xamGridFileGroups.RecordManager.CurrentAddRecord.CancelUpdate();
                        _fileGroupMode = "Edit";
                        return;
                    }

                    // The duplicate check needs the loaded list. If the background load has not
                    // finished yet, the save is abandoned silently.
                    if (_gridDataSourceFileGroup == null) return;
                    // Matches names trimmed and case-insensitively, and only more than one match
                    // counts as a duplicate. For example, an existing "Audit" plus a new " audit "
                    // gives a count of 2 when both are in the list.
                    var existingFiles = from x in _gridDataSourceFileGroup where x.Name.Trim().Equals(thisGroup.Name.Trim(), StringComparison.CurrentCultureIgnoreCase) select x;
                    if (existingFiles.Count() > 1)
                    {
                        //Show err message
                        PFXMessageBox.ShowCustomMessageBox(Melrilix.Document.Ui.Resources.Central.FileGroup_Title, Melrilix.Document.Ui.Resources.Central.FileGroup_Msg_FileGroupAlreasyExist, 1, Melrilix.Document.Ui.Resources.Common.Button_OK, String.Empty, String.Empty, 1, null, PFXMessageBoxImage.Exclamation);
                        xamGridFileGroups.RecordManager.CurrentAddRecord.CancelUpdate();
                        _fileGroupMode = "Edit";
                        return;
                    }
                }

                // Creates a group in Add mode and updates the active group in Edit mode. Any other
                // value falls through to the reload with thisGroup still null.
                if (_fileGroupMode == "Add")
                {
                    // On the grid path thisGroup is still null at this point, so a new object is
                    // built from the cell values. The button path reuses the add row's data item.
                    if (fromGrid)   //called from recordupdating event, so assign the values
                    {
                        thisGroup = new FileGroup();
                        thisGroup.Name = grpName;
                        thisGroup.Description = desc;
                    }
                    // Creation audit fields come from the current user. The creation time is
                    // stored in UTC.
                    thisGroup.CreatedBy = DocumentHelper.GetUserGuidAsString();
                    thisGroup.CreatedDtTm = DateTime.Now.ToUniversalTime();
                    thisGroup.FirmIntID = _firmIntID;

                    // On grid saves, any type text other than exactly "Private", including an empty
                    // string, is saved as Public; the Save button keeps the type chosen in the add row.
                    if (fromGrid)
                        thisGroup.FileGroupType = fileGroupType == "Private" ? FileGroupType.Private : FileGroupType.Public;
                    // The creator's id stored here is what DeleteFileGroup_CanDelete and
                    // xamGridFileGroups_EditModeStarting compare against the current user.
                    thisGroup.CreatedUserIntID = DocumentHelper.GetUser().UserIntID;

                    // The presenter performs the actual add. If it throws, the success message is
                    // skipped and the catch blocks reload the list.
                    _presenter.AddFileGroup(thisGroup);
                    //Show success msg
                    PFXMessageBox.ShowCustomMessageBox(Melrilix.Document.Ui.Resources.Central.FileGroup_Title, Melrilix.Document.Ui.Resources.Central.FileGroup_Msg_AddedSuccess, 1, Melrilix.Document.Ui.Resources.Common.Button_OK, String.Empty, String.Empty, 1, null, PFXMessageBoxImage.Asterisk);

                    //Change mode
                    _fileGroupMode = "Edit";
                }
                else if (_fileGroupMode == "Edit")
                {
                    // Edit mode updates the active record. If none is active, nothing is saved and
                    // nothing is reloaded.
                    DataRecord selectedRecord = xamGridFileGroups.ActiveRecord as DataRecord;
                    if (selectedRecord != null)
                    {
                        thisGroup = selectedRecord.DataItem as FileGroup;

                        //Updated existing filegroup will change the time stamp, so can't use the above objects.
                        FileGroup fileGroupToSave = new FileGroup();
                        // Identity, creation data, status, selection and the concurrency Timestamp
                        // are copied from the bound item. Name, description and type come from the
                        // committed cells.
                        fileGroupToSave.CreatedBy = thisGroup.CreatedBy;
                        fileGroupToSave.CreatedDtTm = thisGroup.CreatedDtTm;
                        fileGroupToSave.Name = grpName;
                        fileGroupToSave.Description = desc;
                        fileGroupToSave.FileGroupIntID = thisGroup.FileGroupIntID;
                        fileGroupToSave.FirmIntID = thisGroup.FirmIntID;
                        fileGroupToSave.GroupStatus = thisGroup.GroupStatus;
                        fileGroupToSave.IsSelected = thisGroup.IsSelected;
                        // Only LastUpdatedBy is set to the current user. LastUpdatedDtTm keeps the
                        // bound item's value.
                        fileGroupToSave.LastUpdatedBy = DocumentHelper.GetUserGuidAsString();
                        fileGroupToSave.LastUpdatedDtTm = thisGroup.LastUpdatedDtTm;
                        // The Modified flag marks the entity as an update rather than an insert
                        // for the service.
                        fileGroupToSave.Mode = Pfx.Document.Services.FileService.EntityMode.Modified;
                        fileGroupToSave.Timestamp = thisGroup.Timestamp;
                        // Any type text other than exactly "Private", including "", is saved as
                        // Public. For example, "private" in lower case becomes Public.
                        fileGroupToSave.FileGroupType = fileGroupType == "Private" ? FileGroupType.Private : FileGroupType.Public;
                        // The presenter sends the update. Errors from it are handled in the catch
                        // blocks below, which reload the list.
                        _presenter.UpdateFileGroup(fileGroupToSave);
                        //Show success msg
                        PFXMessageBox.ShowCustomMessageBox(Melrilix.Document.Ui.Resources.Central.FileGroup_Title, Melrilix.Document.Ui.Resources.Central.FileGroup_Msg_UpdatedSuccess, 1, Melrilix.Document.Ui.Resources.Common.Button_OK, String.Empty, String.Empty, 1, null, PFXMessageBoxImage.Asterisk);

                    }
                }

                //reload filegroups in grid
                if (thisGroup != null)
                {
                    // This must be assigned before ReloadFileGroups runs, because the record
                    // lookup there matches on _selectedFileGroup's id.
                    _selectedFileGroup = thisGroup;
                    ReloadFileGroups(thisGroup.FileGroupIntID);
                }
            }
            catch (DocumentUIException ex)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, ex);
                // After a failed save the list is reloaded from the presenter, so the grid shows
                // stored data rather than the rejected row.
                LoadFileGroups();
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, ex.Message);
                LoadFileGroups();
            }
        }

        /// <summary>
        /// To delete filegroup.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void FileGroupDelete()
        {
            try
            {
                //Get the selected FileGroup and delete
                DataRecord selectedRecord = xamGridFileGroups.ActiveRecord as DataRecord;
                FileGroup fileGroup = null;

                // Works on the active record, and does nothing when it is a group-by row or when
                // no record is active.
                if (selectedRecord != null)
                {
                    // The dialog returns 1 for its first button, OK. Cancel or closing the dialog
                    // leaves the group untouched.
                    int retValue = PFXMessageBox.ShowCustomMessageBox(Melrilix.Document.Ui.Resources.Central.FileGroup_Title, Melrilix.Document.Ui.Resources.Central.FileGroup_Msg_DeleteConfirm, 1, Melrilix.Document.Ui.Resources.Common.Button_OK, Melrilix.Document.Ui.Resources.Common.Button_Cancel, String.Empty, 2, null, PFXMessageBoxImage.Question);
                    if (retValue == 1)  //ok
                    {
                        fileGroup = selectedRecord.DataItem as FileGroup;

                        // The presenter performs the delete. A failure skips all the clean-up
                        // steps below and goes to the catch blocks.
                        _presenter.DeleteFileGroup(fileGroup);

                        //clear file details - show in file list grid
                        LoadFilesGroupDetail(0);

                        //Change mode
                        _fileGroupMode = "Edit";

                        // The filter count is blanked only while this view is the active smart
                        // part. After that the group list is reloaded synchronously.
                        IDocumentWorkspaceService documentWorkspaceService = _presenter.GetDocumentWorkspaceService();
                        if (documentWorkspaceService != null)
                        {
                            if (CommonHelper.IsActivaSmartPart(_presenter.WorkItem, this))
                                documentWorkspaceService.SetFilterDataCount(string.Empty);
                        }

                        //reload filegroups in grid
                        LoadFileGroups();
                    }
                }
            }
            catch (DocumentUIException ex)
            {
                // When the service's message equals the in-use text (compared case-insensitively),
                // it is shown as information with a Close button. Every other failure goes to the
                // generic error display.
                if (ex.Message != null && ex.Message.Trim() != string.Empty
                                && string.Equals(ex.Message, Melrilix.Document.Ui.Resources.Central.FileGroup_Msg_FileGroupIsInUse, StringComparison.CurrentCultureIgnoreCase))
                {
                    PFXMessageBox.ShowCustomMessageBox(Melrilix.Document.Ui.Resources.Central.FileGroup_Title, ex.Message, 1, Melrilix.Document.Ui.Resources.Common.Button_Close, String.Empty, String.Empty, 1, null, PFXMessageBoxImage.Information);
                }
                else
                {
                    ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, ex);
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, ex.Message);
            }
        }

        /// <summary>
        /// The composite UI builder injects a new presenter through this setter, and the presenter
        /// gets a back-reference to this view.
        /// </summary>
        [CreateNew]
        public FileGroupsPresenter Presenter
        {
            set
            {
                _presenter = value;
                // Dispose sets this reference back to null, so the presenter does not keep the
                // disposed view alive.
                _presenter.View = this;
            }
        }
        #region CommonMethods

        /// <summary>
        /// To laod the filegroup list in grid.
        /// </summary>
        private void LoadFileGroups()
        {
            // Synchronous load used after saves and deletes, so that ReloadFileGroups can search
            // the refreshed records straight away.
            _gridDataSourceFileGroup = _presenter.GetFileGroupsByFirm();
            xamGridFileGroups.DataSource = _gridDataSourceFileGroup;
        }

        /// <summary>
        /// To laod the filegroup list in grid.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void LoadFileGroupsAsync()
        {
            // Fetches the groups on a thread pool thread and marshals only the grid binding and
            // the error messages back to the UI thread through Dispatcher.Invoke.
            ThreadPool.QueueUserWorkItem((state) =>
            {
                try
                {
                    // The field is assigned on the worker thread before the binding is set. The
                    // duplicate checks read whichever list was assigned last.
                    _gridDataSourceFileGroup = _presenter.GetFileGroupsByFirm();
                    // The grid can be touched only on its owning thread, so the new data source is
                    // set through the dispatcher.
                    Dispatcher.Invoke(() =>
                    {
                        xamGridFileGroups.DataSource = _gridDataSourceFileGroup;
                    });
                }
                catch (DocumentUIException ex)
                {
                    Dispatcher.Invoke(() =>
                    {
                        // Errors that arrive after disposal are not shown, since the view is gone
                        // by then.
                        if (!isDisposed)
                            ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, ex);
                    });
                }
                catch (Exception ex)
                {
                    Dispatcher.Invoke(() =>
                    {
                        if (!isDisposed)
                            ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, ex.Message);
                    });
                }
            });
        }

        /// <summary>
        /// Laod filegroup detail. 
        /// Filegroup detail will contain list of documents under a file group.
        /// </summary>
        /// <param name="fileGroupIntID">File group id</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void LoadFilesGroupDetail(long fileGroupIntID)
        {
            try
            {
                // Loading a group's documents also blanks the workspace filter count and folder
                // path, but only while this view is active.
                IDocumentWorkspaceService documentWorkspaceService = _presenter.GetDocumentWorkspaceService();
                if (documentWorkspaceService != null)
                {
                    if (CommonHelper.IsActivaSmartPart(_presenter.WorkItem, this))
                    {
                        documentWorkspaceService.SetFilterDataCount(string.Empty);
                        documentWorkspaceService.SetVirtualFolderPath(string.Empty);
                    }
                }

                // An id of 0 means no group. Instead of calling the presenter, an empty list is
                // bound, which clears the file list after a delete.
                if (fileGroupIntID != 0)
                {
                    _gridDataSourceFiles = _presenter.GetDocumentsByFileGroup(fileGroupIntID);
                }
                else
                {
                    _gridDataSourceFiles = new Pfx.Document.Services.SearchService.DocumentSearchResultList();
                }
                // The file list receives both the id and the documents, so it also knows which
                // group it is showing.
                _fileListGrid.RefreshDocuments(fileGroupIntID, _gridDataSourceFiles);
            }
            catch (DocumentUIException ex)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, ex);
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, ex.Message);
            }

        }

        #region Interface
        public FileGroupWithDetail GetSelectedDocuments()
        {
            // Without an active record the context menu gets an empty FileGroupWithDetail.
            if (xamGridFileGroups.ActiveRecord == null)
                return new FileGroupWithDetail();

            // Records the group the menu acts on. OperationCompleted later removes or reloads it.
            _selectedFileGroup = (FileGroup)((DataRecord)xamGridFileGroups.ActiveRecord).DataItem;
            if (xamGridFileGroups.ActiveRecord != null)
            {
                // Marks the record as selected, so the row the menu acts on is highlighted.
                xamGridFileGroups.ActiveRecord.IsSelected = true;

                // This is null until a group's details have loaded, and then the detail carries no
                // document list.
                if (_gridDataSourceFiles == null)
                {
                    FileGroupWithDetail objFE = new FileGroupWithDetail()
                    {
                        Documents = null,
                        FileGroup = _selectedFileGroup
                    };
                    return objFE;
                }
                else
                {
                    // Converts each loaded search result to Metadata and collects them into a
                    // MetadataList.
                    FileGroupWithDetail objFE = new FileGroupWithDetail()
                    {
                        Documents = _gridDataSourceFiles.Select(m=>m.ToMetadata()).ToCustomList<Metadata,MetadataList>(),
                        FileGroup = _selectedFileGroup
                    };
                    return objFE;
                }
            }
            else
                return new FileGroupWithDetail();
        }


        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void OperationCompleted(StateInfo completedSate)
        {
            try
            {
                //Reload the filegroup in the grid
                if (completedSate.MenuOperation == ContextMenuOperations.FileGroupDelete)
                {
                    // A delete from the context menu removes the group from the bound list
                    // directly instead of reloading, and then clears the file list.
                    _gridDataSourceFileGroup.Remove(_selectedFileGroup);
                    LoadFilesGroupDetail(0);
                }
                else
                {
                    // For other operations the list is reloaded, the same group is reselected and
                    // its documents are refetched, and then the shared selection is cleared.
                    if (_selectedFileGroup != null)
                    {
                        ReloadFileGroups(_selectedFileGroup.FileGroupIntID);
                        LoadFilesGroupDetail(_selectedFileGroup.FileGroupIntID);
                        // Clearing the field means a later callback without a new
                        // GetSelectedDocuments call does nothing here.
                        _selectedFileGroup = null;
                    }
                }
            }
            catch (DocumentUIException ex)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, ex);
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, ex.Message);
            }
        }

        /// <summary>
        /// Reload the filegroups
        /// </summary>
        /// <param name="fileGroupToSelect">File group to show as selected</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void ReloadFileGroups(long? fileGroupToSelect)
        {
            // Reloads synchronously and then reactivates the record whose id matches
            // _selectedFileGroup. When the grid is grouped, the top-level rows are group-by
            // headers, so their visible children are searched instead; nested grouping levels are
            // not searched.
            try
            {
                //..refresh filegroups
                LoadFileGroups();

                //..check records
                if (xamGridFileGroups.Records.Count == 0) return;

                //Show the selected filegroup
                if (xamGridFileGroups.Records[0].RecordType == RecordType.GroupByField)
                {
                    //..look for a filegroup record and select
                    var selectedFileGroup = xamGridFileGroups.Records.SelectMany(g => g.ViewableChildRecords, (g, m) => new { g, m })
                        .Where(a => ((FileGroup)((DataRecord)a.m).DataItem).FileGroupIntID == _selectedFileGroup.FileGroupIntID)
                        .Select(a => a.m)
                        .SingleOrDefault();
                    // SingleOrDefault returns null when no record matches, in which case the
                    // active record is left unchanged.
                    if (selectedFileGroup != null)
                        xamGridFileGroups.ActiveRecord = selectedFileGroup;
                }
                else
                {
                    //..look for a filegroup record and select
                    var selectedFileGroup = xamGridFileGroups.Records.Where(m => ((FileGroup)((DataRecord)m).DataItem).FileGroupIntID == _selectedFileGroup.FileGroupIntID)
                                                .SingleOrDefault();
                    if (selectedFileGroup != null)
                        xamGridFileGroups.ActiveRecord = selectedFileGroup;
                }
            }
            catch (DocumentUIException ex)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, ex);
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, ex.Message);
            }
        }


        #region IFileSearch Members

        /// <summary>
        /// Refreshes the view.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void Refresh()
        {
            // Refresh runs the background load, so any exception from the queued work is reported
            // inside LoadFileGroupsAsync rather than here.
            try
            {
                LoadFileGroupsAsync();
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        /// <summary>
        /// Expands all grid records.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void ExpandAll()
        {
            try
            {
                // Passing true expands every record, including the group-by rows and their
                // descendants.
                xamGridFileGroups.ExpandAllRecords(true);
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        /// <summary>
        /// Collapses all grid records.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void CollapseAll()
        {
            try
            {
                //..pass false for collapse...
                xamGridFileGroups.ExpandAllRecords(false);
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }
        #endregion
        #endregion
        #endregion

        #region IFileGroups Members

        /// <summary>
        /// After a recalculation the activation handler is reused to refetch the active group's
        /// documents. In Add mode it does nothing.
        /// </summary>
        void IFileGroups.ContextMenu_OperationComplete(StateInfo stateInfo)
        {
            if (stateInfo.MenuOperation == ContextMenuOperations.FileGroupRecalculate)
            {
                xamGridFileGroups_RecordActivated(null, null);
            }
        }

        #endregion

        #region IFileContextMenuCallback<MetadataList,StateInfo> Members

        MetadataList IFileContextMenuCallback<MetadataList, StateInfo>.GetSelectedDocuments()
        {
            // This callback works only at group level, so it always reports an empty document
            // list.
            return new MetadataList();
        }

        void IFileContextMenuCallback<MetadataList, StateInfo>.OperationCompleted(StateInfo completedSate)
        {
            // After a recalculation the active record's group becomes the shared selection and its
            // documents are reloaded.
            if (completedSate.MenuOperation == ContextMenuOperations.FileGroupRecalculate)
            {
                _selectedFileGroup = (FileGroup)((DataRecord)xamGridFileGroups.ActiveRecord).DataItem;
                LoadFilesGroupDetail(_selectedFileGroup.FileGroupIntID);
            }
        }

        #endregion

        #region Event Handlers
        /// <summary>
        /// The event broker delivers "FileGroupsUpdated" on the UI thread, so Refresh can be called
        /// directly.
        /// </summary>
        [EventSubscription("FileGroupsUpdated", ThreadOption.UserInterface)]
        public void RefreshFileGroups(object sender, EventArgs e)
        {
            Refresh();
        }
        #endregion


        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void Dispose()
        {
            // Disposal runs once. Later calls see the flag and return without doing anything.
            if (!isDisposed)
            {
                try
                {
                    // The layout is saved before the grid is torn down, since the grid is disposed
                    // further below.
                    MELRILIX.Document.UI.Common.UIClasses.GridLayout.UpdateSearchGridLayout(true, userSearchDetails, MELRILIX.Pfx.Document.Services.SearchService.GridLayoutPages.FileGroups, xamGridFileGroups, _isExpanded); 

                    // Remove event subscriptions.
                    this.btnFileGroupSave.Click -= btnFileGroupSave_Click;
                    // Each handler attached in the constructor is detached here, so the controls
                    // no longer reference this instance.
                    this.btnDeleteFileGroup.Click -= btnDeleteFileGroup_Click;
                    this.btnRefreshFileGroup.Click -= btnRefreshFileGroup_Click;
                    this.xamGridFileGroups.RecordActivated -= new EventHandler<RecordActivatedEventArgs>(xamGridFileGroups_RecordActivated);
                    this.xamGridFileGroups.InitializeRecord -= new System.EventHandler<InitializeRecordEventArgs>(xamGridFileGroups_InitializeRecord);
                    this.Loaded -= FileGroups_Loaded;
                    this.Unloaded -= this.FileGroups_Unloaded;
                    this.xamGridFileGroups.RecordAdded -= new System.EventHandler<RecordAddedEventArgs>(xamGridFileGroups_RecordAdded);
                    this.xamGridFileGroups.RecordUpdated -= new EventHandler<RecordUpdatedEventArgs>(xamGridFileGroups_RecordUpdated);
                    this.xamGridFileGroups.RecordUpdating -= new EventHandler<RecordUpdatingEventArgs>(xamGridFileGroups_RecordUpdating);

                    // The buttons and label are disposed after their handlers are removed.
                    lbl1.Dispose();
                    this.btnFileGroupSave.Dispose();
                    this.btnDeleteFileGroup.Dispose();
                    this.btnRefreshFileGroup.Dispose();
                    // Clears the second reference to the context menu before that menu is
                    // disposed.
                    xamGridFileGroups.Tag = null;

                    //XamGrid clean up.
                    IDisposable fileGroupMenu = xamGridFileGroups.ContextMenu as IDisposable;
                    // The context menu is disposed only if its type supports IDisposable.
                    if (fileGroupMenu != null)
                        fileGroupMenu.Dispose();
                    // The field layouts are cleared before the grid is disposed and removed from
                    // mainGrid.
                    xamGridFileGroups.FieldLayoutSettings = null;
                    xamGridFileGroups.FieldLayouts.Clear();
                    xamGridFileGroups.Dispose();
                    mainGrid.Children.RemoveRange(0, mainGrid.Children.Count);

                    //File Listing cleanup
                    this.gridFileListContainer.Children.RemoveRange(0, this.gridFileListContainer.Children.Count);
                    ((IDisposable)_fileListGrid).Dispose();
                    // The file list created by ShowFileListSmartPart is removed from its
                    // container, disposed and released.
                    _fileListGrid = null;
                    // Drops the merged and local resource dictionaries held by the control.
                    this.Resources.MergedDictionaries.Clear();
                    this.Resources.Clear();
                    this.Resources = null;

                    _presenter.View = null;
                    _presenter = null;
                }
                catch { }
                // Any exception during teardown is swallowed, and the flag is still set, so
                // disposal is not attempted again and background errors stay silent.
                this.isDisposed = true;
            }
        }
        /// <summary>
        /// Also read on the UI thread by LoadFileGroupsAsync's error callbacks, to suppress
        /// messages after disposal.
        /// </summary>
        private bool isDisposed = false;


        /// <summary>
        /// Clears the user's sort columns and then reloads the list in the background.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void Reset()
        {
            try
            {
                xamGridFileGroups.DefaultFieldLayout.SortedFields.Clear();
                Refresh();
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        /// <summary>
        /// Editing a cell is blocked when the group has a creator id other than the current user's.
        /// For example, creator 42 and user 7 cancels the edit, while an id of 0, as on a new row,
        /// allows it.
        /// </summary>
        private void xamGridFileGroups_EditModeStarting(object sender, EditModeStartingEventArgs e)
        {
            var selectedFileGroup = e.Cell.Record.DataItem as FileGroup;
            if (selectedFileGroup != null)
            {
                e.Cancel = ((selectedFileGroup.CreatedUserIntID != 0) && !(selectedFileGroup.CreatedUserIntID == DocumentHelper.GetUser().UserIntID));
            }
        }
        private void xamGridFileGroups_RecordsDeleting(object sender, RecordsDeletingEventArgs e)
        {
            // Every delete started by the grid itself is cancelled. Records then leave the list
            // only through the command path, which confirms and calls the presenter.
            e.Cancel = true;
        }
    }
}
