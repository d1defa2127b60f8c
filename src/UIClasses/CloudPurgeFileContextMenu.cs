/*
 * Builds the filter drop-down menus for the purge history columns and filters the purge history
 * rows by the choices made in them. ShowFilterMenu picks a builder by FilterMenuType, fills a
 * fresh context menu for one column key, re-checks items from the filter entries already stored in
 * ColumnValue.CloudPurgeFileFilterList, and opens the menu on the image passed in. A click on an
 * item adds or removes one FilterData entry in that shared list through
 * AddorRemoveFilterCollection. GetFilterResultList then rebuilds one predicate per column from
 * every stored entry, and the ReBindPurgeListnList event carries the filtered rows to the
 * listener. ReBindFilteredList swaps in new source rows and reapplies the stored entries the same
 * way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows;
using Microsoft.Practices.CompositeUI.Utility;
using MELRILIX.Document.UI.Common.UIClasses;
using MELRILIX.CommonUIFramework.Controls;
using ELDETEC.Axcess.Document.Services.SDK;
using MELRILIX.Pfx.Document.Services.FileService;
using MELRILIX.Document.UI.DocumentCentral.Views;
using Microsoft.Practices.ObjectBuilder;
using Microsoft.Practices.CompositeUI;

namespace MELRILIX.Document.UI.DocumentCentral.UIClasses
{
    /// <summary>
    /// Each instance keeps the current source rows, the menu being shown and the calendar flag. The
    /// chosen filters are kept elsewhere, in the list on ColumnValue that is reached through the
    /// type name, so they outlive each menu and are seen by every instance of this class.
    /// </summary>
    public class CloudPurgeFileContextMenu
    {
        #region Variables
        /// <summary>
        /// Unfiltered rows that every filter pass starts from. ShowFilterMenu sets it from the
        /// caller's list and ReBindFilteredList replaces it. GetFilterResultList returns this same
        /// object, unfiltered, when no filter entry is stored.
        /// </summary>
        public BindingList<PurgeHistory> PurgeHistoryList = null;
        /// <summary>
        /// The menu being built. ShowFilterMenu replaces it on each call, and the Get...Menu
        /// builders add their items to it, so they rely on it being created first.
        /// </summary>
        PFXContextMenu filterMenu = null;

        /// <summary>
        /// Column keys. Each value is compared with the image's Tag, which is copied to the menu's
        /// Tag, and with FilterData.ColumnName. That string is the only link between a stored entry
        /// and its column.
        /// </summary>
        public static readonly string FileName = "DisplayName";
        public static readonly string EntityName = "EntityName";
        public static readonly string OriginalLocation = "VirtualFolderPath";
        public static readonly string DeletedBy = "DeletedBy";
        public static readonly string DateDeleted = "DeletedDtTm";
        public static readonly string FileGUID = "PhysicalName";
        public static readonly string Type = "Type";
        public static readonly string DateModified = "LastUpdatedDtTm";
        public static readonly string PermanentPurged = "CloudPurgedDtTm";
        public static readonly string AssociatedPartner = "AssociatedPartner";
        public static readonly string ErrorMessage = "ErrorMessage";
        public static readonly string FileSize = "FileSize";
        public static readonly string FileStatus = "FileStatus";

        /// <summary>
        /// Set to true by the calendar's MouseUp handler and cleared after every click that is
        /// handled. AddorRemoveFilterCollection reads it to tell an uncheck that followed a pick in
        /// the calendar from a plain uncheck.
        /// </summary>
        bool isCalendarValueChanged = false;

        /// <summary>
        /// Chooses the builder in ShowFilterMenu. The first three cases build fixed items: letter
        /// groups, size ranges, or a calendar with date presets. Other builds one item for each
        /// distinct value found in the rows for the column.
        /// </summary>
        public enum FilterMenuType
        {
            FileNameMenu, FileSizeMenu, DateDeletedMenu, Other
        }
        #endregion

        /// <summary>
        /// Raised with the filtered rows after each handled menu click and after
        /// ReBindFilteredList. On the click path a null result is replaced by an empty BindingList
        /// before the event is raised.
        /// </summary>
        public event EventHandler<DataEventArgs<BindingList<PurgeHistory>>> ReBindPurgeListnList;

        /// <summary>
        /// Showing custom context menu
        /// </summary>
        public void ShowFilterMenu(Image sourceButton, FilterMenuType type, BindingList<PurgeHistory> resultList, CloudPurgeRestore cloudPurgeSmartPart)
        {
            // Keeps the caller's rows so a later click can filter them through
            // GetFilterResultList.
            PurgeHistoryList = resultList;
            // Because a new menu is made on every call, item check states come only from the
            // stored filter entries, not from a menu shown earlier.
            filterMenu = new PFXContextMenu();
            filterMenu.AddHandler(MenuItem.ClickEvent, new RoutedEventHandler(filterMenu_Clicked));
            // The column key travels on the menu's Tag. filterMenu_Clicked reads it back from the
            // clicked item's parent to learn which column the new entry belongs to.
            filterMenu.Tag = Convert.ToString(sourceButton.Tag, CultureInfo.CurrentCulture);

            // Each case passes the same column key. An enum value outside these four cases adds no
            // items, but the empty menu is still attached and opened below.
            switch (type)
            {
                case FilterMenuType.FileNameMenu:
                    GetFileNameMenu(Convert.ToString(sourceButton.Tag, CultureInfo.CurrentCulture));
                    break;
                case FilterMenuType.FileSizeMenu:
                    GetFileSizeMenu(Convert.ToString(sourceButton.Tag, CultureInfo.CurrentCulture));
                    break;
                case FilterMenuType.DateDeletedMenu:
                    GetDateDeletedMenu(Convert.ToString(sourceButton.Tag, CultureInfo.CurrentCulture));
                    break;
                case FilterMenuType.Other:
                    GetOtherTypeMenu(resultList, Convert.ToString(sourceButton.Tag, CultureInfo.CurrentCulture));
                    break;
            }

            if (filterMenu != null)
            {
                // Setting the image's ContextMenu and then IsOpen shows the menu at once, without
                // waiting for a right-click.
                sourceButton.ContextMenu = filterMenu;
                sourceButton.ContextMenu.IsOpen = true;
            }

        }

        /// <summary>
        /// Binding File name menu
        /// </summary>
        private void GetFileNameMenu(string columnName)
        {
            MenuItem menu0to9 = null;
            MenuItem menuAtoH = null;
            MenuItem menuItoP = null;
            MenuItem menuQtoZ = null;

            // The group items carry int Tags 0 to 3. The click handler stores each one as the
            // string TagValue "0" to "3", and the restore loop below compares against that.
            // Filtering itself matches the header text, which is stored as FilterCriteria.
            menu0to9 = new MenuItem();
            menu0to9.Header = Melrilix.Document.Ui.Resources.Common.MenuItem_0to9;
            menu0to9.IsCheckable = true;
            menu0to9.Tag = 0;
            filterMenu.Items.Add(menu0to9);

            menuAtoH = new MenuItem();
            menuAtoH.Header = Melrilix.Document.Ui.Resources.Common.MenuItem_AtoH;
            menuAtoH.IsCheckable = true;
            menuAtoH.Tag = 1;
            filterMenu.Items.Add(menuAtoH);

            menuItoP = new MenuItem();
            menuItoP.Header = Melrilix.Document.Ui.Resources.Common.MenuItem_ItoP;
            menuItoP.IsCheckable = true;
            menuItoP.Tag = 2;
            filterMenu.Items.Add(menuItoP);

            menuQtoZ = new MenuItem();
            menuQtoZ.Header = Melrilix.Document.Ui.Resources.Common.MenuItem_QtoZ;
            menuQtoZ.IsCheckable = true;
            menuQtoZ.Tag = 3;
            filterMenu.Items.Add(menuQtoZ);

            // Entries already stored for this column re-check their items, so reopening the menu
            // shows the active groups. A null result means no entries, and all four items stay
            // unchecked.
            List<FilterData> checkedFilterList = GetCheckedFilterList(columnName);
            if (checkedFilterList != null && checkedFilterList.Count > 0)
            {
                foreach (FilterData value in checkedFilterList)
                {

                    // An entry with TagValue "2" checks menuItoP. An entry whose TagValue is not
                    // one of the four checks nothing.
                    if (value.TagValue == "0")
                        menu0to9.IsChecked = true;
                    else if (value.TagValue == "1")
                        menuAtoH.IsChecked = true;
                    else if (value.TagValue == "2")
                        menuItoP.IsChecked = true;
                    else if (value.TagValue == "3")
                        menuQtoZ.IsChecked = true;
                }
            }
        }

        /// <summary>
        /// Binding File size menu
        /// </summary>
        private void GetFileSizeMenu(string columnName)
        {
            MenuItem menuGt1GB = null;
            MenuItem menu128MB1GB = null;
            MenuItem menu16MB128MB = null;
            MenuItem menu1MB16MB = null;
            MenuItem menu100KB1MB = null;
            MenuItem menu10KB100KB = null;
            MenuItem menu010KB = null;

            // The size items get no Tag, so the click handler stores an empty TagValue for them.
            // Both the restore loop and GetFilterResultList therefore identify a range only by its
            // header text, which comes from these same resource strings.
            menuGt1GB = new MenuItem();
            menuGt1GB.Header = Melrilix.Document.Ui.Resources.Common.MenuItem_Greaterthan1GB;
            menuGt1GB.IsCheckable = true;
            filterMenu.Items.Add(menuGt1GB);

            menu128MB1GB = new MenuItem();
            menu128MB1GB.Header = Melrilix.Document.Ui.Resources.Common.MenuItem_128MBto1GB;
            menu128MB1GB.IsCheckable = true;
            filterMenu.Items.Add(menu128MB1GB);

            menu16MB128MB = new MenuItem();
            menu16MB128MB.Header = Melrilix.Document.Ui.Resources.Common.MenuItem_16MBto128MB;
            menu16MB128MB.IsCheckable = true;
            filterMenu.Items.Add(menu16MB128MB);

            menu1MB16MB = new MenuItem();
            menu1MB16MB.Header = Melrilix.Document.Ui.Resources.Common.MenuItem_1MBto16MB;
            menu1MB16MB.IsCheckable = true;
            filterMenu.Items.Add(menu1MB16MB);

            menu100KB1MB = new MenuItem();
            menu100KB1MB.Header = Melrilix.Document.Ui.Resources.Common.MenuItem_100KBto1MB;
            menu100KB1MB.IsCheckable = true;
            filterMenu.Items.Add(menu100KB1MB);

            menu10KB100KB = new MenuItem();
            menu10KB100KB.Header = Melrilix.Document.Ui.Resources.Common.MenuItem_10KBto100KB;
            menu10KB100KB.IsCheckable = true;
            filterMenu.Items.Add(menu10KB100KB);

            menu010KB = new MenuItem();
            menu010KB.Header = Melrilix.Document.Ui.Resources.Common.MenuItem_0to10KB;
            menu010KB.IsCheckable = true;
            filterMenu.Items.Add(menu010KB);

            // Each stored entry re-checks the item whose resource text is exactly equal to its
            // FilterCriteria.
            List<FilterData> checkedFilterList = GetCheckedFilterList(columnName);
            if (checkedFilterList != null && checkedFilterList.Count > 0)
            {
                foreach (FilterData value in checkedFilterList)
                {

                    if (value.FilterCriteria == Melrilix.Document.Ui.Resources.Common.MenuItem_Greaterthan1GB)
                        menuGt1GB.IsChecked = true;
                    else if (value.FilterCriteria == Melrilix.Document.Ui.Resources.Common.MenuItem_128MBto1GB)
                        menu128MB1GB.IsChecked = true;
                    else if (value.FilterCriteria == Melrilix.Document.Ui.Resources.Common.MenuItem_16MBto128MB)
                        menu16MB128MB.IsChecked = true;
                    else if (value.FilterCriteria == Melrilix.Document.Ui.Resources.Common.MenuItem_1MBto16MB)
                        menu1MB16MB.IsChecked = true;
                    else if (value.FilterCriteria == Melrilix.Document.Ui.Resources.Common.MenuItem_100KBto1MB)
                        menu100KB1MB.IsChecked = true;
                    else if (value.FilterCriteria == Melrilix.Document.Ui.Resources.Common.MenuItem_10KBto100KB)
                        menu10KB100KB.IsChecked = true;
                    else if (value.FilterCriteria == Melrilix.Document.Ui.Resources.Common.MenuItem_0to10KB)
                        menu010KB.IsChecked = true;
                }
            }
        }

        /// <summary>
        /// Binding Date menu.
        /// </summary>
        private void GetDateDeletedMenu(string columnName)
        {
            // Although its name refers to deletion dates, the builder only uses columnName to look
            // up stored entries. A menu built here for any column key stores entries under that
            // key, and the DateModified and PermanentPurged branches of GetFilterResultList read
            // entries of this same shape.
            MenuItem menuClndr = null;
            MenuItem menuToday = null;
            MenuItem menuYesterDay = null;
            MenuItem menuEarlierWeek = null;
            MenuItem menuLastweek = null;
            MenuItem menuEarlierYear = null;
            MenuItem menuALongTime = null;

            menuClndr = new MenuItem();
            // The first item's header is a MonthCalendar with Tag -1. The click handler reads its
            // SelectedDate instead of header text, and GetFilterResultList treats TagValue "-1" as
            // a filter for one exact day.
            MonthCalendar clndr = new MonthCalendar();
            menuClndr.Header = clndr;
            menuClndr.IsCheckable = true;
            menuClndr.Tag = -1;
            filterMenu.Items.Add(menuClndr);

            // The preset items carry Tags 0 to 5, which are used only to restore their check
            // state. Filtering matches a preset by its header text.
            menuToday = new MenuItem();
            menuToday.Header = Melrilix.Document.Ui.Resources.Common.MenuItem_Today;
            menuToday.IsCheckable = true;
            menuToday.Tag = 0;
            filterMenu.Items.Add(menuToday);

            menuYesterDay = new MenuItem();
            menuYesterDay.Header = Melrilix.Document.Ui.Resources.Common.MenuItem_YesterDay;
            menuYesterDay.IsCheckable = true;
            menuYesterDay.Tag = 1;
            filterMenu.Items.Add(menuYesterDay);

            menuEarlierWeek = new MenuItem();
            menuEarlierWeek.Header = Melrilix.Document.Ui.Resources.Common.MenuItem_EarlierThisWeek;
            menuEarlierWeek.IsCheckable = true;
            menuEarlierWeek.Tag = 2;
            filterMenu.Items.Add(menuEarlierWeek);

            menuLastweek = new MenuItem();
            menuLastweek.Header = Melrilix.Document.Ui.Resources.Common.MenuItem_Lastweek;
            menuLastweek.IsCheckable = true;
            menuLastweek.Tag = 3;
            filterMenu.Items.Add(menuLastweek);

            menuEarlierYear = new MenuItem();
            menuEarlierYear.Header = Melrilix.Document.Ui.Resources.Common.MenuItem_Earlierthisyear;
            menuEarlierYear.IsCheckable = true;
            menuEarlierYear.Tag = 4;
            filterMenu.Items.Add(menuEarlierYear);

            menuALongTime = new MenuItem();
            menuALongTime.Header = Melrilix.Document.Ui.Resources.Common.menuItem_ALongTimeAgo;
            menuALongTime.IsCheckable = true;
            menuALongTime.Tag = 5;
            filterMenu.Items.Add(menuALongTime);

            List<FilterData> checkedFilterList = GetCheckedFilterList(columnName);
            if (checkedFilterList != null && checkedFilterList.Count > 0)
            {
                foreach (FilterData value in checkedFilterList)
                {
                    // A calendar entry re-checks the calendar item. When the entry holds date
                    // text, that day is put back as SelectedDate; it is parsed with the current
                    // culture, the same culture the click handler used to write it.
                    if (value.TagValue == "-1")
                    {
                        menuClndr.IsChecked = true;
                        if (!string.IsNullOrEmpty(value.FilterCriteria))
                            (menuClndr.Header as MonthCalendar).SelectedDate = DateTime.Parse(value.FilterCriteria, CultureInfo.CurrentCulture);
                    }
                    else if (value.TagValue == "0")
                        menuToday.IsChecked = true;
                    else if (value.TagValue == "1")
                        menuYesterDay.IsChecked = true;
                    else if (value.TagValue == "2")
                        menuEarlierWeek.IsChecked = true;
                    else if (value.TagValue == "3")
                        menuLastweek.IsChecked = true;
                    else if (value.TagValue == "4")
                        menuEarlierYear.IsChecked = true;
                    else if (value.TagValue == "5")
                        menuALongTime.IsChecked = true;
                }
            }

            // A mouse-up inside the calendar marks that the user picked in it, so the next click
            // on this item can be handled as a change of date rather than a removal. The handler
            // is hooked after the stored date has been restored.
            clndr.MouseUp += new System.Windows.Input.MouseButtonEventHandler(calender_MouseUp);
        }

        /// <summary>
        /// Only raises the flag. filterMenu_Clicked passes it on through
        /// AddorRemoveFilterCollection and then clears it.
        /// </summary>
        private void calender_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            isCalendarValueChanged = true;
        }

        /// <summary>
        /// Binding entity, location, file GUID, type, deleted by, date deleted, associated partner, error message and file status filter menu.
        /// </summary>
        private void GetOtherTypeMenu(BindingList<PurgeHistory> resultList, string columnName)
        {
            // listFiltered stays null for any column key without a branch below, such as
            // DateModified, PermanentPurged, FileName or FileSize. In that case the method returns
            // early and the menu has no items.
            IEnumerable<ColumnValue> listFiltered = null;
            if (EntityName == columnName)
            {
                // Every branch works the same way. It turns one column of each row into a
                // ColumnValue name, sorts by that name, and drops duplicates as
                // ClassDistinctComparer defines them, so each distinct text becomes one menu item.
                listFiltered = (from d in resultList.Cast<PurgeHistory>()
                                select new ColumnValue
                                {
                                    Name = Convert.ToString(d.EntityName, CultureInfo.CurrentCulture)
                                }).OrderBy(nn => nn.Name).Distinct(new ClassDistinctComparer());
            }
            else if (OriginalLocation == columnName)
            {
                listFiltered = (from d in resultList.Cast<PurgeHistory>()
                                select new ColumnValue
                                {
                                    Name = Convert.ToString(d.VirtualFolderPath, CultureInfo.CurrentCulture)
                                }).OrderBy(nn => nn.Name).Distinct(new ClassDistinctComparer());
            }
            else if (FileGUID == columnName)
            {
                listFiltered = (from d in resultList.Cast<PurgeHistory>()
                                select new ColumnValue
                                {
                                    Name = Convert.ToString(d.FileGUID, CultureInfo.CurrentCulture)
                                }).OrderBy(nn => nn.Name).Distinct(new ClassDistinctComparer());
            }
            else if (Type == columnName)
            {
                // Type values go through GetFileType, the same mapping the Type predicate applies
                // to each row. The stored criterion text therefore compares equal to a row's
                // mapped type.
                listFiltered = (from d in resultList.Cast<PurgeHistory>()
                                select new ColumnValue
                                {
                                    Name = GetFileType(d.Type)
                                }).OrderBy(nn => nn.Name).Distinct(new ClassDistinctComparer());
            }
            else if (DeletedBy == columnName)
            {
                listFiltered = (from d in resultList.Cast<PurgeHistory>()
                                select new ColumnValue
                                {
                                    Name = Convert.ToString(d.DeletedBy, CultureInfo.CurrentCulture)
                                }).OrderBy(nn => nn.Name).Distinct(new ClassDistinctComparer());
            }
            else if (DateDeleted == columnName)
            {
                // Deletion times are shown as local time in current-culture text. They are sorted
                // as text, not by date value.
                listFiltered = (from d in resultList.Cast<PurgeHistory>()
                                select new ColumnValue
                                {
                                    Name = Convert.ToString(d.DeletedDtTm.ToLocalTime(), CultureInfo.CurrentCulture)
                                }).OrderBy(nn => nn.Name).Distinct(new ClassDistinctComparer());
            }
            else if (AssociatedPartner == columnName)
            {
                listFiltered = (from d in resultList.Cast<PurgeHistory>()
                                select new ColumnValue
                                {
                                    Name = Convert.ToString(d.AssociatedPartner, CultureInfo.CurrentCulture)
                                }).OrderBy(nn => nn.Name).Distinct(new ClassDistinctComparer());
            }
            else if (ErrorMessage == columnName)
            {
                listFiltered = (from d in resultList.Cast<PurgeHistory>()
                                select new ColumnValue
                                {
                                    Name = Convert.ToString(d.ErrorMessage, CultureInfo.CurrentCulture)
                                }).OrderBy(nn => nn.Name).Distinct(new ClassDistinctComparer());
            }
            else if (FileStatus == columnName)
            {
                listFiltered = (from d in resultList.Cast<PurgeHistory>()
                                select new ColumnValue
                                {
                                    Name = Convert.ToString(d.FileStatus, CultureInfo.CurrentCulture)
                                }).OrderBy(nn => nn.Name).Distinct(new ClassDistinctComparer());
            }

            // Returning here leaves the menu without items, but ShowFilterMenu still opens it.
            if (listFiltered == null) return;
            // Fetched once before the loop. A null result leaves every item unchecked.
            List<FilterData> checkedFilterList = GetCheckedFilterList(columnName);
            foreach (ColumnValue value in listFiltered)
            {
                MenuItem menuItem = new MenuItem();
                menuItem.Height = 20;
                menuItem.IsCheckable = true;
                menuItem.Header = value.Name;
                // Header and Tag both hold the value, so the click handler stores it as both
                // FilterCriteria and TagValue.
                menuItem.Tag = value.Name;
                if (checkedFilterList != null)
                {
                    // The item is checked when any stored entry for this column has FilterCriteria
                    // equal to the item's text. An item for a value X is checked only if an entry
                    // with criterion X exists.
                    IEnumerable<FilterData> filteredList = from filter in checkedFilterList.Cast<FilterData>() where filter.FilterCriteria == value.Name select filter;
                    if (filteredList == null || !(filteredList.Count() > 0)) menuItem.IsChecked = false;
                    else menuItem.IsChecked = true;
                }
                filterMenu.Items.Add(menuItem);
            }
        }

        /// <summary>
        /// Getting File type of file
        /// </summary>
        private string GetFileType(string fileName)
        {
            // Maps the Type value through FileTypeImageManager and returns the FileImageType text.
            // The Type menu items and the Type predicate both go through here, so both sides use
            // one mapping.
            FileTypeImageManager.DocumentImageType imageType = FileTypeImageManager.GetImageType(fileName);
            return imageType.FileImageType;
        }

        /// <summary>
        /// Getting checked list from List<FilterData>
        /// </summary>
        private List<FilterData> GetCheckedFilterList(string columnName)
        {
            // Returns null rather than an empty list when the shared list is null or empty, or
            // when it has no entry for columnName. Every caller tests for null before looping.
            if (ColumnValue.CloudPurgeFileFilterList == null || !(ColumnValue.CloudPurgeFileFilterList.Count > 0)) return null;
            // The query is deferred. Count() runs it once, and ToList runs it again, sorted by
            // FilterCriteria.
            IEnumerable<FilterData> filteredList = (from n in ColumnValue.CloudPurgeFileFilterList where n.ColumnName == columnName select n);
            if (filteredList == null || !(filteredList.Count() > 0)) return null;
            else return filteredList.OrderBy(n => n.FilterCriteria).ToList();
        }

        #region Event Handlers
        /// <summary>
        /// The catch below takes every exception type on purpose and reports it to the user, so
        /// this design rule is suppressed.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void filterMenu_Clicked(object sender, RoutedEventArgs e)
        {
            try
            {
                // The handler is added on the menu for the routed Click event, so a click on any
                // item bubbles up to here. OriginalSource is the MenuItem that was clicked.
                if (e.OriginalSource != null && e.OriginalSource is MenuItem)
                {
                    MenuItem clickedLabel = e.OriginalSource as MenuItem;
                    // Items added by the builders have the menu as their Parent. A null parent or
                    // a missing Tag means the column is unknown, and the click is ignored.
                    PFXContextMenu parentMenu = clickedLabel.Parent as PFXContextMenu;
                    if (parentMenu == null || parentMenu.Tag == null) return;

                    string selectedVal = string.Empty;
                    // For a checkable MenuItem, WPF flips IsChecked before it raises Click.
                    // clickedLabel.IsChecked is therefore the new state that is passed on below.
                    if (clickedLabel.Header is MonthCalendar)
                        selectedVal = Convert.ToString((clickedLabel.Header as MonthCalendar).SelectedDate, CultureInfo.CurrentCulture);
                    else
                        selectedVal = Convert.ToString(clickedLabel.Header, CultureInfo.CurrentCulture);
                    // The arguments are the column key from the menu, the selected text, the item
                    // Tag as a string (empty when the item has no Tag), and the new check state.
                    AddorRemoveFilterCollection(Convert.ToString(parentMenu.Tag, CultureInfo.CurrentCulture), selectedVal, Convert.ToString(clickedLabel.Tag, CultureInfo.CurrentCulture), clickedLabel.IsChecked);
                    // Cleared after each use so that a later plain uncheck of the calendar item is
                    // not mistaken for a change of date.
                    isCalendarValueChanged = false;

                    // Every stored entry is applied again, across all columns, not just the one
                    // that was clicked.
                    BindingList<PurgeHistory> bindingList = GetFilterResultList();
                    if (bindingList == null) bindingList = new BindingList<PurgeHistory>();

                    if (ReBindPurgeListnList != null)
                        ReBindPurgeListnList(this, new DataEventArgs<BindingList<PurgeHistory>>(bindingList));
                }
            }
            catch (Exception ex)
            {
                // Any exception raised while updating the entries or filtering the rows is passed
                // to ExceptionHelper.DisplayErrorMessage under the Central title instead of
                // leaving the handler.
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, ex.Message);
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Rebinds the PurgeHistoryList and raises the filtered result.
        /// </summary>
        public void ReBindFilteredList(List<PurgeHistory> purgeHistoryList)
        {
            // Null or empty input becomes an empty list, so ToBindingList always receives a list.
            if (purgeHistoryList == null || !(purgeHistoryList.Count > 0)) purgeHistoryList = new List<PurgeHistory>();
            PurgeHistoryList = purgeHistoryList.ToBindingList<PurgeHistory>();

            BindingList<PurgeHistory> bindingList = null;
            // With no stored entries, the whole new list is raised. Otherwise the stored entries
            // are applied to the new rows, so filters chosen before a reload stay in force.
            if (ColumnValue.CloudPurgeFileFilterList == null || !(ColumnValue.CloudPurgeFileFilterList.Count > 0)) bindingList = PurgeHistoryList;
            else bindingList = GetFilterResultList();

            if (ReBindPurgeListnList != null)
                ReBindPurgeListnList(this, new DataEventArgs<BindingList<PurgeHistory>>(bindingList));
        }

        /// <summary>
        /// Get the filtered result.
        /// </summary>
        /// <returns>Filtered result</returns>
        public BindingList<PurgeHistory> GetFilterResultList()
        {
            // When the shared list is null or empty, the source BindingList is returned itself,
            // unfiltered and unsorted.
            if (ColumnValue.CloudPurgeFileFilterList == null || !(ColumnValue.CloudPurgeFileFilterList.Count > 0)) return PurgeHistoryList;

            // Holds comma-terminated labels, such as "FileName,", for each column whose first
            // entry has already been used. These labels are separate from the key constants, and
            // they decide whether the next entry for that column is joined with And or with Or.
            string columnNames = string.Empty;
            // Sorting by column and then by criterion groups each column's entries together. The
            // And or Or choice below does not depend on this order, because columnNames tracks it.
            List<FilterData> filterList = ColumnValue.CloudPurgeFileFilterList.OrderBy(n => n.ColumnName).ThenBy(nn => nn.FilterCriteria).ToList();

            // One predicate per column, each starting from PredicateBuilder.True. The first entry
            // for a column is joined with And, which against True leaves just that entry's
            // condition; each later entry is joined with Or. Entries within one column are
            // therefore alternatives, while the separate Where calls at the end require every
            // column's predicate to hold. A column with no entries keeps its True start.
            System.Linq.Expressions.Expression<Func<PurgeHistory, bool>> predDispNameAtoH = PredicateBuilder.True<PurgeHistory>(); //DispName
            System.Linq.Expressions.Expression<Func<PurgeHistory, bool>> predEntity = PredicateBuilder.True<PurgeHistory>(); //Entity
            System.Linq.Expressions.Expression<Func<PurgeHistory, bool>> predLocation = PredicateBuilder.True<PurgeHistory>(); //O Location 
            System.Linq.Expressions.Expression<Func<PurgeHistory, bool>> predDeleteby = PredicateBuilder.True<PurgeHistory>(); // Deleteby
            System.Linq.Expressions.Expression<Func<PurgeHistory, bool>> predDateDeleted = PredicateBuilder.True<PurgeHistory>(); // Date
            System.Linq.Expressions.Expression<Func<PurgeHistory, bool>> predFilGUID = PredicateBuilder.True<PurgeHistory>(); // File_GUID
            System.Linq.Expressions.Expression<Func<PurgeHistory, bool>> predType = PredicateBuilder.True<PurgeHistory>();  // Type
            System.Linq.Expressions.Expression<Func<PurgeHistory, bool>> predDateModified = PredicateBuilder.True<PurgeHistory>();  // Date Modified
            System.Linq.Expressions.Expression<Func<PurgeHistory, bool>> predPermanentPurged = PredicateBuilder.True<PurgeHistory>();  //  Permanent Purged
            System.Linq.Expressions.Expression<Func<PurgeHistory, bool>> predAssocpartner = PredicateBuilder.True<PurgeHistory>(); // Assoc partner
            System.Linq.Expressions.Expression<Func<PurgeHistory, bool>> predFilesize = PredicateBuilder.True<PurgeHistory>(); // Filesize
            System.Linq.Expressions.Expression<Func<PurgeHistory, bool>> predFilestatus = PredicateBuilder.True<PurgeHistory>(); // File_Status
            System.Linq.Expressions.Expression<Func<PurgeHistory, bool>> predErrMessage = PredicateBuilder.True<PurgeHistory>(); //  Err MSG

            foreach (FilterData fd in filterList)
            {
                // Copied into locals for each pass, so each lambda below captures this entry's own
                // values.
                string filterCriteria = fd.FilterCriteria;
                string numValue = fd.TagValue;

                // The group is chosen by its header text, stored as FilterCriteria. The first
                // character of DisplayName, lower-cased, must occur in the Branding resource
                // string for that group. With entries for both MenuItem_AtoH and MenuItem_QtoZ
                // stored, a row passes if its first character is in either of the two strings.
                if (FileName == fd.ColumnName)
                {
                    if (columnNames.Contains("FileName,"))
                    {
                        if (filterCriteria == Melrilix.Document.Ui.Resources.Common.MenuItem_AtoH)
                            predDispNameAtoH = predDispNameAtoH.Or(e => Melrilix.Document.Ui.Resources.Branding.MenuItem_abcdefgh.Contains(e.DisplayName.Substring(0, 1).ToLower()));
                        else if (filterCriteria == Melrilix.Document.Ui.Resources.Common.MenuItem_ItoP)
                            predDispNameAtoH = predDispNameAtoH.Or(e => Melrilix.Document.Ui.Resources.Branding.MenuItem_ijklmnop.Contains(e.DisplayName.Substring(0, 1).ToLower()));
                        else if (filterCriteria == Melrilix.Document.Ui.Resources.Common.MenuItem_QtoZ)
                            predDispNameAtoH = predDispNameAtoH.Or(e => Melrilix.Document.Ui.Resources.Branding.MenuItem_qrstuvwxyz.Contains(e.DisplayName.Substring(0, 1).ToLower()));
                        else if (filterCriteria == Melrilix.Document.Ui.Resources.Common.MenuItem_0to9)
                            predDispNameAtoH = predDispNameAtoH.Or(e => Melrilix.Document.Ui.Resources.Branding.MenuItem_0123456789.Contains(e.DisplayName.Substring(0, 1).ToLower()));
                    }
                    else
                    {
                        columnNames += "FileName,";
                        if (filterCriteria == Melrilix.Document.Ui.Resources.Common.MenuItem_AtoH)
                            predDispNameAtoH = predDispNameAtoH.And(e => Melrilix.Document.Ui.Resources.Branding.MenuItem_abcdefgh.Contains(e.DisplayName.Substring(0, 1).ToLower()));
                        else if (filterCriteria == Melrilix.Document.Ui.Resources.Common.MenuItem_ItoP)
                            predDispNameAtoH = predDispNameAtoH.And(e => Melrilix.Document.Ui.Resources.Branding.MenuItem_ijklmnop.Contains(e.DisplayName.Substring(0, 1).ToLower()));
                        else if (filterCriteria == Melrilix.Document.Ui.Resources.Common.MenuItem_QtoZ)
                            predDispNameAtoH = predDispNameAtoH.And(e => Melrilix.Document.Ui.Resources.Branding.MenuItem_qrstuvwxyz.Contains(e.DisplayName.Substring(0, 1).ToLower()));
                        else if (filterCriteria == Melrilix.Document.Ui.Resources.Common.MenuItem_0to9)
                            predDispNameAtoH = predDispNameAtoH.And(e => Melrilix.Document.Ui.Resources.Branding.MenuItem_0123456789.Contains(e.DisplayName.Substring(0, 1).ToLower()));
                    }
                }
                else if (EntityName == fd.ColumnName)
                {
                    if (columnNames.Contains("EntityName,"))
                    {
                        // Equality on the exact text the Other menu showed. Two stored entity
                        // names give EntityName == first || EntityName == second.
                        predEntity = predEntity.Or(e => e.EntityName == filterCriteria);
                    }
                    else
                    {
                        columnNames += "EntityName,";
                        predEntity = predEntity.And(e => e.EntityName == filterCriteria);
                    }
                }
                else if (AssociatedPartner == fd.ColumnName)
                {
                    if (columnNames.Contains("AssociatedPartner,"))
                    {
                        // Exact text equality, the same as for EntityName; a later partner entry
                        // widens the match.
                        predAssocpartner = predAssocpartner.Or(e => e.AssociatedPartner == filterCriteria);
                    }
                    else
                    {
                        columnNames += "AssociatedPartner,";
                        predAssocpartner = predAssocpartner.And(e => e.AssociatedPartner == filterCriteria);
                    }
                }
                else if (FileSize == fd.ColumnName)
                {
                    // The ranges are half-open [low, high) on the raw FileSize value, except the
                    // top one, which needs a value strictly greater than 1048576. A FileSize of
                    // 500 passes only the MenuItem_100KBto1MB range, 100 up to but not including
                    // 1024. With that entry and the MenuItem_0to10KB entry both stored, values 0
                    // to 9 and 100 to 1023 pass.
                    if (columnNames.Contains("FileSize,"))
                    {
                        if (filterCriteria == Melrilix.Document.Ui.Resources.Common.MenuItem_0to10KB)
                            predFilesize = predFilesize.Or(e => e.FileSize >= 0 && e.FileSize < 10);
                        else if (filterCriteria == Melrilix.Document.Ui.Resources.Common.MenuItem_10KBto100KB)
                            predFilesize = predFilesize.Or(e => e.FileSize >= 10 && e.FileSize < 100);
                        else if (filterCriteria == Melrilix.Document.Ui.Resources.Common.MenuItem_100KBto1MB)
                            predFilesize = predFilesize.Or(e => e.FileSize >= 100 && e.FileSize < 1024);
                        else if (filterCriteria == Melrilix.Document.Ui.Resources.Common.MenuItem_1MBto16MB)
                            predFilesize = predFilesize.Or(e => e.FileSize >= 1024 && e.FileSize < 16384);
                        else if (filterCriteria == Melrilix.Document.Ui.Resources.Common.MenuItem_16MBto128MB)
                            predFilesize = predFilesize.Or(e => e.FileSize >= 16384 && e.FileSize < 131072);
                        else if (filterCriteria == Melrilix.Document.Ui.Resources.Common.MenuItem_128MBto1GB)
                            predFilesize = predFilesize.Or(e => e.FileSize >= 131072 && e.FileSize < 1048576);
                        else if (filterCriteria == Melrilix.Document.Ui.Resources.Common.MenuItem_Greaterthan1GB)
                            predFilesize = predFilesize.Or(e => e.FileSize > 1048576);
                    }
                    else
                    {
                        columnNames += "FileSize,";
                        if (filterCriteria == Melrilix.Document.Ui.Resources.Common.MenuItem_0to10KB)
                            predFilesize = predFilesize.And(e => e.FileSize >= 0 && e.FileSize < 10);
                        else if (filterCriteria == Melrilix.Document.Ui.Resources.Common.MenuItem_10KBto100KB)
                            predFilesize = predFilesize.And(e => e.FileSize >= 10 && e.FileSize < 100);
                        else if (filterCriteria == Melrilix.Document.Ui.Resources.Common.MenuItem_100KBto1MB)
                            predFilesize = predFilesize.And(e => e.FileSize >= 100 && e.FileSize < 1024);
                        else if (filterCriteria == Melrilix.Document.Ui.Resources.Common.MenuItem_1MBto16MB)
                            predFilesize = predFilesize.And(e => e.FileSize >= 1024 && e.FileSize < 16384);
                        else if (filterCriteria == Melrilix.Document.Ui.Resources.Common.MenuItem_16MBto128MB)
                            predFilesize = predFilesize.And(e => e.FileSize >= 16384 && e.FileSize < 131072);
                        else if (filterCriteria == Melrilix.Document.Ui.Resources.Common.MenuItem_128MBto1GB)
                            predFilesize = predFilesize.And(e => e.FileSize >= 131072 && e.FileSize < 1048576);
                        else if (filterCriteria == Melrilix.Document.Ui.Resources.Common.MenuItem_Greaterthan1GB)
                            predFilesize = predFilesize.And(e => e.FileSize > 1048576);
                    }
                }
                else if (FileStatus == fd.ColumnName)
                {
                    if (columnNames.Contains("FileStatus,"))
                    {
                        // FileStatus text must equal the stored criterion exactly, as it was
                        // listed by the Other menu.
                        predFilestatus = predFilestatus.Or(e => e.FileStatus == filterCriteria);
                    }
                    else
                    {
                        columnNames += "FileStatus,";
                        predFilestatus = predFilestatus.And(e => e.FileStatus == filterCriteria);
                    }
                }
                else if (ErrorMessage == fd.ColumnName)
                {
                    if (columnNames.Contains("ErrorMessage,"))
                    {
                        // ErrorMessage text must equal the stored criterion exactly, as it was
                        // listed by the Other menu.
                        predErrMessage = predErrMessage.Or(e => e.ErrorMessage == filterCriteria);
                    }
                    else
                    {
                        columnNames += "ErrorMessage,";
                        predErrMessage = predErrMessage.And(e => e.ErrorMessage == filterCriteria);
                    }
                }
                else if (OriginalLocation == fd.ColumnName)
                {
                    // The OriginalLocation key is compared against VirtualFolderPath, the same
                    // property the Other menu lists for it.
                    if (columnNames.Contains("OriginalLocation,"))
                    {
                        predLocation = predLocation.Or(e => e.VirtualFolderPath == filterCriteria);
                    }
                    else
                    {
                        columnNames += "OriginalLocation,";
                        predLocation = predLocation.And(e => e.VirtualFolderPath == filterCriteria);
                    }
                }
                else if (DeletedBy == fd.ColumnName)
                {
                    if (columnNames.Contains("DeletedBy,"))
                    {
                        // DeletedBy is turned to text with Convert.ToString and compared with the
                        // text the Other menu stored.
                        predDeleteby = predDeleteby.Or(e => Convert.ToString(e.DeletedBy) == filterCriteria);
                    }
                    else
                    {
                        columnNames += "DeletedBy,";
                        predDeleteby = predDeleteby.And(e => Convert.ToString(e.DeletedBy) == filterCriteria);
                    }
                }
                else if (DateDeleted == fd.ColumnName)
                {
                    // All comparisons use the local calendar date of DeletedDtTm. TagValue "-1"
                    // with date text is a pick in the calendar and matches that exact day. The
                    // presets are matched by their header text.
                    if (columnNames.Contains("DateDeleted,"))
                    {
                        if (numValue == "-1" && !string.IsNullOrEmpty(filterCriteria))
                        {
                            predDateDeleted = predDateDeleted.Or(e => e.DeletedDtTm.ToLocalTime().Date == DateTime.Parse(filterCriteria).Date);
                        }
                        if (filterCriteria == Melrilix.Document.Ui.Resources.Common.MenuItem_Today)
                        {
                            predDateDeleted = predDateDeleted.Or(e => e.DeletedDtTm.ToLocalTime().Date == DateTime.Now.Date);
                        }
                        if (filterCriteria == Melrilix.Document.Ui.Resources.Common.MenuItem_YesterDay)
                        {
                            predDateDeleted = predDateDeleted.Or(e => e.DeletedDtTm.ToLocalTime().Date == DateTime.Now.AddDays(-1).Date);
                        }
                        if (filterCriteria == Melrilix.Document.Ui.Resources.Common.MenuItem_EarlierThisWeek)
                        {
                            // DayOfWeek counts from Sunday as 0. On a Wednesday (3) this keeps
                            // dates from three days back, that Sunday, up to and including today.
                            predDateDeleted = predDateDeleted.Or(e => e.DeletedDtTm.ToLocalTime().Date >= DateTime.Now.Date.AddDays(-(int)DateTime.Now.DayOfWeek) && e.DeletedDtTm.ToLocalTime().Date < DateTime.Now.Date.AddDays(1));
                        }
                        if (filterCriteria == Melrilix.Document.Ui.Resources.Common.MenuItem_Lastweek)
                        {
                            // Keeps dates before today that are later than the current moment
                            // minus seven days. The lower bound keeps the time of day, so during
                            // the day the date seven days back fails, because its midnight is
                            // earlier than now minus seven days.
                            predDateDeleted = predDateDeleted.Or(e => e.DeletedDtTm.ToLocalTime().Date < DateTime.Now.Date && e.DeletedDtTm.ToLocalTime().Date > DateTime.Now.AddDays(-7));
                        }
                        if (filterCriteria == Melrilix.Document.Ui.Resources.Common.MenuItem_Earlierthisyear)
                        {
                            // Keeps dates after the year's first day and before the Sunday one
                            // week ahead of this week's Sunday. On a Wednesday the upper bound is
                            // today minus 3 minus 7, ten days back, and that day itself is
                            // excluded.
                            predDateDeleted = predDateDeleted.Or(e => e.DeletedDtTm.ToLocalTime().Date > new DateTime(DateTime.Now.Year, 1, 1) && e.DeletedDtTm.ToLocalTime().Date < DateTime.Now.Date.AddDays(-(int)DateTime.Now.DayOfWeek + -7));
                        }
                        if (filterCriteria == Melrilix.Document.Ui.Resources.Common.menuItem_ALongTimeAgo)
                        {
                            // This keeps rows from more than one year ago.
                            predDateDeleted = predDateDeleted.Or(e => e.DeletedDtTm.ToLocalTime().Date < DateTime.Now.AddYears(-1));
                        }
                    }
                    else
                    {
                        // First entry for the column: the same tests as above, joined with And.
                        columnNames += "DateDeleted,";
                        if (numValue == "-1" && !string.IsNullOrEmpty(filterCriteria))
                        {
                            predDateDeleted = predDateDeleted.And(e => e.DeletedDtTm.ToLocalTime().Date == DateTime.Parse(filterCriteria).Date);
                        }
                        if (filterCriteria == Melrilix.Document.Ui.Resources.Common.MenuItem_Today)
                        {
                            predDateDeleted = predDateDeleted.And(e => e.DeletedDtTm.ToLocalTime().Date == DateTime.Now.Date);
                        }
                        if (filterCriteria == Melrilix.Document.Ui.Resources.Common.MenuItem_YesterDay)
                        {
                            predDateDeleted = predDateDeleted.And(e => e.DeletedDtTm.ToLocalTime().Date == DateTime.Now.AddDays(-1).Date);
                        }
                        if (filterCriteria == Melrilix.Document.Ui.Resources.Common.MenuItem_EarlierThisWeek)
                        {
                            predDateDeleted = predDateDeleted.And(e => e.DeletedDtTm.ToLocalTime().Date >= DateTime.Now.Date.AddDays(-(int)DateTime.Now.DayOfWeek) && e.DeletedDtTm.ToLocalTime().Date < DateTime.Now.Date.AddDays(1));
                        }
                        if (filterCriteria == Melrilix.Document.Ui.Resources.Common.MenuItem_Lastweek)
                        {
                            predDateDeleted = predDateDeleted.And(e => e.DeletedDtTm.ToLocalTime().Date < DateTime.Now.Date && e.DeletedDtTm.ToLocalTime().Date > DateTime.Now.AddDays(-7));
                        }
                        if (filterCriteria == Melrilix.Document.Ui.Resources.Common.MenuItem_Earlierthisyear)
                        {
                            predDateDeleted = predDateDeleted.And(e => e.DeletedDtTm.ToLocalTime().Date > new DateTime(DateTime.Now.Year, 1, 1) && e.DeletedDtTm.ToLocalTime().Date < DateTime.Now.Date.AddDays(-(int)DateTime.Now.DayOfWeek + -7));
                        }
                        if (filterCriteria == Melrilix.Document.Ui.Resources.Common.menuItem_ALongTimeAgo)
                        {
                            predDateDeleted = predDateDeleted.And(e => e.DeletedDtTm.ToLocalTime().Date < DateTime.Now.AddYears(-1));
                        }
                    }
                }
                else if (FileGUID == fd.ColumnName)
                {
                    if (columnNames.Contains("FileGUID,"))
                    {
                        // The GUID is compared as current-culture text, the same form in which the
                        // Other menu listed it.
                        predFilGUID = predFilGUID.Or(e => Convert.ToString(e.FileGUID, CultureInfo.CurrentCulture) == filterCriteria);
                    }
                    else
                    {
                        columnNames += "FileGUID,";
                        predFilGUID = predFilGUID.And(e => Convert.ToString(e.FileGUID, CultureInfo.CurrentCulture) == filterCriteria);
                    }
                }
                else if (Type == fd.ColumnName)
                {
                    if (columnNames.Contains("Type,"))
                    {
                        // GetFileType runs for each row every time the compiled predicate is
                        // evaluated.
                        predType = predType.Or(e => GetFileType(e.Type) == filterCriteria);
                    }
                    else
                    {
                        columnNames += "Type,";
                        predType = predType.And(e => GetFileType(e.Type) == filterCriteria);
                    }
                }
                else if (DateModified == fd.ColumnName)
                {
                    // The same date rules as for DateDeleted, applied to the local date of
                    // LastUpdatedDtTm. Entries here come from a date menu opened with this column
                    // key.
                    if (columnNames.Contains("DateModified,"))
                    {
                        if (numValue == "-1" && !string.IsNullOrEmpty(filterCriteria))
                        {
                            predDateModified = predDateModified.Or(e => e.LastUpdatedDtTm.ToLocalTime().Date == DateTime.Parse(filterCriteria).Date);
                        }
                        if (filterCriteria == Melrilix.Document.Ui.Resources.Common.MenuItem_Today)
                        {
                            predDateModified = predDateModified.Or(e => e.LastUpdatedDtTm.ToLocalTime().Date == DateTime.Now.Date);
                        }
                        if (filterCriteria == Melrilix.Document.Ui.Resources.Common.MenuItem_YesterDay)
                        {
                            predDateModified = predDateModified.Or(e => e.LastUpdatedDtTm.ToLocalTime().Date == DateTime.Now.AddDays(-1).Date);
                        }
                        if (filterCriteria == Melrilix.Document.Ui.Resources.Common.MenuItem_EarlierThisWeek)
                        {
                            predDateModified = predDateModified.Or(e => e.LastUpdatedDtTm.ToLocalTime().Date >= DateTime.Now.Date.AddDays(-(int)DateTime.Now.DayOfWeek) && e.LastUpdatedDtTm.ToLocalTime().Date < DateTime.Now.Date.AddDays(1));
                        }
                        if (filterCriteria == Melrilix.Document.Ui.Resources.Common.MenuItem_Lastweek)
                        {
                            predDateModified = predDateModified.Or(e => e.LastUpdatedDtTm.ToLocalTime().Date < DateTime.Now.Date && e.LastUpdatedDtTm.ToLocalTime().Date > DateTime.Now.AddDays(-7));
                        }
                        if (filterCriteria == Melrilix.Document.Ui.Resources.Common.MenuItem_Earlierthisyear)
                        {
                            predDateModified = predDateModified.Or(e => e.LastUpdatedDtTm.ToLocalTime().Date > new DateTime(DateTime.Now.Year, 1, 1) && e.LastUpdatedDtTm.ToLocalTime().Date < DateTime.Now.Date.AddDays(-(int)DateTime.Now.DayOfWeek + -7));
                        }
                        if (filterCriteria == Melrilix.Document.Ui.Resources.Common.menuItem_ALongTimeAgo)
                        {
                            predDateModified = predDateModified.Or(e => e.LastUpdatedDtTm.ToLocalTime().Date < DateTime.Now.AddYears(-1));
                        }
                    }
                    else
                    {
                        columnNames += "DateModified,";
                        if (numValue == "-1" && !string.IsNullOrEmpty(filterCriteria))
                        {
                            predDateModified = predDateModified.And(e => e.LastUpdatedDtTm.ToLocalTime().Date == DateTime.Parse(filterCriteria).Date);
                        }
                        if (filterCriteria == Melrilix.Document.Ui.Resources.Common.MenuItem_Today)
                        {
                            predDateModified = predDateModified.And(e => e.LastUpdatedDtTm.ToLocalTime().Date == DateTime.Now.Date);
                        }
                        if (filterCriteria == Melrilix.Document.Ui.Resources.Common.MenuItem_YesterDay)
                        {
                            predDateModified = predDateModified.And(e => e.LastUpdatedDtTm.ToLocalTime().Date == DateTime.Now.AddDays(-1).Date);
                        }
                        if (filterCriteria == Melrilix.Document.Ui.Resources.Common.MenuItem_EarlierThisWeek)
                        {
                            predDateModified = predDateModified.And(e => e.LastUpdatedDtTm.ToLocalTime().Date >= DateTime.Now.Date.AddDays(-(int)DateTime.Now.DayOfWeek) && e.LastUpdatedDtTm.ToLocalTime().Date < DateTime.Now.Date.AddDays(1));
                        }
                        if (filterCriteria == Melrilix.Document.Ui.Resources.Common.MenuItem_Lastweek)
                        {
                            predDateModified = predDateModified.And(e => e.LastUpdatedDtTm.ToLocalTime().Date < DateTime.Now.Date && e.LastUpdatedDtTm.ToLocalTime().Date > DateTime.Now.AddDays(-7));
                        }
                        if (filterCriteria == Melrilix.Document.Ui.Resources.Common.MenuItem_Earlierthisyear)
                        {
                            predDateModified = predDateModified.And(e => e.LastUpdatedDtTm.ToLocalTime().Date > new DateTime(DateTime.Now.Year, 1, 1) && e.LastUpdatedDtTm.ToLocalTime().Date < DateTime.Now.Date.AddDays(-(int)DateTime.Now.DayOfWeek + -7));
                        }
                        if (filterCriteria == Melrilix.Document.Ui.Resources.Common.menuItem_ALongTimeAgo)
                        {
                            predDateModified = predDateModified.And(e => e.LastUpdatedDtTm.ToLocalTime().Date < DateTime.Now.AddYears(-1));
                        }
                    }
                }
                else if (PermanentPurged == fd.ColumnName)
                {
                    // CloudPurgedDtTm is nullable and is read through Value only when it has one.
                    // A row with no purge date matches no criterion for this column.
                    if (columnNames.Contains("PermanentPurged,"))
                    {
                        if (numValue == "-1" && !string.IsNullOrEmpty(filterCriteria))
                        {
                            predPermanentPurged = predPermanentPurged.Or(e => e.CloudPurgedDtTm.HasValue && e.CloudPurgedDtTm.Value.ToLocalTime().Date == DateTime.Parse(filterCriteria).Date);
                        }
                        if (filterCriteria == Melrilix.Document.Ui.Resources.Common.MenuItem_Today)
                        {
                            predPermanentPurged = predPermanentPurged.Or(e => e.CloudPurgedDtTm.HasValue && e.CloudPurgedDtTm.Value.ToLocalTime().Date == DateTime.Now.Date);
                        }
                        if (filterCriteria == Melrilix.Document.Ui.Resources.Common.MenuItem_YesterDay)
                        {
                            predPermanentPurged = predPermanentPurged.Or(e => e.CloudPurgedDtTm.HasValue && e.CloudPurgedDtTm.Value.ToLocalTime().Date == DateTime.Now.AddDays(-1).Date);
                        }
                        if (filterCriteria == Melrilix.Document.Ui.Resources.Common.MenuItem_EarlierThisWeek)
                        {
                            predPermanentPurged = predPermanentPurged.Or(e => e.CloudPurgedDtTm.HasValue && e.CloudPurgedDtTm.Value.ToLocalTime().Date >= DateTime.Now.Date.AddDays(-(int)DateTime.Now.DayOfWeek) && e.CloudPurgedDtTm.Value.ToLocalTime().Date < DateTime.Now.Date.AddDays(1));
                        }
                        if (filterCriteria == Melrilix.Document.Ui.Resources.Common.MenuItem_Lastweek)
                        {
                            predPermanentPurged = predPermanentPurged.Or(e => e.CloudPurgedDtTm.HasValue && e.CloudPurgedDtTm.Value.ToLocalTime().Date < DateTime.Now.Date && e.CloudPurgedDtTm.Value.ToLocalTime().Date > DateTime.Now.AddDays(-7));
                        }
                        if (filterCriteria == Melrilix.Document.Ui.Resources.Common.MenuItem_Earlierthisyear)
                        {
                            predPermanentPurged = predPermanentPurged.Or(e => e.CloudPurgedDtTm.HasValue && e.CloudPurgedDtTm.Value.ToLocalTime().Date > new DateTime(DateTime.Now.Year, 1, 1) && e.CloudPurgedDtTm.Value.ToLocalTime().Date < DateTime.Now.Date.AddDays(-(int)DateTime.Now.DayOfWeek + -7));
                        }
                        if (filterCriteria == Melrilix.Document.Ui.Resources.Common.menuItem_ALongTimeAgo)
                        {
                            predPermanentPurged = predPermanentPurged.Or(e => e.CloudPurgedDtTm.HasValue && e.CloudPurgedDtTm.Value.ToLocalTime().Date < DateTime.Now.AddYears(-1));
                        }
                    }
                    else
                    {
                        // First entry for the column: the same null-aware tests, joined with And.
                        columnNames += "PermanentPurged,";
                        if (numValue == "-1" && !string.IsNullOrEmpty(filterCriteria))
                        {
                            predPermanentPurged = predPermanentPurged.And(e => e.CloudPurgedDtTm.HasValue && e.CloudPurgedDtTm.Value.ToLocalTime().Date == DateTime.Parse(filterCriteria).Date);
                        }
                        if (filterCriteria == Melrilix.Document.Ui.Resources.Common.MenuItem_Today)
                        {
                            predPermanentPurged = predPermanentPurged.And(e => e.CloudPurgedDtTm.HasValue && e.CloudPurgedDtTm.Value.ToLocalTime().Date == DateTime.Now.Date);
                        }
                        if (filterCriteria == Melrilix.Document.Ui.Resources.Common.MenuItem_YesterDay)
                        {
                            predPermanentPurged = predPermanentPurged.And(e => e.CloudPurgedDtTm.HasValue && e.CloudPurgedDtTm.Value.ToLocalTime().Date == DateTime.Now.AddDays(-1).Date);
                        }
                        if (filterCriteria == Melrilix.Document.Ui.Resources.Common.MenuItem_EarlierThisWeek)
                        {
                            predPermanentPurged = predPermanentPurged.And(e => e.CloudPurgedDtTm.HasValue && e.CloudPurgedDtTm.Value.ToLocalTime().Date >= DateTime.Now.Date.AddDays(-(int)DateTime.Now.DayOfWeek) && e.CloudPurgedDtTm.Value.ToLocalTime().Date < DateTime.Now.Date.AddDays(1));
                        }
                        if (filterCriteria == Melrilix.Document.Ui.Resources.Common.MenuItem_Lastweek)
                        {
                            predPermanentPurged = predPermanentPurged.And(e => e.CloudPurgedDtTm.HasValue && e.CloudPurgedDtTm.Value.ToLocalTime().Date < DateTime.Now.Date && e.CloudPurgedDtTm.Value.ToLocalTime().Date > DateTime.Now.AddDays(-7));
                        }
                        if (filterCriteria == Melrilix.Document.Ui.Resources.Common.MenuItem_Earlierthisyear)
                        {
                            predPermanentPurged = predPermanentPurged.And(e => e.CloudPurgedDtTm.HasValue && e.CloudPurgedDtTm.Value.ToLocalTime().Date > new DateTime(DateTime.Now.Year, 1, 1) && e.CloudPurgedDtTm.Value.ToLocalTime().Date < DateTime.Now.Date.AddDays(-(int)DateTime.Now.DayOfWeek + -7));
                        }
                        if (filterCriteria == Melrilix.Document.Ui.Resources.Common.menuItem_ALongTimeAgo)
                        {
                            predPermanentPurged = predPermanentPurged.And(e => e.CloudPurgedDtTm.HasValue && e.CloudPurgedDtTm.Value.ToLocalTime().Date < DateTime.Now.AddYears(-1));
                        }
                    }
                }
            }
            // Each predicate is compiled to a delegate and applied in turn to a new list made from
            // the rows, so a row must pass every column. The rows that pass are sorted by
            // DisplayName and wrapped by ToBindingList, and PurgeHistoryList itself stays
            // unchanged.
            return PurgeHistoryList.ToList<PurgeHistory>().Where(predDispNameAtoH.Compile())
                                                        .Where(predEntity.Compile())
                                                        .Where(predLocation.Compile())
                                                        .Where(predDeleteby.Compile())
                                                        .Where(predDateDeleted.Compile())
                                                        .Where(predFilGUID.Compile())
                                                        .Where(predType.Compile())
                                                        .Where(predDateModified.Compile())
                                                        .Where(predPermanentPurged.Compile())
                                                        .Where(predAssocpartner.Compile())
                                                        .Where(predFilesize.Compile())
                                                        .Where(predFilestatus.Compile())
                                                        .Where(predErrMessage.Compile())
                                                        .OrderBy(n => n.DisplayName).ToBindingList<PurgeHistory>();
        }

        /// <summary>
        /// Function for clicking the menu item
        /// </summary>
        /// <param name="columnName">Column of the menu</param>
        /// <param name="selectedVal">Selected value</param>
        /// <param name="itemTag">Tag of the clicked item</param>
        /// <param name="isChecked">is Checked</param>
        private void AddorRemoveFilterCollection(string columnName, string selectedVal, string itemTag, bool isChecked)
        {
            // Creates the shared list the first time an entry is added or removed.
            if (ColumnValue.CloudPurgeFileFilterList == null) ColumnValue.CloudPurgeFileFilterList = new List<FilterData>();

            // Each click becomes a candidate entry holding the column key, the item Tag and the
            // selected text.
            FilterData selectedFilterData = new FilterData();
            selectedFilterData.ColumnName = columnName; selectedFilterData.TagValue = itemTag; selectedFilterData.FilterCriteria = selectedVal;

            if (isChecked)
            {
                if (DateModified == columnName || DateDeleted == columnName || PermanentPurged == columnName)
                {
                    // A checked calendar item with no date selected adds no entry, so it places no
                    // condition on the rows.
                    if (selectedFilterData.TagValue == "-1" && string.IsNullOrEmpty(selectedFilterData.FilterCriteria)) return;                    

                    ColumnValue.CloudPurgeFileFilterList.Add(selectedFilterData);
                }
                else
                {
                    // An equal entry that is already stored is not looked for. A duplicate only
                    // repeats the same alternative in that column's Or chain.
                    ColumnValue.CloudPurgeFileFilterList.Add(selectedFilterData);
                }
            }
            else
            {
                if (DateModified == columnName || DateDeleted == columnName || PermanentPurged == columnName)
                {
                    // Date entries are found by column and TagValue, so unchecking a preset or the
                    // calendar removes its entry whatever its text. Only the first match is
                    // removed.
                    FilterData fdNew = ColumnValue.CloudPurgeFileFilterList.Find(filter => filter.ColumnName == selectedFilterData.ColumnName && filter.TagValue == selectedFilterData.TagValue);
                    ColumnValue.CloudPurgeFileFilterList.Remove(fdNew);
                    
                    // When the calendar item was unchecked by a click that followed a pick in the
                    // calendar, the entry is stored again with the new date text. Picking another
                    // date therefore replaces the old day instead of only clearing it.
                    if (itemTag == "-1" && !string.IsNullOrEmpty(selectedVal) && isCalendarValueChanged)
                        ColumnValue.CloudPurgeFileFilterList.Add(selectedFilterData);
                }
                else
                {
                    // Other columns are matched by column and exact criterion text, and only the
                    // first matching entry is removed.
                    ColumnValue.CloudPurgeFileFilterList.Remove(ColumnValue.CloudPurgeFileFilterList.Find(filter => filter.ColumnName == selectedFilterData.ColumnName && filter.FilterCriteria == selectedFilterData.FilterCriteria));
                }
            }
        }
        #endregion
    }
}
