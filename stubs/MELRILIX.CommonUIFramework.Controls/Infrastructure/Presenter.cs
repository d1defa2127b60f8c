// Stand-in for the CommonUIFramework presenter base (Presenter<TView>): the view it drives and the WorkItem it lives in.
using System;
using Microsoft.Practices.CompositeUI;

namespace MELRILIX.CommonUIFramework.Infrastructure.Interface
{
    /// <summary>
    /// Base of the module's presenters. The WorkItem fills <see cref="WorkItem"/> when it builds the presenter;
    /// the view hands itself over through <see cref="View"/>, which tells the presenter that its view is ready.
    /// No WPF type is touched here, so presenters run without a user interface.
    /// </summary>
    public abstract class Presenter<TView> : IDisposable
    {
        private TView _view;

        /// <summary>The WorkItem that built this presenter.</summary>
        [ServiceDependency]
        public WorkItem WorkItem { get; set; }

        /// <summary>The view; setting a view calls <see cref="OnViewReady"/>, setting null only lets the old one go.</summary>
        public TView View
        {
            get { return _view; }
            set
            {
                _view = value;
                if (value != null)
                    OnViewReady();
            }
        }

        /// <summary>Called when a view has been set.</summary>
        public virtual void OnViewReady()
        {
        }

        /// <summary>Takes the view out of the WorkItem's smart parts.</summary>
        public void CloseView()
        {
            if (WorkItem != null && _view != null)
                WorkItem.SmartParts.Remove(_view);
        }

        /// <summary>Takes the presenter out of its WorkItem (which ends its event subscriptions) and lets the view go.</summary>
        public void Dispose()
        {
            if (WorkItem != null)
                WorkItem.Items.Remove(this);
            _view = default(TView);
        }
    }
}
