using System.Windows;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Presents a <see cref="SummaryRecord"/>: the results of the summaries of its parent collection.
	/// </summary>
	/// <seealso cref="SummaryRecord"/>
	/// <seealso cref="RecordPresenter"/>
	public class SummaryRecordPresenter : RecordPresenter
	{
		#region Constructor

		static SummaryRecordPresenter()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(SummaryRecordPresenter), new FrameworkPropertyMetadata(typeof(SummaryRecordPresenter)));
		}

		/// <summary>
		/// Initializes a new <see cref="SummaryRecordPresenter"/>
		/// </summary>
		public SummaryRecordPresenter()
		{
		}

		#endregion //Constructor
	}
}
