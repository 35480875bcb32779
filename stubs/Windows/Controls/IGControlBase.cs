// Stand-in for the maker's Infragistics.Windows controls library: a small working replacement written from this project's callers.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Infragistics.Windows.Commands;

namespace Infragistics.Windows.Controls
{
	/// <summary>
	/// Base of the maker's controls: routes keyboard input to the control's commands and takes focus when the left
	/// mouse button is pressed on it.
	/// </summary>
	public abstract class IGControlBase : Control
	{
		#region Constructor

		/// <summary>
		/// Initializes a new <see cref="IGControlBase"/>.
		/// </summary>
		protected IGControlBase()
		{
		}

		#endregion //Constructor

		#region Commands

		/// <summary>
		/// Returns the commands of the control, which handle its keyboard input.
		/// </summary>
		protected internal abstract CommandsBase Commands { get; }

		#endregion //Commands

		#region OnKeyDown

		/// <summary>
		/// Lets the control's commands process the key when the control is a command host.
		/// </summary>
		/// <param name="e">Provides data about the event.</param>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);

			if (e.Handled)
				return;

			CommandsBase commands = this.Commands;
			ICommandHost host = this as ICommandHost;

			if (null != commands && null != host && commands.ProcessKeyboardInput(e, host))
				e.Handled = true;
		}

		#endregion //OnKeyDown

		#region OnPreviewMouseLeftButtonDown

		/// <summary>
		/// Gives the control focus (see <see cref="PerformFocusOnPreviewMouseLeftButtonDown"/>) before the press is routed on.
		/// </summary>
		/// <param name="e">Provides data about the event.</param>
		protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			base.OnPreviewMouseLeftButtonDown(e);

			if (!e.Handled)
				this.PerformFocusOnPreviewMouseLeftButtonDown(e);
		}

		#endregion //OnPreviewMouseLeftButtonDown

		#region PerformFocusOnPreviewMouseLeftButtonDown

		/// <summary>
		/// Moves keyboard focus into the control when the left mouse button is pressed on it and focus is not already
		/// within it.
		/// </summary>
		/// <param name="args">Provides data about the event.</param>
		internal virtual void PerformFocusOnPreviewMouseLeftButtonDown(MouseButtonEventArgs args)
		{
			if (this.IsKeyboardFocusWithin || !this.IsEnabled || !this.IsVisible)
				return;

			if (this.Focusable)
				this.Focus();
			else
				this.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
		}

		#endregion //PerformFocusOnPreviewMouseLeftButtonDown
	}
}
