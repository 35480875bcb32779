namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// How and by whom records are sorted.
	/// </summary>
	public enum SortEvaluationMode
	{
		/// <summary>
		/// Not set: the value is taken from the next level of settings (field layout, data presenter) or the built-in default.
		/// </summary>
		Default,

		/// <summary>
		/// The data presenter decides.
		/// </summary>
		Auto,

		/// <summary>
		/// Records are sorted only on request.
		/// </summary>
		Manual,

		/// <summary>
		/// The data source collection view sorts.
		/// </summary>
		UseCollectionView,

		/// <summary>
		/// All the records of the data source are sorted.
		/// </summary>
		FullDataSource,

		/// <summary>
		/// Only the visible records are sorted.
		/// </summary>
		VisibleRecordsOnly
	}
}
