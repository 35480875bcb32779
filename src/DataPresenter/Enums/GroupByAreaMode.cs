namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Which field layouts the group-by area shows.
	/// </summary>
	public enum GroupByAreaMode
	{
		/// <summary>
		/// Only the fields of the default field layout, in a GroupByArea.
		/// </summary>
		DefaultFieldLayoutOnly,

		/// <summary>
		/// The grouped fields of every field layout, each field layout on its own row, in a GroupByAreaMulti.
		/// </summary>
		MultipleFieldLayoutsFull
	}
}
