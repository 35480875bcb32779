using System;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Which items the menu of the header prefix area offers.
	/// </summary>
	[Flags]
	public enum HeaderPrefixAreaMenuOptions
	{
		/// <summary>
		/// No item.
		/// </summary>
		None = 0,

		/// <summary>
		/// An item that opens the field chooser dialog.
		/// </summary>
		ShowFieldChooserDialog = 0x1,

		/// <summary>
		/// All the items.
		/// </summary>
		All = ShowFieldChooserDialog,

		/// <summary>
		/// Not set: the next level of settings decides (not combinable).
		/// </summary>
		Default = 0x40000000
	}
}
