namespace MELRILIX.Document.UI.DocumentCentral.Host
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using MELRILIX.CommonUI.FAM.Interface.Services;
    using MELRILIX.CommonUIFramework.Infrastructure.Interface;
    using MELRILIX.CommonUIFramework.Infrastructure.Interface.Services;
    using MELRILIX.Document.UI.Common.UIClasses;
    using MELRILIX.Document.UI.Common.UIEntities;
    using MELRILIX.Document.UI.DocumentCentral.Interface.Services;
    using MELRILIX.Document.UI.Layout.Interface.Services;
    using MELRILIX.Document.UI.Shell.Services;
    using MELRILIX.Pfx.Document.Services.AdminService;
    using MELRILIX.Pfx.Document.Services.FileService;
    using Melrilix.ProSystemFx.Security;
    using Melrilix.ProSystemFx.Security.Authorization.Permissions;
    using Microsoft.Practices.CompositeUI;
    using Microsoft.Practices.CompositeUI.EventBroker;
    using Microsoft.Practices.CompositeUI.Windows.Workspaces;

    /// <summary>
    /// Does the shell's part and no more: the root WorkItem, the shell's services (stand-ins), the three workspaces
    /// the module shows its views in, the module's controller added through its WorkItem, Run, then LoadDocumentCentral;
    /// DocumentCentralClosing when the window closes. The signed-in user is a local one, the firm's administrator,
    /// granted the module's permissions; no licence is made (every licence check of the stand-ins refuses).
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// WPF requires the UI thread to be single-threaded apartment.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            Application application = new Application();
            // The styles are merged before any view is built, so resource lookups in the views
            // find them.
            application.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri("pack://application:,,,/MELRILIX.CommonUIFramework.Controls;component/Themes/ApplicationStyles.xaml") });
            Window window = new Window { Title = "Document Central", Width = 1280, Height = 800 };

            // The signed-in user is set before the module is created, so anything the module reads
            // at start sees this user.
            DocumentHelper.SignedInUser = new User { UserIntID = 1, UserGuid = Guid.NewGuid(), UserID = Environment.UserName, FirmIntID = 1, DisplayName = Environment.UserName, EmailAddress = Environment.UserName + "@localhost", AdminFlg = true };
            // This is a set, so adding a permission that is already present changes nothing.
            ISet<PfxPermission> granted = SecurityHelper.GrantedPermissions;
            granted.Add(ProSystemfxDocument.DocumentCentral.FileGroupsView.Instance());
            granted.Add(ProSystemfxDocument.DocumentCentral.FileGroupsAdd.Instance());
            granted.Add(ProSystemfxDocument.DocumentCentral.FileGroupsEdit.Instance());
            granted.Add(ProSystemfxDocument.DocumentCentral.FileGroupsDelete.Instance());
            granted.Add(ProSystemfxDocument.DocumentCentral.RecycleBinView.Instance());
            granted.Add(ProSystemfxDocument.DocumentCentral.RecycleBinEdit.Instance());
            granted.Add(ProSystemfxDocument.DocumentCentral.RecycleBin.RestoreEdit.Instance());
            granted.Add(ProSystemfxDocument.DocumentCentral.RecycleBin.PermanentlyDeleteEdit.Instance());
            granted.Add(ProSystemfxDocument.Document.RecycleBin.RecycleBinOptionsEdit.Instance());
            granted.Add(ProSystemfxDocument.DocumentCentral.ReportsView.Instance());
            granted.Add(ProSystemfxDocument.DocumentCentral.Reports.ExportEdit.Instance());
            granted.Add(ProSystemfxDocument.DocumentCentral.Reports.PrintEdit.Instance());
            granted.Add(ProSystemfxDocument.DocumentCentral.Reports.SendasattachmentEdit.Instance());
            granted.Add(ProSystemfxDocument.Firm.FileManagement.FilesView.Instance());
            granted.Add(ProSystemfxDocument.Client.FileManagement.FilesView.Instance());
            granted.Add(ProSystemfxDocument.Client.FileManagement.ArchivedFilesAdd.Instance());
            // Every value of the enum is granted by name, as "FileOperation." followed by the
            // value's name, so values added to the enum later are granted too.
            foreach (FileOperation operation in Enum.GetValues<FileOperation>())
                granted.Add(PfxPermission.Named("FileOperation." + operation));
            foreach (FilePermission permission in Enum.GetValues<FilePermission>())
                granted.Add(PfxPermission.Named("FilePermission." + permission));

            WorkItem rootWorkItem = new WorkItem();
            rootWorkItem.Services.Add<IApplicationService>(new ApplicationService(args));
            rootWorkItem.Services.Add<ILoadonDemandService>(new LoadonDemandService());
            rootWorkItem.Services.Add<IFAMFeatureManagerService>(new FeatureManagerService());
            rootWorkItem.Services.Add<IDocumentWorkspaceService>(new DocumentWorkspaceService(window));
            rootWorkItem.Services.Add<IDocumentServices>(new DocumentServices());
            rootWorkItem.Services.Add<IDocumentCentralServices>(new DocumentCentralServices());
            rootWorkItem.Services.Add<IClientProfileService>(new ClientProfileService());

            ContentWorkspace top = new ContentWorkspace();
            ContentWorkspace left = new ContentWorkspace { Width = 280 };
            TabWorkspace content = new TabWorkspace();
            // These names must match the ones the module asks for when it shows its views.
            rootWorkItem.Workspaces.Add(top, "DocumentTopWorkspace");
            rootWorkItem.Workspaces.Add(left, "DocumentLeftWorkspace");
            rootWorkItem.Workspaces.Add(content, "DocumentContentWorkspace");

            // A DockPanel fills its last child into the space left over, so content must stay the
            // last child added. Top is added before left, so it spans the full width.
            DockPanel layout = new DockPanel();
            DockPanel.SetDock(top, Dock.Top);
            DockPanel.SetDock(left, Dock.Left);
            layout.Children.Add(top);
            layout.Children.Add(left);
            layout.Children.Add(content);
            window.Content = layout;

            // The module's WorkItem builds its ModuleController; the controller's WorkItem is the module's, whose
            // parent is the root.
            ControlledWorkItem<ModuleController> module = rootWorkItem.Items.AddNew<ControlledWorkItem<ModuleController>>();
            // Run comes before application.Run, so the controller is set up before Loaded fires
            // LoadDocumentCentral.
            module.Controller.Run();

            // Fired on Loaded rather than right after Run so the workspaces are already in the
            // window's visual tree. Global scope lets subscribers in child WorkItems, such as the
            // module's, receive it.
            window.Loaded += (sender, e) => rootWorkItem.EventTopics["LoadDocumentCentral"].Fire(window, EventArgs.Empty, null, PublicationScope.Global);
            window.Closing += (sender, e) => rootWorkItem.EventTopics["DocumentCentralClosing"].Fire(window, EventArgs.Empty, null, PublicationScope.Global);
            application.Run(window);
        }
    }
}
