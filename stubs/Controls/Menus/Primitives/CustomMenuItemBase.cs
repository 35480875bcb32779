// Stand-in for the maker's Infragistics.Controls.Menus library: a small working replacement written from this project's callers.
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Controls.Menus.Primitives
{
	#region CustomMenuItemBase

	/// <summary>
	/// A menu item whose sub items are shown in menu items of its own kind, created by <see cref="CreateContainer"/>.
	/// </summary>
	public abstract class CustomMenuItemBase : MenuItem
	{
		/// <summary>
		/// Creates the menu item that shows a sub item.
		/// </summary>
		protected abstract CustomMenuItemBase CreateContainer();

		/// <summary>
		/// Returns the menu item created by <see cref="CreateContainer"/>.
		/// </summary>
		protected override DependencyObject GetContainerForItemOverride()
		{
			return this.CreateContainer();
		}

		/// <summary>
		/// Returns true if the item is a menu item of its own kind (or a separator).
		/// </summary>
		protected override bool IsItemItsOwnContainerOverride(object item)
		{
			return item is CustomMenuItemBase || item is Separator;
		}
	}

	#endregion //CustomMenuItemBase
}
