// Stand-in for the CommonUIFramework busy-cursor scope (PfxCursors.PfxCursorManager): a wait cursor for the length of a using block.
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;

namespace MELRILIX.CommonUIFramework.Infrastructure.Library.PfxCursors
{
    /// <summary>
    /// Shows the wait cursor from construction until Dispose, then puts back the cursor that was there before.
    /// Presenters and managers use it too, so it touches WPF only when a WPF application is running in the process
    /// (PresentationFramework loaded and an Application present); elsewhere it does nothing.
    /// </summary>
    public sealed class PfxCursorManager : IDisposable
    {
        private bool _shown;
        private object _previous;

        public PfxCursorManager()
        {
            if (AppDomain.CurrentDomain.GetAssemblies().Any(a => a.GetName().Name == "PresentationFramework"))
                _shown = Show(true);
        }

        public void Dispose()
        {
            if (_shown)
            {
                _shown = false;
                Show(false);
            }
        }

        /// <summary>Sets (or restores) the override cursor on the application's dispatcher; false when there is no application.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool Show(bool wait)
        {
            Application application = Application.Current;
            if (application == null)
                return false;
            Action apply = () =>
            {
                if (wait)
                {
                    _previous = Mouse.OverrideCursor;
                    Mouse.OverrideCursor = Cursors.Wait;
                }
                else
                {
                    Mouse.OverrideCursor = _previous as Cursor;
                }
            };
            if (application.Dispatcher.CheckAccess())
                apply();
            else
                application.Dispatcher.Invoke(apply);
            return true;
        }
    }
}
