namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Whether keyboard navigation between sibling items may leave the items of their parent.
	/// </summary>
	public enum PanelSiblingNavigationStyle
	{
		/// <summary>Navigation continues into the items of the next or previous parent, but does not wrap at the ends.</summary>
		AcrossParentsNoWrap,
	}
}
