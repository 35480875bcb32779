// Stand-in for the maker's Infragistics.Windows.Commands library: a small working replacement written from this project's callers.
using System.Windows.Input;

namespace Infragistics.Windows.Commands
{
	#region ExecuteCommandInfo

	/// <summary>
	/// Describes a command that is about to be checked or executed by an <see cref="ICommandHost"/>.
	/// </summary>
	public class ExecuteCommandInfo
	{
		#region Member Variables

		private ICommand _command;
		private object _parameter;
		private object _originalSource;
		private bool _continueRouting;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Initializes a new <see cref="ExecuteCommandInfo"/>.
		/// </summary>
		/// <param name="command">The command.</param>
		/// <param name="parameter">The command parameter (may be null).</param>
		/// <param name="originalSource">The element the command originated from (may be null).</param>
		public ExecuteCommandInfo(ICommand command, object parameter, object originalSource)
		{
			this._command = command;
			this._parameter = parameter;
			this._originalSource = originalSource;
		}

		#endregion //Constructor

		#region Properties

		#region Command

		/// <summary>
		/// Returns the command.
		/// </summary>
		public ICommand Command
		{
			get { return this._command; }
		}

		#endregion //Command

		#region ContinueRouting

		/// <summary>
		/// Gets or sets whether the command should continue to route to elements further up the tree
		/// because the host did not consume it.
		/// </summary>
		public bool ContinueRouting
		{
			get { return this._continueRouting; }
			set { this._continueRouting = value; }
		}

		#endregion //ContinueRouting

		#region OriginalSource

		/// <summary>
		/// Returns the element the command originated from, or null.
		/// </summary>
		public object OriginalSource
		{
			get { return this._originalSource; }
		}

		#endregion //OriginalSource

		#region Parameter

		/// <summary>
		/// Returns the command parameter.
		/// </summary>
		public object Parameter
		{
			get { return this._parameter; }
		}

		#endregion //Parameter

		#region RoutedCommand

		/// <summary>
		/// Returns the <see cref="Command"/> as a <see cref="System.Windows.Input.RoutedCommand"/>, or null if it is not one.
		/// </summary>
		public RoutedCommand RoutedCommand
		{
			get { return this._command as RoutedCommand; }
		}

		#endregion //RoutedCommand

		#endregion //Properties
	}

	#endregion //ExecuteCommandInfo
}
