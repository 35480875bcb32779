using System.Windows;
using Infragistics.Windows.Controls.Events;


namespace Infragistics.Windows.DataPresenter.Events
{
	/// <summary>
	/// Event args for the RecordFixedLocationChanging event
	/// </summary>
	public class RecordFixedLocationChangingEventArgs : CancelableRoutedEventArgs
	{
		#region Private Members

		private Record				_record;
		private FixedRecordLocation	_newLocation;

		#endregion Private Members

		#region Constructor

		/// <summary>
		/// NewLocation carries the requested value. Nothing here touches the record's own
		/// FixedLocation, so handlers can compare the old value with the requested one.
		/// </summary>
		internal RecordFixedLocationChangingEventArgs( Record record, FixedRecordLocation newLocation )
		{
			_record = record;
			_newLocation = newLocation;
		}

		#endregion Constructor

		#region Public Properties

			#region NewLocation

		/// <summary>
		/// Returns the new <see cref="FixedRecordLocation"/> value for the <see cref="Record"/>.
		/// </summary>
		public FixedRecordLocation NewLocation
		{
			get { return _newLocation; }
		} 

			#endregion NewLocation

			#region Record

		/// <summary>
		/// Returns the <see cref="Record"/> whose <see cref="Record.IsFixed"/> and/or <see cref="Record.FixedLocation"/> state is changing.
		/// </summary>
		public Record Record
		{
			get { return _record; }
		} 

			#endregion Record

		#endregion Public Properties
	}
}
