// Stand-in for the maker's Infragistics.Windows library: a small working replacement written from this project's callers.
using System.Windows;
using System.Windows.Documents;

namespace Infragistics.Windows.Internal
{
	/// <summary>
	/// An adorner that always covers the whole of its adorned element and redraws when the adorned element's size changes.
	/// </summary>
	public abstract class AdornerEx : Adorner
	{
		#region Member Variables

		private Size _lastArrangeSize;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Initializes a new <see cref="AdornerEx"/> for the element.
		/// </summary>
		/// <param name="adornedElement">The element the adorner draws over.</param>
		protected AdornerEx(UIElement adornedElement)
			: base(adornedElement)
		{
		}

		#endregion //Constructor

		#region Base class overrides

		/// <summary>
		/// Measures to the size of the adorned element.
		/// </summary>
		protected override Size MeasureOverride(Size constraint)
		{
			return this.AdornedElement.RenderSize;
		}

		/// <summary>
		/// Arranges to the size of the adorned element, redrawing when that size changed.
		/// </summary>
		protected override Size ArrangeOverride(Size finalSize)
		{
			Size size = this.AdornedElement.RenderSize;

			if (size != this._lastArrangeSize)
			{
				this._lastArrangeSize = size;
				this.InvalidateVisual();
			}

			return size;
		}

		#endregion //Base class overrides
	}
}
