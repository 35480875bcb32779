using System;
using System.Windows;


namespace Infragistics.Windows.DataPresenter.Events
{
	/// <summary>
	/// Event args for the RecordUpdating event.
	/// </summary>
	public class RecordUpdatingEventArgs : RoutedEventArgs
	{
		#region Private Members

		private DataRecord _record;
		/// <summary>
		/// The constructor does not set this, so it holds the enum's zero value until the setter is
		/// called.
		/// </summary>
		private RecordUpdatingAction _action;

		#endregion Private Members

		#region Constructor

		internal RecordUpdatingEventArgs( DataRecord record )
		{
			_record = record;
		}

		#endregion Constructor

		#region Public Properties

			#region Action
		/// <summary>
		/// Gets\Sets the current <see cref="Events.RecordUpdatingAction"/>
		/// </summary>
		/// <remarks>
		/// <p class="body">The Action is set to <b>Begin</b> right before the <see cref="RecordCollectionBase.StartEditCommand"/> is executed and to
		/// <b>End</b> in the finally clause of the try/catch/finally block after the command has been executed.
		/// </p>
		/// </remarks>
		/// <seealso cref="Events.RecordUpdatingAction"/>
		public RecordUpdatingAction Action
		{
			get { return _action; }
			// Writable so that the one args object can report each phase, as the remarks above
			// describe.
			set { _action = value; }
		} 
			#endregion Action

			#region Record
		/// <summary>
		/// Returns the <see cref="DataRecord"/> that is being updated
		/// </summary>
		public DataRecord Record
		{
			get { return _record; }
		} 
			#endregion Record

		#endregion Public Properties
	}
}
