// Stand-in for the maker's Infragistics.Windows.Commands library: a small working replacement written from this project's callers.
namespace Infragistics.Windows.Commands
{
	#region ICommandHost

	/// <summary>
	/// Implemented by a control that hosts commands: it reports its current state and executes the commands routed to it.
	/// </summary>
	public interface ICommandHost
	{
		/// <summary>
		/// Returns the states (bits of the host's state enum) that are currently present, limited to <paramref name="statesToQuery"/>.
		/// </summary>
		/// <param name="statesToQuery">The state bits the caller is interested in.</param>
		/// <returns>The subset of <paramref name="statesToQuery"/> that is currently present.</returns>
		long GetCurrentState(long statesToQuery);

		/// <summary>
		/// Returns whether the host can currently execute the command described by <paramref name="commandInfo"/>.
		/// </summary>
		/// <param name="commandInfo">The command, its parameter and source.</param>
		bool CanExecute(ExecuteCommandInfo commandInfo);

		/// <summary>
		/// Executes the command described by <paramref name="commandInfo"/>.
		/// </summary>
		/// <param name="commandInfo">The command, its parameter and source.</param>
		/// <returns>True if the command was executed.</returns>
		bool Execute(ExecuteCommandInfo commandInfo);
	}

	#endregion //ICommandHost
}
