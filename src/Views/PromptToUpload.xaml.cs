/*
 * A window that asks the user how to upload and reports the choice back through two public fields.
 * The constructor wires the OK, Cancel and link handlers. OK sets the fields and closes the
 * window, while Cancel only closes it. The Closed event then runs Dispose, which unhooks the
 * handlers and tears down the controls. Callers read IsCancelled and ExtractEachFileIndividually
 * after the window has closed, since these are plain fields that stay readable after Dispose.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using MELRILIX.Document.UI.Common.UIClasses;
using Microsoft.Practices.CompositeUI.SmartParts;

namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    [SmartPart]
    public sealed partial class PromptToUpload : Window, IPromptToUpload, IDisposable
    {
        /// <summary>
        /// Guards Dispose so the teardown runs only once, even if Dispose is called again after
        /// Closed has already triggered it.
        /// </summary>
        private bool isDisposed = false;
        public bool ExtractEachFileIndividually = false;
        /// <summary>
        /// Starts true so that any close other than OK, including Cancel or the title bar, reads as
        /// cancelled.
        /// </summary>
        public bool IsCancelled = true;
        #region Constructor

        public PromptToUpload()
        {
            InitializeComponent();
            btnCancel.Click += btnCancel_Click;
            btnOk.Click += btnOk_Click;
            lnkReservedWords.Click += lnkReservedWords_Click;
            // Hooking Closed means every way of closing the window ends in Dispose.
            Closed += PromptToUpload_Closed;
        }

        private void lnkReservedWords_Click(object sender, RoutedEventArgs e)
        {
            // Opens help for the reserved-words link, passing a fixed topic identifier.
            CommonHelper.ShowPfxHelp("13603");
        }

        #endregion

        #region Event Handlers

        private void PromptToUpload_Closed(object sender, EventArgs e)
        {
            Dispose();
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Only the "AI" option sets the flag, and any other selection leaves it false. Any
                // exception here goes to ExceptionHelper, and the window stays open because Close
                // is not reached.
                if (cmbUploadOptions.SelectedValue.ToString() == "AI")
                {
                    ExtractEachFileIndividually = true;
                }
                // Cleared before Close so the flag is already final when Closed fires Dispose.
                IsCancelled = false;
                this.Close();
            }
            catch (Exception exception)
            {
                ExceptionHelper.Handle(exception);
            }
        }

        #endregion

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void Dispose()
        {
            if (!isDisposed)
            {
                try
                {
                    btnCancel.Click -= btnCancel_Click;
                    btnOk.Click -= btnOk_Click;
                    Closed -= PromptToUpload_Closed;
                    lnkReservedWords.Click -= lnkReservedWords_Click;
                    lblSelect.Dispose();
                    lblZipOption.Dispose();
                    cmbUploadOptions.ItemsSource = null;
                    cmbUploadOptions.Dispose();
                    lnkReservedWords.Dispose();
                    btnOk.Dispose();
                    btnCancel.Dispose();

                    // Remove the visual elements
                    this.Content = null;
                    // Dispose off the visual elements.
                    mainGrid.Children.RemoveRange(0, mainGrid.Children.Count);

                    // release all the resources.
                    this.Resources.MergedDictionaries.Clear();
                    this.Resources.Clear();
                    this.Resources = null;
                }
                catch
                {
                }
                // Set even when a teardown step threw, so a second call does nothing.
                isDisposed = true;
            }
        }
    }
}
