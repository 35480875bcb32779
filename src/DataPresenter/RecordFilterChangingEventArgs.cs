using System.Windows;
using Infragistics.Windows.Controls.Events;


namespace Infragistics.Windows.DataPresenter.Events
{
	/// <summary>
	/// Event args class for the RecordFilterChanging event
	/// </summary>
	public class RecordFilterChangingEventArgs : CancelableRoutedEventArgs
	{
		#region Private Members

		private RecordFilter _newRecordFilter;

		#endregion Private Members

		#region Constructor

		/// <summary>
		/// Carries the filter about to be applied. It is stored as given and not checked, and
		/// cancellation comes from the CancelableRoutedEventArgs base.
		/// </summary>
		internal RecordFilterChangingEventArgs( RecordFilter newRecordFilter )
		{
			_newRecordFilter = newRecordFilter;
		}

		#endregion Constructor

		#region Public Properties

			#region NewRecordFilter

		/// <summary>
		/// Returns the <see cref="RecordFilter"/> that will be applied to the <see cref="RecordManager"/>.
		/// </summary>
		/// <seealso cref="DataPresenterBase.RecordFilters"/>
		public RecordFilter NewRecordFilter
		{
			get { return _newRecordFilter; }
		}

			#endregion NewRecordFilter

		#endregion Public Properties
	}
}
