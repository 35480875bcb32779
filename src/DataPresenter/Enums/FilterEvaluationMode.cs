namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// How and by whom the record filters are evaluated.
	/// </summary>
	public enum FilterEvaluationMode
	{
		/// <summary>
		/// Not set: the value is taken from the next level of settings (field layout, data presenter) or the built-in default.
		/// </summary>
		Default,

		/// <summary>
		/// The data presenter evaluates the filters on its records.
		/// </summary>
		Auto,

		/// <summary>
		/// The filters are not evaluated: the application filters the data itself (e.g. on the RecordFilterChanged event).
		/// </summary>
		Manual,

		/// <summary>
		/// The filters are handed to the data source's collection view, which filters the items.
		/// </summary>
		UseCollectionView
	}
}
