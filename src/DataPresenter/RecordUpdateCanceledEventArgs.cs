using System.Windows;


namespace Infragistics.Windows.DataPresenter.Events
{
	/// <summary>
	/// Event args for the RecordUpdateCanceled event
	/// </summary>
	public class RecordUpdateCanceledEventArgs : RoutedEventArgs
	{
		#region Private Members

		private DataRecord _record;

		#endregion Private Members

		#region Constructor

		/// <summary>
		/// Stores the record whose pending update was dropped. It is not checked for null.
		/// </summary>
		internal RecordUpdateCanceledEventArgs( DataRecord record )
		{
			_record = record;
		}

		#endregion Constructor

		#region Public Properties

			#region Record
		/// <summary>
		/// Returns the <see cref="DataRecord"/> whose update has been canceled
		/// </summary>
		public DataRecord Record
		{
			get { return _record; }
		} 
			#endregion Record

		#endregion Public Properties
	}
}
