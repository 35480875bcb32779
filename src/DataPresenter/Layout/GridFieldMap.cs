using System;
using System.Collections.Generic;
using System.Windows;
using Infragistics.Windows.Selection;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// A map of the grid cells of a field layout to the fields that occupy them: it gives each field its position,
	/// its navigation index (the order of the fields when tabbing) and finds the cell to navigate to from a cell.
	/// </summary>
	internal class GridFieldMap
	{
		#region Member Variables

		private FieldLayoutTemplateGenerator _generator;
		private bool _header;
		private Field[,] _fieldMap;
		private ExportLayoutInformation _layoutInfo;
		private List<Field> _navigationOrder;
		private Dictionary<Field, Field.FieldGridPosition> _positions;

		#endregion //Member Variables

		#region Constructor

		internal GridFieldMap(FieldLayoutTemplateGenerator generator, bool header, Field[,] fieldMap, ExportLayoutInformation layoutInfo)
		{
			this._generator = generator;
			this._header = header;
			this._fieldMap = fieldMap ?? new Field[0, 0];
			this._layoutInfo = layoutInfo;
		}

		#endregion //Constructor

		#region Properties

		private int RowCount { get { return this._fieldMap.GetLength(0); } }

		private int ColumnCount { get { return this._fieldMap.GetLength(1); } }

		private bool IsVertical
		{
			get { return null == this._generator || this._generator.LogicalOrientation == System.Windows.Controls.Orientation.Vertical; }
		}

		// the fields in navigation order: by row then column (by column then row when horizontal)
		private List<Field> NavigationOrder
		{
			get
			{
				if (null == this._navigationOrder)
				{
					List<Field> order = new List<Field>();
					bool vertical = this.IsVertical;
					int outer = vertical ? this.RowCount : this.ColumnCount;
					int inner = vertical ? this.ColumnCount : this.RowCount;

					for (int i = 0; i < outer; i++)
					{
						for (int j = 0; j < inner; j++)
						{
							Field f = vertical ? this._fieldMap[i, j] : this._fieldMap[j, i];

							if (null != f && !order.Contains(f))
								order.Add(f);
						}
					}

					this._navigationOrder = order;
				}

				return this._navigationOrder;
			}
		}

		#endregion //Properties

		#region Methods

		#region GetNavigationIndex

		/// <summary>
		/// Returns the field's index in the navigation order, or the index passed in if the map doesn't hold the field.
		/// </summary>
		internal int GetNavigationIndex(Field field, int currentIndex)
		{
			int index = this.NavigationOrder.IndexOf(field);

			return index >= 0 ? index : currentIndex;
		}

		#endregion //GetNavigationIndex

		#region GetPositionInMap

		/// <summary>
		/// Returns the position the field takes in the map (empty if it isn't in the map).
		/// </summary>
		internal Field.FieldGridPosition GetPositionInMap(Field field)
		{
			if (null == this._positions)
			{
				Dictionary<Field, Field.FieldGridPosition> positions = new Dictionary<Field, Field.FieldGridPosition>();

				for (int r = 0; r < this.RowCount; r++)
				{
					for (int c = 0; c < this.ColumnCount; c++)
					{
						Field f = this._fieldMap[r, c];

						if (null == f)
							continue;

						Field.FieldGridPosition pos;

						if (!positions.TryGetValue(f, out pos))
						{
							pos = new Field.FieldGridPosition();
							pos.Row = r;
							pos.Column = c;
							positions[f] = pos;
						}

						pos.RowSpan = Math.Max(pos.RowSpan, r - pos.Row + 1);
						pos.ColumnSpan = Math.Max(pos.ColumnSpan, c - pos.Column + 1);
					}
				}

				this._positions = positions;
			}

			Field.FieldGridPosition position;

			if (null != field && this._positions.TryGetValue(field, out position))
				return position;

			// a field the map doesn't hold: its position in the export layout, if one was given
			position = new Field.FieldGridPosition();

			FieldPosition? fp = null != this._layoutInfo ? this._layoutInfo.GetFieldPosition(field, this._header) : null;

			if (fp.HasValue)
			{
				position.Row = fp.Value.Row;
				position.Column = fp.Value.Column;
				position.RowSpan = fp.Value.RowSpan;
				position.ColumnSpan = fp.Value.ColumnSpan;
			}

			return position;
		}

		#endregion //GetPositionInMap

		#region GetNavigationTargetCell

		/// <summary>
		/// Returns the cell to navigate to from the current cell in the direction: a cell of the same record if one lies
		/// that way, else a cell of the record the panel navigates to.
		/// </summary>
		internal Cell GetNavigationTargetCell(Cell currentCell, PanelNavigationDirection direction, IViewPanel viewPanel,
			ISelectionHost selectionHost, bool shiftKeyDown, bool ctlKeyDown, PanelSiblingNavigationStyle siblingNavigationStyle)
		{
			DataRecord record = null != currentCell ? currentCell.Record as DataRecord : null;

			if (null == record)
				return null;

			Field field = currentCell.Field;
			Field target = this.GetTargetFieldInRecord(field, direction);

			if (null != target)
				return record.Cells[target];

			if (null == viewPanel)
				return null;

			// leave the record: the panel finds the next record in the direction
			PanelNavigationDirection recordDirection = direction;
			bool vertical = this.IsVertical;

			if (direction == PanelNavigationDirection.NextDataItem)
				recordDirection = vertical ? PanelNavigationDirection.Down : PanelNavigationDirection.Right;
			else if (direction == PanelNavigationDirection.PreviousDataItem)
				recordDirection = vertical ? PanelNavigationDirection.Up : PanelNavigationDirection.Left;

			DataRecord targetRecord = viewPanel.GetNavigationTargetRecord(record, recordDirection, selectionHost,
				shiftKeyDown, ctlKeyDown, siblingNavigationStyle, typeof(DataRecord)) as DataRecord;

			if (null == targetRecord)
				return null;

			Field targetField = this.GetEntryField(field, targetRecord.FieldLayout, direction);

			return null != targetField ? targetRecord.Cells[targetField] : null;
		}

		// the field next to the field in the direction within a record, or null at the edge
		private Field GetTargetFieldInRecord(Field field, PanelNavigationDirection direction)
		{
			List<Field> order = this.NavigationOrder;
			int index = order.IndexOf(field);

			if (index < 0)
				return null;

			switch (direction)
			{
				case PanelNavigationDirection.NextDataItem:
					for (int i = index + 1; i < order.Count; i++)
					{
						if (IsNavigable(order[i]))
							return order[i];
					}

					return null;
				case PanelNavigationDirection.PreviousDataItem:
					for (int i = index - 1; i >= 0; i--)
					{
						if (IsNavigable(order[i]))
							return order[i];
					}

					return null;
			}

			Field.FieldGridPosition pos = this.GetPositionInMap(field);
			int dr = direction == PanelNavigationDirection.Up ? -1 : direction == PanelNavigationDirection.Down ? 1 : 0;
			int dc = direction == PanelNavigationDirection.Left ? -1 : direction == PanelNavigationDirection.Right ? 1 : 0;
			int row = dr > 0 ? pos.Row + pos.RowSpan : dr < 0 ? pos.Row - 1 : pos.Row;
			int column = dc > 0 ? pos.Column + pos.ColumnSpan : dc < 0 ? pos.Column - 1 : pos.Column;

			for (; row >= 0 && row < this.RowCount && column >= 0 && column < this.ColumnCount; row += dr, column += dc)
			{
				Field f = this._fieldMap[row, column];

				if (null != f && f != field && IsNavigable(f))
					return f;
			}

			return null;
		}

		// the field a record is entered at when navigating into it in the direction: the one nearest the edge it is
		// entered from, in the current field's column (row when moving left/right)
		private Field GetEntryField(Field field, FieldLayout targetLayout, PanelNavigationDirection direction)
		{
			Field.FieldGridPosition pos = this.GetPositionInMap(field);
			GridFieldMap map = this;

			if (null != targetLayout && (null == this._generator || targetLayout != this._generator.FieldLayout))
			{
				FieldLayoutTemplateGenerator generator = targetLayout.StyleGenerator;
				map = null != generator ? generator.GridFieldMap : null;
			}

			if (null == map)
				return null;

			List<Field> order = map.NavigationOrder;

			switch (direction)
			{
				case PanelNavigationDirection.Up:
					for (int r = map.RowCount - 1; r >= 0; r--)
					{
						Field f = map.GetField(r, pos.Column);
						if (null != f && IsNavigable(f))
							return f;
					}
					break;
				case PanelNavigationDirection.Down:
					for (int r = 0; r < map.RowCount; r++)
					{
						Field f = map.GetField(r, pos.Column);
						if (null != f && IsNavigable(f))
							return f;
					}
					break;
				case PanelNavigationDirection.Left:
					for (int c = map.ColumnCount - 1; c >= 0; c--)
					{
						Field f = map.GetField(pos.Row, c);
						if (null != f && IsNavigable(f))
							return f;
					}
					break;
				case PanelNavigationDirection.Right:
					for (int c = 0; c < map.ColumnCount; c++)
					{
						Field f = map.GetField(pos.Row, c);
						if (null != f && IsNavigable(f))
							return f;
					}
					break;
				case PanelNavigationDirection.PreviousDataItem:
					for (int i = order.Count - 1; i >= 0; i--)
					{
						if (IsNavigable(order[i]))
							return order[i];
					}
					break;
				default:
					for (int i = 0; i < order.Count; i++)
					{
						if (IsNavigable(order[i]))
							return order[i];
					}
					break;
			}

			return null;
		}

		private Field GetField(int row, int column)
		{
			if (row < 0 || row >= this.RowCount || column < 0 || column >= this.ColumnCount)
				return null;

			return this._fieldMap[row, column];
		}

		private static bool IsNavigable(Field field)
		{
			return field.IsInLayout && field.VisibilityInCellArea == Visibility.Visible;
		}

		#endregion //GetNavigationTargetCell

		#endregion //Methods
	}
}
