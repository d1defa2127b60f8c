/*
 * Links the checked-out files view to the event broker and to the layout store. Two broker topics
 * reach the view: one passes the completed StateInfo to it, and the other makes it refresh itself
 * on the UI thread. Saved layout is read from CacheManager. It is written back through a
 * SearchServiceClient that is created for each save.
 */
using System;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Utility;
using MELRILIX.CommonUIFramework.Infrastructure.Interface;
using MELRILIX.Document.UI.Common.UIClasses;
using MELRILIX.Document.UI.DocumentCentral.Interface.Entities;
using MELRILIX.Pfx.Document.Services.SearchService;
using System.Diagnostics.CodeAnalysis;
#pragma warning disable 1591

namespace MELRILIX.Document.UI.DocumentCentral.Views
{
  /// <summary>
  /// Presenter for the checked-out files list; it reads and saves that list's grid layout under
  /// GridLayoutPages.Checkout and forwards context-menu results to the view.
  /// </summary>
  public class CheckedOutFilesPresenter : Presenter<ICheckedOutFiles>
  {
    public override void OnViewReady()
    {
      base.OnViewReady();
    }
    public void OnCloseView()
    {
      base.CloseView();//Closes the view contained by the presenter
    }    

    /// <summary>
    /// No ThreadOption is set here, unlike the handler below, so the view call runs on whatever
    /// thread the event broker delivers the topic on.
    /// </summary>
    [EventSubscription("ContextMenuOperationCompleted")]
    public void ConextMenu_OperationCompleted(object sender, DataEventArgs<StateInfo> e)
    {
      base.View.ContextMenu_OperationComplete(e.Data);
    }

    #region eventHandlers...
    /// <summary>
    /// ThreadOption.UserInterface marshals the call to the UI thread, so View.Refresh can touch
    /// controls. Any exception stops at ExceptionHelper and never reaches the publisher.
    /// </summary>
    [EventSubscription("DocumentCentralContextMenuOperationCompleted", ThreadOption = ThreadOption.UserInterface)]
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
    public void DocumentCentralModuleContextMenuOperationCompleted(object sender, DataEventArgs<StateInfo> completedStateInfo)
    {
      try
      {
        base.View.Refresh();
      }
      catch (Exception ex)
      {
        ExceptionHelper.Handle(ex);
      }
    }

    #endregion eventHandlers


    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
    public UserSearchDetails GetUserSearchDetails()
    {
      // Nothing is caught here, and the result is whatever the cache holds for this page, which
      // can be null.
      return CacheManager.GetUserSearchDetailsForFileList(GridLayoutPages.Checkout);
    }

    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
    public void UpdateGridLayout(SearchGridLayout searchGridLayout)
    {
      try
      {
        // The named endpoint configuration is used. The client is disposed by the using block, and
        // a failure while disposing is caught by the same handler.
        using (SearchServiceClient client = new SearchServiceClient("SearchServiceEndpoint"))
        {
          client.UpdateSearchGridLayout(searchGridLayout);
        }
      }
      catch (Exception ex)
      {
        // A failure is reported twice, to the platform service and then to the document handler
        // with message code 1097. It is not rethrown, so the caller cannot tell whether the save
        // worked.
        Document.UI.Common.Main.PfxExceptionService.HandleUIException(ex);
        Document.UI.Common.DocumentExceptionHandler.HandleUIException(ex, Melrilix.Document.Ui.Resources.Central.FileDeletionLog_Msg_UpdateLayoutFailed, 1097);
      }
    }


  }
}
