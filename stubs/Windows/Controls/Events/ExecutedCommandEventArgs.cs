// Stand-in for the maker's Infragistics.Windows.Controls library: a small working replacement written from this project's callers.
using System.Windows;
using System.Windows.Input;

namespace Infragistics.Windows.Controls.Events
{
	#region ExecutedCommandEventArgs

	/// <summary>
	/// Event arguments for the event raised after a control has executed a command.
	/// </summary>
	public class ExecutedCommandEventArgs : RoutedEventArgs
	{
		#region Member Variables

		private RoutedCommand _command;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Initializes a new <see cref="ExecutedCommandEventArgs"/>.
		/// </summary>
		/// <param name="command">The command that was executed.</param>
		/// <param name="parameter">The command parameter (not carried by the arguments).</param>
		public ExecutedCommandEventArgs(RoutedCommand command, object parameter)
		{
			this._command = command;
		}

		#endregion //Constructor

		#region Properties

		#region Command

		/// <summary>
		/// Returns the command that was executed.
		/// </summary>
		public RoutedCommand Command
		{
			get { return this._command; }
		}

		#endregion //Command

		#endregion //Properties
	}

	#endregion //ExecutedCommandEventArgs
}
