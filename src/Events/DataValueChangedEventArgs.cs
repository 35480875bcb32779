using System.Collections.Generic;

namespace Infragistics.Windows.DataPresenter.Events
{
	#region DataValueChangedEventArgs class

	/// <summary>
	/// Provides information about the <see cref="XamDataGrid.DataValueChanged"/> event.
	/// </summary>
	public class DataValueChangedEventArgs : System.Windows.RoutedEventArgs
	{
		#region Member Variables

		private DataRecord _record;
		private Field _field;
		private CellValuePresenter _cellValuePresenter;
		private IList<DataValueInfo> _valueHistory;

		#endregion //Member Variables

		#region Constructor
		
		/// <summary>
		/// All four values are stored by reference. The history list is not copied, so it is the
		/// same list the caller passed in.
		/// </summary>
		internal DataValueChangedEventArgs(DataRecord record, Field field, CellValuePresenter cellValuePresenter,
			IList<DataValueInfo> valueHistory)
		{
			this._record = record;
			this._field = field;
			this._cellValuePresenter = cellValuePresenter;
			this._valueHistory = valueHistory;
		}
		#endregion // Constructor

		#region Public Properties

		#region CellValuePresenter

		/// <summary>
		/// Gets the <see cref="CellValuePresenter"/> associated with the data value.
		/// </summary>
		/// <seealso cref="Record"/>
		/// <seealso cref="Field"/>
		/// <seealso cref="DataValueInfo.Value"/>
		public CellValuePresenter CellValuePresenter
		{
			// May be unrelated to the data change itself: the record and field identify the value
			// even without a presenter.
			get { return this._cellValuePresenter; }
		}

		#endregion //CellValuePresenter

		#region Field

		/// <summary>
		/// Gets the <see cref="Field"/> associated with the data value.
		/// </summary>
		/// <seealso cref="Record"/>
		/// <seealso cref="DataValueInfo.Value"/>
		public Field Field
		{
			get { return this._field; }
		} 
		#endregion //Field

		#region Record

		/// <summary>
		/// Gets the <see cref="DataRecord"/> associated with the data value.
		/// </summary>
		/// <seealso cref="Field"/>
		/// <seealso cref="DataValueInfo.Value"/>
		public DataRecord Record
		{
			get { return this._record; }
		} 
		#endregion //Record

		#region ValueHistory

		/// <summary>
		/// Returns a list containing the history of the value for the cell associated with the event.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// The first <see cref="DataValueInfo"/> in the list represents the most
		/// recent value for the cell. Each successive item in the list represents 
		/// an older value.
		/// </para>
		/// </remarks>
		/// <seealso cref="Record"/>
		/// <seealso cref="Field"/>
		public IList<DataValueInfo> ValueHistory
		{
			// Index 0 is the most recent value and higher indexes are older ones, as the remarks
			// state.
			get { return this._valueHistory; }
		} 
		#endregion //ValueHistory

		#endregion //Public Properties	
	} 
	#endregion //DataValueChangedEventArgs class
}
