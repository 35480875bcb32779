using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Shown over the data area of a <see cref="DataPresenterBase"/> while an asynchronous export that asked for it
	/// runs: how many records were exported so far, and a button that cancels the export
	/// (<see cref="DataPresenterCommands.CancelExport"/>).
	/// </summary>
	public class RecordExportStatusControl : Control
	{
		#region Constructor

		static RecordExportStatusControl()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(RecordExportStatusControl), new FrameworkPropertyMetadata(typeof(RecordExportStatusControl)));
			UIElement.FocusableProperty.OverrideMetadata(typeof(RecordExportStatusControl), new FrameworkPropertyMetadata(KnownBoxes.FalseBox));
		}

		/// <summary>
		/// Initializes a new <see cref="RecordExportStatusControl"/>.
		/// </summary>
		public RecordExportStatusControl()
		{
		}

		#endregion //Constructor

		#region ProcessedRecordCount

		private static readonly DependencyPropertyKey ProcessedRecordCountPropertyKey = DependencyProperty.RegisterReadOnly("ProcessedRecordCount",
			typeof(int), typeof(RecordExportStatusControl), new FrameworkPropertyMetadata(0));

		/// <summary>
		/// Identifies the <see cref="ProcessedRecordCount"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ProcessedRecordCountProperty = ProcessedRecordCountPropertyKey.DependencyProperty;

		/// <summary>
		/// Returns the number of records that the running exports have passed to their exporters so far.
		/// </summary>
		/// <seealso cref="ProcessedRecordCountProperty"/>
		public int ProcessedRecordCount
		{
			get { return (int)this.GetValue(ProcessedRecordCountProperty); }
			internal set { this.SetValue(ProcessedRecordCountPropertyKey, value); }
		}

		#endregion //ProcessedRecordCount
	}
}
