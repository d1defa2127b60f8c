/*
 * Builds the document central left navigation in code: an outlook bar holding nine groups (firm,
 * offices, business units, staff, clients, non-clients, saved searches, favorites and entity list
 * setting), each with its tree, list, filter box or options. InitializeComponent must run before
 * any other member here, because every layout field is created there and the expander, button,
 * menu and radio button handlers are wired as each control is made. The group Name strings set
 * there are matched as literal strings by the save, load and visibility code, so all of them must
 * stay in step. The size handler keeps the control's width and the stored setting in step,
 * OnPropertyChanged rebinds every entity tree for a new list setting, and RefreshLeftNavBar
 * resynchronizes entities and reloads only the list that matches a favourite's type.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Xml.Serialization;
using MELRILIX.CommonUIFramework.Controls;
using MELRILIX.CommonUIFramework.Infrastructure.Library.PfxCursors;
using MELRILIX.Document.UI.Common.UIClasses;
using MELRILIX.Document.UI.Common.UIEntities;
using MELRILIX.Document.UI.Common;
using MELRILIX.Document.UI.DocumentCentral.ValueConverter;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;
using MELRILIX.Pfx.Document.Services;
using ELDETEC.Axcess.Document.Services.SDK;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Automation.Peers;
using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.DataPresenter.Events;
using Infragistics.Windows.OutlookBar;
using Infragistics.Windows.Editors;
using Melrilix.ProSystemFx.Security.Authorization;
using Telerik.Windows.Controls;
using Resources = Melrilix.Document.Ui.Resources;
using SearchService = MELRILIX.Pfx.Document.Services.SearchService;
using FileService = MELRILIX.Pfx.Document.Services.FileService;
using AdminService = MELRILIX.Pfx.Document.Services.AdminService;

namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    public sealed partial class LeftNavigationBar : UserControl, ILeftNavigationBar
    {
        private static RadTreeViewItem _rightClickedItemStatic = null;
        private static bool IsPropertyInitialized = false;

        #region Layout Elements

        /// <summary>
        /// Every layout field is created in InitializeComponent rather than loaded from markup, so
        /// each one is null until that method has run; the Name given to each control there repeats
        /// its field name.
        /// </summary>
        internal PFXOutlookBar xamOutlookBarLeftNavigation;

        internal PFXOutlookBarGroup outlookBarGroupFirm;
        internal ScrollViewer scrollFirmEntity;
        internal RadTreeView radTreeViewFirm;

        internal PFXOutlookBarGroup outlookBarGroupOffice;
        internal PFXTextBlock txtCustomizeValue;
        internal ScrollViewer scrollOfficeEntity;
        internal RadTreeView radTreeViewOffices;

        /// <summary>
        /// This group's Name string, spelling included, is also written in GetOutlookBarGroupName
        /// and onOutlookBarVisibilityChanged; all three must stay identical for save, load and
        /// visibility tracking to find the group.
        /// </summary>
        internal PFXOutlookBarGroup outlookBarGroupBusinesslUnits;
        internal PFXExpander expanderBU;
        internal PFXImageButton btnRefreshBusinessUnit;
        internal PFXImageButton btnExpandAllBusinessUnit;
        internal PFXImageButton btnCollapseAllBusinessUnit;
        internal ToggleButton togglebtnBusinessUnit;
        internal Image imageBusinessUnit;
        internal Grid grdBusinessUnitFilter;
        internal PFXTextBox txtOfficeBusinessUnitFilter;
        internal Canvas entityBusinessUnitCanvas;
        internal PFXListBox listBusinessUnit;
        internal ScrollViewer scrollBusinessUnitEntity;
        internal RadTreeView radTreeViewBusinessUnits;

        internal PFXOutlookBarGroup outlookBarGroupStaff;
        internal PFXExpander expanderStaffListOptions;
        internal PFXImageButton btnRefreshStaff;
        internal PFXImageButton btnExpandAllStaff;
        internal PFXImageButton btnCollapseAllStaff;
        internal ToggleButton togglebtnStaff;
        internal Image imageStaff;
        internal Grid grdStaffFilter;
        internal PFXTextBox txtStaffFilter;
        internal Canvas entityStaffCanvas;
        internal PFXListBox listStaff;
        internal ScrollViewer scrollStaffEntity;
        internal RadTreeView radTreeViewStaff;

        internal PFXOutlookBarGroup outlookBarGroupClients;
        internal PFXExpander expanderClientListOptions;
        internal PFXImageButton btnRefreshClients;
        internal PFXImageButton btnExpandAllClients;
        internal PFXImageButton btnCollapseAllClients;
        internal ToggleButton togglebtnClients;
        internal Image imageClient;
        internal Grid grdClientFilter;
        internal PFXTextBox txtClientFilter;
        internal Canvas entityCanvas;
        internal PFXListBox listClient;
        internal ScrollViewer scrollEntity;
        internal RadTreeView radTreeViewClients;
        internal Control loadingAnimation;

        internal PFXOutlookBarGroup outlookBarGroupNonClients;
        internal PFXExpander expanderNonClientListOptions;
        internal PFXImageButton btnRefreshNonClients;
        internal PFXImageButton btnExpandAllNonClients;
        internal PFXImageButton btnCollapseAllNonClients;
        internal ToggleButton togglebtnNonClients;
        internal Image imageNonClient;
        internal Grid grdNonClientFilter;
        internal PFXTextBox txtNonClientFilter;
        internal Canvas entityNonclientCanvas;
        internal PFXListBox listNonclient;
        internal ScrollViewer scrollNonclientEntity;
        internal RadTreeView radTreeViewNonClients;

        internal PFXOutlookBarGroup outlookBarGroupSavedSearches;
        internal RadTreeView radTreeViewSavedSearch;

        internal PFXOutlookBarGroup outlookBarGroupFavorites;
        internal PFXListBox lbxFavoriteEntities;
        /// <summary>
        /// One context menu serves the whole favorites list box; its four items get their click
        /// handlers when InitializeComponent creates them.
        /// </summary>
        internal ContextMenu contextMenuForEntities;
        internal MenuItem mnuAddDcouments;
        internal MenuItem mnuViewAllFiles;
        internal MenuItem mnuRemoveFavorite;
        internal MenuItem mnuManagePortal;

        internal PFXOutlookBarGroup outlookBarGroupEntityListSetting;
        /// <summary>
        /// All four radio buttons route to EnumRadioButton_Click, and SetEntityListSetting checks
        /// one of them from the stored EntityListSetting value.
        /// </summary>
        internal RadioButton SortNameOnly;
        internal RadioButton SortNameWithID;
        internal RadioButton IDWithSortName;
        internal RadioButton IDOnly;

        #endregion

        #region Layout

        /// <summary>
        /// Builds the outlook bar with its groups, entity lists and list options.
        /// </summary>
        public void InitializeComponent()
        {
            xamOutlookBarLeftNavigation = new PFXOutlookBar { Name = "xamOutlookBarLeftNavigation" };
            xamOutlookBarLeftNavigation.SizeChanged += xamOutlookBarLeftNavigation_SizeChanged;

            //Firm
            radTreeViewFirm = new RadTreeView { Name = "radTreeViewFirm", ItemTemplate = CreateEntityTreeTemplate("FirmName", "FirmIntID") };
            scrollFirmEntity = new ScrollViewer { Name = "scrollFirmEntity", Content = radTreeViewFirm };
            outlookBarGroupFirm = CreateOutlookBarGroup("outlookBarGroupFirm", "Firm", scrollFirmEntity);

            //Offices
            txtCustomizeValue = new PFXTextBlock { Name = "txtCustomizeValue" };
            radTreeViewOffices = new RadTreeView { Name = "radTreeViewOffices", ItemTemplate = CreateEntityTreeTemplate("OfficeName", "OfficeID") };
            scrollOfficeEntity = new ScrollViewer { Name = "scrollOfficeEntity", Content = radTreeViewOffices };
            outlookBarGroupOffice = CreateOutlookBarGroup("outlookBarGroupOffice", "Offices",
                CreateStackPanel(txtCustomizeValue, scrollOfficeEntity));

            //Business Units
            btnRefreshBusinessUnit = CreateImageButton("btnRefreshBusinessUnit", btnRefreshBusinessUnit_Click);
            btnExpandAllBusinessUnit = CreateImageButton("btnExpandAllBusinessUnit", btnExpandAllBusinessUnit_Click);
            btnCollapseAllBusinessUnit = CreateImageButton("btnCollapseAllBusinessUnit", btnCollapseAllBusinessUnit_Click);
            imageBusinessUnit = new Image { Name = "imageBusinessUnit" };
            togglebtnBusinessUnit = new ToggleButton { Name = "togglebtnBusinessUnit", Content = imageBusinessUnit };
            expanderBU = CreateListOptionsExpander("expanderBU", Resources::Common.leftNav_Const_BU_List,
                btnRefreshBusinessUnit, btnExpandAllBusinessUnit, btnCollapseAllBusinessUnit, togglebtnBusinessUnit);
            txtOfficeBusinessUnitFilter = new PFXTextBox { Name = "txtOfficeBusinessUnitFilter" };
            grdBusinessUnitFilter = new Grid { Name = "grdBusinessUnitFilter" };
            grdBusinessUnitFilter.Children.Add(txtOfficeBusinessUnitFilter);
            listBusinessUnit = new PFXListBox { Name = "listBusinessUnit" };
            entityBusinessUnitCanvas = new Canvas { Name = "entityBusinessUnitCanvas" };
            entityBusinessUnitCanvas.Children.Add(listBusinessUnit);
            radTreeViewBusinessUnits = new RadTreeView { Name = "radTreeViewBusinessUnits", ItemTemplate = CreateEntityTreeTemplate("Name", "EntityID") };
            scrollBusinessUnitEntity = new ScrollViewer { Name = "scrollBusinessUnitEntity", Content = radTreeViewBusinessUnits };
            outlookBarGroupBusinesslUnits = CreateOutlookBarGroup("outlookBarGroupBusinesslUnits", "BusinessUnits",
                CreateStackPanel(expanderBU, grdBusinessUnitFilter, entityBusinessUnitCanvas, scrollBusinessUnitEntity));

            //Staff
            btnRefreshStaff = CreateImageButton("btnRefreshStaff", btnRefreshStaff_Click);
            btnExpandAllStaff = CreateImageButton("btnExpandAllStaff", btnExpandAllStaff_Click);
            btnCollapseAllStaff = CreateImageButton("btnCollapseAllStaff", btnCollapseAllStaff_Click);
            imageStaff = new Image { Name = "imageStaff" };
            togglebtnStaff = new ToggleButton { Name = "togglebtnStaff", Content = imageStaff };
            expanderStaffListOptions = CreateListOptionsExpander("expanderStaffListOptions", Resources::Common.ValueConv_Msg_StaffList,
                btnRefreshStaff, btnExpandAllStaff, btnCollapseAllStaff, togglebtnStaff);
            txtStaffFilter = new PFXTextBox { Name = "txtStaffFilter" };
            grdStaffFilter = new Grid { Name = "grdStaffFilter" };
            grdStaffFilter.Children.Add(txtStaffFilter);
            listStaff = new PFXListBox { Name = "listStaff" };
            entityStaffCanvas = new Canvas { Name = "entityStaffCanvas" };
            entityStaffCanvas.Children.Add(listStaff);
            radTreeViewStaff = new RadTreeView { Name = "radTreeViewStaff", ItemTemplate = CreateEntityTreeTemplate("Name", "EntityID") };
            scrollStaffEntity = new ScrollViewer { Name = "scrollStaffEntity", Content = radTreeViewStaff };
            outlookBarGroupStaff = CreateOutlookBarGroup("outlookBarGroupStaff", "Staff",
                CreateStackPanel(expanderStaffListOptions, grdStaffFilter, entityStaffCanvas, scrollStaffEntity));

            //Clients
            btnRefreshClients = CreateImageButton("btnRefreshClients", btnRefreshClients_Click);
            btnExpandAllClients = CreateImageButton("btnExpandAllClients", btnExpandAllClients_Click);
            btnCollapseAllClients = CreateImageButton("btnCollapseAllClients", btnCollapseAllClients_Click);
            imageClient = new Image { Name = "imageClient" };
            togglebtnClients = new ToggleButton { Name = "togglebtnClients", Content = imageClient };
            expanderClientListOptions = CreateListOptionsExpander("expanderClientListOptions", Resources::Common.ValueConv_Msg_ClientList,
                btnRefreshClients, btnExpandAllClients, btnCollapseAllClients, togglebtnClients);
            txtClientFilter = new PFXTextBox { Name = "txtClientFilter" };
            grdClientFilter = new Grid { Name = "grdClientFilter" };
            grdClientFilter.Children.Add(txtClientFilter);
            listClient = new PFXListBox { Name = "listClient" };
            entityCanvas = new Canvas { Name = "entityCanvas" };
            entityCanvas.Children.Add(listClient);
            radTreeViewClients = new RadTreeView { Name = "radTreeViewClients", ItemTemplate = CreateEntityTreeTemplate("Name", "EntityID") };
            scrollEntity = new ScrollViewer { Name = "scrollEntity", Content = radTreeViewClients };
            loadingAnimation = new Control { Name = "loadingAnimation" };
            outlookBarGroupClients = CreateOutlookBarGroup("outlookBarGroupClients", "Clients",
                CreateStackPanel(expanderClientListOptions, grdClientFilter, entityCanvas, scrollEntity, loadingAnimation));

            //Non-Clients
            btnRefreshNonClients = CreateImageButton("btnRefreshNonClients", btnRefreshNonClients_Click);
            btnExpandAllNonClients = CreateImageButton("btnExpandAllNonClients", btnExpandAllNonClients_Click);
            btnCollapseAllNonClients = CreateImageButton("btnCollapseAllNonClients", btnCollapseAllNonClients_Click);
            imageNonClient = new Image { Name = "imageNonClient" };
            togglebtnNonClients = new ToggleButton { Name = "togglebtnNonClients", Content = imageNonClient };
            expanderNonClientListOptions = CreateListOptionsExpander("expanderNonClientListOptions", Resources::Common.ValueConv_Msg_NonclientList,
                btnRefreshNonClients, btnExpandAllNonClients, btnCollapseAllNonClients, togglebtnNonClients);
            txtNonClientFilter = new PFXTextBox { Name = "txtNonClientFilter" };
            grdNonClientFilter = new Grid { Name = "grdNonClientFilter" };
            grdNonClientFilter.Children.Add(txtNonClientFilter);
            listNonclient = new PFXListBox { Name = "listNonclient" };
            entityNonclientCanvas = new Canvas { Name = "entityNonclientCanvas" };
            entityNonclientCanvas.Children.Add(listNonclient);
            radTreeViewNonClients = new RadTreeView { Name = "radTreeViewNonClients", ItemTemplate = CreateEntityTreeTemplate("Name", "EntityID") };
            scrollNonclientEntity = new ScrollViewer { Name = "scrollNonclientEntity", Content = radTreeViewNonClients };
            outlookBarGroupNonClients = CreateOutlookBarGroup("outlookBarGroupNonClients", "Non-Clients",
                CreateStackPanel(expanderNonClientListOptions, grdNonClientFilter, entityNonclientCanvas, scrollNonclientEntity));

            //Saved Searches
            radTreeViewSavedSearch = new RadTreeView { Name = "radTreeViewSavedSearch", DisplayMemberPath = "Name" };
            outlookBarGroupSavedSearches = CreateOutlookBarGroup("outlookBarGroupSavedSearches", "SavedSearches", radTreeViewSavedSearch);

            //Favorites
            mnuAddDcouments = CreateMenuItem("mnuAddDcouments", mnuAddDcouments_Click);
            mnuViewAllFiles = CreateMenuItem("mnuViewAllFiles", mnuViewFiles_Click);
            mnuRemoveFavorite = CreateMenuItem("mnuRemoveFavorite", mnuRemoveFavorite_Click);
            mnuManagePortal = CreateMenuItem("mnuManagePortal", mnuManagePortal_Click);
            contextMenuForEntities = new ContextMenu { Name = "contextMenuForEntities" };
            contextMenuForEntities.Items.Add(mnuAddDcouments);
            contextMenuForEntities.Items.Add(mnuViewAllFiles);
            contextMenuForEntities.Items.Add(mnuRemoveFavorite);
            contextMenuForEntities.Items.Add(mnuManagePortal);
            lbxFavoriteEntities = new PFXListBox { Name = "lbxFavoriteEntities", ContextMenu = contextMenuForEntities, DisplayMemberPath = "EntityDisplayName" };
            outlookBarGroupFavorites = CreateOutlookBarGroup("outlookBarGroupFavorites", "Favorites", lbxFavoriteEntities);

            //Entity List Setting
            SortNameOnly = CreateEntityListRadioButton("SortNameOnly");
            SortNameWithID = CreateEntityListRadioButton("SortNameWithID");
            IDWithSortName = CreateEntityListRadioButton("IDWithSortName");
            IDOnly = CreateEntityListRadioButton("IDOnly");
            outlookBarGroupEntityListSetting = CreateOutlookBarGroup("outlookBarGroupEntityListSetting", "EntityListSetting",
                CreateStackPanel(SortNameOnly, SortNameWithID, IDWithSortName, IDOnly));

            xamOutlookBarLeftNavigation.Groups.Add(outlookBarGroupFirm);
            xamOutlookBarLeftNavigation.Groups.Add(outlookBarGroupOffice);
            xamOutlookBarLeftNavigation.Groups.Add(outlookBarGroupBusinesslUnits);
            xamOutlookBarLeftNavigation.Groups.Add(outlookBarGroupStaff);
            xamOutlookBarLeftNavigation.Groups.Add(outlookBarGroupClients);
            xamOutlookBarLeftNavigation.Groups.Add(outlookBarGroupNonClients);
            xamOutlookBarLeftNavigation.Groups.Add(outlookBarGroupSavedSearches);
            xamOutlookBarLeftNavigation.Groups.Add(outlookBarGroupFavorites);
            xamOutlookBarLeftNavigation.Groups.Add(outlookBarGroupEntityListSetting);

            Content = xamOutlookBarLeftNavigation;
        }

        /// <summary>
        /// Key is the short group identifier, such as "Firm" or "Non-Clients", that
        /// SaveXamOutLookBarCustomizations turns back into the Name through GetOutlookBarGroupName.
        /// </summary>
        private static PFXOutlookBarGroup CreateOutlookBarGroup(string name, string key, object content)
        {
            return new PFXOutlookBarGroup { Name = name, Key = key, Content = content };
        }

        /// <summary>
        /// Children are stacked top to bottom in argument order, which gives each entity group its
        /// layout: options expander, filter box, list canvas, tree and, for clients, the loading
        /// animation.
        /// </summary>
        private static StackPanel CreateStackPanel(params UIElement[] children)
        {
            StackPanel panel = new StackPanel();
            foreach (UIElement child in children)
            {
                panel.Children.Add(child);
            }
            return panel;
        }

        /// <summary>
        /// Each refresh, expand-all and collapse-all button gets its handler here at creation, so
        /// nothing else has to wire it after InitializeComponent.
        /// </summary>
        private static PFXImageButton CreateImageButton(string name, RoutedEventHandler click)
        {
            PFXImageButton button = new PFXImageButton { Name = name };
            button.Click += click;
            return button;
        }

        private static MenuItem CreateMenuItem(string name, RoutedEventHandler click)
        {
            MenuItem menuItem = new MenuItem { Name = name };
            menuItem.Click += click;
            return menuItem;
        }

        private PFXExpander CreateListOptionsExpander(string name, string tag, params UIElement[] options)
        {
            // Tag carries the resource text that PFXExpander_Collapsed compares against to pick
            // the list option to store, so each expander needs a distinct Tag; the options are
            // stacked in the order passed: refresh, expand all, collapse all, toggle.
            PFXExpander expander = new PFXExpander { Name = name, Tag = tag, Content = CreateStackPanel(options) };
            expander.Collapsed += PFXExpander_Collapsed;
            expander.Expanded += PFXExpander_Expanded;
            return expander;
        }

        private RadioButton CreateEntityListRadioButton(string name)
        {
            RadioButton radioButton = new RadioButton { Name = name };
            radioButton.Click += EnumRadioButton_Click;
            return radioButton;
        }

        /// <summary>
        /// An entity tree's nodes: the text from EntityNameConvertor (name, number, this bar), the children from the
        /// folder list that the tree's Expanded handler fills. Folder nodes show their name and their own folders.
        /// </summary>
        private HierarchicalDataTemplate CreateEntityTreeTemplate(string namePath, string numberPath)
        {
            MultiBinding text = new MultiBinding { Converter = new EntityNameConvertor() };
            text.Bindings.Add(new Binding(namePath));
            text.Bindings.Add(new Binding(numberPath));
            // A binding with a Source and no Path yields the source object itself, so the
            // converter's third value is this control instance rather than a property of the data
            // item.
            text.Bindings.Add(new Binding { Source = this });
            HierarchicalDataTemplate folderTemplate = new HierarchicalDataTemplate { VisualTree = CreateTextBlock(new Binding("Name")), ItemsSource = new Binding("UIEntityFolderDetailList") };
            return new HierarchicalDataTemplate { VisualTree = CreateTextBlock(text), ItemsSource = new Binding("UIEntityFolderDetailList"), ItemTemplate = folderTemplate };
        }

        private static FrameworkElementFactory CreateTextBlock(BindingBase text)
        {
            FrameworkElementFactory textBlock = new FrameworkElementFactory(typeof(TextBlock));
            textBlock.SetBinding(TextBlock.TextProperty, text);
            return textBlock;
        }

        #endregion

        private void PFXExpander_Collapsed(object sender, RoutedEventArgs e)
        {
            var expander = sender as PFXExpander;
            // Tag is compared with the same resource strings used when the expander was built,
            // tried in the order clients, staff, non-clients, business units. For example,
            // collapsing expanderStaffListOptions, whose Tag is ValueConv_Msg_StaffList, stores
            // OpenStaff as false. A Tag that matches none of the four leaves the list options
            // untouched.
            if (expander.Tag as string == Resources::Common.ValueConv_Msg_ClientList)
            {
                userOption.UpdateListOption(AdminService.ListOptionState.OpenClient, false);
            }
            else if (expander.Tag as string == Resources::Common.ValueConv_Msg_StaffList)
            {
                userOption.UpdateListOption(AdminService.ListOptionState.OpenStaff, false);
            }

            else if (expander.Tag as string == Resources::Common.ValueConv_Msg_NonclientList)
            {
                userOption.UpdateListOption(AdminService.ListOptionState.OpenNonClient, false);
            }

            else if (expander.Tag as string == Resources::Common.leftNav_Const_BU_List)
            {
                userOption.UpdateListOption(AdminService.ListOptionState.OpenBU, false);
            }
        }
        /// <summary>
        /// Keeps the width of the left navigation in step with the outlook bar and
        /// remembers it in the document central settings.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2242:Test for NaN correctly", Justification = "TODO: Review suppression.")]
        private void xamOutlookBarLeftNavigation_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (Width == Double.NaN)
                return;
            // Any width other than 200 counts as a chosen width: it is stored and applied to the
            // control. For example, dragging the bar to 260 stores 260 and sets Width to 260.
            if (e.NewSize.Width != 200)
            {
                documentCentralSettings.LeftNavWidthInPixel = e.NewSize.Width;
                Width = documentCentralSettings.LeftNavWidthInPixel;
            }
            else
            {
                // At exactly 200, a change from 0 (first layout) or from 200 lets a stored width
                // that is positive and not 200 win. Previous 0, new 200 and stored 260 give a
                // Width of 260. Any other case, such as growing from a narrower width to 200,
                // keeps 200 and stores it.
                if ((e.PreviousSize.Width == 0 || e.PreviousSize.Width == 200) && documentCentralSettings.LeftNavWidthInPixel > 0 && documentCentralSettings.LeftNavWidthInPixel != 200)
                {
                    Width = documentCentralSettings.LeftNavWidthInPixel;
                }
                else
                {
                    Width = e.NewSize.Width;
                    documentCentralSettings.LeftNavWidthInPixel = Width;
                }
            }
        }
        #region Overloaded Methods

        /// <summary>
        /// When the navbar is expanding setting the width of the Documentcentral navigation bar
        /// </summary>
        private void xamOutlookBarLeftNavigation_NavigationPaneExpanding(object sender, Infragistics.Windows.OutlookBar.Events.OutlookBarCancelableRoutedEventArgs e)
        {
            // Fixing the bar at 200 means the size change that follows takes the 200 branch of
            // xamOutlookBarLeftNavigation_SizeChanged, which chooses between restoring the stored
            // width and keeping 200.
            xamOutlookBarLeftNavigation.Width = 200;
        }
        #endregion

        #region Save Customizations
        /// <summary>
        /// Save XamOutlookBar Customizations, Group Order and isSelectd
        /// Returns : Serialized Left Navigation customizations
        /// </summary>
        public string SaveXamOutLookBarCustomizations()
        {
            //Business Entity creation for saving.
            PFXOutlookCustomization outlookCustomization = new PFXOutlookCustomization();
            // Width is the control's own width, which the size handler keeps equal to the stored
            // setting; NavigationMaxGroups records the bar's NavigationAreaMaxGroups so that
            // LoadCustomizations can put it back.
            outlookCustomization.Name = this.Name;
            outlookCustomization.Width = this.Width;
            outlookCustomization.NavigationMaxGroups = xamOutlookBarLeftNavigation.NavigationAreaMaxGroups;
            outlookCustomization.OutlookGroups = new List<PFXOutlookGroupCustomization>();

            // Groups are walked in their current display order, so the saved list records any
            // reordering; this is the order LoadCustomizations restores.
            foreach (PFXOutlookBarGroup group in xamOutlookBarLeftNavigation.Groups)
            {
                PFXOutlookGroupCustomization outlookGroupCustomization = new PFXOutlookGroupCustomization();
                // The stored name is derived from Key, not read from Name. A key missing from
                // GetOutlookBarGroupName is saved as an empty name, which no group matches on
                // load.
                outlookGroupCustomization.Name = GetOutlookBarGroupName(group.Key);
                outlookGroupCustomization.IsSelected = group.IsSelected;
                outlookCustomization.OutlookGroups.Add(outlookGroupCustomization);
            }
            // The runtime type passed here is PFXOutlookCustomization, the same type
            // LoadCustomizations gives when it deserializes.
            return Utility.XMLSerialize(outlookCustomization, outlookCustomization.GetType());
        }
        /// <summary>
        /// Remembers the visibility of an outlook bar group in the document central settings.
        /// </summary>
        public static void onOutlookBarVisibilityChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            // While the static isLoadVisibilityChanged flag is set, visibility changes are not
            // written to the settings at all.
            if (isLoadVisibilityChanged)
                return;

            OutlookBarGroup outlookBarGroup = o as OutlookBarGroup;

            if (outlookBarGroup != null)
            {
                // Matches on the group's Name as set in InitializeComponent, and a group whose
                // name is not listed is ignored. Being static, the handler writes only to the
                // shared documentCentralSettings, not to any one bar instance.
                switch (outlookBarGroup.Name)
                {
                    case "outlookBarGroupFirm":
                        documentCentralSettings.OutlookBarFirmVisibility = outlookBarGroup.Visibility;

                        break;
                    case "outlookBarGroupStaff":
                        documentCentralSettings.OutlookBarStaffVisibility = outlookBarGroup.Visibility;

                        break;
                    case "outlookBarGroupClients":
                        documentCentralSettings.OutlookBarClientVisibility = outlookBarGroup.Visibility;

                        break;
                    case "outlookBarGroupNonClients":
                        documentCentralSettings.OutlookBarNonclientVisibility = outlookBarGroup.Visibility;

                        break;
                    case "outlookBarGroupBusinesslUnits":
                        documentCentralSettings.OutlookBarBuVisibility = outlookBarGroup.Visibility;

                        break;

                    case "outlookBarGroupOffice":
                        documentCentralSettings.OutlookBarOfficesVisibility = outlookBarGroup.Visibility;

                        break;
                    case "outlookBarGroupSavedSearches":
                        documentCentralSettings.OutlookBarSavedSearchVisibility = outlookBarGroup.Visibility;

                        break;
                    case "outlookBarGroupFavorites":
                        documentCentralSettings.OutlookBarFavoritesVisibility = outlookBarGroup.Visibility;

                        break;
                    case "outlookBarGroupEntityListSetting":
                        documentCentralSettings.OutlookBarEntityListSettingVisibility = outlookBarGroup.Visibility;

                        break;

                }
            }

        }
        /// <summary>
        /// Get the outlook bar group name for the passed key
        /// </summary>
        private string GetOutlookBarGroupName(string key)
        {
            // Inverse of the keys given in InitializeComponent; for example "Non-Clients" gives
            // "outlookBarGroupNonClients".
            switch (key)
            {
                case "Firm":
                    return "outlookBarGroupFirm";
                case "Staff":
                    return "outlookBarGroupStaff";
                case "Clients":
                    return "outlookBarGroupClients";
                case "Non-Clients":
                    return "outlookBarGroupNonClients";
                case "BusinessUnits":
                    return "outlookBarGroupBusinesslUnits";
                case "Offices":
                    return "outlookBarGroupOffice";
                case "SavedSearches":
                    return "outlookBarGroupSavedSearches";
                case "Favorites":
                    return "outlookBarGroupFavorites";
                case "EntityListSetting":
                    return "outlookBarGroupEntityListSetting";
            }
            // Any other key, including null, falls through the switch and yields an empty string.
            return "";
        }
        #endregion

        #region Load Customizations
        /// <summary>
        /// Load Customization of XamOutlookBar if not null or empty.
        /// </summary>
        public void LoadCustomizations(string value)
        {
            // Null or empty input leaves the bar exactly as InitializeComponent built it.
            if (!String.IsNullOrEmpty(value))
            {
                PFXOutlookCustomization outlookCustomization = new PFXOutlookCustomization();
                outlookCustomization = Utility.XMLDeSerialize(value, typeof(PFXOutlookCustomization)) as PFXOutlookCustomization;
                // A null result, or an object that is not a PFXOutlookCustomization, leaves width,
                // group count and order unchanged.
                if (outlookCustomization != null)
                {
                    this.xamOutlookBarLeftNavigation.Width = outlookCustomization.Width;
                    this.xamOutlookBarLeftNavigation.NavigationAreaMaxGroups = outlookCustomization.NavigationMaxGroups;

                    // For each saved position i, the group with the same Name is moved to index i.
                    // With saved order [Clients, Firm] and Clients at index 4, i = 0 moves Clients
                    // to 0 and pushes Firm to 1, then i = 1 finds Firm at 1 and moves it in place.
                    // Saved names that match no group are skipped, and groups absent from the
                    // saved data end up after the matched ones.
                    for (int i = 0; i < outlookCustomization.OutlookGroups.Count; i++)
                    {
                        for (int j = 0; j < this.xamOutlookBarLeftNavigation.Groups.Count; j++)
                        {
                            if (outlookCustomization.OutlookGroups[i].Name == this.xamOutlookBarLeftNavigation.Groups[j].Name)
                            {
                                this.xamOutlookBarLeftNavigation.Groups.Move(j, i);
                                this.xamOutlookBarLeftNavigation.Groups[i].Name = outlookCustomization.OutlookGroups[i].Name;
                                // Besides its position, IsSelected is the only state restored for
                                // each group.
                                this.xamOutlookBarLeftNavigation.Groups[i].IsSelected = outlookCustomization.OutlookGroups[i].IsSelected;
                            }
                        }
                    }
                }
            }
        }
        #endregion

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void OnPropertyChanged(string name)
        {
            try
            {
                // Options is written to the settings before any rebinding, so the choice is kept
                // even if a rebind below fails. The four folder lists are then rebound through
                // BindLeftNavEntities, each with its own result type.
                documentCentralSettings.EntityListSetting = Options;

                BindLeftNavEntities(_clientFolderList, FileService.ResultType.ClientFoldersAndFiles);

                BindLeftNavEntities(_businessUnitsList, FileService.ResultType.BusinessUnitFoldersAndFiles);

                BindLeftNavEntities(_staffFolderList, FileService.ResultType.StaffFoldersAndFiles);

                BindLeftNavEntities(_nonClientFolderList, FileService.ResultType.NonClientFoldersAndFiles);

                //To Bind Firm Entity list.
                radTreeViewFirm.ItemsSource = null;
                // Clearing ItemsSource and then assigning a new list rebuilds the firm tree,
                // sorted by the text GetEntityDisplayName returns for each firm's name and
                // FirmIntID.
                radTreeViewFirm.ItemsSource = _firmDetails.OrderBy(c => GetEntityDisplayName(c.FirmName, c.FirmIntID.ToString())).ToList();

                //To Bind Office Entity list.
                radTreeViewOffices.ItemsSource = null;
                // Office lists are sorted the same way; OfficeID is passed as it is, while
                // FirmIntID above is converted to a string first.
                radTreeViewOffices.ItemsSource = _officeFolderList.OrderBy(c => GetEntityDisplayName(c.OfficeName, c.OfficeID)).ToList();

            }
            catch (Exception ex)
            {
                // Failures are only written to debug output, so trees rebound before the failure
                // show the new setting while later ones keep their old contents.
                Debug.WriteLine(ex.Message);
            }
        }

        private void SetEntityListSetting()
        {
            Options = documentCentralSettings.EntityListSetting;
            // IDAndDisplayName checks IDWithSortName and DisplayNameAndId checks SortNameWithID. A
            // value outside these four leaves every radio button as it was.
            switch (Options)
            {
                case EntityListSetting.IDOnly:
                    IDOnly.IsChecked = true;
                    break;
                case EntityListSetting.IDAndDisplayName:
                    IDWithSortName.IsChecked = true;
                    break;
                case EntityListSetting.DisplayNameOnly:
                    SortNameOnly.IsChecked = true;
                    break;
                case EntityListSetting.DisplayNameAndId:
                    SortNameWithID.IsChecked = true;
                    break;
            }
        }


        #region Leftnav Refresh Process

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal void RefreshLeftNavBar(SearchService.FavouriteEntity favouriteEntity)
        {
            try
            {
                // The cursor manager spans both synchronization and rebinding. Any exception that
                // escapes either reaches the outer handlers, which show an error titled with
                // Central_Title.
                using (new PfxCursorManager())
                {
                    try
                    {
                        // A failed SynchronizeEntities is reported but does not stop the refresh;
                        // the incremental sync and the rebinding below still run.
                        using (AdminService.AdminServiceClient adminClient = new AdminService.AdminServiceClient())
                        {
                            adminClient.SynchronizeEntities();
                        }
                    }
                    catch (DocumentUIException documentUiException)
                    {
                        ExceptionHelper.DisplayErrorMessage(Resources::Central.Central_Title, documentUiException);
                    }
                    catch (Exception exception)
                    {

                        ExceptionHelper.Handle(exception);
                    }
                    // Runs for every favourite type, including types for which no list is reloaded
                    // below.
                    EntityHelper.DoIncrementalSync(_firmIntID);

                    // Only the list matching the favourite's entity type is reloaded from the
                    // presenter, and the other lists keep their current data. A null
                    // favouriteEntity throws here and is caught by the outer Exception handler.
                    if (favouriteEntity.EntityType == SearchService.EntityType.ClientFile)
                    {
                        _clientFolderList = Presenter.GetRecentlyAccessedClientsStaffs(FileService.ResultType.ClientFoldersAndFiles);

                        BindLeftNavEntities(_clientFolderList, FileService.ResultType.ClientFoldersAndFiles);
                    }
                    else if (favouriteEntity.EntityType == SearchService.EntityType.StaffFile)
                    {
                        _staffFolderList = Presenter.GetRecentlyAccessedClientsStaffs(FileService.ResultType.StaffFoldersAndFiles);

                        BindLeftNavEntities(_staffFolderList, FileService.ResultType.StaffFoldersAndFiles);
                    }
                    else if (favouriteEntity.EntityType == SearchService.EntityType.BusinessUnitFile)
                    {
                        _businessUnitsList = Presenter.GetRecentlyAccessedClientsStaffs(FileService.ResultType.BusinessUnitFoldersAndFiles);

                        foreach (var item in _businessUnitsList)
                        {
                            // Each recently accessed business unit takes its display name from the
                            // complete list when BusinessUnitIntID equals its EntityIntID; without
                            // a match it keeps the name it came with.
                            var businessUnit = _businessUnitsListComplete.Where(x => x.BusinessUnitIntID == item.EntityIntID).FirstOrDefault();
                            item.Name = businessUnit == null ? item.Name : businessUnit.BusinessUnitDisplayName;
                        }

                        BindLeftNavEntities(_businessUnitsList, FileService.ResultType.BusinessUnitFoldersAndFiles);
                    }

                    else if (favouriteEntity.EntityType == SearchService.EntityType.NonClientFile)
                    {
                        _nonClientFolderList = Presenter.GetRecentlyAccessedClientsStaffs(FileService.ResultType.NonClientFoldersAndFiles);

                        BindLeftNavEntities(_nonClientFolderList, FileService.ResultType.NonClientFoldersAndFiles);
                    }

                }
            }
            catch (DocumentUIException documentUiException)
            {
                ExceptionHelper.DisplayErrorMessage(Resources::Central.Central_Title, documentUiException);
            }
            catch (Exception exception)
            {

                // Here other exceptions show only their message, unlike the inner handler, which
                // passes them to ExceptionHelper.Handle.
                ExceptionHelper.DisplayErrorMessage(Resources::Central.Central_Title, exception.Message);
            }

        }
        #endregion
    }
}
