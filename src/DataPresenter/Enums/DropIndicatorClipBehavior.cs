namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Whether the drop indicator shown while dragging fields is clipped.
	/// </summary>
	public enum DropIndicatorClipBehavior
	{
		/// <summary>
		/// The drop indicator is not clipped.
		/// </summary>
		NoClip
	}
}
