/*
 * Lazily fills the non-client folder tree and keeps the cached entity lists of the left navigation
 * bar in step with document events. Expanding a non-client node asks the presenter for that
 * entity's folder list and caches it on the entity. Expanding a folder node reads back from that
 * cache through the parent entity found in the tree's source list. Selection, filter and refresh
 * handlers all work from the cached _nonClientFolderList. Subscribed document, context-menu and
 * recent-entity events add or remove entries in the cached client, staff, non-client and
 * business-unit lists and rebind the matching tree.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Melrilix.Document.Ui.Resources;
using MELRILIX.CommonUIFramework.Controls;
using MELRILIX.Document.UI.Common;
using MELRILIX.Document.UI.Common.UIClasses;
using MELRILIX.Document.UI.Common.UIEntities;
using MELRILIX.Document.UI.DocumentCentral.Interface;
using MELRILIX.Document.UI.DocumentCentral.Interface.Entities;
using MELRILIX.Pfx.Document.Services;
using MELRILIX.Pfx.Document.Services.ClientService;
using MELRILIX.Pfx.Document.Services.FileService;
using MELRILIX.Pfx.Document.Services.SearchService;
using Infragistics.Windows.Controls;
using Infragistics.Windows.DataPresenter.Events;
using Infragistics.Windows.OutlookBar.Events;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.Utility;
using Microsoft.Practices.ObjectBuilder;
using Telerik.Windows.Controls;
using Telerik.Windows;
using ComboBox = System.Windows.Controls.ComboBox;
using Control = System.Windows.Controls.Control;
using ListBox = System.Windows.Controls.ListBox;
using MessageBox = System.Windows.MessageBox;
using OutlookBar = Infragistics.Windows.OutlookBar.XamOutlookBar;
using Resources = Melrilix.Document.Ui.Resources.Central;
using UIEntityFolderDetail = MELRILIX.Document.UI.Common.UIEntities.UIEntityFolderDetail;

#pragma warning disable 1591

namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    /// <summary>
    /// Interaction logic for LeftNavigationBar.xaml
    /// </summary>
    public sealed partial class LeftNavigationBar : UserControl, ILeftNavigationBar, IDisposable
    {
        #region event ExpandCollapses handler
        /// <summary>
        /// Builds the children of a node only when it is expanded, so the presenter is not queried
        /// for folders until they are needed. The children depend on the node type: a non-client
        /// entity node gets its top-level folder entries, and a folder node gets its sub-folders.
        /// During the initial load, the method also restores the folder selection saved in the
        /// settings.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void radTreeViewNonClients_Expanded(object sender, RadRoutedEventArgs e)
        {
            try
            {
                if (e.OriginalSource == null)
                    return;

                // A node can be either a StaffClientFolderEntity or a UIEntityFolderDetail, so
                // both casts are tried and at most one of them is non-null.
                var item = e.OriginalSource as RadTreeViewItem;
                var clientFolderEntity = item.Item as StaffClientFolderEntity;
                var uiFolderDetail = item.Item as UIEntityFolderDetail;
                // Starts as an empty list so that SelectFolderDuringLoad always receives a list,
                // even when the node matches neither branch.
                List<UIEntityFolderDetail> folders = new List<UIEntityFolderDetail>();

                if (clientFolderEntity != null)
                {
                    // The folder list is fetched again on every expansion and replaces the list
                    // cached on the entity. Later folder-node expansions read this cached list, so
                    // it must be set before any of the entity's folders can be expanded.
                    clientFolderEntity.UIEntityFolderDetailList = _presenter.GetEntityFolderList(_firmIntID, Pfx.Document.Services.ClientService.EntityType.NonClient, clientFolderEntity.EntityIntID,
                                                                             clientFolderEntity.OfficeGuid, clientFolderEntity.BusinessUnitGuid, clientFolderEntity.UniqueGuid, clientFolderEntity.Name, clientFolderEntity.EntityGuid);

                    //Creating binding for Empty folder
                    folders = clientFolderEntity.UIEntityFolderDetailList;
                    // Level-0 entries are grouped by StorageAreaType. When the only entry is the
                    // Active one, its level-1 folders are shown directly and the single area node
                    // is skipped. For example, [Active] shows the folders of Active, while
                    // [Active, another area] shows the two level-0 nodes.
                    if (clientFolderEntity.UIEntityFolderDetailList.Count == 1 && clientFolderEntity.UIEntityFolderDetailList.Any(x => x.StorageAreaType == StorageType.Active))
                    {
                        var firstOrDefault = clientFolderEntity.UIEntityFolderDetailList
                            .Where(x => x.StorageAreaType == StorageType.Active)
                            .FirstOrDefault();
                        if (firstOrDefault != null)
                            item.ItemsSource = firstOrDefault.UIEntityFolderDetailList
                                                                .Where(x => x.FolderLevel == 1)
                                                                .ToList();
                    }
                    else
                    {
                        // With zero entries this yields an empty ItemsSource, so the node expands
                        // to show nothing.
                        item.ItemsSource = clientFolderEntity.UIEntityFolderDetailList
                                                             .Where(x => x.FolderLevel == 0)
                                                             .ToList();
                    }

                }
                else if (uiFolderDetail != null)
                {
                    // The cast needs the tree's ItemsSource to be a List<StaffClientFolderEntity>,
                    // which the filter handler and the rebinds supply through ToList. First throws
                    // if no entity matches NonClientIntID, and the general catch then shows that
                    // error.
                    var collection = (List<StaffClientFolderEntity>)radTreeViewNonClients.Items.SourceCollection;
                    var parent = collection
                        .Where(nonClientFolder => nonClientFolder.EntityIntID == uiFolderDetail.NonClientIntID).First();
                    folders = parent.UIEntityFolderDetailList;
                    // A level-0 node is a storage-area entry, so its own child list already holds
                    // the folders, and only level 1 is taken from it.
                    if (uiFolderDetail.FolderLevel == 0)
                    {
                        item.ItemsSource = uiFolderDetail.UIEntityFolderDetailList.Where(x => x.FolderLevel == 1).ToList();
                    }
                    else
                    {
                        // A deeper folder's children sit in the parent entity's area entry that
                        // has the same StorageAreaType. They are matched by ParentFolderGUID
                        // against this folder's FolderTemplateDetailGUID.
                        var children = (parent).UIEntityFolderDetailList.Where(x => x.StorageAreaType ==
                            uiFolderDetail.StorageAreaType).FirstOrDefault();
                        item.ItemsSource =
                            children.UIEntityFolderDetailList
                                .Where(x => x.ParentFolderGUID == uiFolderDetail.FolderTemplateDetailGUID);
                    }
                }

                // Set while the view is loading, so the saved folder can be re-selected as each
                // level is expanded. The folders list passed on is the entity's full cached folder
                // list, not just the newly bound children.
                if (expandCallFromLoad)
                {
                    if (documentCentralSettings.SelectedFolderGuids != "00000000-0000-0000-0000-000000000000")
                    {
                        // The Guid constructor throws FormatException if the stored setting is not
                        // in GUID form, and the general catch reports that as a message.
                        SelectFolderDuringLoad(folders,
                            new Guid(documentCentralSettings.SelectedFolderGuids), item);
                    }
                }
            }
            catch (DocumentUIException ex)
            {
                // Known UI exceptions go to the helper whole, while any other exception is shown
                // only by its message text.
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, ex);
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, ex.Message);
            }
        }

        #endregion event RadTreeViewItem.Expanded handler

        #region event TreeView.SelectionChanged handler
        /// <summary>
        /// MultipleFolderSelectionHandling runs before the try block, so any exception it throws is
        /// not handled by this method's catch.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void radTreeViewNonClients_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Check if the value is coming from Multiselect

            MultipleFolderSelectionHandling(sender, e, FavouriteEntityDisplayOrder.NonClientFolder);

            try
            {
                if (e.AddedItems != null && e.AddedItems.Count > 0)
                {
                    // Only the first newly selected item is passed on. The search-service type
                    // NonClientFolder and the file-service type NonClient together tell the shared
                    // handler which tree the item came from.
                    RadTreeViewEntityItemChanged(e.AddedItems[0], Pfx.Document.Services.SearchService.EntityType.NonClientFolder, Pfx.Document.Services.FileService.EntityType.NonClient, FavouriteEntityDisplayOrder.NonClientFolder);
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);//To Handle any  exceptions not handled by the Presenter and View.
            }
        }
        #endregion event TreeView.SelectionChanged handler

        #region event Filter click event handler Non client
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void btnFilterNonClients_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_nonClientFolderList != null)
                {
                    // Filters the full cached list rather than the current ItemsSource, so each
                    // click starts from every non-client again instead of narrowing the previous
                    // result. The trimmed text is used, and ToList keeps the source a List for the
                    // cast in the expand handler.
                    radTreeViewNonClients.ItemsSource = _nonClientFolderList.Where(entity => entity.Name.ContainsAIText(txtNonClientFilter.Text.Trim())).ToList();
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);//To Handle any  exceptions not handled by the Presenter and View.
            }
        }
        #endregion event Filter click event handler

        #region subscribed document created event handler
       /// <summary>
       /// Adds the entity of a newly created document to the cached list for its type, then rebinds
       /// that tree. A list that is still null, meaning not yet loaded, is left alone. An entity
       /// whose EntityIntID is already present is skipped, so repeated events add no duplicates.
       /// Business units are handled here as well as clients, staff and non-clients.
       /// </summary>
       [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void DocumentAdded(object sender, DataEventArgs<Metadata> e)
        {
            try
            {
                if (e.Data != null)
                {
                    if (e.Data.EntityType.ToEntityType() == Pfx.Document.Services.FileService.EntityType.Client)
                    {
                        if (_clientFolderList != null)
                        {
                            if (!_clientFolderList.Any(m => m.EntityIntID == e.Data.EntityIntID))
                            {
                                // Clients are inserted at the top of the list, while staff,
                                // non-client and business-unit entities are appended at the end.
                                _clientFolderList.Insert(0, Presenter.LeftNavBarToAddedEntity(e.Data));
                                BindLeftNavEntities(_clientFolderList, ResultType.ClientFolder);
                            }
                        }
                    }
                    else if (e.Data.EntityType.ToEntityType() == Pfx.Document.Services.FileService.EntityType.Staff)
                    {
                        if (_staffFolderList != null)
                        {
                            if (!_staffFolderList.Any(m => m.EntityIntID == e.Data.EntityIntID))
                            {
                                _staffFolderList.Add(Presenter.LeftNavBarToAddedEntity(e.Data));
                                BindLeftNavEntities(_staffFolderList, ResultType.StaffFolder);
                            }
                        }
                    }
                    else if (e.Data.EntityType.ToEntityType() == Pfx.Document.Services.FileService.EntityType.NonClient)
                    {
                        if (_nonClientFolderList != null)
                        {
                            if (!_nonClientFolderList.Any(m => m.EntityIntID == e.Data.EntityIntID))
                            {
                                _nonClientFolderList.Add(Presenter.LeftNavBarToAddedEntity(e.Data));
                                BindLeftNavEntities(_nonClientFolderList, ResultType.NonClientFolder);
                            }
                        }
                    }
                    else if (e.Data.EntityType.ToEntityType() == Pfx.Document.Services.FileService.EntityType.BusinessUnit)
                    {
                        if (_businessUnitsList != null)
                        {
                            if (!_businessUnitsList.Any(m => m.EntityIntID == e.Data.EntityIntID))
                            {
                                _businessUnitsList.Add(Presenter.LeftNavBarToAddedEntity(e.Data));
                                BindLeftNavEntities(_businessUnitsList, ResultType.BusinessUnitFolder);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);//To Handle any  exceptions not handled by the Presenter and View.
            }
        }
        #endregion subscribed document created event handler

        #region subscribed context menu event handler

        /// <summary>
        /// For each document in the completed operation, a delete first drops the matching
        /// favourite. Then, if the document's client, staff or non-client entity is missing from
        /// its loaded list, that tree's refresh handler is called. The check runs per document, so
        /// one event can trigger several refreshes. Business units are not checked here.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void DocumentCentralContextMenuOperationCompleted(object sender, DataEventArgs<StateInfo> e)
        {
            try
            {
                if (e.Data != null && e.Data.Documents != null && e.Data.Documents.Count != 0)
                {
                    foreach (var docEntity in e.Data.Documents)
                    {
                        if (docEntity != null)
                        {
                            //If the operations is deleted, removing from the collection and rebinding the favourites
                            if (e.Data.MenuOperation == ContextMenuOperations.Delete)
                            {
                                if (_favouriteEntityList != null && _favouriteEntityList.Count > 0)
                                {
                                    // SingleOrDefault throws if more than one favourite has the
                                    // same FolderGUID, and the general catch handles that. A
                                    // favourite is removed only when the document's Mode is
                                    // Deleted, even though the operation itself is Delete.
                                    var entityToBeremoved = _favouriteEntityList.SingleOrDefault(f => f.FolderGUID == docEntity.FileGUID && docEntity.Mode == EntityMode.Deleted);
                                    if (entityToBeremoved != null)
                                        _favouriteEntityList.Remove(entityToBeremoved);
                                }
                            }
                            // For entities not yet in the list, the corresponding list is refreshed
                            if (docEntity.EntityType.ToEntityType() == Pfx.Document.Services.FileService.EntityType.Client)
                            {
                                if (_clientFolderList != null)
                                {
                                    if (!_clientFolderList.Any(m => m.EntityIntID == docEntity.EntityIntID))
                                    {
                                        // The refresh handler is called directly with null sender
                                        // and args, so it must not depend on either of them.
                                        btnRefreshClients_Click(null, null);
                                    }
                                }
                            }
                            else if (docEntity.EntityType.ToEntityType() == Pfx.Document.Services.FileService.EntityType.Staff)
                            {
                                if (_staffFolderList != null)
                                {
                                    if (!_staffFolderList.Any(m => m.EntityIntID == docEntity.EntityIntID))
                                    {
                                        btnRefreshStaff_Click(null, null);
                                    }
                                }
                            }
                            else if (docEntity.EntityType.ToEntityType() == Pfx.Document.Services.FileService.EntityType.NonClient)
                            {
                                if (_nonClientFolderList != null)
                                {
                                    if (!_nonClientFolderList.Any(m => m.EntityIntID == docEntity.EntityIntID))
                                    {
                                        btnRefreshNonClients_Click(null, null);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);//To Handle any  exceptions not handled by the Presenter and View.
            }
        }

        #endregion subscribed context menu event handler

        #region event RecentEntityUpdate event handler

        /// <summary>
        /// Forwards a single recent-entity update to ApplyRecentEntityUpdate and ignores null data.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void RecentEntityUpdate(object sender, DataEventArgs<DocumentEntity> e)
        {
            try
            {
                if (e.Data != null)
                {
                    var docEntity = e.Data;

                    if (docEntity != null)
                    {
                        ApplyRecentEntityUpdate(docEntity);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);//To Handle any  exceptions not handled by the Presenter and View.
            }
        }

        /// <summary>
        /// Applies each entity in the list in order. Because the try block wraps the whole loop, an
        /// exception on one entry stops the entries after it.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void RecentEntityListUpdate(object sender, DataEventArgs<List<DocumentEntity>> e)
        {
            try
            {
                if (e.Data != null)
                {
                    var listDocEntity = e.Data;

                    if (listDocEntity != null)
                    {
                        foreach (var docEntity in listDocEntity)
                        {
                            ApplyRecentEntityUpdate(docEntity);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);//To Handle any  exceptions not handled by the Presenter and View.
            }
        }

        /// <summary>
        /// Removes the first cached entry with the document's EntityIntID from the list for its
        /// type, then rebinds that tree. Nothing happens if the list is not loaded or has no such
        /// entry. Here EntityType is compared directly, without ToEntityType.
        /// </summary>
        private void ApplyRecentEntityUpdate(DocumentEntity docEntity)
        {
            if (docEntity.EntityType == Pfx.Document.Services.FileService.EntityType.Client)
            {
                if (_clientFolderList != null && _clientFolderList.Any(m => m.EntityIntID == docEntity.EntityIntID))
                {
                    _clientFolderList.Remove(_clientFolderList.Where(m => m.EntityIntID == docEntity.EntityIntID).FirstOrDefault());
                    // ItemsSource is cleared first because assigning the same list instance again
                    // would not make the tree re-read the changed list.
                    radTreeViewClients.ItemsSource = null;
                    // When togglebtnClients is checked, the tree gets a new list sorted by Name.
                    // Otherwise it is bound to the cached list itself.
                    radTreeViewClients.ItemsSource = togglebtnClients.IsChecked.Value ? _clientFolderList.OrderBy(c => c.Name).ToList() : _clientFolderList;
                }
            }
            else if (docEntity.EntityType == Pfx.Document.Services.FileService.EntityType.Staff)
            {
                if (_staffFolderList != null && _staffFolderList.Any(m => m.EntityIntID == docEntity.EntityIntID))
                {
                    _staffFolderList.Remove(_staffFolderList.Where(m => m.EntityIntID == docEntity.EntityIntID).FirstOrDefault());
                    radTreeViewStaff.ItemsSource = null;
                    // The staff tree's ordering also follows togglebtnClients.
                    radTreeViewStaff.ItemsSource = togglebtnClients.IsChecked.Value ? _staffFolderList.OrderBy(c => c.Name).ToList() : _staffFolderList;
                }
            }
            else if (docEntity.EntityType == Pfx.Document.Services.FileService.EntityType.NonClient)
            {
                if (_nonClientFolderList != null && _nonClientFolderList.Any(m => m.EntityIntID == docEntity.EntityIntID))
                {
                    _nonClientFolderList.Remove(_nonClientFolderList.Where(m => m.EntityIntID == docEntity.EntityIntID).FirstOrDefault());
                    radTreeViewNonClients.ItemsSource = null;
                    // The non-client tree uses the same togglebtnClients choice, and the sorted
                    // copy stays a List for the cast in the expand handler.
                    radTreeViewNonClients.ItemsSource = togglebtnClients.IsChecked.Value ? _nonClientFolderList.OrderBy(c => c.Name).ToList() : _nonClientFolderList;
                }
            }
            else if (docEntity.EntityType == Pfx.Document.Services.FileService.EntityType.BusinessUnit)
            {
                if (_businessUnitsList != null && _businessUnitsList.Any(m => m.EntityIntID == docEntity.EntityIntID))
                {
                    _businessUnitsList.Remove(_businessUnitsList.Where(m => m.EntityIntID == docEntity.EntityIntID).FirstOrDefault());
                    radTreeViewBusinessUnits.ItemsSource = null;
                    // Business units follow the same pattern: clear, then rebind either a
                    // Name-sorted copy or the cached list.
                    radTreeViewBusinessUnits.ItemsSource = togglebtnClients.IsChecked.Value ? _businessUnitsList.OrderBy(c => c.Name).ToList() : _businessUnitsList;
                }
            }
        }

        #endregion
    }
}
