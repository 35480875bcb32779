namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Where the field headers of a field layout are placed.
	/// </summary>
	public enum HeaderPlacement
	{
		/// <summary>
		/// Not set: the value is taken from the next level of settings (field layout, data presenter) or the built-in default.
		/// </summary>
		Default,

		/// <summary>
		/// The headers are shown once, on top.
		/// </summary>
		OnTopOnly
	}
}
