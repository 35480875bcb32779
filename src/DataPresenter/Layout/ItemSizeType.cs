namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Where the size of a field layout item came from (so later sizing knows what it may override).
	/// </summary>
	public enum ItemSizeType
	{
		/// <summary>Sized automatically by the current auto size mode.</summary>
		AutoMode,

		/// <summary>The initial size, given before the user or code sized the item.</summary>
		InitialSize,

		/// <summary>Sized explicitly by an auto size operation (e.g. a double click on the resize edge).</summary>
		ExplicitAutoSize,

		/// <summary>Sized by the user dragging the item's edge.</summary>
		UserSize,

		/// <summary>Sized explicitly in code.</summary>
		Explicit,
	}
}
