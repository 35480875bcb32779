// Stand-in for the maker's editors library (Infragistics.Controls.Editors): a small working replacement written from this project's callers.
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Controls.Editors.Primitives
{
	#region EditorDropDownArea

	/// <summary>
	/// The content of an editor's drop down (e.g. of a XamComboEditor): an area above the list (pre area), the list and an area
	/// below it (post area).
	/// </summary>
	public class EditorDropDownArea : Grid
	{
		#region Member Variables

		private readonly ContentPresenter _pre = new ContentPresenter();
		private readonly ContentPresenter _post = new ContentPresenter();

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

			Grid.SetRow(this._pre, 0);
			Grid.SetRow(this._post, 2);

			this.Children.Add(this._pre);

			if (list != null)
			{
				Grid.SetRow(list, 1);
				this.Children.Add(list);
			}

			this.Children.Add(this._post);
		}

		#endregion //Constructor

		#region Methods

		/// <summary>
		/// Sets the templates of the pre and post areas (shown only when set; their content is the given object) and the
		/// width and height limits of the drop down.
		/// </summary>
		public void Initialize(object content, DataTemplate preAreaTemplate, DataTemplate postAreaTemplate,
			double minWidth, double maxWidth, double maxHeight)
		{
			this._pre.Content = content;
			this._pre.ContentTemplate = preAreaTemplate;
			this._pre.Visibility = preAreaTemplate != null ? Visibility.Visible : Visibility.Collapsed;

			this._post.Content = content;
			this._post.ContentTemplate = postAreaTemplate;
			this._post.Visibility = postAreaTemplate != null ? Visibility.Visible : Visibility.Collapsed;

			this.MinWidth = minWidth;
			this.MaxWidth = maxWidth;
			this.MaxHeight = maxHeight;
		}

		#endregion //Methods
	}

	#endregion //EditorDropDownArea
}
