// Stand-in for the maker's Infragistics.Windows.Commands library: a small working replacement written from this project's callers.
using System.Windows.Input;

namespace Infragistics.Windows.Commands
{
	#region CommandsBase

	/// <summary>
	/// Base for the classes that declare a control's commands and map keyboard input to them.
	/// </summary>
	public abstract class CommandsBase
	{
		#region CommandWrappers

		/// <summary>
		/// Returns the command wrappers, in priority order, that map keys to commands.
		/// </summary>
		protected abstract CommandWrapper[] CommandWrappers { get; }

		#endregion //CommandWrappers

		#region ProcessKeyboardInput

		/// <summary>
		/// Finds the first command whose gesture matches the key and whose states are satisfied by the host's
		/// current state, and has the host execute it.
		/// </summary>
		/// <param name="e">The key event.</param>
		/// <param name="commandHost">The host that executes the command.</param>
		/// <returns>True if a command was executed (the event is then marked handled).</returns>
		public virtual bool ProcessKeyboardInput(KeyEventArgs e, ICommandHost commandHost)
		{
			if (e == null || commandHost == null || e.Handled)
				return false;

			CommandWrapper[] wrappers = this.CommandWrappers;

			if (wrappers == null || wrappers.Length == 0)
				return false;

			// find the wrappers whose gestures match, and the states they need to know about
			long statesToQuery = 0;
			bool anyMatch = false;
			bool[] matches = new bool[wrappers.Length];

			for (int i = 0; i < wrappers.Length; i++)
			{
				CommandWrapper wrapper = wrappers[i];

				if (wrapper != null && wrapper.IsGestureMatch(commandHost, e))
				{
					matches[i] = true;
					anyMatch = true;
					statesToQuery |= wrapper.MinimumStates | wrapper.DisallowedStates;
				}
			}

			if (!anyMatch)
				return false;

			long currentState = statesToQuery != 0 ? commandHost.GetCurrentState(statesToQuery) : 0L;

			for (int i = 0; i < wrappers.Length; i++)
			{
				if (!matches[i] || !wrappers[i].IsAllowed(currentState))
					continue;

				ExecuteCommandInfo commandInfo = new ExecuteCommandInfo(wrappers[i].Command, null, e.OriginalSource);

				if (!commandHost.CanExecute(commandInfo))
					continue;

				if (commandHost.Execute(commandInfo) && !commandInfo.ContinueRouting)
				{
					e.Handled = true;
					return true;
				}
			}

			return false;
		}

		#endregion //ProcessKeyboardInput
	}

	#endregion //CommandsBase
}
