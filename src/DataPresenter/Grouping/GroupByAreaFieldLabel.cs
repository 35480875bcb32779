using System.Windows;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// The label of a field that the records are grouped by, in a <see cref="GroupByAreaBase"/>: a
	/// <see cref="LabelPresenter"/> in the group-by area, which shows the group-by sort direction and toggles it when
	/// clicked, and which can be dragged to another level or out of the area.
	/// </summary>
	/// <seealso cref="DataPresenterBase.GroupByAreaFieldLabelStyle"/>
	/// <seealso cref="DataPresenterBase.GroupByAreaFieldLabelStyleSelector"/>
	public class GroupByAreaFieldLabel : LabelPresenter
	{
		#region Constructor

		static GroupByAreaFieldLabel()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(GroupByAreaFieldLabel), new FrameworkPropertyMetadata(typeof(GroupByAreaFieldLabel)));
		}

		/// <summary>
		/// Initializes a new <see cref="GroupByAreaFieldLabel"/>.
		/// </summary>
		public GroupByAreaFieldLabel()
		{
			this.IsInGroupByArea = true;
		}

		#endregion //Constructor
	}
}
