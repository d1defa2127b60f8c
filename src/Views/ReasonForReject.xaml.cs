/*
 * A dialog that collects a free-text reason for a rejection and hands it back through
 * ReasonForRejection and IsCancelled. The constructor sets the title, icon and fixed size,
 * defaults the result to cancelled with an empty reason, and hooks up the two buttons. OK stores
 * the trimmed text and clears IsCancelled, while Cancel resets both, and each then closes the
 * window. Dispose is public and is not hooked to Closed here, so the caller chooses when to call
 * it, after reading the properties.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using MELRILIX.Document.UI.Common.UIClasses;

namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    /// <summary>
    /// Interaction logic for ReasonForReject.xaml
    /// </summary>
    public sealed partial class ReasonForReject : Window, IDisposable
    {
        /// <summary>
        /// Makes Dispose run its teardown only once.
        /// </summary>
        private bool isDisposed = false;
        #region Private Variables
        
        /// <summary>
        /// Holds the same resource string as the window title, and serves as the caption of error
        /// messages from the button handlers.
        /// </summary>
        private string messageTitle = Melrilix.Document.Ui.Resources.Central.ReasonForReject_Msg_Title;
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets or Sets the ReasonForRejection
        /// </summary>
        public string ReasonForRejection
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets IsCancelled
        /// </summary>
        public bool IsCancelled
        {
            get;
            set;
        }

        #endregion
        #region Constructor

        public ReasonForReject()
        {
            InitializeComponent();
            Title = Melrilix.Document.Ui.Resources.Central.ReasonForReject_Msg_Title;
            // These defaults hold if the window closes any way other than OK, for example through
            // the title bar: IsCancelled stays true and the reason stays empty.
            IsCancelled = true;
            ReasonForRejection = string.Empty;
            this.ResizeMode = ResizeMode.NoResize;
            this.Icon = DocumentHelper.GetApplicationIcon();

            this.btnCancel.Click += this.btnCancel_Click;
            this.btnOK.Click += this.btnOK_Click;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// On Click of Cancel Button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.IsCancelled = true;
                // Resets the reason so a cancelled dialog never returns text typed before Cancel
                // was pressed.
                this.ReasonForRejection = string.Empty;
                this.Close();
            }
            catch (Exception exception)
            {
                // Failures are shown as an error message under messageTitle rather than thrown to
                // the caller, and the window stays open if Close was not reached.
                ExceptionHelper.DisplayErrorMessage(this.messageTitle, exception.Message);
            }
        }

        /// <summary>
        /// On Click of OK Button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.IsCancelled = false;
                // Trim strips leading and trailing whitespace, so "  late  " yields "late".
                // Whitespace-only input yields an empty reason even though IsCancelled is false.
                this.ReasonForRejection = txtReasonForRejection.Text.Trim();
                this.Close();
            }
            catch (Exception exception)
            {
                ExceptionHelper.DisplayErrorMessage(this.messageTitle, exception.Message);
            }
        }

        
        #endregion

        #region Dispose
        /// <summary>
        /// Dispose off the unmanaged resources.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void Dispose()
        {
            if (!isDisposed)
            {
                try
                {
                    // Handlers are removed first, then the controls are released, the content and
                    // the layout root's children are cleared, and the resources are dropped.
                    btnCancel.Click -= this.btnCancel_Click;
                    btnOK.Click -= this.btnOK_Click;
                    
                    this.lblReasonForRejection.Dispose();
                    this.txtReasonForRejection.Dispose();
                    
                    btnOK.Dispose();
                    btnCancel.Dispose();

                    // Remove the visual elements
                    this.Content = null;
                    // Dispose off the visual elements.
                    this.LayoutRoot.Children.RemoveRange(0, this.LayoutRoot.Children.Count);

                    // release all the resources.
                    this.Resources.MergedDictionaries.Clear();
                    this.Resources.Clear();
                    this.Resources = null;
                }
                catch
                {
                }
                // Set even if a step above threw, since the empty catch ignores teardown errors,
                // so later calls do nothing.
                isDisposed = true;
            }
        }
        #endregion Dispose
    }
}
