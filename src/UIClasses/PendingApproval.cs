/*
 * Holds the bindable data classes and WPF value converters behind a screen that lists files
 * waiting for approval and edits their metadata. PendingApprovalEntityInfo summarises one entity's
 * waiting files, and the BindingList subclasses hold these summaries and the PendingFile rows for
 * grids. ProcessPendingApprovalFilesInfo and PendingFile hold editable metadata. Their setters
 * raise PropertyChanged only when the value really changes, and they replace a null object with an
 * empty placeholder. The three converters turn a file's storage flags into a frozen bitmap or a
 * Visibility, and they work one way only. DataForApproval and DataForRequestClarification are
 * plain carriers that raise no notifications.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Data;
using System.Globalization;
using MELRILIX.Pfx.Document.Services.FileService;
using Microsoft.Practices.CompositeUI;
using MELRILIX.Pfx.Document.Services.ClientService;
using Infragistics.Windows.DataPresenter;
using MELRILIX.Document.UI.Common;
using MELRILIX.Document.UI.Common.UIClasses;
using MELRILIX.Pfx.Document.Services.AdminService;
using Infragistics.Windows.Editors;
using Infragistics.Windows.Controls;
using System.Diagnostics.CodeAnalysis;
using MELRILIX.Document.Ui.Resources;

#endregion

namespace MELRILIX.Document.UI.DocumentCentral.UIClasses
{
    /// <summary>
    /// One row in the pending-approval summary: an entity, how many of its files wait for approval,
    /// and the oldest and newest request times; change notification comes from the base class's
    /// RaisePropertyChanged.
    /// </summary>
    public class PendingApprovalEntityInfo : EntityObject
    {
        #region Constructor

        public PendingApprovalEntityInfo()
        {
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// ID, Name, the two request times and FileSearchResultList are auto-properties that raise
        /// no PropertyChanged, so a bound view shows a later change to them only after it rebinds
        /// or refreshes.
        /// </summary>
        public long ID { get; set; }

        public string Name { get; set; }

        private int _fileCount;

        /// <summary>
        /// FileCount is the only property here that notifies, and it also drives the computed
        /// FileCountDisplayFormat.
        /// </summary>
        public int FileCount
        {
            get
            {
                return _fileCount;
            }
            set
            {
                // Setting the same count again raises nothing, so views redraw only on a real
                // change.
                if (_fileCount != value)
                {
                    _fileCount = value;
                    RaisePropertyChanged("FileCount");
                    // FileCountDisplayFormat has no setter and no field, so this second
                    // notification is the only way a bound label learns that its text changed.
                    RaisePropertyChanged("FileCountDisplayFormat");
                }
            }
        }

        /// <summary>
        /// Picks the text by count: 3 gives the plural resource formatted with 3 in the current
        /// culture, 1 gives the singular resource as it stands with no number inserted, and 0 or a
        /// negative count gives an empty string.
        /// </summary>
        public string FileCountDisplayFormat
        {
            get
            {
                if (FileCount > 1)
                    return string.Format(CultureInfo.CurrentCulture, Central.PendingApproval_FilesCountFormat, FileCount);
                else if (FileCount == 1)
                    return Central.PendingApproval_FileCountFormat;
                else
                    return string.Empty;
            }
        }

        public DateTime OldestFileApprovalRequestDateTime { get; set; }

        public DateTime LatestFileApprovalRequestDateTime { get; set; }

        /// <summary>
        /// The search results for this entity's files, set by the caller; nothing in this class
        /// fills or reads it.
        /// </summary>
        public FileSearchResultList FileSearchResultList { get; set; }
        #endregion

    }

    /// <summary>
    /// BindingList raises ListChanged on add, remove and reset, so a grid bound to this list
    /// updates when rows change.
    /// </summary>
    public class PendingApprovalEntityInfoList : BindingList<PendingApprovalEntityInfo>
    {
        public PendingApprovalEntityInfoList()
        {
        }
    }

    /// <summary>
    /// Bundles a work item, the entity and its pending summary so they can be passed together as
    /// one object; it raises no change notifications.
    /// </summary>
    public class DataForApproval
    {
        public WorkItem WorkItem { get; set; }

        public Entity Entity { get; set; }

        public PendingApprovalEntityInfo PendingApprovalEntityInfo { get; set; }
    }

    /// <summary>
    /// Values shared by a batch of pending files being processed: the lookup lists the pickers
    /// offer and the values the user has chosen, each reported through PropertyChanged.
    /// </summary>
    public class ProcessPendingApprovalFilesInfo : INotifyPropertyChanged
    {
        #region Auto Generated Public Properties

        /// <summary>
        /// These lookup lists are auto-properties that raise no notification, so assign them before
        /// the view binds, or rebind after you replace one.
        /// </summary>
        public PendingFileList PendingFileList { get; set; }

        public MetadataList MetadataList { get; set; }

        public EntityFolderList EntityFolderList { get; set; }

        public FileClassList FileClassList { get; set; }

        public FileTypeList FileTypeList { get; set; }

        public YearList YearList { get; set; }

        #endregion

        #region Private Variables

        /// <summary>
        /// These four start as null and become non-null only after their setter is first called,
        /// even with null; until then a binding path such as FileClass.Name finds no object.
        /// </summary>
        private EntityFolderDetail _entityFolderDetail;
        private FileClass _fileClass;
        private FileSubclass _fileSubclass;
        private Year _year;

        private bool _isPermanent;
        private bool _isArchived;
        private bool _isExtendedFile;
        private bool _hasPermissionToAddArchivedFiles;
        private bool _isExtendedStorageEnabled;
        private bool _allowAddToEntityRootFlg;
        private DateTime? _expiryDate;
        private User _user;
        /// <summary>
        /// FileType, unlike the other objects, starts as an empty-named placeholder, so its Name is
        /// readable before any assignment.
        /// </summary>
        private FileType _fileType = new FileType { Name = string.Empty };
        private string _keywords = string.Empty;
        private string _expirationAndRetention = string.Empty;

        #endregion

        #region Public Properties

        public EntityFolderDetail EntityFolderDetail
        {
            get
            {
                return _entityFolderDetail;
            }
            set
            {
                // Each object setter follows the same steps: compare with the types' != operator,
                // store, swap null for a new placeholder with an empty Name, then notify.
                // Assigning null when a placeholder is already held still counts as a change, so a
                // fresh placeholder is stored and the event fires again.
                if (_entityFolderDetail != value)
                {
                    _entityFolderDetail = value;
                    // The null swap runs after the comparison, so the stored value never stays
                    // null once this setter has run.
                    if (_entityFolderDetail == null)
                        _entityFolderDetail = new EntityFolderDetail { Name = string.Empty };

                    RaisePropertyChanged("EntityFolderDetail");
                }
            }
        }

        public FileClass FileClass
        {
            get
            {
                return _fileClass;
            }
            set
            {
                if (_fileClass != value)
                {
                    _fileClass = value;
                    if (_fileClass == null)
                        _fileClass = new FileClass { Name = string.Empty };

                    RaisePropertyChanged("FileClass");
                }
            }
        }

        public FileSubclass FileSubclass
        {
            get
            {
                return _fileSubclass;
            }
            set
            {
                if (_fileSubclass != value)
                {
                    _fileSubclass = value;
                    if (_fileSubclass == null)
                        _fileSubclass = new FileSubclass { Name = string.Empty };

                    RaisePropertyChanged("FileSubclass");
                }
            }
        }

        public FileType FileType
        {
            get
            {
                return _fileType;
            }
            set
            {
                if (_fileType != value)
                {
                    _fileType = value;
                    if (_fileType == null)
                        _fileType = new FileType { Name = string.Empty };

                    RaisePropertyChanged("FileType");
                }
            }
        }

        public Year Year
        {
            get
            {
                return _year;
            }
            set
            {
                if (_year != value)
                {
                    _year = value;
                    // Year's placeholder is a bare new Year() with no Name set, unlike the other
                    // placeholders.
                    if (_year == null)
                        _year = new Year();

                    RaisePropertyChanged("Year");
                }
            }
        }

        public string Keywords
        {
            get
            {
                return _keywords;
            }
            set
            {
                // String comparison is by value, so setting the same text raises nothing; setting
                // null stores null, so the getter can return null even though the field starts
                // empty.
                if (_keywords != value)
                {
                    _keywords = value;
                    RaisePropertyChanged("Keywords");
                }
            }
        }

        public string ExpirationAndRetention
        {
            get
            {
                return _expirationAndRetention;
            }
            set
            {
                if (_expirationAndRetention != value)
                {
                    _expirationAndRetention = value;
                    RaisePropertyChanged("ExpirationAndRetention");
                }
            }
        }

        /// <summary>
        /// The bool setters all compare before they store, so repeated assignments of the same flag
        /// raise no event.
        /// </summary>
        public bool IsPermanent
        {
            get
            {
                return _isPermanent;
            }
            set
            {
                if (value != _isPermanent)
                {
                    _isPermanent = value;
                    RaisePropertyChanged("IsPermanent");
                }
            }
        }

        public bool IsArchived
        {
            get
            {
                return _isArchived;
            }
            set
            {
                if (value != _isArchived)
                {
                    _isArchived = value;
                    RaisePropertyChanged("IsArchived");
                }
            }
        }

        public bool IsExtendedFile
        {
            get
            {
                return _isExtendedFile;
            }
            set
            {
                if (value != _isExtendedFile)
                {
                    _isExtendedFile = value;
                    RaisePropertyChanged("IsExtendedFile");
                }
            }
        }

        public bool HasPermissionToAddArchivedFiles
        {
            get
            {
                return _hasPermissionToAddArchivedFiles;
            }
            set
            {
                if (value != _hasPermissionToAddArchivedFiles)
                {
                    _hasPermissionToAddArchivedFiles = value;
                    RaisePropertyChanged("HasPermissionToAddArchivedFiles");
                }
            }
        }

        public bool IsExtendedStorageEnabled
        {
            get
            {
                return _isExtendedStorageEnabled;
            }
            set
            {
                if (value != _isExtendedStorageEnabled)
                {
                    _isExtendedStorageEnabled = value;
                    RaisePropertyChanged("IsExtendedStorageEnabled");
                }
            }
        }

        public bool AllowAddToEntityRootFlg
        {
            get
            {
                return _allowAddToEntityRootFlg;
            }
            set
            {
                if (value != _allowAddToEntityRootFlg)
                {
                    _allowAddToEntityRootFlg = value;
                    RaisePropertyChanged("AllowAddToEntityRootFlg");
                }
            }
        }

        public DateTime? ExpiryDate
        {
            get
            {
                return _expiryDate;
            }
            set
            {
                // The lifted != on DateTime? treats two nulls as equal, null and a date as
                // different, and two dates by their value, so clearing an already empty date
                // raises nothing.
                if (value != _expiryDate)
                {
                    _expiryDate = value;
                    RaisePropertyChanged("ExpiryDate");
                }
            }
        }

        public User User
        {
            get
            {
                return _user;
            }
            set
            {
                if (_user != value)
                {
                    _user = value;
                    // User's placeholder is a bare new User(), so after a null assignment a
                    // binding sees an object with default members rather than null.
                    if (_user == null)
                        _user = new User();

                    RaisePropertyChanged("User");
                }
            }
        }

        #endregion

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Does nothing when no handler is subscribed; otherwise it invokes the handlers with this
        /// object as sender and the given name, which must match a property name exactly for WPF
        /// bindings to react.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }

    /// <summary>
    /// One file awaiting approval: where it came from, its size and identifiers, its row state in
    /// the grid, its metadata both as numeric IDs and as objects, and who is reviewing it.
    /// </summary>
    public class PendingFile : INotifyPropertyChanged
    {
        #region Private Variables

        /// <summary>
        /// Strings start empty rather than null, and the object references other than _fileType
        /// start null, the same as in ProcessPendingApprovalFilesInfo.
        /// </summary>
        private string _sourceApp = string.Empty;
        private string _sourceFileName = string.Empty;
        private long _fileSize;
        private string _message = string.Empty;
        private Guid _portalFolderGuid;
        private bool _hasErred;
        private bool _isSelected;
        private bool _isEnabled;
        private Guid _fileGuid;
        private string _fileName = string.Empty;
        /// <summary>
        /// These numeric IDs are kept apart from the FileClass, FileSubclass, FileType and Year
        /// objects; setting one side never updates the other, so code that changes one must set its
        /// partner too.
        /// </summary>
        private long _classIntID;
        private long _subclassIntID;
        private long _fileTypeIntID;
        private long _yearIntID;
        private FileClass _fileClass;
        private FileSubclass _fileSubclass;
        private Year _year;
        private EntityFolderDetail _entityFolderDetail;
        private FileType _fileType = new FileType { Name = string.Empty};
        private string _keywords = string.Empty;
        private bool _isPermanent;
        private bool _isArchived;
        private bool _isExtendedFile;
        private bool _isExtendedStorageEnabled;
        private DateTime? _expiryDate;
        private DateTime _uploadedOn;
        private string _inReviewBy = string.Empty;
        private DateTime? _inReviewDate;
        #endregion

        #region Public Properties

        public string SourceApp
        {
            get
            {
                return _sourceApp;
            }
            set
            {
                if (_sourceApp != value)
                {
                    _sourceApp = value;
                    RaisePropertyChanged("SourceApp");
                }
            }
        }

        public long FileSize
        {
            get
            {
                return _fileSize;
            }
            set
            {
                if (_fileSize != value)
                {
                    _fileSize = value;
                    RaisePropertyChanged("FileSize");
                }
            }
        }

        public string SourceFileName
        {
            get
            {
                return _sourceFileName;
            }
            set
            {
                if (_sourceFileName != value)
                {
                    _sourceFileName = value;
                    RaisePropertyChanged("SourceFileName");
                }
            }
        }

        public Guid PortalFolderGuid
        {
            get
            {
                return _portalFolderGuid;
            }
            set
            {
                if (_portalFolderGuid != value)
                {
                    _portalFolderGuid = value;
                    RaisePropertyChanged("PortalFolderGuid");
                }
            }
        }

        public string Message
        {
            get
            {
                return _message;
            }
            set
            {
                if (_message != value)
                {
                    _message = value;
                    RaisePropertyChanged("Message");
                }
            }
        }

        public bool HasErred
        {
            get
            {
                return _hasErred;
            }
            set
            {
                if (_hasErred != value)
                {
                    _hasErred = value;
                    RaisePropertyChanged("HasErred");
                }
            }
        }

        /// <summary>
        /// IsSelected, IsEnabled, HasErred and Message describe the row's state in the list and are
        /// plain notifying values with no rules linking them.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                if (_isSelected != value)
                {
                    _isSelected = value;
                    RaisePropertyChanged("IsSelected");
                }
            }
        }

        public bool IsEnabled
        {
            get
            {
                return _isEnabled;
            }
            set
            {
                if (_isEnabled != value)
                {
                    _isEnabled = value;
                    RaisePropertyChanged("IsEnabled");
                }
            }
        }

        public Guid FileGuid
        {
            get
            {
                return _fileGuid;
            }
            set
            {
                if (_fileGuid != value)
                {
                    _fileGuid = value;
                    RaisePropertyChanged("FileGuid");
                }
            }
        }

        public string FileName
        {
            get
            {
                return _fileName;
            }
            set
            {
                if (_fileName != value)
                {
                    _fileName = value;
                    RaisePropertyChanged("FileName");
                }
            }
        }

        public long ClassIntID
        {
            get
            {
                return _classIntID;
            }
            set
            {
                if (_classIntID != value)
                {
                    _classIntID = value;
                    RaisePropertyChanged("ClassIntID");
                }
            }
        }

        public long SubclassIntID
        {
            get
            {
                return _subclassIntID;
            }
            set
            {
                if (_subclassIntID != value)
                {
                    _subclassIntID = value;
                    RaisePropertyChanged("SubclassIntID");
                }
            }
        }

        public long FileTypeIntID
        {
            get
            {
                return _fileTypeIntID;
            }
            set
            {
                if (_fileTypeIntID != value)
                {
                    _fileTypeIntID = value;
                    RaisePropertyChanged("FileTypeIntID");
                }
            }
        }

        public long YearIntID
        {
            get
            {
                return _yearIntID;
            }
            set
            {
                if (_yearIntID != value)
                {
                    _yearIntID = value;
                    RaisePropertyChanged("YearIntID");
                }
            }
        }

        /// <summary>
        /// Same placeholder rule as in ProcessPendingApprovalFilesInfo: assigning null stores an
        /// empty-named FileClass and raises FileClass.
        /// </summary>
        public FileClass FileClass
        {
            get
            {
                return _fileClass;
            }
            set
            {
                if (_fileClass != value)
                {
                    _fileClass = value;
                    if (_fileClass == null)
                        _fileClass = new FileClass { Name = string.Empty };

                    RaisePropertyChanged("FileClass");
                }
            }
        }

        public FileSubclass FileSubclass
        {
            get
            {
                return _fileSubclass;
            }
            set
            {
                if (_fileSubclass != value)
                {
                    _fileSubclass = value;
                    if (_fileSubclass == null)
                        _fileSubclass = new FileSubclass { Name = string.Empty };

                    RaisePropertyChanged("FileSubclass");
                }
            }
        }

        public FileType FileType
        {
            get
            {
                return _fileType;
            }
            set
            {
                if (_fileType != value)
                {
                    _fileType = value;
                    if (_fileType == null)
                        _fileType = new FileType { Name = string.Empty };

                    RaisePropertyChanged("FileType");
                }
            }
        }

        public Year Year
        {
            get
            {
                return _year;
            }
            set
            {
                if (_year != value)
                {
                    _year = value;
                    if (_year == null)
                        _year = new Year();

                    RaisePropertyChanged("Year");
                }
            }
        }

        public EntityFolderDetail EntityFolderDetail
        {
            get
            {
                return _entityFolderDetail;
            }
            set
            {
                if (_entityFolderDetail != value)
                {
                    _entityFolderDetail = value;
                    if (_entityFolderDetail == null)
                        _entityFolderDetail = new EntityFolderDetail { Name = string.Empty };

                    RaisePropertyChanged("EntityFolderDetail");
                }
            }
        }

        public string Keywords
        {
            get
            {
                return _keywords;
            }
            set
            {
                if (_keywords != value)
                {
                    _keywords = value;
                    RaisePropertyChanged("Keywords");
                }
            }
        }

        public bool IsPermanent
        {
            get
            {
                return _isPermanent;
            }
            set
            {
                if (value != _isPermanent)
                {
                    _isPermanent = value;
                    RaisePropertyChanged("IsPermanent");
                }
            }
        }

        public bool IsArchived
        {
            get
            {
                return _isArchived;
            }
            set
            {
                if (value != _isArchived)
                {
                    _isArchived = value;
                    RaisePropertyChanged("IsArchived");
                }
            }
        }

        public bool IsExtendedFile
        {
            get
            {
                return _isExtendedFile;
            }
            set
            {
                if (value != _isExtendedFile)
                {
                    _isExtendedFile = value;
                    RaisePropertyChanged("IsExtendedFile");
                }
            }
        }

        public bool IsExtendedStorageEnabled
        {
            get
            {
                return _isExtendedStorageEnabled;
            }
            set
            {
                if (value != _isExtendedStorageEnabled)
                {
                    _isExtendedStorageEnabled = value;
                    RaisePropertyChanged("IsExtendedStorageEnabled");
                }
            }
        }

        public DateTime? ExpiryDate
        {
            get
            {
                return _expiryDate;
            }
            set
            {
                if (value != _expiryDate)
                {
                    _expiryDate = value;
                    RaisePropertyChanged("ExpiryDate");
                }
            }
        }

        /// <summary>
        /// UploadedOn is a non-nullable DateTime, so until it is set it holds DateTime.MinValue.
        /// </summary>
        public DateTime UploadedOn
        {
            get
            {
                return _uploadedOn;
            }
            set
            {
                if (value != _uploadedOn)
                {
                    _uploadedOn = value;
                    RaisePropertyChanged("UploadedOn");
                }
            }
        }

        public string InReviewBy
        {
            get
            {
                return _inReviewBy;
            }
            set
            {
                if (_inReviewBy != value)
                {
                    _inReviewBy = value;
                    RaisePropertyChanged("InReviewBy");
                }
            }
        }

        /// <summary>
        /// The null-aware comparison works as it does for ExpiryDate, so clearing an already empty
        /// review date raises nothing.
        /// </summary>
        public DateTime? InReviewDate
        {
            get
            {
                return _inReviewDate;
            }
            set
            {
                if (value != _inReviewDate)
                {
                    _inReviewDate = value;
                    RaisePropertyChanged("InReviewDate");
                }
            }
        }

        /// <summary>
        /// This computed flag raises no event of its own, so a binding to it does not refresh when
        /// SourceApp changes after binding.
        /// </summary>
        public bool IsPublishedFromPortalSDK
        {
            // The test is a case-sensitive ordinal match on "D": a new file with the empty default
            // SourceApp returns true, and only a SourceApp of exactly "D" returns false.
            get { return SourceApp != "D"; }
        }
        
        #endregion

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Works the same way as the helper in ProcessPendingApprovalFilesInfo: it does nothing
        /// when there are no subscribers.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }

    /// <summary>
    /// Because PendingFile implements INotifyPropertyChanged, this BindingList also raises
    /// ListChanged with ItemChanged when a row's property changes, as well as on add and remove.
    /// </summary>
    public class PendingFileList : BindingList<PendingFile>
    {
        public PendingFileList()
        {
        }
    }

    #region Converter for Image Source to fetch image for panel(s)

    /// <summary>
    /// Turns one value into one of two icon bitmaps for single-value bindings; it works one way
    /// only.
    /// </summary>
    public class FolderImageSourceConvertor : IValueConverter
    {
        #region IValueConverter Members

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Written as System.Convert because this class's own Convert method would
                // otherwise hide the framework type. A null value gives false and so the second
                // image, a string such as "True" is parsed, and a value that cannot be converted
                // throws and is caught below.
                bool isExtendedFile = System.Convert.ToBoolean(value, CultureInfo.CurrentCulture);

                string imageSourcePath = string.Empty;

                // True chooses the extended_16 image and false the managed_16 image, both as pack
                // URIs into the Common UI assembly.
                if (isExtendedFile)
                {
                    imageSourcePath = "pack://application:,,,/MELRILIX.Document.UI.Common;component/Images/extended_16.png";
                }
                else
                {
                    imageSourcePath = "pack://application:,,,/MELRILIX.Document.UI.Common;component/Images/managed_16.png";
                }

                // BeginInit and EndInit wrap the UriSource assignment so the image loads once with
                // the URI already set.
                BitmapImage imageSource = new BitmapImage();
                imageSource.BeginInit();
                imageSource.UriSource = new Uri(imageSourcePath);
                imageSource.EndInit();

                // A frozen bitmap cannot be changed and can be used from threads other than the
                // one that made it; the CanFreeze check avoids the exception Freeze throws when
                // freezing is not possible.
                if (imageSource.CanFreeze) imageSource.Freeze();
                return imageSource;
            }
            catch
            {
            }

            // Any exception in the try block, such as a bad cast or a resource that fails to load,
            // ends here, and the bound image shows nothing.
            return null;
        }

        /// <summary>
        /// Throws when called, so bind this converter with OneWay or OneTime mode, never TwoWay.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion

    }
    #endregion

    #region Converter for Image Visibility for extended folder

    /// <summary>
    /// Decides whether the storage icon is shown, using a MultiBinding that must supply the
    /// PendingFile first and the folder detail third.
    /// </summary>
    public class FolderImageVisibilityConvertor : IMultiValueConverter
    {
        #region IMultiValueConverter Members
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // The as casts give null rather than throwing on a wrong type; with fewer than
                // three values the index access throws and the catch returns Collapsed.
                PendingFile pendingFile = values[0] as PendingFile;
                EntityFolderDetail folderDetail = values[2] as EntityFolderDetail;

                if (pendingFile == null)
                    return Visibility.Collapsed;

                // Visible only when extended storage is on for the file and the folder's relevant
                // GUID is set. A custom folder is judged by CustomFolderGUID and any other folder
                // by FolderTemplateDetailGUID: a custom folder with an empty CustomFolderGUID
                // stays Collapsed even if its template GUID is set. With the flag off, && never
                // reads folderDetail; with the flag on and folderDetail null, the exception is
                // caught and Collapsed is returned.
                if (pendingFile.IsExtendedStorageEnabled && (folderDetail.IsCustomFolder ? folderDetail.CustomFolderGUID : folderDetail.FolderTemplateDetailGUID) != Guid.Empty)
                    return Visibility.Visible;

                return Visibility.Collapsed;

            }
            catch
            {

            }

            // Every failure, including a null folder or a short values array, collapses the icon
            // rather than showing it.
            return Visibility.Collapsed;
        }

        /// <summary>
        /// Throws when called, so the MultiBinding must be one-way.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }

    #endregion

    #region Converter for Image Source to fetch image for Tiles

    /// <summary>
    /// A multi-value version of the image converter for tiles: it reads only values[0] as a
    /// PendingFile and takes the extended flag from that file.
    /// </summary>
    public class FolderImageSourceConvertor1 : IMultiValueConverter
    {
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                PendingFile pendingFile = values[0] as PendingFile;

                string imageSourcePath = string.Empty;

                // Returns the empty path string, not a bitmap, when the first value is not a
                // PendingFile.
                if (pendingFile == null)
                    return imageSourcePath;


                // With extended storage off, no icon is built and the empty string is returned;
                // only with it on does the IsExtendedFile flag choose between the two images.
                if (!pendingFile.IsExtendedStorageEnabled)
                    return imageSourcePath;

                if (pendingFile.IsExtendedFile)
                {
                    imageSourcePath = "pack://application:,,,/MELRILIX.Document.UI.Common;component/Images/extended_16.png";
                }
                else
                {
                    imageSourcePath = "pack://application:,,,/MELRILIX.Document.UI.Common;component/Images/managed_16.png";
                }

                BitmapImage imageSource = new BitmapImage();
                imageSource.BeginInit();
                imageSource.UriSource = new Uri(imageSourcePath);
                imageSource.EndInit();

                // Frozen for the same reason as in FolderImageSourceConvertor.
                if (imageSource.CanFreeze) imageSource.Freeze();
                return imageSource;
            }
            catch
            {
            }

            // An exception while building the bitmap yields null, which differs from the empty
            // string returned by the early exits above.
            return null;
        }

        /// <summary>
        /// Throws when called, so the MultiBinding must be one-way.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
    #endregion

    /// <summary>
    /// Carries the file, the user's email address and the portal ID to whatever handles a
    /// clarification request; it raises no change notifications and checks none of its values.
    /// </summary>
    public class DataForRequestClarification
    {
        public Guid FileGuid { get; set; }

        public string UserEmailAddress { get; set; }

        public long PortalIntID { get; set; }
    }
}
