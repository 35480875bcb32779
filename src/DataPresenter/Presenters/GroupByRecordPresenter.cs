using System.Windows;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Presents a <see cref="GroupByRecord"/>: its expansion indicator and description and, while it is expanded, the records of the group.
	/// </summary>
	/// <seealso cref="GroupByRecord"/>
	/// <seealso cref="RecordPresenter"/>
	public class GroupByRecordPresenter : RecordPresenter
	{
		#region Constructor

		static GroupByRecordPresenter()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(GroupByRecordPresenter), new FrameworkPropertyMetadata(typeof(GroupByRecordPresenter)));
		}

		/// <summary>
		/// Initializes a new <see cref="GroupByRecordPresenter"/>
		/// </summary>
		public GroupByRecordPresenter()
		{
		}

		#endregion //Constructor
	}
}
