// Stand-in for the maker's Infragistics core library: a small working replacement written from this project's callers.
using System.Windows;
using System.Windows.Controls;

namespace Infragistics
{
	/// <summary>
	/// Shared boxed instances of frequently used values, so that setting a dependency property does not allocate a box.
	/// </summary>
	public static class KnownBoxes
	{
		#region Boxes

		/// <summary>The boxed value true.</summary>
		public static readonly object TrueBox = true;

		/// <summary>The boxed value false.</summary>
		public static readonly object FalseBox = false;

		/// <summary>The boxed value Visibility.Visible.</summary>
		public static readonly object VisibilityVisibleBox = Visibility.Visible;

		/// <summary>The boxed value Visibility.Hidden.</summary>
		public static readonly object VisibilityHiddenBox = Visibility.Hidden;

		/// <summary>The boxed value Visibility.Collapsed.</summary>
		public static readonly object VisibilityCollapsedBox = Visibility.Collapsed;

		private static readonly object[] _scrollBarVisibilityBoxes =
		{
			ScrollBarVisibility.Disabled, ScrollBarVisibility.Auto, ScrollBarVisibility.Hidden, ScrollBarVisibility.Visible
		};

		private static readonly object _horizontalBox = Orientation.Horizontal;
		private static readonly object _verticalBox = Orientation.Vertical;

		#endregion //Boxes

		#region FromValue

		/// <summary>
		/// Returns the shared box of the bool.
		/// </summary>
		public static object FromValue(bool value)
		{
			return value ? KnownBoxes.TrueBox : KnownBoxes.FalseBox;
		}

		/// <summary>
		/// Returns the shared box of the visibility.
		/// </summary>
		public static object FromValue(Visibility value)
		{
			switch (value)
			{
				case Visibility.Visible:
					return KnownBoxes.VisibilityVisibleBox;
				case Visibility.Hidden:
					return KnownBoxes.VisibilityHiddenBox;
				case Visibility.Collapsed:
					return KnownBoxes.VisibilityCollapsedBox;
				default:
					return value;
			}
		}

		/// <summary>
		/// Returns the shared box of the scroll bar visibility.
		/// </summary>
		public static object FromValue(ScrollBarVisibility value)
		{
			int index = (int)value;

			if (index >= 0 && index < KnownBoxes._scrollBarVisibilityBoxes.Length)
				return KnownBoxes._scrollBarVisibilityBoxes[index];

			return value;
		}

		/// <summary>
		/// Returns the shared box of the orientation.
		/// </summary>
		public static object FromValue(Orientation value)
		{
			return value == Orientation.Horizontal ? KnownBoxes._horizontalBox : KnownBoxes._verticalBox;
		}

		#endregion //FromValue
	}
}
