/*
 * These handlers build the client folder tree lazily and react to selection in the firm, office,
 * business unit and staff trees. Expanding a client node asks the presenter for that client's
 * folder list, stores it on the client entity and chooses which folder level to show as children.
 * Expanding a folder node finds its client in the client tree's source collection and reads
 * children from that stored list, so a client must have been expanded first. During load, a saved
 * folder GUID is handed to SelectFolderDuringLoad. Each selection handler calls
 * MultipleFolderSelectionHandling, then passes the first added item to
 * RadTreeViewEntityItemChanged.
 */
using MELRILIX.Document.UI.Common;
using MELRILIX.Document.UI.Common.UIClasses;
using MELRILIX.Pfx.Document.BusinessEntities;
using MELRILIX.Pfx.Document.Services;
using MELRILIX.Pfx.Document.Services.ClientService;
using MELRILIX.Document.UI.Common.UIEntities;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.SmartParts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using Telerik.Windows;
using FileServices = MELRILIX.Pfx.Document.Services.FileService;
using StorageType = MELRILIX.Pfx.Document.Services.ClientService.StorageType;
using EntityType = MELRILIX.Pfx.Document.Services.SearchService.EntityType;
using FavouriteEntityDisplayOrder = MELRILIX.Pfx.Document.Services.SearchService.FavouriteEntityDisplayOrder;

namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    /// <summary>
    /// Interaction logic for LeftNavigationBar.xaml
    /// </summary>
    public sealed partial class LeftNavigationBar : UserControl, ILeftNavigationBar
    {
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void radTreeViewClients_Expanded(object sender, RadRoutedEventArgs e)
        {
            try
            {
                UIEntityFolderDetail uiFolderDetail;
                // Starts empty so that when the expanded node is neither a client nor a folder
                // detail, SelectFolderDuringLoad receives an empty list.
                List<UIEntityFolderDetail> loopedCollection = new List<UIEntityFolderDetail>();

                if (e.OriginalSource == null)
                    return;

                RadTreeViewItem item = e.OriginalSource as RadTreeViewItem;

                // A top-level node carries a client entity and a nested node carries a folder
                // detail; the two casts tell which kind was expanded.
                StaffClientFolderEntity treeViewClient = item.Item as StaffClientFolderEntity;
                uiFolderDetail = item.Item as UIEntityFolderDetail;

                if (treeViewClient != null)
                {
                    // The presenter is called on every client expand, and the result is kept on
                    // the client so folder expands below can reuse it without another call.
                    treeViewClient.UIEntityFolderDetailList = _presenter.GetEntityFolderList(_firmIntID, MELRILIX.Pfx.Document.Services.ClientService.EntityType.Client, treeViewClient.EntityIntID, treeViewClient.OfficeGuid,
                        treeViewClient.BusinessUnitGuid, treeViewClient.UniqueGuid, treeViewClient.Name, treeViewClient.EntityGuid);

                    loopedCollection = treeViewClient.UIEntityFolderDetailList;

                    //If only Primary folder is retrieved
                    if (treeViewClient.UIEntityFolderDetailList.Count == 1 && treeViewClient.UIEntityFolderDetailList.Any(x => x.StorageAreaType == StorageType.Primary))
                    {
                        // With only a primary storage area, its level-1 folders become the
                        // client's direct children and the storage-area node itself is not shown.
                        // For example, a primary entry holding folders at levels 1 and 2 shows
                        // only the level-1 ones here.
                        UIEntityFolderDetail folderDetail = treeViewClient.UIEntityFolderDetailList
                                                            .Where(x => x.StorageAreaType == StorageType.Primary)
                                                            .FirstOrDefault();

                        item.ItemsSource = folderDetail.UIEntityFolderDetailList
                                            .Where(x => x.FolderLevel == 1)
                                            .ToList();
                    }

                    //If ONLY primary and personal folders returned
                    else if (treeViewClient.UIEntityFolderDetailList.Count == 2
                        && treeViewClient.UIEntityFolderDetailList.Any(x => x.Type == UIEntityFolderDetailType.PersonalFolder))
                    {
                        // With exactly two entries, one of them personal, the primary area's
                        // level-1 folders are shown with the personal folder node appended after
                        // them.
                        UIEntityFolderDetail folderDetail = treeViewClient.UIEntityFolderDetailList.Where(x => x.StorageAreaType == StorageType.Primary).FirstOrDefault();
                        UIEntityFolderDetail personalFolder = treeViewClient.UIEntityFolderDetailList.Where(x => x.Type == UIEntityFolderDetailType.PersonalFolder).FirstOrDefault();
                        List<UIEntityFolderDetail> folderdetailCollection = folderDetail.UIEntityFolderDetailList.Where(x => x.FolderLevel == 1).ToList();
                        folderdetailCollection.Add(personalFolder);

                        item.ItemsSource = folderdetailCollection;
                    }
                    else
                    {
                        // In every other case the level-0 entries, the storage-area nodes, are
                        // shown. Each of them expands through the folder-detail branch below.
                        item.ItemsSource = treeViewClient.UIEntityFolderDetailList
                                            .Where(x => x.FolderLevel == 0)
                                            .ToList();
                    }
                }
                else if (uiFolderDetail != null)
                {
                    // The cast expects the client tree's source to be a List of
                    // StaffClientFolderEntity. First throws when no client matches ClientIntID,
                    // and that exception ends in the general catch.
                    IList<StaffClientFolderEntity> items = (List<StaffClientFolderEntity>)radTreeViewClients.Items.SourceCollection;
                    StaffClientFolderEntity staffClientFolder = items.Where(clientFolder => clientFolder.EntityIntID == uiFolderDetail.ClientIntID).First();
                    loopedCollection = staffClientFolder.UIEntityFolderDetailList;

                    // A level-0 storage-area node shows its own level-1 folders.
                    if (uiFolderDetail.FolderLevel == 0)
                    {
                        item.ItemsSource = uiFolderDetail.UIEntityFolderDetailList.Where(x => x.FolderLevel == 1).ToList();
                    }
                    else
                    {
                        // For a deeper folder, the storage-area entry with the same storage type
                        // and folder type is found in the client's stored list. Its folders whose
                        // ParentFolderGUID equals this node's FolderTemplateDetailGUID become the
                        // children. This result stays a lazy sequence rather than a list.
                        UIEntityFolderDetail folder = staffClientFolder.UIEntityFolderDetailList
                                                        .Where(x => x.StorageAreaType == uiFolderDetail.StorageAreaType && x.Type == uiFolderDetail.Type)
                                                        .FirstOrDefault();

                        item.ItemsSource = folder.UIEntityFolderDetailList.Where(x => x.ParentFolderGUID == uiFolderDetail.FolderTemplateDetailGUID); 
                    }
                }

                // When the expand came from loading, the saved folder is parsed with new Guid and
                // looked for in the client's folder list and the expanded item. A malformed saved
                // string throws FormatException, which the general catch reports.
                if (expandCallFromLoad)
                {
                    if (documentCentralSettings.SelectedFolderGuids != "00000000-0000-0000-0000-000000000000")
                    {
                        SelectFolderDuringLoad(loopedCollection, new Guid(documentCentralSettings.SelectedFolderGuids), item);
                    }
                }
            }
            catch (DocumentUIException dex)
            {
                // A DocumentUIException is passed whole to the error display, while any other
                // exception below shows only its message text.
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, dex);
            }
            catch (Exception exception)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, exception.Message);
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void radTreeViewFirm_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // This call sits outside the try, so its exceptions are not handled here, and it runs
            // even when nothing was added to the selection.
            MultipleFolderSelectionHandling(sender, e, FavouriteEntityDisplayOrder.Firm);
            try
            {
                // Only the first added item is used; a change that only removes items does nothing
                // further.
                if(e.AddedItems != null && e.AddedItems.Count > 0)
                {
                    // The same kind of entity is passed as both the search-service and the
                    // file-service EntityType, along with its favourite display order.
                    this.RadTreeViewEntityItemChanged(e.AddedItems[0], EntityType.Firm, FileServices.EntityType.Firm, FavouriteEntityDisplayOrder.Firm);
                }
            }
            catch (Exception exception)
            {
                // Selection errors go through ExceptionHelper.Handle rather than the direct
                // message display used by the expand handler.
                ExceptionHelper.Handle(exception);
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void radTreeViewOffices_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Follows the firm handler's pattern with the office entity types and display order.
            MultipleFolderSelectionHandling(sender, e, FavouriteEntityDisplayOrder.Office);
            try
            {
                if (e.AddedItems != null && e.AddedItems.Count > 0)
                {
                    this.RadTreeViewEntityItemChanged(e.AddedItems[0], EntityType.Office, FileServices.EntityType.Office, FavouriteEntityDisplayOrder.Office);
                }
            }
            catch (Exception exception)
            {
                // Office selection errors are handled the same way as firm errors.
                ExceptionHelper.Handle(exception);
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void radTreeViewBusinessUnits_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Follows the same pattern for business units.
            MultipleFolderSelectionHandling(sender, e, FavouriteEntityDisplayOrder.BusinessUnit);
            try
            {
                if (e.AddedItems != null && e.AddedItems.Count > 0)
                {
                    this.RadTreeViewEntityItemChanged(e.AddedItems[0], EntityType.BusinessUnit, FileServices.EntityType.BusinessUnit, FavouriteEntityDisplayOrder.BusinessUnit);
                }
            }
            catch (Exception exception)
            {
                // Business unit selection errors are handled the same way as in the other
                // selection handlers.
                ExceptionHelper.Handle(exception);
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void radTreeViewStaff_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Follows the same pattern for staff, using the staff entity types and display order.
            MultipleFolderSelectionHandling(sender, e, FavouriteEntityDisplayOrder.Staff);
            try
            {
                if (e.AddedItems != null && e.AddedItems.Count > 0)
                {
                    this.RadTreeViewEntityItemChanged(e.AddedItems[0], EntityType.Staff, FileServices.EntityType.Staff, FavouriteEntityDisplayOrder.Staff);
                }
            }
            catch (Exception exception)
            {
                // Staff selection errors are handled the same way as in the other selection
                // handlers.
                ExceptionHelper.Handle(exception);
            }
        }
    }
}
