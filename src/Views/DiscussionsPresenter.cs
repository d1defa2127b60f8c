/*
 * Backs the discussions view with service calls. It fetches the current user's discussion list,
 * reads the cached layout stored under GridLayoutPages.DiscussionsList, and saves layout changes.
 * Each service call creates a client and disposes it within the call. A failure is reported
 * through the platform exception service and the document exception handler, and it is not
 * rethrown.
 */
using System;
using Melrilix.ProSystemFx.Security.Authorization;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Utility;
using Microsoft.Practices.CompositeUI.Windows;
using MELRILIX.CommonUIFramework.Controls;
using MELRILIX.CommonUIFramework.Infrastructure.Interface;
using MELRILIX.Document.UI.DocumentCentral.Interface;
using MELRILIX.Document.UI.Common.UIClasses;
using MELRILIX.Document.UI.Common;
using MELRILIX.Pfx.Document.Services.AdminService;
using MELRILIX.Pfx.Document.Services.SearchService;
using MELRILIX.Pfx.Document.Services.FileDiscussionService;
using MELRILIX.Pfx.Document.BusinessEntities;
using System.Diagnostics.CodeAnalysis;
#pragma warning disable 1591

namespace MELRILIX.Document.UI.DocumentCentral.Views
{
  public class DiscussionsPresenter : Presenter<IDiscussions>
  {
    #region Overrides

    /// <summary>
    /// On View Ready
    /// </summary>

    public override void OnViewReady()
    {
      base.OnViewReady();
    }

    #endregion

    /// <summary>
    /// OnCloseView
    /// </summary>
    public void OnCloseView()
    {
      base.CloseView();//Closes the view contained by the presenter
    }
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
    public FileDiscussionList GetDiscussionListByUser()
    {
      try
      {
        // The parameterless constructor uses the client's default endpoint configuration.
        using (FileDiscussionServiceClient client = new FileDiscussionServiceClient())
        {
          // Returning inside the using block still disposes the client before the value reaches
          // the caller.
          return client.GetDiscussionListByUser();
        }

      }
      catch (Exception ex)
      {
        // After the failure is reported with message code 1031, the method falls through and
        // returns null. The view then binds that null, which shows an empty grid.
        Document.UI.Common.Main.PfxExceptionService.HandleUIException(ex);
        DocumentExceptionHandler.HandleUIException(ex, Melrilix.Document.Ui.Resources.Central.Discussion_Msg_DiscussionFailed, 1031);
      }
      return null;
    }
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
    public UserSearchDetails GetUserSearchDetails()
    {
      // No exception handling is done here. A null result is replaced with an empty
      // UserSearchDetails by the view.
      return CacheManager.GetUserSearchDetailsForFileList(GridLayoutPages.DiscussionsList);
    }

    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
    public void UpdateGridLayout(SearchGridLayout searchGridLayout)
    {
      try
      {
        // Each save opens its own client on the named endpoint configuration and closes it when
        // done.
        using (SearchServiceClient client = new SearchServiceClient("SearchServiceEndpoint"))
        {
          client.UpdateSearchGridLayout(searchGridLayout);
        }
      }
      catch (Exception ex)
      {
        // The same message resource and code 1097 are used as for the checked-out files layout.
        // The caller is not told that the save failed.
        Document.UI.Common.Main.PfxExceptionService.HandleUIException(ex);
        Document.UI.Common.DocumentExceptionHandler.HandleUIException(ex, Melrilix.Document.Ui.Resources.Central.FileDeletionLog_Msg_UpdateLayoutFailed, 1097);
      }
    }
  }
}
