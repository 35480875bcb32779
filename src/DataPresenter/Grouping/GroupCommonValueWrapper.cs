namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// The common value of a <see cref="GroupByRecord"/> whose group is not a single value, e.g. a range of dates: the
	/// value the group is compared by, returned by <see cref="GroupByRecord.Value"/>, and the value shown in the
	/// description of the group-by record.
	/// </summary>
	internal class GroupCommonValueWrapper
	{
		#region Member Variables

		/// <summary>
		/// The value the group is compared by.
		/// </summary>
		internal readonly object _compareValue;

		private readonly object _value;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Initializes a new <see cref="GroupCommonValueWrapper"/>.
		/// </summary>
		/// <param name="compareValue">The value the group is compared by.</param>
		/// <param name="value">The value shown in the description of the group.</param>
		internal GroupCommonValueWrapper(object compareValue, object value)
		{
			this._compareValue = compareValue;
			this._value = value;
		}

		#endregion //Constructor

		#region ValueUnwrapped

		/// <summary>
		/// Returns the value shown in the description of the group-by record.
		/// </summary>
		internal object ValueUnwrapped
		{
			get { return this._value; }
		}

		#endregion //ValueUnwrapped

		#region ToString

		/// <summary>
		/// Returns the text of the value shown.
		/// </summary>
		public override string ToString()
		{
			return null != this._value ? this._value.ToString() : string.Empty;
		}

		#endregion //ToString
	}
}
