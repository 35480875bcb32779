using System.Windows;
using Infragistics.Controls.Layouts.Primitives;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// The base of the layout items that stand for the label or the cell of a field (or the label of a field group) in a
	/// <see cref="FieldGridBagLayoutManager"/>. The item is its own grid bag constraint: it is placed at the overall
	/// label or cell position the template generator gave the field, and takes the field's auto fit weights.
	/// </summary>
	internal abstract class FieldLayoutItemBase : ILayoutItem, IGridBagConstraint
	{
		#region Member Variables

		private FieldItem _field;
		private bool _isLabel;

		#endregion //Member Variables

		#region Constructor

		protected FieldLayoutItemBase(FieldItem field, bool isLabel)
		{
			GridUtilities.ValidateNotNull(field);

			this._field = field;
			this._isLabel = isLabel;
		}

		#endregion //Constructor

		#region Properties

		/// <summary>
		/// Returns the field or field group the item stands for.
		/// </summary>
		internal FieldItem Field
		{
			get { return this._field; }
		}

		/// <summary>
		/// Returns true if the item stands for the label, false for the cell.
		/// </summary>
		internal bool IsLabel
		{
			get { return this._isLabel; }
		}

		/// <summary>
		/// Returns how the data records of the field's layout are sized.
		/// </summary>
		internal DataRecordSizingMode RecordSizingMode
		{
			get
			{
				FieldLayout fl = this._field.Owner;

				return null != fl ? fl.DataRecordSizingModeResolved : DataRecordSizingMode.SizedToContentAndFixed;
			}
		}

		// the position of the item in the grid of its layout manager
		protected virtual FieldPosition Position
		{
			get
			{
				FieldPosition? pos = this._isLabel ? this._field.OverallLabelPosition : null;
				Field field = this._field as Field;

				if (!this._isLabel && null != field)
					pos = field.OverallCellPosition;

				if (pos.HasValue)
					return pos.Value;

				GridBagConstraint gbc = this._field.LayoutConstraint;

				return new FieldPosition(gbc.Column, gbc.Row, gbc.ColumnSpan, gbc.RowSpan);
			}
		}

		#endregion //Properties

		#region Methods

		#region ShouldSynchronize

		/// <summary>
		/// Returns true if the label and the cell of the field take the same extent in the dimension (so sizing one sizes
		/// the other).
		/// </summary>
		internal static bool ShouldSynchronize(LayoutItemSize itemSize, FieldItem field)
		{
			if (null == field)
				return false;

			switch (itemSize)
			{
				case LayoutItemSize.Width:
				case LayoutItemSize.LayoutWidth:
					return field.SyncCellLabelWidth;
				default:
					return field.SyncCellLabelHeight;
			}
		}

		#endregion //ShouldSynchronize

		#region GetAutoFitWeight

		private float GetAutoFitWeight(bool weightX)
		{
			FieldLayout fl = this._field.Owner;

			return null != fl
				? this._field.GetAutoFitWeight(!this._isLabel, weightX, fl.AutoFitModeResolved)
				: this._field.GetAutoFitWeight(!this._isLabel, weightX);
		}

		#endregion //GetAutoFitWeight

		#endregion //Methods

		#region ILayoutItem Members

		/// <summary>
		/// Returns the largest size of the item.
		/// </summary>
		public abstract Size MaximumSize { get; }

		/// <summary>
		/// Returns the smallest size of the item.
		/// </summary>
		public abstract Size MinimumSize { get; }

		/// <summary>
		/// Returns the size the item would like to have.
		/// </summary>
		public abstract Size PreferredSize { get; }

		/// <summary>
		/// Returns whether the item takes part in the layout.
		/// </summary>
		public virtual Visibility Visibility
		{
			get
			{
				FieldItem field = this._field;
				FieldLayout fl = field.Owner;

				if (!field.IsInLayout || field.VisibilityInCellArea == Visibility.Collapsed)
					return Visibility.Collapsed;

				if (this._isLabel)
				{
					if (null != fl && fl.LabelLocationResolved == LabelLocation.Hidden)
						return Visibility.Collapsed;

					if (null != fl && fl.UseCellPresenters && field.CellContentAlignmentResolved == CellContentAlignment.ValueOnly)
						return Visibility.Collapsed;
				}
				else
				{
					if (field is FieldGroup)
						return Visibility.Collapsed;

					if (null != fl && fl.UseCellPresenters && field.CellContentAlignmentResolved == CellContentAlignment.LabelOnly)
						return Visibility.Collapsed;
				}

				return Visibility.Visible;
			}
		}

		#endregion //ILayoutItem Members

		#region IGridBagConstraint Members

		int IGridBagConstraint.Column { get { return this.Position.Column; } }

		int IGridBagConstraint.ColumnSpan { get { return this.Position.ColumnSpan; } }

		float IGridBagConstraint.ColumnWeight { get { return this.GetAutoFitWeight(true); } }

		HorizontalAlignment IGridBagConstraint.HorizontalAlignment { get { return HorizontalAlignment.Stretch; } }

		Thickness IGridBagConstraint.Margin { get { return new Thickness(); } }

		int IGridBagConstraint.Row { get { return this.Position.Row; } }

		int IGridBagConstraint.RowSpan { get { return this.Position.RowSpan; } }

		float IGridBagConstraint.RowWeight { get { return this.GetAutoFitWeight(false); } }

		VerticalAlignment IGridBagConstraint.VerticalAlignment { get { return VerticalAlignment.Stretch; } }

		#endregion //IGridBagConstraint Members
	}
}
