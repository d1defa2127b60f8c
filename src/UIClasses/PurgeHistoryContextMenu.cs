/*
 * Builds per-column filter context menus for a list of purge-history records and applies the
 * chosen filters to that list. ShowFilterMenu creates a fresh menu for one column and fills it
 * according to the FilterMenuType. It restores check marks from the static
 * ColumnValue.PurgeHistoryFilterList and opens the menu on the clicked image. A click on any item
 * goes through filterMenu_Clicked, which adds or removes a FilterData entry in that shared list,
 * rebuilds the filtered result with GetFilterResultList and raises ReBindPurgeListList with it.
 * ReBindFilteredList swaps in a new source list and re-applies whatever filters are already
 * recorded.
 */
namespace MELRILIX.Document.UI.DocumentCentral.UIClasses
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;

    using MELRILIX.CommonUIFramework.Controls;
    using MELRILIX.Document.UI.Common.UIClasses;
    using MELRILIX.Document.UI.DocumentCentral.Views;
    using MELRILIX.Pfx.Document.Services.FileService;

    using Melrilix.Document.Ui.Resources;

    using Microsoft.Practices.CompositeUI.Utility;

    /// <summary>
    /// Holds the unfiltered source list and the currently open menu. The filter selections
    /// themselves live in the static ColumnValue.PurgeHistoryFilterList, so they outlive any one
    /// menu and are shared wherever that list is used.
    /// </summary>
    public class PurgeHistoryContextMenu
    {
        /// <summary>
        /// Column keys. Each string is compared with the clicked image's Tag, stored as
        /// FilterData.ColumnName, and used by the menu builders and GetFilterResultList to decide
        /// how a column is listed and matched.
        /// </summary>
        public static readonly string FileName = "DisplayName";

        public static readonly string EntityName = "EntityName";

        public static readonly string OriginalLocation = "VirtualFolderPath";

        public static readonly string DeletedBy = "DeletedBy";

        public static readonly string DateDeleted = "DeletedDtTm";

        /// <summary>
        /// The key is PhysicalName, while the values listed and matched for this column come from
        /// the record's FileGUID.
        /// </summary>
        public static readonly string FileGuid = "PhysicalName";

        public static readonly string Type = "Type";

        public static readonly string DateModified = "LastUpdatedDtTm";

        public static readonly string AssociatedPartner = "AssociatedPartner";

        public static readonly string StorageArea = "StorageArea";

        /// <summary>
        /// Unfiltered source that GetFilterResultList filters. ShowFilterMenu sets it from the
        /// caller's list, and ReBindFilteredList replaces it.
        /// </summary>
        public BindingList<PurgeHistory> PurgeHistoryList;
        /// <summary>
        /// Rebuilt on every ShowFilterMenu call; the previous menu is dropped, so this field refers
        /// only to the most recently opened menu.
        /// </summary>
        private PFXContextMenu _filterMenu;

        /// <summary>
        /// Set by a mouse-up on a calendar inside the menu and cleared after each handled click.
        /// AddorRemoveFilterCollection reads it to decide whether an unchecked calendar item should
        /// be re-added with its new date.
        /// </summary>
        private bool _isCalendarValueChanged;

        /// <summary>
        /// Raised after every handled click, and by ReBindFilteredList, with the list the view
        /// should now show.
        /// </summary>
        public event EventHandler<DataEventArgs<BindingList<PurgeHistory>>> ReBindPurgeListList;

        /// <summary>
        /// Callers pass an image whose Tag holds one of the column keys above. That same string
        /// becomes the menu's Tag, so the click handler knows which column a chosen item belongs
        /// to. resultList replaces PurgeHistoryList before any menu is built, so filters apply to
        /// the latest list given.
        /// </summary>
        public void ShowFilterMenu(
                            Image sourceButton,
                            FilterMenuType type,
                            BindingList<PurgeHistory> resultList,
                            FileDeletionLog fileDeletionLogSmartPart)
        {
            this.PurgeHistoryList = resultList;

            this._filterMenu = new PFXContextMenu();
            // The click handler is attached to the menu rather than to each item, so clicks from
            // every item the builders add bubble up to one place.
            this._filterMenu.AddHandler(MenuItem.ClickEvent, new RoutedEventHandler(this.filterMenu_Clicked));

            this._filterMenu.Tag = Convert.ToString(sourceButton.Tag, CultureInfo.CurrentCulture);

            // FilterMenuType picks the item set: fixed first-character ranges, a calendar plus
            // relative date ranges, or the distinct values found in resultList. A value outside
            // these four cases leaves the menu without items.
            switch (type)
            {
                case FilterMenuType.FileNameMenu:
                    this.GetFileNameMenu(Convert.ToString(sourceButton.Tag, CultureInfo.CurrentCulture));
                    break;
                case FilterMenuType.DateDeletedMenu:
                    this.GetDateDeletedMenu(Convert.ToString(sourceButton.Tag, CultureInfo.CurrentCulture));
                    break;
                case FilterMenuType.DateModifiedMenu:
                    this.GetDateModifiedMenu(Convert.ToString(sourceButton.Tag, CultureInfo.CurrentCulture));
                    break;
                case FilterMenuType.Other:
                    GetOtherTypeMenu(resultList, Convert.ToString(sourceButton.Tag, CultureInfo.CurrentCulture));
                    break;
            }

            if (null != this._filterMenu)
            {
                // Opening the menu from code makes it appear as soon as ShowFilterMenu runs.
                sourceButton.ContextMenu = this._filterMenu;
                sourceButton.ContextMenu.IsOpen = true;
            }
        }

        /// <summary>
        /// Adds four checkable first-character ranges tagged 0 to 3. The tag identifies the item
        /// when check marks are restored. The header text is what filterMenu_Clicked stores as
        /// FilterCriteria and what GetFilterResultList compares against the range resource names.
        /// </summary>
        private void GetFileNameMenu(string columnName)
        {
            var filteritem0To9 = new MenuItem
                                     {
                                         Header = Melrilix.Document.Ui.Resources.Common.MenuItem_0to9,
                                         IsCheckable = true,
                                         Tag = 0
                                     };
            this._filterMenu.Items.Add(filteritem0To9);
            var filterItemAtoH = new MenuItem
                                     {
                                         Header = Melrilix.Document.Ui.Resources.Common.MenuItem_AtoH,
                                         IsCheckable = true,
                                         Tag = 1
                                     };
            this._filterMenu.Items.Add(filterItemAtoH);
            var filterItemItoP = new MenuItem
                                     {
                                         Header = Melrilix.Document.Ui.Resources.Common.MenuItem_ItoP,
                                         IsCheckable = true,
                                         Tag = 2
                                     };
            this._filterMenu.Items.Add(filterItemItoP);
            var filterItemQtoZ = new MenuItem
                                     {
                                         Header = Melrilix.Document.Ui.Resources.Common.MenuItem_QtoZ,
                                         IsCheckable = true,
                                         Tag = 3
                                     };
            this._filterMenu.Items.Add(filterItemQtoZ);

            var checkedList = GetCheckedFilterList(columnName);
            if (null != checkedList && checkedList.Count > 0)
            {
                foreach (FilterData filter in checkedList)
                {

                    if (filter.TagValue == "0")
                        filteritem0To9.IsChecked = true;
                    else if (filter.TagValue == "1")
                        filterItemAtoH.IsChecked = true;
                    else if (filter.TagValue == "2")
                        filterItemItoP.IsChecked = true;
                    else if (filter.TagValue == "3")
                        filterItemQtoZ.IsChecked = true;

                }
            }
        }

        /// <summary>
        /// Builds the date-deleted menu: a MonthCalendar hosted as the header of a checkable item
        /// with Tag -1, followed by six relative ranges tagged 0 to 5. AddorRemoveFilterCollection
        /// and GetFilterResultList treat tag -1 as the marker that FilterCriteria holds a date
        /// rather than a range name.
        /// </summary>
        private void GetDateDeletedMenu(string columnName)
        {
            var selectDate = new MenuItem();

            var monthCalendar = new MonthCalendar();

            // Using the calendar control as the header lets the item carry a date.
            // filterMenu_Clicked detects this case by checking whether Header is a MonthCalendar.
            selectDate.Header = monthCalendar;
            selectDate.IsCheckable = true;
            selectDate.Tag = -1;

            this._filterMenu.Items.Add(selectDate);

            var deleteddatetoday = new MenuItem
                        {
                            Header = Melrilix.Document.Ui.Resources.Common.MenuItem_Today,
                            IsCheckable = true,
                            Tag = 0
                        };
            this._filterMenu.Items.Add(deleteddatetoday);

            var deleteddateyesterday = new MenuItem
                        {
                            Header = Melrilix.Document.Ui.Resources.Common.MenuItem_YesterDay,
                            IsCheckable = true,
                            Tag = 1
                        };
            this._filterMenu.Items.Add(deleteddateyesterday);

            var deleteddateEarlierthisweek = new MenuItem
                        {
                            Header = Melrilix.Document.Ui.Resources.Common.MenuItem_EarlierThisWeek,
                            IsCheckable = true,
                            Tag = 2
                        };
            this._filterMenu.Items.Add(deleteddateEarlierthisweek);

            var deleteddateLastweek = new MenuItem
                        {
                            Header = Melrilix.Document.Ui.Resources.Common.MenuItem_Lastweek,
                            IsCheckable = true,
                            Tag = 3
                        };
            this._filterMenu.Items.Add(deleteddateLastweek);

            var deleteddateEarlierthisyear = new MenuItem
                        {
                            Header = Melrilix.Document.Ui.Resources.Common.MenuItem_Earlierthisyear,
                            IsCheckable = true,
                            Tag = 4
                        };
            this._filterMenu.Items.Add(deleteddateEarlierthisyear);

            var deleteddateAlongtimeago = new MenuItem
                        {
                            Header = Melrilix.Document.Ui.Resources.Common.menuItem_ALongTimeAgo,
                            IsCheckable = true,
                            Tag = 5
                        };
            this._filterMenu.Items.Add(deleteddateAlongtimeago);

            var checkedList = GetCheckedFilterList(columnName);
            if (null != checkedList && checkedList.Count > 0)
            {
                foreach (FilterData filter in checkedList)
                {
                    // For the calendar entry, the stored FilterCriteria is the date text that
                    // filterMenu_Clicked produced with the current culture. Parsing it back with
                    // the same culture restores the selected day.
                    if (filter.TagValue == "-1")
                    {
                        selectDate.IsChecked = true;
                        if (!string.IsNullOrEmpty(filter.FilterCriteria))
                        (selectDate.Header as MonthCalendar).SelectedDate = DateTime.Parse(filter.FilterCriteria, CultureInfo.CurrentCulture);
                    }

                    else if (filter.TagValue == "0")
                        deleteddatetoday.IsChecked = true;
                    else if (filter.TagValue == "1")
                        deleteddateyesterday.IsChecked = true;
                    else if (filter.TagValue == "2")
                        deleteddateEarlierthisweek.IsChecked = true;
                    else if (filter.TagValue == "3")
                        deleteddateLastweek.IsChecked = true;
                    else if (filter.TagValue == "4")
                        deleteddateEarlierthisyear.IsChecked = true;
                    else if (filter.TagValue == "5")
                        deleteddateAlongtimeago.IsChecked = true;
                }
            }

            // A mouse-up anywhere on the calendar marks the date as possibly changed. The flag
            // stays set until the next handled menu click clears it.
            monthCalendar.MouseUp += calender_MouseUp;
        }

        /// <summary>
        /// Same layout and tag scheme as GetDateDeletedMenu, but keyed to the date-modified column,
        /// so GetFilterResultList applies these choices to LastUpdatedDtTm.
        /// </summary>
        private void GetDateModifiedMenu(string columnName)
        {
            var selectDate = new MenuItem();

            var monthCalendar = new MonthCalendar();

            selectDate.Header = monthCalendar;
            selectDate.IsCheckable = true;
            selectDate.Tag = -1;

            this._filterMenu.Items.Add(selectDate);

            var modifieddatetoday = new MenuItem
                        {
                            Header = Melrilix.Document.Ui.Resources.Common.MenuItem_Today,
                            IsCheckable = true,
                            Tag = 0
                        };
            this._filterMenu.Items.Add(modifieddatetoday);

            var modifieddateyesterday = new MenuItem
                        {
                            Header = Melrilix.Document.Ui.Resources.Common.MenuItem_YesterDay,
                            IsCheckable = true,
                            Tag = 1
                        };
            this._filterMenu.Items.Add(modifieddateyesterday);

            var modifieddateEarlierthisweek = new MenuItem
                        {
                            Header = Melrilix.Document.Ui.Resources.Common.MenuItem_EarlierThisWeek,
                            IsCheckable = true,
                            Tag = 2
                        };
            this._filterMenu.Items.Add(modifieddateEarlierthisweek);

            var modifieddateLastweek = new MenuItem
                        {
                            Header = Melrilix.Document.Ui.Resources.Common.MenuItem_Lastweek,
                            IsCheckable = true,
                            Tag = 3
                        };
            this._filterMenu.Items.Add(modifieddateLastweek);

            var modifieddateEarlierthisyear = new MenuItem
                        {
                            Header = Melrilix.Document.Ui.Resources.Common.MenuItem_Earlierthisyear,
                            IsCheckable = true,
                            Tag = 4
                        };
            this._filterMenu.Items.Add(modifieddateEarlierthisyear);

            var modifieddateAlongtimeago = new MenuItem
                        {
                            Header = Melrilix.Document.Ui.Resources.Common.menuItem_ALongTimeAgo,
                            IsCheckable = true,
                            Tag = 5
                        };
            this._filterMenu.Items.Add(modifieddateAlongtimeago);

            var checkedList = GetCheckedFilterList(columnName);
            if (null != checkedList && checkedList.Count > 0)
            {
                foreach (var filter in checkedList)
                {
                    // Restores the checked calendar and its date in the same way as the
                    // date-deleted menu.
                    if (filter.TagValue == "-1")
                    {
                        selectDate.IsChecked = true;
                        if (!string.IsNullOrEmpty(filter.FilterCriteria))
                            (selectDate.Header as MonthCalendar).SelectedDate = DateTime.Parse(filter.FilterCriteria, CultureInfo.CurrentCulture);
                    }
                    else if (filter.TagValue == "0")
                        modifieddatetoday.IsChecked = true;
                    else if (filter.TagValue == "1")
                        modifieddateyesterday.IsChecked = true;
                    else if (filter.TagValue == "2")
                        modifieddateEarlierthisweek.IsChecked = true;
                    else if (filter.TagValue == "3")
                        modifieddateLastweek.IsChecked = true;
                    else if (filter.TagValue == "4")
                        modifieddateEarlierthisyear.IsChecked = true;
                    else if (filter.TagValue == "5")
                        modifieddateAlongtimeago.IsChecked = true;
                }
            }

            monthCalendar.MouseUp += calender_MouseUp;
        }

        /// <summary>
        /// Handler for both calendar menus. It only records that the user pressed on a calendar;
        /// the actual date is read when the menu click arrives.
        /// </summary>
        private void calender_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this._isCalendarValueChanged = true;
        }

        /// <summary>
        /// Lists one checkable item per value of the chosen column in resultList, using the value
        /// as both header and tag. Each projection must turn a record into the same text that
        /// GetFilterResultList later compares against. That is why Type and StorageArea go through
        /// GetFileType and ServiceHelper.GetStorageAreaTypeName in both places.
        /// </summary>
        private void GetOtherTypeMenu(BindingList<PurgeHistory> resultList, string columnName)
        {
            // Stays null for any column key not handled below, such as the file-name and
            // date-modified keys; in that case the method adds no items.
            IEnumerable<ColumnValue> columnValues = null;

            if (EntityName == columnName)
            {
                // Each branch follows the same pattern: project each record to a ColumnValue name,
                // sort by that name, then remove repeats with ClassDistinctComparer.
                columnValues = resultList.Cast<PurgeHistory>().Select(
                    documentInfo =>
                    new ColumnValue { Name = Convert.ToString(documentInfo.EntityName, CultureInfo.CurrentCulture) })
                    .OrderBy(nn => nn.Name).Distinct(new ClassDistinctComparer());
            }
            else if (OriginalLocation == columnName)
            {
                columnValues = resultList.Cast<PurgeHistory>().Select(
                    documentInfo =>
                    new ColumnValue { Name = Convert.ToString(documentInfo.VirtualFolderPath, CultureInfo.CurrentCulture) })
                    .OrderBy(nn => nn.Name).Distinct(new ClassDistinctComparer());
            }
            else if (FileGuid == columnName)
            {
                columnValues = resultList.Cast<PurgeHistory>().Select(
                    documentInfo =>
                    new ColumnValue { Name = Convert.ToString(documentInfo.FileGUID, CultureInfo.CurrentCulture) })
                    .OrderBy(nn => nn.Name).Distinct(new ClassDistinctComparer());
            }
            else if (Type == columnName)
            {
                columnValues = resultList.Cast<PurgeHistory>().Select(
                    documentInfo =>
                    new ColumnValue { Name = GetFileType(documentInfo.Type) })
                    .OrderBy(nn => nn.Name).Distinct(new ClassDistinctComparer());
            }
            else if (AssociatedPartner == columnName)
            {
                // Partner names are used as they are, without a culture conversion, and
                // GetFilterResultList matches them the same way.
                columnValues = resultList.Cast<PurgeHistory>().Select(documentInfo =>
                                                                  new ColumnValue() { Name = documentInfo.AssociatedPartner })
                    .OrderBy(nn => nn.Name).Distinct(new ClassDistinctComparer());
            }

            else if (DeletedBy == columnName)
            {
                columnValues = resultList.Cast<PurgeHistory>().Select(
                    documentInfo =>
                    new ColumnValue { Name = Convert.ToString(documentInfo.DeletedBy, CultureInfo.CurrentCulture) })
                    .OrderBy(nn => nn.Name).Distinct(new ClassDistinctComparer());
            }
            else if (DateDeleted == columnName)
            {
                // Deletion times are listed in local time as full date-and-time text, so two
                // records deleted on the same day at different times produce separate items.
                columnValues = resultList.Cast<PurgeHistory>().Select(
                    documentInfo =>
                    new ColumnValue { Name = Convert.ToString(documentInfo.DeletedDtTm.ToLocalTime(), CultureInfo.CurrentCulture) })
                    .OrderBy(nn => nn.Name).Distinct(new ClassDistinctComparer());
            }
            else if (StorageArea == columnName)
            {
                columnValues = resultList.Cast<PurgeHistory>().Select(
                    documentInfo =>
                    new ColumnValue
                    {
                        Name = ServiceHelper.GetStorageAreaTypeName(documentInfo.StorageArea)
                    })
                    .OrderBy(nn => nn.Name).Distinct(new ClassDistinctComparer());
            }

            if (null == columnValues) return;
            // With no filters recorded for this column, filterList is null and every item starts
            // unchecked.
            var filterList = GetCheckedFilterList(columnName);

            foreach (ColumnValue value in columnValues)
            {
                var menuItem = new MenuItem
                {
                    Height = 22,
                    IsCheckable = true,
                    Header = value.Name,
                    Tag = value.Name
                };

                if (null != filterList)
                {
                    // An item is checked when any recorded filter for this column has the same
                    // FilterCriteria text; for example, a stored entry with criteria "Archive"
                    // checks the item headed "Archive".
                    var result = filterList.Cast<FilterData>().Where(filter => filter.FilterCriteria == value.Name);

                    if (!result.Any()) menuItem.IsChecked = false;
                    else menuItem.IsChecked = true;
                }
               this._filterMenu.Items.Add(menuItem);
            }
        }

        /// <summary>
        /// Maps a record's Type to the file image type name from FileTypeImageManager. The menu
        /// builder and the filter both use it, so listed names and matched names come from one
        /// mapping.
        /// </summary>
        private static string GetFileType(string fileName)
        {
            var imageType = FileTypeImageManager.GetImageType(fileName);

            return imageType.FileImageType;
        }

        /// <summary>
        /// Returns the recorded filters for one column sorted by FilterCriteria. It returns null,
        /// not an empty list, when nothing is recorded at all or nothing is recorded for this
        /// column, so callers check for null before looping.
        /// </summary>
        private static List<FilterData> GetCheckedFilterList(string columnName)
        {
            if (null == ColumnValue.PurgeHistoryFilterList || !(ColumnValue.PurgeHistoryFilterList.Count > 0))
                return null;

            var result = ColumnValue.PurgeHistoryFilterList.Where(n => n.ColumnName == columnName);
            if (!result.Any()) return null;
            else return result.OrderBy(n => n.FilterCriteria).ToList();
        }

        /// <summary>
        /// Shared click handler for every item of the open menu. It reads the column from the
        /// parent menu's Tag and the value from the item: the calendar's selected date, or else the
        /// header text. It then records or removes that filter, recomputes the whole filtered list
        /// and raises ReBindPurgeListList. Any exception is shown to the user in an error message
        /// instead of propagating.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void filterMenu_Clicked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (e.OriginalSource != null && e.OriginalSource is MenuItem)
                {
                    var sourceMenuItem = e.OriginalSource as MenuItem;
                    // Only items placed directly in a PFXContextMenu that has a Tag are handled.
                    // Anything else returns without changing the filters.
                    var sourceContextMenu = sourceMenuItem.Parent as PFXContextMenu;
                    if (sourceContextMenu == null || sourceContextMenu.Tag == null) return;

                    string selectedVal;
                    // Calendar items store the selected date as text in the current culture. Other
                    // items store their header, which for the fixed ranges is the resource text
                    // that GetFilterResultList compares with.
                    if (sourceMenuItem.Header is MonthCalendar)
                        selectedVal = Convert.ToString((sourceMenuItem.Header as MonthCalendar).SelectedDate,
                                                       CultureInfo.CurrentCulture);
                    else
                        selectedVal = Convert.ToString(sourceMenuItem.Header, CultureInfo.CurrentCulture);
                    // The item's IsChecked decides whether the filter is added or removed. The
                    // item's Tag becomes the TagValue used when check marks are restored.
                    AddorRemoveFilterCollection(Convert.ToString(sourceContextMenu.Tag, CultureInfo.CurrentCulture),
                                                selectedVal, Convert.ToString(sourceMenuItem.Tag, CultureInfo.CurrentCulture),
                                                  sourceMenuItem.IsChecked);
                    // Cleared only after AddorRemoveFilterCollection has read it, so the next
                    // click starts without a pending calendar change.
                    this._isCalendarValueChanged = false;
                    // A null result, possible when no filters are recorded and PurgeHistoryList
                    // was never set, is replaced with an empty list so subscribers receive a list.
                    var bindingRes = GetFilterResultList();
                    if (null == bindingRes)
                        bindingRes = new BindingList<PurgeHistory>();

                    if (null != this.ReBindPurgeListList)
                        this.ReBindPurgeListList(this, new DataEventArgs<BindingList<PurgeHistory>>(bindingRes));
                }
            }
            catch (Exception exception)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, exception.Message);
            }
        }

        /// <summary>
        /// Replaces the source list, treating null or empty input as an empty list. It then
        /// re-applies the recorded filters, so the view keeps its current filtering after a reload.
        /// With no filters recorded, the whole new list is sent unchanged.
        /// </summary>
        public void ReBindFilteredList(List<PurgeHistory> purgeHistoryList)
        {
            if (null == purgeHistoryList || !(purgeHistoryList.Count > 0))
                purgeHistoryList = new List<PurgeHistory>();

            this.PurgeHistoryList =  purgeHistoryList.ToBindingList();
            BindingList<PurgeHistory> purgeHistory = null;
            if (null == ColumnValue.PurgeHistoryFilterList || !(ColumnValue.PurgeHistoryFilterList.Count > 0))
                purgeHistory = this.PurgeHistoryList;
            else
                purgeHistory = this.GetFilterResultList();

            if (null != this.ReBindPurgeListList)
                this.ReBindPurgeListList(this, new DataEventArgs<BindingList<PurgeHistory>>(purgeHistory));
        }



        /// <summary>
        /// Turns the recorded filters into one predicate per column and chains them with Where. A
        /// record must therefore match every filtered column, but only one of the values chosen
        /// within a column. Without any filters, PurgeHistoryList itself is returned; otherwise the
        /// result is built from the matching records ordered by DisplayName.
        /// </summary>
        public BindingList<PurgeHistory> GetFilterResultList()
        {
            // Comma-separated record of the column names already seen in the loop. The first
            // filter for a column is combined with And, and later ones with Or.
            var repeatingItems = string.Empty;
            if (null == ColumnValue.PurgeHistoryFilterList || !(ColumnValue.PurgeHistoryFilterList.Count > 0))
                return this.PurgeHistoryList;

           // Sorting by ColumnName groups each column's entries together, and sorting by
           // FilterCriteria then orders the values within a column.
           var filterData = ColumnValue.PurgeHistoryFilterList.OrderBy(n => n.ColumnName).ThenBy(nn => nn.FilterCriteria).ToList();

              // Each predicate starts as PredicateBuilder.True, so an untouched column lets every
              // record through, and And-ing the first condition onto it leaves just that
              // condition. Example: entity filters A and B give true And (EntityName == A), then
              // Or (EntityName == B).
              var predDisplayName = PredicateBuilder.True<PurgeHistory>();
            var predEntityName = PredicateBuilder.True<PurgeHistory>();
            var predOriginalLocation = PredicateBuilder.True<PurgeHistory>();
            var predDeletedBy = PredicateBuilder.True<PurgeHistory>();
            var predDeletedDate = PredicateBuilder.True<PurgeHistory>();
            var predFileGUID = PredicateBuilder.True<PurgeHistory>();
            var predExtensionName = PredicateBuilder.True<PurgeHistory>();
            var predLastUpdatedDate = PredicateBuilder.True<PurgeHistory>();
            var predAssociatedPartner = PredicateBuilder.True<PurgeHistory>();
            var predStorageArea = PredicateBuilder.True<PurgeHistory>();

            foreach (var filter in filterData)
            {
                // filterVal and tagval are declared inside the loop body, so each lambda below
                // captures its own filter's values rather than those of the last filter.
                var filterVal = filter.FilterCriteria;
                var tagval = filter.TagValue;
                if (FileName == filter.ColumnName)
                {
                    // A name filter keeps a record when the lower-cased first character of its
                    // DisplayName occurs in the Branding resource string for the chosen range. The
                    // ranges are told apart by comparing filterVal with the range headers.
                    if (repeatingItems.Contains("FileName,"))
                    {
                        if (filterVal == Melrilix.Document.Ui.Resources.Common.MenuItem_AtoH)
                            predDisplayName = predDisplayName.Or(
                                e => Melrilix.Document.Ui.Resources.Branding.MenuItem_abcdefgh.Contains(e.DisplayName.Substring(0, 1).ToLower()));
                        else if (filterVal == Melrilix.Document.Ui.Resources.Common.MenuItem_ItoP)
                            predDisplayName = predDisplayName.Or(
                                e => Melrilix.Document.Ui.Resources.Branding.MenuItem_ijklmnop.Contains(e.DisplayName.Substring(0, 1).ToLower()));
                        else if (filterVal == Melrilix.Document.Ui.Resources.Common.MenuItem_QtoZ)
                            predDisplayName = predDisplayName.Or(
                                e => Melrilix.Document.Ui.Resources.Branding.MenuItem_qrstuvwxyz.Contains(e.DisplayName.Substring(0, 1).ToLower()));
                        else if (filterVal == Melrilix.Document.Ui.Resources.Common.MenuItem_0to9)
                            predDisplayName = predDisplayName.Or(
                                e => Melrilix.Document.Ui.Resources.Branding.MenuItem_0123456789.Contains(e.DisplayName.Substring(0, 1).ToLower()));
                    }
                    else
                    {
                        repeatingItems += "FileName,";
                        if (filterVal == Melrilix.Document.Ui.Resources.Common.MenuItem_AtoH)
                            predDisplayName = predDisplayName.And(
                                e => Melrilix.Document.Ui.Resources.Branding.MenuItem_abcdefgh.Contains(e.DisplayName.Substring(0, 1).ToLower()));
                        else if (filterVal == Melrilix.Document.Ui.Resources.Common.MenuItem_ItoP)
                            predDisplayName = predDisplayName.And(
                                e => Melrilix.Document.Ui.Resources.Branding.MenuItem_ijklmnop.Contains(e.DisplayName.Substring(0, 1).ToLower()));
                        else if (filterVal == Melrilix.Document.Ui.Resources.Common.MenuItem_QtoZ)
                            predDisplayName = predDisplayName.And(
                                e => Melrilix.Document.Ui.Resources.Branding.MenuItem_qrstuvwxyz.Contains(e.DisplayName.Substring(0, 1).ToLower()));
                        else if (filterVal == Melrilix.Document.Ui.Resources.Common.MenuItem_0to9)
                            predDisplayName = predDisplayName.And(
                                e => Melrilix.Document.Ui.Resources.Branding.MenuItem_0123456789.Contains(e.DisplayName.Substring(0, 1).ToLower()));
                    }
                }
                else if (EntityName == filter.ColumnName)
                {
                    // Entity, partner, location and user filters are exact string comparisons with
                    // the value listed in GetOtherTypeMenu.
                    if (repeatingItems.Contains("EntityName,"))
                    {
                        predEntityName = predEntityName.Or(e => e.EntityName == filterVal);
                    }
                    else
                    {
                        repeatingItems += "EntityName,";
                        predEntityName = predEntityName.And(e => e.EntityName == filterVal);
                    }
                }
                else if (AssociatedPartner == filter.ColumnName)
                {
                    if (repeatingItems.Contains("AssociatedPartner,"))
                    {
                        predAssociatedPartner = predAssociatedPartner.Or(e => e.AssociatedPartner == filterVal);
                    }
                    else
                    {
                        repeatingItems += "AssociatedPartner,";
                        predAssociatedPartner = predAssociatedPartner.And(e => e.AssociatedPartner == filterVal);
                    }
                }
                else if (StorageArea == filter.ColumnName)
                {
                    if (repeatingItems.Contains("StorageArea,"))
                    {
                        // Storage areas are matched by their type name from ServiceHelper, the
                        // same text the menu listed.
                        predStorageArea = predStorageArea.Or(e => ServiceHelper.GetStorageAreaTypeName(e.StorageArea) == filterVal);
                    }
                    else
                    {
                        repeatingItems += "StorageArea,";
                        predStorageArea = predStorageArea.And(e => ServiceHelper.GetStorageAreaTypeName(e.StorageArea) == filterVal);
                    }
                }
                else if (OriginalLocation == filter.ColumnName)
                {
                    if (repeatingItems.Contains("OriginalLocation,"))
                    {
                        predOriginalLocation = predOriginalLocation.Or(e => e.VirtualFolderPath == filterVal);
                    }
                    else
                    {
                        repeatingItems += "OriginalLocation,";
                        predOriginalLocation = predOriginalLocation.And(e => e.VirtualFolderPath == filterVal);
                    }
                }
                else if (FileGuid == filter.ColumnName)
                {
                    if (repeatingItems.Contains("FileGuid,"))
                    {
                        // The file identifier is turned into text with the current culture before
                        // comparing, matching how the menu listed it.
                        predFileGUID = predFileGUID.Or(e => Convert.ToString(e.FileGUID, CultureInfo.CurrentCulture) == filterVal);
                    }
                    else
                    {
                        repeatingItems += "FileGuid,";
                        predFileGUID = predFileGUID.And(e => Convert.ToString(e.FileGUID, CultureInfo.CurrentCulture) == filterVal);
                    }
                }
                else if (DeletedBy == filter.ColumnName)
                {
                    if (repeatingItems.Contains("DeletedBy,"))
                    {
                        predDeletedBy = predDeletedBy.Or(e => Convert.ToString(e.DeletedBy) == filterVal);
                    }
                    else
                    {
                        repeatingItems += "DeletedBy,";
                        predDeletedBy = predDeletedBy.And(e => Convert.ToString(e.DeletedBy) == filterVal);
                    }
                }
                else if (DateDeleted == filter.ColumnName)
                {
                    if (repeatingItems.Contains("DateDeleted,"))
                    {
                        // A calendar filter (tag -1) keeps records deleted on that local day. The
                        // stored date text is parsed again each time the predicate runs.
                        if (tagval == "-1" && !string.IsNullOrEmpty(filterVal))
                        {
                            predDeletedDate = predDeletedDate.Or(e => e.DeletedDtTm.ToLocalTime().Date == DateTime.Parse(filterVal).Date);
                        }

                        if (filterVal == Melrilix.Document.Ui.Resources.Common.MenuItem_Today)
                        {
                            predDeletedDate = predDeletedDate.Or(e => e.DeletedDtTm.ToLocalTime().Date == DateTime.Now.Date);
                        }
                        if (filterVal == Melrilix.Document.Ui.Resources.Common.MenuItem_YesterDay)
                        {
                            predDeletedDate = predDeletedDate.Or(e => e.DeletedDtTm.ToLocalTime().Date == DateTime.Now.AddDays(-1).Date);
                        }
                        if (filterVal == Melrilix.Document.Ui.Resources.Common.MenuItem_EarlierThisWeek)
                        {
                            // Earlier this week runs from the most recent Sunday up to today. On a
                            // Wednesday, DayOfWeek is 3, so the window starts three days back and
                            // ends before tomorrow.
                            predDeletedDate = predDeletedDate.Or(e => e.DeletedDtTm.ToLocalTime().Date >= (DateTime.Now.Date.AddDays(-(int)DateTime.Now.DayOfWeek)) && e.DeletedDtTm.ToLocalTime().Date < DateTime.Now.Date.AddDays(1));
                        }
                        if (filterVal == Melrilix.Document.Ui.Resources.Common.MenuItem_Lastweek)
                        {
                            // Last week keeps dates before today whose midnight is later than the
                            // current time seven days ago. At 10:00 on a Wednesday, that covers
                            // the Thursday through the Tuesday just gone.
                            predDeletedDate = predDeletedDate.Or(e => e.DeletedDtTm.ToLocalTime().Date < DateTime.Now.Date && e.DeletedDtTm.ToLocalTime().Date > DateTime.Now.AddDays(-7));
                        }
                        if (filterVal == Melrilix.Document.Ui.Resources.Common.MenuItem_Earlierthisyear)
                        {
                            // Earlier this year keeps dates after January 1 of the current year
                            // and before the Sunday that starts the previous week. On a Wednesday
                            // that bound is 3 + 7 = 10 days back.
                            predDeletedDate = predDeletedDate.Or(e => e.DeletedDtTm.ToLocalTime().Date > new DateTime(DateTime.Now.Year, 1, 1)
                                                       && e.DeletedDtTm.ToLocalTime().Date < DateTime.Now.Date.AddDays(-(int)DateTime.Now.DayOfWeek + -7));
                        }
                        if (filterVal == Melrilix.Document.Ui.Resources.Common.menuItem_ALongTimeAgo)
                        {
                            // A long time ago keeps dates earlier than this moment one year back.
                            predDeletedDate = predDeletedDate.Or(e => e.DeletedDtTm.ToLocalTime().Date < DateTime.Now.AddYears(-1));
                        }
                    }
                    else
                    {
                        // First date-deleted filter: the same conditions as above, each combined
                        // with And onto the always-true seed.
                        repeatingItems += "DateDeleted,";
                        if (tagval == "-1" && !string.IsNullOrEmpty(filterVal))
                        {
                            predDeletedDate = predDeletedDate.And(e => e.DeletedDtTm.ToLocalTime().Date == DateTime.Parse(filterVal).Date);
                        }

                        if (filterVal == Melrilix.Document.Ui.Resources.Common.MenuItem_Today)
                        {
                            predDeletedDate = predDeletedDate.And(e => e.DeletedDtTm.ToLocalTime().Date == DateTime.Now.Date);
                        }
                        if (filterVal == Melrilix.Document.Ui.Resources.Common.MenuItem_YesterDay)
                        {
                            predDeletedDate = predDeletedDate.And(e => e.DeletedDtTm.ToLocalTime().Date == DateTime.Now.AddDays(-1).Date);
                        }
                        if (filterVal == Melrilix.Document.Ui.Resources.Common.MenuItem_EarlierThisWeek)
                        {
                            predDeletedDate = predDeletedDate.And(e => e.DeletedDtTm.ToLocalTime().Date >= (DateTime.Now.Date.AddDays(-(int)DateTime.Now.DayOfWeek)) && e.DeletedDtTm.ToLocalTime().Date < DateTime.Now.Date.AddDays(1));
                        }
                        if (filterVal == Melrilix.Document.Ui.Resources.Common.MenuItem_Lastweek)
                        {
                            predDeletedDate = predDeletedDate.And(e => e.DeletedDtTm.ToLocalTime().Date < DateTime.Now.Date && e.DeletedDtTm.ToLocalTime().Date > DateTime.Now.AddDays(-7));
                        }
                        if (filterVal == Melrilix.Document.Ui.Resources.Common.MenuItem_Earlierthisyear)
                        {
                            predDeletedDate = predDeletedDate.And(e => e.DeletedDtTm.ToLocalTime().Date > new DateTime(DateTime.Now.Year, 1, 1)
                                                       && e.DeletedDtTm.ToLocalTime().Date < DateTime.Now.Date.AddDays(-(int)DateTime.Now.DayOfWeek + -7));
                        }
                        if (filterVal == Melrilix.Document.Ui.Resources.Common.menuItem_ALongTimeAgo)
                        {
                            predDeletedDate = predDeletedDate.And(e => e.DeletedDtTm.ToLocalTime().Date < DateTime.Now.AddYears(-1));
                        }

                    }

                }
                else if (Type == filter.ColumnName)
                {
                    // Type filters compare the file image type name from GetFileType, the same
                    // text GetOtherTypeMenu listed.
                    if (repeatingItems.Contains("Type,"))
                    {
                        predExtensionName = predExtensionName.Or(e => GetFileType(e.Type) == filterVal);
                    }
                    else
                    {
                        repeatingItems += "Type,";
                        predExtensionName = predExtensionName.And(e => GetFileType(e.Type) == filterVal);
                    }
                }
                else if (DateModified == filter.ColumnName)
                {
                    // Date-modified filters mirror the date-deleted ones, applied to
                    // LastUpdatedDtTm converted to local time.
                    if (repeatingItems.Contains("DateModified,"))
                    {
                        if (tagval == "-1" && !string.IsNullOrEmpty(filterVal))
                        {
                            predLastUpdatedDate = predLastUpdatedDate.Or(e => e.LastUpdatedDtTm.ToLocalTime().Date == DateTime.Parse(filterVal).Date);
                        }

                        if (filterVal == Melrilix.Document.Ui.Resources.Common.MenuItem_Today)
                        {
                            predLastUpdatedDate = predLastUpdatedDate.Or(e => e.LastUpdatedDtTm.ToLocalTime().Date == DateTime.Now.Date);
                        }
                        if (filterVal == Melrilix.Document.Ui.Resources.Common.MenuItem_YesterDay)
                        {
                            predLastUpdatedDate = predLastUpdatedDate.Or(e => e.LastUpdatedDtTm.ToLocalTime().Date == DateTime.Now.AddDays(-1).Date);
                        }
                        if (filterVal == Melrilix.Document.Ui.Resources.Common.MenuItem_EarlierThisWeek)
                        {
                            predLastUpdatedDate = predLastUpdatedDate.Or(e => e.LastUpdatedDtTm.ToLocalTime().Date >= (DateTime.Now.Date.AddDays(-(int)DateTime.Now.DayOfWeek)) && e.LastUpdatedDtTm.ToLocalTime().Date < DateTime.Now.Date.AddDays(1));
                        }
                        if (filterVal == Melrilix.Document.Ui.Resources.Common.MenuItem_Lastweek)
                        {
                            predLastUpdatedDate = predLastUpdatedDate.Or(e => e.LastUpdatedDtTm.ToLocalTime().Date < DateTime.Now.Date && e.LastUpdatedDtTm.ToLocalTime().Date > DateTime.Now.AddDays(-7));
                        }
                        if (filterVal == Melrilix.Document.Ui.Resources.Common.MenuItem_Earlierthisyear)
                        {
                            predLastUpdatedDate = predLastUpdatedDate.Or(e => e.LastUpdatedDtTm.ToLocalTime().Date > new DateTime(DateTime.Now.Year, 1, 1)
                                                       && e.LastUpdatedDtTm.ToLocalTime().Date < DateTime.Now.Date.AddDays(-(int)DateTime.Now.DayOfWeek + -7));
                        }
                        if (filterVal == Melrilix.Document.Ui.Resources.Common.menuItem_ALongTimeAgo)
                        {
                            predLastUpdatedDate = predLastUpdatedDate.Or(e => e.LastUpdatedDtTm.ToLocalTime().Date < DateTime.Now.AddYears(-1));
                        }

                    }
                    else
                    {
                        repeatingItems += "DateModified,";
                        if (tagval == "-1" && !string.IsNullOrEmpty(filterVal))
                        {
                            predLastUpdatedDate = predLastUpdatedDate.And(e => e.LastUpdatedDtTm.ToLocalTime().Date == DateTime.Parse(filterVal).Date);
                        }

                        if (filterVal == Melrilix.Document.Ui.Resources.Common.MenuItem_Today)
                        {
                            predLastUpdatedDate = predLastUpdatedDate.And(e => e.LastUpdatedDtTm.ToLocalTime().Date == DateTime.Now.Date);
                        }
                        if (filterVal == Melrilix.Document.Ui.Resources.Common.MenuItem_YesterDay)
                        {
                            predLastUpdatedDate = predLastUpdatedDate.And(e => e.LastUpdatedDtTm.ToLocalTime().Date == DateTime.Now.AddDays(-1).Date);
                        }
                        if (filterVal == Melrilix.Document.Ui.Resources.Common.MenuItem_EarlierThisWeek)
                        {
                            predLastUpdatedDate = predLastUpdatedDate.And(e => e.LastUpdatedDtTm.ToLocalTime().Date >= (DateTime.Now.Date.AddDays(-(int)DateTime.Now.DayOfWeek)) && e.LastUpdatedDtTm.ToLocalTime().Date < DateTime.Now.Date.AddDays(1));
                        }
                        if (filterVal == Melrilix.Document.Ui.Resources.Common.MenuItem_Lastweek)
                        {
                            predLastUpdatedDate = predLastUpdatedDate.And(e => e.LastUpdatedDtTm.ToLocalTime().Date < DateTime.Now.Date && e.LastUpdatedDtTm.ToLocalTime().Date > DateTime.Now.AddDays(-7));
                        }
                        if (filterVal == Melrilix.Document.Ui.Resources.Common.MenuItem_Earlierthisyear)
                        {
                            predLastUpdatedDate = predLastUpdatedDate.And(e => e.LastUpdatedDtTm.ToLocalTime().Date > new DateTime(DateTime.Now.Year, 1, 1)
                                                       && e.LastUpdatedDtTm.ToLocalTime().Date < DateTime.Now.Date.AddDays(-(int)DateTime.Now.DayOfWeek + -7));
                        }
                        if (filterVal == Melrilix.Document.Ui.Resources.Common.menuItem_ALongTimeAgo)
                        {
                            predLastUpdatedDate = predLastUpdatedDate.And(e => e.LastUpdatedDtTm.ToLocalTime().Date < DateTime.Now.AddYears(-1));
                        }
                    }
                }
            }

            // The predicates are compiled to delegates and run over the in-memory list; a record
            // passes only if every column predicate accepts it.
            var result = PurgeHistoryList.Where(predDisplayName.Compile()).Where(predEntityName.Compile()).Where(predOriginalLocation.Compile()).Where(predDeletedBy.Compile()).Where(predDeletedDate.Compile()).Where(predFileGUID.Compile()).Where(predExtensionName.Compile()).Where(predLastUpdatedDate.Compile()).Where(predAssociatedPartner.Compile()).Where(predStorageArea.Compile());
            // The filtered records come back ordered by DisplayName, whatever order the source
            // list had.
            var bindingResult = result.OrderBy(n => n.DisplayName).ToBindingList();

            return bindingResult;
        }


        /// <summary>
        /// Updates the shared filter list for one click, creating the list on first use. A checked
        /// item appends a new entry without looking for an existing one. An unchecked item removes
        /// the first matching entry, matched by tag for date columns and by criteria text for other
        /// columns.
        /// </summary>
        private void AddorRemoveFilterCollection(string columnName, string selectedVal, string itemTag, bool isChecked)
        {
            if (null == ColumnValue.PurgeHistoryFilterList)
                ColumnValue.PurgeHistoryFilterList = new List<FilterData>();
            var filterData = new FilterData { ColumnName = columnName, TagValue = itemTag, FilterCriteria = selectedVal };
            if (isChecked)
            {
                if (DateModified == columnName || DateDeleted == columnName)
                {
                    // A checked calendar item with no date text is ignored, since there is no day
                    // to match.
                    if (filterData.TagValue == "-1" && string.IsNullOrEmpty(filterData.FilterCriteria)) return;
                    ColumnValue.PurgeHistoryFilterList.Add(filterData);
                }
                else
                {
                    ColumnValue.PurgeHistoryFilterList.Add(filterData);
                }
            }
            else
            {
                if (DateModified == columnName || DateDeleted == columnName)
                {
                    // Find returns null when nothing matches, and removing null from the list
                    // leaves it unchanged, so unchecking an item that was never recorded has no
                    // effect.
                    var removeItem = ColumnValue.PurgeHistoryFilterList.Find(filter => filter.ColumnName == filterData.ColumnName && filter.TagValue == filterData.TagValue);
                    ColumnValue.PurgeHistoryFilterList.Remove(removeItem);
                    // Re-adding after removal handles a new pick on an already checked calendar.
                    // The click unchecks the item and the old date entry is removed. Because the
                    // calendar saw a mouse-up, the entry is added back with the newly selected
                    // date.
                    if (itemTag == "-1" && !string.IsNullOrEmpty(selectedVal) && this._isCalendarValueChanged)
                        ColumnValue.PurgeHistoryFilterList.Add(filterData);
                }
                else
                {
                    // Other columns are matched on the stored value text, which for each of their
                    // items is the item's header.
                    ColumnValue.PurgeHistoryFilterList.Remove(ColumnValue.PurgeHistoryFilterList.Find(filter => filter.ColumnName == filterData.ColumnName && filter.FilterCriteria == filterData.FilterCriteria));
                }
            }
        }
        /// <summary>
        /// Chooses which builder ShowFilterMenu runs; Other covers the columns whose items come
        /// from the data itself.
        /// </summary>
        public enum FilterMenuType
        {
            FileNameMenu,
            DateDeletedMenu,
            DateModifiedMenu,
            Other
        }
    }
}
