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

		#endregion //Member Variables

		#region Constructor

		internal DataValueInfo( object value )
		{
			this._value = value;
		}

		#endregion //Constructor

		#region Properties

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
