namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Who groups the records.
	/// </summary>
	public enum GroupByEvaluationMode
	{
		/// <summary>
		/// Not set: the value is taken from the next level of settings (field layout, data presenter) or the built-in default.
		/// </summary>
		Default,

		/// <summary>
		/// The data presenter groups the records.
		/// </summary>
		Auto,

		/// <summary>
		/// The data source collection view groups the items and the data presenter shows its groups.
		/// </summary>
		UseCollectionView
	}
}
