using System;
using System.Windows;
using Infragistics.Windows.Editors;

namespace Infragistics.Windows.DataPresenter.Events
{
	/// <summary>
	/// Provides information about the <see cref="DataPresenterBase.EditModeValidationError"/> event, raised when the value
	/// edited in a cell is not valid and edit mode can't end with it.
	/// </summary>
	public class EditModeValidationErrorEventArgs : EditModeEventArgs
	{
		#region Member Variables

		private bool _forceExitEditMode;
		private Exception _exception;
		private string _errorMessage;
		private InvalidValueBehavior _invalidValueBehavior;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="EditModeValidationErrorEventArgs"/> class.
		/// </summary>
		/// <param name="cell">The cell whose edited value is not valid</param>
		/// <param name="editor">The editor that is editing the cell</param>
		/// <param name="forceExitEditMode">Whether edit mode ends anyway (the value is then reverted)</param>
		/// <param name="exception">The error of the validation, if any</param>
		public EditModeValidationErrorEventArgs( Cell cell, ValueEditor editor, bool forceExitEditMode, Exception exception )
			: base( cell, editor )
		{
			this._forceExitEditMode = forceExitEditMode;
			this._exception = exception;
			this._errorMessage = null != exception ? exception.Message : null;
			this._invalidValueBehavior = null != editor ? editor.InvalidValueBehavior : InvalidValueBehavior.Default;
		}

		#endregion //Constructor

		#region Properties

		#region ErrorMessage

		/// <summary>
		/// Gets/sets the message shown to the user about the invalid value.
		/// </summary>
		public string ErrorMessage
		{
			get { return this._errorMessage; }
			set { this._errorMessage = value; }
		}

		#endregion //ErrorMessage

		#region Exception

		/// <summary>
		/// Returns the error of the validation, if any.
		/// </summary>
		public Exception Exception
		{
			get { return this._exception; }
		}

		#endregion //Exception

		#region ForceExitEditMode

		/// <summary>
		/// Returns whether edit mode ends anyway, in which case the invalid value is reverted.
		/// </summary>
		public bool ForceExitEditMode
		{
			get { return this._forceExitEditMode; }
		}

		#endregion //ForceExitEditMode

		#region InvalidValueBehavior

		/// <summary>
		/// Gets/sets what is done with the invalid value: kept in edit mode with a message (Default),
		/// kept without a message (RetainValue) or reverted (RevertValue).
		/// </summary>
		public InvalidValueBehavior InvalidValueBehavior
		{
			get { return this._invalidValueBehavior; }
			set { this._invalidValueBehavior = value; }
		}

		#endregion //InvalidValueBehavior

		#endregion //Properties
	}
}
