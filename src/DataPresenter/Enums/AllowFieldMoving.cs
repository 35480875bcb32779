namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Whether and how the user may move fields by dragging their labels.
	/// </summary>
	public enum AllowFieldMoving
	{
		/// <summary>
		/// Not set: the value is taken from the next level of settings (field layout, data presenter) or the built-in default.
		/// </summary>
		Default,

		/// <summary>
		/// Fields can not be moved.
		/// </summary>
		No,

		/// <summary>
		/// Fields can be moved anywhere.
		/// </summary>
		Yes,

		/// <summary>
		/// Fields can be moved only within their logical row.
		/// </summary>
		WithinLogicalRow,

		/// <summary>
		/// Fields can be moved only within their logical column.
		/// </summary>
		WithinLogicalColumn
	}
}
