namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// A page scroll asked of a view panel (page up/down, page left/right).
	/// </summary>
	public enum PanelNavigationScrollType
	{
		/// <summary>Scroll one page up.</summary>
		PageAbove,

		/// <summary>Scroll one page down.</summary>
		PageBelow,

		/// <summary>Scroll one page to the left.</summary>
		PageLeft,

		/// <summary>Scroll one page to the right.</summary>
		PageRight,
	}
}
