namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// How data records are sized and whether the user may resize them.
	/// </summary>
	public enum DataRecordSizingMode
	{
		/// <summary>
		/// Not set: the value is taken from the next level of settings (field layout, data presenter) or the built-in default.
		/// </summary>
		Default,

		/// <summary>
		/// Each record is sized to its content and can not be resized.
		/// </summary>
		SizedToContentAndFixed,

		/// <summary>
		/// Each record is sized to its content and can be resized on its own.
		/// </summary>
		SizedToContentAndIndividuallySizable,

		/// <summary>
		/// Resizing a record resizes all of them.
		/// </summary>
		SizableSynchronized,

		/// <summary>
		/// Each record can be resized on its own.
		/// </summary>
		IndividuallySizable
	}
}
