using Infragistics.Windows.Controls.Events;

namespace Infragistics.Windows.DataPresenter.Events
{
	#region CellUpdatingEventArgs class

	/// <summary>
	/// Provides information about the <see cref="XamDataGrid.CellUpdating"/> event.
	/// </summary>
	public class CellUpdatingEventArgs : CancelableRoutedEventArgs
	{
		#region Member Variables

		private DataRecord _record;
		private Field _field;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Only the record and field are kept, and the Cell property derives the cell from them.
		/// Cancelable, so a handler can stop the update.
		/// </summary>
		internal CellUpdatingEventArgs(DataRecord record, Field field)
		{
			this._record = record;
			this._field = field;
		}

		#endregion //Constructor	
	
		#region Properties

		#region Public

		#region Cell

		/// <summary>
		/// Gets the cell that is being updated.
		/// </summary>
		/// <seealso cref="Record"/>
		public Cell Cell
		{
			// Looked up by field on every read rather than cached; this needs a non-null record.
			get { return this._record.Cells[this._field]; }
		} 

		#endregion //Cell

		#region Field

		/// <summary>
		/// Gets the Field associated with the cell that is being updated.
		/// </summary>
		/// <seealso cref="Record"/>
		public Field Field
		{
			get { return this._field; }
		}

		#endregion //Field

		#region Record

		/// <summary>
		/// Gets the record containing the cell that is being updated.
		/// </summary>
		/// <seealso cref="Field"/>
		public DataRecord Record
		{
			get { return this._record; }
		} 
		#endregion //Record

		#endregion //Public 

		#endregion //Properties			
	} 
	#endregion //CellUpdatingEventArgs class
}
