// Stand-in for the maker's InfragisticsWPF library (layout primitives): a small working replacement written from this project's callers.
using System;
using System.Windows;

namespace Infragistics.Controls.Layouts.Primitives
{
	/// <summary>
	/// A settable <see cref="IGridBagConstraint"/>: one cell at column 0, row 0, no weights, stretched.
	/// </summary>
	public class GridBagConstraint : IGridBagConstraint
	{
		#region Member Variables

		private int _column;
		private int _columnSpan = 1;
		private float _columnWeight;
		private HorizontalAlignment _horizontalAlignment = HorizontalAlignment.Stretch;
		private Thickness _margin;
		private int _row;
		private int _rowSpan = 1;
		private float _rowWeight;
		private VerticalAlignment _verticalAlignment = VerticalAlignment.Stretch;

		#endregion //Member Variables

		#region Properties

		/// <summary>
		/// Gets/sets the first column of the item.
		/// </summary>
		public int Column
		{
			get { return this._column; }
			set { this._column = value; }
		}

		/// <summary>
		/// Gets/sets the number of columns the item spans (at least 1).
		/// </summary>
		public int ColumnSpan
		{
			get { return this._columnSpan; }
			set
			{
				if (value < 1)
					throw new ArgumentOutOfRangeException("value");

				this._columnSpan = value;
			}
		}

		/// <summary>
		/// Gets/sets the share of extra width the item's columns take.
		/// </summary>
		public float ColumnWeight
		{
			get { return this._columnWeight; }
			set { this._columnWeight = value; }
		}

		/// <summary>
		/// Gets/sets the horizontal alignment within the cells.
		/// </summary>
		public HorizontalAlignment HorizontalAlignment
		{
			get { return this._horizontalAlignment; }
			set { this._horizontalAlignment = value; }
		}

		/// <summary>
		/// Gets/sets the space kept around the item.
		/// </summary>
		public Thickness Margin
		{
			get { return this._margin; }
			set { this._margin = value; }
		}

		/// <summary>
		/// Gets/sets the first row of the item.
		/// </summary>
		public int Row
		{
			get { return this._row; }
			set { this._row = value; }
		}

		/// <summary>
		/// Gets/sets the number of rows the item spans (at least 1).
		/// </summary>
		public int RowSpan
		{
			get { return this._rowSpan; }
			set
			{
				if (value < 1)
					throw new ArgumentOutOfRangeException("value");

				this._rowSpan = value;
			}
		}

		/// <summary>
		/// Gets/sets the share of extra height the item's rows take.
		/// </summary>
		public float RowWeight
		{
			get { return this._rowWeight; }
			set { this._rowWeight = value; }
		}

		/// <summary>
		/// Gets/sets the vertical alignment within the cells.
		/// </summary>
		public VerticalAlignment VerticalAlignment
		{
			get { return this._verticalAlignment; }
			set { this._verticalAlignment = value; }
		}

		#endregion //Properties

		#region Methods

		/// <summary>
		/// Returns a copy of this constraint.
		/// </summary>
		public GridBagConstraint Clone()
		{
			return (GridBagConstraint)this.MemberwiseClone();
		}

		#endregion //Methods
	}
}
