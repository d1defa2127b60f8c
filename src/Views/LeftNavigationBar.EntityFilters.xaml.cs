/*
 * Runs three type-ahead pickers in the left navigation bar: clients, staff and business units.
 * Each picker pairs a filter text box with a list shown on a canvas. Typing, or pressing Down in
 * the staff or business-unit box, filters a full in-memory collection (_entities, _staffEntities
 * or _businessUnitsListComplete) into the list. It then shows the canvas and pushes the scroll
 * area down by the canvas height plus 3. Return, Tab or a left click in a list passes the chosen
 * item to SaveRecentEntity, while Escape or a qualifying focus loss hides the canvas and resets
 * the margin. Per-picker _ignoreLostFocus flags keep the dropdown open while focus moves between
 * box and list, and isDownArrowPressedFromTextbox tells a list's Down handler that focus has just
 * arrived from its text box.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Practices.ObjectBuilder;
using System.Diagnostics.CodeAnalysis;
using MELRILIX.Document.UI.Common;
using MELRILIX.Document.UI.Common.UIClasses;
using MELRILIX.Document.UI.Common.UIEntities;


namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    /// <summary>
    /// Interaction logic for LeftNavigationBar.xaml
    /// </summary>
    public sealed partial class LeftNavigationBar : UserControl, ILeftNavigationBar
    {
        #region Private Methods
        /// <summary>
        /// Commits the client list's current selection. The item is cast to Entity (null if it is
        /// not one) and handed to SaveRecentEntity. The dropdown is then hidden, the scroll area
        /// goes back to zero margin and focus returns to the filter box so typing can continue.
        /// </summary>
        private void SelectClient()
        {
            var selectedItem = listClient.SelectedItem as Pfx.Document.Services.AdminService.Entity;
            SaveRecentEntity(selectedItem);
            entityCanvas.Visibility = Visibility.Hidden;
            scrollEntity.Margin = new Thickness(0, 0, 0, 0);
            txtClientFilter.Focus();
        }
        #endregion

        #region Event Handler
        /// <summary>
        /// Handles keys while the client list has focus. _ignoreLostFocusClient is set first so
        /// that focus moves caused by this key do not hide the dropdown through the LostFocus
        /// handlers. The Down and Up branches then recompute it, so reaching the last or first item
        /// lets a later focus loss close the dropdown.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void listClient_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                _ignoreLostFocusClient = true;
                if (e.Key == Key.Escape)
                {
                    // Escape closes the dropdown and returns to the text box; marking the event
                    // handled stops the key from being processed any further.
                    entityCanvas.Visibility = Visibility.Hidden;
                    scrollEntity.Margin = new Thickness(0, 0, 0, 0);
                    txtClientFilter.Focus();
                    e.Handled = true;
                }
                else if (e.Key == Key.Back)
                {
                    // Backspace only moves focus back to the filter box so the user can keep
                    // editing the search text.
                    txtClientFilter.Focus();
                }
                else if (e.Key == Key.Return | e.Key == Key.Tab)
                {
                    // Return or Tab commit the highlighted client through the same path as the
                    // other pickers.
                    SelectClient();
                }
                else if (e.Key == Key.Down)
                {
                    if (isDownArrowPressedFromTextbox)
                    {
                        // Clearing the shared flag makes this branch run only on the first Down
                        // after a text box handed focus to a list. It focuses the selected item's
                        // container and, when there are more than two items, selects index 2; with
                        // two or fewer items the index is not set here.
                        isDownArrowPressedFromTextbox = false;
                        //TO HANDLE ARROW DOWN IF FOCUSED CLIENT LIST FIRST TIME
                        var doc = (ListBoxItem)listClient.ItemContainerGenerator.ContainerFromItem(listClient.SelectedItem);
                        doc.Focus();
                        if (this.listClient.Items.Count > 2)
                            this.listClient.SelectedIndex = 2;
                    }
                    // This runs in the preview phase, so it reads the index before the list moves.
                    // Example: with 5 items at index 3, 3 < 4 keeps the flag true and the dropdown
                    // survives the move; at index 4, the last item, the flag is cleared.
                    if (this.listClient.SelectedIndex < this.listClient.Items.Count - 1) { _ignoreLostFocusClient = true; } else { _ignoreLostFocusClient = false; };
                }
                else if (e.Key == Key.Up)
                {
                    // Mirror of the Down rule: only at index 0, where Up leaves the list, is the
                    // flag cleared so the dropdown may close.
                    if (this.listClient.SelectedIndex > 0) { _ignoreLostFocusClient = true; } else { _ignoreLostFocusClient = false; };
                }
            }

            catch (DocumentUIException doex)
            {
                // Document exceptions are passed whole to the display helper, while any other
                // exception shows only its message, under the same central title.
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, doex);
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, ex.Message);
            }
        }

        /// <summary>
        /// Re-filters the client list on every text change. Clearing _ignoreLostFocusClient first
        /// lets a later focus loss hide the dropdown again. Empty text skips the whole block, so
        /// the list and the dropdown's visibility are left as they were.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void txtClientFilter_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                _ignoreLostFocusClient = false;
                string nameToBeSearched = txtClientFilter.Text;
                if (!string.IsNullOrEmpty(nameToBeSearched))
                {
                    // Moves the scroll area below the dropdown; for example, a canvas Height of
                    // 150 gives a top margin of 153.
                    scrollEntity.Margin = new Thickness(0, this.entityCanvas.Height + 3, 0, 0);
                    this.entityCanvas.Visibility = Visibility.Visible;
                    // A client matches when ContainsAIText finds the search text in
                    // DisplayNameWithID. When IsCanadaInstall is set, a match on a non-blank TaxID
                    // also counts. The Where query is lazy and is enumerated by the list when it
                    // becomes the ItemsSource.
                    var matchedEntityItem = this._entities.Where(cliententity => cliententity.DisplayNameWithID.ContainsAIText(nameToBeSearched) || (DocumentHelper.IsCanadaInstall && !string.IsNullOrWhiteSpace(cliententity.TaxID) && cliententity.TaxID.ContainsAIText(nameToBeSearched)));
                    // The list shows DisplayNameWithID, and its SelectedValue yields EntityIntID.
                    this.listClient.DisplayMemberPath = "DisplayNameWithID";
                    this.listClient.SelectedValuePath = "EntityIntID";
                    this.listClient.ItemsSource = matchedEntityItem;
                    if (listClient.HasItems)
                    {
                        // Preselects the first match and scrolls to it, so a commit or the list's
                        // first Down always starts from a selection.
                        this.listClient.SelectedIndex = 0;
                        listClient.ScrollIntoView(this.listClient.Items[0]);
                    }
                }
            }
            catch (DocumentUIException doex)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, doex);
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, ex.Message);
            }
        }

        /// <summary>
        /// Commits a client clicked with the mouse. Clicks whose original source is a scrollbar
        /// Thumb or RepeatButton return early, so scrolling the list does not select anything.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void listClient_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                txtClientFilter.LostFocus += txtClientFilter_LostFocus;
                listClient.LostFocus += listClient_LostFocus;
                if (e.OriginalSource is System.Windows.Controls.Primitives.Thumb || e.OriginalSource is System.Windows.Controls.Primitives.RepeatButton)
                    return;
                // The item is read from the ListBox that raised the event rather than from a named
                // field, and may be null when it is not an Entity.
                var selectedItem = ((ListBox)e.Source).SelectedItem as Pfx.Document.Services.AdminService.Entity;
                SaveRecentEntity(selectedItem);
                // Clearing the text raises TextChanged, which for empty text only clears the
                // ignore flag and leaves the list contents alone.
                txtClientFilter.Text = "";
            }
            catch (DocumentUIException doex)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, doex);
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, ex.Message);
            }
        }

        /// <summary>
        /// Calls the shared text-box focus helper and then LoadEntityLists each time the client box
        /// gains focus, before any filtering takes place.
        /// </summary>
        private void txtClientFilter_GotFocus(object sender, RoutedEventArgs e)
        {
            TextBox_GotFocus(txtClientFilter);
            LoadEntityLists();
        }

        /// <summary>
        /// Hides the dropdown only when the ignore flag is clear and neither the box nor the list
        /// holds keyboard focus, contains it, or is under the mouse. Moving from box to list, or
        /// clicking the list, therefore keeps it open. The flag is cleared afterwards in every
        /// case, so each suppression covers one focus loss.
        /// </summary>
        private void txtClientFilter_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!_ignoreLostFocusClient && !txtClientFilter.IsKeyboardFocusWithin && !txtClientFilter.IsKeyboardFocused && !txtClientFilter.IsMouseOver && !listClient.IsKeyboardFocusWithin && !listClient.IsKeyboardFocused && !listClient.IsMouseOver)
            {
                TextBox_LostFocus(txtClientFilter);
                entityCanvas.Visibility = Visibility.Hidden;
                scrollEntity.Margin = new Thickness(0, 0, 0, 0);
            }
            _ignoreLostFocusClient = false;
        }

        /// <summary>
        /// Same test as the text box's LostFocus handler, but it only hides the canvas and resets
        /// the margin, without calling the text-box helper.
        /// </summary>
        private void listClient_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!_ignoreLostFocusClient && !txtClientFilter.IsKeyboardFocusWithin && !txtClientFilter.IsKeyboardFocused && !txtClientFilter.IsMouseOver && !listClient.IsKeyboardFocusWithin && !listClient.IsKeyboardFocused && !listClient.IsMouseOver)
            {
                entityCanvas.Visibility = Visibility.Hidden;
                scrollEntity.Margin = new Thickness(0, 0, 0, 0);
            }
            _ignoreLostFocusClient = false;
        }

        /// <summary>
        /// Handles keys in the staff filter box. Unlike the list handlers, it starts with
        /// _ignoreLostFocusStaff cleared. Return and Tab commit only when the dropdown is visible
        /// and has items. Because the event is never marked handled in that branch, Tab otherwise
        /// keeps its normal behaviour.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void txtStaffFilter_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                _ignoreLostFocusStaff = false;
                if (e.Key == Key.Escape)
                {
                    entityStaffCanvas.Visibility = Visibility.Hidden;
                    scrollStaffEntity.Margin = new Thickness(0, 0, 0, 0);
                    e.Handled = true;
                }
                else if (e.Key == Key.Return || e.Key == Key.Tab)
                {
                    if (entityStaffCanvas.IsVisible && listStaff.HasItems)
                        SelectStaff();
                }
                else if (e.Key == Key.Back)
                {
                    _ignoreLostFocusStaff = false;
                }
                else if (e.Key == Key.Down)
                {
                    // The visibility is captured before the canvas is shown, because it decides
                    // which item gets selected below. Unlike TextChanged, this branch also filters
                    // when the text is empty.
                    bool canvasInitiallyVisible = entityStaffCanvas.IsVisible;
                    string nameToBeSearched = txtStaffFilter.Text;
                    scrollStaffEntity.Margin = new Thickness(0, this.entityStaffCanvas.Height + 3, 0, 0);

                    this.entityStaffCanvas.Visibility = Visibility.Visible;

                    var matchedEntityItem = this._staffEntities.Where(staffentity => staffentity.DisplayNameWithID.ContainsAIText(nameToBeSearched));
                    this.listStaff.DisplayMemberPath = "DisplayNameWithID";
                    this.listStaff.SelectedValuePath = "EntityIntID";
                    this.listStaff.ItemsSource = matchedEntityItem;
                    if (this.listStaff.HasItems)
                    {

                        // Sets the shared flag so the list's next Down takes its first-time
                        // branch, then moves focus into the list. If the dropdown was already
                        // open, typing had selected index 0, so this advances to index 1 (or stays
                        // at 0 when only one item matches). For example, 4 matches with the
                        // dropdown open give index 1, while a freshly opened dropdown gives index
                        // 0.
                        isDownArrowPressedFromTextbox = true;
                        this.listStaff.Focus();
                        _ignoreLostFocusStaff = true;
                        //TO FOCUS SECOND ITEM IN LIST DROPDOWN                             
                        if (canvasInitiallyVisible)
                            this.listStaff.SelectedIndex = this.listStaff.Items.Count == 1 ? 0 : 1;
                        else
                            this.listStaff.SelectedIndex = 0;
                        _ignoreLostFocusStaff = false;
                    }
                }
            }
            catch (DocumentUIException doex)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, doex);
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, ex.Message);
            }
        }

        /// <summary>
        /// Same key handling as the staff box but for business units. The flag starts set here,
        /// though the Backspace branch and the end of the Down branch clear it again.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void txtOfficeBusinessUnitFilter_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                _ignoreLostFocusBU = true;
                if (e.Key == Key.Escape)
                {
                    entityBusinessUnitCanvas.Visibility = Visibility.Hidden;
                    scrollBusinessUnitEntity.Margin = new Thickness(0, 0, 0, 0);
                    e.Handled = true;
                }
                else if (e.Key == Key.Return || e.Key == Key.Tab)
                {
                    if (entityBusinessUnitCanvas.IsVisible && listBusinessUnit.HasItems)
                        SelectBusinessUnit();
                }
                else if (e.Key == Key.Back)
                {
                    _ignoreLostFocusBU = false;
                }
                else if (e.Key == Key.Down)
                {
                    bool canvasInitiallyVisible = entityBusinessUnitCanvas.IsVisible;
                    string nameToBeSearched = txtOfficeBusinessUnitFilter.Text;
                    scrollBusinessUnitEntity.Margin = new Thickness(0, this.entityBusinessUnitCanvas.Height + 3, 0, 0);
                    this.entityBusinessUnitCanvas.Visibility = Visibility.Visible;

                    // Business units are matched and shown by BusinessUnitDisplayName, and
                    // SelectedValue yields BusinessUnitIntID.
                    var matchedEntityItem = this._businessUnitsListComplete.Where(buentity => buentity.BusinessUnitDisplayName.ContainsAIText(nameToBeSearched));
                    this.listBusinessUnit.DisplayMemberPath = "BusinessUnitDisplayName";
                    this.listBusinessUnit.SelectedValuePath = "BusinessUnitIntID";
                    this.listBusinessUnit.ItemsSource = matchedEntityItem;
                    if (this.listBusinessUnit.HasItems)
                    {
                        isDownArrowPressedFromTextbox = true;
                        this.listBusinessUnit.Focus();
                        _ignoreLostFocusBU = true;
                        if (canvasInitiallyVisible)
                            this.listBusinessUnit.SelectedIndex = this.listBusinessUnit.Items.Count == 1 ? 0 : 1;
                        else
                            this.listBusinessUnit.SelectedIndex = 0;
                        _ignoreLostFocusBU = false;
                    }
                }
            }
            catch (DocumentUIException doex)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, doex);
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, ex.Message);
            }
        }

        /// <summary>
        /// Staff counterpart of SelectClient: saves the selected Entity, hides the staff dropdown,
        /// resets its margin and refocuses the staff filter box.
        /// </summary>
        private void SelectStaff()
        {
            var selectedItem = listStaff.SelectedItem as Pfx.Document.Services.AdminService.Entity;
            SaveRecentEntity(selectedItem);
            entityStaffCanvas.Visibility = Visibility.Hidden;
            scrollStaffEntity.Margin = new Thickness(0, 0, 0, 0);

            txtStaffFilter.Focus();
        }

        /// <summary>
        /// Mirrors the client list's key handling for the staff list, using _ignoreLostFocusStaff
        /// and the staff controls.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void listStaff_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                _ignoreLostFocusStaff = true;
                if (e.Key == Key.Escape)
                {
                    entityStaffCanvas.Visibility = Visibility.Hidden;
                    scrollStaffEntity.Margin = new Thickness(0, 0, 0, 0);
                    txtStaffFilter.Focus();
                    e.Handled = true;
                }
                else if (e.Key == Key.Back)
                {
                    txtStaffFilter.Focus();
                }
                else if (e.Key == Key.Return | e.Key == Key.Tab)
                {
                    SelectStaff();
                }
                else if (e.Key == Key.Down)
                {
                    if (isDownArrowPressedFromTextbox)
                    {
                        isDownArrowPressedFromTextbox = false;
                        //TO HANDLE ARROW DOWN IF FOCUSED STAFF LIST FIRST TIME
                        var doc = (ListBoxItem)listStaff.ItemContainerGenerator.ContainerFromItem(listStaff.SelectedItem);
                        doc.Focus();
                        if (this.listStaff.Items.Count > 2)
                            this.listStaff.SelectedIndex = 2;
                    }
                    if (this.listStaff.SelectedIndex < this.listStaff.Items.Count - 1) { _ignoreLostFocusStaff = true; } else { _ignoreLostFocusStaff = false; };
                }
                else if (e.Key == Key.Up)
                {
                    if (this.listStaff.SelectedIndex > 0) { _ignoreLostFocusStaff = true; } else { _ignoreLostFocusStaff = false; };
                }
            }

            catch (DocumentUIException doex)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, doex);
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, ex.Message);
            }

        }

        /// <summary>
        /// Turns the selected BusinessUnitFolderEntity into an Entity of type BusinessUnit, so
        /// SaveRecentEntity receives the same type as for clients and staff. BusinessUnitName fills
        /// DisplayName, EntityID and Name, and FirmIntID comes from _firmIntID. With no selection
        /// nothing is saved, but the dropdown is still closed and focus returns to the box.
        /// </summary>
        private void SelectBusinessUnit()
        {
            Pfx.Document.Services.AdminService.Entity entity = null;

            BusinessUnitFolderEntity buentity = listBusinessUnit.SelectedItem as BusinessUnitFolderEntity;
            if (buentity != null)
            {
                entity = new Pfx.Document.Services.AdminService.Entity();
                entity.BusinessUnitGuid = buentity.BusinessUnitGuid;
                entity.DisplayName = buentity.BusinessUnitName;
                entity.EntityGuid = buentity.EntityGuid;
                entity.EntityID = buentity.BusinessUnitName;
                entity.EntityIntID = buentity.BusinessUnitIntID;
                entity.EntityType = Pfx.Document.Services.AdminService.EntityType.BusinessUnit;
                entity.FirmIntID = _firmIntID;
                entity.Name = buentity.BusinessUnitName;
                entity.OfficeGuid = buentity.OfficeGuid;
                SaveRecentEntity(entity);
            }

            entityBusinessUnitCanvas.Visibility = Visibility.Hidden;
            scrollBusinessUnitEntity.Margin = new Thickness(0, 0, 0, 0);
            txtOfficeBusinessUnitFilter.Focus();
        }

        /// <summary>
        /// Mirrors the client list's key handling for the business-unit list, using
        /// _ignoreLostFocusBU and the business-unit controls.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void listBusinessUnit_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                _ignoreLostFocusBU = true;
                if (e.Key == Key.Escape)
                {
                    entityBusinessUnitCanvas.Visibility = Visibility.Hidden;
                    scrollBusinessUnitEntity.Margin = new Thickness(0, 0, 0, 0);
                    txtOfficeBusinessUnitFilter.Focus();
                    e.Handled = true;
                }
                else if (e.Key == Key.Back)
                {
                    txtOfficeBusinessUnitFilter.Focus();
                }
                else if (e.Key == Key.Return | e.Key == Key.Tab)
                {
                    SelectBusinessUnit();
                }
                else if (e.Key == Key.Down)
                {
                    if (isDownArrowPressedFromTextbox)
                    {
                        isDownArrowPressedFromTextbox = false;
                        //TO HANDLE ARROW DOWN IF FOCUSED BU LIST FIRST TIME
                        var doc = (ListBoxItem)listBusinessUnit.ItemContainerGenerator.ContainerFromItem(listBusinessUnit.SelectedItem);
                        doc.Focus();
                        if (this.listBusinessUnit.Items.Count > 2)
                            this.listBusinessUnit.SelectedIndex = 2;
                    }
                    if (this.listBusinessUnit.SelectedIndex < this.listBusinessUnit.Items.Count - 1) { _ignoreLostFocusBU = true; } else { _ignoreLostFocusBU = false; };
                }
                else if (e.Key == Key.Up)
                {
                    if (this.listBusinessUnit.SelectedIndex > 0) { _ignoreLostFocusBU = true; } else { _ignoreLostFocusBU = false; };
                }
            }

            catch (DocumentUIException doex)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, doex);
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, ex.Message);
            }
        }

        /// <summary>
        /// Staff version of the client text filter. It matches on DisplayNameWithID only, with no
        /// tax ID rule.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void txtStaffFilter_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                _ignoreLostFocusStaff = false;
                string nameToBeSearched = txtStaffFilter.Text;
                if (!string.IsNullOrEmpty(nameToBeSearched))
                {
                    scrollStaffEntity.Margin = new Thickness(0, this.entityStaffCanvas.Height + 3, 0, 0);
                    this.entityStaffCanvas.Visibility = Visibility.Visible;
                    var matchedEntityItem = this._staffEntities.Where(staffEntity => staffEntity.DisplayNameWithID.ContainsAIText(nameToBeSearched));
                    this.listStaff.DisplayMemberPath = "DisplayNameWithID";
                    this.listStaff.SelectedValuePath = "EntityIntID";
                    this.listStaff.ItemsSource = matchedEntityItem;
                    if (listStaff.HasItems)
                    {
                        this.listStaff.SelectedIndex = 0;
                        listStaff.ScrollIntoView(this.listStaff.Items[0]);
                    }
                }
            }
            catch (DocumentUIException doex)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, doex);
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, ex.Message);
            }
        }

        /// <summary>
        /// Business-unit version of the text filter, matching on BusinessUnitDisplayName over the
        /// complete business-unit list.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void txtOfficeBusinessUnitFilter_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                _ignoreLostFocusBU = false;
                string nameToBeSearched = txtOfficeBusinessUnitFilter.Text;
                if (!string.IsNullOrEmpty(nameToBeSearched))
                {
                    scrollBusinessUnitEntity.Margin = new Thickness(0, this.entityBusinessUnitCanvas.Height + 3, 0, 0);
                    this.entityBusinessUnitCanvas.Visibility = Visibility.Visible;
                    var matchedEntityItem = this._businessUnitsListComplete.Where(buentity => buentity.BusinessUnitDisplayName.ContainsAIText(nameToBeSearched));
                    this.listBusinessUnit.DisplayMemberPath = "BusinessUnitDisplayName";
                    this.listBusinessUnit.SelectedValuePath = "BusinessUnitIntID";
                    this.listBusinessUnit.ItemsSource = matchedEntityItem;
                    if (listBusinessUnit.HasItems)
                    {
                        this.listBusinessUnit.SelectedIndex = 0;
                        listBusinessUnit.ScrollIntoView(this.listBusinessUnit.Items[0]);
                    }
                }
            }
            catch (DocumentUIException doex)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, doex);
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, ex.Message);
            }
        }

        /// <summary>
        /// Staff version of the mouse commit. Scrollbar clicks are skipped, and clearing the text
        /// afterwards leaves the list untouched because empty text does not re-filter.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void listStaff_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                txtStaffFilter.LostFocus += txtStaffFilter_LostFocus;
                listStaff.LostFocus += listStaff_LostFocus;
                if (e.OriginalSource is System.Windows.Controls.Primitives.Thumb || e.OriginalSource is System.Windows.Controls.Primitives.RepeatButton)
                    return;
                var selectedItem = ((ListBox)e.Source).SelectedItem as Pfx.Document.Services.AdminService.Entity;
                SaveRecentEntity(selectedItem);
                txtStaffFilter.Text = "";
            }
            catch (DocumentUIException doex)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, doex);
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, ex.Message);
            }
        }
        #endregion
    }
}
