using System.Windows;



namespace Infragistics.Windows.DataPresenter.Events
{
	/// <summary>
	/// Event args class for the RecordFilterChanged event
	/// </summary>
	public class RecordFilterChangedEventArgs : RoutedEventArgs
	{
		#region Private Members

		private RecordFilter	_recordFilter;

		#endregion Private Members

		#region Constructor
		
		/// <summary>
		/// Stores the applied filter reference as given. It is not checked for null.
		/// </summary>
		internal RecordFilterChangedEventArgs( RecordFilter recordFilter )
		{
			_recordFilter = recordFilter;
		}

		#endregion Constructor

		#region Public Properties

			#region RecordFilter

		/// <summary>
		/// Returns the <see cref="RecordFilter"/> that has been applied
		/// </summary>
		public RecordFilter RecordFilter
		{
			get { return _recordFilter; }
		}

			#endregion RecordFilter

		#endregion Public Properties
	}
}
