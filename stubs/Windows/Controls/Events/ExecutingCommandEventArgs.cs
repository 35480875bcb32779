// Stand-in for the maker's Infragistics.Windows.Controls library: a small working replacement written from this project's callers.
using System.Windows.Input;

namespace Infragistics.Windows.Controls.Events
{
	#region ExecutingCommandEventArgs

	/// <summary>
	/// Event arguments for the event raised before a control executes a command; setting Cancel stops the command.
	/// </summary>
	public class ExecutingCommandEventArgs : CancelableRoutedEventArgs
	{
		#region Member Variables

		private RoutedCommand _command;
		private bool _continueKeyRouting;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Initializes a new <see cref="ExecutingCommandEventArgs"/>.
		/// </summary>
		/// <param name="command">The command about to be executed.</param>
		/// <param name="parameter">The command parameter (not carried by the arguments).</param>
		public ExecutingCommandEventArgs(RoutedCommand command, object parameter)
		{
			this._command = command;
		}

		#endregion //Constructor

		#region Properties

		#region Command

		/// <summary>
		/// Returns the command about to be executed.
		/// </summary>
		public RoutedCommand Command
		{
			get { return this._command; }
		}

		#endregion //Command

		#region ContinueKeyRouting

		/// <summary>
		/// Gets or sets whether, when the command is canceled, the key that invoked it should keep routing
		/// (the key is then not counted as handled).
		/// </summary>
		public bool ContinueKeyRouting
		{
			get { return this._continueKeyRouting; }
			set { this._continueKeyRouting = value; }
		}

		#endregion //ContinueKeyRouting

		#endregion //Properties
	}

	#endregion //ExecutingCommandEventArgs
}
