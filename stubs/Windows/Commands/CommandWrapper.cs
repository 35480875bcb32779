// Stand-in for the maker's Infragistics.Windows.Commands library: a small working replacement written from this project's callers.
using System;
using System.Windows.Input;

namespace Infragistics.Windows.Commands
{
	#region CommandWrapper

	/// <summary>
	/// Binds a <see cref="RoutedCommand"/> to the keyboard gestures that invoke it and to the host states
	/// in which those gestures apply.
	/// </summary>
	public class CommandWrapper
	{
		#region Member Variables

		private RoutedCommand _command;
		private long _minimumStates;
		private long _disallowedStates;
		private InputGestureCollection _inputGestures;

		#endregion //Member Variables

		#region Constructors

		/// <summary>
		/// Initializes a new <see cref="CommandWrapper"/> that takes its states from the command (when it is an
		/// <see cref="IGRoutedCommand"/>) and its gestures from the command's <see cref="RoutedCommand.InputGestures"/>.
		/// </summary>
		/// <param name="command">The command.</param>
		public CommandWrapper(RoutedCommand command)
			: this(command, null)
		{
		}

		/// <summary>
		/// Initializes a new <see cref="CommandWrapper"/> that takes its states from the command (when it is an
		/// <see cref="IGRoutedCommand"/>) and uses the given gestures.
		/// </summary>
		/// <param name="command">The command.</param>
		/// <param name="inputGestures">The gestures that invoke the command, or null to use the command's own.</param>
		public CommandWrapper(RoutedCommand command, InputGestureCollection inputGestures)
			: this(command,
				  command is IGRoutedCommand ? ((IGRoutedCommand)command).MinimumStates : 0L,
				  command is IGRoutedCommand ? ((IGRoutedCommand)command).DisallowedStates : 0L,
				  inputGestures)
		{
		}

		/// <summary>
		/// Initializes a new <see cref="CommandWrapper"/>.
		/// </summary>
		/// <param name="command">The command.</param>
		/// <param name="minimumStates">The host states that must all be present for the gestures to invoke the command.</param>
		/// <param name="disallowedStates">The host states in which the gestures do not invoke the command.</param>
		/// <param name="inputGestures">The gestures that invoke the command, or null to use the command's own.</param>
		public CommandWrapper(RoutedCommand command, long minimumStates, long disallowedStates, InputGestureCollection inputGestures)
		{
			if (command == null)
				throw new ArgumentNullException("command");

			this._command = command;
			this._minimumStates = minimumStates;
			this._disallowedStates = disallowedStates;
			this._inputGestures = inputGestures ?? command.InputGestures;
		}

		#endregion //Constructors

		#region Properties

		#region Command

		/// <summary>
		/// Returns the wrapped command.
		/// </summary>
		public RoutedCommand Command
		{
			get { return this._command; }
		}

		#endregion //Command

		#region DisallowedStates

		/// <summary>
		/// Returns the host states in which the gestures do not invoke the command.
		/// </summary>
		public long DisallowedStates
		{
			get { return this._disallowedStates; }
		}

		#endregion //DisallowedStates

		#region MinimumStates

		/// <summary>
		/// Returns the host states that must all be present for the gestures to invoke the command.
		/// </summary>
		public long MinimumStates
		{
			get { return this._minimumStates; }
		}

		#endregion //MinimumStates

		#endregion //Properties

		#region Methods

		#region IsAllowed

		/// <summary>
		/// Returns whether the host state allows the command: every minimum state present and no disallowed one.
		/// </summary>
		/// <param name="currentState">The host state, containing at least the bits of both state masks.</param>
		public bool IsAllowed(long currentState)
		{
			return (currentState & this._minimumStates) == this._minimumStates
				&& (currentState & this._disallowedStates) == 0;
		}

		#endregion //IsAllowed

		#region IsGestureMatch

		/// <summary>
		/// Returns whether one of the command's input gestures matches the input.
		/// </summary>
		/// <param name="target">The element that receives the input.</param>
		/// <param name="e">The input.</param>
		public bool IsGestureMatch(object target, InputEventArgs e)
		{
			if (this._inputGestures == null || e == null)
				return false;

			foreach (InputGesture gesture in this._inputGestures)
			{
				if (gesture.Matches(target, e))
					return true;
			}

			return false;
		}

		#endregion //IsGestureMatch

		#endregion //Methods
	}

	#endregion //CommandWrapper
}
