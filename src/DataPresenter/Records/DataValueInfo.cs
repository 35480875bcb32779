using System;

namespace Infragistics.Windows.DataPresenter
{
	#region DataValueInfo Class

	/// <summary>
	/// One entry of the value history of a cell, as reported by the DataValueChanged event.
	/// </summary>
	/// <seealso cref="Infragistics.Windows.DataPresenter.Events.DataValueChangedEventArgs.ValueHistory"/>
	public class DataValueInfo
	{
		#region Member Variables

		private object _value;
		private DateTime _timeStamp;

		#endregion //Member Variables

		#region Constructor

		internal DataValueInfo( object value )
		{
			this._value = value;
			this._timeStamp = DateTime.Now;
		}

		#endregion //Constructor

		#region Properties

		#region TimeStamp

		/// <summary>
		/// Returns the time at which the value was recorded.
		/// </summary>
		public DateTime TimeStamp
		{
			get { return this._timeStamp; }
		}

		#endregion //TimeStamp

		#region Value

		/// <summary>
		/// Returns the value of the cell at the time the entry was recorded.
		/// </summary>
		public object Value
		{
			get { return this._value; }
		}

		#endregion //Value

		#endregion //Properties
	}

	#endregion //DataValueInfo Class
}
