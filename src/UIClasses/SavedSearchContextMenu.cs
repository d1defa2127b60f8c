/*
 * Builds the context menu for a saved-search tree node. The constructor adds a single Delete item
 * whose Tag holds the node's bound item, then sets itself as the node's ContextMenu, so creating
 * the menu is enough to wire it up. Clicking Delete reads the saved search back from the Tag and
 * passes it to the left navigation bar's RemoveSavedSearch. A DocumentUIException is shown whole,
 * and any other exception is shown by its message only, both under the central title, so nothing
 * escapes the click handler.
 */
using System.Windows;
using System;
using System.Windows.Controls;
using MELRILIX.CommonUIFramework.Controls;
using MELRILIX.Document.UI.Common.UIClasses;
using MELRILIX.Document.UI.Common;
using MELRILIX.Document.UI.DocumentCentral.Views;
using MELRILIX.Pfx.Document.Services.SearchService;
using Telerik.Windows.Controls;
using Melrilix.Document.Ui.Resources;

namespace MELRILIX.Document.UI.DocumentCentral.UIClasses
{
    public class SavedSearchContextMenu : PFXContextMenu
    {
        /// <summary>
        /// The tree node this menu is attached to; the constructor assigns the menu to its
        /// ContextMenu.
        /// </summary>
        private RadTreeViewItem radTreeViewItem;
        /// <summary>
        /// Owner of the saved-search list; the Delete handler delegates the removal to it.
        /// </summary>
        private LeftNavigationBar _leftNavigationbar;
        public SavedSearchContextMenu(LeftNavigationBar leftNavigationbar, RadTreeViewItem radTreeViewItemSearch)
            : base()
        {
            _leftNavigationbar = leftNavigationbar;
            radTreeViewItem = radTreeViewItemSearch;


            MenuItem item;

            item = new MenuItem();
            item.Header = Melrilix.Document.Ui.Resources.Common.Msg_Title_Delete;
            item.Name = "munDelete";
            item.Click += new RoutedEventHandler(SavedSearchDeleteMenuItem_Click);
            // The item is carried on the menu item, so the handler does not need a reference to
            // the node.
            item.Tag = radTreeViewItemSearch.Item;
            this.Items.Add(item);


            radTreeViewItem.ContextMenu = this;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void SavedSearchDeleteMenuItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var delMenuItem = sender as MenuItem;
                if (delMenuItem == null) return;

                SavedSearch savedSearch = null;
                // If the Tag is not a SavedSearch, "as" yields null, and that null is passed on to
                // RemoveSavedSearch unchanged.
                savedSearch = delMenuItem.Tag as SavedSearch;
                _leftNavigationbar.RemoveSavedSearch(savedSearch);
            }
            catch (DocumentUIException duiEx)
            {
                MELRILIX.Document.UI.Common.UIClasses.ExceptionHelper.DisplayErrorMessage(Central.Central_Title, duiEx);
            }
            catch (Exception ex)
            {
                MELRILIX.Document.UI.Common.UIClasses.ExceptionHelper.DisplayErrorMessage(Central.Central_Title,ex.Message);
            }
        }
    }

}
