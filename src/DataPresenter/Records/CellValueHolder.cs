namespace Infragistics.Windows.DataPresenter
{
	#region CellValueHolder Class

	/// <summary>
	/// Holds one cell value of a clipboard or multiple-cell operation.
	/// </summary>
	/// <seealso cref="CellValueHolderCollection"/>
	public class CellValueHolder
	{
		#region Member Variables

		private object _value;
		private bool _ignore;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Initializes a new <see cref="CellValueHolder"/> with the specified value.
		/// </summary>
		/// <param name="value">The value held.</param>
		public CellValueHolder( object value )
		{
			this._value = value;
		}

		#endregion //Constructor

		#region Properties

		#region Ignore

		/// <summary>
		/// Returns or sets whether the value is skipped by the operation.
		/// </summary>
		public bool Ignore
		{
			get { return this._ignore; }
			set { this._ignore = value; }
		}

		#endregion //Ignore

		#region Value

		/// <summary>
		/// Returns or sets the value held.
		/// </summary>
		public object Value
		{
			get { return this._value; }
			set { this._value = value; }
		}

		#endregion //Value

		#endregion //Properties
	}

	#endregion //CellValueHolder Class
}
