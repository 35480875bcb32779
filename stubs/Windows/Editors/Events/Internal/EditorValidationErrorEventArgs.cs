// Stand-in for the maker's editors library (Infragistics.Windows.Editors): a small working replacement written from this project's callers.
using System;
using System.Windows;

namespace Infragistics.Windows.Editors.Events.Internal
{
	#region EditorValidationErrorEventArgs

	/// <summary>
	/// Information about a value that kept a <see cref="ValueEditor"/> from leaving edit mode (its EditModeValidationError routed event),
	/// for a host that shows the error to the user.
	/// </summary>
	public class EditorValidationErrorEventArgs : RoutedEventArgs
	{
		#region Member Variables

		private Exception _error;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Creates the arguments for the editor's validation error event.
		/// </summary>
		public EditorValidationErrorEventArgs(RoutedEvent routedEvent, ValueEditor editor, Exception error)
			: base(routedEvent, editor)
		{
			this._error = error;
		}

		#endregion //Constructor

		#region Properties

		/// <summary>
		/// The conversion or validation error, or null.
		/// </summary>
		public Exception Exception
		{
			get { return this._error; }
		}

		#endregion //Properties
	}

	#endregion //EditorValidationErrorEventArgs
}
