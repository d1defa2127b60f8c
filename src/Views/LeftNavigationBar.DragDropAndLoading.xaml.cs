using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Melrilix.Document.Ui.Resources;
using MELRILIX.CommonUIFramework.Controls;
using MELRILIX.CommonUIFramework.Infrastructure.Library.PfxCursors;
using MELRILIX.Document.UI.Common.UIClasses;
using MELRILIX.Document.UI.Common.UIEntities;
using MELRILIX.Document.UI.DocumentCentral.Interface.Entities;
using MELRILIX.Document.UI.DocumentCentral.ValueConverter;
using MELRILIX.Pfx.Document.Services.AdminService;
using MELRILIX.Pfx.Document.Services.FileService;
using MELRILIX.Pfx.Document.Services.SearchService;
using ActiproSoftware.Windows;
using ActiproSoftware.Windows.Controls.Navigation;
using MELRILIX.Document.UI.Common;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using Telerik.Windows.Controls;
using UserControl = System.Windows.Controls.UserControl;
using Melrilix.ProSystemFx.Security.Authorization;
using Infragistics.Windows.OutlookBar;
using AdminService = MELRILIX.Pfx.Document.Services.AdminService;
using FileService = MELRILIX.Pfx.Document.Services.FileService;
using ClientService = MELRILIX.Pfx.Document.Services.ClientService;
using SearchService = MELRILIX.Pfx.Document.Services.SearchService;

namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    /// <summary>
    /// <para>
    /// Interaction logic for LeftNavigation.xaml
    /// This is a C# implementation for custom navigation bar.
    /// </para>
    /// </summary>
    public sealed partial class LeftNavigationBar : UserControl, ILeftNavigationBar, IDisposable
    {
        #region Private method-Drag and Drop Operations...

        #region Drag Enter

        /// <summary>
        /// Called when [file folder drag enter].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.DragEventArgs" /> instance containing the event data.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void On_File_Folder_DragEnter(object sender, DragEventArgs e)
        {
            try
            {
                if (((RadTreeViewItem)(sender)).Item is UIEntityFolderDetail && ((((RadTreeViewItem)(sender)))).Item as UIEntityFolderDetail != null && ((((RadTreeViewItem)(sender))).Item as UIEntityFolderDetail).Type == UIEntityFolderDetailType.Recursive)
                {
                    (sender as RadTreeViewItem).IsDropAllowed = false;
                    e.Effects = DragDropEffects.None;
                    e.Handled = true;
                    return;
                }
     
                if (e.Data.GetDataPresent(DataFormats.FileDrop) || OutlookDataObject.IsFileGroupDescriptorDrag(e.Data))
                {
                    e.Effects = DragDropEffects.Copy;
                }
                else if (MetadataDragDropManager.IsMetadataDropped(e))
                {
                    var metadataList = MetadataDragDropManager.GetDroppedMetadataList(e);
                    if (metadataList == null || metadataList.Count == 0)
                        e.Effects = DragDropEffects.None;
                    else
                        e.Effects = DragDropEffects.Copy;
                }
                else
                {
                    e.Effects = DragDropEffects.None;
                }

                if (e.Effects != DragDropEffects.None)
                {

                    // Focus on the current control because item containers
                    // will not set focus unless they have a TabIndex of their own
                    // and this helps to give better visual feedback
                    RadTreeViewItem radTreeViewItem = sender as RadTreeViewItem;
                    if (_dragOverRadTreeViewItem == null || _dragOverRadTreeViewItem == radTreeViewItem)
                    {
                        radTreeViewItem.Focus();

                        string name; System.Windows.Controls.ToolTip newToolTip;
                        if (e.Data.GetDataPresent("DragImageBits"))
                        {
                            name = "Here";
                            if (radTreeViewItem != null)
                            {
                                name = GetTreeNodeName(radTreeViewItem);
                            }

                            radTreeViewItem.ToolTip = new System.Windows.Controls.ToolTip
                                                        {
                                                            Content = GetTreeNodeName(radTreeViewItem),
                                                            IsOpen = true,
                                                            OverridesDefaultStyle = true,
                                                            HasDropShadow = true,
                                                            Opacity = 0.95,
                                                            Foreground = Brushes.Blue,
                                                            Style = Resources["ToolTipStyle"] as System.Windows.Style,
                                                        };

                        }
                        else
                        {
                            radTreeViewItem.ToolTip = new System.Windows.Controls.ToolTip
                                                        {
                                                            Content = GetTreeNodeName(radTreeViewItem),
                                                            IsOpen = true,
                                                            OverridesDefaultStyle = true,
                                                            HasDropShadow = true,
                                                            Opacity = 0.95,
                                                            Foreground = Brushes.Blue,
                                                            Style = Resources["ToolTipStyle"] as System.Windows.Style,
                                                        };
                        }

                        _dragOverRadTreeViewItem = radTreeViewItem;
                    }
                    // Expand the item if it is not expanded and
                    if (radTreeViewItem != null && !radTreeViewItem.IsExpanded && (_focusedRadTreeViewItem != radTreeViewItem))
                    {
                        // Ignore the selection of itself
                        // Select Parent  FileFolderMap, FileFolderMap-  (select, Ignore its parent FileFolderMap)
                        if (_focusedRadTreeViewItem == null || _focusedRadTreeViewItem.ParentItem == null || (_focusedRadTreeViewItem.ParentItem != null && (_focusedRadTreeViewItem.ParentItem != radTreeViewItem)))
                        {
                            _focusedRadTreeViewItem = radTreeViewItem;
                            ThreadPool.QueueUserWorkItem(ExpandTreeViewItem, radTreeViewItem);
                        }
                    }
                }
            }
            catch (DocumentUIException ducex)
            {
                // Warning: whenever app is closed and this still fires will cause null reference exception, instead close all open windows-bandaid but better than nothing.
                if (!isDisposed)
                    ExceptionHelper.DisplayErrorMessage(Central.Central_Title, ducex);  
            }
            catch (Exception ex)
            {
                if (!isDisposed)
                    ExceptionHelper.DisplayErrorMessage(Central.Central_Title, ex.Message); 
            }
        }

        /// <summary>
        /// Expands the tree view item.
        /// </summary>
        /// <param name="sourceTreeViewItem">The source tree view item. <see cref="System.Windows.Controls.TreeViewItem"/></param>
        private void ExpandTreeViewItem(Object sourceTreeViewItem)
        {
            if (sourceTreeViewItem == null)
                return;

            var radTreeViewItem = sourceTreeViewItem as RadTreeViewItem;
            if (radTreeViewItem == null)
                return;

            if (radTreeViewItem.ParentItem != null)
            {
                // slow down the mouse to espeically for non client file folders
                Thread.Sleep(500);
            }
            radTreeViewItem.Dispatcher.Invoke(() =>
            {
                // Re-check that the focused item was not changed
                if (_focusedRadTreeViewItem == radTreeViewItem)
                {
                    _focusedRadTreeViewItem = radTreeViewItem;
                    radTreeViewItem.IsExpanded = true;
                }
            });
        }

        /// <summary>
        /// Gets the name of the tree node.
        /// </summary>
        /// <param name="radTreeViewItem">The rad tree view item.</param>
        /// <returns>Tree Node Item</returns>
        private string GetTreeNodeName(RadTreeViewItem radTreeViewItem)
        {
            string tooltipText = string.Empty;

            IList<string> toolTipNames = new List<string>();

            GetToolTipNames(radTreeViewItem, ref toolTipNames);

            foreach (string toolTip in toolTipNames)
            {
                tooltipText = string.IsNullOrEmpty(tooltipText) ? toolTip : tooltipText + " - " + toolTip;
            }

            if (string.IsNullOrEmpty(tooltipText)) return "Copy to Here";
            else
                return tooltipText;
        }

        /// <summary>
        /// Gets the tooltipNames.
        /// </summary>
        /// <param name="radTreeViewItem">The rad tree view item.</param>
        /// <param name="toolTipNames">The tooltips.</param>
        [SuppressMessage("MELRILIX.NextGen.Correctness", "NG1002:DirectRecursion", Justification = "TODO: Review suppression.")]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        private void GetToolTipNames(RadTreeViewItem radTreeViewItem, ref IList<string> toolTipNames)
        {
            string displayText = string.Empty;

            RadTreeViewItem parentItem = radTreeViewItem.ParentItem;
            if (parentItem != null)
            {
                GetToolTipNames(parentItem, ref toolTipNames);
            }
            string strTreeItemName = GetTreeItemName(radTreeViewItem);
            toolTipNames.Add(strTreeItemName);
        }

        /// <summary>
        /// Gets the name of the tree item.
        /// </summary>
        /// <param name="radTreeViewItem">RadTreeView Item.</param>
        /// <returns>Name String.</returns>
        private string GetTreeItemName(RadTreeViewItem radTreeViewItem)
        {
            var entityNameConvertor = new EntityNameConvertor();

            string tooltipText = string.Empty;
            string name = string.Empty, ID = string.Empty;

            if (radTreeViewItem.Item is StaffClientFolderEntity)
            {
                name = (radTreeViewItem.Item as StaffClientFolderEntity).Name;
                ID = (radTreeViewItem.Item as StaffClientFolderEntity).EntityID;
                return entityNameConvertor.Convert(new object[] { name, ID, this }, null, null, null).ToString();
            }
            if (radTreeViewItem.Item is OfficeFolderEntity)
            {
                name = (radTreeViewItem.Item as OfficeFolderEntity).OfficeName;
                ID = (radTreeViewItem.Item as OfficeFolderEntity).OfficeID;
                return entityNameConvertor.Convert(new object[] { name, ID, this }, null, null, null).ToString();
            }
            if (radTreeViewItem.Item is UIEntityFolderDetail)
            {
                EntityBase entity = radTreeViewItem.Item as EntityBase;
                if (entity != null)
                {
                    return entity.BaseName;
                }
            }
            else if (radTreeViewItem.Item is FirmFolderEntity)
            {
                name = (radTreeViewItem.Item as FirmFolderEntity).FirmName;
                ID = (radTreeViewItem.Item as FirmFolderEntity).FirmIntID.ToString();
                return entityNameConvertor.Convert(new object[] { name, ID, this }, null, null, null).ToString();
            }

            return tooltipText;
        }

        #endregion

        #region Drop

        /// <summary>
        /// Sets the selected entity.
        /// </summary>
        /// <param name="radTreeViewItem">The RadTreeView item.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void SetSelectedEntity(RadTreeViewItem radTreeViewItem)
        {
            try
            {
                if (radTreeViewFirm != null) radTreeViewFirm.SelectedItems.Clear();
                if (radTreeViewOffices != null) radTreeViewOffices.SelectedItems.Clear();
                if (radTreeViewBusinessUnits != null) radTreeViewBusinessUnits.SelectedItems.Clear();
                if (radTreeViewNonClients != null) radTreeViewNonClients.SelectedItems.Clear();
                if (radTreeViewStaff != null) radTreeViewStaff.SelectedItems.Clear();
                if (radTreeViewClients != null) radTreeViewClients.SelectedItems.Clear();

                if (radTreeViewItem != null)
                {
                    radTreeViewItem.BringIntoView();
                    radTreeViewItem.Focus();
                    previousSelection = Selection.FilesOfAnEntity;
                    radTreeViewItem.IsSelected = true;
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.Write(ex.Message);
            }
        }

        /// <summary>
        /// Called when [file folder drop].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.DragEventArgs"/> instance containing the event data.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void On_File_Folder_Drop(object sender, DragEventArgs e)
        {
            RadTreeViewItem radTreeViewItem = sender as RadTreeViewItem;
            try
            {
                if (_toolTip != null)
                {
                    _toolTip.Visibility = Visibility.Collapsed;
                    _toolTip = null;
                    _dragOverRadTreeViewItem = null;
                }

                if (radTreeViewItem == null) return;
                if ((((FrameworkElement)(sender))).ToolTip != null && (((FrameworkElement)(sender))).ToolTip is System.Windows.Controls.ToolTip)
                {
                    ((((FrameworkElement)(sender))).ToolTip as System.Windows.Controls.ToolTip).Visibility = Visibility.Collapsed;

                    (((FrameworkElement)(sender))).ToolTip = null;
                    _dragOverRadTreeViewItem = null;
                }
                DropTargetHelper.Drop(e.Data, e.GetPosition(this), e.Effects);

                var currentDropAllowed = e.Data.GetDataPresent(DataFormats.FileDrop);
                var IsMetaDataFormat = false;
                Boolean IsFileGroupDescriptorDrag = OutlookDataObject.IsFileGroupDescriptorDrag(e.Data);

                IsMetaDataFormat = MetadataDragDropManager.IsMetadataDropped(e);

                if (currentDropAllowed || IsMetaDataFormat || IsFileGroupDescriptorDrag) e.Effects = DragDropEffects.Copy;

                else e.Effects = DragDropEffects.None;

                // Call the drop again to make sure the window is destroy for internal drag drop (i.e. the ghost window when drag directly from doc list).
                // Because the valid state is not set until here, we need to call drop one more time to clean it up.
                // For external drag drop (i.e. drag from desktop), having the drop here will not break anything because the drop function will check if the window is already destroy.
                DropTargetHelper.Drop(e.Data, e.GetPosition(this), e.Effects);

                if (IsMetaDataFormat)
                    DragWindow.Destroy();

                e.Handled = true;

                if (e.Effects == DragDropEffects.None) return;

                if (radTreeViewItem == null)
                {
                    string message = Central.LeftNavBar_Msg_SelectEntityOrStorageFolder;
                    string caption = Central.Central_Title;

                    int iResult = PFXMessageBox.ShowCustomMessageBox(caption, message, 1, Melrilix.Document.Ui.Resources.Common.Button_Close, string.Empty, string.Empty, 1, null, PFXMessageBoxImage.Warning);
                    return;
                }
                if ((radTreeViewItem.Item is UIEntityFolderDetail && (((radTreeViewItem.Item as UIEntityFolderDetail != null && (radTreeViewItem.Item as UIEntityFolderDetail).Type == UIEntityFolderDetailType.Recursive)))))
                {
                    (sender as RadTreeViewItem).IsDropAllowed = false;
                    e.Effects = DragDropEffects.None;
                    e.Handled = true;
                    return;
                }

                using (new PfxCursorManager())
                {
                    long entityIntID = 0;
                    object entity = null;
                    Guid? folderTemplateDetailGUID; folderTemplateDetailGUID = null;
                    string folderName = string.Empty;
                    AdminService.EntityType entityType = AdminService.EntityType.Firm;

                    UIEntityFolderDetail FolderDetailrmation = radTreeViewItem.Item as UIEntityFolderDetail;
                    if (FolderDetailrmation == null || ((string.Equals(FolderDetailrmation.Name, Melrilix.Document.Ui.Resources.Common.Const_ExtStorage, StringComparison.CurrentCultureIgnoreCase)
                        || string.Equals(FolderDetailrmation.Name, Melrilix.Document.Ui.Resources.Common.Const_MangedStorage, StringComparison.CurrentCultureIgnoreCase))
                        && (FolderDetailrmation.CurrentEntityFolderDetail == null)))//for client,staff etc
                    {
                        return;
                    }
                    bool extendedStorage = false;
                    bool managedStorage = false;

                    if (FolderDetailrmation != null)
                    {
                        folderTemplateDetailGUID = FolderDetailrmation.FolderTemplateDetailGUID;
                        folderName = FolderDetailrmation.Name;
                        managedStorage = FolderDetailrmation.StorageAreaType == ClientService.StorageType.Extended;
                        extendedStorage = FolderDetailrmation.StorageAreaType == ClientService.StorageType.Manage || FolderDetailrmation.StorageAreaType == ClientService.StorageType.Staging;
                    }
                    entity = radTreeViewItem.RootItem.Item;

                    if (entity is FirmFolderEntity)
                    {
                        FirmFolderEntity firm = entity as FirmFolderEntity;
                        entityIntID = firm.FirmIntID;
                        entityType = AdminService.EntityType.Firm;
                    }
                    else if (entity is OfficeFolderEntity)
                    {
                        OfficeFolderEntity office = entity as OfficeFolderEntity;
                        entityIntID = office.OfficeIntID;
                        entityType = AdminService.EntityType.Office;
                    }
                    else if (entity is StaffClientFolderEntity)
                    {
                        StaffClientFolderEntity staffOrClient = entity as StaffClientFolderEntity;
                        entityIntID = staffOrClient.EntityIntID;
                        if (staffOrClient.EntityType == FileService.EntityType.Staff) entityType = AdminService.EntityType.Staff;
                        else if (staffOrClient.EntityType == FileService.EntityType.Client) entityType = AdminService.EntityType.Client;
                        else if (staffOrClient.EntityType == FileService.EntityType.NonClient) entityType = AdminService.EntityType.NonClient;
                        else if (staffOrClient.EntityType == FileService.EntityType.BusinessUnit) entityType = AdminService.EntityType.BusinessUnit;
                    }
                    if (IsMetaDataFormat)
                    {
                        var dropMetadata = MetadataDragDropManager.GetDroppedMetadataList(e);
                        if (dropMetadata != null && dropMetadata.Count > 0)
                        {
                            var isFromCentral = dropMetadata.Any(m => m.StrgCategory == 'E');
                            var isFromWorkstation = dropMetadata.Any(m => m.StrgCategory != 'E');

                            if (isFromCentral && isFromWorkstation)
                            {
                                ExceptionHelper.DisplayErrorMessage(Central.Central_Title, Central.LeftNavBar_Msg_SelectFileSameStorageForCopyMove);
                                return;
                            }

                            if (isFromWorkstation && managedStorage)
                            {
                                ExceptionHelper.DisplayErrorMessage(Central.Central_Title, Central.LeftNavBar_Msg_SelectFileMangedStorageForCopyMove);
                                return;
                            }

                            if (isFromCentral && extendedStorage)
                            {
                                ExceptionHelper.DisplayErrorMessage(Central.Central_Title, Central.LeftNavBar_Msg_SelectFileExtendStorageForCopyMove);
                                return;
                            }
                            DragWindow.Destroy();

                            if (dropMetadata[0].SourceType == SourceType.ShareSafe)
                            {
                                StateInfo state = _presenter.AddFilesFromShareSafe(entityIntID, entityType, folderTemplateDetailGUID, folderName,
                                    dropMetadata);
                                if (state.MenuOperation != ContextMenuOperations.Undefined)
                                {
                                    SetSelectedEntity(radTreeViewItem);
                                }
                            }
                            else
                            {
                                StateInfo state = _presenter.CopyMoveFiles(entityIntID, entityType, folderTemplateDetailGUID, dropMetadata);
                                if (state.MenuOperation != ContextMenuOperations.Undefined)
                                {
                                    SetSelectedEntity(radTreeViewItem);
                                }
                            }
                        }
                    }
                    else if (currentDropAllowed)
                    {
                        var dataObject = (e.Data.GetData("FileDrop", true) as string[]);
                        if (dataObject != null && dataObject.Length > 0)
                        {
                            SetSelectedEntity(radTreeViewItem);
                            _presenter.AddFilesToEntity(entityIntID, entityType, folderTemplateDetailGUID, dataObject);
                        }
                    }
                    else if (IsFileGroupDescriptorDrag)
                    {
                        var outlookDataObject = new OutlookDataObject(e.Data);
                        string[] filenames = null;
                        if (e.Data.GetDataPresent("FileGroupDescriptorW")) filenames = (string[])outlookDataObject.GetData("FileGroupDescriptorW");
                        else if (e.Data.GetDataPresent("FileGroupDescriptor")) filenames = (string[])outlookDataObject.GetData("FileGroupDescriptor");
                        var fileContents = (MemoryStream[])outlookDataObject.GetData("FileContents");
                        IList<string> returnedFilenames = new List<string>();
                        for (int i = 0; i < filenames.Length; i++)
                        {
                            string filename = filenames[i];
                            MemoryStream ms = fileContents[i];
                            filename = System.IO.Path.Combine(LocalCacheManager.UserTempFolderPath, System.IO.Path.GetFileName(filename));
                            if (System.IO.File.Exists(filename)) { System.IO.File.Delete(filename); }
                            using (System.IO.FileStream file = System.IO.File.Create(filename))
                            {
                                ms.WriteTo(file);
                            }
                            returnedFilenames.Add(filename);
                        }
                        SetSelectedEntity(radTreeViewItem);
                        _presenter.AddFilesToEntity(entityIntID, entityType, folderTemplateDetailGUID, returnedFilenames.ToArray(), true);
                    }
                }

            }
            catch (DocumentUIException ducex)
            {
                ExceptionHelper.DisplayErrorMessage(Central.Central_Title, ducex);
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Central.Central_Title, ex.Message);
            }
        }

        #endregion

        #endregion

        #region Presenter

        /// <summary>
        /// Initializes the properties to interact with respective controller.
        /// </summary>
        /// <remarks>
        /// This is WPF dependency because this property serves as the dependency.
        /// So, the Views and its Presenters are having one to one relationship.
        /// This object will be initialized via DI because, the view gets instantiated
        /// through Layout Manager and the Presenter can be automatically initialized.
        /// So keeping this dependency here will resolve the presenter initialization
        /// issues.
        /// </remarks>
        [CreateNew]
        public LeftNavigationBarPresenter Presenter
        {
            get { return _presenter; }
            set
            {
                _presenter = value;
                _presenter.View = this;
            }
        }

        #endregion

        /// <summary>
        /// Left Navigation Bar Loaded
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void LeftNavigationBar_Loaded(object sender, RoutedEventArgs e)
        {
            loadingAnimation.Visibility = Visibility.Visible;
            ThreadPool.QueueUserWorkItem((state) =>
            {
                try
                {
                    var hasViewSaveSearchPermission = true;
                    #region GetEntities
                    AdminService.User loginUser = DocumentHelper.GetUser();
                    _firmIntID = loginUser.FirmIntID;
                    _userIntID = loginUser.UserIntID;
                    _userGuid = loginUser.UserGuid;
                    documentCentralSettings.UserIntID = loginUser.UserIntID;

                    _firmDetails = _presenter.GetFirm(_firmIntID);
                    _officeFolderList = _presenter.GetOffices();
                    _businessUnitsListComplete = _presenter.GetBusinessUnits();
                    _staffsClientsList = Presenter.GetRecentlyAccessedClientsStaffs(FileService.ResultType.All);

                    _staffFolderList = new List<StaffClientFolderEntity>();
                    _clientFolderList = new List<StaffClientFolderEntity>();
                    _nonClientFolderList = new List<StaffClientFolderEntity>();
                    _businessUnitsList = new List<StaffClientFolderEntity>();

                    foreach (StaffClientFolderEntity item in _staffsClientsList)
                    {
                        if (item.EntityType == FileService.EntityType.Staff)
                            _staffFolderList.Add(item);
                        else if (item.EntityType == FileService.EntityType.Client)
                            _clientFolderList.Add(item);
                        else if (item.EntityType == FileService.EntityType.NonClient)
                            _nonClientFolderList.Add(item);
                        else if (item.EntityType == FileService.EntityType.BusinessUnit)
                        {
                            var businessUnit = _businessUnitsListComplete.Where(x => x.BusinessUnitIntID == item.EntityIntID).FirstOrDefault();
                            item.Name = businessUnit == null ? item.Name : businessUnit.BusinessUnitDisplayName;
                            _businessUnitsList.Add(item);
                        }
                    }
                    _favouriteEntityList = _presenter.GetFavouriteEntites();
                    UpdteFavouriteEntitesName();
                    if (hasViewSaveSearchPermission)
                    {
                        SearchService.UserSearchDetails savedSearches = _presenter.GetSavedSearches(_firmIntID, _userIntID);
                        if (savedSearches != null && savedSearches.SavedSearches != null)
                            _savedSearchList = savedSearches.SavedSearches;
                        else
                            _savedSearchList = new SavedSearchList();
                    }
                    else
                        _savedSearchList = new SavedSearchList();

                    #endregion

                    Dispatcher.Invoke(() =>
                    {
                        if (!hasViewSaveSearchPermission)
                            outlookBarGroupSavedSearches.Visibility = System.Windows.Visibility.Collapsed;

                        BindLeftNavEntities(_clientFolderList, FileService.ResultType.Client);
                        radTreeViewFirm.ItemsSource = _firmDetails;
                        radTreeViewOffices.ItemsSource = _officeFolderList;
                        lbxFavoriteEntities.ItemsSource = _favouriteEntityList;
                        BindLeftNavEntities(_businessUnitsList, FileService.ResultType.BusinessUnit);
                        BindLeftNavEntities(_staffFolderList, FileService.ResultType.Staff);
                        BindLeftNavEntities(_nonClientFolderList, FileService.ResultType.NonClient);
                        radTreeViewSavedSearch.ItemsSource = _savedSearchList;

                        this.entityCanvas.Margin = new Thickness(-2, this.txtClientFilter.Height, 0, 0);
                        this.entityStaffCanvas.Margin = new Thickness(-2, this.txtStaffFilter.Height, 0, 0);
                        this.entityNonclientCanvas.Margin = new Thickness(-2, this.txtNonClientFilter.Height, 0, 0);
                        this.entityBusinessUnitCanvas.Margin = new Thickness(-2, this.txtOfficeBusinessUnitFilter.Height, 0, 0);

                        loadingAnimation.Visibility = Visibility.Collapsed;

                        startByPreviousState();

                        this.xamOutlookBarLeftNavigation.SelectedGroupChanged += new RoutedEventHandler(xamOutlookBarLeftNavigation_SelectedGroupChanged_AfterCustomizationLoad);
                    });
                }
                catch (DocumentUIException ducex)
                {
                    Dispatcher.Invoke(() =>
                    {
                        if (!isDisposed)
                        {
                            loadingAnimation.Visibility = Visibility.Collapsed;
                            ExceptionHelper.DisplayErrorMessage(Central.Central_Title, ducex);
                        }
                    });
                }
                catch (Exception ex)
                {
                    Dispatcher.Invoke(() =>
                    {
                        if (!isDisposed)
                        {
                            loadingAnimation.Visibility = Visibility.Collapsed;
                            ExceptionHelper.DisplayErrorMessage(Central.Central_Title, ex.Message);
                        }
                    });
                }
            });
        }


    }
}
