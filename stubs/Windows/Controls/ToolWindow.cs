// Stand-in for the maker's Infragistics.Windows.Controls library: a small working replacement written from this project's callers.
using System;
using System.ComponentModel;
using System.Windows;

namespace Infragistics.Windows.Controls
{
	#region ToolWindow

	/// <summary>
	/// A small floating tool window shown for an owning element (e.g. a field chooser or a filter dialog).
	/// </summary>
	public class ToolWindow : Window
	{
		#region Member Variables

		private bool _allowClose = true;
		private ToolWindowStartupLocation _startupLocation = ToolWindowStartupLocation.Manual;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Initializes a new <see cref="ToolWindow"/>.
		/// </summary>
		public ToolWindow()
		{
			this.WindowStyle = WindowStyle.ToolWindow;
			this.ShowInTaskbar = false;
			this.SizeToContent = SizeToContent.Width;
		}

		#endregion //Constructor

		#region Properties

		#region AllowClose

		/// <summary>
		/// Gets or sets whether the user may close the window; when false, closing is refused.
		/// </summary>
		public bool AllowClose
		{
			get { return this._allowClose; }
			set { this._allowClose = value; }
		}

		#endregion //AllowClose

		#region WindowStartupLocation

		/// <summary>
		/// Gets or sets where the window appears when it is first shown.
		/// </summary>
		public new ToolWindowStartupLocation WindowStartupLocation
		{
			get { return this._startupLocation; }
			set
			{
				this._startupLocation = value;

				switch (value)
				{
					case ToolWindowStartupLocation.CenterOwner:
						base.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
						break;
					case ToolWindowStartupLocation.CenterScreen:
						base.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
						break;
					default:
						base.WindowStartupLocation = System.Windows.WindowStartupLocation.Manual;
						break;
				}
			}
		}

		#endregion //WindowStartupLocation

		#endregion //Properties

		#region Methods

		#region OnClosing

		/// <summary>
		/// Refuses to close when <see cref="AllowClose"/> is false and the close was not caused by setting a dialog result.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e)
		{
			if (!this._allowClose && !this.DialogResult.HasValue)
				e.Cancel = true;

			base.OnClosing(e);
		}

		#endregion //OnClosing

		#region Show

		/// <summary>
		/// Shows the window, modeless, for <paramref name="owner"/>: the window of the owner becomes its owner.
		/// </summary>
		/// <param name="owner">The element the window is shown for.</param>
		public void Show(FrameworkElement owner)
		{
			this.AttachToOwner(owner);
			this.Show();
		}

		#endregion //Show

		#region ShowDialog

		/// <summary>
		/// Shows the window modally for <paramref name="owner"/> and, once it has closed, calls <paramref name="closedCallback"/>
		/// with the window and its dialog result.
		/// </summary>
		/// <param name="owner">The element the window is shown for.</param>
		/// <param name="closedCallback">Called after the window has closed (may be null).</param>
		/// <returns>The dialog result.</returns>
		public bool? ShowDialog(FrameworkElement owner, Action<ToolWindow, bool?> closedCallback)
		{
			this.AttachToOwner(owner);

			bool? result = this.ShowDialog();

			if (null != closedCallback)
				closedCallback(this, result);

			return result;
		}

		#endregion //ShowDialog

		#region AttachToOwner

		private void AttachToOwner(FrameworkElement owner)
		{
			if (null == owner)
				return;

			Window ownerWindow = owner as Window ?? Window.GetWindow(owner);

			if (null != ownerWindow && ownerWindow != this && ownerWindow.IsLoaded)
				this.Owner = ownerWindow;

			// center over the owning element itself rather than its whole window
			if (this._startupLocation == ToolWindowStartupLocation.CenterOwner && owner.IsLoaded && PresentationSource.FromVisual(owner) != null)
			{
				Point topLeft = owner.PointToScreen(new Point(0, 0));
				double width = double.IsNaN(this.Width) ? this.MinWidth : this.Width;
				double height = double.IsNaN(this.Height) ? this.MinHeight : this.Height;

				base.WindowStartupLocation = System.Windows.WindowStartupLocation.Manual;
				this.Left = topLeft.X + Math.Max(0, (owner.ActualWidth - width) / 2);
				this.Top = topLeft.Y + Math.Max(0, (owner.ActualHeight - height) / 2);
			}
		}

		#endregion //AttachToOwner

		#endregion //Methods
	}

	#endregion //ToolWindow
}
