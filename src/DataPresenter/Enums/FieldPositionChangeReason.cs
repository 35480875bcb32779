namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Why the position of a field changed.
	/// </summary>
	public enum FieldPositionChangeReason
	{
		/// <summary>
		/// The field was moved.
		/// </summary>
		Moved,

		/// <summary>
		/// The field was fixed.
		/// </summary>
		Fixed,

		/// <summary>
		/// The field was unfixed.
		/// </summary>
		Unfixed,

		/// <summary>
		/// The field was moved out of the fixed area.
		/// </summary>
		FromFix,

		/// <summary>
		/// The field was moved into the fixed area.
		/// </summary>
		FromUnfix,

		/// <summary>
		/// The field was hidden.
		/// </summary>
		Hidden,

		/// <summary>
		/// The field was displayed.
		/// </summary>
		Displayed
	}
}
