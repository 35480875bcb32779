namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Which records are measured when a field is auto sized.
	/// </summary>
	public enum FieldAutoSizeScope
	{
		/// <summary>
		/// Not set: the value is taken from the next level of settings (field layout, data presenter) or the built-in default.
		/// </summary>
		Default,

		/// <summary>
		/// The records in view.
		/// </summary>
		RecordsInView,

		/// <summary>
		/// All the records that can be viewed (expanded ancestors).
		/// </summary>
		ViewableRecords
	}
}
