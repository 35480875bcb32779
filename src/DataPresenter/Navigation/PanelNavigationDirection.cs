namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// The direction in which a view panel moves the active item when navigating with the keyboard.
	/// </summary>
	public enum PanelNavigationDirection
	{
		/// <summary>To the item above.</summary>
		Up,

		/// <summary>To the item below.</summary>
		Down,

		/// <summary>To the item on the left.</summary>
		Left,

		/// <summary>To the item on the right.</summary>
		Right,

		/// <summary>To the next data item in the panel's item order.</summary>
		NextDataItem,

		/// <summary>To the previous data item in the panel's item order.</summary>
		PreviousDataItem,
	}
}
