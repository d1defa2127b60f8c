/*
 * A WPF toolbar control whose refresh, expand-all and collapse-all buttons act on whatever grid is
 * bound to its TargetControl dependency property, so the panel keeps no grid state of its own. The
 * target is set from outside, for example through a XAML binding, and Dispose detaches it and
 * tears down the buttons and resources a single time.
 */
using System.Windows.Controls;
using MELRILIX.Document.UI.DocumentCentral.UIClasses;
using System.Windows;
using System;
using System.Diagnostics.CodeAnalysis;
namespace MELRILIX.Document.UI.DocumentCentral.UserControls
{
    /// <summary>
    /// Interaction logic for ListTopPanel.xaml
    /// </summary>
	public sealed partial class ListTopPanel : System.Windows.Controls.UserControl, IDisposable
    {
        /// <summary>
        /// TargetControl Dependency property
        /// </summary>
        public static readonly DependencyProperty TargetControlProperty =
            DependencyProperty.Register("TargetControl", typeof(IXamGridExtension),
            typeof(ListTopPanel));

        /// <summary>
        /// Gets and sets the target control
        /// </summary>
        public IXamGridExtension TargetControl
        {
            get
            {
                return (IXamGridExtension)GetValue(TargetControlProperty);
            }
            set
            {
                SetValue(TargetControlProperty, value);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ListTopPanel"/> class.
        /// </summary>
        public ListTopPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each handler calls TargetControl directly and assumes a target has been assigned; once
        /// Dispose has cleared the property, a click would hit a null reference.
        /// </summary>
        private void btnRefresh_Click(object sender, RoutedEventArgs e)
        {
            TargetControl.Refresh();
        }

        private void btnExpandAll_Click(object sender, RoutedEventArgs e)
        {
            TargetControl.ExpandAll();
        }

        private void btnCollapseAll_Click(object sender, RoutedEventArgs e)
        {
            TargetControl.CollapseAll();
        }

        /// <summary>
        /// Makes Dispose idempotent: after the first call, later calls do nothing.
        /// </summary>
        private bool isDisposed = false;
        /// <summary>
        /// Disposes the ListTopPanel.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void Dispose()
        {
            if (!isDisposed)
            {
                // Any exception raised during teardown is swallowed, so Dispose never throws to
                // its caller.
                try
                {
                    // Setting null and then calling ClearValue removes the local value entirely,
                    // so the property falls back to its registered default instead of holding an
                    // explicit null.
                    this.TargetControl = null;
                    this.ClearValue(TargetControlProperty);
                    this.btnRefresh.Dispose();
                    this.btnExpandAll.Dispose();
                    this.btnCollapseAll.Dispose();
                    this.Resources.MergedDictionaries.Clear();
                    this.Resources.Clear();
                }
                catch
                {
                    //no need to do anything
                }

                // Set outside the try, so a teardown that fails partway still counts as disposed
                // and is not retried on a later call.
                this.isDisposed = true;
            }
        }
    }
}
