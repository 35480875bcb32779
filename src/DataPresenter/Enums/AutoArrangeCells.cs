namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// How the cells of the auto-generated fields are arranged in a record.
	/// </summary>
	public enum AutoArrangeCells
	{
		/// <summary>
		/// Not set: the value is taken from the next level of settings (field layout, data presenter) or the built-in default.
		/// </summary>
		Default,

		/// <summary>
		/// The cells are laid out left to right, then wrap.
		/// </summary>
		LeftToRight,

		/// <summary>
		/// The cells are laid out top to bottom, then wrap.
		/// </summary>
		TopToBottom
	}
}
