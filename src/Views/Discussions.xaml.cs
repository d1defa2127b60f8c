/*
 * Shows the current user's file discussions in an Infragistics data grid and keeps the grid layout
 * for each user. The presenter is injected through the Presenter setter before the control loads.
 * On the first Loaded, the control applies the saved or default layout and fetches the list on a
 * thread-pool thread. It then binds the list on the dispatcher. Broker topics, Refresh and Reset
 * reload the list synchronously. A double-click or a hyperlink opens the active discussion. The
 * layout and the expand-all state in _isExpanded are saved on every Unloaded and again in Dispose.
 */
using System;
using System.Windows;
using System.Threading;
using System.Windows.Input;
using MELRILIX.CommonUIFramework.Infrastructure.Interface;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Utility;
using Microsoft.Practices.ObjectBuilder;
using Infragistics.Windows;
using Infragistics.Windows.DataPresenter;
using Infragistics.Windows.DataPresenter.Events;
using MELRILIX.Document.UI.Common;
using MELRILIX.Document.UI.Common.UIClasses;
using MELRILIX.Document.UI.Common.UserControls;
using MELRILIX.Document.UI.Layout.Interface;
using MELRILIX.Document.UI.Layout.Interface.Services;
using MELRILIX.Pfx.Document.BusinessEntities;
using MELRILIX.Pfx.Document.Services.AdminService;
using MELRILIX.Pfx.Document.Services.SearchService;
using MELRILIX.Pfx.Document.Services.FileDiscussionService;
using System.Diagnostics.CodeAnalysis;
#pragma warning disable 1591


namespace MELRILIX.Document.UI.DocumentCentral.Views
{
	/// <summary>
	/// Discussions
	/// </summary>
	[SmartPart]
	public sealed partial class Discussions : System.Windows.Controls.UserControl, IDiscussions, UIClasses.IXamGridExtension, IDisposable
	{
		#region Variable Declaration

    private long _firmIntID;
    private long _userIntID;
    private Guid _userGuid;
		private DiscussionsPresenter _presenter;
    /// <summary>
    /// Set after the first layout restore and data fetch in Discussions_Loaded, so later Loaded
    /// events and ShowList calls skip both. ShowList reads this flag but never sets it.
    /// </summary>
    private bool _isLoaded = false;
    /// <summary>
    /// True when all records should be shown expanded. It is restored from the first saved layout
    /// entity, changed by ExpandAll and CollapseAll, and passed on each time the layout is saved.
    /// </summary>
    private bool _isExpanded = false;
    private User _user = null;
    private FileDiscussionList fileDiscussionList = null;
    /// <summary>
    /// When true, the next Loaded event restores the layout once and clears the flag.
    /// </summary>
    private bool _isShowList = false;
    /// <summary>
    /// Starts as an empty object instead of null because it is passed to
    /// GridLayout.UpdateSearchGridLayout on every unload, even if nothing was loaded.
    /// </summary>
    UserSearchDetails userSearchDetails = new UserSearchDetails();
    /// <summary>
    /// Holds only the first entry of the loaded SearchGridLayoutInfo list; any other entries are
    /// ignored.
    /// </summary>
    SearchGridLayout _gridLayoutInfo = null;

		#endregion Variable Declaration

		#region Constructors

		/// <summary>
		/// Discussions
		/// </summary>
		public Discussions()
		{
			    this.InitializeComponent();

          this.Loaded += new RoutedEventHandler(Discussions_Loaded);
          this.Unloaded += new RoutedEventHandler(Discussions_Unloaded);

          // NaN is WPF's automatic size, so the control takes its size from its container.
          this.Width = double.NaN;
          this.Height = double.NaN;
          // The current user is read while the control is being built, so a user must already be
          // available at that point.
          _user = DocumentHelper.GetUser();
          _firmIntID = _user.FirmIntID;
          _userIntID = _user.UserIntID;
          _userGuid = _user.UserGuid;

      xamGridDiscussions.Grouped += new EventHandler<GroupedEventArgs>(xamGridDiscussions_Grouped);
      xamGridDiscussions.MouseDoubleClick += new MouseButtonEventHandler(xamGridDiscussions_MouseDoubleClick);
      CommonHelper.DisableNonRecordAreaContextMenu(xamGridDiscussions);
    }

    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
    private void xamGridDiscussions_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
      try
      {
        // OriginalSource is the innermost element that was hit, often a text or border part inside
        // a cell.
        DependencyObject target = e.OriginalSource as DependencyObject;
        if (target == null)
          return;

        CellValuePresenter cvp = null;
        if (target is CellValuePresenter)
          cvp = target as CellValuePresenter;
        else
        {
          // A double-click whose source is a Border is marked handled and ignored.
          if (target is System.Windows.Controls.Border)
          {
            e.Handled = true;
            return;
          }
          else
            cvp = Utilities.GetAncestorFromType(target, typeof(CellValuePresenter), true) as CellValuePresenter;
        }

        if (cvp == null)
          return;

        // A record that is already selected keeps the current multi-selection; otherwise the
        // selection is cleared before the record becomes active.
        if (!(xamGridDiscussions.SelectedItems.Records.Contains(cvp.Record)))
          xamGridDiscussions.SelectedItems.Records.Clear();
        xamGridDiscussions.ActiveRecord = cvp.Record;

        // Reuses the hyperlink logic, which reads only ActiveRecord, so null arguments are fine.
        Hyperlink_Click(null, null);
      }
      catch (Exception ex)
      {
        ExceptionHelper.Handle(ex);
      }
    }

    private void xamGridDiscussions_Grouped(object sender, GroupedEventArgs e)
    {
      TopPanelHelper.ShowTopButtons(e.Groups, lstTopPanel);
    }

    #endregion Constructors

    #region Event Handlers
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
    private void Discussions_Loaded(object sender, RoutedEventArgs e)
    {
      // The workspace service may be null. The filter count and virtual folder path are cleared
      // only while this control is the active smart part.
      IDocumentWorkspaceService documentWorkspaceService = _presenter.GetDocumentWorkspaceService();
      bool _isDiscussionFilesExpanded = false;
      if (documentWorkspaceService != null)
      {
        if (CommonHelper.IsActivaSmartPart(_presenter.WorkItem, this))
        {
          documentWorkspaceService.SetFilterDataCount(string.Empty);
          documentWorkspaceService.SetVirtualFolderPath(string.Empty);
        }
      }

      if (_isShowList)
      {
        _isShowList = false;
        userSearchDetails = _presenter.GetUserSearchDetails();
        if (userSearchDetails == null)
          userSearchDetails = new UserSearchDetails();
        // Only the first layout and its first detail entity are used. For example, if
        // LayoutDetailsEntity[0].IsExpanded is true, _isExpanded becomes true, and all records are
        // expanded at the end of this method.
        if (userSearchDetails.SearchGridLayoutInfo != null && userSearchDetails.SearchGridLayoutInfo.Count > 0)
        {
          _gridLayoutInfo = userSearchDetails.SearchGridLayoutInfo[0];
          if (_gridLayoutInfo != null)
          {
            if (_gridLayoutInfo.LayoutDetailsEntity != null && _gridLayoutInfo.LayoutDetailsEntity.Count > 0)
            {
              GridLayout.AssignGridLayout(_gridLayoutInfo.LayoutDetailsEntity, xamGridDiscussions, _gridLayoutInfo.LayoutDetailsEntity[0].IsExpanded);
              if (_gridLayoutInfo.LayoutDetailsEntity[0].IsExpanded)
                _isExpanded = true;

            }
          }
        }
        else
        {
          // With no saved layout, the grid's current layout is captured and applied again to set a
          // baseline.
          GridLayout.AssignGridLayout(GridLayout.GetGridLayoutInfo(xamGridDiscussions, _isExpanded), xamGridDiscussions, _isExpanded);
        }
      }
      // When hosted by a ControlledWorkItem<ModuleController>, no layout is restored and no data
      // is fetched here.
      if (!(_presenter.WorkItem is ControlledWorkItem<ModuleController>))
      {
        // Loaded fires each time the control re-enters the visual tree, so this guard limits the
        // restore and the fetch to the first time.
        if (!_isLoaded)
        {
          userSearchDetails = _presenter.GetUserSearchDetails();
          if (userSearchDetails == null)
            userSearchDetails = new UserSearchDetails();
          if (userSearchDetails.SearchGridLayoutInfo != null && userSearchDetails.SearchGridLayoutInfo.Count > 0)
          {
            _gridLayoutInfo = userSearchDetails.SearchGridLayoutInfo[0];
            if (_gridLayoutInfo != null)
            {
              if (_gridLayoutInfo.LayoutDetailsEntity != null && _gridLayoutInfo.LayoutDetailsEntity.Count > 0)
              {
                GridLayout.AssignGridLayout(_gridLayoutInfo.LayoutDetailsEntity, xamGridDiscussions, _gridLayoutInfo.LayoutDetailsEntity[0].IsExpanded);
                if (_gridLayoutInfo.LayoutDetailsEntity[0].IsExpanded)
                  _isExpanded = true;
              }
            }
          }
          else
          {
            GridLayout.AssignGridLayout(GridLayout.GetGridLayoutInfo(xamGridDiscussions, _isExpanded), xamGridDiscussions, _isExpanded);
          }
          _isLoaded = true;

          // The service call runs off the UI thread. The grid is owned by the UI thread, so
          // binding goes back through Dispatcher.Invoke. The presenter reports its own failures
          // and returns null, which then becomes the data source.
          ThreadPool.QueueUserWorkItem((object state) =>
          {
            try
            {
              fileDiscussionList = _presenter.GetDiscussionListByUser();
              Dispatcher.Invoke(new Action(() =>
              {                
                xamGridDiscussions.DataSource = fileDiscussionList;
                // _isDiscussionFilesExpanded is a local captured by this lambda, so this expansion
                // happens once per fetch, after the records exist.
                if (_isExpanded && !_isDiscussionFilesExpanded)
                {
                  _isDiscussionFilesExpanded = true;
                  xamGridDiscussions.ExpandAllRecords(true);
                  _isExpanded = true;
                }
              }));
            }
            catch (DocumentUIException ex)
            {
              this.Dispatcher.Invoke(new Action(() =>
              {
                // Background errors are shown only if the control has not been disposed while the
                // fetch was running.
                if (!isDisposed)
                  ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, ex);
              }));
            }
            catch (Exception ex)
            {
              this.Dispatcher.Invoke(new Action(() =>
              {
                if (!isDisposed)
                  ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, ex.Message);
              }));
            }
          }
        );
        }
      }
      // Runs on every Loaded, even when the fetch is skipped, so the top panel matches the current
      // group-by fields.
      TopPanelHelper.ShowTopButtons(xamGridDiscussions.DefaultFieldLayout.HasGroupBySortFields, lstTopPanel);
      // On the first load this runs before the async data arrives, which is why the dispatcher
      // callback expands the grid again.
      if (_isExpanded)
      {
        _isExpanded = true;
        xamGridDiscussions.ExpandAllRecords(true);
      }
    }

    private void Discussions_Unloaded(object sender, RoutedEventArgs e)
    {
      // The layout is saved on every unload, not just at disposal, with the current _isExpanded
      // state.
      GridLayout.UpdateSearchGridLayout(true, userSearchDetails, GridLayoutPages.DiscussionsList, xamGridDiscussions, _isExpanded);
    }

    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		private void GetDiscussions()
		{
			// Runs synchronously on the caller's thread and replaces the whole list. A null from
			// the presenter clears the grid.
			try
			{
        fileDiscussionList = _presenter.GetDiscussionListByUser();
        xamGridDiscussions.DataSource = fileDiscussionList;
			}
      catch (DocumentUIException ex)
      {
        ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, ex);
      }
      catch (Exception ex)
      {
        ExceptionHelper.DisplayErrorMessage(Melrilix.Document.Ui.Resources.Central.Central_Title, ex.Message);
      }
		}

    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
    private void Hyperlink_Click(object sender, RoutedEventArgs e)
    {
      try
      {
        // Group-by rows are not DataRecords, and their item is not a FileDiscussion, so activating
        // them does nothing.
        if (xamGridDiscussions.ActiveRecord == null || !(xamGridDiscussions.ActiveRecord is DataRecord))
          return;

        FileDiscussion fileDiscussion = (xamGridDiscussions.ActiveRecord as DataRecord).DataItem as FileDiscussion;
       
        if (fileDiscussion == null)
          return;

        // The thread ID, closed and sticky flags, and file GUID of the selected row are passed
        // along with the WorkItem that opens the discussion.
        _presenter.GetDocumentCentralServices().ShowOpenDiscussion(
          _presenter.WorkItem,
          fileDiscussion.ThreadID,
          fileDiscussion.ClosedFlg,
          fileDiscussion.FileGuid,
          fileDiscussion.StickyFlg);
      }
      catch (Exception ex)
      {
        ExceptionHelper.Handle(ex);
      }
    }

    #endregion Event Handlers

    #region EventSubscription
    /// <summary>
    /// The event payload is ignored and the full list is reloaded. GetDiscussions already shows its
    /// own errors, and anything else is dropped silently.
    /// </summary>
    [EventSubscription("topic://DiscussionModified")]
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
    public void DocumentDiscussionModified(object sender, DataEventArgs<FileDiscussion> e)
		{
			try
			{

        GetDiscussions();
			}
			catch
			{ }
		}

    [EventSubscription("topic://DiscussionPropertyUpdated")]
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		public void Discussion_PropertyUpdated(object sender, DataEventArgs<System.Collections.Generic.List<FileDiscussion>> e)
		{
			try
			{
				// The list of updated discussions in the payload is not used; the whole list is
				// fetched again.
				GetDiscussions();
			}
			catch
			{ }			
		}

    #endregion EventSubscription

		/// <summary>
		/// Refresh
		/// </summary>
		public void Refresh()
    {
      GetDiscussions();
		}

    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
    public void ExpandAll()
    {
      try
      {
        xamGridDiscussions.ExpandAllRecords(true);
        // The flag is recorded so that the next layout save remembers the expanded state.
        _isExpanded = true;
      }
      catch (Exception ex)
      {
        ExceptionHelper.Handle(ex);
      }
    }

    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
    public void CollapseAll()
    {
      try
      {
        xamGridDiscussions.ExpandAllRecords(false);
        // Clearing the flag stops Discussions_Loaded from expanding the records again on the next
        // load.
        _isExpanded = false;
      }
      catch (Exception ex)
      {
        ExceptionHelper.Handle(ex);
      }
    }

    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
    public void ShowList(FileDiscussionList resultList)
    {
      try
      {
        // The saved layout is applied only before the first load. Because _isLoaded is not set
        // here, each ShowList call before then applies it again.
        if (!_isLoaded)
        {
          _isShowList = false;
          userSearchDetails = _presenter.GetUserSearchDetails();
          if (userSearchDetails == null)
            userSearchDetails = new UserSearchDetails();
          if (userSearchDetails.SearchGridLayoutInfo != null && userSearchDetails.SearchGridLayoutInfo.Count > 0)
          {
            _gridLayoutInfo = userSearchDetails.SearchGridLayoutInfo[0];
            if (_gridLayoutInfo != null)
            {
              if (_gridLayoutInfo.LayoutDetailsEntity != null && _gridLayoutInfo.LayoutDetailsEntity.Count > 0)
              {
                GridLayout.AssignGridLayout(_gridLayoutInfo.LayoutDetailsEntity, xamGridDiscussions, _gridLayoutInfo.LayoutDetailsEntity[0].IsExpanded);
                if (_gridLayoutInfo.LayoutDetailsEntity[0].IsExpanded)
                  _isExpanded = true;
              }
            }
          }
          else
          {
            GridLayout.AssignGridLayout(GridLayout.GetGridLayoutInfo(xamGridDiscussions, _isExpanded), xamGridDiscussions, _isExpanded);
          }
          TopPanelHelper.ShowTopButtons(xamGridDiscussions.DefaultFieldLayout.HasGroupBySortFields, lstTopPanel);
        }
        // The given list replaces the bound data directly, with no service call, and is kept as
        // the current list.
        fileDiscussionList = resultList;
        xamGridDiscussions.DataSource = resultList;
      }
      catch (Exception ex)
      {
        ExceptionHelper.Handle(ex);
      }
    }

    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
    public void Reset()
    {
      try
      {
        // Removing sorted fields also removes grouping, so the top panel is updated before the
        // data is reloaded.
        xamGridDiscussions.DefaultFieldLayout.SortedFields.Clear();
        TopPanelHelper.ShowTopButtons(xamGridDiscussions.DefaultFieldLayout.HasGroupBySortFields, lstTopPanel);
        Refresh();
      }
      catch (Exception ex)
      {
        ExceptionHelper.Handle(ex);
      }
    }

    #region "IDisposable Support"

    private bool isDisposed = false; // To detect redundant calls

    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
    public void Dispose()
    {
      // A second call does nothing. The background error callbacks also read this flag.
      if (!isDisposed)
      {
        try
        {
          // The layout is saved first, while the grid and its field layouts still exist.
          GridLayout.UpdateSearchGridLayout(true, userSearchDetails, GridLayoutPages.DiscussionsList, xamGridDiscussions, _isExpanded);
          // Removing a new delegate works because delegates to the same target and method compare
          // equal.
          this.Loaded -= new RoutedEventHandler(Discussions_Loaded);
          this.Unloaded -= new RoutedEventHandler(Discussions_Unloaded);
          xamGridDiscussions.Grouped -= new EventHandler<GroupedEventArgs>(xamGridDiscussions_Grouped);
          xamGridDiscussions.MouseDoubleClick -= new MouseButtonEventHandler(xamGridDiscussions_MouseDoubleClick);

          lstTopPanel.Dispose();
          xamGridDiscussions.FieldLayouts.Clear();
          xamGridDiscussions.Dispose();
          mainGrid.Children.RemoveRange(0, mainGrid.Children.Count);
          this.Resources.MergedDictionaries.Clear();
          this.Resources.Clear();
          this.Resources = null;
          // Breaks the link between the presenter and the view in both directions. Any exception
          // in this teardown is swallowed, and the control is still marked as disposed.
          _presenter.View = null;
          _presenter = null;
        }

        catch { }

        isDisposed = true;
      }

    }

    #endregion "IDisposable Support"

    #region Service Dependency Setter

    /// <summary>
    /// Set the view and presenter
    /// </summary>
    [CreateNew]
    public DiscussionsPresenter Presenter
    {
      // [CreateNew] makes the builder create a fresh presenter and pass it in. The setter also
      // sets the presenter's View, and every handler above depends on _presenter being set.
      set
      {
        _presenter = value;
        _presenter.View = this;
      }
    }

    #endregion
  }
}
