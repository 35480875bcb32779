namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Which separators a record currently shows.
	/// </summary>
	public enum RecordSeparatorVisibility
	{
		/// <summary>
		/// No separator.
		/// </summary>
		None
	}
}
