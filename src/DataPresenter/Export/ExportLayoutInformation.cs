using System;
using System.Collections.Generic;
using System.Windows;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// The grid positions of the fields of a field layout as an export lays them out: the rows and columns that hold no
	/// field that is shown (collapsed fields are left out) are removed, so the positions are compact.
	/// </summary>
	public class ExportLayoutInformation
	{
		#region Member Variables

		private FieldLayout _fieldLayout;
		private Dictionary<Field, FieldPosition> _cellPositions;
		private Dictionary<Field, FieldPosition> _labelPositions;

		#endregion //Member Variables

		#region Constructor

		/// <summary>
		/// Creates the layout information of the field layout.
		/// </summary>
		/// <param name="fieldLayout">The field layout.</param>
		/// <param name="header">True to work out the positions of the labels (the header) first, else those of the cells.</param>
		public ExportLayoutInformation(FieldLayout fieldLayout, bool header)
		{
			GridUtilities.ValidateNotNull(fieldLayout, "fieldLayout");

			this._fieldLayout = fieldLayout;
			this.GetPositions(header);
		}

		#endregion //Constructor

		#region Properties

		/// <summary>
		/// Returns the field layout whose fields are laid out.
		/// </summary>
		public FieldLayout FieldLayout
		{
			get { return this._fieldLayout; }
		}

		#endregion //Properties

		#region Methods

		#region GetFieldPosition

		/// <summary>
		/// Returns the compact position of the field's label (<paramref name="header"/>) or cell, or null if the field
		/// is not shown.
		/// </summary>
		public FieldPosition? GetFieldPosition(Field field, bool header)
		{
			FieldPosition position;

			if (null != field && this.GetPositions(header).TryGetValue(field, out position))
				return position;

			return null;
		}

		#endregion //GetFieldPosition

		#region GetPositions

		private Dictionary<Field, FieldPosition> GetPositions(bool header)
		{
			Dictionary<Field, FieldPosition> positions = header ? this._labelPositions : this._cellPositions;

			if (null == positions)
			{
				positions = this.CalculatePositions(header);

				if (header)
					this._labelPositions = positions;
				else
					this._cellPositions = positions;
			}

			return positions;
		}

		#endregion //GetPositions

		#region CalculatePositions

		private Dictionary<Field, FieldPosition> CalculatePositions(bool header)
		{
			Dictionary<Field, FieldPosition> positions = new Dictionary<Field, FieldPosition>();
			SortedSet<int> usedRows = new SortedSet<int>();
			SortedSet<int> usedColumns = new SortedSet<int>();

			foreach (Field field in this._fieldLayout.Fields)
			{
				if (field.VisibilityResolved == Visibility.Collapsed)
					continue;

				FieldPosition position = header && field.OverallLabelPosition.HasValue
					? field.OverallLabelPosition.Value
					: field.ActualPosition;

				int rowSpan = Math.Max(1, position.RowSpan);
				int columnSpan = Math.Max(1, position.ColumnSpan);

				for (int i = 0; i < rowSpan; i++)
					usedRows.Add(position.Row + i);

				for (int i = 0; i < columnSpan; i++)
					usedColumns.Add(position.Column + i);

				positions[field] = new FieldPosition(position.Column, position.Row, columnSpan, rowSpan);
			}

			// map each used row and column to its index among the used ones
			Dictionary<int, int> rowMap = ExportLayoutInformation.CreateIndexMap(usedRows);
			Dictionary<int, int> columnMap = ExportLayoutInformation.CreateIndexMap(usedColumns);
			Dictionary<Field, FieldPosition> compact = new Dictionary<Field, FieldPosition>(positions.Count);

			foreach (KeyValuePair<Field, FieldPosition> pair in positions)
			{
				FieldPosition p = pair.Value;
				int row = rowMap[p.Row];
				int column = columnMap[p.Column];

				compact[pair.Key] = new FieldPosition(column, row,
					columnMap[p.Column + p.ColumnSpan - 1] - column + 1,
					rowMap[p.Row + p.RowSpan - 1] - row + 1);
			}

			return compact;
		}

		private static Dictionary<int, int> CreateIndexMap(SortedSet<int> used)
		{
			Dictionary<int, int> map = new Dictionary<int, int>(used.Count);
			int index = 0;

			foreach (int value in used)
				map[value] = index++;

			return map;
		}

		#endregion //CalculatePositions

		#endregion //Methods
	}
}
