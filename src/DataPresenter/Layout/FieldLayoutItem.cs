using System;
using System.Windows;
using Infragistics.Controls.Layouts.Primitives;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// The layout item of a field's label or cell shared by all records of the field layout: its sizes are the field's
	/// resolved label or cell sizes (which hold the explicit and auto sizes of the field's resize info).
	/// </summary>
	internal class FieldLayoutItem : FieldLayoutItemBase
	{
		#region Constructor

		internal FieldLayoutItem(FieldItem field, bool isLabel)
			: base(field, isLabel)
		{
		}

		#endregion //Constructor

		#region Methods

		// the preferred extent of the label or the cell in one dimension
		private double GetExtent(bool label, bool width)
		{
			FieldItem field = this.Field;

			if (label)
				return width ? field.GetLabelWidthResolvedHelper(true, true) : field.GetLabelHeightResolvedHelper(true, true);

			return width ? field.GetCellWidthResolvedHelper(true) : field.GetCellHeightResolvedHelper(true);
		}

		// the preferred extent, the larger of the label's and the cell's where they are synchronized and shown apart
		private double GetPreferredExtent(bool width)
		{
			double extent = this.GetExtent(this.IsLabel, width);
			FieldLayout fl = this.Field.Owner;

			if (null != fl && !fl.UseCellPresenters && this.Field is Field
				&& ShouldSynchronize(width ? LayoutItemSize.Width : LayoutItemSize.Height, this.Field))
			{
				double other = this.GetExtent(!this.IsLabel, width);

				if (double.IsNaN(extent) || (!double.IsNaN(other) && other > extent))
					extent = other;
			}

			return extent;
		}

		private static double Limit(double value, double fallback)
		{
			return double.IsNaN(value) ? fallback : value;
		}

		#endregion //Methods

		#region ILayoutItem Members

		/// <summary>
		/// Returns the resolved maximum label or cell size (infinite where none is set).
		/// </summary>
		public override Size MaximumSize
		{
			get
			{
				FieldItem f = this.Field;

				return this.IsLabel
					? new Size(Limit(f.LabelMaxWidthResolved, double.PositiveInfinity), Limit(f.LabelMaxHeightResolved, double.PositiveInfinity))
					: new Size(Limit(f.CellMaxWidthResolved_Internal, double.PositiveInfinity), Limit(f.CellMaxHeightResolved_Internal, double.PositiveInfinity));
			}
		}

		/// <summary>
		/// Returns the resolved minimum label or cell size.
		/// </summary>
		public override Size MinimumSize
		{
			get
			{
				FieldItem f = this.Field;

				return this.IsLabel
					? new Size(Math.Max(0, Limit(f.LabelMinWidthResolved, 0)), Math.Max(0, Limit(f.LabelMinHeightResolved, 0)))
					: new Size(Math.Max(0, Limit(f.CellMinWidthResolved_Internal, 0)), Math.Max(0, Limit(f.CellMinHeightResolved_Internal, 0)));
			}
		}

		/// <summary>
		/// Returns the resolved label or cell size.
		/// </summary>
		public override Size PreferredSize
		{
			get
			{
				double width = this.GetPreferredExtent(true);
				double height = this.GetPreferredExtent(false);

				return new Size(double.IsNaN(width) ? 0 : width, double.IsNaN(height) ? 0 : height);
			}
		}

		#endregion //ILayoutItem Members
	}
}
