namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Which levels of a tree take part in a range selection.
	/// </summary>
	public enum SelectionDepthMode
	{
		/// <summary>
		/// A single level.
		/// </summary>
		Single,

		/// <summary>
		/// The visible levels.
		/// </summary>
		VisibleOnly,

		/// <summary>
		/// All levels.
		/// </summary>
		All
	}
}
