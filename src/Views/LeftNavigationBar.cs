#pragma warning disable 1591

namespace MELRILIX.Document.UI.DocumentCentral.Views {
    using System.Linq;
    using MELRILIX.Document.UI.Common.UIClasses;

    public sealed partial class LeftNavigationBar : System.Windows.Controls.UserControl, ILeftNavigationBar, System.IDisposable {

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void xamOutlookBarLeftNavigation_SelectedGroupChanged(object sender, System.Windows.RoutedEventArgs e) {
            RecentEntities recentEntities = null;
            try {
                this.CollapseAllSearchTextBoxes();
                MELRILIX.Document.UI.Common.UIEntities.StaffClientFolderEntity staffClientFolder = null;
                MELRILIX.Document.UI.Common.UIEntities.UIEntityFolderDetail uIEntityFolderDetails = null;
                MELRILIX.Document.UI.Common.UIEntities.OfficeFolderEntity officeFolder = null;
                MELRILIX.Document.UI.Common.UIEntities.FirmFolderEntity firmFolder = null;
                long num = 0L;
                string key = string.Empty;
                if (((Infragistics.Windows.OutlookBar.XamOutlookBar)e.OriginalSource).SelectedGroup != null) {
                    key = ((Infragistics.Windows.OutlookBar.XamOutlookBar)e.OriginalSource).SelectedGroup.Key;
                    this.UpdateGroupSearchMaskText(key);
                }
                if (key == Melrilix.Document.Ui.Resources.Common.Const_Entity_Staff) {
                    if (this.radTreeViewStaff.SelectedItem != null) {
                        staffClientFolder = this.radTreeViewStaff.SelectedItem as MELRILIX.Document.UI.Common.UIEntities.StaffClientFolderEntity;
                        if (staffClientFolder != null) {
                            this.SetSelectedEntityItem(MELRILIX.Pfx.Document.Services.SearchService.EntityType.Staff, staffClientFolder.EntityIntID, System.Guid.Empty, null, MELRILIX.Pfx.Document.Services.SearchService.FavouriteEntityDisplayOrder.Staff, MELRILIX.Pfx.Document.Services.ClientService.FolderType.None);
                        }
                        uIEntityFolderDetails = this.radTreeViewStaff.SelectedItem as MELRILIX.Document.UI.Common.UIEntities.UIEntityFolderDetail;
                        if (uIEntityFolderDetails != null) {
                            this.SetSelectedEntityItem(MELRILIX.Pfx.Document.Services.SearchService.EntityType.Staff, uIEntityFolderDetails.BaseEntityIntID, uIEntityFolderDetails.FolderTemplateDetailGUID, null, MELRILIX.Pfx.Document.Services.SearchService.FavouriteEntityDisplayOrder.Staff, uIEntityFolderDetails.FolderType);
                        }
                    }
                    else {
                        this.SetSelectedEntityItem(MELRILIX.Pfx.Document.Services.SearchService.EntityType.Staff, num, System.Guid.Empty, null, MELRILIX.Pfx.Document.Services.SearchService.FavouriteEntityDisplayOrder.Staff, MELRILIX.Pfx.Document.Services.ClientService.FolderType.None);
                    }
                    if (this.userOption.IsStaffListOptionOpen) {
                        this.expanderStaffListOptions.IsExpanded = true;
                    }
                }
                else if (key == Melrilix.Document.Ui.Resources.Common.ValueConv_Msg_Clients) {
                    if (this.radTreeViewClients.SelectedItem != null) {
                        staffClientFolder = this.radTreeViewClients.SelectedItem as MELRILIX.Document.UI.Common.UIEntities.StaffClientFolderEntity;
                        if (staffClientFolder != null) {
                            this.SetSelectedEntityItem(staffClientFolder.OfficeGuid, staffClientFolder.BusinessUnitGuid, staffClientFolder.EntityGuid, MELRILIX.Pfx.Document.Services.SearchService.EntityType.Client, staffClientFolder.EntityIntID, System.Guid.Empty, null, MELRILIX.Pfx.Document.Services.SearchService.FavouriteEntityDisplayOrder.Clients, MELRILIX.Pfx.Document.Services.ClientService.FolderType.None);
                        }
                        uIEntityFolderDetails = this.radTreeViewClients.SelectedItem as MELRILIX.Document.UI.Common.UIEntities.UIEntityFolderDetail;
                        if (uIEntityFolderDetails != null) {
                            this.SetSelectedEntityItem(uIEntityFolderDetails.OfficeGuid, uIEntityFolderDetails.BusinessUnitGuid, uIEntityFolderDetails.EntityGuid, MELRILIX.Pfx.Document.Services.SearchService.EntityType.Client, uIEntityFolderDetails.BaseEntityIntID, uIEntityFolderDetails.FolderTemplateDetailGUID, null, MELRILIX.Pfx.Document.Services.SearchService.FavouriteEntityDisplayOrder.Clients, uIEntityFolderDetails.FolderType);
                        }
                    }
                    else {
                        this.SetSelectedEntityItem(MELRILIX.Pfx.Document.Services.SearchService.EntityType.Client, num, System.Guid.Empty, null, MELRILIX.Pfx.Document.Services.SearchService.FavouriteEntityDisplayOrder.Clients, MELRILIX.Pfx.Document.Services.ClientService.FolderType.None);
                    }
                    if (this.userOption.IsClientListOptionOpen) {
                        this.expanderClientListOptions.IsExpanded = true;
                    }
                }
                else if (key == Melrilix.Document.Ui.Resources.Common.Const_NonClients) {
                    if (this.radTreeViewNonClients.SelectedItem != null) {
                        staffClientFolder = this.radTreeViewNonClients.SelectedItem as MELRILIX.Document.UI.Common.UIEntities.StaffClientFolderEntity;
                        if (staffClientFolder != null) {
                            this.SetSelectedEntityItem(staffClientFolder.OfficeGuid, staffClientFolder.BusinessUnitGuid, staffClientFolder.EntityGuid, MELRILIX.Pfx.Document.Services.SearchService.EntityType.NonClient, staffClientFolder.EntityIntID, System.Guid.Empty, null, MELRILIX.Pfx.Document.Services.SearchService.FavouriteEntityDisplayOrder.NonClients, MELRILIX.Pfx.Document.Services.ClientService.FolderType.None);
                        }
                        uIEntityFolderDetails = this.radTreeViewNonClients.SelectedItem as MELRILIX.Document.UI.Common.UIEntities.UIEntityFolderDetail;
                        if (uIEntityFolderDetails != null) {
                            this.SetSelectedEntityItem(uIEntityFolderDetails.OfficeGuid, uIEntityFolderDetails.BusinessUnitGuid, uIEntityFolderDetails.EntityGuid, MELRILIX.Pfx.Document.Services.SearchService.EntityType.NonClient, uIEntityFolderDetails.BaseEntityIntID, uIEntityFolderDetails.FolderTemplateDetailGUID, null, MELRILIX.Pfx.Document.Services.SearchService.FavouriteEntityDisplayOrder.NonClients, uIEntityFolderDetails.FolderType);
                        }
                    }
                    else {
                        this.SetSelectedEntityItem(MELRILIX.Pfx.Document.Services.SearchService.EntityType.NonClient, num, System.Guid.Empty, null, MELRILIX.Pfx.Document.Services.SearchService.FavouriteEntityDisplayOrder.NonClients, MELRILIX.Pfx.Document.Services.ClientService.FolderType.None);
                    }
                    if (this.userOption.IsNonClientListOptionOpen) {
                        this.expanderNonClientListOptions.IsExpanded = true;
                    }
                }
                else if (key == Melrilix.Document.Ui.Resources.Common.ValueConv_Msg_BusinessUnits) {
                    if (this.radTreeViewBusinessUnits.SelectedItem != null) {
                        staffClientFolder = this.radTreeViewBusinessUnits.SelectedItem as MELRILIX.Document.UI.Common.UIEntities.StaffClientFolderEntity;
                        if (staffClientFolder != null) {
                            this.SetSelectedEntityItem(MELRILIX.Pfx.Document.Services.SearchService.EntityType.BusinessUnit, staffClientFolder.BaseEntityIntID, System.Guid.Empty, null, MELRILIX.Pfx.Document.Services.SearchService.FavouriteEntityDisplayOrder.BusinessUnits, MELRILIX.Pfx.Document.Services.ClientService.FolderType.None);
                        }
                        uIEntityFolderDetails = this.radTreeViewBusinessUnits.SelectedItem as MELRILIX.Document.UI.Common.UIEntities.UIEntityFolderDetail;
                        if (uIEntityFolderDetails != null) {
                            this.SetSelectedEntityItem(MELRILIX.Pfx.Document.Services.SearchService.EntityType.BusinessUnit, uIEntityFolderDetails.BaseEntityIntID, uIEntityFolderDetails.FolderTemplateDetailGUID, null, MELRILIX.Pfx.Document.Services.SearchService.FavouriteEntityDisplayOrder.BusinessUnits, uIEntityFolderDetails.FolderType);
                        }
                    }
                    else {
                        this.SetSelectedEntityItem(MELRILIX.Pfx.Document.Services.SearchService.EntityType.BusinessUnit, num, System.Guid.Empty, null, MELRILIX.Pfx.Document.Services.SearchService.FavouriteEntityDisplayOrder.BusinessUnits, MELRILIX.Pfx.Document.Services.ClientService.FolderType.None);
                    }
                    if (this.userOption.IsBusinessUnitListOptionOpen) {
                        this.expanderBU.IsExpanded = true;
                    }
                }
                else if (key == Melrilix.Document.Ui.Resources.Common.ValueConv_Msg_Offices) {
                    if (this.radTreeViewOffices.SelectedItem != null) {
                        officeFolder = this.radTreeViewOffices.SelectedItem as MELRILIX.Document.UI.Common.UIEntities.OfficeFolderEntity;
                        if (officeFolder != null) {
                            this.SetSelectedEntityItem(MELRILIX.Pfx.Document.Services.SearchService.EntityType.Office, officeFolder.BaseEntityIntID, System.Guid.Empty, null, MELRILIX.Pfx.Document.Services.SearchService.FavouriteEntityDisplayOrder.Offices, MELRILIX.Pfx.Document.Services.ClientService.FolderType.None);
                        }
                        uIEntityFolderDetails = this.radTreeViewOffices.SelectedItem as MELRILIX.Document.UI.Common.UIEntities.UIEntityFolderDetail;
                        if (uIEntityFolderDetails != null) {
                            this.SetSelectedEntityItem(MELRILIX.Pfx.Document.Services.SearchService.EntityType.Office, uIEntityFolderDetails.BaseEntityIntID, uIEntityFolderDetails.FolderTemplateDetailGUID, null, MELRILIX.Pfx.Document.Services.SearchService.FavouriteEntityDisplayOrder.Offices, uIEntityFolderDetails.FolderType);
                        }
                    }
                    else {
                        this.SetSelectedEntityItem(MELRILIX.Pfx.Document.Services.SearchService.EntityType.Office, num, System.Guid.Empty, null, MELRILIX.Pfx.Document.Services.SearchService.FavouriteEntityDisplayOrder.Offices, MELRILIX.Pfx.Document.Services.ClientService.FolderType.None);
                    }
                }
                else if (key == Melrilix.Document.Ui.Resources.Common.Const_Entity_Firm) {
                    if (this.radTreeViewFirm.SelectedItem != null) {
                        firmFolder = this.radTreeViewFirm.SelectedItem as MELRILIX.Document.UI.Common.UIEntities.FirmFolderEntity;
                        if (firmFolder != null) {
                            this.SetSelectedEntityItem(MELRILIX.Pfx.Document.Services.SearchService.EntityType.Firm, firmFolder.BaseEntityIntID, System.Guid.Empty, null, MELRILIX.Pfx.Document.Services.SearchService.FavouriteEntityDisplayOrder.Firm, MELRILIX.Pfx.Document.Services.ClientService.FolderType.None);
                        }
                        uIEntityFolderDetails = this.radTreeViewFirm.SelectedItem as MELRILIX.Document.UI.Common.UIEntities.UIEntityFolderDetail;
                        if (uIEntityFolderDetails != null) {
                            this.SetSelectedEntityItem(MELRILIX.Pfx.Document.Services.SearchService.EntityType.Firm, uIEntityFolderDetails.BaseEntityIntID, uIEntityFolderDetails.FolderTemplateDetailGUID, null, MELRILIX.Pfx.Document.Services.SearchService.FavouriteEntityDisplayOrder.Firm, uIEntityFolderDetails.FolderType);
                        }
                    }
                    else {
                        this.SetSelectedEntityItem(MELRILIX.Pfx.Document.Services.SearchService.EntityType.Firm, num, System.Guid.Empty, null, MELRILIX.Pfx.Document.Services.SearchService.FavouriteEntityDisplayOrder.Firm, MELRILIX.Pfx.Document.Services.ClientService.FolderType.None);
                    }
                }
                if (this._presenter.WorkItem.SmartParts.Contains("DocumentRecentEntities")) {
                    recentEntities = this._presenter.WorkItem.SmartParts.Get<RecentEntities>("DocumentRecentEntities");
                }
                if (key == "Favorites") {
                    this.SetEnableDisableDeleteFavorite(true);
                    this.LoadFavorites();
                    if (recentEntities != null) {
                        this._isDragAndDropEnabledForRecentEntitiesGrid = true;
                        recentEntities.EnableDragAndDrop(true);
                    }
                }
                else {
                    this.SetEnableDisableDeleteFavorite(false);
                    if (this._isDragAndDropEnabledForRecentEntitiesGrid && recentEntities != null) {
                        this._isDragAndDropEnabledForRecentEntitiesGrid = false;
                        recentEntities.EnableDragAndDrop(false);
                    }
                }
            }
            catch (MELRILIX.Document.UI.Common.DocumentUIException ex) {
                MELRILIX.Document.UI.Common.UIClasses.ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, ex);
            }
            catch (System.Exception e1) {
                MELRILIX.Document.UI.Common.UIClasses.ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, e1.Message);
            }
        }

        private void xamOutlookBarLeftNavigation_SelectedGroupChanged_AfterCustomizationLoad(object sender, System.Windows.RoutedEventArgs e) {
            if (((Infragistics.Windows.OutlookBar.XamOutlookBar)e.OriginalSource).SelectedGroup != null) {
                string key = ((Infragistics.Windows.OutlookBar.XamOutlookBar)e.OriginalSource).SelectedGroup.Key;
                documentCentralSettings.SelectedOutlookBar = key.Equals("Non-Clients") ? (MELRILIX.Document.UI.Common.UIClasses.OutlookBarType)System.Enum.Parse(typeof(MELRILIX.Document.UI.Common.UIClasses.OutlookBarType), "NonClients", true) : (MELRILIX.Document.UI.Common.UIClasses.OutlookBarType)System.Enum.Parse(typeof(MELRILIX.Document.UI.Common.UIClasses.OutlookBarType), key.ToString(), true);
                documentCentralSettings.SelectedEntityIntID = 0L;
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void radTreeViewFirm_Expanded(object sender, Telerik.Windows.RadRoutedEventArgs e) {
            try {
                if (e.OriginalSource == null) {
                    return;
                }
                Telerik.Windows.Controls.RadTreeViewItem radTreeViewItem = e.OriginalSource as Telerik.Windows.Controls.RadTreeViewItem;
                MELRILIX.Document.UI.Common.UIEntities.FirmFolderEntity firmFolderEntity = radTreeViewItem.Item as MELRILIX.Document.UI.Common.UIEntities.FirmFolderEntity;
                MELRILIX.Document.UI.Common.UIEntities.UIEntityFolderDetail uiFolderDetail = radTreeViewItem.Item as MELRILIX.Document.UI.Common.UIEntities.UIEntityFolderDetail;
                System.Collections.Generic.List<MELRILIX.Document.UI.Common.UIEntities.UIEntityFolderDetail> allFolders = new System.Collections.Generic.List<MELRILIX.Document.UI.Common.UIEntities.UIEntityFolderDetail>();
                if (firmFolderEntity != null) {
                    firmFolderEntity.UIEntityFolderDetailList = this._presenter.GetEntityFolderList(this._firmIntID, MELRILIX.Pfx.Document.Services.ClientService.EntityType.Firm, this._firmIntID, System.Guid.Empty, System.Guid.Empty, firmFolderEntity.UniqueGuid, firmFolderEntity.FirmName, firmFolderEntity.EntityGuid);
                    allFolders = firmFolderEntity.UIEntityFolderDetailList;
                    if (firmFolderEntity.UIEntityFolderDetailList.Count == 1 && firmFolderEntity.UIEntityFolderDetailList.Any<MELRILIX.Document.UI.Common.UIEntities.UIEntityFolderDetail>(x => x.StorageAreaType == MELRILIX.Pfx.Document.Services.ClientService.StorageType.Global)) {
                        MELRILIX.Document.UI.Common.UIEntities.UIEntityFolderDetail globalStorageList = firmFolderEntity.UIEntityFolderDetailList.Where<MELRILIX.Document.UI.Common.UIEntities.UIEntityFolderDetail>(x => x.StorageAreaType == MELRILIX.Pfx.Document.Services.ClientService.StorageType.Global).FirstOrDefault<MELRILIX.Document.UI.Common.UIEntities.UIEntityFolderDetail>();
                        radTreeViewItem.ItemsSource = globalStorageList.UIEntityFolderDetailList.Where<MELRILIX.Document.UI.Common.UIEntities.UIEntityFolderDetail>(x => x.FolderLevel == 1).ToList<MELRILIX.Document.UI.Common.UIEntities.UIEntityFolderDetail>();
                    }
                    else {
                        radTreeViewItem.ItemsSource = firmFolderEntity.UIEntityFolderDetailList.Where<MELRILIX.Document.UI.Common.UIEntities.UIEntityFolderDetail>(x => x.FolderLevel == 0).ToList<MELRILIX.Document.UI.Common.UIEntities.UIEntityFolderDetail>();
                    }
                }
                else if(uiFolderDetail != null) {
                    System.Collections.Generic.List<MELRILIX.Document.UI.Common.UIEntities.FirmFolderEntity> firmSourceCollection = (System.Collections.Generic.List<MELRILIX.Document.UI.Common.UIEntities.FirmFolderEntity>)this.radTreeViewFirm.Items.SourceCollection;
                    MELRILIX.Document.UI.Common.UIEntities.FirmFolderEntity firmAllFolders = firmSourceCollection.Where<MELRILIX.Document.UI.Common.UIEntities.FirmFolderEntity>(firmFolder => firmFolder.FirmIntID == uiFolderDetail.FirmIntID).First<MELRILIX.Document.UI.Common.UIEntities.FirmFolderEntity>();
                    allFolders = firmAllFolders.UIEntityFolderDetailList;
                    if (uiFolderDetail.FolderLevel == 0) {
                        radTreeViewItem.ItemsSource = uiFolderDetail.UIEntityFolderDetailList.Where<MELRILIX.Document.UI.Common.UIEntities.UIEntityFolderDetail>(x => x.FolderLevel == 1).ToList<MELRILIX.Document.UI.Common.UIEntities.UIEntityFolderDetail>();
                    } else {
                        MELRILIX.Document.UI.Common.UIEntities.UIEntityFolderDetail globalStorageFolders = firmAllFolders.UIEntityFolderDetailList.Where<MELRILIX.Document.UI.Common.UIEntities.UIEntityFolderDetail>(x => x.StorageAreaType == uiFolderDetail.StorageAreaType).FirstOrDefault<MELRILIX.Document.UI.Common.UIEntities.UIEntityFolderDetail>();
                        radTreeViewItem.ItemsSource = globalStorageFolders.UIEntityFolderDetailList.Where<MELRILIX.Document.UI.Common.UIEntities.UIEntityFolderDetail>(x => x.ParentFolderGUID == uiFolderDetail.FolderTemplateDetailGUID);
                    }
                }
                if(expandCallFromLoad && !(documentCentralSettings.SelectedFolderGuids == "00000000-0000-0000-0000-000000000000")) {
                    SelectFolderDuringLoad(allFolders, new System.Guid(documentCentralSettings.SelectedFolderGuids), radTreeViewItem);
                }
            }
            catch (MELRILIX.Document.UI.Common.DocumentUIException ex) {
                MELRILIX.Document.UI.Common.UIClasses.ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, ex);
            }
            catch (System.Exception e1) {
                MELRILIX.Document.UI.Common.UIClasses.ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, e1.Message);
            }
        }

        void SelectFolderDuringLoad(System.Collections.Generic.List<MELRILIX.Document.UI.Common.UIEntities.UIEntityFolderDetail> allFolders, System.Guid selectedFolder, Telerik.Windows.Controls.RadTreeViewItem treeViewItem) {
            System.Collections.Generic.List<MELRILIX.Document.UI.Common.UIEntities.UIEntityFolderDetail> source = new System.Collections.Generic.List<MELRILIX.Document.UI.Common.UIEntities.UIEntityFolderDetail>();
            guidList.Add(selectedFolder);
            if (allFolders.Count > 1 && 
                allFolders[0].FolderTemplateDetailGUID.In<System.Guid>(
                    new System.Collections.Generic.List<System.Guid> { new System.Guid("33333333-3333-3333-3333-333333333333"),
                                                                       new System.Guid("44444444-4444-4444-4444-444444444444"),
                                                                       new System.Guid("55555555-5555-5555-5555-555555555555")})) {
                foreach (MELRILIX.Document.UI.Common.UIEntities.UIEntityFolderDetail folder in allFolders) {
                    source.Add(folder);
                }
                foreach (MELRILIX.Document.UI.Common.UIEntities.UIEntityFolderDetail folders in allFolders) {
                    source.AddRange(folders.UIEntityFolderDetailList);
                }
            } else {
                source = allFolders[0].UIEntityFolderDetailList;
            }
            System.Collections.Generic.List<System.Guid> folderGuids = GetTree(source, selectedFolder);
            System.Collections.Generic.IEnumerable<MELRILIX.Document.UI.Common.UIEntities.UIEntityFolderDetail> uiEntityFolderDetail = treeViewItem.ItemsSource as System.Collections.Generic.IEnumerable<MELRILIX.Document.UI.Common.UIEntities.UIEntityFolderDetail>;
            if (folderGuids != null) {
                foreach (System.Guid item in folderGuids) {
                    MELRILIX.Document.UI.Common.UIEntities.UIEntityFolderDetail uiEntity = source.FirstOrDefault<MELRILIX.Document.UI.Common.UIEntities.UIEntityFolderDetail>(u => u.FolderTemplateDetailGUID == item);
                    object curContainer = null;
                    if (uiEntity != null && uiEntityFolderDetail != null && uiEntityFolderDetail.Contains<MELRILIX.Document.UI.Common.UIEntities.UIEntityFolderDetail>(uiEntity)) {                         
                        treeViewItem.ItemContainerGenerator.StatusChanged += (s, a) => {
                            if (treeViewItem.ItemContainerGenerator.Status == System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated) {
                                curContainer = treeViewItem.ItemContainerGenerator.ContainerFromItem(uiEntity);
                                Telerik.Windows.Controls.RadTreeViewItem radTreeViewItem = (Telerik.Windows.Controls.RadTreeViewItem)treeViewItem.ItemContainerGenerator.ContainerFromItem(uiEntity);
                                if (curContainer != null) {
                                    if (uiEntity.FolderTemplateDetailGUID == selectedFolder) {
                                        if (expandCallFromLoad) {
                                            radTreeViewItem.BringIntoView();
                                            radTreeViewItem.Focus();
                                            radTreeViewItem.IsSelected = !SelectTabItem();
                                            expandCallFromLoad = false;
                                        }
                                    }
                                    else {
                                        if (expandCallFromLoad) {
                                            radTreeViewItem.BringIntoView();
                                            radTreeViewItem.IsExpanded = true;
                                        }
                                    }
                                }
                            }
                        };
                        break;
                    }
                }
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("MELRILIX.NextGen.Correctness", "NG1002:DirectRecursion", Justification="TODO: Review suppression.")]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        System.Collections.Generic.List<System.Guid> GetTree(System.Collections.Generic.List<MELRILIX.Document.UI.Common.UIEntities.UIEntityFolderDetail> allFolders, System.Guid selectedFolder) {
            foreach (MELRILIX.Document.UI.Common.UIEntities.UIEntityFolderDetail item in allFolders) {
                if (item.FolderTemplateDetailGUID == selectedFolder) {
                    if (selectedFolder != new System.Guid("00000000-0000-0000-0000-000000000000")) {
                        guidList.Add(item.ParentFolderGUID);
                        GetTree(allFolders, item.ParentFolderGUID);
                    }
                }
                if (selectedFolder == new System.Guid("00000000-0000-0000-0000-000000000000")) {
                    break;
                }
            }
            return guidList.Distinct<System.Guid>().ToList<System.Guid>();
        }
    }
}

#pragma warning restore 1591
