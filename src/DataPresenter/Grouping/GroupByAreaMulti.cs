using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// The group-by area of a data presenter whose <see cref="DataPresenterBase.GroupByAreaMode"/> is
	/// <see cref="GroupByAreaMode.MultipleFieldLayoutsFull"/>: it shows the grouped fields of every field layout, each
	/// field layout on its own row after its description, and groups by a field of any field layout dropped on it.
	/// </summary>
	/// <seealso cref="DataPresenterBase.GroupByAreaMulti"/>
	/// <seealso cref="GroupByArea"/>
	public class GroupByAreaMulti : GroupByAreaBase
	{
		#region Constructor

		static GroupByAreaMulti()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(GroupByAreaMulti), new FrameworkPropertyMetadata(typeof(GroupByAreaMulti)));
		}

		/// <summary>
		/// Initializes a new <see cref="GroupByAreaMulti"/>.
		/// </summary>
		public GroupByAreaMulti()
		{
		}

		#endregion //Constructor

		#region Base Class Overrides

		internal override IEnumerable<FrameworkElement> CreateItems(IList<KeyValuePair<FieldLayout, List<GroupByAreaFieldLabel>>> groupedFields)
		{
			foreach (KeyValuePair<FieldLayout, List<GroupByAreaFieldLabel>> pair in groupedFields)
			{
				StackPanel row = new StackPanel();
				row.Orientation = Orientation.Horizontal;
				row.Margin = new Thickness(0, 1, 0, 1);

				TextBlock description = new TextBlock();
				description.Text = pair.Key.Description;
				description.VerticalAlignment = VerticalAlignment.Center;
				description.Margin = new Thickness(0, 0, 6, 0);
				row.Children.Add(description);

				foreach (GroupByAreaFieldLabel label in pair.Value)
					row.Children.Add(label);

				yield return row;
			}
		}

		internal override IEnumerable<FieldLayout> GetFieldLayouts(DataPresenterBase dataPresenter)
		{
			return dataPresenter.FieldLayouts;
		}

		#endregion //Base Class Overrides
	}
}
