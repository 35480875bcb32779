using System;

namespace Infragistics.Windows.DataPresenter
{
	#region DataErrorInfo Class

	/// <summary>
	/// Holds the information about a data error: the record and field involved, the exception, the operation that
	/// failed and the message to display.
	/// </summary>
	/// <seealso cref="Infragistics.Windows.DataPresenter.Events.DataErrorEventArgs"/>
	public class DataErrorInfo
	{
		#region Member Variables

		private DataRecord _record;
		private Field _field;
		private Exception _exception;
		private DataErrorOperation _operation;
		private string _message;

		#endregion //Member Variables

		#region Constructor

		internal DataErrorInfo( DataRecord record, Field field, Exception exception, DataErrorOperation operation, string message )
		{
			this._record = record;
			this._field = field;
			this._exception = exception;
			this._operation = operation;
			this._message = message;
		}

		#endregion //Constructor

		#region Properties

		#region Cell

		/// <summary>
		/// Returns the <see cref="Cell"/> associated with the error, or null when the error is not about a single cell.
		/// </summary>
		public Cell Cell
		{
			get
			{
				if ( null == this._record || null == this._field || this._field.Owner != this._record.FieldLayout )
					return null;

				CellCollection cells = this._record.Cells;

				return null != cells ? cells[this._field] : null;
			}
		}

		#endregion //Cell

		#region Exception

		/// <summary>
		/// Returns the exception that caused the error, if any.
		/// </summary>
		public Exception Exception
		{
			get { return this._exception; }
		}

		#endregion //Exception

		#region Field

		/// <summary>
		/// Returns the <see cref="Field"/> associated with the error, if any.
		/// </summary>
		public Field Field
		{
			get { return this._field; }
		}

		#endregion //Field

		#region Message

		/// <summary>
		/// Returns or sets the message that is displayed for the error.
		/// </summary>
		public string Message
		{
			get
			{
				if ( null == this._message && null != this._exception )
					return this._exception.Message;

				return this._message;
			}
			set { this._message = value; }
		}

		#endregion //Message

		#region Operation

		/// <summary>
		/// Returns the operation that was being performed when the error occurred.
		/// </summary>
		public DataErrorOperation Operation
		{
			get { return this._operation; }
		}

		#endregion //Operation

		#region Record

		/// <summary>
		/// Returns the <see cref="DataRecord"/> associated with the error, if any.
		/// </summary>
		public DataRecord Record
		{
			get { return this._record; }
		}

		#endregion //Record

		#endregion //Properties
	}

	#endregion //DataErrorInfo Class
}
