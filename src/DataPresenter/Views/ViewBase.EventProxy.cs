using System;
using Infragistics.Windows.DataPresenter.Events;

namespace Infragistics.Windows.DataPresenter
{
	partial class ViewBase
	{
		#region EventProxy Class

		/// <summary>
		/// Connects a view to the data presenter that uses it as its current view: while it lives, each state change the
		/// view raises (<see cref="StateChanged"/>) is passed to the data presenter's OnCurrentViewStateChanged, so the
		/// presenter invalidates its layout, field layouts or rendering as the view asks. Disposing it disconnects them.
		/// </summary>
		internal class EventProxy : IDisposable
		{
			private ViewBase _view;
			private DataPresenterBase _dataPresenter;

			internal EventProxy(ViewBase view, DataPresenterBase dataPresenter)
			{
				GridUtilities.ValidateNotNull(view, "view");
				GridUtilities.ValidateNotNull(dataPresenter, "dataPresenter");

				this._view = view;
				this._dataPresenter = dataPresenter;
				view.StateChanged += this.OnViewStateChanged;
			}

			private void OnViewStateChanged(object sender, ViewStateChangedEventArgs e)
			{
				DataPresenterBase dp = this._dataPresenter;

				if (null != dp)
					dp.OnCurrentViewStateChanged(sender, e);
			}

			/// <summary>
			/// Stops passing the view's state changes to the data presenter.
			/// </summary>
			public void Dispose()
			{
				if (null != this._view)
				{
					this._view.StateChanged -= this.OnViewStateChanged;
					this._view = null;
					this._dataPresenter = null;
				}
			}
		}

		#endregion //EventProxy Class
	}
}
