/*
 * Shows a WPF dialog with two check boxes that let the user choose between direct editing
 * (labelled as opening the file when the constructor flag is true) and downloading. The
 * constructor sets the localized captions and wires OK to close the dialog with a true result. The
 * caller then reads SelectedAction. Dispose unhooks the OK handler and empties the grid and the
 * resources.
 */
#region [ using ]

using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using Melrilix.Document.Ui.Resources;
using MELRILIX.Document.UI.DocumentCentral.Interface.Entities;

#endregion [ using ]

namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    using Common = Melrilix.Document.Ui.Resources.Common;
    using Module = Melrilix.Document.Ui.Resources.Module;

    internal sealed partial class HyperlinkOptions : IDisposable
    {
        private bool _isDisposed;

        public HyperlinkOptions(bool isCasewareFile)
        {
            InitializeComponent();
            Title = Module.HyperlinkOptions_Window_Title;
            lblActionTitle.Text = Module.HyperlinkOptions_ActionTitle;
            // The flag changes only this label. SelectedAction still reports DirectEdit for this
            // box.
            chkDirectEdit.Content = isCasewareFile ? Module.HyperlinkOptions_OpenFile_Content : Module.HyperlinkOptions_DirectEdit_Content;
            chkDownload.Content = Module.HyperlinkOptions_Download_Content;

            btnOK.Content = Common.Button_OK;
            btnCancel.Content = Common.Button_Cancel;
            btnOK.Click += btnOK_Click;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        public ContextMenuOperations SelectedAction
        {
            get
            {
                // IsChecked is nullable, so comparing with true treats null as unchecked.
                // DirectEdit wins when both boxes are checked, and neither box checked gives
                // Undefined.
                if (chkDirectEdit.IsChecked == true)
                {
                    return ContextMenuOperations.DirectEdit;
                }
                if (chkDownload.IsChecked == true)
                {
                    return ContextMenuOperations.Download;
                }
                return ContextMenuOperations.Undefined;
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void Dispose()
        {
            if (!_isDisposed)
            {
                // Any exception from these teardown steps is swallowed, so Dispose does not throw.
                try
                {
                    btnOK.Click -= btnOK_Click;
                    mainGrid.Children.RemoveRange(0, mainGrid.Children.Count);
                    Resources.MergedDictionaries.Clear();
                    Resources.Clear();
                    Resources = null;
                }
                catch
                {
                }
            }
        }
    }
}
