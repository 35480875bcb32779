// Stand-in for the maker's Infragistics.Windows.Commands library: a small working replacement written from this project's callers.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Input;

namespace Infragistics.Windows.Commands
{
	#region Commands<T>

	/// <summary>
	/// Base for the class that declares the commands of the host control type <typeparamref name="T"/>: it keeps the
	/// command wrappers that map keys to commands and routes the commands to the host's <see cref="ICommandHost"/> members.
	/// </summary>
	/// <typeparam name="T">The control type that hosts the commands (it implements <see cref="ICommandHost"/>).</typeparam>
	public abstract class Commands<T> : CommandsBase where T : class
	{
		#region Member Variables

		private static CommandWrapper[] _commandWrappers = new CommandWrapper[0];
		private static readonly HashSet<ICommand> _boundCommands = new HashSet<ICommand>();

		#endregion //Member Variables

		#region Base Class Overrides

		#region CommandWrappers

		/// <summary>
		/// Returns the command wrappers passed to <see cref="Initialize"/>.
		/// </summary>
		protected override CommandWrapper[] CommandWrappers
		{
			get { return _commandWrappers; }
		}

		#endregion //CommandWrappers

		#endregion //Base Class Overrides

		#region Methods

		#region GetCommandWrappers

		/// <summary>
		/// Returns a wrapper for each command declared by the command classes of <typeparamref name="T"/>: every
		/// <see cref="IGRoutedCommand"/> owned by a class deriving from <see cref="Commands{T}"/>, and every other
		/// <see cref="RoutedCommand"/> held in a public static field of such a class, each with the command's own gestures.
		/// </summary>
		protected static CommandWrapper[] GetCommandWrappers()
		{
			List<CommandWrapper> wrappers = new List<CommandWrapper>();
			HashSet<RoutedCommand> added = new HashSet<RoutedCommand>();
			HashSet<Type> ownerTypes = new HashSet<Type>();

			foreach (IGRoutedCommand command in IGRoutedCommand.GetRegisteredCommands(typeof(Commands<T>)))
			{
				ownerTypes.Add(command.OwnerType);

				if (added.Add(command))
					wrappers.Add(new CommandWrapper(command));
			}

			foreach (Type ownerType in ownerTypes)
			{
				foreach (FieldInfo field in ownerType.GetFields(BindingFlags.Public | BindingFlags.Static))
				{
					if (!typeof(RoutedCommand).IsAssignableFrom(field.FieldType))
						continue;

					RoutedCommand command = field.GetValue(null) as RoutedCommand;

					if (command != null && added.Add(command))
						wrappers.Add(new CommandWrapper(command));
				}
			}

			return wrappers.ToArray();
		}

		#endregion //GetCommandWrappers

		#region Initialize

		/// <summary>
		/// Stores the command wrappers used by <see cref="CommandsBase.ProcessKeyboardInput"/> and binds each of their commands
		/// to <typeparamref name="T"/>, so that the commands invoked on an instance go to its <see cref="ICommandHost"/> members.
		/// </summary>
		/// <param name="commandWrappers">The command wrappers, in priority order.</param>
		protected static void Initialize(CommandWrapper[] commandWrappers)
		{
			_commandWrappers = commandWrappers ?? new CommandWrapper[0];

			foreach (CommandWrapper wrapper in _commandWrappers)
			{
				if (wrapper == null)
					continue;

				lock (_boundCommands)
				{
					if (!_boundCommands.Add(wrapper.Command))
						continue;
				}

				CommandManager.RegisterClassCommandBinding(typeof(T),
					new CommandBinding(wrapper.Command, OnCommandExecuted, OnCommandCanExecute));
			}
		}

		#endregion //Initialize

		#region IsMinimumStatePresentForCommand

		/// <summary>
		/// Returns whether the host currently has every state the command needs (see <see cref="IGRoutedCommand.MinimumStates"/>).
		/// Commands that are not <see cref="IGRoutedCommand"/>s need no state.
		/// </summary>
		/// <param name="commandHost">The host.</param>
		/// <param name="command">The command.</param>
		public static bool IsMinimumStatePresentForCommand(ICommandHost commandHost, RoutedCommand command)
		{
			IGRoutedCommand igCommand = command as IGRoutedCommand;

			if (igCommand == null || igCommand.MinimumStates == 0)
				return true;

			if (commandHost == null)
				return false;

			long minimumStates = igCommand.MinimumStates;

			return (commandHost.GetCurrentState(minimumStates) & minimumStates) == minimumStates;
		}

		#endregion //IsMinimumStatePresentForCommand

		#region OnCommandCanExecute

		private static void OnCommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			ICommandHost host = sender as ICommandHost;
			RoutedCommand command = e.Command as RoutedCommand;

			if (host == null || command == null)
				return;

			ExecuteCommandInfo commandInfo = new ExecuteCommandInfo(command, e.Parameter, e.OriginalSource);

			e.CanExecute = IsMinimumStatePresentForCommand(host, command) && host.CanExecute(commandInfo);
			e.ContinueRouting = commandInfo.ContinueRouting;
			e.Handled = true;
		}

		#endregion //OnCommandCanExecute

		#region OnCommandExecuted

		private static void OnCommandExecuted(object sender, ExecutedRoutedEventArgs e)
		{
			ICommandHost host = sender as ICommandHost;

			if (host == null || e.Command == null)
				return;

			ExecuteCommandInfo commandInfo = new ExecuteCommandInfo(e.Command, e.Parameter, e.OriginalSource);

			e.Handled = host.Execute(commandInfo) && !commandInfo.ContinueRouting;
		}

		#endregion //OnCommandExecuted

		#endregion //Methods
	}

	#endregion //Commands<T>
}
