/*
 * Builds the data for a navigation tree of firm, offices, business units, recent clients and
 * staff, and each entity's folders. It also handles what users do from that tree: selecting,
 * opening favourites, running saved searches and dropping or adding files. Folder data comes from
 * admin, client, search and document service clients. It is turned into UI folder entities whose
 * parent links use ParentFolderGUID values, some of them fixed GUIDs. Selection changes go out as
 * global EventBroker publications, and the selected folder GUIDs are kept in a static
 * comma-separated string. Most service-backed methods catch every exception, report it and return
 * an empty list, null or an empty string instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Text;
using System.Windows;
using MELRILIX.CommonUIFramework.Infrastructure.Interface;
using MELRILIX.Pfx.Document.BusinessEntities;
using MELRILIX.Pfx.Document.Services;
using MELRILIX.Pfx.Document.Services.AdminService;
using MELRILIX.Pfx.Document.Services.ClientService;
using MELRILIX.Pfx.Document.Services.FileService;
using MELRILIX.Pfx.Document.Services.SearchService;
using FileEntityType = MELRILIX.Pfx.Document.Services.FileService.EntityType;

using MELRILIX.Document.UI.Common;
using MELRILIX.Document.UI.Common.UIClasses;
using MELRILIX.Document.UI.Common.UIEntities;
using MELRILIX.Document.UI.DocumentCentral.Interface.Services;
using MELRILIX.Document.UI.Layout.Interface.Services;
using Const = Melrilix.Document.Ui.Resources.Common;
using MELRILIX.Document.UI.Common.Main;
using static Melrilix.Document.Ui.Resources.Central;
using Melrilix.ProSystemFx.Security;
using Melrilix.ProSystemFx.Security.Authorization;
using Permissions = Melrilix.ProSystemFx.Security.Authorization.Permissions;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Utility;
using System.Globalization;
using System.Linq;
using static Melrilix.Document.Ui.Resources.Plugin;
using MELRILIX.Document.UI.DocumentCentral.Interface;
using MELRILIX.Document.UI.DocumentCentral.Interface.Entities;
using MELRILIX.Document.UI.DocumentCentral.UIClasses;
using DefaultMetadata = MELRILIX.Document.UI.DocumentCentral.Interface.Entities.DefaultMetadata;
using ClientService = MELRILIX.Pfx.Document.Services.ClientService;
using SearchService = MELRILIX.Pfx.Document.Services.SearchService;
using Common = MELRILIX.Document.UI.Common.Main;
using ELDETEC.Axcess.Document.Common.Models;
namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    /// <summary>
    /// Presenter for the ILeftNavigationBar view. It uses View, WorkItem and CloseView, which are
    /// not declared in this class, so a method that reads them only works once the presenter is
    /// attached to its view and work item.
    /// </summary>
    public class LeftNavigationBarPresenter : Presenter<ILeftNavigationBar>
    {
        /// <summary>
        /// WPF pack URI for the icon that GetFirm puts on the single firm node.
        /// </summary>
        private string _firmImage = "pack://application:,,,/MELRILIX.CommonUIFramework.Controls.Resources;component/Images/firm_lists_16.png";
        /// <summary>
        /// Pack URI for the icon that GetOffices puts on every office node.
        /// </summary>
        private string _officeImage = "pack://application:,,,/MELRILIX.CommonUIFramework.Controls.Resources;component/Images/home_or_office_16.png";

        /// <summary>
        /// Pack URI for the business-unit icon. GetBusinessUnits, GetRecentlyAccessedClientsStaffs
        /// and LeftNavBarToAddedEntity all use it, and the last two use it when the entity type is
        /// BusinessUnit.
        /// </summary>
        public string _OffBusinessUnitImage = "pack://application:,,,/MELRILIX.CommonUIFramework.Controls.Resources;component/Images/business_units_16.png";
        /// <summary>
        /// Pack URI for the icon on recent or added entities of type Staff.
        /// </summary>
        public string _staffImage = "pack://application:,,,/MELRILIX.CommonUIFramework.Controls.Resources;component/Images/user_16.png";
        /// <summary>
        /// Pack URI for the icon on recent or added entities of type Client.
        /// </summary>
        public string _clientImage = "pack://application:,,,/MELRILIX.CommonUIFramework.Controls.Resources;component/Images/client_16.png";
        /// <summary>
        /// Pack URI for the icon on recent or added entities of type NonClient; it points to a
        /// different resource assembly from the other icons.
        /// </summary>
        public string _nonClientImage = "pack://application:,,,/MELRILIX.Document.UI.Common;component/Images/nonclients_16.png";

        /// <summary>
        /// Portal active state shared by the whole presenter. GetEntityFolderList writes it only
        /// when a licensed client has at least one portal folder, and otherwise leaves the value
        /// from an earlier call. The current value is then copied into every portal node that call
        /// builds.
        /// </summary>
        public bool isPortalActiveFlg = false;
        #region Event Operations

        /// <summary>
        /// Event to notify that OnSelect of a particualr entity has been fired
        /// </summary>
        [EventPublication("EntityChanged", PublicationScope.Global)]
        public event EventHandler<DataEventArgs<EntityChangedDetail>> EntityChanged;

        /// <summary>
        /// Event to notify that OnSelect of a particualr entity has been fired
        /// </summary>
        [EventPublication("MutipleEntityChanged", PublicationScope.Global)]
        public event EventHandler<DataEventArgs<MultipleEntityChangedDetail>> MultipleEntityChanged;

        #endregion

        #region Presenter Overrides

        /// <summary>
        /// Override method for OnViewReady
        /// </summary>
        public override void OnViewReady()
        {
            // Adds nothing of its own; the base presenter does all view-ready handling.
            base.OnViewReady();
        }


        #endregion

        #region Method

        public void OnCloseView()
        {
            // Closes the view through the base presenter.
            CloseView();
        }

        /// <summary>
        /// Comma-separated list of selected folder GUID strings. Because it is static, every
        /// presenter instance in the process shares it. The multi-action InvokeEntityChangedEvent
        /// rewrites it and then copies it into View.DocumentCentralSettings.SelectedFolderGuids.
        /// </summary>
        public static string entityChangeDetail { get; set; }

        /// <summary>
        /// Gets the Firms.
        /// </summary>
        /// <returns></returns>
        public List<FirmFolderEntity> GetFirm(long firmIntID)
        {
            // Permission for viewing firm files. A user without it gets an empty list, so no firm
            // node is shown, and GetFirmName is never called.
            PfxPermission firmFilesView = Permissions.ProSystemfxDocument.Firm.FileManagement.FilesView.Instance();

            if (!SecurityHelper.HasPermission(firmFilesView))
            {
                return new List<FirmFolderEntity>();
            }
            List<FirmFolderEntity> FirmList = new List<FirmFolderEntity>();
            // The one firm node carries the given firmIntID, a name fetched live from the admin
            // service, and a single child. That child holds an empty EntityFolderDetail, is keyed
            // by the firm GUID from DocumentHelper and is typed Firm.
            FirmFolderEntity objFirmFolder = new FirmFolderEntity
            {
                FirmIntID = firmIntID,
                FirmName = GetFirmName(),
                EntityImage = _firmImage,
                UIEntityFolderDetailList = new List<UIEntityFolderDetail>()
                {
                     new UIEntityFolderDetail()
                     {
                         // The empty EntityFolderDetail is a placeholder and holds no real folder
                         // data.
                         CurrentEntityFolderDetail = new ClientService.EntityFolderDetail(),
                         UniqueGuid = DocumentHelper.GetFirmGuid(),
                         Entitytype = FileEntityType.Firm
                     }
                }
            };

            // When the permission check passes, the returned list always has exactly one element.
            FirmList.Add(objFirmFolder);
            return FirmList;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public string GetFirmName()
        {
            // Returns the firm's name from the admin service. If the service returns no firm, or
            // the call throws, the result is string.Empty, so the firm node then shows a blank
            // name instead of failing.
            try
            {
                using (AdminServiceClient service = new AdminServiceClient())
                {
                    // GetFirmByFirmIntID takes no argument, so the firm is found by the service
                    // itself and not by a firmIntID passed from here.
                    Firm firm = service.GetFirmByFirmIntID();

                    if (firm != null)
                    {
                        return firm.FirmName;
                    }
                }
            }
            catch (Exception ex)
            {
                // Every failure is reported twice, first to the general PfxExceptionService and
                // then to DocumentExceptionHandler with this method's message and numeric code.
                // Control then falls through to the empty-string return.
                PfxExceptionService.HandleUIException(ex);
                DocumentExceptionHandler.HandleUIException(ex, LeftNavBar_Msg_GetFirmNameFailed, 1044); 
            }

            return string.Empty;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public List<BusinessUnitFolderEntity> GetBusinessUnits()
        {
            // There is no try/catch in this method, so, unlike GetOffices, a failure in
            // EntityHelper or DocumentHelper reaches the caller.
            Pfx.Document.Services.AdminService.EntityList entityList = EntityHelper.GetBusinessUnits(DocumentHelper.GetFirmIntID());

            List<BusinessUnitFolderEntity> businessUnitFolderList = new List<BusinessUnitFolderEntity>();

            // The foreach queries the business units of the current firm itself, and each returned
            // entity becomes one folder node.
            foreach (Pfx.Document.Services.AdminService.Entity entity in EntityHelper.GetBusinessUnits(DocumentHelper.GetFirmIntID()))
            {

                // The node carries a SearchService.BusinessUnit copy of the entity. Its
                // OfficeIntID is taken from the entity's ParentIntID, so the office that owns the
                // unit is recorded as its parent.
                BusinessUnitFolderEntity businessUnitFolderEntity = new BusinessUnitFolderEntity
                {
                    BusinessUnitEnity = new Pfx.Document.Services.SearchService.BusinessUnit
                    {
                        BusinessUnitIntID = entity.EntityIntID,
                        BusinessUnitName = entity.Name,
                        FirmIntID = entity.FirmIntID,
                        OfficeIntID = entity.ParentIntID
                    },
                    BusinessUnitName = entity.Name,
                    BusinessUnitIntID = entity.EntityIntID,
                    EntityImage = _OffBusinessUnitImage
                };

                // The single placeholder child is keyed by the node's own UniqueGuid. It is read
                // only after the node is built, so child and node share that GUID.
                businessUnitFolderEntity.UIEntityFolderDetailList = new List<UIEntityFolderDetail>()
                {
                    new UIEntityFolderDetail()
                    {
                        CurrentEntityFolderDetail = new ClientService.EntityFolderDetail(),
                        UniqueGuid = businessUnitFolderEntity.UniqueGuid,
                        Entitytype = FileEntityType.BusinessUnit
                    }
                };
                // The display name is set separately from BusinessUnitName; both come from the
                // same entity but from different fields, Name and DisplayName.
                businessUnitFolderEntity.BusinessUnitDisplayName = entity.DisplayName;

                businessUnitFolderList.Add(businessUnitFolderEntity);

            }
            return businessUnitFolderList;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public List<OfficeFolderEntity> GetOffices()
        {
            // Declared outside the loop and replaced with a new object on each pass, so every
            // office in the result is a separate instance.
            OfficeFolderEntity officeFolderEntity = null;
            Pfx.Document.Services.AdminService.EntityList offices;
            try
            {
                // Offices of the current firm. On any failure from here to the end of the loop,
                // the catch reports it and the method returns an empty list.
                offices = EntityHelper.GetOffices(DocumentHelper.GetFirmIntID());

                List<OfficeFolderEntity> officeFolderEntities = new List<OfficeFolderEntity>();

                foreach (Pfx.Document.Services.AdminService.Entity entity in offices)
                {
                    officeFolderEntity = new OfficeFolderEntity();
                    // FirmIntID comes from DocumentHelper, not from the entity, so every office
                    // node gets the current firm's ID.
                    officeFolderEntity.OfficeEntity = new OfficeEntity
                    {
                        FirmIntID = DocumentHelper.GetFirmIntID(),
                        OfficeIntID = entity.EntityIntID,
                        OfficeName = entity.Name
                    };

                    // Placeholder child with an empty EntityFolderDetail, tied to the node by its
                    // UniqueGuid and typed Office.
                    officeFolderEntity.UIEntityFolderDetailList = new List<UIEntityFolderDetail>()
                    {
                        new UIEntityFolderDetail()
                        {
                            CurrentEntityFolderDetail = new ClientService.EntityFolderDetail(),
                            UniqueGuid = officeFolderEntity.UniqueGuid,
                            Entitytype = FileEntityType.Office
                        }
                    };

                    officeFolderEntity.OfficeIntID = entity.EntityIntID;
                    officeFolderEntity.OfficeName = entity.Name;
                    officeFolderEntity.EntityImage = _officeImage;
                    // OfficeID is the numeric ID as text, for example EntityIntID 42 gives "42".
                    officeFolderEntity.OfficeID = entity.EntityIntID.ToString();
                    officeFolderEntities.Add(officeFolderEntity);
                }
                return officeFolderEntities;
            }
            catch (Exception ex)
            {
                PfxExceptionService.HandleUIException(ex);
                DocumentExceptionHandler.HandleUIException(ex,  LeftNavBar_Msg_Getofficefailed, 1045);
            }

            // Reached only after an exception has been reported; callers get an empty list, never
            // null.
            return new List<OfficeFolderEntity>();
        }
        private Boolean IsShowExtendedFolders()
        {
            // Reads ExtendedStorageFlg from the cached firm configuration. GetEntityFolderList
            // calls this both to drop the Extended folder and, once per folder row, to decide on
            // re-parenting level-1 rows.
            FirmConfiguration firmConfiguration = CacheManager.GetFirmConfiguration();
            
            return firmConfiguration.ExtendedStorageFlg;
        }
        /// <summary>
        /// Builds one of two synthetic rows for a storage area. With rootFolder false it builds the
        /// level-0 header, named after managed or extended storage. With rootFolder true it builds
        /// the level-1 "root folder" row beneath it. The incoming uiEntityFolderTopLevelObject is
        /// replaced straight away, so its value is never read; callers use the return value.
        /// </summary>
        public UIEntityFolderDetail PopulateRootFolder(UIEntityFolderDetail uiEntityFolderTopLevelObject, 
            EntityFolder entityFolder, EntityFolderDetail entityFolderDetail, long firmIntID,
            Guid officeGuid, Guid businessUnitGuid, Guid uniqueGuid, ClientService.EntityType entityType,
            long entityIntID, bool rootFolder, string entityName)
        {
            uiEntityFolderTopLevelObject = new UIEntityFolderDetail()
            {
                StorageAreaType = entityFolder.StorageType,
                OfficeGuid = officeGuid,
                BusinessUnitGuid = businessUnitGuid,
                UniqueGuid = uniqueGuid,
                ParentFolderGUID = entityFolderDetail.ParentFolderGUID,
                Entitytype = entityType
            };
            // Header branch. The fixed FolderTemplateDetailGUID set here for each storage type is
            // the same value that root rows and level-1 folders later get as ParentFolderGUID, and
            // that shared value is how they hang under this header. If StorageType is neither
            // Managed nor Extended, Name, icon and template GUID stay unset.
            if (rootFolder == false)
            {
                uiEntityFolderTopLevelObject.FolderLevel = 0;

                if (entityFolder.StorageType == StorageType.Managed)
                {
                    uiEntityFolderTopLevelObject.Name = Const.Const_MangedStorage;
                    uiEntityFolderTopLevelObject.FolderColorFilePath = "pack://application:,,,/MELRILIX.Document.UI.Common;component/Images/managed_16.png";
                    uiEntityFolderTopLevelObject.FolderTemplateDetailGUID = new Guid("33333333-3333-3333-3333-333333333333");
                }
               
                else if (entityFolder.StorageType == StorageType.Extended)
                {
                    uiEntityFolderTopLevelObject.Name = Const.Const_ExtStorage;
                    uiEntityFolderTopLevelObject.FolderColorFilePath = "pack://application:,,,/MELRILIX.Document.UI.Common;component/Images/extended_16.png";
                    uiEntityFolderTopLevelObject.FolderTemplateDetailGUID = new Guid("44444444-4444-4444-4444-444444444444");
                }
            }
            else
            {
                // Root-folder branch. The row keeps FolderLevel 1 and the general-folder icon
                // whatever the storage type; only its GUIDs change with the type.
                uiEntityFolderTopLevelObject.FolderLevel = 1;
                uiEntityFolderTopLevelObject.Name = Const.Const_RootFolder;
                uiEntityFolderTopLevelObject.FolderColorFilePath = "pack://application:,,,/MELRILIX.CommonUIFramework.Controls.Resources;component/Images/general_16.png";
                // Managed and non-managed root rows get different fixed template GUIDs. In the OP
                // model the row's ParentFolderGUID is replaced by its header's template GUID, so
                // it sits under that header; otherwise it keeps the ParentFolderGUID of the first
                // detail.
                if (entityFolder.StorageType == StorageType.Managed)
                {
                    uiEntityFolderTopLevelObject.FolderTemplateDetailGUID = new Guid("11111111-1111-1111-1111-111111111111");
                    if (DocumentHelper.IsOPModel)
                    {
                        uiEntityFolderTopLevelObject.ParentFolderGUID = new Guid("33333333-3333-3333-3333-333333333333");
                    }
                }
                else
                {
                    uiEntityFolderTopLevelObject.FolderTemplateDetailGUID = new Guid("22222222-2222-2222-2222-222222222222");
                    if (DocumentHelper.IsOPModel)
                    {
                        uiEntityFolderTopLevelObject.ParentFolderGUID = new Guid("44444444-4444-4444-4444-444444444444");
                    }
                }


                // Works on the result of Clone, then overwrites name, icon, template GUID, folder
                // type (General), year (0) and path with the root row's own values. The detail the
                // row carries therefore describes the synthetic root and not the first real folder
                // it was cloned from.
                uiEntityFolderTopLevelObject.CurrentEntityFolderDetail = (EntityFolderDetail)entityFolderDetail.Clone();
                uiEntityFolderTopLevelObject.CurrentEntityFolderDetail.Name = uiEntityFolderTopLevelObject.Name;
                uiEntityFolderTopLevelObject.CurrentEntityFolderDetail.FolderColorFilePath = uiEntityFolderTopLevelObject.FolderColorFilePath;
                uiEntityFolderTopLevelObject.CurrentEntityFolderDetail.FolderTemplateDetailGUID = uiEntityFolderTopLevelObject.FolderTemplateDetailGUID;
                uiEntityFolderTopLevelObject.CurrentEntityFolderDetail.FolderType = ClientService.FolderType.General;
                uiEntityFolderTopLevelObject.CurrentEntityFolderDetail.FolderYearIntID = 0;
                // The path of the root row is just its display name, with no parent segments.
                uiEntityFolderTopLevelObject.CurrentEntityFolderDetail.FolderPath = uiEntityFolderTopLevelObject.CurrentEntityFolderDetail.Name;
            }
            uiEntityFolderTopLevelObject.FirmIntID = firmIntID;
            uiEntityFolderTopLevelObject.EntityName = entityName;

            // The entity ID is stored in the field that matches the entity type. For any type
            // other than these five, none of the typed ID fields is set.
            if (entityType == ClientService.EntityType.Office)
            {
                uiEntityFolderTopLevelObject.OfficeIntID = entityIntID;
            }
            else if (entityType == ClientService.EntityType.BusinessUnit)
            {
                uiEntityFolderTopLevelObject.BusinessUnitIntID = entityIntID;
            }
            else if (entityType == ClientService.EntityType.Client)
            {
                uiEntityFolderTopLevelObject.ClientIntID = entityIntID;
            }

            else if (entityType == ClientService.EntityType.Staff)
            {
                uiEntityFolderTopLevelObject.StaffIntID = entityIntID;
            }
            else if (entityType == ClientService.EntityType.NonClient)
            {
                uiEntityFolderTopLevelObject.NonClientIntID = entityIntID;
            }

            // The row starts with an empty child list; GetEntityFolderList later replaces a
            // header's list with the flat list of folder rows.
            uiEntityFolderTopLevelObject.UIEntityFolderDetailList = new List<UIEntityFolderDetail>();

            return uiEntityFolderTopLevelObject;

        }
        /// <summary>
        /// Portal version of PopulateRootFolder. It always marks the row Type PortalFolder and
        /// copies entityGuid and the active flag. The level-0 header gets a fixed FolderGuid with
        /// an empty parent. The level-1 root row gets its own fixed FolderGuid and takes the
        /// header's FolderGuid as its parent, which joins the two rows.
        /// </summary>
        private UIEntityFolderDetail PopulatePortalRootFolder(UIEntityFolderDetail uiEntityFolderTopLevelObject,
            PortalFolderDetail entityFolder, long firmIntID,
            Guid officeGuid, Guid businessUnitGuid, Guid uniqueGuid, ClientService.EntityType entityType,
            long entityIntID, bool rootFolder, string entityName, Guid entityGuid, bool isPortalActiveFlg)
        {
            // A fresh, empty detail, used only as the clone source for the root row's
            // CurrentEntityFolderDetail; the header branch never sets that property.
            EntityFolderDetail entityFolderDetail = new EntityFolderDetail();
            uiEntityFolderTopLevelObject = new UIEntityFolderDetail()
            {
                OfficeGuid = officeGuid,
                BusinessUnitGuid = businessUnitGuid,
                UniqueGuid = uniqueGuid,
                ParentFolderGUID = entityFolder.ParentFolderGuid,
                Entitytype = entityType,
                Type = UIEntityFolderDetailType.PortalFolder,
                EntityGuid = entityGuid,
                IsPortalActiveFlg = isPortalActiveFlg
            };

            if (rootFolder == false)
            {
                uiEntityFolderTopLevelObject.FolderLevel = 0;
                // An inactive portal is shown with " (Inactive)" appended to the portal caption,
                // so users can tell it apart without opening it.
                uiEntityFolderTopLevelObject.Name = isPortalActiveFlg ? Const.Const_Portal : Const.Const_Portal + " (Inactive)";
                // A siteoforigin pack URI resolves against the application's launch location,
                // unlike the application-assembly URIs used for the other icons.
                uiEntityFolderTopLevelObject.FolderColorFilePath = "pack://siteoforigin:,,,/Images/linkCentralPortal_48.png";
                uiEntityFolderTopLevelObject.FolderTemplateDetailGUID = new Guid("55555555-5555-5555-5555-555555555555");
                uiEntityFolderTopLevelObject.FolderGuid = new Guid("55555555-5555-5555-5555-555555555555");
                // Guid.Empty as parent makes the portal header a top-level row.
                uiEntityFolderTopLevelObject.ParentFolderGUID = Guid.Empty;
            }
            else
            {
                uiEntityFolderTopLevelObject.FolderLevel = 1;
                uiEntityFolderTopLevelObject.Name = Const.Const_RootFolder;
                uiEntityFolderTopLevelObject.FolderColorFilePath = "pack://application:,,,/MELRILIX.CommonUIFramework.Controls.Resources;component/Images/general_16.png";

                uiEntityFolderTopLevelObject.FolderTemplateDetailGUID = new Guid("66666666-6666-6666-6666-666666666666");
                uiEntityFolderTopLevelObject.FolderGuid = new Guid("66666666-6666-6666-6666-666666666666");
                // The parent of the root row is the header's FolderGuid, and level-1 portal
                // folders use the same value in GetEntityFolderList.
                uiEntityFolderTopLevelObject.ParentFolderGUID = new Guid("55555555-5555-5555-5555-555555555555");

                uiEntityFolderTopLevelObject.CurrentEntityFolderDetail = (EntityFolderDetail)entityFolderDetail.Clone();
                uiEntityFolderTopLevelObject.CurrentEntityFolderDetail.Name = uiEntityFolderTopLevelObject.Name;
                uiEntityFolderTopLevelObject.CurrentEntityFolderDetail.FolderColorFilePath = uiEntityFolderTopLevelObject.FolderColorFilePath;
                // The cloned detail's template GUID is set from FolderGuid, which in this branch
                // is the same fixed value as the row's FolderTemplateDetailGUID.
                uiEntityFolderTopLevelObject.CurrentEntityFolderDetail.FolderTemplateDetailGUID = uiEntityFolderTopLevelObject.FolderGuid;
                uiEntityFolderTopLevelObject.CurrentEntityFolderDetail.FolderYearIntID = 0;
            }
            uiEntityFolderTopLevelObject.FirmIntID = firmIntID;
            uiEntityFolderTopLevelObject.EntityName = entityName;

            // Same typed-ID rule as in PopulateRootFolder: only the matching ID field is set.
            if (entityType == ClientService.EntityType.Office)
            {
                uiEntityFolderTopLevelObject.OfficeIntID = entityIntID;
            }
            else if (entityType == ClientService.EntityType.BusinessUnit)
            {
                uiEntityFolderTopLevelObject.BusinessUnitIntID = entityIntID;
            }
            else if (entityType == ClientService.EntityType.Client)
            {
                uiEntityFolderTopLevelObject.ClientIntID = entityIntID;
            }

            else if (entityType == ClientService.EntityType.Staff)
            {
                uiEntityFolderTopLevelObject.StaffIntID = entityIntID;
            }
            else if (entityType == ClientService.EntityType.NonClient)
            {
                uiEntityFolderTopLevelObject.NonClientIntID = entityIntID;
            }

            // Empty child list; GetEntityFolderList replaces it with the portal rows.
            uiEntityFolderTopLevelObject.UIEntityFolderDetailList = new List<UIEntityFolderDetail>();

            return uiEntityFolderTopLevelObject;

        }
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public List<UIEntityFolderDetail> GetEntityFolderList(long firmIntID, ClientService.EntityType entityType, long entityIntID,
           Guid officeGuid, Guid businessUnitGuid, Guid uniqueGuid, string entityName, Guid entityGuid)
        {
            // Returns one header row per storage folder the client service reports, optionally
            // followed by one portal header. Each header's child list is flat: an optional root
            // row first, then every folder detail of that storage area, with nesting expressed
            // only through ParentFolderGUID. On any exception it returns null, not an empty list.
            Pfx.Document.Services.ClientService.EntityFolderList entityFolderList = null;
            List<UIEntityFolderDetail> uiEntityFolderDetailTopLevelObjectList = new List<UIEntityFolderDetail>();
            // The result list; the other list is rebuilt for each storage folder.
            List<UIEntityFolderDetail> uiEntityFolderDetailTopLevelObjectList1 = new List<UIEntityFolderDetail>();
            try
            {
                using (ClientServiceClient c = new ClientServiceClient())
                {
                    // Folders for the requested entity. A null reply becomes an empty list, so no
                    // storage headers are built, though the portal section can still run.
                    entityFolderList = c.GetFolders(entityType, entityIntID);
                    if (entityFolderList == null) entityFolderList = new EntityFolderList();
                    // Every returned storage folder is stamped with the requested entity ID and
                    // type before use.
                    entityFolderList.ForEach(e =>
                    {
                        e.EntityIntID = entityIntID;
                        e.EntityType = entityType;
                    });

                    // When the firm has extended storage turned off, the first Extended folder is
                    // removed before any rows are built, so no Extended header appears. Remove
                    // with FirstOrDefault takes out only one such folder.
                    if (entityFolderList.Any(x => x.StorageType == StorageType.Extended) && !IsShowExtendedFolders())
                    {
                        entityFolderList.Remove(entityFolderList.Where(x => x.StorageType == StorageType.Extended).FirstOrDefault());
                    }


                    UIEntityFolderDetail uiEntityFolderRecentParentObject = null;

                    // A single node shared as the only child of every folder row that has
                    // subfolders. The same instance is added each time, so a change to it shows
                    // under every such row.
                    UIEntityFolderDetail uiEntityFolderRecentObject = new UIEntityFolderDetail
                    {
                        UniqueGuid = uniqueGuid,
                        UIEntityFolderDetailList = new List<UIEntityFolderDetail>()
                        {
                            uiEntityFolderRecentParentObject
                        },
                        Entitytype = entityType
                    };


                    UIEntityFolderDetail uiEntityFolderTopLevelObject = null;
                    UIEntityFolderDetail uiEntityFolderTopLevelObject1 = null;
                    UIEntityFolderDetail uiEntityFolderLevel2Object = null;
                    EntityFolderDetail entityFolderDetail = null;

                    // Read once per call; it decides whether each storage header gets an extra
                    // level-1 root row.
                    bool AllowAddToEntityRootFlg = CacheManager.GetFirmConfiguration().AllowAddToEntityRootFlg;

                    foreach (EntityFolder entityFolder in entityFolderList)
                    {

                        // Walks the storage folder's details in service order. The first detail
                        // seeds the header and root rows, and every detail, including the first,
                        // also becomes its own folder row.
                        for (int index = 0; index < entityFolder.EntityFolderDetails.Count; index++)
                        {
                            entityFolderDetail = entityFolder.EntityFolderDetails[index];
                            Guid folderDetailGuid;

                            // At the first detail of each storage folder a new row list is started
                            // and the header is built. The root row is built only when the firm
                            // allows adding to the entity root, and it also gets the entity GUID.
                            if (index == 0)
                            {
                                uiEntityFolderDetailTopLevelObjectList = new List<UIEntityFolderDetail>();

                                //Creating first row under Entity Type to show type of data storages a.k.a  Managed or Extended Storage.
                                uiEntityFolderTopLevelObject = PopulateRootFolder(uiEntityFolderTopLevelObject, entityFolder,
                                    entityFolderDetail, firmIntID,
                                    officeGuid, businessUnitGuid, uniqueGuid, entityType, entityIntID, false, entityName);


                                if (AllowAddToEntityRootFlg)
                                {
                                    uiEntityFolderTopLevelObject1 = PopulateRootFolder(uiEntityFolderTopLevelObject1, entityFolder,
                                        entityFolderDetail, firmIntID,
                                        officeGuid, businessUnitGuid, uniqueGuid, entityType, entityIntID, true, entityName);

                                    uiEntityFolderTopLevelObject1.EntityGuid = entityGuid;
                                }
                            }

                            // A custom folder is identified by CustomFolderGUID and any other by
                            // its template GUID. This value becomes the row's
                            // FolderTemplateDetailGUID and is also what child details must carry
                            // as ParentFolderGUID.
                            folderDetailGuid = entityFolderDetail.IsCustomFolder ? entityFolderDetail.CustomFolderGUID : entityFolderDetail.FolderTemplateDetailGUID;

                            // The folder row. Its icon path is built from the detail's color name,
                            // so a FolderColorFilePath of "blue" gives ".../Icons/blue_16.png".
                            // CurrentEntityFolderDetail is the service's object itself, not a
                            // clone, so edits made through the row change that object.
                            uiEntityFolderLevel2Object = new UIEntityFolderDetail
                            {
                                UniqueGuid = uniqueGuid,
                                StorageAreaType = entityFolder.StorageType,
                                FolderLevel = entityFolderDetail.FolderLevel,
                                OfficeGuid = officeGuid,
                                BusinessUnitGuid = businessUnitGuid,
                                FolderTemplateDetailGUID = folderDetailGuid,
                                ParentFolderGUID = entityFolderDetail.ParentFolderGUID,
                                Name = entityFolderDetail.Name,
                                FirmIntID = firmIntID,
                                FolderColorFilePath = "pack://application:,,,/MELRILIX.Document.UI.Common;component/Icons/" + entityFolderDetail.FolderColorFilePath + "_16.png",
                                CurrentEntityFolderDetail = entityFolderDetail,
                                Entitytype = entityType,
                                EntityName = entityName,
                                FolderGuid = entityFolderDetail.FolderGuid,
                                FolderYearIntID = entityFolderDetail.FolderYearIntID,
                                EntityGuid = entityGuid,
                                FolderType = entityFolderDetail.FolderType
                            };

                            /* 
                             * What folks are find here that we are modifying ParentFolderGUID for root folders like [General Storage (Managed)] and [Extended Storage] under [General Storage]. 
                             * Requirement says that we should show direct Root under Client like General and Client Storage. 
                             * So hard coded ParentFolderGUID for the same.
                            */

                            if (DocumentHelper.IsOPModel && IsShowExtendedFolders() && uiEntityFolderLevel2Object.FolderLevel == 1)
                            {
                                // The fixed GUIDs are the header template GUIDs set in
                                // PopulateRootFolder, so level-1 rows attach to the Managed or
                                // Extended header of their own storage area.
                                uiEntityFolderLevel2Object.ParentFolderGUID = uiEntityFolderLevel2Object.StorageAreaType == StorageType.Managed
                                    ? new Guid("33333333-3333-3333-3333-333333333333")
                                    : new Guid("44444444-4444-4444-4444-444444444444");
                            }

                            // Same typed-ID rule as the root builders: only the field matching
                            // entityType is set.
                            if (entityType == ClientService.EntityType.Office)
                                uiEntityFolderLevel2Object.OfficeIntID = entityIntID;
                            else if (entityType == ClientService.EntityType.BusinessUnit)
                                uiEntityFolderLevel2Object.BusinessUnitIntID = entityIntID;
                            else if (entityType == ClientService.EntityType.Client)
                                uiEntityFolderLevel2Object.ClientIntID = entityIntID;
                            else if (entityType == ClientService.EntityType.Staff)
                                uiEntityFolderLevel2Object.StaffIntID = entityIntID;
                            else if (entityType == ClientService.EntityType.NonClient)
                                uiEntityFolderLevel2Object.NonClientIntID = entityIntID;

                            // Looks for details in the same storage folder whose parent is this
                            // row's GUID. It only tests whether children exist; the children are
                            // still added as separate rows of the same flat list.
                            var entityFolderDetailSub = (from x in entityFolder.EntityFolderDetails
                                                         where x.ParentFolderGUID == folderDetailGuid
                                                         select x).ToList();

                            // A row with subfolders gets the shared node as its only child; a row
                            // without them keeps whatever UIEntityFolderDetailList the class gives
                            // a new instance.
                            if (entityFolderDetailSub != null && entityFolderDetailSub.Count > 0)
                            {
                                uiEntityFolderLevel2Object.UIEntityFolderDetailList = new List<UIEntityFolderDetail>();
                                uiEntityFolderLevel2Object.UIEntityFolderDetailList.Add(uiEntityFolderRecentObject);
                            }

                            // Every detail, at whatever level, goes into the one list under the
                            // header; the view has to rebuild the nesting from ParentFolderGUID.
                            uiEntityFolderDetailTopLevelObjectList.Add(uiEntityFolderLevel2Object);

                        }
                        if (AllowAddToEntityRootFlg)
                        {
                            // Inserted after the loop so the root row comes before all folder rows
                            // of this storage area.
                            uiEntityFolderDetailTopLevelObjectList.Insert(0, uiEntityFolderTopLevelObject1);
                        }
                        // The header takes the finished flat list and is added to the result. For
                        // example, an entity with Managed and Extended folders and extended
                        // storage enabled yields two headers, in service order.
                        uiEntityFolderTopLevelObject.UIEntityFolderDetailList = uiEntityFolderDetailTopLevelObjectList;
                        uiEntityFolderDetailTopLevelObjectList1.Add(uiEntityFolderTopLevelObject);
                    }

                    List<UIEntityFolderDetail> uiEntityFolderDetailTopLevelPortalObjectList = new List<UIEntityFolderDetail>();

                    //If license for the portal then only fetch the portal folders for client
                    if (SecurityHelper.IsAccountLicensedForIntegratedPortal() && entityType == ClientService.EntityType.Client)
                    {
                        // Portal folders for the client. An empty list adds no portal header at
                        // all.
                        var portalFolderList = FileServiceManager.GetPortalFolders(Pfx.Document.Services.AdminService.EntityType.Client, entityIntID);
                        if (portalFolderList.Count > 0)
                        {

                            //If portal exist for client then get the status yes or no
                            if (entityType == ClientService.EntityType.Client)
                            {
                                // Updates the shared active flag used for every portal node built
                                // below. If the portal-map lookup fails it returns null, reading
                                // ActiveFlg then throws, the outer catch reports it, and the whole
                                // method returns null.
                                var portalMap = GetPortalMapByFirmIntIDEntityIntID(entityType, entityIntID);
                                isPortalActiveFlg = portalMap.ActiveFlg;
                            }
                            uiEntityFolderDetailTopLevelPortalObjectList = new List<UIEntityFolderDetail>();
                            // Counter that makes the portal header and root row be built only
                            // once, from the first portal folder.
                            int portalCount = 0;

                            foreach (var portalFolder in portalFolderList)
                            {
                                if (portalCount == 0)
                                {
                                    uiEntityFolderTopLevelObject = PopulatePortalRootFolder(uiEntityFolderTopLevelObject, portalFolder,
                                        firmIntID, officeGuid, businessUnitGuid, uniqueGuid, entityType, entityIntID, false, entityName, entityGuid, isPortalActiveFlg);

                                    // Unlike storage areas, the portal root row is always built,
                                    // whatever AllowAddToEntityRootFlg says.
                                    uiEntityFolderTopLevelObject1 = PopulatePortalRootFolder(uiEntityFolderTopLevelObject1, portalFolder, firmIntID,
                                        officeGuid, businessUnitGuid, uniqueGuid, entityType, entityIntID, true, entityName, entityGuid, isPortalActiveFlg);

                                    uiEntityFolderTopLevelObject1.EntityGuid = entityGuid;

                                    portalCount++;
                                }

                                Guid folderDetailGuid = portalFolder.IsCustomFolder ? portalFolder.CollaborationFolderTemplateDetailGUID : portalFolder.PortalFolderDetailGuid;
                                // Portal rows are keyed by PortalFolderDetailGuid: it serves as
                                // template GUID, as FolderGuid and as the parent value that child
                                // lookups match on.
                                folderDetailGuid = portalFolder.PortalFolderDetailGuid;
                                // A synthetic EntityFolderDetail describing the portal folder,
                                // with type General and year 0, so code that reads
                                // CurrentEntityFolderDetail sees portal rows in the same shape as
                                // storage rows.
                                var entityFolderDetail1 = new EntityFolderDetail();
                                entityFolderDetail1 = (EntityFolderDetail)entityFolderDetail1.Clone();
                                entityFolderDetail1.Name = portalFolder.Name;
                                entityFolderDetail1.FolderColorFilePath = portalFolder.FolderColorFilePath;
                                entityFolderDetail1.FolderTemplateDetailGUID = portalFolder.PortalFolderDetailGuid;
                                entityFolderDetail1.IsCustomFolder = portalFolder.IsCustomFolder;
                                entityFolderDetail1.FolderType = ClientService.FolderType.General;
                                entityFolderDetail1.FolderYearIntID = 0;

                                // The row is marked PortalFolder and carries the active flag,
                                // which lets later handling tell portal rows from storage rows.
                                uiEntityFolderLevel2Object = new UIEntityFolderDetail
                                {
                                    UniqueGuid = uniqueGuid,
                                    FolderLevel = portalFolder.FolderLevel,
                                    OfficeGuid = officeGuid,
                                    BusinessUnitGuid = businessUnitGuid,
                                    FolderTemplateDetailGUID = folderDetailGuid,
                                    ParentFolderGUID = portalFolder.ParentFolderGuid,
                                    Name = portalFolder.Name,
                                    FirmIntID = firmIntID,
                                    FolderColorFilePath = "pack://application:,,,/MELRILIX.Document.UI.Common;component/Icons/" + portalFolder.FolderColorFilePath + "_16.png",
                                    CurrentEntityFolderDetail = entityFolderDetail1,
                                    Entitytype = entityType,
                                    EntityName = entityName,
                                    FolderGuid = portalFolder.PortalFolderDetailGuid,
                                    FolderYearIntID = 0,
                                    EntityGuid = entityGuid,
                                    Type = UIEntityFolderDetailType.PortalFolder,
                                    IsPortalActiveFlg = isPortalActiveFlg
                                };

                                //For Portal root folder Guid should be hard codded.
                                if (uiEntityFolderLevel2Object.FolderLevel == 1)
                                {
                                    // Level-1 portal folders are re-parented under the portal
                                    // header's fixed FolderGuid, the same value the portal root
                                    // row uses as its parent.
                                    uiEntityFolderLevel2Object.ParentFolderGUID = new Guid("55555555-5555-5555-5555-555555555555");
                                }

                                // Same typed-ID rule as for storage rows; in practice only the
                                // Client branch can be reached here.
                                if (entityType == ClientService.EntityType.Office)
                                    uiEntityFolderLevel2Object.OfficeIntID = entityIntID;
                                else if (entityType == ClientService.EntityType.BusinessUnit)
                                    uiEntityFolderLevel2Object.BusinessUnitIntID = entityIntID;
                                else if (entityType == ClientService.EntityType.Client)
                                    uiEntityFolderLevel2Object.ClientIntID = entityIntID;
                                else if (entityType == ClientService.EntityType.Staff)
                                    uiEntityFolderLevel2Object.StaffIntID = entityIntID;
                                else if (entityType == ClientService.EntityType.NonClient)
                                    uiEntityFolderLevel2Object.NonClientIntID = entityIntID;

                                // A portal folder counts as having children when another portal
                                // folder in the same list names it as ParentFolderGuid; it then
                                // gets the shared node as its only child.
                                var entityFolderDetailSub = portalFolderList.Where<PortalFolderDetail>(x => x.ParentFolderGuid == portalFolder.PortalFolderDetailGuid).ToList<PortalFolderDetail>();

                                if (entityFolderDetailSub != null && entityFolderDetailSub.Count > 0)
                                {
                                    uiEntityFolderLevel2Object.UIEntityFolderDetailList = new List<UIEntityFolderDetail>();
                                    uiEntityFolderLevel2Object.UIEntityFolderDetailList.Add(uiEntityFolderRecentObject);
                                }
                                uiEntityFolderDetailTopLevelPortalObjectList.Add(uiEntityFolderLevel2Object);
                            }

                            //Adding at First time for Portal to display as a second root folder
                            uiEntityFolderDetailTopLevelPortalObjectList.Insert(0, uiEntityFolderTopLevelObject1);
                            // The portal header gets its own flat list, with the root row first
                            // and then all portal folders.
                            uiEntityFolderTopLevelObject.UIEntityFolderDetailList = uiEntityFolderDetailTopLevelPortalObjectList;
                            uiEntityFolderDetailTopLevelObjectList1.OrderByDescending(x => x.Name).ToList();
                            // The portal header is appended after all storage headers, so it comes
                            // last.
                            uiEntityFolderDetailTopLevelObjectList1.Add(uiEntityFolderTopLevelObject);
                        }
                    }
                }
                // A copy of the result list is returned.
                return uiEntityFolderDetailTopLevelObjectList1.ToList();
            }
            catch (Exception ex)
            {
                PfxExceptionService.HandleUIException(ex);
                DocumentExceptionHandler.HandleUIException(ex, LeftNavBar_Msg_GetEntityFolderFailed, 1046);

            }

            // Reached only after an exception has been reported. Callers must handle null here,
            // which differs from the empty list returned when an entity has no folders.
            return null;
        }


        /// <summary>
        /// Invokes and broadcast the selected Entity Change
        /// </summary>
        /// <param name="changeDetails"></param>
        public void InvokeEntityChangedEvent(MultipleEntityChangedDetail changeDetails)
        {
            // Only the first action's type decides the branch, so Actions must hold at least one
            // element. Move and any other non-Delete action replace the selection with the first
            // action's folder GUID. Delete removes the GUID of every action from the current list.
            if (changeDetails.Actions[0].Action == EntityChangeAction.Move)
            {
                // When FolderGUID has no value, Nullable ToString gives an empty string, so the
                // selection becomes empty.
                entityChangeDetail = changeDetails.Actions[0].EntityChangedDetail.FolderGUID.ToString();

            }
            else if (changeDetails.Actions[0].Action == EntityChangeAction.Delete)
            {
                // Runs once per action and rebuilds the list each time. For example, with "a,b,c"
                // and one Delete of b: a gives "a,", b is skipped, c gives "c,a,". Survivors come
                // out in reverse order with a trailing comma, and the empty piece is dropped on
                // the next pass.
                for (int i = 0; i < changeDetails.Actions.Count; i++)
                {
                    // Delete relies on an earlier call having set entityChangeDetail; a null value
                    // makes Split throw NullReferenceException.
                    string[] splitedString = entityChangeDetail.Split(',');
                    entityChangeDetail = string.Empty;
                    int count = 0;
                    while (count < splitedString.Count())
                    {
                        // A piece equal to the deleted GUID is left out by the empty block. Empty
                        // pieces, such as the one after a trailing comma, are never added back.
                        if (splitedString[count].Equals(changeDetails.Actions[i].EntityChangedDetail.FolderGUID.ToString()) && splitedString[count] != string.Empty)
                        { }
                        else
                        {
                            if (splitedString[count] != string.Empty)
                                entityChangeDetail = splitedString[count] + "," + entityChangeDetail;
                        }

                        count = count + 1;
                    }
                }
            }
            else
            {
                // Every other action type, such as Add, replaces the selection with just the first
                // action's folder GUID, as Move does.
                entityChangeDetail = changeDetails.Actions[0].EntityChangedDetail.FolderGUID.ToString();
            }

            // The selected entity always comes from the first action, even when several actions
            // are passed.
            View.DocumentCentralSettings.SelectedEntityIntID = Convert.ToInt64(changeDetails.Actions[0].EntityChangedDetail.EntityIntID);
            // The settings are updated before the event is raised, so subscribers that read
            // DocumentCentralSettings see the new selection.
            View.DocumentCentralSettings.SelectedFolderGuids = entityChangeDetail;
            // Raised only when something has subscribed. EventBroker routes it by the topic string
            // in the attribute, "MutipleEntityChanged", which is spelled differently from the
            // event name; subscribers must use the topic as written.
            if (MultipleEntityChanged != null)
            {
                MultipleEntityChanged(this, new DataEventArgs<MultipleEntityChangedDetail>(changeDetails));
            }
        }

        /// <summary>
        /// Invokes and broadcast the selected Entity Change
        /// </summary>
        /// <param name="entityType"></param>
        /// <param name="entityIntID"></param>
        /// <param name="folderGUID"></param>
        public void InvokeEntityChangedEvent(FileEntityType entityType, long entityIntID, Guid? folderGUID, string folderName)
        {
            // Raised on the global "EntityChanged" topic only when there is a subscriber. Unlike
            // the multi-action overload, it leaves DocumentCentralSettings and the static
            // selection string untouched.
            if (EntityChanged != null)
            {
                EntityChanged(this,
                    new DataEventArgs<EntityChangedDetail>(new EntityChangedDetail
                    {
                        EntityIntID = entityIntID,
                        EntityType = entityType,
                        FolderGUID = folderGUID,
                        DocumentOrFolderName = folderName
                    }));

            }
        }
        /// <summary>
        /// Opens a favourite file. It raises the multi-action event with a single Add action
        /// carrying the file GUID and name, and titleName becomes the tab title. Selection settings
        /// are not updated here.
        /// </summary>
        public void InvokeEntityChangedEventFavorite(FileEntityType entityType, long entityIntID, Guid? folderGUID, Guid fileGuid, string fileName, string titleName)
        {
            if (MultipleEntityChanged != null)
            {
                MultipleEntityChanged(this,
                    new DataEventArgs<MultipleEntityChangedDetail>(new MultipleEntityChangedDetail
                {
                    Actions = new List<EntityChangedAction>()
                    {
                        new EntityChangedAction()
                        {
                            Action = EntityChangeAction.Add,
                            EntityChangedDetail = new EntityChangedDetail()
                            {
                                EntityIntID = entityIntID,
                                EntityType = entityType,
                                FolderGUID = folderGUID,
                                FileGuid = fileGuid,
                                DocumentOrFolderName = fileName
                            }
                        }
                    },
                    tabSmartPartInfoTitle = titleName
                }));
            }
        }

        public void InvokeEntityChangedEventFavorite(FileEntityType entityType, long entityIntID, Guid? folderGUID, string folderName, FavouriteFolderType folderType, string titleName)
        {
            if (MultipleEntityChanged != null)
            {
                // Favourite portal and workspace folders are flagged with IsDocumentOrPortal set
                // to PortalFolder so subscribers route them as portal content. Every other
                // favourite folder type sends the same Add action without that flag.
                if (folderType == FavouriteFolderType.PortalFolder || folderType == FavouriteFolderType.WorkspaceFolder)
                {
                    MultipleEntityChanged(this,
               new DataEventArgs<MultipleEntityChangedDetail>(new MultipleEntityChangedDetail
               {
                   Actions = new List<EntityChangedAction>()
                    {
                        new EntityChangedAction()
                        {
                            Action = EntityChangeAction.Add,
                            EntityChangedDetail = new EntityChangedDetail()
                            {
                                EntityIntID = entityIntID,
                                EntityType = entityType,
                                FolderGUID = folderGUID,
                                DocumentOrFolderName = folderName,
                                IsDocumentOrPortal = UIEntityFolderDetailType.PortalFolder
                            }
                        }
                    },
                   tabSmartPartInfoTitle = titleName
               }));
                }
                else
                {
                    // Non-portal favourite folder: the same single Add action, left with the
                    // default IsDocumentOrPortal.
                    MultipleEntityChanged(this,
                        new DataEventArgs<MultipleEntityChangedDetail>(new MultipleEntityChangedDetail
                        {
                            Actions = new List<EntityChangedAction>()
                    {
                        new EntityChangedAction()
                        {
                            Action = EntityChangeAction.Add,
                            EntityChangedDetail = new EntityChangedDetail()
                            {
                                EntityIntID = entityIntID,
                                EntityType = entityType,
                                FolderGUID = folderGUID,
                                DocumentOrFolderName = folderName
                            }
                        }
                    },
                            tabSmartPartInfoTitle = titleName
                        }));
                }
            }
        }
        /// <summary>
        /// Raises the search event.
        /// </summary>
        /// <param name="saveSearch">The save search.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void RaiseSearchEvent(SavedSearch saveSearch)
        {
            // Search type "Q" runs a saved quick search and "A" an advanced search with the saved
            // criteria and layout. Any other type does nothing. Errors are shown to the user
            // through ExceptionHelper and are not passed on.
            try
            {
                if (saveSearch.SearchType == "Q")
                {
                    // The search is marked as a saved quick search before it is handed on, so the
                    // workspace service and the quick-search call both receive the flag.
                    saveSearch.IsSavedQuickSearch = true;
                    // The workspace service may not be registered in this WorkItem; the search
                    // still runs without it, but no saved-search info is passed on.
                    IDocumentWorkspaceService serv = WorkItem.Services.Get<IDocumentWorkspaceService>();

                    if (serv != null)
                    {
                        serv.SetSavedSearchInfo(saveSearch);
                    }

                    this.GetDocumentServices<ILeftNavigationBar>().SavedQSearch(WorkItem, saveSearch);

                }
                else if (saveSearch.SearchType == "A")
                    this.GetDocumentServices<ILeftNavigationBar>().AdvancedSearch(WorkItem, saveSearch.SearchCriteriaList, saveSearch.LayoutDetailsEntity);
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Central_Title, ex.Message);
            }
        }


        /// <summary>
        /// Gets the Recently Accessed Clients/Staffs of current user.
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public List<StaffClientFolderEntity> GetRecentlyAccessedClientsStaffs(ResultType resultType)
        {

            // Stays null until the service client is created, and the final null-coalesce turns
            // that into an empty list. If a failure happens partway through the loop, the entries
            // built so far are returned.
            List<StaffClientFolderEntity> staffClientFolderList = null;

            RecentStaffClientEntityList recentStaffClientEntityList = null;
            try
            {

                // The client is opened against the "DocumentServiceEndpoint" endpoint
                // configuration name.
                using (DocumentServiceClient service = new DocumentServiceClient("DocumentServiceEndpoint"))
                {

                    StaffClientFolderEntity staffClientFolder = null;
                    staffClientFolderList = new List<StaffClientFolderEntity>();

                    // The server decides which recent clients, staff or other entities to return,
                    // filtered by resultType.
                    recentStaffClientEntityList = service.GetRecentStaffsClients(resultType);
                    foreach (RecentStaffClientEntity recentStaffClientEntity in recentStaffClientEntityList)
                    {
                        staffClientFolder = new StaffClientFolderEntity();
                        staffClientFolder.EntityIntID = recentStaffClientEntity.EntityIntID;
                        staffClientFolder.Name = recentStaffClientEntity.EntityName;
                        staffClientFolder.EntityID = recentStaffClientEntity.EntityID;
                        staffClientFolder.EntityType = recentStaffClientEntity.EntityType;

                        staffClientFolder.OfficeGuid = recentStaffClientEntity.OfficeGuid;
                        staffClientFolder.BusinessUnitGuid = recentStaffClientEntity.BusinessUnitGuid;
                        staffClientFolder.EntityGuid = recentStaffClientEntity.EntityGuid;
                        staffClientFolder.HasPortal = recentStaffClientEntity.HasClientPortal;

                        // The icon depends on entity type. A business unit also has EntityID
                        // replaced by its numeric ID as text, for example 17 gives "17". Types
                        // other than these four get no icon.
                        if (recentStaffClientEntity.EntityType == FileEntityType.Client)
                            staffClientFolder.EntityImage = _clientImage;
                        else if (recentStaffClientEntity.EntityType == FileEntityType.Staff)
                            staffClientFolder.EntityImage = _staffImage;
                        else if (recentStaffClientEntity.EntityType == FileEntityType.NonClient)
                            staffClientFolder.EntityImage = _nonClientImage;
                        else if (recentStaffClientEntity.EntityType == FileEntityType.BusinessUnit)
                        {
                            staffClientFolder.EntityImage = _OffBusinessUnitImage;
                            staffClientFolder.EntityID = recentStaffClientEntity.EntityIntID.ToString(CultureInfo.CurrentCulture);
                        }

                        // Placeholder child keyed by the entity's GUID and typed like the entity,
                        // the same shape the firm, office and business-unit nodes use.
                        staffClientFolder.UIEntityFolderDetailList = new List<UIEntityFolderDetail>()
                        {
                            new UIEntityFolderDetail()
                            {
                                CurrentEntityFolderDetail = new ClientService.EntityFolderDetail(),
                                UniqueGuid = recentStaffClientEntity.EntityGuid,
                                Entitytype = recentStaffClientEntity.EntityType
                            }
                        };
                        staffClientFolderList.Add(staffClientFolder);
                    }
                }
            }
            catch (Exception ex)
            {
                PfxExceptionService.HandleUIException(ex);
                DocumentExceptionHandler.HandleUIException(ex, LeftNavBar_Msg_GetRecentStffClientFailed, 1115);

            }

            // Never returns null.
            return staffClientFolderList ?? new List<StaffClientFolderEntity>();
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal StaffClientFolderEntity LeftNavBarToAddedEntity(Metadata metadata)
        {
            // Builds one recent-list node from a document's Metadata, with the same mapping as
            // GetRecentlyAccessedClientsStaffs.
            StaffClientFolderEntity staffClientFolder = null;
            try
            {
                // The node is created before anything else, so if a later step throws, the catch
                // reports it and the partly filled node is still returned rather than null.
                staffClientFolder = new StaffClientFolderEntity();
                staffClientFolder.EntityIntID = metadata.EntityIntID;
                staffClientFolder.Name = metadata.EntityName;
                staffClientFolder.EntityID = metadata.EntityID;
                // ToEntityType converts the metadata's entity type to the file-service type; each
                // comparison below repeats the conversion.
                staffClientFolder.EntityType = metadata.EntityType.ToEntityType();

                staffClientFolder.OfficeGuid = metadata.OfficeGuid;
                staffClientFolder.BusinessUnitGuid = metadata.BusinessUnitGuid;
                staffClientFolder.EntityGuid = metadata.EntityGuid;
                staffClientFolder.HasPortal = metadata.HasClientPortal;

                if (metadata.EntityType.ToEntityType() == FileEntityType.Client)
                    staffClientFolder.EntityImage = _clientImage;
                else if (metadata.EntityType.ToEntityType() == FileEntityType.Staff)
                    staffClientFolder.EntityImage = _staffImage;
                else if (metadata.EntityType.ToEntityType()  == FileEntityType.NonClient)
                    staffClientFolder.EntityImage = _nonClientImage;
                else if (metadata.EntityType.ToEntityType() == FileEntityType.BusinessUnit)
                {
                    // Business units again show their numeric ID as EntityID, formatted with the
                    // current culture.
                    staffClientFolder.EntityImage = _OffBusinessUnitImage;
                    staffClientFolder.EntityID = metadata.EntityIntID.ToString(CultureInfo.CurrentCulture);
                }

                staffClientFolder.UIEntityFolderDetailList = new List<UIEntityFolderDetail>()
                        {
                            new UIEntityFolderDetail()
                            {
                                // Placeholder child keyed by the entity GUID, matching the
                                // recent-list nodes.
                                CurrentEntityFolderDetail = new ClientService.EntityFolderDetail(),
                                UniqueGuid = metadata.EntityGuid,
                                Entitytype = metadata.EntityType.ToEntityType()
                            }
                        };
            }
            catch (Exception ex)
            {
                PfxExceptionService.HandleUIException(ex);
                DocumentExceptionHandler.HandleUIException(ex, LeftNavBar_Msg_GetRecentStffClientFailed, 1115);

            }

            return staffClientFolder;

        }

        /// <summary>
        /// Gets the saved searches for specified firm and user.
        /// </summary>
        /// <param name="firmIntID">The firm int ID.</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public UserSearchDetails GetSavedSearches(long firmIntID, long userIntID)
        {
            // Neither argument is used. The result comes from the cache, looked up only by the
            // DocumentCentral grid page.
            return CacheManager.GetUserSearchDetailsForFileList(GridLayoutPages.DocumentCentral);
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public FavouriteEntityList GetFavouriteEntites()
        {
            FavouriteEntityList favouriteEntityList = null;
            try
            {
                using (SearchServiceClient client = new SearchServiceClient("SearchServiceEndpoint"))
                {
                    // Favourites are fetched by the service, which works out the firm itself.
                    favouriteEntityList = client.GetFavouriteEntityByFirmIntID();
                }

                // A null reply becomes an empty list. Only an exception leads to the null return
                // below.
                return favouriteEntityList ?? new FavouriteEntityList();
            }
            catch (Exception ex)
            {
                PfxExceptionService.HandleUIException(ex);
                DocumentExceptionHandler.HandleUIException(ex, LeftNavBar_Msg_GetFavoriteFailed, 1050);

            }

            return null;
        }

        /// <summary>
        /// Own adding from  left navigation bar
        /// </summary>
        /// <param name="favouriteEntity"></param>

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void AddFilesClicked(FavouriteEntity favouriteEntity)
        {
            try
            { 

            
           // A favourite with no folder type adds documents to the entity with no target folder.
           if ( favouriteEntity.FolderType == null)
	        {
		        // The document-add flow gets the current firm, the current user's ID and GUID, and
		        // the entity. The entity type is converted through its character code to the
		        // admin-service type.
		        WorkItem.Services.Get<IDocumentServices>().AddDocument(WorkItem, new MELRILIX.Document.UI.DocumentCentral.Interface.Entities.DefaultMetadata()
                { FirmIntID = DocumentHelper.GetFirmIntID(), CurrentUserIntID = DocumentHelper.GetUser().UserIntID, CurrentUserGUID = DocumentHelper.GetUser().UserGuid
                , EntityIntID = favouriteEntity.EntityIntID, EntityType = favouriteEntity.EntityType.ToChar().ConvertCharToAdminEntityType() });
	        }
            else if (favouriteEntity.FolderType== FavouriteFolderType.Root || favouriteEntity.FolderType == FavouriteFolderType.GeneralStorage)
            {
                WorkItem.Services.Get<IDocumentServices>().AddDocument(WorkItem, new MELRILIX.Document.UI.DocumentCentral.Interface.Entities.DefaultMetadata()
                { FirmIntID = DocumentHelper.GetFirmIntID(), CurrentUserIntID = DocumentHelper.GetUser().UserIntID, CurrentUserGUID = DocumentHelper.GetUser().UserGuid
                , EntityIntID = favouriteEntity.EntityIntID, EntityType = favouriteEntity.EntityType.ToChar().ConvertCharToAdminEntityType() ,FolderGUID=(Guid)favouriteEntity.FolderGUID});
            }
			else{

                 // Every other folder type falls back to adding at entity level, with no
                 // FolderGUID.
                 WorkItem.Services.Get<IDocumentServices>().AddDocument(WorkItem, new MELRILIX.Document.UI.DocumentCentral.Interface.Entities.DefaultMetadata()
                { FirmIntID = DocumentHelper.GetFirmIntID(), CurrentUserIntID = DocumentHelper.GetUser().UserIntID, CurrentUserGUID = DocumentHelper.GetUser().UserGuid
                , EntityIntID = favouriteEntity.EntityIntID, EntityType = favouriteEntity.EntityType.ToChar().ConvertCharToAdminEntityType()  });

			}
               }
               catch(Exception ex)
               {
                  // Errors are shown to the user and not passed on.
                  ExceptionHelper.DisplayErrorMessage(Central_Title, ex.Message);
               }
        }
        
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public StateInfo CopyMoveFiles(long entityIntID, Pfx.Document.Services.AdminService.EntityType entityType, Guid? folderTemplateDetailGuid, MetadataList metadataList)
        {
            // Created before the try block, so the caller always gets a StateInfo back, even when
            // the copy or move fails. WorkItem is set only if the try block starts.
            StateInfo stateInfo = new StateInfo { CurrentUser = DocumentHelper.GetUser(), Documents = metadataList };
            try
            {
                stateInfo.WorkItem = WorkItem;
                // The target is described as an add-to-entity operation. The optional template
                // GUID is copied only when it has a value, so a missing value leaves the property
                // at its default.
                Interface.Entities.DefaultMetadata defaultMetaData = new MELRILIX.Document.UI.DocumentCentral.Interface.Entities.DefaultMetadata
                {
                    FirmIntID = DocumentHelper.GetFirmIntID(),
                    EntityIntID = entityIntID,
                    EntityType = entityType,
                    Source = SourceType.AddToEntity
                };

                if (folderTemplateDetailGuid.HasValue)
                    defaultMetaData.FolderTemplateDetailGuid = folderTemplateDetailGuid.Value;

                //Replace the copy from the document list item with leftnavbar documents
                this.GetDocumentCentralServices<ILeftNavigationBar>().CopyMoveFiles(stateInfo, defaultMetaData, true);
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Central_Title, ex.Message);
            }

            return stateInfo;
        }

        /// <summary>
        /// Adds the files to entity.
        /// </summary>
        /// <param name="entityIntID">The entity int ID.</param>
        /// <param name="entityType">Type of the entity.</param>
        /// <param name="folderGuid">The folder GUID.</param>
        /// <param name="droppedItemNames">The dropped item names.</param>
        public void AddFilesToEntity(long entityIntID, Pfx.Document.Services.AdminService.EntityType entityType, Guid? folderGuid, string[] droppedItemNames)
        {
            // Convenience overload that passes a null delete flag, so source files are never
            // deleted after upload.
            AddFilesToEntity(entityIntID, entityType, folderGuid, droppedItemNames, null);
        }


        /// <summary>
        /// Adds the files to entity.
        /// </summary>
        /// <param name="entityIntID">The entity int ID.</param>
        /// <param name="entityType">Type of the entity.</param>
        /// <param name="folderGuid">The folder GUID.</param>
        /// <param name="droppedItemNames">The dropped item names.</param>
        /// <param name="deleteSourceAfterUpload">The flag that indicates whether need to delete source file or not.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void AddFilesToEntity(long entityIntID, Pfx.Document.Services.AdminService.EntityType entityType, Guid? folderGuid, string[] droppedItemNames, bool? deleteSourceAfterUpload)
        {
            try
            {
                // Collects the paths of every rejected file. Allowed files are still uploaded, and
                // the collected list is thrown as one error at the end.
                StringBuilder errorMessageDissallowedType = new StringBuilder();
                List<string> files = new List<string>();
                List<string> childFilesCopy = new List<string>();

                long firmIntID = DocumentHelper.GetFirmIntID();

                // The disallowed-type list and the user options are fetched once and reused for
                // every dropped path.
                Pfx.Document.Services.AdminService.DisallowFileTypeList disallowFileTypeList = FileServiceManager.GetDiallowedFileTypes();

                // When no user option is returned, archives and .msg files are uploaded whole and
                // never expanded.
                UserOption userOption = FileServiceManager.GetUserOption();
                foreach (string fileName in droppedItemNames)
                {
                    // A dropped path may be a file or a folder; a path that is neither is skipped
                    // without a message.
                    if (File.Exists(fileName))
                    {
                        // Disallowed files are only recorded here, not uploaded; the combined
                        // message is raised after any allowed files have been added.
                        if (FileServiceManager.IsFileTypeDisallowed(firmIntID, entityType.ToChar(), fileName, disallowFileTypeList))
                        {
                            errorMessageDissallowedType.AppendLine(fileName);

                        }
                        else
                        {
                            string ext = Path.GetExtension(fileName);
                            bool extractSubFiles = false;
                            // Only a .zip reaches the prompt. Cancelling skips that archive and
                            // goes on to the next path; otherwise the user's choice decides
                            // whether its files are extracted or the zip is uploaded whole. Under
                            // this option a .rar is uploaded whole, because only the next branch
                            // expands .rar files.
                            if (ext.Equals(".zip", StringComparison.OrdinalIgnoreCase) && userOption != null && userOption.DndArchiveFile == ArchieveFileOption.PromptToForUpload)
                            {
                                using (PromptToUpload p = new PromptToUpload())
                                {
                                    p.ResizeMode = ResizeMode.NoResize;
                                    p.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                                    p.ShowDialog();
                                    if (p.IsCancelled)
                                    {
                                        //Process next item if any exists, if cancelled skip.
                                        continue;
                                    }
                                    if (p.ExtractEachFileIndividually)
                                    {
                                        extractSubFiles = true;
                                    }
                                }

                            }
                            else if ((ext.Equals(".zip", StringComparison.OrdinalIgnoreCase) || ext.Equals(".rar", StringComparison.OrdinalIgnoreCase))
                                && userOption != null && userOption.DndArchiveFile == ArchieveFileOption.UploadIndividually)
                            {
                                extractSubFiles = true;
                            }
                            else if (ext.Equals(".msg", StringComparison.OrdinalIgnoreCase) && userOption != null && userOption.DndOutlookFile == OutlookFileOption.UploadIndividually)
                            {
                                extractSubFiles = true;
                            }


                            if (extractSubFiles == true)
                            {
                                // The expanded file names come from FileServiceManager. When
                                // deletion is requested, the original archive or message is
                                // deleted before its parts are checked.
                                List<string> childFiles = FileServiceManager.GetChildFileNames(fileName);
                                if (deleteSourceAfterUpload.HasValue && deleteSourceAfterUpload.Value)
                                    File.Delete(fileName);

                                // Only parts that exist are considered. A disallowed part is
                                // recorded and deleted from disk; allowed parts go to ChildFiles,
                                // not Files.
                                foreach (string file in childFiles)
                                {
                                    if (File.Exists(file))
                                    {
                                        //Check for unsupported
                                        if (FileServiceManager.IsFileTypeDisallowed(firmIntID, entityType.ToChar(), file, disallowFileTypeList))
                                        {
                                            errorMessageDissallowedType.AppendLine(file);
                                            File.Delete(file);
                                        }
                                        else
                                        {
                                            childFilesCopy.Add(file);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Files that are not expanded are uploaded as they are.
                                files.Add(fileName);
                            }
                        }
                    }
                    else if (Directory.Exists(fileName))
                    {
                        // Directory.GetFiles returns only the folder's top-level files, so
                        // subfolders are not uploaded.
                        string[] filesInFolder = Directory.GetFiles(fileName);

                        if (filesInFolder == null || filesInFolder.Length == 0)
                        {
                            // An empty folder throws, which abandons the whole drop, including
                            // files already collected from other paths; the catch shows the
                            // message.
                            throw new DocumentUIException(LeftNavBar_Msg_FolderEmpty);
                        }

                        foreach (var filePath in filesInFolder)
                        {
                            if (File.Exists(filePath))
                            {
                                //Check for unsupported file types
                                if (FileServiceManager.IsFileTypeDisallowed(firmIntID, entityType.ToChar(), filePath, disallowFileTypeList))
                                {
                                    errorMessageDissallowedType.AppendLine(filePath);
                                }
                                else
                                {
                                    files.Add(filePath);
                                }
                            }
                        }
                    }
                }

                // Nothing is sent to the add-document flow unless at least one plain or expanded
                // file survived the checks.
                if ((files != null && files.Count > 0) || (childFilesCopy != null && childFilesCopy.Count > 0))
                {
                    // Plain files and expanded parts go in separate lists. The delete flag is
                    // passed on unchanged, so a null flag reaches the add flow as null.
                    DefaultMetadata defaultMetada = new DefaultMetadata
                    {
                        FirmIntID = DocumentHelper.GetFirmIntID(),
                        CurrentUserIntID = DocumentHelper.GetUser().UserIntID,
                        CurrentUserGUID = DocumentHelper.GetUser().UserGuid,
                        EntityIntID = entityIntID,
                        EntityType = entityType,
                        Files = files,
                        ChildFiles = childFilesCopy,
                        Source = SourceType.AddToEntity,
                        DeleteSourceAfterUpload = deleteSourceAfterUpload
                    };

                    // A target folder is set only when one was given; otherwise the files are
                    // added at entity level.
                    if (folderGuid.HasValue)
                        defaultMetada.FolderGUID = folderGuid.Value;

                    //Replace the copy from the document list item with leftnavbar documents
                    this.GetDocumentServices<ILeftNavigationBar>().AddDocument(WorkItem, defaultMetada);
                }

                if (errorMessageDissallowedType.Length > 0)
                {
                    string sErrorMessage = LeftNavBar_Msg_CannotupoadedDisallowedFileType;
                    // The message is the fixed heading, a blank line, then one rejected path per
                    // line; it is caught just below and shown to the user.
                    throw new DocumentApplicationException(sErrorMessage + Environment.NewLine + Environment.NewLine + errorMessageDissallowedType.ToString());
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Central_Title, ex.Message);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public StateInfo AddFilesFromShareSafe(long entityIntID, Pfx.Document.Services.AdminService.EntityType entityType, Guid? folderTemplateDetailGuid, string folderTemplateDetailName, MetadataList metadataList)
        {
            // Always returns a StateInfo carrying the given metadata. The folderTemplateDetailName
            // argument is never read.
            StateInfo stateInfo = new StateInfo { CurrentUser = DocumentHelper.GetUser(), Documents = metadataList };
            try
            {
                stateInfo.WorkItem = WorkItem;
                // A null or empty list adds nothing. Otherwise the files are added with source
                // deletion turned on.
                if (metadataList != null && metadataList.Count > 0)
                {
                    AddFilesToEntityFromShareSafe(entityIntID, entityType, folderTemplateDetailGuid, metadataList, true);
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Central_Title, ex.Message);
            }

            return stateInfo;
        }
        /// <summary>
        /// Adds the files from shareSafe
        /// </summary>
        /// <param name="entityIntID">The entity int ID.</param>
        /// <param name="entityType">Type of the entity.</param>
        /// <param name="folderGuid">The folder GUID.</param>
        /// <param name="metadataList">The files to add.</param>
        /// <param name="deleteSourceAfterUpload">The flag that indicates whether need to delete source file or not.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void AddFilesToEntityFromShareSafe(long entityIntID, Pfx.Document.Services.AdminService.EntityType entityType, Guid? folderGuid, MetadataList metadataList, bool? deleteSourceAfterUpload)
        {
            // Created in the try block and disposed in finally, so the manager is released whether
            // the adds succeed, fail or are cancelled.
            ShareSafeManager shareSafeManager = null;
            try
            {
                StringBuilder errorMessageDissallowedType = new StringBuilder();
                // Files that need no expansion keep their Metadata, which is sent as
                // ShareSafeFiles rather than as local paths.
                List<Pfx.Document.Services.FileService.Metadata> files = new List<Pfx.Document.Services.FileService.Metadata>();
                List<string> childFilesCopy = new List<string>();

                long firmIntID = DocumentHelper.GetFirmIntID();

                Pfx.Document.Services.AdminService.DisallowFileTypeList disallowFileTypeList = FileServiceManager.GetDiallowedFileTypes();

                UserOption userOption = FileServiceManager.GetUserOption();


                List<ShareSafeMetadata> shareSafeMetadataList = new List<ShareSafeMetadata>();
                shareSafeManager = new ShareSafeManager();

                foreach (Pfx.Document.Services.FileService.Metadata metaData in metadataList)
                {
                    Pfx.Document.Services.FileService.Metadata updateMetadata = metaData;
                    // Each item's LocalSourceFilePath is the local path used for the type check
                    // and for expansion.
                    string fileName = metaData.LocalSourceFilePath;

                    #region files
                    // Items are checked by their local path's extension and type; rejected names
                    // are collected for the final message.
                    if (FileServiceManager.IsFileTypeDisallowed(firmIntID, entityType.ToChar(), fileName, disallowFileTypeList))
                    {
                        errorMessageDissallowedType.AppendLine(fileName);

                    }
                    else
                    {
                        string ext = Path.GetExtension(fileName);
                        bool extractSubFiles = false;
                        if (ext.Equals(".zip", StringComparison.OrdinalIgnoreCase) && userOption != null && userOption.DndArchiveFile == ArchieveFileOption.PromptToForUpload)
                        {
                            // A .zip under the prompt option is downloaded on its own first, so it
                            // is on disk before the user chooses and before any expansion.
                            List<ShareSafeMetadata> shareSafeZipMetadataList = new List<ShareSafeMetadata>();
                            ShareSafeMetadata shareSafeZipMetadata = new ShareSafeMetadata();
                            shareSafeZipMetadata.FileGUID = updateMetadata.FileGUID;
                            shareSafeZipMetadata.FileName = updateMetadata.Name;

                            shareSafeZipMetadataList.Add(shareSafeZipMetadata);
                            shareSafeManager.DownloadFilesFromShareSafe(shareSafeZipMetadataList, true);
                            using (PromptToUpload p = new PromptToUpload())
                            {
                                p.ResizeMode = ResizeMode.NoResize;
                                p.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                                p.ShowDialog();
                                // Cancelling skips this archive; the zip already downloaded is
                                // neither uploaded nor expanded.
                                if (p.IsCancelled)
                                {
                                    //Process next item if any exists, if cancelled skip.
                                    continue;
                                }
                                if (p.ExtractEachFileIndividually)
                                {
                                    extractSubFiles = true;
                                }
                            }

                        }
                        else if ((ext.Equals(".zip", StringComparison.OrdinalIgnoreCase) || ext.Equals(".rar", StringComparison.OrdinalIgnoreCase))
                            && userOption != null && userOption.DndArchiveFile == ArchieveFileOption.UploadIndividually)
                        {
                            // Archives that will be expanded are downloaded one at a time right
                            // away, because GetChildFileNames needs the local file.
                            shareSafeManager.DownloadFilesFromShareSafe(new List<ShareSafeMetadata> { new ShareSafeMetadata { FileGUID = updateMetadata.FileGUID, FileName = updateMetadata.Name } }, true);
                            extractSubFiles = true;
                        }
                        else if (ext.Equals(".msg", StringComparison.OrdinalIgnoreCase) && userOption != null && userOption.DndOutlookFile == OutlookFileOption.UploadIndividually)
                        {
                            // Outlook messages to be split are likewise downloaded first so their
                            // parts can be read from the local path.
                            shareSafeManager.DownloadFilesFromShareSafe(new List<ShareSafeMetadata> { new ShareSafeMetadata { FileGUID = updateMetadata.FileGUID, FileName = updateMetadata.Name } }, true);
                            extractSubFiles = true;
                        }


                        if (extractSubFiles == true)
                        {
                            // Expansion works on the downloaded local file. With deletion
                            // requested, that local file is removed before its parts are handled.
                            List<string> childFiles = FileServiceManager.GetChildFileNames(fileName);
                            if (deleteSourceAfterUpload.HasValue && deleteSourceAfterUpload.Value)
                                File.Delete(fileName);

                            foreach (string file in childFiles)
                            {
                                if (File.Exists(file))
                                {
                                    //Check for unsupported
                                    if (FileServiceManager.IsFileTypeDisallowed(firmIntID, entityType.ToChar(), file, disallowFileTypeList))
                                    {
                                        errorMessageDissallowedType.AppendLine(file);
                                        File.Delete(file);
                                    }
                                    else
                                    {
                                        // Allowed parts are uploaded as local child files, like
                                        // parts in AddFilesToEntity.
                                        childFilesCopy.Add(file);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Files not expanded are queued for one batch download after the loop,
                            // and their Metadata is queued for upload.
                            ShareSafeMetadata shareSafeMetadata = new ShareSafeMetadata();
                            shareSafeMetadata.FileGUID = updateMetadata.FileGUID;
                            shareSafeMetadata.FileName = updateMetadata.Name;

                            shareSafeMetadataList.Add(shareSafeMetadata);
                            files.Add(updateMetadata);
                        }
                    }
                    #endregion

                }

                // The batch download is called even when the queue is empty, for example when
                // every item was an expanded archive.
                shareSafeManager.DownloadFilesFromShareSafe(shareSafeMetadataList, true);

                if ((files != null && files.Count > 0) || (childFilesCopy != null && childFilesCopy.Count > 0))
                {
                    // Same as AddFilesToEntity, except that whole files travel as ShareSafeFiles
                    // metadata and the drag-drop source is marked as the ShareSafe document list.
                    DefaultMetadata defaultMetada = new DefaultMetadata
                    {
                        FirmIntID = DocumentHelper.GetFirmIntID(),
                        CurrentUserIntID = DocumentHelper.GetUser().UserIntID,
                        CurrentUserGUID = DocumentHelper.GetUser().UserGuid,
                        EntityIntID = entityIntID,
                        EntityType = entityType,
                        ShareSafeFiles = files,
                        ChildFiles = childFilesCopy,
                        Source = SourceType.AddToEntity,
                        DeleteSourceAfterUpload = deleteSourceAfterUpload,
                        DragDropSourceType = SourceType.ShareSafeDocumnetList
                    };

                    if (folderGuid.HasValue)
                        defaultMetada.FolderGUID = folderGuid.Value;

                    //Replace the copy from the document list item with leftnavbar documents
                    this.GetDocumentServices<ILeftNavigationBar>().AddDocument(WorkItem, defaultMetada);
                }

                // As in AddFilesToEntity, allowed files are added before the rejected ones are
                // reported.
                if (errorMessageDissallowedType.Length > 0)
                {
                    string sErrorMessage = LeftNavBar_Msg_CannotupoadedDisallowedFileType;
                    throw new DocumentApplicationException(sErrorMessage + Environment.NewLine + Environment.NewLine + errorMessageDissallowedType.ToString());
                }

            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Central_Title, ex.Message);
            }
            finally
            {
                // The manager is set to null before the try block, so a failure before it is
                // created skips the dispose.
                if (shareSafeManager != null)
                    shareSafeManager.Dispose();
            }
        }


        /// <summary>
        /// Save the Most Recent Documents.
        /// </summary>
        /// <param name="recentEntities"></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void SaveRecentEntities(Pfx.Document.Services.FileService.RecentEntities recentEntities)
        {
            try
            {
                using (DocumentServiceClient service = new DocumentServiceClient("DocumentServiceEndpoint"))
                {
                    // Saves the recent entities through the document service. Failures are
                    // reported and not passed on, so the caller cannot tell whether the save
                    // succeeded.
                    service.SaveRecentEntities(recentEntities);
                }
            }
            catch (Exception ex)
            {
                PfxExceptionService.HandleUIException(ex);
                DocumentExceptionHandler.HandleUIException(ex, LeftNavBar_Msg_SaverecententityFailed, 1121);
            }
        }

        /// <summary>
        /// Deletes the saved search.
        /// </summary>
        /// <param name="savedSearchIntID">The saved search int ID.</param>
        /// <param name="timeStamp">The time stamp.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void DeleteSavedSearch(long savedSearchIntID, byte[] timeStamp)
        {
            try
            {
                using (SearchServiceClient client = new SearchServiceClient("SearchServiceEndpoint"))
                {
                    // The timestamp goes with the delete, so the server can check it against the
                    // stored search.
                    client.DeleteSavedSearch(savedSearchIntID, timeStamp);                    
                }
                // The cached saved search is removed only after the service delete succeeds; if
                // the delete fails, the cache keeps the entry.
                CacheManager.RemoveSavedSearch(savedSearchIntID);
            }
            catch (Exception ex)
            {
                PfxExceptionService.HandleUIException(ex);
                DocumentExceptionHandler.HandleUIException(ex,  LeftNavBar_Msg_DeleteSaveSearchFailed, 1089);
            }
        }
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public BindingList<string> InsertFavouriteEntityList(FavouriteEntityList favouriteEntityList)
        {
            try
            {
                // A null or empty list returns null without calling the service. A failed call
                // also returns null, after it has been reported.
                if (favouriteEntityList != null && favouriteEntityList.Count > 0)
                {
                    using (SearchServiceClient client = new SearchServiceClient("SearchServiceEndpoint"))
                    {
                        
                       // Returns the service's result directly; the client is disposed when the
                       // using block is left.
                       return client.InsertFavouriteEntityList(favouriteEntityList);
                    }
                }
            }
            catch (Exception ex)
            {
                PfxExceptionService.HandleUIException(ex);
                DocumentExceptionHandler.HandleUIException(ex, LeftNavBar_Msg_InsertFailed, 1123);
            }
            return null;
        }
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void UpdateListOptionState(ListOptionState listOptionState)
        {
            try
            {
                using (AdminServiceClient client = new AdminServiceClient())
                {
                    // Sends the list option state to the admin service. Failures are reported with
                    // this method's message and code and then dropped.
                    client.UpdateListOptionState(listOptionState);
                }
            }
            catch (Exception ex)
            {
                PfxExceptionService.HandleUIException(ex);
                DocumentExceptionHandler.HandleUIException(ex, LeftNavBar_Msg_UpdateListOptionState, 1184);
            }
        }

   

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public ClientService.PortalMap GetPortalMapByFirmIntIDEntityIntID(ClientService.EntityType entityType, long entityIntID)
        {
            try
            {
                using (ClientServiceClient service = new ClientServiceClient())
                {
                    // Returns the service's portal map for the entity, which may itself be null.
                    return service.GetPortalMapByFirmIntIDEntityIntID(entityType, entityIntID);
                }
            }
            catch (Exception exc)
            {
                // Only DocumentExceptionHandler is called here, not PfxExceptionService. The
                // method then returns null, which GetEntityFolderList does not check.
                DocumentExceptionHandler.HandleUIException(exc, FirmPlugin_Msg_GetPortalMapFailed, 1053);
            }
            return null;
        }

        #endregion
    }
}
