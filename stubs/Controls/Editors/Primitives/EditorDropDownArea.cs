// Stand-in for the maker's editors library (Infragistics.Controls.Editors): a small working replacement written from this project's callers.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Infragistics.Windows.Controls;

namespace Infragistics.Controls.Editors.Primitives
{
	#region EditorDropDownArea

	/// <summary>
	/// The content of an editor's drop down (e.g. of a XamComboEditor): an area above the list (pre area), the list, an area
	/// below it (post area) and a grip at the bottom right corner that resizes the drop down as its <see cref="PopupResizeMode"/> allows.
	/// </summary>
	public class EditorDropDownArea : Grid
	{
		#region Member Variables

		private readonly ContentPresenter _pre = new ContentPresenter();
		private readonly ContentPresenter _post = new ContentPresenter();
		private readonly Thumb _grip = new Thumb();
		private PopupResizeMode _resizeMode;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Creates the area around the list.
		/// </summary>
		public EditorDropDownArea(UIElement list)
		{
			this.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			this.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
			this.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			this.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

			Grid.SetRow(this._pre, 0);
			Grid.SetRow(this._post, 2);
			Grid.SetRow(this._grip, 3);

			this._grip.Width = 12;
			this._grip.Height = 12;
			this._grip.HorizontalAlignment = HorizontalAlignment.Right;
			this._grip.DragDelta += this.OnGripDragDelta;

			this.Children.Add(this._pre);

			if (list != null)
			{
				Grid.SetRow(list, 1);
				this.Children.Add(list);
			}

			this.Children.Add(this._post);
			this.Children.Add(this._grip);
		}

		#endregion //Constructor

		#region Properties

		/// <summary>
		/// How the grip resizes the drop down.
		/// </summary>
		public PopupResizeMode ResizeMode
		{
			get { return this._resizeMode; }
		}

		#endregion //Properties

		#region Methods

		/// <summary>
		/// Sets the templates of the pre and post areas (shown only when set; their content is the given object),
		/// how the drop down may be resized, and its width and height limits.
		/// </summary>
		public void Initialize(object content, DataTemplate preAreaTemplate, DataTemplate postAreaTemplate, PopupResizeMode resizeMode,
			double minWidth, double maxWidth, double maxHeight)
		{
			this._pre.Content = content;
			this._pre.ContentTemplate = preAreaTemplate;
			this._pre.Visibility = preAreaTemplate != null ? Visibility.Visible : Visibility.Collapsed;

			this._post.Content = content;
			this._post.ContentTemplate = postAreaTemplate;
			this._post.Visibility = postAreaTemplate != null ? Visibility.Visible : Visibility.Collapsed;

			this._resizeMode = resizeMode;
			this._grip.Visibility = resizeMode == PopupResizeMode.None ? Visibility.Collapsed : Visibility.Visible;
			this._grip.Cursor = resizeMode == PopupResizeMode.Both ? Cursors.SizeNWSE : Cursors.SizeNS;

			this.MinWidth = minWidth;
			this.MaxWidth = maxWidth;
			this.MaxHeight = maxHeight;
		}

		private void OnGripDragDelta(object sender, DragDeltaEventArgs e)
		{
			if (this._resizeMode == PopupResizeMode.None)
				return;

			double height = Math.Max(this._grip.Height, this.ActualHeight + e.VerticalChange);
			this.Height = Math.Min(height, this.MaxHeight);

			if (this._resizeMode == PopupResizeMode.Both)
			{
				double width = Math.Max(this.MinWidth, this.ActualWidth + e.HorizontalChange);
				this.Width = Math.Min(width, this.MaxWidth);
			}
		}

		#endregion //Methods
	}

	#endregion //EditorDropDownArea
}
