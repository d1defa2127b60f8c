/*
 * Event handlers for the left navigation bar's filter boxes, their pop-up result lists for
 * business units, staff and non-clients, and the refresh, expand, collapse and filter buttons of
 * the entity tree views. Typing or pressing Down in the non-client box filters _nonCliententities
 * into listNonclient, shows it on a canvas and pushes the scroll viewer below that canvas with a
 * top margin. Picking an item by mouse or key passes it to SaveRecentEntity. The _ignoreLostFocus
 * flags are shared by the key and LostFocus handlers: a true flag skips one hide of the pop-up,
 * and every LostFocus handler sets its flag back to false. Refresh handlers synchronize entities,
 * then reload a list through Presenter and rebind it with BindLeftNavEntities.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using MELRILIX.CommonUIFramework.Infrastructure.Library.PfxCursors;
using MELRILIX.Document.UI.Common;
using MELRILIX.Document.UI.Common.UIClasses;
using MELRILIX.Document.UI.Common.UIEntities;
using MELRILIX.Pfx.Document.Services.AdminService;
using MELRILIX.Pfx.Document.Services.FileService;
using Melrilix.Document.Ui.Resources;
using EntityType = MELRILIX.Pfx.Document.Services.AdminService.EntityType;

namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    /// <summary>
    /// Interaction logic for LeftNavigationBar.xaml
    /// </summary>
    public sealed partial class LeftNavigationBar : ILeftNavigationBar
    {
        /// <summary>
        /// Handles a mouse release on the business unit list by turning the selected folder entity
        /// into an Entity of type BusinessUnit and saving it as recently used.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void listBusinessUnit_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // These subscriptions run before the scrollbar check, so they are added on every
                // mouse release on the list, including releases on its scroll bar.
                txtOfficeBusinessUnitFilter.LostFocus += new RoutedEventHandler(txtOfficeBusinessUnitFilter_LostFocus);
                listBusinessUnit.LostFocus += new RoutedEventHandler(listBusinessUnit_LostFocus);

                // Thumb and RepeatButton are parts of the list's scroll bar, so dragging or
                // clicking them must not count as picking an item.
                if (e.OriginalSource is Thumb || e.OriginalSource is RepeatButton)
                    return;

                Entity businessUnit = null;


                // If nothing is selected, or the item is not a BusinessUnitFolderEntity,
                // folderEntity is null and nothing is saved.
                BusinessUnitFolderEntity folderEntity = ((ListBox)e.Source).SelectedItem as BusinessUnitFolderEntity;

                if (folderEntity != null)
                {
                    // The business unit name fills DisplayName, EntityID and Name alike, while the
                    // firm id comes from this control's _firmIntID rather than from the folder
                    // entity.
                    businessUnit = new Entity();
                    businessUnit.BusinessUnitGuid = folderEntity.BusinessUnitGuid;
                    businessUnit.DisplayName = folderEntity.BusinessUnitName;
                    businessUnit.EntityGuid = folderEntity.EntityGuid;
                    businessUnit.EntityID = folderEntity.BusinessUnitName;
                    businessUnit.EntityIntID = folderEntity.BusinessUnitIntID;
                    businessUnit.EntityType = EntityType.BusinessUnit;
                    businessUnit.FirmIntID = _firmIntID;
                    businessUnit.Name = folderEntity.BusinessUnitName;
                    businessUnit.OfficeGuid = folderEntity.OfficeGuid;

                    SaveRecentEntity(businessUnit);
                }

                // The filter text is cleared even when no item was saved.
                txtOfficeBusinessUnitFilter.Text = "";

            }
            catch (DocumentUIException ex)
            {
                // DocumentUIException is passed whole to the message helper, while any other
                // exception passes only its message.
                ExceptionHelper.DisplayErrorMessage(Central.Central_Title, ex);
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Central.Central_Title, ex.Message);
            }
        }




        /// <summary>
        /// The pop-up stays open while keyboard focus or the mouse is on either the filter box or
        /// the list, so moving between the two does not close it.
        /// </summary>
        private void listBusinessUnit_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!_ignoreLostFocusBU && !txtOfficeBusinessUnitFilter.IsKeyboardFocusWithin && !txtOfficeBusinessUnitFilter.IsKeyboardFocused && !txtOfficeBusinessUnitFilter.IsMouseOver && !listBusinessUnit.IsKeyboardFocusWithin && !listBusinessUnit.IsKeyboardFocused && !listBusinessUnit.IsMouseOver)
            {
                entityBusinessUnitCanvas.Visibility = System.Windows.Visibility.Hidden;
                // A zero margin is the scroll viewer's position while the pop-up is hidden.
                scrollBusinessUnitEntity.Margin = new Thickness(0, 0, 0, 0);
            }
            // Resetting the flag here means a true flag suppresses only one LostFocus.
            _ignoreLostFocusBU = false;
        }

        private void txtOfficeBusinessUnitFilter_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!_ignoreLostFocusBU && !txtOfficeBusinessUnitFilter.IsKeyboardFocusWithin && !txtOfficeBusinessUnitFilter.IsKeyboardFocused && !txtOfficeBusinessUnitFilter.IsMouseOver && !listBusinessUnit.IsKeyboardFocusWithin && !listBusinessUnit.IsKeyboardFocused && !listBusinessUnit.IsMouseOver)
            {
                // Unlike the list's handler, the text box handler also restyles an empty box as a
                // placeholder.
                TextBox_LostFocus(txtOfficeBusinessUnitFilter);
                entityBusinessUnitCanvas.Visibility = Visibility.Hidden;
                scrollBusinessUnitEntity.Margin = new Thickness(0, 0, 0, 0);

            }
            _ignoreLostFocusBU = false;
        }

        /// <summary>
        /// Each time the staff box gets focus, it clears the placeholder and calls LoadEntityLists.
        /// The business unit box does not reload.
        /// </summary>
        private void txtStaffFilter_GotFocus(object sender, RoutedEventArgs e)
        {
            TextBox_GotFocus(txtStaffFilter);
            LoadEntityLists();
        }

        private void txtOfficeBusinessUnitFilter_GotFocus(object sender, RoutedEventArgs e)
        {
            TextBox_GotFocus(txtOfficeBusinessUnitFilter);
        }

        private void txtStaffFilter_LostFocus(object sender, RoutedEventArgs e)
        {
            // Same hide rule as for business units, keyed on _ignoreLostFocusStaff and the staff
            // controls.
            if (!_ignoreLostFocusStaff && !txtStaffFilter.IsKeyboardFocusWithin && !txtStaffFilter.IsKeyboardFocused && !txtStaffFilter.IsMouseOver && !listStaff.IsKeyboardFocusWithin && !listStaff.IsKeyboardFocused && !listStaff.IsMouseOver)
            {
                TextBox_LostFocus(txtStaffFilter);
                entityStaffCanvas.Visibility = Visibility.Hidden;
                scrollStaffEntity.Margin = new Thickness(0, 0, 0, 0);

            }
            _ignoreLostFocusStaff = false;
        }

        private void listStaff_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!_ignoreLostFocusStaff && !txtStaffFilter.IsKeyboardFocusWithin && !txtStaffFilter.IsKeyboardFocused && !txtStaffFilter.IsMouseOver && !listStaff.IsKeyboardFocusWithin && !listStaff.IsKeyboardFocused && !listStaff.IsMouseOver)
            {
                entityStaffCanvas.Visibility = Visibility.Hidden;
                scrollStaffEntity.Margin = new Thickness(0, 0, 0, 0);
            }
            _ignoreLostFocusStaff = false;
        }

        /// <summary>
        /// Sets _ignoreLostFocusNonClient before handling any key, so a focus change caused by the
        /// key does not close the pop-up. Only Backspace clears the flag again.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void txtNonClientFilter_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                _ignoreLostFocusNonClient = true;
                //Esc key was pressed, close the Client popup
                if (e.Key == Key.Escape)
                {
                    // Handled stops further processing of Escape once the pop-up is hidden.
                    entityNonclientCanvas.Visibility = System.Windows.Visibility.Hidden;
                    scrollNonclientEntity.Margin = new Thickness(0, 0, 0, 0);
                    e.Handled = true;
                }
                else if (e.Key == Key.Return || e.Key == Key.Tab)
                {
                    // Return and Tab pick an item only when the pop-up is showing and has items.
                    // The key is not marked handled in either case.
                    if (entityNonclientCanvas.IsVisible && listNonclient.HasItems)
                        SelectNonClient();
                }
                else if (e.Key == Key.Back)
                {
                    _ignoreLostFocusNonClient = false;
                }
                else if (e.Key == Key.Down)
                {
                    // Captures whether the pop-up was already open before forcing it visible,
                    // because that decides which item the first Down selects.
                    bool isPopupVisible = entityNonclientCanvas.IsVisible;
                    string nameToBeSearched = txtNonClientFilter.Text;
                    // Pushes the scroll viewer below the pop-up canvas. For example, a canvas
                    // Height of 200 gives a top margin of 203.
                    scrollNonclientEntity.Margin = new Thickness(0, entityNonclientCanvas.Height + 3, 0, 0);
                    entityNonclientCanvas.Visibility = Visibility.Visible;
                    // ItemsSource gets the LINQ query over _nonCliententities matched on
                    // DisplayNameWithID, not a copied list.
                    var filteredEntities = from nonCliententity in _nonCliententities where nonCliententity.DisplayNameWithID.ContainsAIText(nameToBeSearched) select nonCliententity;
                    listNonclient.DisplayMemberPath = "DisplayNameWithID";
                    listNonclient.SelectedValuePath = "EntityIntID";
                    listNonclient.ItemsSource = filteredEntities;
                    if (listNonclient.HasItems)
                    {
                        //set flag to indicate that down arrow was pressed from textbox
                        isDownArrowPressedFromTextbox = true;
                        // After Focus, Down keys reach listNonclient_PreviewKeyDown, which reads
                        // isDownArrowPressedFromTextbox on the first one.
                        listNonclient.Focus();
                        _ignoreLostFocusNonClient = true;

                        // When the pop-up was already open, TextChanged had selected index 0, so
                        // Down moves to index 1; with a single item it stays at 0. A pop-up just
                        // opened starts at 0.
                        if (isPopupVisible)
                            listNonclient.SelectedIndex = listNonclient.Items.Count == 1 ? 0 : 1;
                        else
                            listNonclient.SelectedIndex = 0;

                        // The flag is cleared after the focus move, so later focus loss closes the
                        // pop-up normally.
                        _ignoreLostFocusNonClient = false;
                    }
                }



            }
            catch (DocumentUIException ex)
            {
                ExceptionHelper.DisplayErrorMessage(Central.Central_Title, ex);
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Central.Central_Title, ex.Message);
            }
        }

        /// <summary>
        /// Saves the list's current selection, closes the pop-up and returns focus to the filter
        /// box. This is shared by Return/Tab in both the box and the list.
        /// </summary>
        private void SelectNonClient()
        {
            //Enter key was pressed, close the Client popup
            Entity selectedItem = listNonclient.SelectedItem as Entity;
            SaveRecentEntity(selectedItem);
            entityNonclientCanvas.Visibility = Visibility.Hidden;
            scrollNonclientEntity.Margin = new Thickness(0, 0, 0, 0);
            txtNonClientFilter.Focus();
        }



        /// <summary>
        /// Keyboard handling inside the non-client list. The flag starts true and is then set per
        /// key, so the pop-up stays open while the user moves within the list.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void listNonclient_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                _ignoreLostFocusNonClient = true;
                //Esc key was pressed, close the Client popup
                if (e.Key == Key.Escape)
                {
                    entityNonclientCanvas.Visibility = System.Windows.Visibility.Hidden;
                    scrollNonclientEntity.Margin = new Thickness(0, 0, 0, 0);
                    // Escape also returns focus to the filter box so typing can continue.
                    txtNonClientFilter.Focus();
                    e.Handled = true;
                }
                else if (e.Key == Key.Back)
                {
                    // Backspace returns focus to the filter box without marking the key handled.
                    txtNonClientFilter.Focus();
                }
                else if (e.Key == Key.Return | e.Key == Key.Tab)
                {
                    SelectNonClient();
                }
                else if (e.Key == Key.Down)
                {
                    // On the first Down after focus came from the text box, focus moves from the
                    // ListBox to the selected item's container. With more than two items,
                    // selection jumps to index 2; with two or fewer, it is left unchanged.
                    if (isDownArrowPressedFromTextbox)
                    {
                        isDownArrowPressedFromTextbox = false;

                        var listBoxItem = (ListBoxItem)listNonclient.ItemContainerGenerator.ContainerFromItem(listNonclient.SelectedItem);
                        listBoxItem.Focus();

                        //as on down arrow key first time it focuses on 0 th item. so need to select other then 0-th item.
                        if (listNonclient.Items.Count > 2)
                            listNonclient.SelectedIndex = 2;
                    }
                    // The flag stays true while Down can still move within the list. At the last
                    // item it becomes false, so focus leaving the list can close the pop-up. For
                    // example, with 4 items at index 3 it is false.
                    if (listNonclient.SelectedIndex < listNonclient.Items.Count - 1)
                    {
                        _ignoreLostFocusNonClient = true;
                    }
                    else
                    {
                        _ignoreLostFocusNonClient = false;
                    }
                }
                else if (e.Key == Key.Up)
                {
                    // Up mirrors Down: at index 0 the flag becomes false, so moving out above the
                    // list can close the pop-up.
                    if (listNonclient.SelectedIndex > 0)
                    {
                        _ignoreLostFocusNonClient = true;
                    }
                    else
                    {
                        _ignoreLostFocusNonClient = false;
                    }
                }


            }
            catch (DocumentUIException ex)
            {
                ExceptionHelper.DisplayErrorMessage(Central.Central_Title, ex);
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Central.Central_Title, ex.Message);
            }
        }

        /// <summary>
        /// Typing clears the flag and, for non-empty text, shows the pop-up, rebuilds the filtered
        /// list, and selects and scrolls to its first item. Empty text leaves the pop-up and list
        /// as they are.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void txtNonClientFilter_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                _ignoreLostFocusNonClient = false;
                string nameToBeSearched = txtNonClientFilter.Text;
                if (!String.IsNullOrEmpty(nameToBeSearched))
                {
                    // Same offset as the Down key path: canvas Height plus 3.
                    scrollNonclientEntity.Margin = new Thickness(0, entityNonclientCanvas.Height + 3, 0, 0);
                    entityNonclientCanvas.Visibility = Visibility.Visible;
                    var filteredEntities = from nonClientEntity in _nonCliententities where nonClientEntity.DisplayNameWithID.ContainsAIText(nameToBeSearched) select nonClientEntity;
                    listNonclient.DisplayMemberPath = "DisplayNameWithID";
                    listNonclient.SelectedValuePath = "EntityIntID";
                    listNonclient.ItemsSource = filteredEntities;
                    if (listNonclient.HasItems)
                    {
                        listNonclient.SelectedIndex = 0;
                        listNonclient.ScrollIntoView(listNonclient.Items[0]);
                    }
                }
            }
            catch (DocumentUIException ex)
            {
                ExceptionHelper.DisplayErrorMessage(Central.Central_Title, ex);
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Central.Central_Title, ex.Message);
            }
        }

        /// <summary>
        /// Mouse selection in the non-client list. It follows the same pattern as the business unit
        /// list but saves the selected Entity directly, with no conversion.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void listNonclient_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                txtNonClientFilter.LostFocus += new RoutedEventHandler(txtNonClientFilter_LostFocus);
                listNonclient.LostFocus += new RoutedEventHandler(listNonclient_LostFocus);

                if (e.OriginalSource is Thumb || e.OriginalSource is RepeatButton)
                    return;

                // A selected item that is not an Entity becomes null here and is passed on to
                // SaveRecentEntity as such.
                Entity selectedItem = ((ListBox)e.Source).SelectedItem as Entity;

                SaveRecentEntity(selectedItem);

                txtNonClientFilter.Text = "";

            }
            catch (DocumentUIException ex)
            {
                ExceptionHelper.DisplayErrorMessage(Central.Central_Title, ex);
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Central.Central_Title, ex.Message);
            }
        }

        /// <summary>
        /// Like the staff box, the non-client box clears its placeholder and calls LoadEntityLists
        /// on every focus.
        /// </summary>
        private void txtNonClientFilter_GotFocus(object sender, RoutedEventArgs e)
        {
            TextBox_GotFocus(txtNonClientFilter);
            LoadEntityLists();
        }

        private void txtNonClientFilter_LostFocus(object sender, RoutedEventArgs e)
        {
            // The hide rule and flag reset match the business unit and staff handlers, here using
            // _ignoreLostFocusNonClient.
            if (!_ignoreLostFocusNonClient && !txtNonClientFilter.IsKeyboardFocusWithin && !txtNonClientFilter.IsKeyboardFocused && !txtNonClientFilter.IsMouseOver && !listNonclient.IsKeyboardFocusWithin && !listNonclient.IsKeyboardFocused && !listNonclient.IsMouseOver)
            {
                TextBox_LostFocus(txtNonClientFilter);
                entityNonclientCanvas.Visibility = Visibility.Hidden;
                scrollNonclientEntity.Margin = new Thickness(0, 0, 0, 0);
            }
            _ignoreLostFocusNonClient = false;
        }

        private void listNonclient_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!_ignoreLostFocusNonClient && !txtNonClientFilter.IsKeyboardFocusWithin && !txtNonClientFilter.IsKeyboardFocused && !txtNonClientFilter.IsMouseOver && !listNonclient.IsKeyboardFocusWithin && !listNonclient.IsKeyboardFocused && !listNonclient.IsMouseOver)
            {
                entityNonclientCanvas.Visibility = Visibility.Hidden;
                scrollNonclientEntity.Margin = new Thickness(0, 0, 0, 0);
            }
            _ignoreLostFocusNonClient = false;
        }

        /// <summary>
        /// Refreshes the staff tree while PfxCursorManager is held; disposing it ends the using
        /// block.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void btnRefreshStaff_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (new PfxCursorManager())
                {
                    // Server synchronization has its own try block, so a failing
                    // SynchronizeEntities still lets the incremental sync and rebind below run.
                    try
                    {
                        using (var adminServiceClient = new AdminServiceClient())
                        {
                            adminServiceClient.SynchronizeEntities();
                        }
                    }
                    catch (DocumentUIException ex)
                    {
                        ExceptionHelper.DisplayErrorMessage(Central.Central_Title, ex);
                    }
                    catch (Exception ex)
                    {
                        ExceptionHelper.Handle(ex);
                    }

                    // The incremental sync runs before the list is fetched, so the fetch sees its
                    // results. The new _staffFolderList is also what btnFilterStaff_Click filters.
                    EntityHelper.DoIncrementalSync(_firmIntID);
                    _staffFolderList = Presenter.GetRecentlyAccessedClientsStaffs(ResultType.Staff);
                    BindLeftNavEntities(_staffFolderList, ResultType.Staff);
                }
            }
            catch (DocumentUIException ex)
            {
                ExceptionHelper.DisplayErrorMessage(Central.Central_Title, ex);
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Central.Central_Title, ex.Message);
            }

        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void btnExpandAllStaff_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Expand and collapse errors go to ExceptionHelper.Handle rather than to a message
                // box.
                radTreeViewStaff.ExpandAll();
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void btnCollapseAllStaff_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                radTreeViewStaff.CollapseAll();
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        /// <summary>
        /// Return in the staff box runs the filter directly. The sender and args are passed as
        /// null, which btnFilterStaff_Click does not read.
        /// </summary>
        private void txtStaffFilter_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                btnFilterStaff_Click(null, null);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void btnFilterStaff_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Before any staff list is loaded this does nothing. Otherwise the tree shows a
                // List snapshot of entries whose Name contains the trimmed filter text.
                if (_staffFolderList != null)
                {
                    radTreeViewStaff.ItemsSource = _staffFolderList.Where(entity => entity.Name.ContainsAIText(txtStaffFilter.Text.Trim())).ToList();
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        /// <summary>
        /// Clears the box and restores black, normal text only when its text equals the placeholder
        /// resource LeftNavBar_Const_FilterResults, compared case-insensitively in the current
        /// culture.
        /// </summary>
        private void TextBox_GotFocus(MELRILIX.CommonUIFramework.Controls.PFXTextBox textBox)
        {
            if (textBox.Text.Equals(Central.LeftNavBar_Const_FilterResults, StringComparison.CurrentCultureIgnoreCase))
            {
                textBox.Text = "";
                textBox.Foreground = Brushes.Black;
                textBox.FontStyle = FontStyles.Normal;
            }
        }

        /// <summary>
        /// An empty box or one holding the placeholder gets gray italic styling. Only the style
        /// changes, not the text.
        /// </summary>
        private void TextBox_LostFocus(MELRILIX.CommonUIFramework.Controls.PFXTextBox textBox)
        {
            // The single | evaluates both tests, which gives the same result as || here.
            if (textBox.Text == "" | String.Equals(textBox.Text, Central.LeftNavBar_Const_FilterResults, StringComparison.CurrentCultureIgnoreCase))
            {
                textBox.Foreground = Brushes.Gray; ;
                textBox.FontStyle = FontStyles.Italic;
            }
        }

        /// <summary>
        /// Refreshes the business unit tree the same way as staff, except that no incremental sync
        /// runs. Names are then overwritten with display names from _businessUnitsListComplete.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void btnRefreshBusinessUnit_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (new PfxCursorManager())
                {

                    try
                    {
                        using (var adminServiceClient = new AdminServiceClient())
                        {
                            adminServiceClient.SynchronizeEntities();
                        }
                    }
                    catch (DocumentUIException ex)
                    {
                        ExceptionHelper.DisplayErrorMessage(Central.Central_Title, ex);
                    }
                    catch (Exception ex)
                    {
                        ExceptionHelper.Handle(ex);
                    }

                    _businessUnitsList = Presenter.GetRecentlyAccessedClientsStaffs(ResultType.BusinessUnit);
                    foreach (StaffClientFolderEntity item in _businessUnitsList)
                    {
                        // Matches on BusinessUnitIntID equal to the item's EntityIntID. With
                        // duplicates the first match wins; with no match the item keeps its own
                        // Name.
                        BusinessUnitFolderEntity folderEntity = _businessUnitsListComplete.Where(x => x.BusinessUnitIntID == item.EntityIntID).FirstOrDefault();
                        item.Name = (folderEntity == null) ? item.Name : folderEntity.BusinessUnitDisplayName;
                    }
                    BindLeftNavEntities(_businessUnitsList, ResultType.BusinessUnit);

                }
            }
            catch (DocumentUIException ex)
            {
                ExceptionHelper.DisplayErrorMessage(Central.Central_Title, ex);
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Central.Central_Title, ex.Message);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void btnExpandAllBusinessUnit_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                radTreeViewBusinessUnits.ExpandAll();
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void btnCollapseAllBusinessUnit_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                radTreeViewBusinessUnits.CollapseAll();
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        /// <summary>
        /// Makes the control usable inside an element host. It creates a new presenter, and Width
        /// NaN (Auto) with Stretch alignments lets the outlook bar and the control fill the host.
        /// </summary>
        public void InitializeForElementHost()
        {
            Presenter = new LeftNavigationBarPresenter();

            xamOutlookBarLeftNavigation.Width = Double.NaN;
            xamOutlookBarLeftNavigation.HorizontalAlignment = HorizontalAlignment.Stretch;
            xamOutlookBarLeftNavigation.VerticalAlignment = VerticalAlignment.Stretch;

            VerticalAlignment = VerticalAlignment.Stretch;
            HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;

            // The settings group binds against this control's own properties.
            outlookBarGroupEntityListSetting.DataContext = this;
        }

        /// <summary>
        /// The non-client refresh only runs the incremental sync and reloads the recently accessed
        /// non-clients. It has no server synchronization and no cursor manager.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void btnRefreshNonClients_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                EntityHelper.DoIncrementalSync(_firmIntID);
                _nonClientFolderList = Presenter.GetRecentlyAccessedClientsStaffs(ResultType.NonClient);
                BindLeftNavEntities(_nonClientFolderList, ResultType.NonClient);

            }
            catch (DocumentUIException ex)
            {
                ExceptionHelper.DisplayErrorMessage(Central.Central_Title, ex);
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Central.Central_Title, ex.Message);
            }

        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void btnExpandAllNonClients_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Errors go to ExceptionHelper.Handle, as for the other tree buttons.
                radTreeViewNonClients.ExpandAll();
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void btnCollapseAllNonClients_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                radTreeViewNonClients.CollapseAll();
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        /// <summary>
        /// Return in the non-client box runs the non-client filter handler with null sender and
        /// args, as the staff box does.
        /// </summary>
        private void txtNonClientFilter_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                btnFilterNonClients_Click(null, null);
            }
        }
    }
}
