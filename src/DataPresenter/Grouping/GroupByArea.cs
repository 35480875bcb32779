using System.Collections.Generic;
using System.Windows;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// The group-by area of a data presenter whose <see cref="DataPresenterBase.GroupByAreaMode"/> is
	/// <see cref="GroupByAreaMode.DefaultFieldLayoutOnly"/>: it shows the fields of the default field layout that the
	/// records are grouped by, and groups by a field of that layout dropped on it.
	/// </summary>
	/// <seealso cref="DataPresenterBase.GroupByArea"/>
	/// <seealso cref="GroupByAreaMulti"/>
	public class GroupByArea : GroupByAreaBase
	{
		#region Constructor

		static GroupByArea()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(GroupByArea), new FrameworkPropertyMetadata(typeof(GroupByArea)));
		}

		/// <summary>
		/// Initializes a new <see cref="GroupByArea"/>.
		/// </summary>
		public GroupByArea()
		{
		}

		/// <summary>
		/// Initializes a new <see cref="GroupByArea"/> attached to the specified data presenter.
		/// </summary>
		internal GroupByArea(DataPresenterBase dataPresenter)
		{
			this.InitializeDataPresenter(dataPresenter);
		}

		#endregion //Constructor

		#region Base Class Overrides

		internal override IEnumerable<FrameworkElement> CreateItems(IList<KeyValuePair<FieldLayout, List<GroupByAreaFieldLabel>>> groupedFields)
		{
			foreach (KeyValuePair<FieldLayout, List<GroupByAreaFieldLabel>> pair in groupedFields)
			{
				foreach (GroupByAreaFieldLabel label in pair.Value)
					yield return label;
			}
		}

		internal override IEnumerable<FieldLayout> GetFieldLayouts(DataPresenterBase dataPresenter)
		{
			FieldLayout fieldLayout = dataPresenter.DefaultFieldLayout;

			if (null != fieldLayout)
				yield return fieldLayout;
		}

		#endregion //Base Class Overrides
	}
}
