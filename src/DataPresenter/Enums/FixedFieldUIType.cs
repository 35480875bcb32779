namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// The user interface offered to fix fields.
	/// </summary>
	public enum FixedFieldUIType
	{
		/// <summary>
		/// Not set: the value is taken from the next level of settings (field layout, data presenter) or the built-in default.
		/// </summary>
		Default,

		/// <summary>
		/// No user interface.
		/// </summary>
		None,

		/// <summary>
		/// A splitter.
		/// </summary>
		Splitter,

		/// <summary>
		/// A button in the label and a splitter.
		/// </summary>
		ButtonAndSplitter
	}
}
