// Stand-in for MELRILIX.Document.UI.Common.FolderPicker: the dialog in which the user picks one of an entity's folders.
namespace MELRILIX.Document.UI.Common
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using MELRILIX.Pfx.Document.Services.ClientService;

    /// <summary>
    /// Lists the entity's folders (the one of the given folder or template GUID selected); a double-click picks one and
    /// closes the dialog. Closed without a pick, <see cref="IsCancelled"/> stays true.
    /// </summary>
    public class FolderPicker : Window, IDisposable
    {
        private readonly ListBox folderList = new ListBox { DisplayMemberPath = "FullFolderPath" };

        public FolderPicker(long firmIntID, long entityIntID, char entityType, string entityName, Guid selectedFolderGuid, EntityFolderList folders)
        {
            this.Title = entityName;
            this.IsCancelled = true;
            List<EntityFolderDetail> details = (folders ?? new EntityFolderList()).SelectMany(area => area.EntityFolderDetails ?? new List<EntityFolderDetail>()).ToList();
            this.folderList.ItemsSource = details;
            this.folderList.SelectedItem = details.FirstOrDefault(f => f.FolderGuid == selectedFolderGuid || f.CustomFolderGUID == selectedFolderGuid || f.FolderTemplateDetailGUID == selectedFolderGuid);
            this.folderList.MouseDoubleClick += (sender, e) =>
            {
                if (this.folderList.SelectedItem != null)
                {
                    this.FolderDetail = (EntityFolderDetail)this.folderList.SelectedItem;
                    this.IsCancelled = false;
                    this.Close();
                }
            };
            this.Content = this.folderList;
        }

        /// <summary>True unless the user picked a folder.</summary>
        public bool IsCancelled { get; private set; }

        /// <summary>The folder picked; null when cancelled.</summary>
        public EntityFolderDetail FolderDetail { get; private set; }

        public void Dispose()
        {
            this.folderList.ItemsSource = null;
        }
    }
}
