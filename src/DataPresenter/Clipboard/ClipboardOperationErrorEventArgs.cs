using System;
using System.Windows;

namespace Infragistics.Windows.DataPresenter.Events
{
	/// <summary>
	/// Provides information about the <see cref="DataPresenterBase.ClipboardOperationError"/> event, raised when a value of a
	/// clipboard operation can't be converted or set, or a record can't be added or updated.
	/// </summary>
	public class ClipboardOperationErrorEventArgs : RoutedEventArgs
	{
		#region Member Variables

		private ClipboardOperation _operation;
		private ClipboardError _error;
		private ClipboardErrorAction _action;
		private Exception _exception;
		private DataRecord _record;
		private Field _field;
		private bool _displayErrorMessage;

		#endregion //Member Variables

		#region Constructor

		internal ClipboardOperationErrorEventArgs(ClipboardOperation operation, ClipboardError error, ClipboardErrorAction action,
			Exception exception, bool displayErrorMessage, DataRecord record, Field field)
		{
			this._operation = operation;
			this._error = error;
			this._action = action;
			this._exception = exception;
			this._displayErrorMessage = displayErrorMessage;
			this._record = record;
			this._field = field;
		}

		#endregion //Constructor

		#region Properties

		/// <summary>
		/// Gets or sets what the operation does next.
		/// </summary>
		public ClipboardErrorAction Action
		{
			get { return this._action; }
			set { this._action = value; }
		}

		/// <summary>
		/// Gets or sets whether an error message is shown when the operation stops because of the error.
		/// </summary>
		public bool DisplayErrorMessage
		{
			get { return this._displayErrorMessage; }
			set { this._displayErrorMessage = value; }
		}

		/// <summary>
		/// Returns the kind of error.
		/// </summary>
		public ClipboardError Error
		{
			get { return this._error; }
		}

		/// <summary>
		/// Returns the exception of the error, if any.
		/// </summary>
		public Exception Exception
		{
			get { return this._exception; }
		}

		/// <summary>
		/// Returns the field of the cell in error (null for a record error).
		/// </summary>
		public Field Field
		{
			get { return this._field; }
		}

		/// <summary>
		/// Returns the operation in progress.
		/// </summary>
		public ClipboardOperation Operation
		{
			get { return this._operation; }
		}

		/// <summary>
		/// Returns the record in error.
		/// </summary>
		public DataRecord Record
		{
			get { return this._record; }
		}

		#endregion //Properties
	}
}
