namespace MELRILIX.Document.UI.DocumentCentral
{
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using global::MELRILIX.Document.UI.Common.UIClasses;
    using global::MELRILIX.Document.UI.Common.UserControls;
    using Infragistics.Windows.DataPresenter;

    /// <summary>
    /// TopPanelHelper class.
    /// </summary>
    public class TopPanelHelper
    {
        #region Public Methods 

        /// <summary>
        /// Show or hide the top buttons
        /// </summary>
        /// <param name="fieldSortDescription">field sort description</param>
        /// <param name="listTopPanel">ListTopPanel</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static void ShowTopButtons(FieldSortDescription[] fieldSortDescription, ListTopPanel listTopPanel)
        {
            // Any failure, such as a null panel, goes to ExceptionHelper so the caller is never
            // interrupted.
            try
            {
                // Expand and collapse only mean something when the list is grouped, so a null or
                // empty sort description array turns both buttons off.
                if (fieldSortDescription != null && fieldSortDescription.Count() > 0)
                {
                    // Both buttons are always switched together, so they never disagree.
                    listTopPanel.btnCollapseAll.IsEnabled = true;
                    listTopPanel.btnExpandAll.IsEnabled = true;
                }
                else
                {
                    listTopPanel.btnCollapseAll.IsEnabled = false;
                    listTopPanel.btnExpandAll.IsEnabled = false;
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        /// <summary>
        /// Show or hide the top buttons by whether the list is grouped
        /// </summary>
        /// <param name="isGrouped">true when the list has a group-by field</param>
        /// <param name="listTopPanel">ListTopPanel</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static void ShowTopButtons(bool isGrouped, ListTopPanel listTopPanel)
        {
            try
            {
                listTopPanel.btnCollapseAll.IsEnabled = isGrouped;
                listTopPanel.btnExpandAll.IsEnabled = isGrouped;
            }
            catch (Exception ex)
            {
                ExceptionHelper.Handle(ex);
            }
        }

        #endregion
    }
}
