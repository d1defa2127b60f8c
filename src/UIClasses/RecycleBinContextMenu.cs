/*
 * Builds the checkable filter drop-down shown under a recycle-bin column header and turns the
 * user's ticks into a filtered, name-sorted list of RecycleBin rows. ShowFilterMenu picks a
 * builder from the FilterMenuType. Each builder adds MenuItems and pre-checks the ones already
 * recorded in the static ColumnValue.RecycleBinFilterList. A single Click handler on the menu
 * sends every tick to filterMenu_Clicked, which adds or removes one FilterData entry, rebuilds the
 * result through GetFilterResultList and raises ReBindRecycleBinList with it. Because the filter
 * list is static, ticks outlive each menu and are applied again by ReBindFilteredList when new
 * rows arrive; criteria are ORed within a column and ANDed across columns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MELRILIX.CommonUIFramework.Controls;
using MELRILIX.Document.UI.Common.UIClasses;
using MELRILIX.Pfx.Document.Services.FileService;
using Microsoft.Practices.CompositeUI.Utility;

namespace MELRILIX.Document.UI.DocumentCentral.UIClasses
{
    using Melrilix.Document.Ui.Resources;

    /// <summary>
    /// Holds the unfiltered rows and the menu that is currently open between calls. Each
    /// ShowFilterMenu call replaces both, so the instance always reflects the column whose menu was
    /// opened last, while the recorded filters themselves live in the static ColumnValue list.
    /// </summary>
    public class RecycleBinContextMenu
    {
      
       /// <summary>
       /// Unfiltered rows that GetFilterResultList works on; set by ShowFilterMenu and
       /// ReBindFilteredList. When no filters are recorded, GetFilterResultList returns this same
       /// instance rather than a new list, so changes to that returned list also show up here.
       /// </summary>
       public BindingList<RecycleBin> RecycleBinResultList;

        /// <summary>
        /// Column keys. A header button's Tag must hold one of these values for its menu to work,
        /// and the value is stored as FilterData.ColumnName, so the builders and the predicates
        /// compare against these exact strings. Match on the value, not on the constant's name:
        /// DeletedBy holds "UserID", Class holds "ClassName" and DocumentType holds "FileTypeName".
        /// </summary>
        public static readonly string FileName = "Name";
        public static readonly string EntityName = "EntityName";
        public static readonly string OriginalLocation = "OriginalLocation";
        public static readonly string DeletedBy = "UserID";
        public static readonly string DateDeleted = "DateDeleted";
        public static readonly string Size = "Size";
        public static readonly string Type = "Type";
        public static readonly string DateModified = "DateModified";
        public static readonly string Class = "ClassName";
        public static readonly string Subclass = "SubclassName";
        public static readonly string DocumentType = "FileTypeName";
        public static readonly string DateCreated = "DateCreated";
        public static readonly string AssociatedPartner = "AssociatedPartner";
        public static readonly string StorageArea = "StorageArea";
        
        /// <summary>
        /// Selects which builder ShowFilterMenu calls: fixed first-letter buckets, fixed size
        /// buckets, a calendar plus relative-date buckets, or a list of distinct values read from
        /// the rows.
        /// </summary>
        public enum FilterMenuType
        {
            FileNameMenu,
            FileSizeMenu,
            DateModifiedMenu,
            /// <summary>
            /// Other covers the columns whose options come from the data; GetOtherTypeMenu uses the
            /// column key to decide which property to read.
            /// </summary>
            Other
        }
      
       
        /// <summary>
        /// Menu built by the latest ShowFilterMenu call. The Get*Menu builders append to it, so it
        /// must be created before any of them runs.
        /// </summary>
        private PFXContextMenu _filterMenu;
        /// <summary>
        /// Set by the calendar's MouseUp and cleared after each click is processed.
        /// AddorRemoveFilterCollection reads it to tell a newly picked date apart from a plain
        /// uncheck of the calendar item.
        /// </summary>
        private bool _isCalendarValueChanged;
        /// <summary>
        /// This method is used to remove and add child menu's based on parent menu
        /// </summary>
        public void ShowFilterMenu(Image sourceButton, FilterMenuType type, BindingList<RecycleBin> resultList, Views.RecycleBin recycleBinListSmartPart)
        {
            // Kept so that a later click can filter this list without the caller passing it again.
            RecycleBinResultList = resultList;
            _filterMenu = new PFXContextMenu();
            
            // The handler is attached to the routed Click event on the menu itself, so it catches
            // clicks from every child item and the builders never have to wire items one by one.
            _filterMenu.AddHandler(MenuItem.ClickEvent, new RoutedEventHandler(filterMenu_Clicked));
            // The column key travels on the menu's Tag. filterMenu_Clicked reads it back through
            // the clicked item's Parent to learn which column the tick belongs to.
            _filterMenu.Tag = Convert.ToString(sourceButton.Tag, CultureInfo.CurrentCulture);

            switch (type)
            {
                case FilterMenuType.FileNameMenu:
                    GetFileNameMenu(Convert.ToString(sourceButton.Tag, CultureInfo.CurrentCulture));
                    break;
                case FilterMenuType.FileSizeMenu:
                    GetFileSizeMenu(Convert.ToString(sourceButton.Tag, CultureInfo.CurrentCulture));
                    break;
                case FilterMenuType.DateModifiedMenu:
                    GetDateModifiedMenu(Convert.ToString(sourceButton.Tag, CultureInfo.CurrentCulture));
                    break;
                // In the Other case, a column key that GetOtherTypeMenu does not know leaves the
                // menu without items, yet the menu is still attached and opened below.
                case FilterMenuType.Other:
                    GetOtherTypeMenu(resultList, Convert.ToString(sourceButton.Tag, CultureInfo.CurrentCulture));
                    break;

            }
            if (_filterMenu != null)
            {
                // Assigning the menu to the image and setting IsOpen shows it at once, without
                // waiting for a right-click.
                sourceButton.ContextMenu = _filterMenu;
                sourceButton.ContextMenu.IsOpen = true;
            }
        }

        /// <summary>
        /// This method is used to get file name menu
        /// </summary>
        private void GetFileNameMenu(string columnName)
        {
            // Each bucket's Tag (0 to 3) is stored as FilterData.TagValue and is used below to
            // restore ticks. The Header text is stored as FilterCriteria, and that text is what
            // GetFilterResultList matches on.
            var zeroMenu = new MenuItem { Header = Common.MenuItem_0to9, IsCheckable = true, Tag = 0 };
            _filterMenu.Items.Add(zeroMenu);
            var aMenu = new MenuItem { Header = Common.MenuItem_AtoH, IsCheckable = true, Tag = 1 };
            _filterMenu.Items.Add(aMenu);

            var iMenu = new MenuItem { Header = Common.MenuItem_ItoP, IsCheckable = true, Tag = 2 };
            _filterMenu.Items.Add(iMenu);

            var qMenu = new MenuItem { Header = Common.MenuItem_QtoZ, IsCheckable = true, Tag = 3 };
            _filterMenu.Items.Add(qMenu);

            // Returns only the entries already recorded for this column, or null when there are
            // none.
            var list = GetCheckedFilterList(columnName);

            if (list != null && list.Count > 0)
            {
                foreach (var item in list)
                {
                    // Ticks are restored by tag, so a bucket chosen earlier shows as checked when
                    // the menu is reopened; a tag outside 0 to 3 checks nothing.
                    if (item.TagValue == "0")
                        zeroMenu.IsChecked = true;
                    else if (item.TagValue == "1")
                        aMenu.IsChecked = true;
                    else if (item.TagValue == "2")
                        iMenu.IsChecked = true;
                    else if (item.TagValue == "3")
                        qMenu.IsChecked = true;
                }

            }

        }

        /// <summary>
        /// This method is used to get file size menu
        /// </summary>
        private void GetFileSizeMenu(string columnName)
        {
            // Size items carry no Tag, so their TagValue is stored as the string form of a null
            // Tag. Both restoring ticks and filtering therefore rely on the Header text held in
            // FilterCriteria.
            var gbMenu = new MenuItem { Header = Common.MenuItem_greater1GB, IsCheckable = true };
            _filterMenu.Items.Add(gbMenu);
            var mb128MenuMenu = new MenuItem { Header = Common.MenuItem_128MBto1GB, IsCheckable = true };
            _filterMenu.Items.Add(mb128MenuMenu);
            var menuItem16Mb = new MenuItem { Header = Common.MenuItem_16MBto128MB, IsCheckable = true };
            _filterMenu.Items.Add(menuItem16Mb);
            var menuItemMb = new MenuItem { Header = Common.MenuItem_1MBto16MB, IsCheckable = true };
            _filterMenu.Items.Add(menuItemMb);
            var menuItem100Kb = new MenuItem { Header = Common.MenuItem_100KBto1MB, IsCheckable = true };
            _filterMenu.Items.Add(menuItem100Kb);
            var menuItem10Kb = new MenuItem { Header = Common.MenuItem_10KBto100KB, IsCheckable = true };
            _filterMenu.Items.Add(menuItem10Kb);
            var menuItemKb = new MenuItem { Header = Common.MenuItem_0to10KB, IsCheckable = true };
            _filterMenu.Items.Add(menuItemKb);

            // Buckets chosen earlier for this column, ordered by their criteria text.
            var list = GetCheckedFilterList(columnName);

            if (list != null && list.Count > 0)
            {
                foreach (var item in list)
                {
                    // Because matching uses the localized header text, a stored criterion only
                    // re-checks its item when it came from the same Common resource in the same UI
                    // culture as these headers.
                    if (item.FilterCriteria == Common.MenuItem_greater1GB)
                        gbMenu.IsChecked = true;
                    else if (item.FilterCriteria == Common.MenuItem_128MBto1GB)
                        mb128MenuMenu.IsChecked = true;
                    else if (item.FilterCriteria == Common.MenuItem_16MBto128MB)
                        menuItem16Mb.IsChecked = true;
                    else if (item.FilterCriteria == Common.MenuItem_1MBto16MB)
                        menuItemMb.IsChecked = true;
                    else if (item.FilterCriteria == Common.MenuItem_100KBto1MB)
                        menuItem100Kb.IsChecked = true;
                    else if (item.FilterCriteria == Common.MenuItem_10KBto100KB)
                        menuItem10Kb.IsChecked = true;
                    else if (item.FilterCriteria == Common.MenuItem_0to10KB)
                        menuItemKb.IsChecked = true;
                }
            }
        }

        /// <summary>
        /// This method is used to get Date modified menu
        /// </summary>
        private void GetDateModifiedMenu(string columnName)
        {

            // The first item holds a MonthCalendar as its Header and uses Tag -1, which marks a
            // specific-date filter everywhere else. For this item, filterMenu_Clicked stores the
            // selected date instead of the header text, and GetFilterResultList parses that date.
            var calmenuItem = new MenuItem();
            var calender = new MELRILIX.CommonUIFramework.Controls.MonthCalendar();
            calmenuItem.Header = calender;
            calmenuItem.IsCheckable = true;
            calmenuItem.Tag = -1;
            _filterMenu.Items.Add(calmenuItem);

            // Relative buckets use tags 0 to 5. GetFilterResultList picks their predicates by
            // header text; here the tags are only used to restore ticks.
            var todayMenu = new MenuItem { Header = Common.MenuItem_Today, IsCheckable = true, Tag = 0 };
            _filterMenu.Items.Add(todayMenu);

            var yesMenu = new MenuItem { Header = Common.MenuItem_YesterDay, IsCheckable = true, Tag = 1 };
            _filterMenu.Items.Add(yesMenu);

            var earlierMenu = new MenuItem { Header = Common.MenuItem_EarlierThisWeek, IsCheckable = true, Tag = 2 };
            _filterMenu.Items.Add(earlierMenu);

            var lastMenu = new MenuItem { Header = Common.MenuItem_Lastweek, IsCheckable = true, Tag = 3 };
            _filterMenu.Items.Add(lastMenu);

            var lastyearMenu = new MenuItem { Header = Common.MenuItem_Earlierthisyear, IsCheckable = true, Tag = 4 };
            _filterMenu.Items.Add(lastyearMenu);

            var longMenu = new MenuItem { Header = Common.menuItem_ALongTimeAgo, IsCheckable = true, Tag = 5 };
            _filterMenu.Items.Add(longMenu);

            var list = GetCheckedFilterList(columnName);

            if (list != null && list.Count > 0)
            {
                foreach (var item in list)
                {
                    // For the calendar entry the stored criterion is the date string. Parsing it
                    // with the current culture reverses the conversion done in filterMenu_Clicked,
                    // so the calendar reopens on the chosen date.
                    if (item.TagValue == "-1")
                    {
                        calmenuItem.IsChecked = true;
                        if (!string.IsNullOrEmpty(item.FilterCriteria))
                            (calmenuItem.Header as MELRILIX.CommonUIFramework.Controls.MonthCalendar).SelectedDate = DateTime.Parse(item.FilterCriteria,CultureInfo.CurrentCulture);
                    }
                    else if (item.TagValue == "0")
                        todayMenu.IsChecked = true;
                    else if (item.TagValue == "1")
                        yesMenu.IsChecked = true;
                    else if (item.TagValue == "2")
                        earlierMenu.IsChecked = true;
                    else if (item.TagValue == "3")
                        lastMenu.IsChecked = true;
                    else if (item.TagValue == "4")
                        lastyearMenu.IsChecked = true;
                    else if (item.TagValue == "5")
                        longMenu.IsChecked = true;
                }
            }
            // Any mouse-up on the calendar marks the date as changed, so that the click that
            // follows can replace a stored date instead of simply dropping it.
            calender.MouseUp += calender_MouseUp;

        }

        /// <summary>
        /// Only raises the flag; filterMenu_Clicked consumes it and clears it.
        /// </summary>
        void calender_MouseUp(object sender, MouseButtonEventArgs e)
        {
            _isCalendarValueChanged = true;
        }

        /// <summary>
        /// Lists the distinct values of one data-driven column as checkable items in ascending name
        /// order. Each value shown must be produced the same way as the value GetFilterResultList
        /// compares for that column: Type goes through GetFileType and StorageArea through
        /// ServiceHelper.GetStorageAreaTypeName in both places. If the two differed, a ticked item
        /// would match no rows.
        /// </summary>
        private  void GetOtherTypeMenu(BindingList<RecycleBin> resultList, string columnName)
        {
            IEnumerable<ColumnValue> queryData = null;

            // Each branch projects one property into a ColumnValue, sorts by Name and removes
            // duplicates with ClassDistinctComparer. The query runs lazily, only when the foreach
            // below enumerates it.
            if (RecycleBinContextMenu.EntityName == columnName)
            {
                queryData = (from documentInfo in resultList.Cast<RecycleBin>()
                             let columnValue = new ColumnValue { Name = Convert.ToString(documentInfo.EntityName, CultureInfo.CurrentCulture) }
                             orderby columnValue.Name
                             select columnValue).Distinct(new ClassDistinctComparer());
            }
            else if (RecycleBinContextMenu.OriginalLocation == columnName)
            {
                queryData = (from documentInfo in resultList.Cast<RecycleBin>()
                             let columnValue = new ColumnValue { Name = Convert.ToString(documentInfo.OriginalLocation, CultureInfo.CurrentCulture) }
                             orderby columnValue.Name
                             select columnValue).Distinct(new ClassDistinctComparer());
            }
            else if (RecycleBinContextMenu.Type == columnName)
            {
                // Rows are grouped by their image-type name rather than by the raw Type value, so
                // different raw values that map to the same image type appear as a single entry.
                queryData = (from documentInfo in resultList.Cast<RecycleBin>()
                             let columnValue = new ColumnValue { Name = RecycleBinContextMenu.GetFileType(documentInfo.Type) }
                             orderby columnValue.Name
                             select columnValue).Distinct(new ClassDistinctComparer());
            }
            else if (RecycleBinContextMenu.DeletedBy == columnName)
            {
                queryData = (from documentInfo in resultList.Cast<RecycleBin>()
                             let columnValue = new ColumnValue { Name = Convert.ToString(documentInfo.UserID, CultureInfo.CurrentCulture) }
                             orderby columnValue.Name
                             select columnValue).Distinct(new ClassDistinctComparer());
            }
            else if (RecycleBinContextMenu.Class == columnName)
            {
                queryData = (from documentInfo in resultList.Cast<RecycleBin>()
                             let columnValue = new ColumnValue { Name = Convert.ToString(documentInfo.ClassName, CultureInfo.CurrentCulture) }
                             orderby columnValue.Name
                             select columnValue).Distinct(new ClassDistinctComparer());
            }
            else if (RecycleBinContextMenu.Subclass == columnName)
            {
                queryData = (from documentInfo in resultList.Cast<RecycleBin>()
                             let columnValue = new ColumnValue { Name = Convert.ToString(documentInfo.SubclassName, CultureInfo.CurrentCulture) }
                             orderby columnValue.Name
                             select columnValue).Distinct(new ClassDistinctComparer());
            }
            else if (RecycleBinContextMenu.AssociatedPartner == columnName)
            {
                queryData = (from documentInfo in resultList.Cast<RecycleBin>()
                             let columnValue = new ColumnValue { Name = documentInfo.AssociatedPartner }
                             orderby columnValue.Name
                             select columnValue).Distinct(new ClassDistinctComparer());
            }
            else if (RecycleBinContextMenu.StorageArea == columnName)
            {
                // Storage areas are listed by the type name from ServiceHelper, which is also the
                // text the StorageArea predicate compares against.
                queryData = (from documentInfo in resultList.Cast<RecycleBin>()
                             let columnValue = new ColumnValue { Name = ServiceHelper.GetStorageAreaTypeName(documentInfo.StorageArea) }
                             orderby columnValue.Name
                             select columnValue).Distinct(new ClassDistinctComparer());
            }
            else if (RecycleBinContextMenu.DocumentType == columnName)
            {
                queryData = (from documentInfo in resultList.Cast<RecycleBin>()
                             let columnValue = new ColumnValue { Name = Convert.ToString(documentInfo.FileTypeName, CultureInfo.CurrentCulture) }
                             orderby columnValue.Name
                             select columnValue).Distinct(new ClassDistinctComparer());
            }


            // A column key that matches no branch produces no items, so the method returns and the
            // menu opens empty.
            if (queryData == null)
                return;

            // Fetched once, before the loop, and not again for each value.
            var list = GetCheckedFilterList(columnName);

            foreach (var item in queryData)
            {
                // Header and Tag both hold the value, so filterMenu_Clicked stores it as both
                // FilterCriteria and TagValue.
                var column = new MenuItem { Height = 22, IsCheckable = true, Header = item.Name, Tag = item.Name };
                if (list != null)
                {
                    // A value is ticked when any stored filter for this column has the same text.
                    // When no filters are stored for the column, the item keeps its default
                    // unchecked state.
                    var result = from filter in list.Cast<FilterData>()
                                 where (filter.FilterCriteria == item.Name)
                                 select filter;
                    if (!result.Any())
                        column.IsChecked = false;
                    else
                        column.IsChecked = true;
                }
                _filterMenu.Items.Add(column);
            }
        }

       
         /// <summary>
         /// Raised with the rebuilt list after each processed tick and after ReBindFilteredList.
         /// Subscribers receive the rows to display in DataEventArgs.
         /// </summary>
         public event EventHandler<DataEventArgs<BindingList<RecycleBin>>> ReBindRecycleBinList;

        #region Filter method
        /// <summary>
        /// Maps a file's Type value to the image-type name given by FileTypeImageManager. The Type
        /// menu and the Type predicate both use it, so the text shown and the text compared agree.
        /// </summary>
        private static string GetFileType(string fileName)
        {
            var fileImageType = FileTypeImageManager.GetImageType(fileName);
            return fileImageType.FileImageType;
        }

        /// <summary>
        ///  This method is used to get checked filter list
        /// </summary>

        private List<FilterData> GetCheckedFilterList(string columnName)
        {
            // Returns null both when no filters exist at all and when none belong to this column,
            // so callers must test for null. Otherwise it returns this column's entries ordered by
            // FilterCriteria.
            if (ColumnValue.RecycleBinFilterList == null || ColumnValue.RecycleBinFilterList.Count <= 0)
                return null;

            var result = from n in ColumnValue.RecycleBinFilterList
                         where n.ColumnName == columnName
                         select n;

            if (!result.Any())
                return null;

            return result.OrderBy(n => n.FilterCriteria).ToList();

        }

        /// <summary>
        /// Handles every click routed from the menu built by ShowFilterMenu. item.IsChecked is read
        /// as the item's state after the click, and that state decides whether the entry is added
        /// or removed.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void filterMenu_Clicked(object sender, RoutedEventArgs e)
        {
         
            try
            {
                // Only clicks whose original source is a MenuItem are processed; any other click
                // does nothing.
                if (e.OriginalSource != null && e.OriginalSource is MenuItem)
                {
                    var item = e.OriginalSource as MenuItem;

                    // The column key comes from the parent menu's Tag. An item with no
                    // PFXContextMenu parent, or a menu without a key, returns without changing
                    // anything.
                    var parent = item.Parent as PFXContextMenu;

                    if (parent == null || parent.Tag == null)
                        return;
                    string column;
                    // For the calendar item the criterion is the selected date as text in the
                    // current culture. For every other item it is the header text, which for the
                    // resource-driven menus is the localized label.
                    if(item.Header is MonthCalendar)
                    {
                       
                        column = Convert.ToString((item.Header as MonthCalendar).SelectedDate, CultureInfo.CurrentCulture);
                    }
                    else
                    {
                        column = Convert.ToString(item.Header, CultureInfo.CurrentCulture);
                    }
                  
                    // Passes the column key from the menu Tag, the criterion text, the item tag
                    // (the string form of a null Tag for size items) and the checked state after
                    // the click.
                    AddorRemoveFilterCollection(Convert.ToString(parent.Tag, CultureInfo.CurrentCulture), column, Convert.ToString(item.Tag, CultureInfo.CurrentCulture), item.IsChecked);
                    // Cleared right after use, so that a later plain uncheck of the calendar item
                    // removes the date instead of adding it back.
                    _isCalendarValueChanged = false;
                    // The result is recomputed from the full row list every time, so removing a
                    // tick widens the result again.
                    var bindingList = GetFilterResultList();

                    // A null result is replaced by an empty list, so subscribers always receive a
                    // list object.
                    if (bindingList == null)
                        bindingList = new BindingList<RecycleBin>();

                    if (ReBindRecycleBinList != null)
                        ReBindRecycleBinList.Invoke(this, new DataEventArgs<BindingList<RecycleBin>>(bindingList));
                   
                }
            }
            catch (Exception ex)
            {
                // Any exception raised while recording the tick or filtering is passed to
                // ExceptionHelper.DisplayErrorMessage with the Central_Title resource and the
                // exception text, instead of leaving the event handler.
                ExceptionHelper.DisplayErrorMessage(Central.Central_Title, ex.Message);
            }
        }

        /// <summary>
        /// Replaces the source rows, applies whatever filters are still recorded in the static
        /// list, and raises ReBindRecycleBinList with the result.
        /// </summary>
        public void ReBindFilteredList(List<RecycleBin> recycleBinList)
        {
            // Null or empty input becomes an empty list, so ToBindingList always receives a list.
            if (recycleBinList == null || recycleBinList.Count <= 0)
                recycleBinList = new List<RecycleBin>();

            RecycleBinResultList = recycleBinList.ToBindingList();
            BindingList<RecycleBin> filteredMatterList = null;
            // With no filters recorded, the new rows go out unfiltered and in the order given.
            // With filters, GetFilterResultList filters them and also sorts them by name.
            if (ColumnValue.RecycleBinFilterList == null || ColumnValue.RecycleBinFilterList.Count <= 0)
                filteredMatterList = RecycleBinResultList;
            else
                filteredMatterList = GetFilterResultList();
            if (ReBindRecycleBinList != null)
                ReBindRecycleBinList.Invoke(this, new DataEventArgs<BindingList<RecycleBin>>(filteredMatterList));

        }

        /// <summary>
        /// Builds one predicate per column from that column's criteria, applies all of them in turn
        /// and sorts the remaining rows by Name. Example: ticks for A-H and Q-Z on Name and for one
        /// Class value give (A-H or Q-Z) and ClassName == value. A row passes only if both parts
        /// hold.
        /// </summary>
        public BindingList<RecycleBin> GetFilterResultList()
        {
            // Comma-separated record of the columns that have already received their first
            // criterion. It decides between And, for the first criterion, and Or, for each later
            // one.
            var columns = string.Empty;

            // With no filters, the unfiltered list itself is returned, not a copy.
            if (ColumnValue.RecycleBinFilterList == null || ColumnValue.RecycleBinFilterList.Count <= 0)
                return RecycleBinResultList;

            // Sorting by ColumnName keeps each column's entries together. Within a column, the
            // order does not change the ORed result.
            var list = ColumnValue.RecycleBinFilterList.OrderBy(n => n.ColumnName).ThenBy(nn => nn.FilterCriteria).ToList();

            // Every predicate starts as always-true, so a column with no criteria lets every row
            // through. And on the first criterion leaves only that criterion, and later ones are
            // ORed onto it. Example: True And A-H gives A-H; adding Or Q-Z then gives A-H or Q-Z.
            Expression<Func<RecycleBin, bool>> chkFileNameBetween0to9AtoH = PredicateBuilder.True<RecycleBin>();
            Expression<Func<RecycleBin, bool>> chkEntityName = PredicateBuilder.True<RecycleBin>();
            Expression<Func<RecycleBin, bool>> chkOriginalLocation = PredicateBuilder.True<RecycleBin>();
            Expression<Func<RecycleBin, bool>> chkDeletedBy = PredicateBuilder.True<RecycleBin>();
            Expression<Func<RecycleBin, bool>> chkDateDeleted = PredicateBuilder.True<RecycleBin>();
            Expression<Func<RecycleBin, bool>> chkFileSizeBetween0KBAndKB = PredicateBuilder.True<RecycleBin>();
            Expression<Func<RecycleBin, bool>> chkType = PredicateBuilder.True<RecycleBin>();
            Expression<Func<RecycleBin, bool>> chkDateModified = PredicateBuilder.True<RecycleBin>();
            Expression<Func<RecycleBin, bool>> chkClass = PredicateBuilder.True<RecycleBin>();
            Expression<Func<RecycleBin, bool>> chkSubclass = PredicateBuilder.True<RecycleBin>();
            Expression<Func<RecycleBin, bool>> chkFileType = PredicateBuilder.True<RecycleBin>();
            Expression<Func<RecycleBin, bool>> chkDateCreated = PredicateBuilder.True<RecycleBin>();
            Expression<Func<RecycleBin, bool>> chkAssociatedPartner = PredicateBuilder.True<RecycleBin>();
            Expression<Func<RecycleBin, bool>> chkStorageArea = PredicateBuilder.True<RecycleBin>();
            
            foreach (var item in list)
            {
                // value and tag are declared inside the loop, so each lambda below captures this
                // iteration's values rather than those of the last iteration.
                var value = item.FilterCriteria;
                var tag = item.TagValue;
                if (RecycleBinContextMenu.FileName == item.ColumnName)
                {

                    // Each bucket tests the lower-cased first character of Name against the
                    // Branding resource string for that option. The result is ORed onto the
                    // criteria already seen for this column.
                    if (columns.Contains("FileName,"))
                    {
                        if (value == Common.MenuItem_AtoH)
                            chkFileNameBetween0to9AtoH = chkFileNameBetween0to9AtoH.Or(e => Branding.MenuItem_abcdefgh.Contains(e.Name.Substring(0, 1).ToLower()));
                        else if (value == Common.MenuItem_ItoP)
                            chkFileNameBetween0to9AtoH = chkFileNameBetween0to9AtoH.Or(
                                e => Branding.MenuItem_ijklmnop.Contains(e.Name.Substring(0, 1).ToLower()));
                        else if (value == Common.MenuItem_QtoZ)
                            chkFileNameBetween0to9AtoH = chkFileNameBetween0to9AtoH.Or(
                                e => Branding.MenuItem_qrstuvwxyz.Contains(e.Name.Substring(0, 1).ToLower()));
                        else if (value == Common.MenuItem_0to9)
                            chkFileNameBetween0to9AtoH = chkFileNameBetween0to9AtoH.Or(
                                e => Branding.MenuItem_0123456789.Contains(e.Name.Substring(0, 1).ToLower()));
                    }
                    else
                    {
                        // First FileName criterion. And onto the always-true start makes it the
                        // only condition so far.
                        columns += "FileName,";
                        if (value == Common.MenuItem_AtoH)
                            chkFileNameBetween0to9AtoH = chkFileNameBetween0to9AtoH.And(e => Branding.MenuItem_abcdefgh.Contains(e.Name.Substring(0, 1).ToLower()));
                        else if (value == Common.MenuItem_ItoP)
                            chkFileNameBetween0to9AtoH = chkFileNameBetween0to9AtoH.And(e => Branding.MenuItem_ijklmnop.Contains(e.Name.Substring(0, 1).ToLower()));
                        else if (value == Common.MenuItem_QtoZ)
                            chkFileNameBetween0to9AtoH = chkFileNameBetween0to9AtoH.And(e => Branding.MenuItem_qrstuvwxyz.Contains(e.Name.Substring(0, 1).ToLower()));
                        else if (value == Common.MenuItem_0to9)
                            chkFileNameBetween0to9AtoH = chkFileNameBetween0to9AtoH.And(e => Branding.MenuItem_0123456789.Contains(e.Name.Substring(0, 1).ToLower()));
                    }
                }
                else if (RecycleBinContextMenu.EntityName == item.ColumnName)
                {
                    // Same first-And-then-Or pattern as FileName, comparing EntityName exactly
                    // with the stored text.
                    if (columns.Contains("EntityName,"))
                    {
                        chkEntityName = chkEntityName.Or(e => e.EntityName == value);
                    }
                    else
                    {
                        columns += "EntityName,";
                        chkEntityName = chkEntityName.And(e => e.EntityName == value);
                    }
                }
                else if (RecycleBinContextMenu.OriginalLocation == item.ColumnName)
                {
                    // OriginalLocation follows the same pattern, using an exact comparison with
                    // the stored text.
                    if (columns.Contains("OriginalLocation,"))
                    {
                        chkOriginalLocation = chkOriginalLocation.Or(e => e.OriginalLocation == value);
                    }
                    else
                    {
                        columns += "OriginalLocation,";
                        chkOriginalLocation = chkOriginalLocation.And(e => e.OriginalLocation == value);
                    }
                }
                else if (RecycleBinContextMenu.DeletedBy == item.ColumnName)
                {
                    // The tracking key is "DeletedBy," while the stored column name is "UserID";
                    // the key only has to differ from the other keys in columns. The predicate
                    // turns UserID into text and compares it with the value listed in the menu.
                    if (columns.Contains("DeletedBy,"))
                    {
                        chkDeletedBy = chkDeletedBy.Or(e => Convert.ToString(e.UserID) == value);
                    }
                    else
                    {
                        columns += "DeletedBy,";
                        chkDeletedBy = chkDeletedBy.And(e => Convert.ToString(e.UserID) == value); 
                    }
                }
                else if (RecycleBinContextMenu.DateDeleted == item.ColumnName)
                {
                    // Each entry adds only the predicate whose condition it meets. The calendar
                    // case needs tag -1 and a non-empty date string, and the other cases each need
                    // an exact bucket label.
                    if (columns.Contains("DateDeleted,"))
                    {
                        if (tag == "-1" && !string.IsNullOrEmpty(value))
                        {
                            // DateTime.Parse uses the current culture, which matches how
                            // filterMenu_Clicked wrote the date. Both sides compare local calendar
                            // dates with the time of day removed.
                            chkDateDeleted = chkDateDeleted.Or(e =>(e.DateDeleted.ToLocalTime().Date == DateTime.Parse(value).Date));
                        }

                        if (value == Common.MenuItem_Today)
                        {
                            // DateTime.Now is read each time the compiled predicate runs on a row,
                            // not when the filter is built.
                            chkDateDeleted = chkDateDeleted.Or(e => e.DateDeleted.ToLocalTime().Date == DateTime.Now.Date);
                        }
                        if (value == Common.MenuItem_YesterDay)
                        {
                            chkDateDeleted = chkDateDeleted.Or(e => e.DateDeleted.ToLocalTime().Date == DateTime.Now.AddDays(-1).Date);
                        }
                        if (value == Common.MenuItem_EarlierThisWeek)
                        {
                            // The week starts on Sunday because DayOfWeek.Sunday is 0. On a
                            // Wednesday (3) the range runs from three days ago, Sunday, up to but
                            // not including tomorrow, so today is included.
                            chkDateDeleted = chkDateDeleted.Or(e => (e.DateDeleted.ToLocalTime().Date >= DateTime.Now.Date.AddDays(-(int)DateTime.Now.DayOfWeek)) && e.DateDeleted.ToLocalTime().Date < DateTime.Now.Date.AddDays(1));
                        }
                        if (value == Common.MenuItem_Lastweek)
                        {
                            // Compares a midnight date with Now minus seven days, time of day
                            // included. On Wednesday at 15:00 the lower bound is last Wednesday at
                            // 15:00, so dates from last Thursday through yesterday pass.
                            chkDateDeleted = chkDateDeleted.Or(e => (e.DateDeleted.ToLocalTime().Date < DateTime.Now.Date) && (e.DateDeleted.ToLocalTime().Date > DateTime.Now.AddDays(-7)));
                        }
                        if (value == Common.MenuItem_Earlierthisyear)
                        {
                            // Keeps dates after 1 January (the strict > leaves that day out) and
                            // before the Sunday of the previous week. On a Wednesday the upper
                            // bound is today minus 3 minus 7, that is, ten days ago.
                            chkDateDeleted = chkDateDeleted.Or(e => (e.DateDeleted.ToLocalTime().Date > new DateTime(DateTime.Now.Year, 1, 1)) && (e.DateDeleted.ToLocalTime().Date < DateTime.Now.Date.AddDays(-(int)DateTime.Now.DayOfWeek + -7)));
                        }
                        if (value == Common.menuItem_ALongTimeAgo)
                        {
                            // Strictly before the moment exactly one year ago.
                            chkDateDeleted = chkDateDeleted.Or(e => e.DateDeleted.ToLocalTime().Date < DateTime.Now.AddYears(-1));
                        }
                    }
                    else
                    {
                        // First DateDeleted criterion: the same checks as above, joined with And
                        // onto the always-true start.
                        columns += "DateDeleted,";
                        if (tag == "-1" && !string.IsNullOrEmpty(value))
                        {
                            chkDateDeleted = chkDateDeleted.And(e => e.DateDeleted.ToLocalTime().Date == DateTime.Parse(value).Date);
                        }

                        if (value == Common.MenuItem_Today)
                        {
                            chkDateDeleted = chkDateDeleted.And(e => e.DateDeleted.ToLocalTime().Date == DateTime.Now.Date);
                        }
                        if (value == Common.MenuItem_YesterDay)
                        {
                            chkDateDeleted = chkDateDeleted.And(e => e.DateDeleted.ToLocalTime().Date == DateTime.Now.AddDays(-1).Date);
                        }
                        if (value == Common.MenuItem_EarlierThisWeek)
                        {
                            chkDateDeleted = chkDateDeleted.And(e => (e.DateDeleted.ToLocalTime().Date >= DateTime.Now.Date.AddDays(-(int)DateTime.Now.DayOfWeek)) && e.DateDeleted.ToLocalTime().Date < DateTime.Now.Date.AddDays(1));
                        }
                        if (value == Common.MenuItem_Lastweek)
                        {
                            chkDateDeleted = chkDateDeleted.And(e => (e.DateDeleted.ToLocalTime().Date < DateTime.Now.Date) && (e.DateDeleted.ToLocalTime().Date > DateTime.Now.AddDays(-7)));
                        }
                        if (value == Common.MenuItem_Earlierthisyear)
                        {
                            chkDateDeleted = chkDateDeleted.And(e => (e.DateDeleted.ToLocalTime().Date > new DateTime(DateTime.Now.Year, 1, 1)) && (e.DateDeleted.ToLocalTime().Date < DateTime.Now.Date.AddDays(-(int)DateTime.Now.DayOfWeek + -7)));
                        }
                        if (value == Common.menuItem_ALongTimeAgo)
                        {
                            chkDateDeleted = chkDateDeleted.And(e => e.DateDeleted.ToLocalTime().Date < DateTime.Now.AddYears(-1));
                        }
                    }
                }
                else if (RecycleBinContextMenu.Size == item.ColumnName)
                {
                    // The bounds pair each label with Size counted in kilobytes: 1024 is 1 MB,
                    // 16384 is 16 × 1024, 131072 is 128 × 1024 and 1048576 is 1024 × 1024. Each
                    // bounded range includes its lower bound and excludes its upper one.
                    if (columns.Contains("Size,"))
                    {
                        if (value == Common.MenuItem_0to10KB)
                            chkFileSizeBetween0KBAndKB = chkFileSizeBetween0KBAndKB.Or(e => e.Size >= 0 && e.Size < 10);
                        else if (value == Common.MenuItem_10KBto100KB)
                            chkFileSizeBetween0KBAndKB = chkFileSizeBetween0KBAndKB.Or(e => e.Size >= 10 && e.Size < 100);
                        else if (value == Common.MenuItem_100KBto1MB)
                            chkFileSizeBetween0KBAndKB = chkFileSizeBetween0KBAndKB.Or(e => (e.Size >= 100 && e.Size < 1024));
                        else if (value == Common.MenuItem_1MBto16MB)
                            chkFileSizeBetween0KBAndKB = chkFileSizeBetween0KBAndKB.Or(e => (e.Size >= 1024 && e.Size < 16384));
                        else if (value == Common.MenuItem_16MBto128MB)
                            chkFileSizeBetween0KBAndKB = chkFileSizeBetween0KBAndKB.Or(e => (e.Size >= 16384 && e.Size < 131072));
                        else if (value == Common.MenuItem_128MBto1GB)
                            chkFileSizeBetween0KBAndKB = chkFileSizeBetween0KBAndKB.Or(e => (e.Size >= 131072 && e.Size < 1048576));
                        else if (value == Common.MenuItem_greater1GB)
                            chkFileSizeBetween0KBAndKB = chkFileSizeBetween0KBAndKB.Or(e => (e.Size > 1048576));
                    }
                    else
                    {
                        // First Size criterion. The same bucket bounds are joined with And so that
                        // later buckets for this column can be ORed on.
                        columns += "Size,";
                        if (value == Common.MenuItem_0to10KB)
                            chkFileSizeBetween0KBAndKB = chkFileSizeBetween0KBAndKB.And(e => e.Size >= 0 && e.Size < 10);
                        else if (value == Common.MenuItem_10KBto100KB)
                            chkFileSizeBetween0KBAndKB = chkFileSizeBetween0KBAndKB.And(e => e.Size >= 10 && e.Size < 100);
                        else if (value == Common.MenuItem_100KBto1MB)
                            chkFileSizeBetween0KBAndKB = chkFileSizeBetween0KBAndKB.And(e => e.Size >= 100 && e.Size < 1024);
                        else if (value == Common.MenuItem_1MBto16MB)
                            chkFileSizeBetween0KBAndKB = chkFileSizeBetween0KBAndKB.And(e => e.Size >= 1024 && e.Size < 16384);
                        else if (value == Common.MenuItem_16MBto128MB)
                            chkFileSizeBetween0KBAndKB = chkFileSizeBetween0KBAndKB.And(e => e.Size >= 16384 && e.Size < 131072);
                        else if (value == Common.MenuItem_128MBto1GB)
                            chkFileSizeBetween0KBAndKB = chkFileSizeBetween0KBAndKB.And(e => e.Size >= 131072 && e.Size < 1048576);
                        else if (value == Common.MenuItem_greater1GB)
                            chkFileSizeBetween0KBAndKB = chkFileSizeBetween0KBAndKB.And(e => e.Size > 1048576);
                    }
                    
                }
                else if (RecycleBinContextMenu.Type== item.ColumnName)
                {
                    // Prefixing a comma makes the test match the whole key "Type,". A plain
                    // Contains would also match inside "DocumentType," once a document-type
                    // criterion had been seen.
                    if (("," + columns).Contains(",Type,"))
                    {
                        // Type values are compared after GetFileType, the same mapping the Type
                        // menu shows.
                        chkType = chkType.Or(e => RecycleBinContextMenu.GetFileType(e.Type) == value);
                    }
                    else
                    {
                        columns += "Type,";
                        chkType = chkType.And(e => RecycleBinContextMenu.GetFileType(e.Type) == value);  
                    }
                }
                else if (RecycleBinContextMenu.DateModified == item.ColumnName)
                {
                    // Same calendar and bucket logic as DateDeleted, applied to DateModified.
                    if (columns.Contains("DateModified,"))
                    {
                        if (tag == "-1" && !string.IsNullOrEmpty(value))
                        {
                            chkDateModified = chkDateModified.Or(e => (e.DateModified.ToLocalTime().Date == DateTime.Parse(value).Date));
                        }

                        if (value == Common.MenuItem_Today)
                        {
                            chkDateModified = chkDateModified.Or(e => e.DateModified.ToLocalTime().Date == DateTime.Now.Date);
                        }
                        if (value == Common.MenuItem_YesterDay)
                        {
                            chkDateModified = chkDateModified.Or(e => e.DateModified.ToLocalTime().Date == DateTime.Now.AddDays(-1).Date);
                        }
                        if (value == Common.MenuItem_EarlierThisWeek)
                        {
                            chkDateModified = chkDateModified.Or(e => (e.DateModified.ToLocalTime().Date >= DateTime.Now.Date.AddDays(-(int)DateTime.Now.DayOfWeek)) && e.DateModified.ToLocalTime().Date < DateTime.Now.Date.AddDays(1));
                        }
                        if (value == Common.MenuItem_Lastweek)
                        {
                            chkDateModified = chkDateModified.Or(e => (e.DateModified.ToLocalTime().Date < DateTime.Now.Date) && (e.DateModified.ToLocalTime().Date > DateTime.Now.AddDays(-7)));
                        }
                        if (value == Common.MenuItem_Earlierthisyear)
                        {
                            chkDateModified = chkDateModified.Or(e => (e.DateModified.ToLocalTime().Date > new DateTime(DateTime.Now.Year, 1, 1)) && (e.DateModified.ToLocalTime().Date < DateTime.Now.Date.AddDays(-(int)DateTime.Now.DayOfWeek + -7)));
                        }
                        if (value == Common.menuItem_ALongTimeAgo)
                        {
                            chkDateModified = chkDateModified.Or(e => e.DateModified.ToLocalTime().Date < DateTime.Now.AddYears(-1));
                        }
                    }
                    else
                    {
                        columns += "DateModified,";
                        if (tag == "-1" && !string.IsNullOrEmpty(value))
                        {
                            chkDateModified = chkDateModified.And(e => e.DateModified.ToLocalTime().Date == DateTime.Parse(value).Date);
                        }

                        if (value == Common.MenuItem_Today)
                        {
                            chkDateModified = chkDateModified.And(e => e.DateModified.ToLocalTime().Date == DateTime.Now.Date);
                        }
                        if (value == Common.MenuItem_YesterDay)
                        {
                            chkDateModified = chkDateModified.And(e => e.DateModified.ToLocalTime().Date == DateTime.Now.AddDays(-1).Date);
                        }
                        if (value == Common.MenuItem_EarlierThisWeek)
                        {
                            chkDateModified = chkDateModified.And(e => (e.DateModified.ToLocalTime().Date >= DateTime.Now.Date.AddDays(-(int)DateTime.Now.DayOfWeek)) && e.DateModified.ToLocalTime().Date < DateTime.Now.Date.AddDays(1));
                        }
                        if (value == Common.MenuItem_Lastweek)
                        {
                            chkDateModified = chkDateModified.And(e => (e.DateModified.ToLocalTime().Date < DateTime.Now.Date) && (e.DateModified.ToLocalTime().Date > DateTime.Now.AddDays(-7)));
                        }
                        if (value == Common.MenuItem_Earlierthisyear)
                        {
                            chkDateModified = chkDateModified.And(e => (e.DateModified.ToLocalTime().Date > new DateTime(DateTime.Now.Year, 1, 1)) && (e.DateModified.ToLocalTime().Date < DateTime.Now.Date.AddDays(-(int)DateTime.Now.DayOfWeek + -7)));
                        }
                        if (value == Common.menuItem_ALongTimeAgo)
                        {
                            chkDateModified = chkDateModified.And(e => e.DateModified.ToLocalTime().Date < DateTime.Now.AddYears(-1));
                        }
                    }                   
                }
                else if (RecycleBinContextMenu.Class == item.ColumnName)
                {
                    // "Class," cannot match inside "Subclass," because string.Contains is
                    // case-sensitive and that key has a lower-case c.
                    if (columns.Contains("Class,"))
                    {
                        chkClass = chkClass.Or(e => e.ClassName == value);
                    }
                    else
                    {
                        columns += "Class,";
                        chkClass = chkClass.And(e => e.ClassName == value);
                    }
                }
                else if (RecycleBinContextMenu.Subclass == item.ColumnName)
                {
                    if (columns.Contains("Subclass,"))
                    {
                        // Later Subclass criteria are ORed, so any of the chosen subclass names
                        // lets a row through.
                        chkSubclass = chkSubclass.Or(e => e.SubclassName == value);
                    }
                    else
                    {
                        columns += "Subclass,";
                        chkSubclass = chkSubclass.And(e => e.SubclassName == value);
                    }
                }
                else if (RecycleBinContextMenu.AssociatedPartner == item.ColumnName)
                {
                    // AssociatedPartner is compared as stored, just as the menu lists it without
                    // conversion.
                    if (columns.Contains("AssociatedPartner,"))
                    {
                        chkAssociatedPartner = chkAssociatedPartner.Or(e => e.AssociatedPartner == value);
                    }
                    else
                    {
                        columns += "AssociatedPartner,";
                        chkAssociatedPartner = chkAssociatedPartner.And(e => e.AssociatedPartner == value);
                    }
                }
                else if (RecycleBinContextMenu.StorageArea == item.ColumnName)
                {
                    if (columns.Contains("StorageArea,"))
                    {
                        // Storage areas are compared by type name, as listed in the menu, not by
                        // their raw value.
                        chkStorageArea = chkStorageArea.Or(e => ServiceHelper.GetStorageAreaTypeName(e.StorageArea) == value);
                    }
                    else
                    {
                        columns += "StorageArea,";
                        chkStorageArea = chkStorageArea.And(e => ServiceHelper.GetStorageAreaTypeName(e.StorageArea) == value);
                    }
                }
                else if (RecycleBinContextMenu.DocumentType == item.ColumnName)
                {
                    // The tracking key is "DocumentType," although the stored column name is
                    // "FileTypeName"; the comparison uses FileTypeName directly.
                    if (columns.Contains("DocumentType,"))
                    {
                        chkFileType = chkFileType.Or(e => e.FileTypeName == value);
                    }
                    else
                    {
                        columns += "DocumentType,";
                        chkFileType = chkFileType.And(e => e.FileTypeName == value);
                    }
                }
                else if (RecycleBinContextMenu.DateCreated == item.ColumnName)
                {
                    // Same calendar and bucket logic for DateCreated.
                    if (columns.Contains("DateCreated,"))
                    {
                        if (tag == "-1" && !string.IsNullOrEmpty(value))
                        {
                            chkDateCreated = chkDateCreated.Or(e => (e.DateCreated.ToLocalTime().Date == DateTime.Parse(value).Date));
                        }
                        if (value == Common.MenuItem_Today)
                        {
                            chkDateCreated = chkDateCreated.Or(e => e.DateCreated.ToLocalTime().Date == DateTime.Now.Date);
                        }
                        if (value == Common.MenuItem_YesterDay)
                        {
                            chkDateCreated = chkDateCreated.Or(e => e.DateCreated.ToLocalTime().Date == DateTime.Now.AddDays(-1).Date);
                        }
                        if (value == Common.MenuItem_EarlierThisWeek)
                        {
                            chkDateCreated = chkDateCreated.Or(e => (e.DateCreated.ToLocalTime().Date >= DateTime.Now.Date.AddDays(-(int)DateTime.Now.DayOfWeek)) && e.DateCreated.ToLocalTime().Date < DateTime.Now.Date.AddDays(1));
                        }
                        if (value == Common.MenuItem_Lastweek)
                        {
                            chkDateCreated = chkDateCreated.Or(e => (e.DateCreated.ToLocalTime().Date < DateTime.Now.Date) && (e.DateCreated.ToLocalTime().Date > DateTime.Now.AddDays(-7)));
                        }
                        if (value == Common.MenuItem_Earlierthisyear)
                        {
                            chkDateCreated = chkDateCreated.Or(e => (e.DateCreated.ToLocalTime().Date > new DateTime(DateTime.Now.Year, 1, 1)) && (e.DateCreated.ToLocalTime().Date < DateTime.Now.Date.AddDays(-(int)DateTime.Now.DayOfWeek + -7)));
                        }
                        if (value == Common.menuItem_ALongTimeAgo)
                        {
                            chkDateCreated = chkDateCreated.Or(e => e.DateCreated.ToLocalTime().Date < DateTime.Now.AddYears(-1));
                        }
                    }
                    else
                    {
                        columns += "DateCreated,";
                        if (tag == "-1" && !string.IsNullOrEmpty(value))
                        {
                            chkDateCreated = chkDateCreated.And(e => e.DateCreated.ToLocalTime().Date == DateTime.Parse(value).Date);
                        }
                        if (value == Common.MenuItem_Today)
                        {
                            chkDateCreated = chkDateCreated.And(e => e.DateCreated.ToLocalTime().Date == DateTime.Now.Date);
                        }
                        if (value == Common.MenuItem_YesterDay)
                        {
                            chkDateCreated = chkDateCreated.And(e => e.DateCreated.ToLocalTime().Date == DateTime.Now.AddDays(-1).Date);
                        }
                        if (value == Common.MenuItem_EarlierThisWeek)
                        {
                            chkDateCreated = chkDateCreated.And(e => (e.DateCreated.ToLocalTime().Date >= DateTime.Now.Date.AddDays(-(int)DateTime.Now.DayOfWeek)) && e.DateCreated.ToLocalTime().Date < DateTime.Now.Date.AddDays(1));
                        }
                        if (value == Common.MenuItem_Lastweek)
                        {
                            chkDateCreated = chkDateCreated.And(e => (e.DateCreated.ToLocalTime().Date < DateTime.Now.Date) && (e.DateCreated.ToLocalTime().Date > DateTime.Now.AddDays(-7)));
                        }
                        if (value == Common.MenuItem_Earlierthisyear)
                        {
                            chkDateCreated = chkDateCreated.And(e => (e.DateCreated.ToLocalTime().Date > new DateTime(DateTime.Now.Year, 1, 1)) && (e.DateCreated.ToLocalTime().Date < DateTime.Now.Date.AddDays(-(int)DateTime.Now.DayOfWeek + -7)));
                        }
                        if (value == Common.menuItem_ALongTimeAgo)
                        {
                            chkDateCreated = chkDateCreated.And(e => e.DateCreated.ToLocalTime().Date < DateTime.Now.AddYears(-1));
                        }
                    }
                }
            }

            // Each compiled predicate filters in turn, which ANDs the columns together. The
            // remaining rows are then ordered by Name and copied into a new BindingList, so the
            // source list keeps its contents and order.
            var filteredMatterList = from n in RecycleBinResultList.Where(chkFileNameBetween0to9AtoH.Compile())
                                                                               .Where(chkEntityName.Compile())
                                                                               .Where(chkOriginalLocation.Compile())
                                                                               .Where(chkDeletedBy.Compile())
                                                                               .Where(chkDateDeleted.Compile())
                                                                               .Where(chkFileSizeBetween0KBAndKB.Compile())
                                                                               .Where(chkType.Compile())
                                                                               .Where(chkDateModified.Compile())
                                                                               .Where(chkClass.Compile())
                                                                               .Where(chkSubclass.Compile())
                                                                               .Where(chkFileType.Compile())
                                                                               .Where(chkDateCreated.Compile())
                                                                               .Where(chkAssociatedPartner.Compile())
                                                                               .Where(chkStorageArea.Compile())

                                     orderby n.Name
                                     select n;


            return filteredMatterList.ToBindingList();
        }

        /// <summary>
        /// Keeps the static filter list in step with one tick: a check adds an entry and an uncheck
        /// removes the matching one. Date columns match entries by tag, so a bucket or the calendar
        /// is found whatever its text. Other columns match by criterion text.
        /// </summary>
        private void AddorRemoveFilterCollection(string columnName, string selectedVal, string itemTag, bool isChecked)
        {

            // Created on first use, so the first tick in any menu sets up the shared list.
            if (ColumnValue.RecycleBinFilterList == null)
                ColumnValue.RecycleBinFilterList = new List<FilterData>();

            // The entry is built for both paths. On uncheck it only serves as the key for
            // matching, except when a changed calendar date is added back.
            var fileData = new FilterData { ColumnName = columnName, TagValue = itemTag, FilterCriteria = selectedVal };

            if (isChecked)
            {
                // A calendar check without a selected date adds nothing, so an empty date never
                // reaches DateTime.Parse in the filter. All three date columns take this path.
                if (DateModified == columnName || DateDeleted == columnName || DateCreated == columnName)
                {
                    // A calendar check without a date adds nothing, so an empty criterion never
                    // reaches DateTime.Parse in the filter.
                    if (fileData.TagValue == "-1" && string.IsNullOrEmpty(fileData.FilterCriteria))
                        return;
                    ColumnValue.RecycleBinFilterList.Add(fileData);
                }
                else
                {
                    ColumnValue.RecycleBinFilterList.Add(fileData);
                }
            }
            else
            {
                if (DateModified == columnName || DateDeleted == columnName || DateCreated == columnName)
                {
                    // Find yields null when no entry matches, and Remove then finds nothing to
                    // remove.
                    var matchedfilter = ColumnValue.RecycleBinFilterList.Find(filter => (filter.ColumnName == fileData.ColumnName && filter.TagValue == fileData.TagValue));
                    ColumnValue.RecycleBinFilterList.Remove(matchedfilter);
                    // Unchecking the calendar item after picking a new date swaps the stored date:
                    // the old entry was just removed and the new date is added, so the calendar
                    // filter stays active. Without a preceding calendar mouse-up, the uncheck only
                    // removes the entry.
                    if (itemTag == "-1" && !string.IsNullOrEmpty(selectedVal) && _isCalendarValueChanged)
                        ColumnValue.RecycleBinFilterList.Add(fileData);
                }
                else
                {
                    // Non-date entries are matched by column and criterion text, and the first
                    // matching entry is removed.
                    ColumnValue.RecycleBinFilterList.Remove(ColumnValue.RecycleBinFilterList.Find(filter => (filter.ColumnName == fileData.ColumnName && filter.FilterCriteria == fileData.FilterCriteria)));
                }
            }
        }



        #endregion
    }
}
