using System.Windows;


namespace Infragistics.Windows.DataPresenter.Events
{
	/// <summary>
	/// Event args for the RecordUpdated event
	/// </summary>
	public class RecordUpdatedEventArgs : RoutedEventArgs
	{
		#region Private Members

		private DataRecord _record;

		#endregion Private Members

		#region Constructor

		/// <summary>
		/// Stores the record that finished updating. It is not checked for null.
		/// </summary>
		internal RecordUpdatedEventArgs( DataRecord record )
		{
			_record = record;
		}

		#endregion Constructor

		#region Public Properties

			#region Record
		/// <summary>
		/// Returns the <see cref="DataRecord"/> that has been updated
		/// </summary>
		public DataRecord Record
		{
			get { return _record; }
		} 
			#endregion Record

		#endregion Public Properties
	}
}
