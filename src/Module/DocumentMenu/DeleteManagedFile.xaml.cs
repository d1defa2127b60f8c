namespace MELRILIX.Document.UI.DocumentCentral.Module.DocumentMenu
{
    using System;
    using System.Windows;

    /// <summary>
    /// Asks whether the selected Share Safe files are to be deleted. IsCancelled tells the answer once the dialog
    /// has closed.
    /// </summary>
    public sealed partial class DeleteManagedFile : Window, IDisposable
    {
        private bool _isDisposed = false;

        public DeleteManagedFile()
        {
            InitializeComponent();
            // Closing the dialog in any way other than OK counts as cancelled.
            IsCancelled = true;
            btnOk.Click += new RoutedEventHandler(btnOk_Click);
        }

        /// <summary>
        /// True unless the user confirmed with OK.
        /// </summary>
        public bool IsCancelled { get; private set; }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            IsCancelled = false;
            Close();
        }

        public void Dispose()
        {
            if (!_isDisposed)
            {
                btnOk.Click -= new RoutedEventHandler(btnOk_Click);
                _isDisposed = true;
            }
        }
    }
}
