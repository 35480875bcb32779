using System;

using Infragistics.Windows.Editors;

using Infragistics.Windows.Helpers;
using Infragistics.Windows.Controls.Events;


namespace Infragistics.Windows.DataPresenter.Events
{
	/// <summary>
	/// Provides information about the <see cref="XamDataGrid.DataError"/> event.
	/// </summary>
	public class DataErrorEventArgs : CancelableRoutedEventArgs
	{
		#region Member Variables

		DataErrorInfo _info = null;
		#endregion // Member variables

		#region Cosntructor
		internal DataErrorEventArgs(DataErrorInfo info)
		{
			// Rejects null, so every property below can read through _info without a check.
			GridUtilities.ValidateNotNull(info);

			this._info = info;
		}
		#endregion // Cosntructor

		#region Properties

		#region Public

		#region Cell

		/// <summary>
		/// Returns the <see cref="Cell"/> associated with the error.
		/// </summary>
		/// <seealso cref="Record"/>
        /// <seealso cref="Field"/>
		public Cell Cell
		{
			// Cell, Record, Field, Exception and Operation all read through to the info object
			// each time; nothing is copied.
			get { return this._info.Cell; }
		}

		#endregion // Cell

		#region DataRecord

		/// <summary>
		/// Returns the <see cref="DataRecord"/> associated with the error.
		/// </summary>
		/// <seealso cref="Field"/>
        /// <seealso cref="Cell"/>
		public DataRecord Record
		{
			get { return this._info.Record; }
		}
		#endregion // DataRecord		

		#region Exception

		/// <summary>
		/// Returns the <see cref="System.Exception"/> associated with the error.
		/// </summary>
		/// <seealso cref="Record"/>
        /// <seealso cref="Field"/>
        /// <seealso cref="Cell"/>
        /// <seealso cref="Message"/>
		public System.Exception Exception
		{
			get { return this._info.Exception; }
		}
		#endregion // GetException

		#region Field

		/// <summary>
		/// Returns the <see cref="Field"/> associated with the error.
		/// </summary>
		/// <seealso cref="Record"/>
        /// <seealso cref="Cell"/>
        /// <seealso cref="Message"/>
		public Field Field
		{
			get { return this._info.Field; }
		}

		#endregion //Field

		#region Message

		/// <summary>
		/// Returns/sets the message associated with the error.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// When the <see cref="XamDataGrid.DataError"/> event is raised, it will be
		/// shown to the user to notify them of the failure to verify and synchronize
		/// any changes made to the cell value. This message can be displayed by the
		/// application but can also be customized by the application by updating this
		/// property.
		/// </para>
		/// </remarks>
		/// <seealso cref="Record"/>
		/// <seealso cref="Field"/>
		/// <seealso cref="Cell"/>
		public string Message
		{
			get { return this._info.Message; }
			// Writes into the shared info object, so the message a handler assigns is the one
			// later used for display.
			set { this._info.Message = value; }
		}
		#endregion // Message

		#region Operation

		/// <summary>
		/// Returns a <see cref="DataErrorOperation"/> value indicating the operation that resulted in the error.
		/// </summary>
		/// <seealso cref="Record"/>
		/// <seealso cref="Field"/>
		/// <seealso cref="Cell"/>
		public DataErrorOperation Operation
		{
			// Identifies which operation failed, since the same event serves more than one kind of
			// data error.
			get { return this._info.Operation; }
		}
		#endregion // Operation

		#endregion //Public

		#endregion //Properties
	}
}
