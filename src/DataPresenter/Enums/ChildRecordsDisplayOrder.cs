namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Whether child records are shown before or after their parent record.
	/// </summary>
	public enum ChildRecordsDisplayOrder
	{
		/// <summary>
		/// Not set: the value is taken from the next level of settings (field layout, data presenter) or the built-in default.
		/// </summary>
		Default,

		/// <summary>
		/// Child records are shown after (below) their parent.
		/// </summary>
		AfterParent
	}
}
