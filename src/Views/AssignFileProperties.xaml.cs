/*
 * Dialog that edits a file's metadata: name, class, subclass, year, document type, storage folder,
 * keywords and the permanent and archive options. On Loaded, LoadDetails fills the combo boxes and
 * the folder breadcrumb from FileServiceManager. Changes to class, subclass, year and the
 * permanent box then recompute or clear the expiry text, and the expiry date is kept in
 * txtExpirationAndRetention.Tag. On OK, AssignPropertiesToMetadata validates the form and copies
 * it, including that Tag, onto the metadata before the dialog result is set. OK, Cancel and the
 * Closing handler share _exitConfirmed, so a close already agreed to is not questioned again.
 */
#define CODE_ANALYSIS
#pragma warning disable 1591

namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    using System;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;
    using System.ComponentModel;
    using System.Windows.Input;
    using System.Diagnostics.CodeAnalysis;
    using MELRILIX.Pfx.Document.Services.ClientService;
    using MELRILIX.Pfx.Document.Services.FileService;
    using MELRILIX.Pfx.Document.Services.AdminService;
    using MELRILIX.Document.UI.Common.UIClasses;
    using MELRILIX.Document.UI.Common;
    using ActiproSoftware.Windows.Controls.Navigation;
    using MELRILIX.CommonUIFramework.Infrastructure.Library.PfxCursors;
    using MELRILIX.CommonUIFramework.Controls;
    using UiResources = Melrilix.Document.Ui.Resources;

    public sealed partial class AssignFileProperties : Window, IDisposable
    {
        #region Private Fields
        /// <summary>
        /// The metadata being edited. LoadDetails reads it to fill the form, and
        /// AssignPropertiesToMetadata overwrites its fields when OK succeeds. Dispose sets it to
        /// null.
        /// </summary>
        private Metadata _metadata = null;
        /// <summary>
        /// OK and Cancel set this to true just before the window closes, so the Closing handler
        /// lets that close through. A close is only ever cancelled while this is false.
        /// </summary>
        private bool _exitConfirmed = false;
        /// <summary>
        /// Firm settings read once from the cache. Every expiry recalculation and the choice of
        /// RetentionBasedOn dereference RetentionType.Value, so the configuration must carry a
        /// value there.
        /// </summary>
        private FirmConfiguration _firmConfiguration = null;
        /// <summary>
        /// Keeps Dispose from running its cleanup more than once. It is set even when the cleanup
        /// throws part way.
        /// </summary>
        private bool _isDisposed = false;
        #endregion

        #region Constructor

        public AssignFileProperties(ref Metadata metadata)
        {
            _metadata = metadata;
            InitializeComponent();

           _firmConfiguration = CacheManager.GetFirmConfiguration();                                                                   

            // Loading waits for Loaded, so LoadDetails runs against created controls and its
            // exceptions reach the error dialog in the handler instead of the constructor's
            // caller.
            Loaded += AssignFileProperties_Loaded;
            Closing += AssignFileProperties_Closing;

            cmbClass.SelectionChanged += cmbClass_SelectionChanged;
            cmbSubclass.SelectionChanged += cmbSubclass_SelectionChanged;
            cmbYear.SelectionChanged += cmbYear_SelectionChanged;
                                                             
            // Checked and Unchecked both go to one handler, which branches on IsChecked. Dispose
            // removes both subscriptions.
            chkPermanent.Checked += chkPermanent_Checked;
            chkPermanent.Unchecked += chkPermanent_Checked;

            btnCancel.Click += btnCancel_Click;
            btnOk.Click += btnOk_Click;

            txtFileName.LostFocus += txtFileName_LostFocus;          
            txtFileName.PreviewKeyUp += txtFileName_PreviewKeyUp;
            // Registers txtFilename_Validate as the rule behind txtFileName.Validate(). That call
            // is made on focus loss, on every key release and again by OK.
            ValidationHelper.SetValidation(txtFileName, string.Empty, txtFilename_Validate);                
        }       
        #endregion

        #region Private Methods

        #region Control Events

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void AssignFileProperties_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                LoadDetails();
            }
            catch (DocumentUIException ex)
            {
                // A DocumentUIException is passed whole to the error display, while any other
                // exception shows only its message.
                ExceptionHelper.DisplayErrorMessage(UiResources.Central.AssignFileProperties_Title, ex);
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(UiResources.Central.AssignFileProperties_Title, ex.Message);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void AssignFileProperties_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // The close is cancelled only when three things hold: the exit was not already
                // confirmed, IsEdited reports changes, and ConfirmExit returns false.
                if (!_exitConfirmed)
                {
                    if (IsEdited())
                    {
                        if (!ConfirmExit())
                        {
                            _exitConfirmed = false;
                            e.Cancel = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception here is handled without cancelling, so the window still closes.
                ExceptionHelper.Handle(ex, UiResources.Central.AssignFileProperties_Title);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The cursor manager is scoped by using, so it is disposed even when an exception
                // leaves the block.
                using (new PfxCursorManager())
                {
                    // On a false result the validation message has already been shown, and the
                    // dialog stays open so the user can correct the field.
                    if (AssignPropertiesToMetadata())
                    {
                        FileOperationResult result = null;

                        if (result != null && result.IsError)
                        {
                            ExceptionHelper.DisplayErrorMessage(UiResources.Central.Central_Title, result.Message);
                            return;
                        }

                        // This flag is set before DialogResult because setting DialogResult on a
                        // modal window closes it and raises Closing, which must not prompt again.
                        _exitConfirmed = true;
                        this.DialogResult = true;
                    }
                   
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex, UiResources.Central.AssignFileProperties_Title);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // With no edits the window closes at once. With edits it closes only after the
                // user confirms.
                if (IsEdited())
                {
                    if (ConfirmExit())
                    {
                        _exitConfirmed = true;
                        Close();
                    }
                    else
                    {
                        // Declining keeps the window open. The flag stays false, so a later close
                        // through the title bar still goes through the check in Closing.
                        _exitConfirmed = false;
                    }
                }
                else
                {
                    _exitConfirmed = true;
                    Close();
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex, UiResources.Central.AssignFileProperties_Title);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void cmbClass_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (e.AddedItems != null &&
                    e.AddedItems.Count > 0)
                {
                    // Only the first added item is used. The combo box holds FileClass objects,
                    // bound in LoadDetails.
                    FileClass fileClass = (FileClass)e.AddedItems[0];

                    // The subclass list always follows the chosen class.
                    cmbSubclass.ItemsSource = fileClass.Subclasses;

                    // Default Retention
                    if (fileClass.ClassIntID != 0)
                    {
                        // A real class (id not 0) gets its first subclass selected, and the expiry
                        // is taken from it. Selecting index 0 can also raise
                        // cmbSubclass_SelectionChanged, and the lines below then set the text, Tag
                        // and checkbox from the same subclass.
                        cmbSubclass.SelectedIndex = 0;
                        // An empty Subclasses list makes this index throw. The catch below then
                        // hands the exception to ExceptionHelper.
                        FileSubclass subclass = fileClass.Subclasses[0];
                        short retention = 0;
                        short effectiveRetention = 0;
                        PeriodType effectivePeriodType = PeriodType.Permanent;

                        // Missing values fall back to a retention of 0, an effective retention of
                        // 0 and the Permanent period type.
                        if (subclass.Retention.HasValue)
                        {
                            retention = subclass.Retention.Value;
                        }
                        if (subclass.EffectiveRetention.HasValue)
                        {
                            effectiveRetention = subclass.EffectiveRetention.Value;
                        }
                        if (subclass.EffectivePeriodType.HasValue)
                        {
                            effectivePeriodType = subclass.EffectivePeriodType.Value;
                        }

                        // The date is seeded with the current time and passed by ref.
                        // GetExpiryDateDesc returns the display text and can replace the date. A
                        // null coming back means the file has no expiry.
                        DateTime? retentionBasedOn = DateTime.Now;
                        txtExpirationAndRetention.Text = FileServiceManager.GetExpiryDateDesc(retention, effectiveRetention, effectivePeriodType, null, _firmConfiguration.RetentionType.Value, cmbYear.Text, ref retentionBasedOn);
                        // Tag carries the computed date. AssignPropertiesToMetadata later stores
                        // it as ExpiryDate.
                        txtExpirationAndRetention.Tag = retentionBasedOn;

                        if (retentionBasedOn == null)
                        {
                            // Changing IsChecked raises chkPermanent_Checked, which can rewrite
                            // the text and Tag set just above.
                            chkPermanent.IsChecked = true;
                        }
                        else
                        {
                            chkPermanent.IsChecked = false;
                        }
                    }
                    else
                    {
                        // For a class with id 0, unchecking raises chkPermanent_Checked, which may
                        // write expiry text for the selected subclass. The text is cleared
                        // afterwards so the field ends empty.
                        cmbSubclass.SelectedIndex = 0;
                        chkPermanent.IsChecked = false;
                        txtExpirationAndRetention.Text = string.Empty;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex, UiResources.Central.AssignFileProperties_Title);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void cmbSubclass_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (e.AddedItems != null &&
                    e.AddedItems.Count > 0)
                {
                    FileSubclass subclass = (FileSubclass)e.AddedItems[0];

                    // Subclasses with ClassIntID 0 leave the expiry text and checkbox untouched.
                    if (subclass.ClassIntID != 0)
                    {
                        //Set Retention
                        short retention = 0;
                        short effectiveRetention = 0;
                        PeriodType effectivePeriodType = PeriodType.Permanent;

                        if (subclass.Retention.HasValue)
                        {
                            retention = subclass.Retention.Value;
                        }
                        if (subclass.EffectiveRetention.HasValue)
                        {
                            effectiveRetention = subclass.EffectiveRetention.Value;
                        }
                        if (subclass.EffectivePeriodType.HasValue)
                        {
                            effectivePeriodType = subclass.EffectivePeriodType.Value;
                        }

                        DateTime? retentionBasedOn = DateTime.Now;
                        // The year comes from cmbYear.Text, which here is the year already
                        // selected.
                        txtExpirationAndRetention.Text = FileServiceManager.GetExpiryDateDesc(retention, effectiveRetention, effectivePeriodType, null, _firmConfiguration.RetentionType.Value, cmbYear.Text, ref retentionBasedOn);
                        txtExpirationAndRetention.Tag = retentionBasedOn;

                        if (retentionBasedOn == null)
                        {
                            // Ticking runs chkPermanent_Checked first. If the box is still enabled
                            // from before, that handler puts the permanent description into the
                            // text and nulls the Tag. The box is then disabled, so a subclass with
                            // no expiry cannot be unticked.
                            chkPermanent.IsChecked = true;
                            chkPermanent.IsEnabled = false;
                        }
                        else
                        {
                            // When the subclass yields an expiry date, the box is unticked and
                            // re-enabled so the user may still mark the file permanent.
                            chkPermanent.IsChecked = false;
                            chkPermanent.IsEnabled = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex, UiResources.Central.AssignFileProperties_Title);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void cmbYear_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (e.AddedItems != null &&
                    e.AddedItems.Count > 0)
                {
                    // During LoadDetails the year is chosen before the subclass list is bound.
                    // SelectedItem is null at that point, so no expiry is computed yet.
                    if (cmbSubclass.SelectedItem != null)
                    {
                        FileSubclass subclass = (FileSubclass)cmbSubclass.SelectedItem;

                        if (subclass.ClassIntID != 0)
                        {
                            // The year is read from the newly added item, because cmbYear.Text is
                            // still the old year while this event runs.
                            string selectedYear = ((ComboBoxItem)e.AddedItems[0]).Content.ToString();

                            //set retention..
                            short retention = 0;
                            short effectiveRetention = 0;
                            PeriodType effectivePeriodType = PeriodType.Permanent;

                            if (subclass.Retention.HasValue)
                            {
                                retention = subclass.Retention.Value;
                            }
                            if (subclass.EffectiveRetention.HasValue)
                            {
                                effectiveRetention = subclass.EffectiveRetention.Value;
                            }
                            if (subclass.EffectivePeriodType.HasValue)
                            {
                                effectivePeriodType = subclass.EffectivePeriodType.Value;
                            }

                            DateTime? retentionBasedOn = DateTime.Now;
                            txtExpirationAndRetention.Text = FileServiceManager.GetExpiryDateDesc(retention, effectiveRetention, effectivePeriodType, null, _firmConfiguration.RetentionType.Value, selectedYear, ref retentionBasedOn);
                            txtExpirationAndRetention.Tag = retentionBasedOn;

                            if (retentionBasedOn == null)
                            {
                                // Ticking raises chkPermanent_Checked. While the box is enabled,
                                // that handler swaps in the permanent description and nulls the
                                // Tag.
                                chkPermanent.IsChecked = true;
                            }
                            else
                            {
                                // Unticking raises chkPermanent_Checked, which reads the year from
                                // cmbYear.Text before it has changed, so the values for the newly
                                // selected year are put back afterwards.
                                string expiryText = txtExpirationAndRetention.Text;
                                chkPermanent.IsChecked = false;
                                txtExpirationAndRetention.Text = expiryText;
                                txtExpirationAndRetention.Tag = retentionBasedOn;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex, UiResources.Central.AssignFileProperties_Title);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void chkPermanent_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                // IsChecked.Value throws for an indeterminate box, and the catch below handles it.
                if (chkPermanent.IsChecked.Value)
                {                  
                    // A disabled box was ticked by cmbSubclass_SelectionChanged, so the text and
                    // Tag set there are kept.
                    if (chkPermanent.IsEnabled)
                    {
                        // A null Tag becomes a null ExpiryDate when OK copies the form.
                        txtExpirationAndRetention.Tag = null;
                        txtExpirationAndRetention.Text = UiResources.Module.AddFiles_Msg_PermanentFileExpiryDesc;
                    }
                }
                else
                {
                    // Default Retention                     
                    FileSubclass subclass = (FileSubclass)cmbSubclass.SelectedItem;
                    // Nothing is bound or selected yet, so there is nothing to recompute.
                    if (subclass == null)
                    {
                        return;
                    }

                    if (subclass.ClassIntID != 0)
                    {
                        //default retention
                        short retention = 0;
                        short effectiveRetention = 0;
                        PeriodType effectivePeriodType = PeriodType.Permanent;

                        if (subclass.Retention.HasValue)
                        {
                            retention = subclass.Retention.Value;
                        }
                        if (subclass.EffectiveRetention.HasValue)
                        {
                            effectiveRetention = subclass.EffectiveRetention.Value;
                        }
                        if (subclass.EffectivePeriodType.HasValue)
                        {
                            effectivePeriodType = subclass.EffectivePeriodType.Value;
                        }

                        DateTime? retentionBasedOn = DateTime.Now;
                        // cmbYear.Text is read here. Inside cmbYear_SelectionChanged it is still
                        // the previous year, which is why that handler restores its own values
                        // afterwards.
                        txtExpirationAndRetention.Text = FileServiceManager.GetExpiryDateDesc(retention, effectiveRetention, effectivePeriodType, null, _firmConfiguration.RetentionType.Value, cmbYear.Text, ref retentionBasedOn);
                        txtExpirationAndRetention.Tag = retentionBasedOn;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex, UiResources.Central.AssignFileProperties_Title);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void txtFileName_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // The result is not used here. The call only refreshes the error shown on the box.
                txtFileName.Validate();
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex, UiResources.Central.AssignFileProperties_Title);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void txtFileName_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                // Re-validates on every key release, so the error clears as soon as the name
                // becomes acceptable.
                txtFileName.Validate();
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex, UiResources.Central.AssignFileProperties_Title);
            }
        }
        #endregion
             
        #region General Methods

        private void LoadDetails()
        {
            // The name part comes from Name, but the extension comes from SourceFileName. For
            // example, Name "Q3 Report.docx" with SourceFileName "scan.pdf" shows "Q3 Report" and
            // ".pdf", and OK stores "Q3 Report.pdf".
            txtFileName.Text = Path.GetFileNameWithoutExtension(_metadata.Name);
            lblFileExtension.Content = Path.GetExtension(_metadata.SourceFileName);
            lblEntityName.Content = _metadata.EntityName;

            //Folders
            EntityFolderList folders = FileServiceManager.GetFolders(_metadata.EntityType.ConvertCharToAdminEntityType(), _metadata.EntityIntID);
           
            //File Types       
            FileTypeList fileTypes = FileServiceManager.GetFileTypes();
           
            //Year
            YearList years = FileServiceManager.GetYears();
           
            //Classes
            FileClassList classes = FileServiceManager.GetClasses(_metadata.FirmIntID, _metadata.EntityType.ConvertCharToAdminEntityType(), _metadata.EntityIntID);
            
            //Sub Classes
            FileSubclassList subClasses = new FileSubclassList();

            // A blank entry with id 0 is put first, so a null or empty list still binds. This
            // entry is selected by default below.
            if (fileTypes == null) fileTypes = new FileTypeList();
            fileTypes.Insert(0, GetEmptyFileType());

            //Years
            cmbYear.Items.Clear();
            // A blank first year is added, whose Tag "0" parses to a year id of 0 on OK.
            ComboBoxItem ySelect = new ComboBoxItem();
            ySelect.Tag = "0";
            ySelect.Content = string.Empty;
            cmbYear.Items.Add(ySelect);
            bool isCurrentYearFound = false;
            foreach (Year yItem in years)
            {
                ySelect = new ComboBoxItem();
                // The Tag keeps YearIntID, and AssignPropertiesToMetadata parses it back as a
                // long.
                ySelect.Tag = yItem.YearIntID;
                ySelect.Content = yItem.Value;

                //select current year by default 
                if (yItem.Value == DateTime.Now.Year)
                {
                    isCurrentYearFound = true;
                    // The current calendar year is preselected when the list contains it.
                    ySelect.IsSelected = true;

                }

                cmbYear.Items.Add(ySelect);
            }

            // Without the current year in the list, the blank entry is selected.
            if (!isCurrentYearFound) { cmbYear.SelectedIndex = 0; }

            if (classes != null && classes.Count > 0)
            {                                               
                // This is the first class's list, the same one cmbClass_SelectionChanged binds
                // when index 0 is selected below, so both bindings agree.
                subClasses = classes[0].Subclasses;
            }                   
                                    
            //Bind File Classes and Subclasses
            cmbClass.DisplayMemberPath = "Name";
            cmbClass.SelectedValuePath = "ClassIntID";
            cmbClass.ItemsSource = classes;
            // Selecting index 0 raises cmbClass_SelectionChanged. Because the years were filled
            // above, the expiry it computes reads the chosen year from cmbYear.Text. With a null
            // or empty class list nothing is selected, and OK then rejects the class.
            cmbClass.SelectedIndex = 0;

            cmbSubclass.DisplayMemberPath = "Name";
            cmbSubclass.SelectedValuePath = "SubClassIntID";
            // The same list is bound again here.
            cmbSubclass.ItemsSource = subClasses;
            cmbSubclass.SelectedIndex = 0;


            // bind File Types
            cmbDocumentType.DisplayMemberPath = "Name";
            cmbDocumentType.SelectedValuePath = "FileTypeIntID";
            cmbDocumentType.ItemsSource = fileTypes;
            // Starts on the blank file type added above.
            cmbDocumentType.SelectedIndex = 0;

            //Bind Storage Area
            string selectedFolderName = string.Empty;
            // PopulateFolders builds the breadcrumb tree from the entity's folders and returns its
            // root item. The breadcrumb control is passed by ref along with 0.
            folderBreadCrumb.RootItem = FileServiceManager.PopulateFolders(_metadata.EntityName, _metadata.EntityType.ToEntityType(), folders, ref folderBreadCrumb, 0, ref selectedFolderName);
        }

        private bool AssignPropertiesToMetadata()
        {
            string errorMessage = string.Empty;
            string message = string.Empty;
            
            // An invalid file name stops the method before any metadata field is written.
            if (!txtFileName.Validate())
            {
                return false;
            }

            // The name is rebuilt first, so the class and subclass messages below are formatted
            // with the new name.
            _metadata.Name = txtFileName.Text + lblFileExtension.Content;

            FileClass fileClass = (FileClass)cmbClass.SelectedItem;
            FileSubclass subClass = (FileSubclass)cmbSubclass.SelectedItem;

            // A missing class, or one with id 0 or less, is rejected. The dialog shows a message,
            // focuses the class box and stays open.
            if (fileClass == null || fileClass.ClassIntID <= 0)
            {
                errorMessage = UiResources.Central.AssignFileProperties_Title;
                message = UiResources.Central.FileProperty_Msg_InvalidClass;
                message = string.Format(System.Globalization.CultureInfo.CurrentCulture, message, _metadata.Name);
                PFXMessageBox.ShowCustomMessageBox(errorMessage, message, 1, UiResources.Common.Button_OK, string.Empty, string.Empty, 1);
                cmbClass.Focus();
                return false;
            }

            // The same check applies to the subclass, using SubClassIntID.
            if (subClass == null || subClass.SubClassIntID <= 0)
            {
                errorMessage = UiResources.Central.AssignFileProperties_Title;
                message = UiResources.Central.FileProperty_Msg_InvalidSubClass;
                message = string.Format(System.Globalization.CultureInfo.CurrentCulture, message, _metadata.Name);
                PFXMessageBox.ShowCustomMessageBox(errorMessage, message, 1, UiResources.Common.Button_OK, string.Empty, string.Empty, 1);
                cmbSubclass.Focus();
                return false;
            }

            _metadata.ClassIntID = fileClass.ClassIntID;
            _metadata.SubclassIntID = subClass.SubClassIntID;
            // The effective retention and period type of the subclass are what get stored, not its
            // own Retention value.
            _metadata.Retention =(short)subClass.EffectiveRetention;
            _metadata.RetentionperiodType = subClass.EffectivePeriodType.Value;
            
            // This compares the subclass's own retention with its effective one. For example, 7
            // against 10 on a Closing firm gives 'C', while 7 against 7 gives 'S'. A null
            // Retention counts as different.
            if (subClass.Retention != subClass.EffectiveRetention.Value)
            {
                _metadata.RetentionBasedOn = _firmConfiguration.RetentionType.Value == RetentionType.Closing ? 'C' : 'D';
            }
            else
            {
                _metadata.RetentionBasedOn = _firmConfiguration.RetentionType.Value == RetentionType.Closing ? 'S' : 'E';
            }

            // The year id is parsed from the item's Tag, and a parse failure leaves 0. Year takes
            // the displayed text, which is empty for the blank entry.
            if (cmbYear.SelectedItem != null)
            {
                long yearIntId;
                long.TryParse(((ComboBoxItem)cmbYear.SelectedItem).Tag.ToString(), out yearIntId);
                _metadata.YearIntID = yearIntId;
                _metadata.Year = cmbYear.Text;
            }

            // A null Tag, as set for permanent files, stores no expiry date.
            _metadata.ExpiryDate = (DateTime?)(txtExpirationAndRetention.Tag);
            
            _metadata.PermanentFlg = chkPermanent.IsChecked.Value;

            // SelectedValue is the FileTypeIntID of the chosen type, so the blank entry stores 0.
            if (cmbDocumentType.SelectedValue != null)
            {
                _metadata.FileTypeIntID = (long)(cmbDocumentType.SelectedValue);
            }

            //Virtual Folder
            BreadcrumbItem breadCrumbItem = folderBreadCrumb.SelectedItem as BreadcrumbItem;
            // The selected crumb's Tag holds the folder details.
            EntityFolderDetail selectedFolder = breadCrumbItem.Tag as EntityFolderDetail;

            // When the selected crumb carries no EntityFolderDetail, all three folder fields are
            // reset to empty values.
            if (selectedFolder != null)
            {
                _metadata.VirtualFolder = selectedFolder.Name;
                _metadata.FolderGUID = selectedFolder.FolderGuid;
                _metadata.FolderYearIntID = selectedFolder.FolderYearIntID;
            }
            else
            {
                _metadata.VirtualFolder = string.Empty;
                _metadata.FolderGUID = Guid.Empty;
                _metadata.FolderYearIntID = null;
            }

            // The category starts as 'M' and becomes 'A' only when the archive box is ticked.
            _metadata.StrgCategory = 'M';

            if (chkArchive.IsChecked != null)
            {
                if (chkArchive.IsChecked.Value)
                {
                    _metadata.StrgCategory = 'A';
                }
            }
            // Keywords
            _metadata.Keyword = txtKeywords.Text.Trim();

            // True tells btnOk_Click that the metadata is filled and the dialog may close.
            return true;
        }

        // Validate Filename
        private bool txtFilename_Validate(string value)
        {
            // The value argument is not read. The check runs on txtFileName.Text directly.
            string errorMessage = string.Empty;
            errorMessage = UiResources.Common.Msg_Req_FileName;

            // Whitespace-only input trims to nothing and fails as a required field.
            if (txtFileName.Text.Trim().Length == 0)
            {
                ValidationHelper.SetValidationErrorMessage(txtFileName, errorMessage);
                return false;
            }

            // Any character in Path.GetInvalidFileNameChars fails the check. For example,
            // "Q3:Report" is rejected for the ':'. The extension label is not part of the check.
            if (txtFileName.Text.Trim().IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                errorMessage = UiResources.Central.FileProperty_Msg_InvalidCharsInFileName;
                ValidationHelper.SetValidationErrorMessage(txtFileName, errorMessage);
                return false;
            }

            // Passing both checks clears any error shown earlier.
            ValidationHelper.SetHasError(txtFileName, false);
            return true;
        }

        #endregion
     
        #region Methods

        private FileType GetEmptyFileType()
        {
            // Placeholder with id 0 and an empty name, put at the top of the document type list.
            FileType fileType = new FileType();
            fileType.FileTypeIntID = 0;
            fileType.Name = string.Empty;
            return fileType;
        }

        private Year GetEmptyYear()
        {
            Year year = new Year();
            year.YearIntID = 0;
            year.Value = 0;
            return year;
        }

        private bool ConfirmExit()
        {
            string msg = UiResources.Central.FileProperty_Msg_ExitConfirm;
            string caption = UiResources.Central.AssignFileProperties_Title;

            // Shows a question box with Yes and No buttons for leaving the dialog.
            int userResult = PFXMessageBox.ShowCustomMessageBox(caption, msg, 1, UiResources.Common.Button_Yes, UiResources.Common.Button_No, string.Empty, 2, null, PFXMessageBoxImage.Question);

            // Only a result of 2 returns false. Every other result counts as agreeing to leave.
            if (userResult == 2)
            {
                return false;
            }

            return true;
        }

        private bool IsEdited()
        {
            return false;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void Dispose()
        {
            // A second call returns at once.
            if (_isDisposed) return;

            try
            {
                #region Detach Events
                // The handlers are detached first, so clearing the item sources and controls below
                // cannot fire the selection or checkbox handlers.
                Loaded -= AssignFileProperties_Loaded;
                Closing -= AssignFileProperties_Closing;
                cmbClass.SelectionChanged -= cmbClass_SelectionChanged;
                cmbSubclass.SelectionChanged -= cmbSubclass_SelectionChanged;
                cmbYear.SelectionChanged -= cmbYear_SelectionChanged;
                chkPermanent.Checked -= chkPermanent_Checked;
                chkPermanent.Unchecked -= chkPermanent_Checked;
                btnCancel.Click -= btnCancel_Click;
                btnOk.Click -= btnOk_Click;
                txtFileName.LostFocus -= txtFileName_LostFocus;
                txtFileName.PreviewKeyUp -= txtFileName_PreviewKeyUp;
                #endregion

                #region Clear ItemSource
                // Unbinding the lists drops their references to the service data.
                cmbClass.ItemsSource = null;
                cmbDocumentType.ItemsSource = null;
                cmbSubclass.ItemsSource = null;
                cmbYear.Items.Clear();
                #endregion

                #region Clear Resources
                // The breadcrumb's resources, its crumb items and then its root are cleared in
                // that order.
                folderBreadCrumb.Resources.Clear();

                var crumbs = folderBreadCrumb.RootItem as BreadcrumbItem;

                if (crumbs != null)
                    crumbs.Items.Clear();

                folderBreadCrumb.RootItem = null;

                // Disposes each named control of the dialog before the grid's children are
                // removed.
                Dispose_MELRILIX_Controls();

                // Removes every child of the main grid.
                mainGrid.Children.RemoveRange(0, mainGrid.Children.Count);
                #endregion

                _metadata = null;

                // Merged dictionaries are cleared before the window's own resources, and then
                // Resources is set to null.
                this.Resources.MergedDictionaries.Clear();
                this.Resources.Clear();
                this.Resources = null;
            }
            catch { }

            // Set after the try, so even a cleanup that fails part way is not repeated.
            _isDisposed = true;
        }

        /// <summary>
        /// Calls Dispose on each labelled, input, group box and button control in the form. It is
        /// called only from Dispose, after the item sources and breadcrumb have been released.
        /// </summary>
        private void Dispose_MELRILIX_Controls()
        {
            // File Info
            lblFile.Dispose();
            lblEntity.Dispose();
            txtFileName.Dispose();
            lblFileExtension.Dispose();
            lblEntityName.Dispose();

            // Set File Properties
            lblDocumentType.Dispose();
            lblClass.Dispose();
            lblSubclass.Dispose();

            cmbDocumentType.Dispose();
            cmbClass.Dispose();
            cmbSubclass.Dispose();

            lblYear.Dispose();
            lblExpiryDate.Dispose();
            cmbYear.Dispose();
            txtExpirationAndRetention.Dispose();
            lblStorageArea.Dispose();
            lblkeywords.Dispose();
            txtKeywords.Dispose();
            

            // Options          
            chkPermanent.Dispose();
            chkArchive.Dispose();
            gpbOptions.Dispose();
            gpbSetFileProperties.Dispose();


            // Button
            btnCancel.Dispose();
            btnOk.Dispose();
        }

        #endregion

        #endregion
    }
}
