/*
 * Shows and edits the recycle bin auto-purge settings in a dialog. When the control loads, it gets
 * the current purge schedule and recycle bin limits from the presenter, fills the schedule, size,
 * user and staff controls from them, and colours a disk-usage bar. The radio-button handlers
 * switch among the daily, weekly, monthly and yearly panels. Save reads every control back into
 * new configuration objects and passes them to the presenter. Key presses and mouse releases set a
 * shared changed flag, which the parent window's Closing handler uses to decide whether to ask
 * about saving.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using MELRILIX.Pfx.Document.Services.AdminService;
using MELRILIX.Pfx.MDS.Service.FirmOrganizationalUnits;
using MELRILIX.Pfx.Document.Services.FileService;
using Microsoft.Practices.ObjectBuilder;
using System.ComponentModel;
using Microsoft.Practices.CompositeUI.SmartParts;
using Melrilix.ProSystemFx.Security;
using Melrilix.ProSystemFx.Security.Authorization;
using MELRILIX.Document.UI.Common.UIClasses;
using MELRILIX.CommonUIFramework.Controls;
using MELRILIX.Document.UI.Common;

namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    /// <summary>
    /// ViewForm for Recycle bin AutoPurge dialog
    /// </summary>
    [SmartPart]
    public sealed partial class RecycleBinAutoPurge : UserControl, IRecycleBinAutoPurge, IDisposable
    {
        #region Constructors
        /// <summary>
        /// ctor for RecycleBinAutoPurge
        /// </summary>
        public RecycleBinAutoPurge()
        {
            // InitializeComponent method of each view 
            // initializes all controls presented in the view.
            InitializeComponent();

            // addition of the event handlers.
            rdbtnDaily.Click += new RoutedEventHandler(rdbtnDaily_Click);
            rdbtnWeekly.Click += new RoutedEventHandler(rdbtnWeekly_Click);
            rdbtnMonthly.Click += new RoutedEventHandler(rdbtnMonthly_Click);
            rdbtnYearly.Click += new RoutedEventHandler(rdbtnYearly_Click);
            btnSave.Click += new RoutedEventHandler(btnSave_Click);
            btnCancel.Click += new RoutedEventHandler(btnCancel_Click);
            txtDayOf.KeyDown += new KeyEventHandler(txtDayOf_KeyDown);
            Loaded += new RoutedEventHandler(RecycleBinAutoPurge_Loaded);
            // The handler is kept in a field so that Loaded can attach this exact delegate to the
            // parent window and ParentWindow_Closing can later detach it.
            ParentWindowClosingHanlder = new System.ComponentModel.CancelEventHandler(ParentWindow_Closing);
            KeyDown += new KeyEventHandler(RecycleBinAutoPurge_KeyDown);
            PreviewMouseLeftButtonUp += new MouseButtonEventHandler(RecycleBinAutoPurge_PreviewMouseLeftButtonUp);
            btnHelp.Click += btnHelp_Click;
            txtDayOf.LostFocus += new RoutedEventHandler(txtDayOf_LostFocus);
            rdbtnOn.Checked += new RoutedEventHandler(rdbtnOn_Checked);
            rdbtnOn_Copy.Checked += new RoutedEventHandler(rdbtnOn_Copy_Checked);
        }
        /// <summary>
        /// Any left-button release inside the control marks the settings as changed. No check is
        /// made that a value really differs, so a simple click on a label is enough.
        /// </summary>
        private void RecycleBinAutoPurge_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The preview event runs before the button's Click, while Cancel still reports itself
            // pressed. Releasing the mouse on Cancel therefore does not mark the dialog dirty, and
            // closing through Cancel does not prompt.
            if (!btnCancel.IsPressed)
            {
                hasChanged = true;
            }
        }

        /// <summary>
        /// Warns, without blocking, when the monthly day-of-month option is given a day that not
        /// every month has.
        /// </summary>
        private void txtDayOf_LostFocus(object sender, RoutedEventArgs e)
        {
            if (rdbtnMonthly.IsChecked.Value)
            {
                if (rdbMonthDay.IsChecked.Value)
                {

                    try
                    {
                        // Only 29, 30 and 31 show the message. For example, "30" passes both tests
                        // and the text "30" is formatted into the message, while "28" or "35"
                        // shows nothing. The value is parsed twice, once for each bound.
                        if (Convert.ToInt16(txtDayOf.Text, System.Globalization.CultureInfo.CurrentCulture) > 28
                            && (Convert.ToInt16(txtDayOf.Text, System.Globalization.CultureInfo.CurrentCulture) < 32))
                        {
                            String m_strMessage = Melrilix.Document.Ui.Resources.Central.RecycleAutoPurge_Mag_InvalidMonthEvery;
                            ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.RecycleAutoPurge_Msg_Title, String.Format(System.Globalization.CultureInfo.CurrentCulture,
                                m_strMessage, txtDayOf.Text));
                        }
                    }
                    catch (FormatException) 
                    { 
                    }
                }
            }
        }
        #endregion
        #region Event Handling code
        /// <summary>
        /// Logic to handle the key down event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RecycleBinAutoPurge_KeyDown(object sender, KeyEventArgs e)
        {
            // Every key press counts as a change, including navigation keys and F1.
            hasChanged = true;
            if (e.Key == Key.F1)
            {
                // Opens the same help topic as the Help button.
                CommonHelper.ShowPfxHelp("13612");
            }
        }

        /// <summary>
        /// Logic to handle the help button click. Opens the help topic for the current form.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnHelp_Click(object sender, RoutedEventArgs e)
        {
            CommonHelper.ShowPfxHelp("13612");
        }

        /// <summary>
        /// Logic to handle the closing event to prompt user to save changes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ParentWindow_Closing(object sender, CancelEventArgs e)
        {
            // Users without edit permission are never asked to save, because they could not save
            // anyway.
            if (!hasEditPermission) return;

            // Set by btnSave_Click after a successful save, so the close it starts does not ask a
            // second time.
            if (skipClosingEvent)
                return;

            // A dialog with no recorded change closes silently.
            if (!hasChanged) return;

            // There are three choices. Yes saves first, No discards, and Cancel keeps the window
            // open.
            PFXMessageBoxResult result = ExceptionHelper.DisplayYesNoCancelMessage(Melrilix.Document.Ui.Resources.Central.RecycleAutoPurge_Msg_Title,
                Melrilix.Document.Ui.Resources.Central.RecycleAutoPurge_Msg_SavewithConfirm);


            if (result == PFXMessageBoxResult.Yes)
            {
                // After a successful save the handler detaches itself, so it is not run again for
                // this window. A failed save has already shown its message; cancelling the close
                // lets the user correct the input.
                if (SaveConfiguration())
                {
                    _parentWindow.Closing -= ParentWindowClosingHanlder;
                }
                else
                {
                    e.Cancel = true;
                }
            }
            else if (result == PFXMessageBoxResult.No)
            {
                // No lets the close go ahead without saving and removes the handler.
                _parentWindow.Closing -= ParentWindowClosingHanlder;
            }
            else
            {
                // Cancel, or any other result such as the box being dismissed, keeps the window
                // open.
                e.Cancel = true;
            }
        }

        private void txtDayOf_KeyDown(object sender, KeyEventArgs e)
        {
           
        }

        /// <summary>
        /// Logic to handle the Recycle Bin AutoPurge Loaded event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RecycleBinAutoPurge_Loaded(object sender, RoutedEventArgs e)
        {
            // Any failure stops the rest of the loading and shows a message. The controls set
            // before that point keep their values, and the ones after it keep their defaults.
            try
            {
                //Set focus
                rdbtnOn.Focus();

                //check for parent window's closing event
                if (_parentWindow == null)
                {
                    // The Closing handler is attached only the first time. Loaded can fire again
                    // if the control is re-added to the visual tree, and a second attachment would
                    // ask the save question twice.
                    _parentWindow = Window.GetWindow(this);
                    if (_parentWindow != null)
                    {
                        _parentWindow.Closing += ParentWindowClosingHanlder;
                    }
                }

                // A new presenter is created on every load, and it replaces any presenter given
                // through the Presenter setter.
                _presenter = new RecycleBinAutoPurgePresenter();
                PfxPermission permission = Melrilix.ProSystemFx.Security.Authorization.Permissions.ProSystemfxDocument.DocumentCentral.RecycleBinEdit.Instance();
                bool hasPermission = SecurityHelper.HasPermission(permission);
                // ApplyPermissions stores the flag that ParentWindow_Closing checks. Without edit
                // permission, Save is also disabled here.
                ApplyPermissions(hasPermission);
                if (!hasPermission)
                {
                    btnSave.IsEnabled = false;
                }

                //Displaying the list of users in the combobox
                BindPurgeUser();

                //Displaying the list of Staff members list in the Assigned to combobox
                BindClientResponsibleStaff();

                //Fetch the AutopurgeDetails
                oldPurgeConfigure = _presenter.GetPurgeConfig();

                //Fetch the RecyclebinDetails
                oldRecycleBinConfigure = _presenter.GetRecycleBinConfig();

                // Disk space usage is fetched only outside the OP model. The field it is stored in
                // is not read elsewhere in this control.
                if (!DocumentHelper.IsOPModel)
                {
                    //Fetch the diskspace details
                    diskSpaceUsage = _presenter.GetDiskSpaceUsage();
                }

                // The stored sizes are in bytes and are shown in megabytes. For example, a
                // UsedDiskSpace of 5,242,880 bytes gives 5 MB. Used space is rounded to two
                // decimals.
                double usedSpace = oldRecycleBinConfigure.UsedDiskSpace;
                double usedDiskSpace = Math.Round(usedSpace / (1024 * 1024),2);
                double maxDiskSpace = oldRecycleBinConfigure.MaxDiskSpace / (1024 * 1024);

                lblMb.Content = string.Format(System.Globalization.CultureInfo.CurrentCulture,
                    Melrilix.Document.Ui.Resources.Central.RecycleBin_Const_SizeCountFormat, usedDiskSpace, maxDiskSpace);
                if (usedDiskSpace != 0)
                {
                    // The bar shows used space as a percentage of the limit. For example, 5 MB
                    // used of a 10 MB limit gives 50, which is coloured green. Values over 75 and
                    // under 90 are yellow, and 90 or more is red.
                    pgbrSpace.Value = ((usedDiskSpace) / maxDiskSpace) * 100;
                    if (pgbrSpace.Value <= 75)
                    {
                        pgbrSpace.Foreground = (Brush)new BrushConverter().ConvertFromString("#FF01D328");
                    }
                    else if (pgbrSpace.Value > 75 && pgbrSpace.Value < 90)
                    {
                        pgbrSpace.Foreground = Brushes.Yellow;
                       
                    }
                    else if (pgbrSpace.Value >= 90)
                    {
                        pgbrSpace.Foreground = Brushes.Red;
                       
                    }
                }
                else
                {
                    // Nothing used leaves the bar empty and keeps its default colour.
                    pgbrSpace.Value = 0;
                }

                // The size box shows the limit in megabytes. Save multiplies it back into bytes.
                txtSize.Text = (oldRecycleBinConfigure.MaxDiskSpace / (1024 * 1024)).ToString(System.Globalization.CultureInfo.CurrentCulture);

                ////Check if autopurge is enabled or disabled
                rdbtnOn.IsChecked = oldPurgeConfigure.AutoPurgeFlg;


                // The purge options panel is shown only when auto-purge is on. It is hidden rather
                // than collapsed, so the layout keeps its space.
                if (rdbtnOn.IsChecked == true)
                {
                    grdPurgeOptions.Visibility = Visibility.Visible;
                }
                else
                {
                    grdPurgeOptions.Visibility = Visibility.Hidden;
                }


                // The stored time is formatted the same way as the combo item texts and matched
                // without regard to case. For example, 14:30 becomes "02:30 PM". If no item
                // matches, the combo keeps its current selection. More than one match throws,
                // which the general catch below reports.
                string startDate = oldPurgeConfigure.PurgeStartTime.ToString("hh:mm tt", System.Globalization.CultureInfo.CurrentCulture);
                ComboBoxItem item = cmbPurgeStart.Items.Cast<ComboBoxItem>()
                                     .Where(m => (string.Compare(m.Content.ToString(), startDate, StringComparison.CurrentCultureIgnoreCase) == 0))
                                     .SingleOrDefault();
                if (item != null)
                    cmbPurgeStart.SelectedItem = item;

                // The batch delete time is matched against cmbPurgeDelete in the same way as the
                // start time.
                string deleteDate = oldPurgeConfigure.BatchDeleteTime.ToString("hh:mm tt", System.Globalization.CultureInfo.CurrentCulture);
                ComboBoxItem itemDelete = cmbPurgeDelete.Items.Cast<ComboBoxItem>()
                                          .Where(m => (string.Compare(m.Content.ToString(), deleteDate, StringComparison.CurrentCultureIgnoreCase) == 0))
                                          .SingleOrDefault();
                if (itemDelete != null)
                    cmbPurgeDelete.SelectedItem = itemDelete;

                // SelectedValuePath is UserIntID, set in BindPurgeUser, so the stored ID selects
                // the matching user. BindPurgeUser must run first so the list exists.
                if (oldPurgeConfigure.PurgeUserIntID.HasValue)
                {
                    cmbPurgeUser.SelectedValue = oldPurgeConfigure.PurgeUserIntID.Value;
                }

                // The staff combo is matched by its Guid value path, set in
                // BindClientResponsibleStaff.
                if (oldRecycleBinConfigure.FirmClientStaffAssignmentGUID.HasValue)
                {
                    cmbClientResponsibleStaff.SelectedValue = oldRecycleBinConfigure.FirmClientStaffAssignmentGUID.Value;
                }

                // DeleteOnFull is stored as "T" or "F". Any value other than "T" leaves the box in
                // its default state.
                if (oldRecycleBinConfigure.DeleteOnFull == "T")
                {
                    this.chkDeleteOnFull.IsChecked = true;
                }

                // RecycleBin checks only user-deleted, and Expiration checks only expired. Any
                // other type checks both boxes, and Save turns both boxes back into
                // PurgeType.Both.
                if (oldPurgeConfigure.PurgeType == PurgeType.RecycleBin)
                {
                    chkUserdeleted.IsChecked = true;
                }
                else if (oldPurgeConfigure.PurgeType == PurgeType.Expiration)
                {
                    chkExpired.IsChecked = true;
                }
                else
                {
                    chkUserdeleted.IsChecked = true;
                    chkExpired.IsChecked = true;
                }

                // A missing expiry day count shows as an empty box, which Save turns back into
                // null.
                txtDays.Text = oldPurgeConfigure.ExpiryDays == null ? string.Empty : Convert.ToString(oldPurgeConfigure.ExpiryDays);

                // Exactly one of the four recurrence panels is made visible, matching the radio
                // button that the click handlers would show.
                if (oldPurgeConfigure.Recurrence == PeriodType.PeriodTypeDaily)
                {
                    grdDaily.Visibility = Visibility.Visible;

                    grdWeekly.Visibility = System.Windows.Visibility.Collapsed;
                    grdMonthly.Visibility = System.Windows.Visibility.Collapsed;
                    grdYearly.Visibility = System.Windows.Visibility.Collapsed;
                    rdbtnDaily.IsChecked = true;

                        
                    // A stored every-N-days value selects the every-N option. Otherwise the other
                    // daily option is chosen, and Save then writes null for DailyAEveryNDay.
                    if (oldPurgeConfigure.DailyAEveryNDay != null)
                    {
                        rdbEvery.IsChecked = true;
                        txtEvery.Text = Convert.ToString(oldPurgeConfigure.DailyAEveryNDay);
                    }
                    else
                    {
                        rdbtnEvery.IsChecked = true;
                    }
                }
                else if (oldPurgeConfigure.Recurrence == PeriodType.PeriodTypeWeekly)
                {

                    grdDaily.Visibility = System.Windows.Visibility.Collapsed;
                    grdWeekly.Visibility = Visibility.Visible;
                    grdMonthly.Visibility = System.Windows.Visibility.Collapsed;
                    grdYearly.Visibility = System.Windows.Visibility.Collapsed;
                    rdbtnWeekly.IsChecked = true;
                       
                    txtWeely.Text = Convert.ToString(oldPurgeConfigure.WeekEveryNDay);

                    // WeekDays is a string of at least seven '0' or '1' characters, beginning with
                    // Sunday. For example, "0100010" checks Monday and Friday. A shorter string
                    // throws, which the general catch reports. Save builds the string in the same
                    // order.
                    char[] weekDay = oldPurgeConfigure.WeekDays.ToCharArray();

                    if (weekDay[0] == '1')
                    {
                        chkSunday.IsChecked = true;
                    }
                    if (weekDay[1] == '1')
                    {
                        chkMonday.IsChecked = true;
                    }
                    if (weekDay[2] == '1')
                    {
                        chkTuesday.IsChecked = true;
                    }
                    if (weekDay[3] == '1')
                    {
                        chkWednesday.IsChecked = true;
                    }
                    if (weekDay[4] == '1')
                    {
                        chkThursday.IsChecked = true;
                    }
                    if (weekDay[5] == '1')
                    {
                        chkFriday.IsChecked = true;
                    }
                    if (weekDay[6] == '1')
                    {
                        chkSaturday.IsChecked = true;
                    }
                }
                else if (oldPurgeConfigure.Recurrence == PeriodType.PeriodTypeMonthly)
                {
                    grdDaily.Visibility = System.Windows.Visibility.Collapsed;
                    grdWeekly.Visibility = System.Windows.Visibility.Collapsed;
                    grdMonthly.Visibility = System.Windows.Visibility.Visible;
                    grdYearly.Visibility = System.Windows.Visibility.Collapsed;
                    rdbtnMonthly.IsChecked = true;
                       
                    // A stored day number selects the "day N of every M months" form. Otherwise
                    // the "Nth weekday of every M months" form is used.
                    if (oldPurgeConfigure.MonADayN != null)
                    {
                        rdbMonthDay.IsChecked = true;
                        txtDayOf.Text = Convert.ToString(oldPurgeConfigure.MonADayN);
                        txtMonthEvery.Text = Convert.ToString(oldPurgeConfigure.MonAOfEveryNMonth);
                    }
                    else
                    {
                        rdbMonthSelection.IsChecked = true;
                        // The ordinals 1 to 4 map to combo positions 0 to 3. Any other value
                        // selects position 4, which Save writes back as 5.
                        switch (oldPurgeConfigure.MonBDayN)
                        {
                            case 1:
                                {
                                    cmdDay.SelectedIndex = 0;
                                    break;
                                }
                            case 2:
                                {
                                    cmdDay.SelectedIndex = 1;
                                    break;
                                }
                            case 3:
                                {
                                    cmdDay.SelectedIndex = 2;
                                    break;
                                }
                            case 4:
                                {
                                    cmdDay.SelectedIndex = 3;
                                    break;
                                }
                            default:
                                {
                                    cmdDay.SelectedIndex = 4;
                                    break;
                                }
                        }
                        #region WeekEvery

                        // Each DaysOfWeek value has a fixed combo position from 0 to 9. Save casts
                        // the selected index straight back to DaysOfWeek, so these positions and
                        // the enum's numeric values must stay in the same order.
                        if (oldPurgeConfigure.MonBNDays == DaysOfWeek.Day)
                        {
                            cmdDay1.SelectedIndex = 0;
                        }
                        else if (oldPurgeConfigure.MonBNDays == DaysOfWeek.WeekDay)
                        {
                            cmdDay1.SelectedIndex = 1;
                        }
                        else if (oldPurgeConfigure.MonBNDays == DaysOfWeek.WeekEnd)
                        {
                            cmdDay1.SelectedIndex = 2;
                        }
                        else if (oldPurgeConfigure.MonBNDays == DaysOfWeek.Sunday)
                        {
                            cmdDay1.SelectedIndex = 3;
                        }
                        else if (oldPurgeConfigure.MonBNDays == DaysOfWeek.Monday)
                        {
                            cmdDay1.SelectedIndex = 4;
                        }
                        else if (oldPurgeConfigure.MonBNDays == DaysOfWeek.Tuesday)
                        {
                            cmdDay1.SelectedIndex = 5;
                        }
                        else if (oldPurgeConfigure.MonBNDays == DaysOfWeek.Wednesday)
                        {
                            cmdDay1.SelectedIndex = 6;
                        }
                        else if (oldPurgeConfigure.MonBNDays == DaysOfWeek.Thursday)
                        {
                            cmdDay1.SelectedIndex = 7;
                        }
                        else if (oldPurgeConfigure.MonBNDays == DaysOfWeek.Friday)
                        {
                            cmdDay1.SelectedIndex = 8;
                        }
                        else if (oldPurgeConfigure.MonBNDays == DaysOfWeek.Saturday)
                        {
                            cmdDay1.SelectedIndex = 9;
                        }
                        #endregion
                        txtMonthEveryNext.Text = Convert.ToString(oldPurgeConfigure.MonBOfEveryNMonth);
                    }
                }
                else
                {
                    // Any recurrence other than daily, weekly or monthly is shown as yearly, and
                    // Save writes PeriodType.Years for it.
                    grdDaily.Visibility = System.Windows.Visibility.Collapsed;
                    grdWeekly.Visibility = System.Windows.Visibility.Collapsed;
                    grdMonthly.Visibility = System.Windows.Visibility.Collapsed;
                    grdYearly.Visibility = Visibility.Visible;
                    rdbtnYearly.IsChecked = true;

                    // A stored day selects the "month and day" form. Otherwise the "Nth weekday of
                    // a month" form is shown.
                    if (oldPurgeConfigure.YearADayN != null)
                    {
                        chkDay2.IsChecked = true;

                        // Months 1 to 11 map to positions 0 to 10, and anything else selects
                        // position 11. Save adds one to the index, so a stored 12 comes back
                        // unchanged.
                        switch (oldPurgeConfigure.YearAMonthN)
                        {
                            case 1:
                                {
                                    cmbMonth.SelectedIndex = 0;
                                    break;
                                }
                            case 2:
                                {
                                    cmbMonth.SelectedIndex = 1;
                                    break;
                                }
                            case 3:
                                {
                                    cmbMonth.SelectedIndex = 2;
                                    break;
                                }
                            case 4:
                                {
                                    cmbMonth.SelectedIndex = 3;
                                    break;
                                }
                            case 5:
                                {
                                    cmbMonth.SelectedIndex = 4;
                                    break;
                                }
                            case 6:
                                {
                                    cmbMonth.SelectedIndex = 5;
                                    break;
                                }
                            case 7:
                                {
                                    cmbMonth.SelectedIndex = 6;
                                    break;
                                }
                            case 8:
                                {
                                    cmbMonth.SelectedIndex = 7;
                                    break;
                                }
                            case 9:
                                {
                                    cmbMonth.SelectedIndex = 8;
                                    break;
                                }
                            case 10:
                                {
                                    cmbMonth.SelectedIndex = 9;
                                    break;
                                }
                            case 11:
                                {
                                    cmbMonth.SelectedIndex = 10;
                                    break;
                                }
                            default:
                                {
                                    cmbMonth.SelectedIndex = 11;
                                    break;
                                }
                        }
                        txtYearlyEvery.Text = Convert.ToString(oldPurgeConfigure.YearADayN);
                    }
                    else
                    {
                        chkDay3.IsChecked = true;
                        // The ordinals 1 to 4 map to positions 0 to 3, and any other value selects
                        // position 4, as in the monthly form.
                        switch (oldPurgeConfigure.YearBNth)
                        {
                            case 1:
                                {
                                    cmbWeekYear.SelectedIndex = 0;
                                    break;
                                }
                            case 2:
                                {
                                    cmbWeekYear.SelectedIndex = 1;
                                    break;
                                }
                            case 3:
                                {
                                    cmbWeekYear.SelectedIndex = 2;
                                    break;
                                }
                            case 4:
                                {
                                    cmbWeekYear.SelectedIndex = 3;
                                    break;
                                }
                            default:
                                {
                                    cmbWeekYear.SelectedIndex = 4;
                                    break;
                                }
                        }
                        #region WeekEvery

                        if (oldPurgeConfigure.YearBNDays == DaysOfWeek.Day)
                        {
                            cmbdayYear.SelectedIndex = 0;
                        }
                        else if (oldPurgeConfigure.YearBNDays == DaysOfWeek.WeekDay)
                        {
                            cmbdayYear.SelectedIndex = 1;
                        }
                        else if (oldPurgeConfigure.YearBNDays == DaysOfWeek.WeekEnd)
                        {
                            cmbdayYear.SelectedIndex = 2;
                        }
                        else if (oldPurgeConfigure.YearBNDays == DaysOfWeek.Sunday)
                        {
                            cmbdayYear.SelectedIndex = 3;
                        }
                        else if (oldPurgeConfigure.YearBNDays == DaysOfWeek.Monday)
                        {
                            cmbdayYear.SelectedIndex = 4;
                        }
                        else if (oldPurgeConfigure.YearBNDays == DaysOfWeek.Tuesday)
                        {
                            cmbdayYear.SelectedIndex = 5;
                        }
                        else if (oldPurgeConfigure.YearBNDays == DaysOfWeek.Wednesday)
                        {
                            cmbdayYear.SelectedIndex = 6;
                        }
                        else if (oldPurgeConfigure.YearBNDays == DaysOfWeek.Thursday)
                        {
                            cmbdayYear.SelectedIndex = 7;
                        }
                        else if (oldPurgeConfigure.YearBNDays == DaysOfWeek.Friday)
                        {
                            cmbdayYear.SelectedIndex = 8;
                        }
                        else if (oldPurgeConfigure.YearBNDays == DaysOfWeek.Saturday)
                        {
                            cmbdayYear.SelectedIndex = 9;
                        }
                        #endregion
                        // The month is mapped the same way as YearAMonthN: 1 to 11 go to positions
                        // 0 to 10, and anything else goes to position 11.
                        switch (oldPurgeConfigure.YearBOfNMonth)
                        {
                            case 1:
                                {
                                    cmbYear.SelectedIndex = 0;
                                    break;
                                }
                            case 2:
                                {
                                    cmbYear.SelectedIndex = 1;
                                    break;
                                }
                            case 3:
                                {
                                    cmbYear.SelectedIndex = 2;
                                    break;
                                }
                            case 4:
                                {
                                    cmbYear.SelectedIndex = 3;
                                    break;
                                }
                            case 5:
                                {
                                    cmbYear.SelectedIndex = 4;
                                    break;
                                }
                            case 6:
                                {
                                    cmbYear.SelectedIndex = 5;
                                    break;
                                }
                            case 7:
                                {
                                    cmbYear.SelectedIndex = 6;
                                    break;
                                }
                            case 8:
                                {
                                    cmbYear.SelectedIndex = 7;
                                    break;
                                }
                            case 9:
                                {
                                    cmbYear.SelectedIndex = 8;
                                    break;
                                }
                            case 10:
                                {
                                    cmbYear.SelectedIndex = 9;
                                    break;
                                }
                            case 11:
                                {
                                    cmbYear.SelectedIndex = 10;
                                    break;
                                }
                            default:
                                {
                                    cmbYear.SelectedIndex = 11;
                                    break;
                                }
                        }
                    }
                }
            }
            catch (DocumentUIException ex)
            {
                // UI exceptions are passed whole to the message helper, while any other exception
                // shows only its message text.
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.RecycleAutoPurge_Msg_Title, ex);
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.RecycleAutoPurge_Msg_Title, ex.Message);
            }
        }
        /// <summary>
        /// Handles the Daily radio button.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rdbtnDaily_Click(object sender, RoutedEventArgs e)
        {
            // Only the daily panel is visible. The other panels are collapsed, so they take no
            // layout space.
            grdDaily.Visibility = System.Windows.Visibility.Visible;
            grdWeekly.Visibility = System.Windows.Visibility.Collapsed;
            grdMonthly.Visibility = System.Windows.Visibility.Collapsed;
            grdYearly.Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// Handles the weekly radio button.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rdbtnWeekly_Click(object sender, RoutedEventArgs e)
        {
            grdDaily.Visibility = System.Windows.Visibility.Collapsed;
            grdWeekly.Visibility = System.Windows.Visibility.Visible;
            grdMonthly.Visibility = System.Windows.Visibility.Collapsed;
            grdYearly.Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// Handles the Monthly radio button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rdbtnMonthly_Click(object sender, RoutedEventArgs e)
        {
            grdDaily.Visibility = System.Windows.Visibility.Collapsed;
            grdWeekly.Visibility = System.Windows.Visibility.Collapsed;
            grdMonthly.Visibility = System.Windows.Visibility.Visible;
            grdYearly.Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// Handles the yearly radio button 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rdbtnYearly_Click(object sender, RoutedEventArgs e)
        {
            grdDaily.Visibility = System.Windows.Visibility.Collapsed;
            grdWeekly.Visibility = System.Windows.Visibility.Collapsed;
            grdMonthly.Visibility = System.Windows.Visibility.Collapsed;
            grdYearly.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Logic to handle the click event of Save button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // On success, the closing prompt is suppressed before closing, because the settings
            // were just stored. On failure, the dialog stays open with the error already shown.
            if (SaveConfiguration())
            {
                skipClosingEvent = true;
                CloseAutoPurgeDialog();
            }
        }

        /// <summary>
        /// Logic to handle the click event of Cancel button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closing through the parent window still runs ParentWindow_Closing, which asks about
            // unsaved changes if any were recorded.
            CloseAutoPurgeDialog();
        }

        /// <summary>
        /// Closes dialog
        /// </summary>
        private void CloseAutoPurgeDialog()
        {
            // When the control is not hosted in a window, nothing happens.
            if (_parentWindow != null)
                _parentWindow.Close();
        }
        #endregion
        #region Internal Methods

        /// <summary>
        /// Method to bind purge users
        /// </summary>
        private void BindPurgeUser()
        {
            // The user list is loaded for the current user's firm. The first entry is pre-selected
            // until Loaded applies the stored purge user.
            UserList userList = null;

            userList = _presenter.GetPurgeUsers(DocumentHelper.GetUser().FirmIntID);
            cmbPurgeUser.ItemsSource = userList;
            cmbPurgeUser.DisplayMemberPath = "DisplayName";
            cmbPurgeUser.SelectedValuePath = "UserIntID";
            cmbPurgeUser.SelectedIndex = 0;
        }

        /// <summary>
        /// Method to bind staff members
        /// </summary>
        private void BindClientResponsibleStaff()
        {
            // The staff list is pre-selected to its first entry until Loaded applies the stored
            // assignment GUID.
            FirmClientStaffAssignmentList userList = null;

            userList = _presenter.GetFirmClientStaffAssignment();
            cmbClientResponsibleStaff.ItemsSource = userList;
            cmbClientResponsibleStaff.DisplayMemberPath = "Name";
            cmbClientResponsibleStaff.SelectedValuePath = "Guid";
            cmbClientResponsibleStaff.SelectedIndex = 0;

        }


        /// <summary>
        /// Saves the settings shown: the purge schedule through UpdatePurgeConfig and the recycle bin limits through
        /// UpdateRecycleBinConfig, the reverse of what Loaded shows. Returns false, with a message, when a number
        /// box does not hold a whole number, so the dialog stays open.
        /// </summary>
        private bool SaveConfiguration()
        {
            try
            {
                // A blank box becomes null. Other text must parse as a whole number in the current
                // culture. For example, " 30 " gives 30, while "3.5" throws FormatException and
                // "99999999999" throws OverflowException. Both are caught below.
                Func<string, int?> number = text => string.IsNullOrWhiteSpace(text) ? (int?)null : Convert.ToInt32(text.Trim(), System.Globalization.CultureInfo.CurrentCulture);
                // The selected combo text, such as "02:30 PM", is parsed back into a DateTime.
                // This relies on each time combo having a selected ComboBoxItem.
                Func<ComboBox, DateTime> time = combo => DateTime.Parse(((ComboBoxItem)combo.SelectedItem).Content.ToString(), System.Globalization.CultureInfo.CurrentCulture);
                var purgeConfigure = new PurgeConfigure
                {
                    AutoPurgeFlg = rdbtnOn.IsChecked == true,
                    PurgeType = chkUserdeleted.IsChecked == true && chkExpired.IsChecked == true ? PurgeType.Both
                        : chkExpired.IsChecked == true ? PurgeType.Expiration : PurgeType.RecycleBin,
                    ExpiryDays = number(txtDays.Text),
                    PurgeStartTime = time(cmbPurgeStart),
                    BatchDeleteTime = time(cmbPurgeDelete),
                    PurgeUserIntID = cmbPurgeUser.SelectedValue as long?
                };
                // Only the fields of the chosen recurrence and option are set. Loaded tells the
                // options apart by whether DailyAEveryNDay, MonADayN or YearADayN is null, so the
                // unused form must stay null.
                if (rdbtnDaily.IsChecked == true)
                {
                    purgeConfigure.Recurrence = PeriodType.PeriodTypeDaily;
                    purgeConfigure.DailyAEveryNDay = rdbEvery.IsChecked == true ? number(txtEvery.Text) : null;
                }
                else if (rdbtnWeekly.IsChecked == true)
                {
                    purgeConfigure.Recurrence = PeriodType.PeriodTypeWeekly;
                    purgeConfigure.WeekEveryNDay = number(txtWeely.Text);
                    // The checkboxes are written Sunday to Saturday as '1' or '0', which is the
                    // order Loaded reads. For example, Monday and Friday checked give "0100010".
                    purgeConfigure.WeekDays = string.Concat(new[] { chkSunday, chkMonday, chkTuesday, chkWednesday, chkThursday, chkFriday, chkSaturday }.Select(day => day.IsChecked == true ? '1' : '0'));
                }
                else if (rdbtnMonthly.IsChecked == true)
                {
                    purgeConfigure.Recurrence = PeriodType.PeriodTypeMonthly;
                    if (rdbMonthDay.IsChecked == true)
                    {
                        purgeConfigure.MonADayN = number(txtDayOf.Text);
                        purgeConfigure.MonAOfEveryNMonth = number(txtMonthEvery.Text);
                    }
                    else
                    {
                        // Adding one turns the combo position back into the stored ordinal. For
                        // example, position 2 is stored as 3.
                        purgeConfigure.MonBDayN = cmdDay.SelectedIndex + 1;
                        purgeConfigure.MonBNDays = (DaysOfWeek)cmdDay1.SelectedIndex;
                        purgeConfigure.MonBOfEveryNMonth = number(txtMonthEveryNext.Text);
                    }
                }
                else
                {
                    purgeConfigure.Recurrence = PeriodType.Years;
                    if (chkDay2.IsChecked == true)
                    {
                        purgeConfigure.YearAMonthN = cmbMonth.SelectedIndex + 1;
                        purgeConfigure.YearADayN = number(txtYearlyEvery.Text);
                    }
                    else
                    {
                        purgeConfigure.YearBNth = cmbWeekYear.SelectedIndex + 1;
                        purgeConfigure.YearBNDays = (DaysOfWeek)cmbdayYear.SelectedIndex;
                        purgeConfigure.YearBOfNMonth = cmbYear.SelectedIndex + 1;
                    }
                }

                var recycleBinConfigure = new RecycleBinConfigure
                {
                    MaxDiskSpace = (number(txtSize.Text) ?? 0) * 1024L * 1024L,
                    UsedDiskSpace = oldRecycleBinConfigure == null ? 0 : oldRecycleBinConfigure.UsedDiskSpace,
                    DeleteOnFull = chkDeleteOnFull.IsChecked == true ? "T" : "F",
                    FirmClientStaffAssignmentGUID = cmbClientResponsibleStaff.SelectedValue as Guid?
                };
                // The purge schedule is stored before the recycle bin settings. If the first call
                // throws an exception other than a format or overflow error, it leaves this method
                // without either update completing.
                _presenter.UpdatePurgeConfig(purgeConfigure);
                _presenter.UpdateRecycleBinConfig(recycleBinConfigure);
                // After a successful save, the new objects become the baseline and the dirty flag
                // is cleared, so closing afterwards does not ask again.
                oldPurgeConfigure = purgeConfigure;
                oldRecycleBinConfigure = recycleBinConfigure;
                hasChanged = false;
                return true;
            }
            catch (FormatException ex)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.RecycleAutoPurge_Msg_Title, ex.Message);
            }
            catch (OverflowException ex)
            {
                ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.RecycleAutoPurge_Msg_Title, ex.Message);
            }

            // Reached only after a parse error has been shown. Callers keep the dialog open in
            // this case.
            return false;
        }
        #endregion

      
        #region Private Data Members
        /// <summary>
        /// Supplied through the Presenter setter or created in Loaded. Dispose clears it.
        /// </summary>
        RecycleBinAutoPurgePresenter _presenter = null;
        /// <summary>
        /// The purge schedule as last loaded or saved.
        /// </summary>
        PurgeConfigure oldPurgeConfigure = null;
        /// <summary>
        /// The recycle bin limits as last loaded or saved. Save copies UsedDiskSpace from it.
        /// </summary>
        RecycleBinConfigure oldRecycleBinConfigure = null;
        /// <summary>
        /// Set only by a successful Save button click, so the close that follows skips the prompt.
        /// </summary>
        bool skipClosingEvent = false;
        /// <summary>
        /// Set by any key press or mouse release, except while Cancel is pressed, and cleared by a
        /// successful save.
        /// </summary>
        bool hasChanged = false;
        System.ComponentModel.CancelEventHandler ParentWindowClosingHanlder;
        /// <summary>
        /// Set through ApplyPermissions in Loaded. While it is false, closing never prompts.
        /// </summary>
        bool hasEditPermission;
        /// <summary>
        /// The window hosting this control, found on the first Loaded.
        /// </summary>
        Window _parentWindow;
        private DiskSpaceUsage diskSpaceUsage = null;
        private bool isDisposed = false;
        #endregion

        #region IRecycleBinAutoPurge Members
        /// <summary>
        /// Mehtod to create presenter object while loading view
        /// </summary>
        [CreateNew()]
        public RecycleBinAutoPurgePresenter Presenter
        {
            // The presenter injected here gets this control as its view. Loaded later replaces it
            // with a new instance.
            set
            {
                _presenter = value;
                _presenter.View = this;
            }
        }
        
        /// <summary>
        /// Mehtod to Apply permissions for current view
        /// </summary>
        /// <param name="canEdit"></param>
        public void ApplyPermissions(bool canEdit)
        {
            // Only records the flag. The Save button is disabled separately in Loaded.
            this.hasEditPermission = canEdit;
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            // A second call does nothing.
            if (isDisposed) return;
            try
            {
                // Removing a new delegate works because delegates compare equal when they have the
                // same target and method.
                rdbtnDaily.Click -= new RoutedEventHandler(rdbtnDaily_Click);
                rdbtnWeekly.Click -= new RoutedEventHandler(rdbtnWeekly_Click);
                rdbtnMonthly.Click -= new RoutedEventHandler(rdbtnMonthly_Click);
                rdbtnYearly.Click -= new RoutedEventHandler(rdbtnYearly_Click);
                btnSave.Click -= new RoutedEventHandler(btnSave_Click);
                btnCancel.Click -= new RoutedEventHandler(btnCancel_Click);
                txtDayOf.KeyDown -= new KeyEventHandler(txtDayOf_KeyDown);
                Loaded -= new RoutedEventHandler(RecycleBinAutoPurge_Loaded);
                KeyDown -= new KeyEventHandler(RecycleBinAutoPurge_KeyDown);
                PreviewMouseLeftButtonUp -= new MouseButtonEventHandler(RecycleBinAutoPurge_PreviewMouseLeftButtonUp);
                btnHelp.Click -= btnHelp_Click;
                txtDayOf.LostFocus -= new RoutedEventHandler(txtDayOf_LostFocus);
                rdbtnOn.Checked -= new RoutedEventHandler(rdbtnOn_Checked);
                rdbtnOn_Copy.Checked -= new RoutedEventHandler(rdbtnOn_Copy_Checked);
                // The Closing handler is not removed from _parentWindow here. Only the field is
                // cleared.
                ParentWindowClosingHanlder = null;
                Resources.MergedDictionaries.Clear();
                Resources.Clear();
                Resources = null;
                oldPurgeConfigure = null;
                oldRecycleBinConfigure = null;
                _parentWindow = null;

                btnHelp.Dispose();
                lblAutomatic.Dispose();
                rdbtnOn.Dispose();
                rdbtnOn_Copy.Dispose();
                lblAutomatically.Dispose();
                chkUserdeleted.Dispose();
                chkExpired.Dispose();
                grpRecurrence.Dispose();
                rdbtnDaily.Dispose();
                rdbtnWeekly.Dispose();
                rdbtnMonthly.Dispose();
                rdbtnYearly.Dispose();
                rdbEvery.Dispose();
                txtEvery.Dispose();
                lblDays.Dispose();
                lblRecur.Dispose();
                txtWeely.Dispose();
                lblWeeksOn.Dispose();
                chkSunday.Dispose();
                chkMonday.Dispose();
                chkTuesday.Dispose();
                chkWednesday.Dispose();
                chkThursday.Dispose();
                chkFriday.Dispose();
                chkSaturday.Dispose();
                rdbMonthDay.Dispose();
                txtDayOf.Dispose();
                lblevery.Dispose();
                txtMonthEvery.Dispose();
                lblMonths.Dispose();
                rdbMonthSelection.Dispose();
                lblevery_Copy.Dispose();
                txtMonthEveryNext.Dispose();
                lblevery_Copy1.Dispose();
                chkDay2.Dispose();
                txtYearlyEvery.Dispose();
                chkDay3.Dispose();
                lblevery_Copy2.Dispose();
                lblsetMaxSize.Dispose();
                txtSize.Dispose();
                lblsizeInMB.Dispose();
                lblDeleteOnFull.Dispose();
                chkDeleteOnFull.Dispose();
                lblPurgeStartTime.Dispose();
                lblPurgeUser.Dispose();
                lblBatchDeleteTime.Dispose();
                lblSpace.Dispose();
                lblMb.Dispose();
                pgbrSpace.Dispose();
                btnSave.Dispose();
                btnCancel.Dispose();
                // Removes all children of the layout root after the named controls are disposed.
                LayoutRoot.Children.RemoveRange(0, LayoutRoot.Children.Count);
                // This needs a presenter. Without one, the empty catch below ends the teardown
                // early.
                _presenter.View = null;
                _presenter = null;
            }
            catch {;}
            // The flag is set even when the teardown threw, so Dispose never retries.
            isDisposed = true;
        }
        #endregion
        /// <summary>
        /// Turning auto-purge off hides the options and clears the expiry day count, so a save then
        /// stores ExpiryDays as null.
        /// </summary>
        private void rdbtnOn_Copy_Checked(object sender, RoutedEventArgs e)
        {
            grdPurgeOptions.Visibility = Visibility.Hidden;
            txtDays.Text = string.Empty;
        }
        /// <summary>
        /// Turning auto-purge on shows the options again. The cleared expiry day count is not
        /// restored.
        /// </summary>
        private void rdbtnOn_Checked(object sender, RoutedEventArgs e)
        {
            grdPurgeOptions.Visibility = Visibility.Visible;
        }
    }
}
