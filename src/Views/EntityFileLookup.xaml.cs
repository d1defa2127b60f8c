/*
 * A WPF control for picking one entity: the user picks an entity type in a combo box, then picks
 * an entity from a type-ahead suggestion list. The chosen type and ID are published through
 * DashboardEntityFilesLookupEntityChanged. On first load it hosts a file-list grid obtained from
 * the presenter's services and starts a background worker that fetches the root firm entity. Later
 * type selections use that firm's FirmIntID to load the candidate entities into _sourceEntities.
 * The text box filters those candidates into myList. Enter, Tab, a click or leaving the text box
 * commits the text through OnEntityNameLostFocus. Two flags, _fromListBox and _fromNavigationKeys,
 * keep programmatic text changes and moves into the list from filtering or committing by mistake.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MELRILIX.Document.UI.Common.UIClasses;
using MELRILIX.Pfx.Document.Services.AdminService;
using MELRILIX.Pfx.Document.Services.SearchService;
using EntityType = MELRILIX.Pfx.Document.Services.SearchService.EntityType;
using ResourceCommon = Melrilix.Document.Ui.Resources.Common;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using Melrilix.Document.Ui.Resources;
using MELRILIX.Document.UI.Common.UIEntities;
using System.ComponentModel;
using MELRILIX.Document.UI.DocumentCentral.Interface.Views;
using MELRILIX.Document.UI.Common;
using Microsoft.Practices.CompositeUI.Utility;

namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    [SmartPart]
    public sealed partial class EntityFileLookup : UserControl, IEntityFileLookup
    {
        /// <summary>
        /// Holds no results of its own. It is replaced with a fresh empty list on each load and on
        /// each non-firm type selection, and that empty list is handed to the grid.
        /// </summary>
        private DocumentSearchResultList documentResultList;

        /// <summary>
        /// Created in ShowFileListSmartPart on the first load. It is null until then, so
        /// RefreshDocuments and Dispose depend on Loaded having run.
        /// </summary>
        IFileListGrid _fileListGrid;
        /// <summary>
        /// Set just before the code writes txtEntityName.Text itself. It makes the next TextChanged
        /// skip filtering, and TextChanged then clears it, so it suppresses exactly one change.
        /// </summary>
        bool _fromListBox;

        /// <summary>
        /// With forTest true, InitializeComponent and all handler wiring are skipped, so the named
        /// XAML elements stay null. RunWorkerCompleted checks _forTest before touching the combo
        /// box for that reason.
        /// </summary>
        public EntityFileLookup(bool forTest)
        {
            _forTest = forTest;

            if (!forTest)
            {
                Init();
            }
        }

        public EntityFileLookup()
        {
            Init();
        }

        private void Init()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(EntityFileLookup_Loaded);
            this.myList.PreviewKeyDown += new KeyEventHandler(myList_PreviewKeyDown);
            this.myList.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(myList_PreviewMouseLeftButtonUp);
            this.txtEntityName.TextChanged += new TextChangedEventHandler(txtEntityName_TextChanged);
            this.cmbEntityType.SelectionChanged += new SelectionChangedEventHandler(cmbEntityType_SelectionChanged);
            this.txtEntityName.PreviewKeyDown += new KeyEventHandler(txtEntityName_PreviewKeyDown);
            this.txtEntityName.GotFocus += new RoutedEventHandler(txtEntityName_GotFocus);
            this.txtEntityName.LostKeyboardFocus += new KeyboardFocusChangedEventHandler(txtEntityName_LostKeyboardFocus);
            this.Unloaded += new RoutedEventHandler(EntityFileLookup_Unloaded);
        }

        private void EntityFileLookup_Unloaded(object sender, RoutedEventArgs e)
        {
        }
	
        /// <summary>
        /// Set by the background worker to the first firm returned for the current firm ID. It
        /// stays null if that lookup returns nothing. Every branch of the type selection reads its
        /// FirmIntID, except a name that matches none of the known types.
        /// </summary>
        Entity _rootSourceEntity = null;
        /// <summary>
        /// Starts as an empty list, so typing before any type is chosen finds no suggestions. It
        /// keeps its previous contents when a selected type name matches none of the known
        /// constants.
        /// </summary>
        IEnumerable<Entity> _sourceEntities = new List<Entity>();
        /// <summary>
        /// True while the Down arrow has moved the user into the suggestion list.
        /// OnEntityNameLostFocus does nothing while it is set, so moving focus into the ListBox
        /// does not commit the half-typed text.
        /// </summary>
        bool _fromNavigationKeys = false;

        EntityFileLookupPreasenter _presenter = null;
        BackgroundWorker bw = new BackgroundWorker();

        private void ShowFileListSmartPart()
        {
            // The grid is looked up by the presenter's work item and this control's SmartPartName,
            // so SmartPartName must be set before the first Loaded.
            _fileListGrid = (IFileListGrid)_presenter.GetDocumentServices<IEntityFileLookup>().GetEntityFileLookupSmartPart(_presenter.WorkItem, this.SmartPartName);
            gridFileListContainer.Children.Add((UIElement)_fileListGrid);
        }

        /// <summary>
        /// The ObjectBuilder [CreateNew] attribute has a new presenter built and injected here. The
        /// setter links the presenter back to this view, and Dispose undoes that link.
        /// </summary>
        [CreateNew]
        public EntityFileLookupPreasenter Presenter
        {
            set
            {
                _presenter = value;
                _presenter.View = this;
            }
        }

        /// <summary>
        /// Publishes the given type and ID as the current entity. The firm branch of the combo
        /// handler and OnEntityNameLostFocus both commit through this method.
        /// </summary>
        public void LoadAllEntityFiles(EntityType entityType, long entityIntID)
        {

            OnDashboardEntityFilesLookupEntityChanged(entityType, entityIntID);
        }

        Cursor currentCursor = null;
        /// <summary>
        /// Ensures the grid is added and the worker is started only once, even if Loaded fires
        /// again after the control is re-parented.
        /// </summary>
        bool _isLoaded = false;

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void EntityFileLookup_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Fills the entity types only when the combo box has none yet. On the first load
                // this runs before the worker has set _rootSourceEntity.
                if (this.cmbEntityType.ItemsSource == null || this.cmbEntityType.Items.Count <= 0)
                {
                    EntityList entityTypes = EntityHelper.GetEntityComboItems(_rootSourceEntity, false);
                    this.cmbEntityType.ItemsSource = entityTypes;
                }

                // These subscriptions are added on every Loaded, while the worker itself is
                // started only once under _isLoaded below.
                bw.DoWork += new DoWorkEventHandler(bw_DoWork);
                bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);

                this.cmbEntityType.DisplayMemberPath = "DisplayName";
                this.cmbEntityType.SelectedValuePath = "DisplayName";
                documentResultList = new DocumentSearchResultList();

                if (!_isLoaded)
                {
                    ShowFileListSmartPart();
                    _isLoaded = true;

                    if (!bw.IsBusy)
                    {
                        // IsBusy guards against RunWorkerAsync throwing InvalidOperationException
                        // while a previous run is still active.
                        bw.RunWorkerAsync();
                    }
                }

            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Central.EntFileLookup_Title, ex.Message);
            }
        }


        void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            // DoWork runs on a thread-pool thread, so the cursor must be read and set through the
            // dispatcher. Invoke blocks until that is done, and the saved cursor is restored in
            // RunWorkerCompleted.
            this.Dispatcher.Invoke(new System.Action(() =>
            {
                currentCursor = this.Cursor;
                this.Cursor = System.Windows.Input.Cursors.Wait;
            }));

            BackgroundWorker worker = sender as BackgroundWorker;
            // When cancellation is requested, the result is marked cancelled and the firm lookup
            // is skipped, which leaves _rootSourceEntity as it was.
            if (worker.CancellationPending)
            {

                e.Cancel = true;
            }
            else
            {

                // The firm lookup runs off the UI thread. Only the first firm is kept, and an
                // empty result leaves the root entity null.
                EntityList firms = EntityHelper.GetFirms(DocumentHelper.GetFirmIntID());
                _rootSourceEntity = firms.FirstOrDefault();

            }

        }
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // The cursor is restored and the combo box enabled before the error check, so both
                // happen even when the worker failed.
                this.Dispatcher.Invoke(new System.Action(() =>
                {                   
                    this.Cursor = currentCursor;
                }));
                if (!_forTest) this.cmbEntityType.IsEnabled = true;

                // An exception thrown in DoWork arrives here in e.Error. It is rewrapped and
                // thrown so that the single catch below shows it like any other failure.
                if (e.Error != null)
                {
                    throw new DocumentApplicationException(e.Error.Message);
                }


            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Central.EntFileLookup_Title, ex.Message);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void cmbEntityType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Selection changes that only remove items, such as clearing the selection, carry
                // no added item and are ignored.
                if (e.AddedItems == null || e.AddedItems.Count == 0 || e.AddedItems[0] == null)
                {
                    return;
                }

                // Publishes an empty selection (Undefined, 0) first, so listeners drop the
                // previous entity before the new type's list is loaded.
                OnDashboardEntityFilesLookupEntityChanged(EntityType.Undefined, 0);

                Entity comboSelectedItem = e.AddedItems[0] as Entity;

                string entityName = comboSelectedItem.Name;

                #region //Filter the list


                // Matches the displayed type name against the resource constants, ignoring case.
                // For example, choosing the office entry loads GetOffices for the root firm's
                // FirmIntID.
                if (string.Equals(entityName, ResourceCommon.Const_Entity_Firm, StringComparison.CurrentCultureIgnoreCase))
                {
                    _sourceEntities = EntityHelper.GetFirms(_rootSourceEntity.FirmIntID);
                }
                else if (string.Equals(entityName, ResourceCommon.Const_Entity_Office, StringComparison.CurrentCultureIgnoreCase))
                {
                    _sourceEntities = EntityHelper.GetOffices(_rootSourceEntity.FirmIntID);

                }
                else if (string.Equals(entityName, ResourceCommon.Const_Entity_BU, StringComparison.CurrentCultureIgnoreCase))
                {
                    _sourceEntities = EntityHelper.GetBusinessUnits(_rootSourceEntity.FirmIntID);
                }
                else if (string.Equals(entityName, ResourceCommon.Const_Entity_Client, StringComparison.CurrentCultureIgnoreCase))
                {
                    _sourceEntities = EntityHelper.GetClients(_rootSourceEntity.FirmIntID);
                }
                else if (string.Equals(entityName, ResourceCommon.Const_Entity_Staff, StringComparison.CurrentCultureIgnoreCase))
                {
                    _sourceEntities = EntityHelper.GetStaffs(_rootSourceEntity.FirmIntID);

                }
                else if (string.Equals(entityName, ResourceCommon.Const_Entity_Nonclient, StringComparison.CurrentCultureIgnoreCase))
                {
                    _sourceEntities = EntityHelper.GetNonclients(_rootSourceEntity.FirmIntID);
                }

                lblEntityType.Content = entityName + ":   ";
                #endregion

                #region //Show/Hide the list based on entity type
                // Any type other than firm starts with an empty text box, the full candidate list
                // and a grid refreshed with an empty result list. The user must then pick an
                // entity.
                if (!string.Equals(entityName, ResourceCommon.Const_Entity_Firm, StringComparison.CurrentCultureIgnoreCase))
                {
                    // Clearing the text raises TextChanged. An empty string skips filtering, so
                    // this does not reopen the suggestions.
                    this.txtEntityName.Text = string.Empty;
                    SetAutoSuggestVisibility(Visibility.Collapsed);

                    this.myList.DisplayMemberPath = "DisplayNameWithID";
                    this.myList.SelectedValuePath = "EntityIntID";
                    this.myList.ItemsSource = _sourceEntities;
                    documentResultList = new DocumentSearchResultList();
                    _fileListGrid.RefreshDocuments(0, documentResultList);
                }
                else
                {
                    // The firm type needs no choice. The flag stops the text assignment below from
                    // opening suggestions, and the current firm is committed at once.
                    _fromListBox = true;
                    SetAutoSuggestVisibility(Visibility.Collapsed);

                    // Picks the firm whose FirmIntID equals the current firm ID. If none matches,
                    // firmEntity is null and the next line's exception ends up in the catch below.
                    Entity firmEntity = _sourceEntities.FirstOrDefault<Entity>(m => m.FirmIntID == DocumentHelper.GetFirmIntID());
                    this.txtEntityName.Text = firmEntity.DisplayNameWithID;
                    LoadAllEntityFiles(EntityType.Undefined, firmEntity.EntityIntID);
                }
                #endregion

            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Central.EntFileLookup_Title, ex.Message);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        void myList_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Escape closes the suggestions and marks the key handled, and focus stays in the
                // list.
                if (e.Key == Key.Escape)
                {
                    SetAutoSuggestVisibility(Visibility.Collapsed);
                    e.Handled = true;
                }
                else if (e.Key == Key.Return)
                {
                    // Enter commits the highlighted item. _fromListBox stops the text assignment
                    // from refiltering, and clearing _fromNavigationKeys lets
                    // OnEntityNameLostFocus run. If no item is selected, the flag is left set
                    // until the next TextChanged.
                    _fromListBox = true;
                    _fromNavigationKeys = false;
                    Entity item = this.myList.SelectedItem as Entity;
                    SetAutoSuggestVisibility(Visibility.Collapsed);
                    e.Handled = true;
                    if (item != null)
                    {
                        txtEntityName.Text = item.DisplayNameWithID;
                    }
                    OnEntityNameLostFocus();
                    this.txtEntityName.Focus();
                    SetAutoSuggestVisibility(Visibility.Collapsed);
                    e.Handled = true;
                }
                else if (e.Key == Key.Back)
                {
                    // Backspace moves focus back to the text box and leaves the key unhandled.
                    this.txtEntityName.Focus();
                }
                else if (e.Key == Key.Tab)
                {
                    // Tab commits like Enter but does not move focus back to the text box.
                    _fromListBox = true;
                    _fromNavigationKeys = false;
                    Entity item = this.myList.SelectedItem as Entity;
                    if (item != null)
                    {
                        txtEntityName.Text = item.DisplayNameWithID;
                    }
                    OnEntityNameLostFocus();
                    SetAutoSuggestVisibility(Visibility.Collapsed);
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Central.EntFileLookup_Title, ex.Message);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        void myList_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Clicks on the scroll bar's thumb or arrow buttons scroll the list and must not
                // commit the highlighted item.
                if (e.OriginalSource is System.Windows.Controls.Primitives.Thumb || e.OriginalSource is System.Windows.Controls.Primitives.RepeatButton) return;
                _fromNavigationKeys = false;
                Entity item = ((ListBox)e.Source).SelectedItem as Entity;

                if (item != null)
                {
                    // _fromListBox is not set here, so this assignment refilters and may show the
                    // list again. The hide call after the commit closes it.
                    txtEntityName.Text = item.DisplayNameWithID;
                }
                OnEntityNameLostFocus();
                SetAutoSuggestVisibility(Visibility.Collapsed);
                e.Handled = true;
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Central.EntFileLookup_Title, ex.Message);
            }
        }

        private void SetAutoSuggestVisibility(Visibility visibility)
        {

            // The popup canvas and the list are sized to the text box's current rendered width and
            // a fixed height of 147.
            this.entityCanvas.Width = this.txtEntityName.ActualWidth;
            this.myList.Width = this.txtEntityName.ActualWidth;

            int itemCount = this.myList.Items.Count;
            this.myList.Height = this.entityCanvas.Height = 147;

            if (visibility == Visibility.Visible)
            {
                this.entityCanvas.Visibility = visibility;
            }
            else
            {
                // Every value other than Visible, including Collapsed, becomes Hidden. The canvas
                // then keeps its layout space instead of collapsing.
                this.entityCanvas.Visibility = Visibility.Hidden;
            }
        }

        private void txtEntityName_GotFocus(object sender, RoutedEventArgs e)
        {
            // Entering the text box clears the navigation flag, so leaving it again commits
            // whatever it holds.
            _fromNavigationKeys = false;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void txtEntityName_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            try
            {
                // Focus moving to a ListBoxItem means the user is choosing a suggestion, so
                // nothing is committed. A null NewFocus, where no element receives focus, also
                // commits nothing.
                if (e.NewFocus != null && !(e.NewFocus is ListBoxItem))
                {
                    OnEntityNameLostFocus();
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Central.EntFileLookup_Title, ex.Message);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void OnEntityNameLostFocus()
        {
            try
            {
                if (!_fromNavigationKeys)
                {
                    SetAutoSuggestVisibility(Visibility.Collapsed);

                    Entity selectedEntry = null;

                    // Empty text publishes Undefined with ID 0, so listeners clear their entity.
                    if (this.txtEntityName.Text == string.Empty)
                    {
                        OnDashboardEntityFilesLookupEntityChanged(EntityType.Undefined, 0);
                        return;
                    }
                    // The lookup runs only when the trimmed text differs from the text box's Tag,
                    // ignoring case. Text equal to the Tag publishes nothing.
                    if (!this.txtEntityName.Text.Trim().Equals(this.txtEntityName.Tag.ToString().Trim(), StringComparison.CurrentCultureIgnoreCase))
                    {
                        // Needs an exact, case-insensitive match on DisplayNameWithID. Partly
                        // typed text that matches no entity leaves selectedEntry null, and then
                        // nothing is published.
                        selectedEntry = _sourceEntities.FirstOrDefault<Entity>(m => m.DisplayNameWithID.Equals(this.txtEntityName.Text, StringComparison.CurrentCultureIgnoreCase));
                    }
                    if (selectedEntry != null)
                    {

                        // The entity's numeric type is cast straight to the search service's
                        // EntityType, so the two numberings must agree.
                        EntityType entityType = (EntityType)selectedEntry.EntityType;
                        LoadAllEntityFiles(entityType, selectedEntry.EntityIntID);

                    }
                    if (documentResultList == null) documentResultList = new DocumentSearchResultList();
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Central.EntFileLookup_Title, ex.Message);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void txtEntityName_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Text written by the code with _fromListBox set skips filtering. The flag is
                // cleared at the end of this method in either case.
                if (!_fromListBox)
                {
                    if (this.myList != null)
                    {
                        string nameToBeSearched = this.txtEntityName.Text;
                        if (!String.IsNullOrEmpty(nameToBeSearched))
                        {
                            // The query is lazy: it is only enumerated when the list binds to it.
                            // It keeps the candidates whose DisplayNameWithID satisfies
                            // ContainsAIText for the trimmed input.
                            var filteredEntities = from entity in _sourceEntities
                                                   where entity.DisplayNameWithID.ContainsAIText(nameToBeSearched.Trim())
                                                   select entity;

                            this.myList.DisplayMemberPath = "DisplayNameWithID";
                            this.myList.SelectedValuePath = "EntityIntID";
                            this.myList.ItemsSource = filteredEntities;
                            // The first match is preselected so Enter commits it at once. When
                            // nothing matches, the list and its visibility are left as they were.
                            if (this.myList.HasItems)
                            {
                                this.myList.SelectedIndex = 0;
                                SetAutoSuggestVisibility(Visibility.Visible);
                            }
                        }
                    }
                }
                _fromListBox = false;
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Central.EntFileLookup_Title, ex.Message);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void txtEntityName_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.Escape)
                {
                    SetAutoSuggestVisibility(Visibility.Collapsed);
                    e.Handled = true;
                }
                else if (e.Key == Key.Down)
                {
                    // Setting this before the list takes focus stops the text box's focus loss
                    // from committing. Focus lands on the ListBox itself, which the ListBoxItem
                    // check in the lost-focus handler does not cover.
                    _fromNavigationKeys = true;
                    string nameToBeSearched = this.txtEntityName.Text;
                    var filteredEntities = from entity in _sourceEntities
                                           where entity.DisplayNameWithID.ContainsAIText(nameToBeSearched.Trim())
                                           select entity;

                    this.myList.DisplayMemberPath = "DisplayNameWithID";
                    this.myList.SelectedValuePath = "EntityIntID";
                    this.myList.ItemsSource = filteredEntities;
                    if (this.myList.HasItems)
                    {
                        this.myList.SelectedIndex = 0;
                        SetAutoSuggestVisibility(Visibility.Visible);
                        this.myList.Focus();
                    }
                    else
                    {
                        // When nothing matches, the list is hidden and the navigation flag stays
                        // set until the text box gets focus again or an item is committed.
                        SetAutoSuggestVisibility(Visibility.Collapsed);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.DisplayErrorMessage(Central.EntFileLookup_Title, ex.Message);
            }
        }

        private void OnDashboardEntityFilesLookupEntityChanged(EntityType entityType, long entityIntID)
        {
            // The handler is copied to a local first, so a subscriber removed between the null
            // check and the call cannot cause a null invocation.
            var handler = this.DashboardEntityFilesLookupEntityChanged;
            // With the event broker's [EventPublication] topic below, this call reaches the
            // topic's subscribers. The payload carries only the entity ID and type.
            if (handler != null) handler(this, new DataEventArgs<MELRILIX.Document.UI.Common.UIEntities.EntityViewAllFilesDetail>(new EntityViewAllFilesDetail { EntityIntID = entityIntID, EntityType = entityType }));
        }

        bool _forTest = false;
        bool isDisposed = false;

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void Dispose()
        {
            // A second call does nothing. If any step below throws, the rest are skipped, the
            // exception is discarded, and the control is still marked disposed.
            if (!isDisposed)
            {
                try
                {
                    // Removing a freshly created delegate works because delegates for the same
                    // instance method compare equal.
                    this.Loaded -= new RoutedEventHandler(EntityFileLookup_Loaded);
                    this.myList.PreviewKeyDown -= new KeyEventHandler(myList_PreviewKeyDown);
                    this.myList.PreviewMouseLeftButtonUp -= new MouseButtonEventHandler(myList_PreviewMouseLeftButtonUp);
                    this.txtEntityName.TextChanged -= new TextChangedEventHandler(txtEntityName_TextChanged);
                    this.cmbEntityType.SelectionChanged -= new SelectionChangedEventHandler(cmbEntityType_SelectionChanged);
                    this.txtEntityName.PreviewKeyDown -= new KeyEventHandler(txtEntityName_PreviewKeyDown);
                    this.txtEntityName.GotFocus -= new RoutedEventHandler(txtEntityName_GotFocus);
                    this.txtEntityName.LostKeyboardFocus -= new KeyboardFocusChangedEventHandler(txtEntityName_LostKeyboardFocus);

                    this.Resources.MergedDictionaries.Clear();
                    this.Resources.Clear();
                    this.Resources = null;

                    ((IDisposable)_fileListGrid).Dispose();

                    if (bw != null)
                    {
                        // The worker handlers are detached before disposal, and the field is set
                        // to null so later code sees no worker.
                        bw.DoWork -= new DoWorkEventHandler(bw_DoWork);
                        bw.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
                        bw.Dispose();
                        bw = null;
                    }

                    // Breaks the link the Presenter setter made between view and presenter.
                    _presenter.View = null;
                    _presenter = null;
                }
                catch
                {
                }

                isDisposed = true;
            }
        }

        /// <summary>
        /// Passed as the key when the file-list grid is requested from the presenter's services.
        /// </summary>
        public string SmartPartName { get; set; }

        [EventPublication("DashboardEntityFilesLookupEntityChanged")]
        public event EventHandler<DataEventArgs<EntityViewAllFilesDetail>> DashboardEntityFilesLookupEntityChanged;
    }
}
