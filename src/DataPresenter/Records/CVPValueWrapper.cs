namespace Infragistics.Windows.DataPresenter
{
	#region CVPValueWrapper Class

	/// <summary>
	/// Wraps a value that is pushed into a <see cref="CellValuePresenter"/> so that setting the same value again
	/// still goes through the presenter's coercion (the wrapper instance is always new); the presenter unwraps it.
	/// </summary>
	internal sealed class CVPValueWrapper
	{
		#region Member Variables

		internal readonly object _value;

		#endregion //Member Variables

		#region Constructor

		internal CVPValueWrapper( object value )
		{
			this._value = value;
		}

		#endregion //Constructor
	}

	#endregion //CVPValueWrapper Class
}
