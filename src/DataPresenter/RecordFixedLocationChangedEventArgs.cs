using System.Windows;


namespace Infragistics.Windows.DataPresenter.Events
{
	/// <summary>
	/// Event args for the RecordFixedLocationChanged event
	/// </summary>
	public class RecordFixedLocationChangedEventArgs : RoutedEventArgs
	{
		#region Private Members

		private Record				_record;

		#endregion Private Members

		#region Constructor

		/// <summary>
		/// The record is stored as given. Its IsFixed or FixedLocation already reflects the change
		/// this event reports.
		/// </summary>
		internal RecordFixedLocationChangedEventArgs( Record record )
		{
			_record = record;
		}

		#endregion Constructor

		#region Public Properties

			#region Record

		/// <summary>
		/// Returns the <see cref="Record"/> whose <see cref="Record.IsFixed"/> and/or <see cref="Record.FixedLocation"/> state has changed.
		/// </summary>
		public Record Record
		{
			get { return _record; }
		}

			#endregion Record

		#endregion Public Properties
	}
}
