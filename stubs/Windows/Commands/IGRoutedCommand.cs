// Stand-in for the maker's Infragistics.Windows.Commands library: a small working replacement written from this project's callers.
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace Infragistics.Windows.Commands
{
	#region IGRoutedCommand

	/// <summary>
	/// A <see cref="RoutedCommand"/> that knows which states of its <see cref="ICommandHost"/> it needs and which states rule it out.
	/// </summary>
	/// <remarks>
	/// <para class="body">The states are bits of the host's state enum, as returned by <see cref="ICommandHost.GetCurrentState"/>.
	/// The command is only available when every bit of <see cref="MinimumStates"/> is present and no bit of
	/// <see cref="DisallowedStates"/> is.</para>
	/// </remarks>
	public class IGRoutedCommand : RoutedCommand
	{
		#region Member Variables

		private static readonly List<IGRoutedCommand> _registeredCommands = new List<IGRoutedCommand>();

		private long _disallowedStates;
		private long _minimumStates;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Initializes a new <see cref="IGRoutedCommand"/>.
		/// </summary>
		/// <param name="name">The name of the command.</param>
		/// <param name="ownerType">The type that declares the command.</param>
		/// <param name="disallowedStates">The host states in which the command is not available.</param>
		/// <param name="minimumStates">The host states that must all be present for the command to be available.</param>
		public IGRoutedCommand(string name, Type ownerType, long disallowedStates, long minimumStates)
			: base(name, ownerType)
		{
			this._disallowedStates = disallowedStates;
			this._minimumStates = minimumStates;

			lock (_registeredCommands)
				_registeredCommands.Add(this);
		}

		#endregion //Constructor

		#region Properties

		#region DisallowedStates

		/// <summary>
		/// Returns the host states in which the command is not available.
		/// </summary>
		public long DisallowedStates
		{
			get { return this._disallowedStates; }
		}

		#endregion //DisallowedStates

		#region MinimumStates

		/// <summary>
		/// Returns the host states that must all be present for the command to be available.
		/// </summary>
		public long MinimumStates
		{
			get { return this._minimumStates; }
		}

		#endregion //MinimumStates

		#endregion //Properties

		#region Methods

		#region GetRegisteredCommands

		/// <summary>
		/// Returns the commands created so far whose owner type is <paramref name="ownerType"/> or derives from it.
		/// </summary>
		internal static IGRoutedCommand[] GetRegisteredCommands(Type ownerType)
		{
			List<IGRoutedCommand> commands = new List<IGRoutedCommand>();

			lock (_registeredCommands)
			{
				foreach (IGRoutedCommand command in _registeredCommands)
				{
					if (ownerType.IsAssignableFrom(command.OwnerType))
						commands.Add(command);
				}
			}

			return commands.ToArray();
		}

		#endregion //GetRegisteredCommands

		#endregion //Methods
	}

	#endregion //IGRoutedCommand
}
