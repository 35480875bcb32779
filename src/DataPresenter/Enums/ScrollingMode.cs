namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// How the records scroll while the user drags the scroll thumb.
	/// </summary>
	public enum ScrollingMode
	{
		/// <summary>
		/// The records scroll when the thumb is released; a scroll tip shows the target.
		/// </summary>
		DeferredWithScrollTips
	}
}
