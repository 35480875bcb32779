/*
 * Holds a read-only record of one cell's field, fixed location, clip rectangle, element and
 * element rectangle, and maps the cell's label area into another element's coordinates.
 */
#region Using directives

using Infragistics.Windows.Helpers;
using System.Windows;
using Infragistics.Windows.Virtualization;

#endregion // Using directives

namespace Infragistics.Windows.DataPresenter
{
	#region VirtualCellInfo

	internal class VirtualCellInfo
	{
		internal readonly FieldItem Field;
		internal readonly FixedFieldLocation FixedLocation;
		internal readonly Rect ClipRect;
		internal readonly FrameworkElement Element;
		internal readonly Rect ElementRect;

		internal VirtualCellInfo(Rect clipRect, FieldItem field, FixedFieldLocation fixedLocation, FrameworkElement element, Rect elementRect)
		{
			this.ClipRect = clipRect;
			this.Field = field;
			this.FixedLocation = fixedLocation;
			this.Element = element;
			this.ElementRect = elementRect;
		}

		internal Rect GetLabelRect()
		{
			// With no target given, the rectangle is expressed relative to the field's
			// DataPresenter.
			return this.GetLabelRect(this.Field.DataPresenter);
		}

		internal Rect GetLabelRect(UIElement relativeTo)
		{
			FrameworkElement f = null;

			// A CellPresenter's own label presenter is measured when it has one; otherwise,
			// including when LabelPresenter is null, the whole element is used.
			if (this.Element is CellPresenter)
				f = ((CellPresenter)this.Element).LabelPresenter;

			if (f == null)
				f = this.Element;

			// transform the coordinates from the origin of the element to the relativeTo
			Point topLeft = FieldDragManager.PointInfo.TranslatePointHelper(new Point(), f, relativeTo);
			// Both corners are translated separately, so the rectangle is correct under offsets
			// and scaling within relativeTo's space.
			Point bottomRight = FieldDragManager.PointInfo.TranslatePointHelper(new Point(f.ActualWidth, f.ActualHeight), f, relativeTo);

			return Utilities.RectFromPoints(topLeft, bottomRight);
		}
	}

	#endregion // VirtualCellInfo
}
