namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Whether and where the user may fix records so that they do not scroll.
	/// </summary>
	public enum AllowRecordFixing
	{
		/// <summary>
		/// Not set: the value is taken from the next level of settings (field layout, data presenter) or the built-in default.
		/// </summary>
		Default,

		/// <summary>
		/// Records can not be fixed.
		/// </summary>
		No,

		/// <summary>
		/// Records can be fixed to the bottom.
		/// </summary>
		Bottom
	}
}
