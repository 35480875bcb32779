namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// How the fields of a field layout are sized to fit the available space.
	/// </summary>
	public enum AutoFitMode
	{
		/// <summary>
		/// Not set: the value is taken from the next level of settings (field layout, data presenter) or the built-in default.
		/// </summary>
		Default,

		/// <summary>
		/// Same as Default: the data presenter's AutoFit decides.
		/// </summary>
		None = Default,

		/// <summary>
		/// The fields are always sized to fill the available space.
		/// </summary>
		Always,

		/// <summary>
		/// The fields are never sized to fill the available space.
		/// </summary>
		Never,

		/// <summary>
		/// The last field extends to fill the remaining space.
		/// </summary>
		ExtendLastField,

		/// <summary>
		/// The fields fill the available space only when a visible field is star sized.
		/// </summary>
		OnlyWithVisibleStarFields
	}
}
