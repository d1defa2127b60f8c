/*
 * Starts the document central module inside a CompositeUI work item and handles its lifetime. The
 * constructor marks the root work item and loads dependent modules. Run registers services and,
 * unless the parent work item says the module was loaded from the dashboard, subscribes to global
 * event topics and schedules a delayed hyperlink check. The LoadDocumentCentral topic builds the
 * tabbed views through AddViews, which then fills the recent, checked-out, discussion,
 * offline-sync and task-assignment tabs from thread-pool threads that hand their UI work back to
 * the WPF dispatcher. Hyperlink and shortcut requests read from the command line are parsed in
 * ProcessHyperLinkRequest, resolved through GetMetadata and sent to DirectEdit or Download.
 * Dispose removes the subscriptions and clears the shared fields, and the isDisposed flag keeps
 * late background errors from being reported after teardown.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using MELRILIX.CommonUIFramework.Controls;
using MELRILIX.CommonUIFramework.Infrastructure.Interface;
using MELRILIX.CommonUIFramework.Infrastructure.Interface.Services;
using MELRILIX.CommonUI.FAM.Interface.Services;
using MELRILIX.Document.UI.Common.Main;
using MELRILIX.Document.UI.Common.UIClasses;
using MELRILIX.Document.UI.DocumentCentral.Interface.Callback;
using MELRILIX.Document.UI.DocumentCentral.Interface.Entities;
using MELRILIX.Document.UI.DocumentCentral.Interface.Services;
using MELRILIX.Document.UI.DocumentCentral.Services;
using MELRILIX.Document.UI.DocumentCentral.Views;
using RecentEntities = MELRILIX.Document.UI.DocumentCentral.Views.RecentEntities;
using MELRILIX.Document.UI.DocumentCentral.UIClasses;
using MELRILIX.Document.UI.Layout.Interface.Services;
using MELRILIX.Document.UI.PortalLicense.Interface;
using Melrilix.ProSystemFx.Security.Authorization;
using Permissions = Melrilix.ProSystemFx.Security.Authorization.Permissions;
using Infragistics.Windows.DataPresenter;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.Utility;
using Microsoft.Practices.CompositeUI.Windows;
using Microsoft.Practices.CompositeUI.Windows.Workspaces;
using Microsoft.Practices.ObjectBuilder;
using MELRILIX.Pfx.MDS.Proxies;
using MELRILIX.Document.UI.Common;

using Melrilix.Document.Ui.Resources;
using ELDETEC.Axcess.Document.Common.Models;
using MELRILIX.Pfx.Document.Services.FileService;
using MELRILIX.Pfx.Document.Services.SearchService;
using MELRILIX.Pfx.Document.Services.FileDiscussionService;

namespace MELRILIX.Document.UI.DocumentCentral
{
    /// <summary>
    /// The module entry point
    /// </summary>
    public class ModuleController : WorkItemController, IDisposable
    {
      
        #region Variable
        /// <summary>
        /// Root work item received by the constructor. It is kept apart from base.WorkItem, and
        /// Dispose sets it to null, so any code that runs after teardown and reads it fails inside
        /// its own try block.
        /// </summary>
        private WorkItem _workItem;
        /// <summary>
        /// Thread that runs the offline sync started by LoadDocumentCentral. The thread sets this
        /// field back to null when its work ends, so a non-null value means a sync is still
        /// running.
        /// </summary>
        private Thread newThread = null;
        /// <summary>
        /// True unless the parent work item holds a LoadedFromDashboard item set to true. It
        /// controls whether subscriptions are added and removed, and whether Run schedules the
        /// delayed hyperlink check.
        /// </summary>
        private bool forDocumentCentral = false;
        /// <summary>
        /// Set once, by Dispose(bool). Background error callbacks test it on the UI thread so they
        /// stay silent after teardown, and a second Dispose uses it to skip this class's cleanup.
        /// </summary>
        private bool isDisposed = false;

        //For intializing a file list on window activated (as we are using the same team intance)
        private RecentEntities _recentEntities;
        /// <summary>
        /// Checked-out files tab, cached by AddViews or looked up lazily in LoadRecentItems. Both
        /// this field and _recentEntities must be set before recent files are fetched.
        /// </summary>
        private CheckedOutFiles _checkedOutFiles;
        /// <summary>
        /// Static and shared by every instance. ProcessHyperLinkRequest holds it while it resolves
        /// a file and shows its dialogs, so the lookup-and-act part of two requests never overlaps
        /// across threads.
        /// </summary>
        private static object hyperLinkOperationSyncObject;
        #endregion

        #region Constructor

        /// <summary>
        /// Runs once per process, before the class is first used. The lock object and the header
        /// context menu class handler are therefore set up a single time, no matter how many
        /// controllers are created.
        /// </summary>
        static ModuleController()
        {
            hyperLinkOperationSyncObject = new object();
            //WPF data grid Content menu for list column
            InitializeHearderMenu();
        }

        /// <summary>
        /// The InjectionConstructor attribute makes ObjectBuilder use this overload and fill both
        /// parameters from registered services. The controller keeps the root work item and asks
        /// the load-on-demand service for the Sdk and DocumentCentralProfile modules before Run is
        /// called.
        /// </summary>
        [InjectionConstructor()]
        public ModuleController([ServiceDependency]WorkItem rootWorkItem, [ServiceDependency]ILoadonDemandService loadOnDemandService)
        {
            _workItem = rootWorkItem;
            // Items.Add stores the string DocumentCentral under the id ModuleID, so other code can
            // find this module's marker on the root work item by that id.
            _workItem.Items.Add("DocumentCentral", "ModuleID");

            //Instantiate the document service as items[module id]
            loadOnDemandService.LoadModules(rootWorkItem, "Sdk", "DocumentCentralProfile");
        }
        #endregion Constructor
        #region Overrided Methods
        /// <summary>
        /// Called when the module is initialized, Look in Microsoft.Practices.CompositeUI.WorkItem.Run for more details.
        /// </summary>
        public override void Run()
        {
            // The window workspace is added only when it is not registered yet. AddViews checks
            // the same name before adding it.
            if (!_workItem.Workspaces.Contains("DocumentWindowWorksapce"))
            {
                // Created here so that the dialogs opened through subscriptions, such as advanced
                // search and portal reports, have a window workspace even before AddViews runs.
                WindowWorkspace documentWindowWorksapce = new WindowWorkspace();
                _workItem.Workspaces.Add(documentWindowWorksapce, "DocumentWindowWorksapce");
            }

            // SetWordSearchFlg swallows every failure, so a missing firm configuration or
            // workspace service never stops Run from reaching the subscriptions below.
            SetWordSearchFlg();
            AddServices();
            ExtendMenu();
            ExtendToolStrip();

            // Get<object> returns null when the parent holds no LoadedFromDashboard item, and that
            // case counts as a normal central load. For example, item absent gives
            // forDocumentCentral true, item true gives false, and item false gives true.
            var loadedFromDashboard = base.WorkItem.Parent.Items.Get<object>("LoadedFromDashboard");
            forDocumentCentral = (loadedFromDashboard == null || !((bool)loadedFromDashboard));

            // Must come after the forDocumentCentral assignment, because the subscriptions are
            // added only when that flag is true.
            InitializeEventSubcriptions();
            if (forDocumentCentral)
            {
                // The hyperlink check runs on a pool thread that waits one second and then passes
                // ProcessHyperLinkRequest to the UI dispatcher, because that method shows dialogs
                // and must run on the UI thread. Run returns without waiting. Null sender and args
                // are acceptable because the method reads its input from the application service's
                // command-line dictionary.
                ThreadPool.QueueUserWorkItem((state) =>
                {
                    Trace.TraceInformation("\nProcess hyper link request with 1 second delay from document central module load.");
                    Thread.Sleep(1000);
                    // Dispatcher.Invoke is synchronous, so this pool thread stays blocked until
                    // the hyperlink request has finished, including any dialog the user has to
                    // close.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        ProcessHyperLinkRequest(null, null);
                    }));
                });
            }

            // FileUploadHelper holds this as a static flag. It is set from the feature manager's
            // ENABLE_DOCUMENT_DISTRIBUTED_STORAGE feature as the last step of Run, so the most
            // recent Run decides its value for the whole process.
            FileUploadHelper.IsDocumentDistributedStorageEnabled = base.WorkItem.Services.Get<IFAMFeatureManagerService>().IsFeatureEnabled("ENABLE_DOCUMENT_DISTRIBUTED_STORAGE");
        }
        #endregion Overrided Methods
        #region Methods
        /// <summary>
        /// To set Word Search flag on the document workspace service from the firm configuration.
        /// </summary> 
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void SetWordSearchFlg()
        {
            // An empty catch means any error from the service lookup or the firm configuration
            // leaves the workspace service's flag unchanged, and Run carries on.
            try
            {
                //Allow word search for document - Retrieve firm configuration
                IDocumentWorkspaceService docService = base.WorkItem.Services.Get<IDocumentWorkspaceService>();
                // When no workspace service is registered, the firm's word search setting is
                // simply not applied.
                if (docService != null)
                {
                    docService.SetAllowWordSearchFlag(CacheManager.GetFirmConfiguration().AllowWordSearchFlg);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Initialize Header menu for Document central file list.
        /// </summary>
        private static void InitializeHearderMenu()
        {
            // You need to register your handler for all the classes derived from Element class (IMPORTANT *!!!*).
            EventManager.RegisterClassHandler(typeof(HeaderLabelArea), FrameworkElement.ContextMenuOpeningEvent, new ContextMenuEventHandler(OnHeaderContextMenuOpening));
        }

        /// <summary>
        /// Show context menu field chooser for Document central file list on HeaderLabelArea 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void OnHeaderContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // Because this is a class handler, it runs for every HeaderLabelArea in the process. A
            // grid opts in by storing a ContextMenuEventHandler in its FieldLayout.Tag. Layouts
            // with no Tag, or with a Tag of another type, keep the default context menu.
            if ((sender as HeaderLabelArea).FieldLayout != null)
            {
                // Here you should test if the event should be handled for the current FieldLayout.
                // One way to mark FieldLayout is using FieldLayout Tag property.
                ContextMenuEventHandler handler = (sender as HeaderLabelArea).FieldLayout.Tag as ContextMenuEventHandler;

                // The assembly check calls only handlers defined in this assembly. A handler from
                // another assembly placed in the Tag is ignored, and so is a Tag that the as-cast
                // turns into null.
                if (handler != null && handler.Method.Module.Assembly == typeof(ModuleController).Assembly)
                    handler(sender, e);

            }

            // Do not handle this event for other FieldLayouts

        }


        /// <summary>
        /// Adding a services to the central services.
        /// </summary>
        private void AddServices()
        {
            // The service is registered on the root work item, so the dashboard service is shared
            // across modules. The Contains check stops a second Run, or another module, from
            // adding a duplicate registration.
            if (!base.WorkItem.RootWorkItem.Services.Contains<IDashBoardService>())
            {
                base.WorkItem.RootWorkItem.Services.AddNew(typeof(DashBoardService), typeof(IDashBoardService));
            }
        }

        /// <summary>
        /// Extends the menu with document menu items.
        /// </summary>
        private void ExtendMenu()
        {
        }

        /// <summary>
        /// Extends the tool strip with document strip items.
        /// </summary>
        private void ExtendToolStrip()
        {
        }

        /// <summary>
        /// Add the Managed view content to workspaces.
        /// </summary>
        private void AddViews()
        {
            // Every view below follows the same get-or-create pattern keyed by a fixed smart part
            // name. A repeated LoadDocumentCentral therefore shows the existing instance again
            // instead of building a second one.
            TopFrame managedContent;
            if (_workItem.SmartParts.Contains("DocumentCentralTopFrame"))
                managedContent = base.WorkItem.SmartParts.Get<TopFrame>("DocumentCentralTopFrame");
            else
                managedContent = base.WorkItem.SmartParts.AddNew<TopFrame>("DocumentCentralTopFrame");

            // DocumentTopWorkspace, DocumentLeftWorkspace and DocumentContentWorkspace are looked
            // up by name and must already be registered on the work item when LoadDocumentCentral
            // fires; this controller creates only the window workspace.
            base.WorkItem.Workspaces["DocumentTopWorkspace"].Show(managedContent);

            LeftNavigationBar leftNavBar;
            if (_workItem.SmartParts.Contains("DocumentLeftNavigationBar"))
                leftNavBar = base.WorkItem.SmartParts.Get<LeftNavigationBar>("DocumentLeftNavigationBar");
            else
                leftNavBar = base.WorkItem.SmartParts.AddNew<LeftNavigationBar>("DocumentLeftNavigationBar");

            base.WorkItem.Workspaces["DocumentLeftWorkspace"].Show(leftNavBar);


            // The file list and recent access views come from the document service instead of
            // being created here, so their type and their reuse between calls depend on that
            // service.
            IDocumentServices documentServices = _workItem.Services.Get<IDocumentServices>();

            //Add the Document list as smartpart(Tab window).
            using (TabSmartPartInfo info = new TabSmartPartInfo())
            {
                // ActivateTab false adds the tab without moving focus to it. The recent access
                // files tab below does not set ActivateTab, so it keeps the TabSmartPartInfo
                // default.
                info.ActivateTab = false;
                info.Description = Central.ModuleController_Const_FileList;
                // First pins the file list as the leftmost tab. Every later tab uses After, so the
                // tabs appear in the order they are shown in this method.
                info.Position = TabPosition.First;
                info.Title = Central.ModuleController_Const_FileList;
                object ctrlsmartPart = documentServices.GetFileListGridSmartPart(base.WorkItem);
                base.WorkItem.Workspaces["DocumentContentWorkspace"].Show(ctrlsmartPart, info);
            }


            //Add the Recent List as smartpart(Tab window).
            using (TabSmartPartInfo info = new TabSmartPartInfo())
            {
                info.Description = Central.ModuleController_Const_RecentaccessFile;
                info.Position = TabPosition.After;
                info.Title = Central.ModuleController_Const_RecentFile;

                object ctrlsmartPart = documentServices.GetRecentAccessFilesSmartPart(base.WorkItem);
                base.WorkItem.Workspaces["DocumentContentWorkspace"].Show(ctrlsmartPart, info);
            }

            //Add the Recent Entities list as smartpart(Tab window).
            using (TabSmartPartInfo info = new TabSmartPartInfo())
            {
                info.ActivateTab = false;
                info.Description = Central.ModuleController_Const_RecentaccessEntities;
                info.Position = TabPosition.After;
                info.Title = Central.ModuleController_Const_RecentEntities;
                // The instance is kept in _recentEntities so that LoadRecentItems can fill it
                // later from a pool thread without another lookup.
                if (_workItem.SmartParts.Contains("DocumentRecentEntities"))
                    _recentEntities = base.WorkItem.SmartParts.Get<RecentEntities>("DocumentRecentEntities");
                else
                    _recentEntities = base.WorkItem.SmartParts.AddNew<RecentEntities>("DocumentRecentEntities");

                base.WorkItem.Workspaces["DocumentContentWorkspace"].Show(_recentEntities, info);
            }

            //Add the FileGroup list as smartpart(Tab window).
            if (SecurityHelper.HasPermission(Permissions.ProSystemfxDocument.DocumentCentral.FileGroupsView.Instance()))
            {
                using (TabSmartPartInfo info = new TabSmartPartInfo())
                {
                    info.ActivateTab = false;
                    info.Description = Central.ModuleController_Const_FileGroups;
                    info.Position = TabPosition.After;
                    info.Title = Central.ModuleController_Const_FileGroups;
                    FileGroups fileGroups;
                    if (_workItem.SmartParts.Contains("DocumentFileGroups"))
                        fileGroups = base.WorkItem.SmartParts.Get<FileGroups>("DocumentFileGroups");
                    else
                        fileGroups = base.WorkItem.SmartParts.AddNew<FileGroups>("DocumentFileGroups");
                    base.WorkItem.Workspaces["DocumentContentWorkspace"].Show(fileGroups, info);
                }
            }

            //Add the Checked out Files as smartpart(Tab window).
            using (TabSmartPartInfo info = new TabSmartPartInfo())
            {
                info.ActivateTab = false;
                info.Description = Central.ModuleController_Const_CheckOutFiles;
                info.Position = TabPosition.After;
                info.Title = Central.ModuleController_Const_CheckOutFiles;
                // Cached in _checkedOutFiles for the same reason as _recentEntities:
                // LoadRecentItems fills both from one service call.
                if (_workItem.SmartParts.Contains("DocumentCheckedOutFiles"))
                    _checkedOutFiles = base.WorkItem.SmartParts.Get<CheckedOutFiles>("DocumentCheckedOutFiles");
                else
                    _checkedOutFiles = base.WorkItem.SmartParts.AddNew<CheckedOutFiles>("DocumentCheckedOutFiles");

                base.WorkItem.Workspaces["DocumentContentWorkspace"].Show(_checkedOutFiles, info);
            }

            // Same guard as in Run. If the window workspace has been removed since then, it is
            // created again before any dialog needs it.
            if (!base.WorkItem.Workspaces.Contains("DocumentWindowWorksapce"))
            {
                WindowWorkspace documentWindowWorksapce = new WindowWorkspace();
                base.WorkItem.Workspaces.Add(documentWindowWorksapce, "DocumentWindowWorksapce");
            }

            // PendingApproval Tab
            if (SecurityHelper.IsAccountLicensedForIntegratedPortal())
            {
                using (TabSmartPartInfo info = new TabSmartPartInfo())
                {
                    info.ActivateTab = false;
                    info.Description = Central.ModuleController_Const_PendingApproval;
                    info.Position = TabPosition.After;
                    info.Title = Central.ModuleController_Const_PendingApproval;
                    PendingApproval pendingApproval;
                    if (_workItem.SmartParts.Contains("DocumentPendingApproval"))
                        pendingApproval = base.WorkItem.SmartParts.Get<PendingApproval>("DocumentPendingApproval");
                    else
                        pendingApproval = base.WorkItem.SmartParts.AddNew<PendingApproval>("DocumentPendingApproval");

                    base.WorkItem.Workspaces["DocumentContentWorkspace"].Show(pendingApproval, info);

                }
            }

            //Cloud Sync
            if (SecurityHelper.IsAccountLicensedForDocumentSAAS())
            {
                using (TabSmartPartInfo info = new TabSmartPartInfo())
                {
                    info.ActivateTab = false;
                    info.Description = Central.ModuleController_Const_ShareSafe;
                    info.Position = TabPosition.After;
                    info.Title = Central.ModuleController_Const_ShareSafe;

                    ShareSafe shareSafe;
                    if (_workItem.SmartParts.Contains("DocumentShareSafe"))
                        shareSafe = base.WorkItem.SmartParts.Get<ShareSafe>("DocumentShareSafe");
                    else
                        shareSafe = base.WorkItem.SmartParts.AddNew<ShareSafe>("DocumentShareSafe");

                    base.WorkItem.Workspaces["DocumentContentWorkspace"].Show(shareSafe, info);
                }
            }

            //Apply the style for this tab item.
            ApplyTabItemStyle();
            #region Load tabs in parallel

            // The four loaders run on separate pool threads with no ordering between them, so the
            // discussions, synchronize files and task assignment tabs may appear in any order.
            // Each loader hands its UI work to the dispatcher and reports its own errors.
            ThreadPool.QueueUserWorkItem((state) =>
            {
                ShowDiscussionsTab();
            });

            ThreadPool.QueueUserWorkItem((state) =>
            {
                ShowOfflineSyncDocumentResultList();
            });

            ThreadPool.QueueUserWorkItem((state) =>
            {
                LoadRecentItems();
            });

            ThreadPool.QueueUserWorkItem((state) =>
            {
                ShowTaskAssignmentTab();
            });

            #endregion

        }

        /// <summary>
        /// Apply the style to tab item.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void ApplyTabItemStyle()
        {
            // Returns quietly when the content workspace is not a TabWorkspace, so no style is
            // forced onto other workspace types.
            IWorkspace workSpace = base.WorkItem.Workspaces["DocumentContentWorkspace"];
            if (workSpace as TabWorkspace == null) return;

            TabWorkspace destinationWorkspace = workSpace as TabWorkspace;
            foreach (var item in destinationWorkspace.TabItems)
            {
                try
                {
                    // SetResourceReference looks up the PfxTabItem1 key through the resource tree
                    // and follows later changes to that resource, unlike a one-time assignment of
                    // Style.
                    item.Value.SetResourceReference(FrameworkElement.StyleProperty, "PfxTabItem1");
                }
                catch
                {
                    //supress because inherited controls style may fail.
                }
            }
        }

        /// <summary>
        /// Get the Recent Accessed file list.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void LoadRecentItems()
        {

            try
            {
                // Both lists start empty, so when the service returns no entries the two tabs are
                // still refreshed, with empty lists.
                DocumentEntityList recentEntities = new DocumentEntityList();
                DocumentEntityList checkedOutFiles = new DocumentEntityList();

                // The lazy lookups cover a call that arrives before AddViews has cached the views.
                // If either view still cannot be found, nothing is fetched and the method ends
                // quietly. After Dispose, _workItem is null, the lookup throws, and the catch
                // stays silent because isDisposed is set.
                if (_recentEntities == null)
                {
                    if (_workItem.SmartParts.Contains("DocumentRecentEntities"))
                        _recentEntities = base.WorkItem.SmartParts.Get<RecentEntities>("DocumentRecentEntities");
                }
                if (_checkedOutFiles == null)
                {
                    if (_workItem.SmartParts.Contains("DocumentCheckedOutFiles"))
                        _checkedOutFiles = base.WorkItem.SmartParts.Get<CheckedOutFiles>("DocumentCheckedOutFiles");
                }

                if (_recentEntities != null && _checkedOutFiles != null)
                {
                    using (DocumentServiceClient service = new DocumentServiceClient("DocumentServiceEndpoint"))
                    {
                        // One service call returns both kinds of entry, and they are split by
                        // ResultType. An entry that is neither CheckOut nor Recent is dropped. For
                        // example, three entries typed Recent, CheckOut and Recent give two recent
                        // items and one checked-out item.
                        DocumentEntityList source = service.GetRecentFiles(SecurityHelper.IsAccountLicensedForIntegratedPortal());
                        foreach (var recFile in source)
                        {
                            if (recFile.ResultType == ResultType.CheckOut)
                                checkedOutFiles.Add(recFile);
                            else if (recFile.ResultType == ResultType.Recent)
                                recentEntities.Add(recFile);
                        }
                    }

                    // The views are WPF controls, so ShowList must run on the UI thread. Invoke
                    // blocks this pool thread until both lists are shown.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        _recentEntities.ShowList(recentEntities);
                        _checkedOutFiles.ShowList(checkedOutFiles);
                    }));
                }
            }
            catch (Exception exception)
            {

                // Errors are reported on the UI thread and only while the controller is alive, so
                // a failure that races with Dispose is not shown to the user.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    if (!isDisposed)
                        ExceptionHelper.Handle(exception);
                }));

            }

        }

        /// <summary>
        /// Get the Task Assignment file list.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void ShowTaskAssignmentTab()
        {
            // Called both from a pool thread started by AddViews and from the TaskAssignedToFile
            // subscription on the UI thread.
            TabWorkspace documentContentWorkspace = (TabWorkspace)base.WorkItem.Workspaces["DocumentContentWorkspace"];

            var taskAssignments = base.WorkItem.SmartParts.Get("DocumentTaskAssignments");
            var myTaskAssignmentFileList = base.WorkItem.SmartParts.Get("DocumentMyTaskAssignmentFileList");
            var otherTaskAssignmentFileList = base.WorkItem.SmartParts.Get("DocumentOthersTaskAssignmentFileList");

            // If any one of the three task assignment views already exists, the tab is treated as
            // shown and nothing is rebuilt. The service is asked to add it only when all three are
            // absent.
            if (taskAssignments != null || myTaskAssignmentFileList != null || otherTaskAssignmentFileList != null)
                return;

            try
            {
                // The service call builds UI, so it goes through the dispatcher. When this method
                // is already on the UI thread, Invoke runs the delegate directly.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    _workItem.Services.Get<IDocumentServices>().GetTaskAssignmentTabFromCentral(_workItem);
                }));
            }
            catch (Exception exception)
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    if (!isDisposed)
                    {
                        PfxExceptionService.HandleUIException(exception);
                        DocumentExceptionHandler.HandleUIException(exception, Central.ModuleController_Msg_GetOfflineSynFailed, 1116);
                    }
                }));

            }
        }

        /// <summary>
        /// Get the Offline list.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void ShowOfflineSyncDocumentResultList()
        {
            DocumentSearchResultList offLineSyncSearchResultList = null;
            try
            {
                using (SearchServiceClient service = new SearchServiceClient("SearchServiceEndpoint"))
                {
                    // The synchronize files tab is added only when the search returns at least one
                    // result. A null or empty result leaves the tab out.
                    offLineSyncSearchResultList = service.GetOfflineSyncDocumentSearchResultList(SecurityHelper.IsAccountLicensedForIntegratedPortal());
                    if (offLineSyncSearchResultList != null && offLineSyncSearchResultList.Count > 0)
                    {
                        // Invoke is called inside the using block, so the search client stays open
                        // until the UI thread has built the tab from the list.
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            using (TabSmartPartInfo info = new TabSmartPartInfo())
                            {
                                info.ActivateTab = false;
                                info.Description = Central.ModuleController_Const_SynchronizeFiles;
                                info.Position = TabPosition.After;
                                info.Title = Central.ModuleController_Const_SynchronizeFiles;
                                // The result list is handed to the document service, which builds
                                // the smart part around it. This tab has no get-or-create lookup
                                // by name.
                                object ctrlsmartPart = _workItem.Services.Get<IDocumentServices>().GetSyncFileListSmartPart(base.WorkItem, offLineSyncSearchResultList);
                                base.WorkItem.Workspaces["DocumentContentWorkspace"].Show(ctrlsmartPart, info);
                            }
                        }));
                    }
                }
            }
            catch (Exception exception)
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    if (!isDisposed)
                    {
                        PfxExceptionService.HandleUIException(exception);
                        DocumentExceptionHandler.HandleUIException(exception, Central.ModuleController_Msg_GetOfflineSynFailed, 1116);
                    }
                }));
            }
        }

        /// <summary>
        /// To add the discussion tab, if there is any discussions for the logged in user.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void ShowDiscussionsTab()
        {
            FileDiscussionList fileDiscussionList = null;
            try
            {
                // The client is disposed before any UI work starts; only the fetched list crosses
                // over to the dispatcher.
                using (FileDiscussionServiceClient service = new FileDiscussionServiceClient())
                {
                    fileDiscussionList = service.GetDiscussionListByUser();
                }

                // A null or empty list skips the tab, so a user with no discussions sees none.
                // DisplyDiscussionsTab calls this method again when a discussion changes.
                if (fileDiscussionList != null && fileDiscussionList.Count > 0)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        using (TabSmartPartInfo info = new TabSmartPartInfo())
                        {
                            info.ActivateTab = false;
                            info.Description = Central.ModuleController_Const_Discussions;
                            info.Position = TabPosition.After;
                            info.Title = Central.ModuleController_Const_Discussions;
                            Discussions discussions;
                            if (_workItem.SmartParts.Contains("DocumentDiscussions"))
                                discussions = base.WorkItem.SmartParts.Get<Discussions>("DocumentDiscussions");
                            else
                                discussions = base.WorkItem.SmartParts.AddNew<Discussions>("DocumentDiscussions");

                            base.WorkItem.Workspaces["DocumentContentWorkspace"].Show(discussions, info);
                            // ShowList refreshes the new or reused view with the list just
                            // fetched, each time this method runs.
                            discussions.ShowList(fileDiscussionList);
                        }
                    }));
                }
            }
            catch (Exception exception)
            {
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    if (!isDisposed)
                    {
                        PfxExceptionService.HandleUIException(exception);
                        DocumentExceptionHandler.HandleUIException(exception, Central.Discussion_Msg_DiscussionFailed, 1031);
                    }
                }));
            }
        }
        #endregion Methods

        #region Events
        #region Publish

        /// <summary>
        /// CompositeUI's event broker delivers these topics by name. Global scope reaches
        /// subscribers in every work item. WorkItem scope reaches only this controller's work item.
        /// Descendants reaches that work item and those below it.
        /// </summary>
        [EventPublication("DocumentCentralContextMenuOperationCompleted", PublicationScope.Global)]
        public event EventHandler<DataEventArgs<StateInfo>> DocumentCentralContextMenuOperationCompleted;

        [EventPublication("ContextMenuOperationCompleted", PublicationScope.Global)]
        public event EventHandler<DataEventArgs<StateInfo>> ContextMenuOperationCompleted;

        [EventPublication("DocumentAdded", PublicationScope.WorkItem)]
        public event EventHandler<DataEventArgs<Metadata>> DocumentAdded;

        [EventPublication("DocumentsRestored", PublicationScope.WorkItem)]
        public event EventHandler DocumentsRestored;

        [EventPublication("DocumentsCloudRestored", PublicationScope.WorkItem)]
        public event EventHandler DocumentsCloudRestored;

        [EventPublication("DocumentGetSyncFiles", PublicationScope.WorkItem)]
        public event EventHandler DocumentGetSyncFiles;

        [EventPublication("DocumentApproved", PublicationScope.Global)]
        public event EventHandler<PendingApprovalEventArgs> DocumentApproved;

        /// <summary>
        /// Persist the user token.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void PersistUserToken()
        {
            // Saves the current user's GUID together with the account number through the security
            // XML helper. Any failure is swallowed so that LoadDocumentCentral goes on to the
            // licence check.
            try
            {
                SecurityXmlHelper.Instance.Save(DocumentHelper.GetUser().UserGuid, DocumentHelper.GetAccountNumber());
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Publish when List option state is saved properly..
        /// </summary>
        [EventPublication("topic://SaveListOptionState", PublicationScope.Descendants)]
        public event EventHandler<EventArgs> SaveListOptionState;

        #endregion Publish
        #region Subscribe

        /// <summary>
        /// Initialize the subscribe events.
        /// </summary>
        private void InitializeEventSubcriptions()
        {
            if (forDocumentCentral)
            {
                // Each subscription names a public method of this class as a string, and the
                // broker finds the method by reflection. Renaming a handler therefore means
                // changing the matching string here and in RemoveEventSubscriptions.
                // ThreadOption.UserInterface makes the broker call the handler on the UI thread.
                base.WorkItem.RootWorkItem.EventTopics["LoadDocumentCentral"].AddSubscription(this, "LoadDocumentCentral", base.WorkItem, ThreadOption.UserInterface);
                base.WorkItem.RootWorkItem.EventTopics["DocumentQuickSearchClicked"].AddSubscription(this, "QuickSearchClicked", base.WorkItem, ThreadOption.UserInterface);
                base.WorkItem.RootWorkItem.EventTopics["topic://DiscussionModified"].AddSubscription(this, "DisplyDiscussionsTab", base.WorkItem, ThreadOption.UserInterface);
                base.WorkItem.RootWorkItem.EventTopics["DocumentCentralClosing"].AddSubscription(this, "DocumentCentralClosing", base.WorkItem, ThreadOption.UserInterface);
                base.WorkItem.RootWorkItem.EventTopics["CommandCenterLinkClicked"].AddSubscription(this, "CommandCenterLinkClicked", base.WorkItem, ThreadOption.UserInterface);
                #region Shortcuts
                // This overload also passes the parameter types, so the broker binds
                // TaskAssignedToFile(object, EventArgs). It subscribes through _workItem rather
                // than base.WorkItem.
                base.WorkItem.RootWorkItem.EventTopics["topic:\\TaskAssignedToFile"].AddSubscription(this, "TaskAssignedToFile", new Type[] { typeof(object), typeof(EventArgs) }, _workItem, ThreadOption.UserInterface);
                #endregion

                // A normal .NET event, attached with += and detached in RemoveEventSubscriptions.
                // Until it is detached, the monitor keeps a reference to this controller.
                PortalServerMonitor.PortalServerConnectionStatusChanged += new PortalServerConnectionStatusChangedEventHandler(OnPortalServerConnectionStatusChanged);
                // Shell commands that arrive later reach ProcessHyperLinkRequest through this
                // topic, in addition to the single delayed call made from Run.
                base.WorkItem.RootWorkItem.EventTopics["ONSHELLPROCESSRECIEVECOMMAND"].AddSubscription(this, "ProcessHyperLinkRequest", base.WorkItem, ThreadOption.UserInterface);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void OnPortalServerConnectionStatusChanged(object sender, PortalServerConnectionStatusEventArgs e)
        {
            try
            {
                // Only a lost connection causes any action. Reconnecting adds nothing back, so the
                // removed tabs return only when AddViews runs again.
                if (e.IsPortalServerConnected)
                {
                    //Do nothing.
                }
                else
                {
                    // Removing tabs touches WPF controls, so the work is passed to the UI
                    // dispatcher and this handler waits for it to finish.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        if (_workItem != null && _workItem.SmartParts != null)
                        {
                            if (_workItem.SmartParts.Contains("DocumentPendingApproval") && _workItem.Workspaces["DocumentContentWorkspace"] != null)
                            {
                                var pendingApproval = _workItem.SmartParts.Get<PendingApproval>("DocumentPendingApproval");
                                var tabControl = _workItem.Workspaces["DocumentContentWorkspace"] as TabWorkspace;
                                if (tabControl != null)
                                {
                                    // Tabs are found by comparing each header with the resource
                                    // string that AddViews used as the title. Scanning from the
                                    // end keeps the indexes valid while removing, and break stops
                                    // after the first match. For example, with headers File List,
                                    // Recent and Pending Approval, the loop starts at index 2,
                                    // matches at once, closes the smart part and removes index 2.
                                    for (int item = tabControl.Items.Count - 1; item >= 0; item--)
                                    {
                                        if ((((System.Windows.Controls.TabItem)(tabControl.Items[item]))).Header.Equals(Central.ModuleController_Const_PendingApproval))
                                        {
                                            tabControl.Close(pendingApproval);
                                            tabControl.Items.RemoveAt(item);
                                            break;
                                        }
                                    }

                                }
                            }

                            // Same search and removal as above, for the share safe tab, which is
                            // also tied to the portal.
                            if (_workItem.SmartParts.Contains("DocumentShareSafe") && _workItem.Workspaces["DocumentContentWorkspace"] != null)
                            {
                                var _shareSafe = _workItem.SmartParts.Get<ShareSafe>("DocumentShareSafe");
                                var tabWS = _workItem.Workspaces["DocumentContentWorkspace"] as TabWorkspace;
                                if (tabWS != null)
                                {
                                    for (int item = tabWS.Items.Count - 1; item >= 0; item--)
                                    {
                                        if ((((System.Windows.Controls.TabItem)(tabWS.Items[item]))).Header.Equals(Central.ModuleController_Const_ShareSafe))
                                        {
                                            tabWS.Close(_shareSafe);
                                            tabWS.Items.RemoveAt(item);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }));
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Target of the TaskAssignedToFile topic. It runs on the UI thread and leaves the tab
        /// alone when any task assignment view already exists.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void TaskAssignedToFile(object sender, EventArgs e)
        {
            ShowTaskAssignmentTab();
        }
        /// <summary>
        /// Removes the event subscriptions.
        /// </summary>
        private void RemoveEventSubscriptions()
        {
            // Uses the same forDocumentCentral flag as InitializeEventSubcriptions, so a
            // controller loaded from the dashboard removes nothing because it added nothing.
            if (forDocumentCentral)
            {
                base.WorkItem.RootWorkItem.EventTopics["LoadDocumentCentral"].RemoveSubscription(this, "LoadDocumentCentral");
                base.WorkItem.RootWorkItem.EventTopics["DocumentQuickSearchClicked"].RemoveSubscription(this, "QuickSearchClicked");
                base.WorkItem.RootWorkItem.EventTopics["topic://DiscussionModified"].RemoveSubscription(this, "DisplyDiscussionsTab");
                base.WorkItem.RootWorkItem.EventTopics["DocumentCentralClosing"].RemoveSubscription(this, "DocumentCentralClosing");
                base.WorkItem.RootWorkItem.EventTopics["CommandCenterLinkClicked"].RemoveSubscription(this, "CommandCenterLinkClicked");
                PortalServerMonitor.PortalServerConnectionStatusChanged -= OnPortalServerConnectionStatusChanged;
                base.WorkItem.RootWorkItem.EventTopics["ONSHELLPROCESSRECIEVECOMMAND"].RemoveSubscription(this, "ProcessHyperLinkRequest");
            }
        }

        /// <summary>
        /// On the document central module loaded, then load the controls. 
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void LoadDocumentCentral(object sender, EventArgs eventargs)
        {
            // The views are built first, so the tabs exist before the licence check and the
            // offline sync start. PersistUserToken swallows its own errors.
            AddViews();
            PersistUserToken();

            //To Load Portal License Module 
            try
            {
                // The portal licence module is loaded into the work item before its renewal
                // service is fetched. Any licence issue triggers the login-time resolution. A
                // failure is reported but does not stop the offline sync below.
                Loader.LoadPortalLicenseModule(_workItem);
                IPortalLicenseRenewalService renewalService = _workItem.Services.Get<IPortalLicenseRenewalService>();

                if (renewalService.HasPortalLicenseIssues())
                {
                    renewalService.ResolvePortalLicenseForLogin();
                }

            }
            catch (Exception portalLicenseEx)
            {
                ExceptionHelper.Handle(portalLicenseEx, Central.ModuleController_Msg_PortalLicensingCheck);
            }

            //Sync Offline files.
            try
            {
                // Offline sync runs on its own thread so that loading the view is not blocked. The
                // field is cleared when the thread finishes. Exceptions thrown inside the thread
                // are handled there, because the surrounding try block does not see them.
                newThread = new Thread(() =>
                {
                    try
                    {
                        // OfflineSyncAccessType.Central marks this as the startup sync, as opposed
                        // to the AppExit sync started by DocumentCentralClosing.
                        _workItem.Services.Get<IDocumentCentralServices>().SyncOfflineFiles(_workItem, OfflineSyncAccessType.Central);
                    }
                    catch (Exception threadSyncEx)
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            if (!isDisposed)
                                ExceptionHelper.Handle(threadSyncEx, Central.ModuleController_Msg_SyncProcess);
                        }));
                    }
                    // Reached both after success and after a handled error, so the field goes back
                    // to null whenever the thread ends normally.
                    newThread = null;
                });

                // A new Thread is a foreground thread by default, so an unfinished sync keeps the
                // process alive until it returns.
                newThread.Start();
            }
            catch (Exception syncEx)
            {
                // Catches only failures to create or start the thread; errors raised inside the
                // thread are handled within the thread.
                ExceptionHelper.Handle(syncEx, Central.ModuleController_Msg_SyncProcess);
            }
        }

        /// <summary>
        /// Event from quick search.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">Search Criteria</param>
        public void QuickSearchClicked(object sender, DataEventArgs<SavedSearch> e)
        {
            // Passes the saved search criteria from the topic payload straight to the document
            // service, which runs the search against this work item.
            _workItem.Services.Get<IDocumentServices>().Search(_workItem, e.Data);
        }
        /// <summary>
        /// Reacts to a discussion change only when no discussions view exists yet, so the first
        /// discussion can add the tab. When the tab is already present, this handler does nothing.
        /// </summary>
        public void DisplyDiscussionsTab(object sender, DataEventArgs<FileDiscussion> e)
        {
            if (_workItem != null && _workItem.SmartParts != null)
            {
                if (!_workItem.SmartParts.Contains("DocumentDiscussions") && base.WorkItem.Workspaces["DocumentContentWorkspace"] != null)
                {
                    ShowDiscussionsTab();
                }
            }
        }

        /// <summary>
        /// This method is called while Closing Document Central.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void DocumentCentralClosing(object sender, EventArgs e)
        {
            try
            {
                // The advanced search window is closed only if it is currently shown in the window
                // workspace. A smart part that was never created is skipped by the null check.
                var advanceSearch = _workItem.SmartParts.Get("AdvancedSearch");
                if (advanceSearch != null)
                {
                    if (_workItem.Workspaces["DocumentWindowWorksapce"].SmartParts.Contains(advanceSearch))
                    {
                        _workItem.Workspaces["DocumentWindowWorksapce"].Close(advanceSearch);
                    }
                }
                
                // Runs the AppExit offline sync synchronously on the UI thread, so closing waits
                // until it ends. An exception here skips the cleanup steps below.
                _workItem.Services.Get<IDocumentCentralServices>().SyncOfflineFiles(_workItem, OfflineSyncAccessType.AppExit);

                // Removes the favourite service from the root work item so it does not stay
                // registered after central closes. Contains guards against a second closing.
                if (_workItem.RootWorkItem.Services.Contains<IFavouriteService>())
                    _workItem.RootWorkItem.Services.Remove<IFavouriteService>();
                //Save List option on central closing.
                if (SaveListOptionState != null)
                    SaveListOptionState(this, new EventArgs());
            }
            catch (Exception exception)
            {
                ExceptionHelper.Handle(exception, Central.ModuleController_Msg_SyncProcess);
            }
        }

        /// <summary>
        /// Handle the CommandCenter Click Event
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void CommandCenterLinkClicked(object sender, DataEventArgs<string> args)
        {
            try
            {
                // Only two link names are handled. Any other value falls through the switch and
                // does nothing.
                switch (args.Data)
                {
                    case "DocumentReports":
                        // The report is shown as a modal dialog and disposed as soon as the dialog
                        // closes.
                        using (Report report = new Report())
                        {
                            report.ShowDialog();
                        }
                        break;
                    case "PortalReports":
                        // With no reachable portal server the request is dropped without a
                        // message. If licence resolution fails, the method returns early as well.
                        if (!PortalServerMonitor.IsPortalServerAvailable)
                            break;
                        if (!CanPerformPortalOperations())
                            return;
                        // An existing portal reports window is reused by activating it, so at most
                        // one is open for this work item.
                        if (_workItem.SmartParts.Contains("PortalReports"))
                        {

                            _workItem.Workspaces["DocumentWindowWorksapce"].Activate(_workItem.SmartParts.Get("PortalReports"));

                        }
                        else
                        {
                            var portalReports = _workItem.SmartParts.AddNew<PortalReports>("PortalReports");
                            // Opens a non-modal, resizable window centred on the screen, starting
                            // at and never smaller than 1175 by 700, so the rest of the
                            // application stays usable while reports are open.
                            using (WindowSmartPartInfo info = new WindowSmartPartInfo())
                            {
                                info.Modal = false;
                                info.Width = 1175;
                                info.Height = 700;
                                info.MinWidth = 1175;
                                info.MinHeight = 700;
                                info.ResizeMode = ResizeMode.CanResize;
                                info.WindowStyle = WindowStyle.SingleBorderWindow;
                                info.Title = Melrilix.Document.Ui.Resources.Central.PortalReport_Title_PortalReports;
                                info.Icon = DocumentHelper.GetApplicationIcon();
                                info.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                                info.WindowState = WindowState.Normal;
                                _workItem.Workspaces["DocumentWindowWorksapce"].Show(portalReports, info);
                            }
                        }
                        break;
                }
            }
            catch (Exception exception)
            {
                ExceptionHelper.Handle(exception);
            }
        }
        #endregion Subscribe

        /// <summary>
        /// Handles the hyperlink request.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void ProcessHyperLinkRequest(object sender, DataEventArgs<string> args)
        {
            Trace.TraceInformation("\nInside ProcessHyperLinkRequest.");

            // Reads its input from the application service's command-line dictionary, not from
            // args, which is why Run can call it with nulls. With no service there is nothing to
            // read.
            IApplicationService service = base.WorkItem.Services.Get<IApplicationService>();
            if (service == null) return;

            try
            {
                Trace.TraceInformation("\nAvailable parameters in dictonary.");
                Trace.TraceInformation("\n===================================.");
                // Every key and its values are traced before parsing, so malformed requests can be
                // diagnosed from the trace output.
                foreach (var keyValuePair in service.CommandLineArgs)
                {
                    Trace.TraceInformation("\nKey: [" + keyValuePair.Key + "]");
                    Trace.Indent();
                    foreach (var param in keyValuePair.Value)
                    {
                        Trace.TraceInformation(param);
                    }
                    Trace.Unindent();
                }
                Trace.TraceInformation("\n===================================.");

                string[] parameterArray;

                // The profile key is tried with a trailing space and then without one. If neither
                // exists, the blank key is tried, and with no usable key at all the method
                // returns.
                if (service.CommandLineArgs.TryGetValue("DocumentCentralProfile ", out parameterArray) ||
                    service.CommandLineArgs.TryGetValue("DocumentCentralProfile", out parameterArray))
                {
                    Trace.TraceInformation("\nDocumentCentralProfile key is found.");
                }
                else
                {
                    Trace.TraceInformation("\nDocumentCentralProfile key is not found. Exiting from ProcessHyperLinkRequest()");

                    if (service.CommandLineArgs.TryGetValue(string.Empty, out parameterArray))
                    {
                        Trace.TraceInformation("\nA blank key is found with params. trying to use it.");
                    }
                    else return;
                }

                // A single value under the profile key is not enough. The blank key's values
                // replace it, or the method returns.
                if (parameterArray.Length == 1)
                {
                    Trace.TraceInformation("\nDocumentCentralProfile key's value contains only one param. Try with blank key.");
                    if (service.CommandLineArgs.TryGetValue(string.Empty, out parameterArray))
                    {
                        Trace.TraceInformation("\nA blank key is found with params. trying to use it.");
                    }
                    else return;
                }

                IDocumentWorkspaceService docWorkSpaceService = base.WorkItem.Services.Get<IDocumentWorkspaceService>();
                // The document window is brought forward before any message or dialog is shown.
                if (docWorkSpaceService != null) docWorkSpaceService.BringToFocus();

                // Leading pipe characters are stripped from every value in place. Because
                // TryGetValue returned the stored array, the values held in the dictionary change
                // as well.
                for (int i = 0; i < parameterArray.Length; i++)
                    parameterArray[i] = parameterArray[i].TrimStart('|');

                //[0,1,2] = [document,hyperlink,3aed6d88e0d94a5c854dbc8b80469b94]
                //[0,1,2] = [document,shortcut,3aed6d88e0d94a5c854dbc8b80469b94]

                string[] doucmentParams = parameterArray.Length >= 2
                    ? parameterArray[1].Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries)
                    : new string[0];

                // The second value is split on slashes with empty parts dropped. When there are
                // fewer than two values, the parts list is empty and the check below rejects the
                // request.
                Guid fileGuidParam = Guid.Empty;

                // The request is accepted only when the second value has at least three parts, the
                // first part is document in any case, and the third part, URL-unescaped and
                // trimmed, parses as a GUID. For example, document/hyperlink/<guid> gives three
                // parts: part 1 chooses the hyperlink branch and part 2 becomes fileGuidParam.
                // document/hyperlink alone gives two parts and is rejected.
                if (!(parameterArray.Length >= 2 && doucmentParams.Length >= 3 && "document".Equals(doucmentParams[0], StringComparison.OrdinalIgnoreCase) && Guid.TryParse(Uri.UnescapeDataString(doucmentParams[2]).Trim(), out fileGuidParam)))
                {
                    Trace.TraceInformation("The shortcut / hyperlink is not well-formed.");
                    return;
                }


                Trace.TraceInformation("\nRemoving the document cental keys from the dictonary.");
                // The keys are removed once the request is well-formed, so a later shell command
                // or the delayed call from Run does not replay the same link.
                if (service.CommandLineArgs.ContainsKey("DocumentCentralProfile")) service.CommandLineArgs.Remove("DocumentCentralProfile");
                if (service.CommandLineArgs.ContainsKey("DocumentCentralProfile ")) service.CommandLineArgs.Remove("DocumentCentralProfile ");
                if (service.CommandLineArgs.ContainsKey(string.Empty)) service.CommandLineArgs.Remove(string.Empty);

                // Only one thread at a time gets past here to look up the file and show its
                // messages or dialogs.
                lock (hyperLinkOperationSyncObject)
                {
                    string fileNameFromTempValue = string.Empty;
                    //[0,1,2] = [document,hyperlink,3aed6d88e0d94a5c854dbc8b80469b94]
                    //[0,1,2] = [document,shortcut,3aed6d88e0d94a5c854dbc8b80469b94]

                    var doc = GetMetadata(fileGuidParam);

                    // A file that is missing, or whose FirmIntID differs from the signed-in firm,
                    // gets a not-found message chosen by link kind. A link kind other than
                    // hyperlink or shortcut gets no message. The method then returns.
                    if (doc == null || doc.FirmIntID != DocumentHelper.GetFirmIntID())
                    {
                        if ("hyperlink".Equals(doucmentParams[1], StringComparison.OrdinalIgnoreCase))
                        {
                            PFXMessageBox.Show(Buttons: PFXMessageBoxType.AlertNone, MessageTitle: Melrilix.Document.Ui.Resources.Module.HyperlinkOptions_Msg_Title_Hyperlink, Message: string.Format(CultureInfo.CurrentCulture, Melrilix.Document.Ui.Resources.Module.HyperlinkOptions_Msg_FileNotFound_Hyperlink, fileNameFromTempValue), Icon: null, isCancelButtonDisplayed: false, messageboxImageType: PFXMessageBoxImage.Hyperlink);
                        }
                        else if ("shortcut".Equals(doucmentParams[1], StringComparison.OrdinalIgnoreCase))
                        {
                            PFXMessageBox.Show(Buttons: PFXMessageBoxType.AlertNone, MessageTitle: Melrilix.Document.Ui.Resources.Module.HyperlinkOptions_Msg_Title_Shortcut, Message: string.Format(CultureInfo.CurrentCulture, Melrilix.Document.Ui.Resources.Module.HyperlinkOptions_Msg_FileNotFound_Shortcut, fileNameFromTempValue), Icon: null, isCancelButtonDisplayed: false, messageboxImageType: PFXMessageBoxImage.Hyperlink);
                        }
                        return;
                    }
                    fileNameFromTempValue = doc.Name;

                    // Shortcuts go straight to direct edit, while hyperlinks first ask the user
                    // through HyperlinkOptions. Any other link kind does nothing, even for a valid
                    // file.
                    if ("shortcut".Equals(doucmentParams[1], StringComparison.OrdinalIgnoreCase))
                    {
                        Trace.TraceInformation("\nShortcut Direct Editing:" + (parameterArray.Length>2 ? parameterArray[2] : "File name not available."));
                        DirectEdit(fileGuidParam, fileNameFromTempValue, UrlAction.FileShortcut);
                    }
                    else if ("hyperlink".Equals(doucmentParams[1], StringComparison.OrdinalIgnoreCase))
                    {
                        Trace.TraceInformation("\nShowing dialog.");
                        // The constructor flag combines DocumentHelper.IsOPModel with a file-type
                        // check on the name. The dialog is disposed when this block ends.
                        using (Views.HyperlinkOptions hyperlinkOptions =
                            new HyperlinkOptions(DocumentHelper.IsOPModel && DocumentHelper.IsCasewareFile(fileNameFromTempValue)))
                        {
                            hyperlinkOptions.Title += " - " + fileNameFromTempValue;
                            // ShowDialog returns a nullable bool. Only true leads to an action;
                            // closing or cancelling the dialog does nothing.
                            if (hyperlinkOptions.ShowDialog() == true)
                            {
                                // Only DirectEdit and Download are handled. Any other selected
                                // action is ignored.
                                if (hyperlinkOptions.SelectedAction == ContextMenuOperations.DirectEdit)
                                {
                                    Trace.TraceInformation("\nHyperlink Direct Editing:" + fileNameFromTempValue);
                                    DirectEdit(fileGuidParam, fileNameFromTempValue, UrlAction.HyperLink);
                                }
                                else if (hyperlinkOptions.SelectedAction == ContextMenuOperations.Download)
                                {
                                    Trace.TraceInformation("\nHyperlink Download :" + fileNameFromTempValue);
                                    Download(fileGuidParam, fileNameFromTempValue, UrlAction.HyperLink);
                                }
                            }
                        }
                    }
                }

                Trace.TraceInformation("\nProcessHyperLinkRequest completed successfully.");
            }
            catch (Exception exception)
            {
                // The error is traced, then handled on the calling thread. If the exception came
                // from inside the lock block, the lock statement has already released the lock.
                Trace.TraceInformation("\nProcessHyperLinkRequest got error." + exception.Message);
                ExceptionHelper.Handle(exception);
            }
        }

        /// <summary>
        /// Without server-side checkout permission for the file, the request ends without a
        /// message.
        /// </summary>
        private void DirectEdit(Guid fileGuidParam, string fileName, UrlAction urlAction)
        {
            if (!SecurityHelper.HasServerSidePermission(fileGuidParam, FilePermission.checkout))
                return;

            // If it is checked out by someone else also direct edit
            StateInfo stateInfo = new StateInfo();
            // The StateInfo holds only the GUID. The document service fills in the rest and sets
            // Mode on the document, which is read back below.
            stateInfo.Documents = new MetadataList();
            stateInfo.Documents.Add(new Metadata { FileGUID = fileGuidParam });
            stateInfo.CurrentUser = DocumentHelper.GetUser();
            stateInfo.MenuOperation = ContextMenuOperations.OpenEdit;
            stateInfo.WorkItem = base.WorkItem;

            // A name ending in .lnk, in any case, loses that extension for display only. For
            // example, Budget.xlsx.lnk is shown as Budget.xlsx, and Budget.xlsx stays as it is.
            string fileNameWithoutextension = fileName;
            if (string.Compare(Path.GetExtension(fileName), ".lnk", StringComparison.OrdinalIgnoreCase) == 0)
            {
                fileNameWithoutextension = Path.GetFileNameWithoutExtension(fileName);
            }
            // Check out files will be automatically opened. For others we need to disable this popup by specifying StateInfo
            // and empty callback, if call back is null, then only the popup will appear.
            if (CommonHelper.DirectEditingFiles.Contains(fileGuidParam))
            {
                // A GUID already in the direct editing set gets an information message, and the
                // file is not opened a second time.
                ExceptionHelper.DisplayInformationMessage(Central.Central_Title,
                            string.Format(CultureInfo.CurrentCulture, Melrilix.Document.Ui.Resources.Module.HyperlinkOptions_Msg_AlreadyDirectEditing, fileNameWithoutextension));
            }
            else
            {
                base.WorkItem.Services.Get<IDocumentCentralServices>().DirectEdit(null, stateInfo);
                // A Mode of NotAvailableDummy on the first document means the service could not
                // provide the file, and the message then depends on how the request arrived.
                if (stateInfo.Documents[0].Mode == EntityMode.NotAvailableDummy)
                {
                    if (urlAction == UrlAction.HyperLink)
                    {
                        PFXMessageBox.Show(Buttons: PFXMessageBoxType.AlertNone, MessageTitle: Melrilix.Document.Ui.Resources.Module.HyperlinkOptions_Msg_Title_Hyperlink, Message: string.Format(CultureInfo.CurrentCulture, Melrilix.Document.Ui.Resources.Module.HyperlinkOptions_Msg_FileNotFound_Hyperlink, fileNameWithoutextension), Icon: null, isCancelButtonDisplayed: false, messageboxImageType: PFXMessageBoxImage.Hyperlink);
                    }
                    else if (urlAction == UrlAction.FileShortcut)
                    {
                        // For a shortcut, the desktop is searched for the full fileName, extension
                        // included, so fileName is combined here rather than the trimmed display
                        // name.
                        var deskTop = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
                        var shortcutFile = Path.Combine(deskTop, fileName);
                        if (File.Exists(shortcutFile))
                        {
                            PFXMessageBox messagedialog = new PFXMessageBox(Buttons: PFXMessageBoxType.ActionYesNo, MessageTitle: Melrilix.Document.Ui.Resources.Module.HyperlinkOptions_Msg_Title_Shortcut, Message: string.Format(CultureInfo.CurrentCulture, Melrilix.Document.Ui.Resources.Module.HyperlinkOptions_Msg_FileNotFound_Shortcut, fileNameWithoutextension) + "\n\n" + Melrilix.Document.Ui.Resources.Module.HyperlinkOptions_Msg_FileDeleteConfirmation, messageboxType: 2, okText: Melrilix.Document.Ui.Resources.Module.HyperlinkOptions_Msg_FileDeleteButtonTitle, cancelText: Melrilix.Document.Ui.Resources.Common.Button_Cancel);
                            messagedialog.PFXMessageBoxImageType = PFXMessageBoxImage.Hyperlink;
                            messagedialog.ShowDialog();
                            // The shortcut file is deleted only when ClickedButtonIndex is 1. Any
                            // other answer leaves the file where it is.
                            if (messagedialog.ClickedButtonIndex == 1)
                            {
                                File.Delete(shortcutFile);
                            }
                        }
                        else
                        {
                            PFXMessageBox.Show(Buttons: PFXMessageBoxType.AlertNone, MessageTitle: Melrilix.Document.Ui.Resources.Module.HyperlinkOptions_Msg_Title_Shortcut, Message: string.Format(CultureInfo.CurrentCulture, Melrilix.Document.Ui.Resources.Module.HyperlinkOptions_Msg_FileNotFound_Shortcut, fileNameWithoutextension), Icon: null, isCancelButtonDisplayed: false, messageboxImageType: PFXMessageBoxImage.Hyperlink);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// The file is looked up again instead of reusing the metadata from
        /// ProcessHyperLinkRequest. A null result or a FileStatus of 'D' is treated as not found.
        /// </summary>
        private void Download(Guid fileGuidParam, string fileName, UrlAction urlAction)
        {
            var doc = GetMetadata(fileGuidParam);

            if (doc == null || doc.FileStatus == 'D')
            {
                // not found
                if (urlAction == UrlAction.HyperLink)
                {
                    PFXMessageBox.Show(Buttons: PFXMessageBoxType.AlertNone, MessageTitle: Melrilix.Document.Ui.Resources.Module.HyperlinkOptions_Msg_Title_Hyperlink, Message: string.Format(CultureInfo.CurrentCulture, Melrilix.Document.Ui.Resources.Module.HyperlinkOptions_Msg_FileNotFound_Hyperlink, fileName), Icon: null, isCancelButtonDisplayed: false, messageboxImageType: PFXMessageBoxImage.Hyperlink);
                }
                else if (urlAction == UrlAction.FileShortcut)
                {
                    PFXMessageBox.Show(Buttons: PFXMessageBoxType.AlertNone, MessageTitle: Melrilix.Document.Ui.Resources.Module.HyperlinkOptions_Msg_Title_Shortcut, Message: string.Format(CultureInfo.CurrentCulture, Melrilix.Document.Ui.Resources.Module.HyperlinkOptions_Msg_FileNotFound_Shortcut, fileName), Icon: null, isCancelButtonDisplayed: false, messageboxImageType: PFXMessageBoxImage.Hyperlink);
                }
            }
            else
            {
                // Only the Documents list is passed to FileServiceManager.DownloadPermittedFiles;
                // the rest of the StateInfo is not handed on.
                StateInfo stateInfo = new StateInfo();
                stateInfo.Documents = new MetadataList();
                stateInfo.Documents.Add(doc);
                stateInfo.CurrentUser = DocumentHelper.GetUser();
                stateInfo.WorkItem = base.WorkItem;
                stateInfo.MenuOperation = ContextMenuOperations.Download;
                stateInfo.WorkItem = null;
                FileServiceManager.DownloadPermittedFiles(stateInfo.Documents);
            }
        }

        /// <summary>
        /// Turns the file service's invalid-file error into null. The match is on the message text,
        /// either the literal key or its localized resource, compared case-insensitively in the
        /// current culture. Every other exception goes back to the caller; in
        /// ProcessHyperLinkRequest it ends up in that method's catch.
        /// </summary>
        private Metadata GetMetadata(Guid fileGuidParam)
        {
            Metadata doc = null;
            // Get the latest version and metadata of the data
            try
            {
                doc = (Metadata)FileServiceManager.GetDocumentByFileGUID(fileGuidParam);
            }
            catch(Exception ex)
            {
                if (ex.Message != null && (ex.Message.Equals("BL_File_Invalid", StringComparison.CurrentCultureIgnoreCase) || ex.Message.Equals(Melrilix.Document.Service.Resources.InfoMessage.BL_File_Invalid, StringComparison.CurrentCultureIgnoreCase)))
                {
                    doc = null;
                }
                else
                {
                    // A bare throw keeps the original stack trace for the caller's handler.
                    throw;
                }
            }
            return doc;
        }
        /// <summary>
        /// Returns true unless the renewal service reports licence issues and ResolvePortalLicense
        /// then returns false. For example, no issues gives true, and issues with a failed
        /// resolution gives false.
        /// </summary>
        private bool CanPerformPortalOperations()
        {
            bool result = true;
            IPortalLicenseRenewalService renewalService;
            // With a work item, the licence module is loaded and its registered service is used.
            // Without one, a new PortalLicenseRenewalService is created directly.
            if (_workItem != null)
            {
                Loader.LoadPortalLicenseModule(_workItem);
                renewalService = _workItem.Services.Get<IPortalLicenseRenewalService>();
            }
            else
            {
                renewalService = new MELRILIX.Document.UI.PortalLicense.Services.PortalLicenseRenewalService();
            }

            if (renewalService.HasPortalLicenseIssues())
            {
                result = renewalService.ResolvePortalLicense();
            }
            if (!result)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Calls Dispose(true). Because of isDisposed, later calls skip this class's own cleanup.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        protected override void Dispose(bool disposing)
        {

            if (!isDisposed && disposing)
            {
                // The DocumentCentral item is removed only if the work item still holds it, so a
                // missing entry does not stop the rest of the teardown.
                if (_workItem.Items.Contains("DocumentCentral"))
                    _workItem.Items.Remove(_workItem.Items["DocumentCentral"]);

                // After this, the broker and the portal monitor no longer call into this
                // controller for the topics that were added.
                RemoveEventSubscriptions();
                _workItem = null;
                _recentEntities = null;
                _checkedOutFiles = null;
                // From here on, background error callbacks stay silent, and a repeated Dispose
                // goes straight to the base class.
                isDisposed = true;
            }

            base.Dispose(disposing);
        }

        #endregion Events
    }
}
