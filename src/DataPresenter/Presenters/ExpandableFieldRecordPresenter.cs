using System.Windows;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Presents an <see cref="ExpandableFieldRecord"/>: its expansion indicator and description and, while it is expanded, the child records of the expandable field.
	/// </summary>
	/// <seealso cref="ExpandableFieldRecord"/>
	/// <seealso cref="RecordPresenter"/>
	public class ExpandableFieldRecordPresenter : RecordPresenter
	{
		#region Constructor

		static ExpandableFieldRecordPresenter()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ExpandableFieldRecordPresenter), new FrameworkPropertyMetadata(typeof(ExpandableFieldRecordPresenter)));
		}

		/// <summary>
		/// Initializes a new <see cref="ExpandableFieldRecordPresenter"/>
		/// </summary>
		public ExpandableFieldRecordPresenter()
		{
		}

		#endregion //Constructor
	}
}
