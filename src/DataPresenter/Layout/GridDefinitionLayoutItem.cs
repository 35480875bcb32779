using System.Windows;
using System.Windows.Controls;
using Infragistics.Controls.Layouts.Primitives;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// A layout item that stands for a column or row definition of the cell area's template grid, so that the
	/// definition's width or height (fixed, star, min, max) takes part in the grid bag layout of the fields. Its
	/// preferred extent may be set explicitly (e.g. restored by an undo).
	/// </summary>
	internal class GridDefinitionLayoutItem : ILayoutItem, IGridBagConstraint
	{
		#region Member Variables

		private ColumnDefinition _columnDefinition;
		private RowDefinition _rowDefinition;
		private int _index;
		private bool _useCellPresenters;
		private double _preferredWidth = double.NaN;
		private double _preferredHeight = double.NaN;

		#endregion //Member Variables

		#region Constructor

		internal GridDefinitionLayoutItem(ColumnDefinition columnDefinition, int index, bool useCellPresenters)
		{
			this._columnDefinition = columnDefinition;
			this._index = index;
			this._useCellPresenters = useCellPresenters;
		}

		internal GridDefinitionLayoutItem(RowDefinition rowDefinition, int index, bool useCellPresenters)
		{
			this._rowDefinition = rowDefinition;
			this._index = index;
			this._useCellPresenters = useCellPresenters;
		}

		#endregion //Constructor

		#region Properties

		/// <summary>
		/// Returns true if the item stands for a column definition, false for a row definition.
		/// </summary>
		internal bool IsColumn
		{
			get { return null != this._columnDefinition; }
		}

		/// <summary>
		/// Returns the preferred width: the one set explicitly, else the column definition's fixed width (NaN if none).
		/// </summary>
		internal double PreferredWidth
		{
			get
			{
				if (!double.IsNaN(this._preferredWidth) || !this.IsColumn)
					return this._preferredWidth;

				GridLength width = this._columnDefinition.Width;

				return width.IsAbsolute ? width.Value : double.NaN;
			}
		}

		/// <summary>
		/// Returns the preferred height: the one set explicitly, else the row definition's fixed height (NaN if none).
		/// </summary>
		internal double PreferredHeight
		{
			get
			{
				if (!double.IsNaN(this._preferredHeight) || this.IsColumn)
					return this._preferredHeight;

				GridLength height = this._rowDefinition.Height;

				return height.IsAbsolute ? height.Value : double.NaN;
			}
		}

		// the grid row of a row definition: the cell presenters' rows are doubled (label row and cell row)
		private int GridRow
		{
			get { return this.IsColumn ? 0 : (this._useCellPresenters ? 2 * this._index : this._index); }
		}

		#endregion //Properties

		#region Methods

		#region IsItemNeeded

		/// <summary>
		/// Returns true if the column definition constrains the layout (a fixed or star width, a minimum or a maximum).
		/// </summary>
		internal static bool IsItemNeeded(ColumnDefinition definition)
		{
			return null != definition
				&& IsItemNeeded(definition.Width, definition.MinWidth, definition.MaxWidth);
		}

		/// <summary>
		/// Returns true if the row definition constrains the layout (a fixed or star height, a minimum or a maximum).
		/// </summary>
		internal static bool IsItemNeeded(RowDefinition definition)
		{
			return null != definition
				&& IsItemNeeded(definition.Height, definition.MinHeight, definition.MaxHeight);
		}

		private static bool IsItemNeeded(GridLength length, double min, double max)
		{
			return length.IsAbsolute || length.IsStar || min > 0 || !double.IsPositiveInfinity(max);
		}

		#endregion //IsItemNeeded

		#region SetPreferredWidth / SetPreferredHeight

		// the size type is accepted for symmetry with the field items: a definition keeps only its extent
		internal void SetPreferredWidth(double width, ItemSizeType sizeType)
		{
			this._preferredWidth = width;
		}

		internal void SetPreferredHeight(double height, ItemSizeType sizeType)
		{
			this._preferredHeight = height;
		}

		#endregion //SetPreferredWidth / SetPreferredHeight

		#endregion //Methods

		#region ILayoutItem Members

		Size ILayoutItem.MaximumSize
		{
			get
			{
				return this.IsColumn
					? new Size(this._columnDefinition.MaxWidth, double.PositiveInfinity)
					: new Size(double.PositiveInfinity, this._rowDefinition.MaxHeight);
			}
		}

		Size ILayoutItem.MinimumSize
		{
			get
			{
				return this.IsColumn
					? new Size(this._columnDefinition.MinWidth, 0)
					: new Size(0, this._rowDefinition.MinHeight);
			}
		}

		Size ILayoutItem.PreferredSize
		{
			get
			{
				double extent = this.IsColumn ? this.PreferredWidth : this.PreferredHeight;

				if (double.IsNaN(extent))
					extent = 0;

				return this.IsColumn ? new Size(extent, 0) : new Size(0, extent);
			}
		}

		Visibility ILayoutItem.Visibility
		{
			get { return Visibility.Visible; }
		}

		#endregion //ILayoutItem Members

		#region IGridBagConstraint Members

		int IGridBagConstraint.Column { get { return this.IsColumn ? this._index : 0; } }

		int IGridBagConstraint.ColumnSpan { get { return 1; } }

		float IGridBagConstraint.ColumnWeight
		{
			get { return this.IsColumn && this._columnDefinition.Width.IsStar ? (float)this._columnDefinition.Width.Value : 0f; }
		}

		HorizontalAlignment IGridBagConstraint.HorizontalAlignment { get { return HorizontalAlignment.Stretch; } }

		Thickness IGridBagConstraint.Margin { get { return new Thickness(); } }

		int IGridBagConstraint.Row { get { return this.GridRow; } }

		int IGridBagConstraint.RowSpan { get { return !this.IsColumn && this._useCellPresenters ? 2 : 1; } }

		float IGridBagConstraint.RowWeight
		{
			get { return !this.IsColumn && this._rowDefinition.Height.IsStar ? (float)this._rowDefinition.Height.Value : 0f; }
		}

		VerticalAlignment IGridBagConstraint.VerticalAlignment { get { return VerticalAlignment.Stretch; } }

		#endregion //IGridBagConstraint Members
	}
}
