// Stand-in for the maker's Infragistics.Windows controls library: a small working replacement written from this project's callers.
using System.Windows;

namespace Infragistics.Windows.Controls.Events
{
	/// <summary>
	/// Routed event arguments of an event raised before an action, which a handler can cancel.
	/// </summary>
	public class CancelableRoutedEventArgs : RoutedEventArgs
	{
		#region Member Variables

		private bool _cancel;

		#endregion //Member Variables

		#region Constructors

		/// <summary>
		/// Initializes a new <see cref="CancelableRoutedEventArgs"/>.
		/// </summary>
		public CancelableRoutedEventArgs()
		{
		}

		/// <summary>
		/// Initializes a new <see cref="CancelableRoutedEventArgs"/> for the routed event and source.
		/// </summary>
		public CancelableRoutedEventArgs(RoutedEvent routedEvent, object source)
			: base(routedEvent, source)
		{
		}

		#endregion //Constructors

		#region Cancel

		/// <summary>
		/// Returns or sets whether the action that the event announces is cancelled.
		/// </summary>
		public bool Cancel
		{
			get { return this._cancel; }
			set { this._cancel = value; }
		}

		#endregion //Cancel
	}
}
