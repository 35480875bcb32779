using System.Windows;
using Infragistics.Windows.Controls.Events;


namespace Infragistics.Windows.DataPresenter.Events
{
	/// <summary>
	/// Event args for the RecordUpdateCanceling event
	/// </summary>
	public class RecordUpdateCancelingEventArgs : CancelableRoutedEventArgs
	{
		#region Private Members

		private DataRecord _record;

		#endregion  Private Members

		#region Constructor

		/// <summary>
		/// Stores the record whose update is about to be canceled. Cancellation comes from the base
		/// class.
		/// </summary>
		internal RecordUpdateCancelingEventArgs( DataRecord record )
		{
			_record = record;
		}

		#endregion Constructor

		#region Public Properties

			#region Record
		/// <summary>
		/// Returns the <see cref="DataRecord"/> whose update is being canceled
		/// </summary>
		public DataRecord Record
		{
			get { return _record; }
		} 
			#endregion Record

		#endregion Public Properties

	}
}
