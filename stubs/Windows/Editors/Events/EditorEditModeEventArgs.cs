// Stand-in for the maker's editors library (Infragistics.Windows.Editors): a small working replacement written from this project's callers.
using System.Windows;
using Infragistics.Windows.Controls.Events;

namespace Infragistics.Windows.Editors.Events
{
	#region EditorEditModeEventArgs

	/// <summary>
	/// Information about a <see cref="ValueEditor"/> entering or leaving edit mode (the EditModeStarting, EditModeStarted,
	/// EditModeEnding and EditModeEnded routed events of <see cref="ValueEditor"/>). A Starting or Ending handler sets Cancel
	/// to keep the editor in its current mode (ignored when <see cref="Force"/> is true).
	/// </summary>
	public class EditorEditModeEventArgs : CancelableRoutedEventArgs
	{
		#region Member Variables

		private bool _acceptChanges;
		private bool _force;
		private EditModeEndingReason _reason;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Creates the arguments of an edit mode event of the editor.
		/// </summary>
		/// <param name="routedEvent">The routed event raised.</param>
		/// <param name="editor">The editor entering or leaving edit mode.</param>
		/// <param name="acceptChanges">Whether the edited value is to be kept (when leaving edit mode).</param>
		/// <param name="force">Whether leaving edit mode can't be cancelled.</param>
		/// <param name="reason">Why edit mode ends (when leaving edit mode).</param>
		public EditorEditModeEventArgs(RoutedEvent routedEvent, ValueEditor editor, bool acceptChanges, bool force, EditModeEndingReason reason)
			: base(routedEvent, editor)
		{
			this._acceptChanges = acceptChanges;
			this._force = force;
			this._reason = reason;
		}

		#endregion //Constructor

		#region Properties

		/// <summary>
		/// Whether the edited value is kept (true) or reverted (false) when edit mode ends; an Ending handler may change it.
		/// </summary>
		public bool AcceptChanges
		{
			get { return this._acceptChanges; }
			set { this._acceptChanges = value; }
		}

		/// <summary>
		/// Whether edit mode ends whatever the handlers say.
		/// </summary>
		public bool Force
		{
			get { return this._force; }
		}

		/// <summary>
		/// Why edit mode ends.
		/// </summary>
		public EditModeEndingReason Reason
		{
			get { return this._reason; }
		}

		#endregion //Properties
	}

	#endregion //EditorEditModeEventArgs
}
