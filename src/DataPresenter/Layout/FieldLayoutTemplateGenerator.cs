using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Generates the layout of a <see cref="FieldLayout"/> for a view: the grid positions of the fields and field
	/// groups (auto arranged when the field layout has none), the overall positions of their labels and cells, the
	/// template grid of the cell area with its column and row definitions, the field map used for navigation and the
	/// template of the header.
	/// </summary>
	public class FieldLayoutTemplateGenerator
	{
		#region Nested Structures

		/// <summary>
		/// A grid row and column.
		/// </summary>
		internal struct RowColInfo
		{
			internal int Column;
			internal int Row;

			internal RowColInfo(int column, int row)
			{
				this.Column = column;
				this.Row = row;
			}
		}

		/// <summary>
		/// A number of grid columns and rows.
		/// </summary>
		internal struct SpanInfo
		{
			internal int ColumnSpan;
			internal int RowSpan;

			internal SpanInfo(int columnSpan, int rowSpan)
			{
				this.ColumnSpan = columnSpan;
				this.RowSpan = rowSpan;
			}
		}

		#endregion //Nested Structures

		#region Member Variables

		private FieldLayout _fieldLayout;
		private CellPresentation _cellPresentation;
		private Orientation _logicalOrientation;
		private bool _isGeneratingTemplates;
		private bool _areTemplatesValid;
		private Grid _templateGrid;
		private DataTemplate _headerTemplate;
		private GridFieldMap _gridFieldMap;

		#endregion //Member Variables

		#region Constructor

		internal FieldLayoutTemplateGenerator(FieldLayout fieldLayout, CellPresentation cellPresentation, Orientation logicalOrientation)
		{
			GridUtilities.ValidateNotNull(fieldLayout);

			this._fieldLayout = fieldLayout;
			this._cellPresentation = cellPresentation;
			this._logicalOrientation = logicalOrientation;
		}

		#endregion //Constructor

		#region Properties

		internal CellPresentation CellPresentation
		{
			get { return this._cellPresentation; }
		}

		/// <summary>
		/// Returns the alignment of label and value in the cells of the fields.
		/// </summary>
		internal virtual CellContentAlignment DefaultCellContentAlignment
		{
			get { return this.UseCellPresenters ? CellContentAlignment.LabelAboveValueStretch : CellContentAlignment.ValueOnly; }
		}

		/// <summary>
		/// Returns the alignment of label and value in the cells of the primary field (shown in the card header in a card view).
		/// </summary>
		internal virtual CellContentAlignment PrimaryFieldDefaultCellContentAlignment
		{
			get { return this._cellPresentation == CellPresentation.CardView ? CellContentAlignment.ValueOnly : this.DefaultCellContentAlignment; }
		}

		internal ColumnDefinition DefaultColumnDefinition
		{
			get { return this._fieldLayout.DefaultColumnDefinitionResolved; }
		}

		internal RowDefinition DefaultRowDefinition
		{
			get { return this._fieldLayout.DefaultRowDefinitionResolved; }
		}

		internal FieldLayout FieldLayout
		{
			get { return this._fieldLayout; }
		}

		/// <summary>
		/// Returns the template of the header that shows the labels, or null if the labels are not shown in a separate header.
		/// </summary>
		internal DataTemplate GeneratedHeaderTemplate
		{
			get
			{
				this.VerifyTemplates();
				return this._headerTemplate;
			}
		}

		/// <summary>
		/// Returns the map of the fields' cells in the grid, used for navigating between the cells.
		/// </summary>
		internal GridFieldMap GridFieldMap
		{
			get
			{
				this.VerifyTemplates();
				return this._gridFieldMap;
			}
		}

		internal bool IsGeneratingTemplates
		{
			get { return this._isGeneratingTemplates; }
		}

		internal Orientation LogicalOrientation
		{
			get { return this._logicalOrientation; }
		}

		/// <summary>
		/// Returns true if the labels can be shown in a header apart from the records.
		/// </summary>
		internal virtual bool SupportsLabelHeaders
		{
			get { return false; }
		}

		/// <summary>
		/// Returns the grid holding the column and row definitions of the cell area.
		/// </summary>
		internal Grid TemplateGrid
		{
			get
			{
				this.VerifyTemplates();
				return this._templateGrid;
			}
		}

		/// <summary>
		/// Returns true if each field's label and value are shown together in a cell presenter (labels in the cells).
		/// </summary>
		internal virtual bool UseCellPresenters
		{
			get { return this._fieldLayout.LabelLocationResolved == LabelLocation.InCells; }
		}

		#endregion //Properties

		#region Methods

		#region GenerateTemplates

		/// <summary>
		/// Generates the positions and templates unless they are up to date.
		/// </summary>
		internal void GenerateTemplates()
		{
			if (this._isGeneratingTemplates || this._areTemplatesValid)
				return;

			this._isGeneratingTemplates = true;

			try
			{
				this.GenerateTemplatesImpl();
			}
			finally
			{
				this._isGeneratingTemplates = false;
			}
		}

		private void GenerateTemplatesImpl()
		{
			FieldLayout fl = this._fieldLayout;
			bool vertical = this._logicalOrientation == Orientation.Vertical;

			// the positions relative to the parent group: the field layout's own or auto arranged ones
			LayoutInfo info = fl.GetFieldLayoutInfo(false, false);

			if (null == info)
			{
				info = new LayoutInfo(fl);
				this.ArrangeItems(info, fl.FieldItems, false);
				fl._autoGeneratedPositions = info;
			}
			else
			{
				fl._autoGeneratedPositions = null;
				this.ArrangeItems(info, fl.FieldItems, true);
			}

			// the absolute cell positions of the items (a group covers its children)
			Dictionary<FieldItem, FieldPosition> cellPositions = new Dictionary<FieldItem, FieldPosition>();
			Dictionary<FieldItem, int> depths = new Dictionary<FieldItem, int>();
			int maxDepth = this.Flatten(info, fl.FieldItems, 0, 0, 0, cellPositions, depths);

			// fields fixed to the near edge come first, those fixed to the far edge last
			DataPresenterBase presenter = fl.DataPresenter;

			if (null != presenter && presenter.IsFixedFieldsSupportedResolved)
				ArrangeFixedBands(cellPositions, fl.FieldItems, vertical);

			bool useCellPresenters = this.UseCellPresenters;
			int totalColumns = 0, totalRows = 0;

			foreach (KeyValuePair<FieldItem, FieldPosition> pair in cellPositions)
			{
				FieldItem fi = pair.Key;
				FieldPosition pos = pair.Value;
				int depth = depths[fi];

				if (fi.IsInLayout)
				{
					totalColumns = Math.Max(totalColumns, pos.Column + pos.ColumnSpan);
					totalRows = Math.Max(totalRows, pos.Row + pos.RowSpan);
				}

				// a field mapped to a field of the tree's alignment layout takes that field's positions
				if (fi.IsFieldMapped)
					continue;

				RowColInfo rc = new RowColInfo(pos.Column, pos.Row);
				SpanInfo span = new SpanInfo(pos.ColumnSpan, pos.RowSpan);

				fi.SetGridPositions(ref rc, ref span);

				FieldPosition labelPos, cellPos = pos;

				if (useCellPresenters)
					GetCellPresenterPositions(fi, pos, out labelPos, out cellPos);
				else
					labelPos = GetHeaderLabelPosition(fi is FieldGroup, pos, depth, maxDepth, vertical);

				fi.SetOverallLabelPosition(labelPos);

				Field field = fi as Field;

				if (null != field)
					field.SetOverallCellPosition(cellPos);
			}

			fl.SetGridCounts(totalColumns, totalRows);

			this._gridFieldMap = this.CreateFieldMap(cellPositions, totalColumns, totalRows);
			this._templateGrid = this.CreateTemplateGrid(totalColumns, totalRows);

			bool hasSeparateHeader = this.SupportsLabelHeaders && fl.LabelLocationResolved == LabelLocation.SeparateHeader;

			fl.SetHasSeparateHeader(hasSeparateHeader);

			if (!hasSeparateHeader)
				this._headerTemplate = null;
			else if (null == this._headerTemplate)
				this._headerTemplate = CreateHeaderTemplate();

			this._areTemplatesValid = true;

			fl.OnTemplatesGenerated();

			DataPresenterBase dp = fl.DataPresenter;

			if (null != dp)
				dp.OnFieldLayoutTemplateGeneration();
		}

		#endregion //GenerateTemplates

		#region GetCellAreaColumnDefinitions / GetCellAreaRowDefinitions

		/// <summary>
		/// Returns copies of the column definitions of the cell area's template grid.
		/// </summary>
		internal ColumnDefinition[] GetCellAreaColumnDefinitions()
		{
			Grid grid = this.TemplateGrid;
			ColumnDefinition[] definitions = new ColumnDefinition[null != grid ? grid.ColumnDefinitions.Count : 0];

			for (int i = 0; i < definitions.Length; i++)
				definitions[i] = CloneDefinition(grid.ColumnDefinitions[i]);

			return definitions;
		}

		/// <summary>
		/// Returns copies of the row definitions of the cell area's template grid.
		/// </summary>
		internal RowDefinition[] GetCellAreaRowDefinitions()
		{
			Grid grid = this.TemplateGrid;
			RowDefinition[] definitions = new RowDefinition[null != grid ? grid.RowDefinitions.Count : 0];

			for (int i = 0; i < definitions.Length; i++)
				definitions[i] = CloneDefinition(grid.RowDefinitions[i]);

			return definitions;
		}

		#endregion //GetCellAreaColumnDefinitions / GetCellAreaRowDefinitions

		#region InvalidateGeneratedTemplates

		/// <summary>
		/// Marks the positions and templates out of date so they are generated again when next needed; with
		/// regenerateTemplates a new header template instance is created.
		/// </summary>
		internal void InvalidateGeneratedTemplates(bool regenerateTemplates)
		{
			this._areTemplatesValid = false;

			if (regenerateTemplates)
				this._headerTemplate = null;
		}

		#endregion //InvalidateGeneratedTemplates

		#region Private Methods

		#region ArrangeItems

		// gives each item of the collection (and of nested groups) a position relative to its parent: its explicit
		// Row/Column if any sibling sets one, else the next slot in the auto arrange direction; with onlyMissing only
		// the items the layout info lacks are placed, after their positioned siblings
		private void ArrangeItems(LayoutInfo info, FieldItemCollection items, bool onlyMissing)
		{
			bool leftToRight = this._fieldLayout.AutoArrangeCellsResolved != AutoArrangeCells.TopToBottom;
			bool explicitPositions = false;
			int next = 0;

			foreach (FieldItem item in items)
			{
				ItemLayoutInfo existing = info[item];

				if (null != existing)
					next = Math.Max(next, leftToRight ? existing.Column + existing.ColumnSpan : existing.Row + existing.RowSpan);
				else if (item.ShouldSerializeRow() || item.ShouldSerializeColumn())
					explicitPositions = true;
			}

			foreach (FieldItem item in items)
			{
				if (!info.ContainsKey(item) && (!onlyMissing || item.IsInLayout))
				{
					FieldPosition pos;

					if (explicitPositions)
						pos = new FieldPosition(item.Column, item.Row, item.ColumnSpan, item.RowSpan);
					else if (!item.IsInLayout)
						pos = new FieldPosition(0, 0, 1, 1);
					else if (leftToRight)
						pos = new FieldPosition(next, 0, item.ColumnSpan, item.RowSpan);
					else
						pos = new FieldPosition(0, next, item.ColumnSpan, item.RowSpan);

					if (!explicitPositions && item.IsInLayout)
						next += leftToRight ? pos.ColumnSpan : pos.RowSpan;

					info.Add(item, ItemLayoutInfo.Create(item, pos));
				}

				FieldGroup group = item as FieldGroup;

				if (null != group)
					this.ArrangeItems(info, group.Children, onlyMissing);
			}
		}

		#endregion //ArrangeItems

		#region Flatten

		// computes the absolute positions of the items: the children of a group are offset by the group's origin and
		// the group covers them; returns the deepest group nesting
		private int Flatten(LayoutInfo info, FieldItemCollection items, int originColumn, int originRow, int depth,
			Dictionary<FieldItem, FieldPosition> positions, Dictionary<FieldItem, int> depths)
		{
			int maxDepth = depth;

			foreach (FieldItem item in items)
			{
				ItemLayoutInfo ili = info[item];

				if (null == ili)
					continue;

				int column = originColumn + ili.Column, row = originRow + ili.Row;
				int columnSpan = ili.ColumnSpan, rowSpan = ili.RowSpan;
				FieldGroup group = item as FieldGroup;

				if (null != group)
				{
					maxDepth = Math.Max(maxDepth, this.Flatten(info, group.Children, column, row, depth + 1, positions, depths));

					foreach (FieldItem child in group.Children)
					{
						FieldPosition childPos;

						if (positions.TryGetValue(child, out childPos) && child.IsInLayout)
						{
							columnSpan = Math.Max(columnSpan, childPos.Column + childPos.ColumnSpan - column);
							rowSpan = Math.Max(rowSpan, childPos.Row + childPos.RowSpan - row);
						}
					}
				}

				positions[item] = new FieldPosition(column, row, columnSpan, rowSpan);
				depths[item] = depth;
			}

			return maxDepth;
		}

		#endregion //Flatten

		#region ArrangeFixedBands

		// moves the top level items along the layout's primary axis (columns when vertical) into three bands: the items
		// fixed near, the scrollable ones and the items fixed far, each band keeping its items' relative positions
		private static void ArrangeFixedBands(Dictionary<FieldItem, FieldPosition> positions, FieldItemCollection items, bool vertical)
		{
			List<FieldItem>[] bands = new List<FieldItem>[] { new List<FieldItem>(), new List<FieldItem>(), new List<FieldItem>() };

			foreach (FieldItem item in items)
			{
				if (!item.IsInLayout || !positions.ContainsKey(item))
					continue;

				switch (item.ActualFixedLocation)
				{
					case FixedFieldLocation.FixedToNearEdge:
						bands[0].Add(item);
						break;
					case FixedFieldLocation.FixedToFarEdge:
						bands[2].Add(item);
						break;
					default:
						bands[1].Add(item);
						break;
				}
			}

			if (bands[0].Count == 0 && bands[2].Count == 0)
				return;

			int offset = 0;

			foreach (List<FieldItem> band in bands)
			{
				if (band.Count == 0)
					continue;

				int start = int.MaxValue, end = 0;

				foreach (FieldItem item in band)
				{
					FieldPosition pos = positions[item];
					start = Math.Min(start, vertical ? pos.Column : pos.Row);
					end = Math.Max(end, vertical ? pos.Column + pos.ColumnSpan : pos.Row + pos.RowSpan);
				}

				foreach (FieldItem item in band)
					ShiftItem(positions, item, offset - start, vertical);

				offset += end - start;
			}
		}

		private static void ShiftItem(Dictionary<FieldItem, FieldPosition> positions, FieldItem item, int delta, bool vertical)
		{
			FieldPosition pos;

			if (delta == 0 || !positions.TryGetValue(item, out pos))
				return;

			positions[item] = vertical
				? new FieldPosition(pos.Column + delta, pos.Row, pos.ColumnSpan, pos.RowSpan)
				: new FieldPosition(pos.Column, pos.Row + delta, pos.ColumnSpan, pos.RowSpan);

			FieldGroup group = item as FieldGroup;

			if (null != group)
			{
				foreach (FieldItem child in group.Children)
					ShiftItem(positions, child, delta, vertical);
			}
		}

		#endregion //ArrangeFixedBands

		#region GetHeaderLabelPosition

		// the position of a label in the header: each logical row (column when horizontal) is split into one sub-row
		// per group level so a group's label sits above the labels of its descendants
		private static FieldPosition GetHeaderLabelPosition(bool isGroup, FieldPosition pos, int depth, int maxDepth, bool vertical)
		{
			int levels = maxDepth + 1;

			if (vertical)
			{
				int row = pos.Row * levels + depth;
				return new FieldPosition(pos.Column, row, pos.ColumnSpan, isGroup ? 1 : pos.RowSpan * levels - depth);
			}

			int column = pos.Column * levels + depth;
			return new FieldPosition(column, pos.Row, isGroup ? 1 : pos.ColumnSpan * levels - depth, pos.RowSpan);
		}

		#endregion //GetHeaderLabelPosition

		#region GetCellPresenterPositions

		// the positions of label and value of a cell presenter: every logical row is split in a label row and a value row
		private static void GetCellPresenterPositions(FieldItem fi, FieldPosition pos, out FieldPosition labelPos, out FieldPosition cellPos)
		{
			int row = 2 * pos.Row, rowSpan = 2 * pos.RowSpan;
			CellContentAlignment alignment = fi.CellContentAlignmentResolved;

			if (alignment == CellContentAlignment.ValueOnly || alignment == CellContentAlignment.LabelOnly)
			{
				labelPos = cellPos = new FieldPosition(pos.Column, row, pos.ColumnSpan, rowSpan);
				return;
			}

			labelPos = new FieldPosition(pos.Column, row, pos.ColumnSpan, 1);
			cellPos = new FieldPosition(pos.Column, row + 1, pos.ColumnSpan, rowSpan - 1);
		}

		#endregion //GetCellPresenterPositions

		#region CreateFieldMap

		private GridFieldMap CreateFieldMap(Dictionary<FieldItem, FieldPosition> positions, int totalColumns, int totalRows)
		{
			Field[,] map = new Field[totalRows, totalColumns];

			foreach (KeyValuePair<FieldItem, FieldPosition> pair in positions)
			{
				Field field = pair.Key as Field;

				if (null == field || !field.IsInLayout)
					continue;

				FieldPosition pos = pair.Value;

				for (int r = pos.Row; r < pos.Row + pos.RowSpan && r < totalRows; r++)
				{
					for (int c = pos.Column; c < pos.Column + pos.ColumnSpan && c < totalColumns; c++)
					{
						if (null == map[r, c])
							map[r, c] = field;
					}
				}
			}

			return new GridFieldMap(this, false, map, null);
		}

		#endregion //CreateFieldMap

		#region CreateTemplateGrid

		// the cell area's grid: the definitions of the field layout's template grid where it has them, else the defaults
		private Grid CreateTemplateGrid(int totalColumns, int totalRows)
		{
			Grid source = this._fieldLayout.DataRecordCellAreaTemplateGridResolved;
			Grid grid = new Grid();
			ColumnDefinition defaultColumn = this.DefaultColumnDefinition;
			RowDefinition defaultRow = this.DefaultRowDefinition;

			if (null != source)
			{
				grid.Width = source.Width;
				grid.Height = source.Height;
			}

			for (int i = 0; i < totalColumns; i++)
			{
				ColumnDefinition cd = null != source && i < source.ColumnDefinitions.Count ? source.ColumnDefinitions[i] : defaultColumn;
				grid.ColumnDefinitions.Add(null != cd ? CloneDefinition(cd) : new ColumnDefinition());
			}

			for (int i = 0; i < totalRows; i++)
			{
				RowDefinition rd = null != source && i < source.RowDefinitions.Count ? source.RowDefinitions[i] : defaultRow;
				grid.RowDefinitions.Add(null != rd ? CloneDefinition(rd) : new RowDefinition());
			}

			return grid;
		}

		private static ColumnDefinition CloneDefinition(ColumnDefinition cd)
		{
			ColumnDefinition clone = new ColumnDefinition();
			clone.Width = cd.Width;
			clone.MinWidth = cd.MinWidth;
			clone.MaxWidth = cd.MaxWidth;
			return clone;
		}

		private static RowDefinition CloneDefinition(RowDefinition rd)
		{
			RowDefinition clone = new RowDefinition();
			clone.Height = rd.Height;
			clone.MinHeight = rd.MinHeight;
			clone.MaxHeight = rd.MaxHeight;
			return clone;
		}

		#endregion //CreateTemplateGrid

		#region CreateHeaderTemplate

		// the header shows the field layout (its content) in a header label area
		private static DataTemplate CreateHeaderTemplate()
		{
			FrameworkElementFactory area = new FrameworkElementFactory(typeof(HeaderLabelArea));
			area.SetBinding(HeaderLabelArea.FieldLayoutProperty, new Binding());

			DataTemplate template = new DataTemplate(typeof(FieldLayout));
			template.VisualTree = area;
			template.Seal();

			return template;
		}

		#endregion //CreateHeaderTemplate

		#region VerifyTemplates

		private void VerifyTemplates()
		{
			if (!this._areTemplatesValid && !this._isGeneratingTemplates)
				this.GenerateTemplates();
		}

		#endregion //VerifyTemplates

		#endregion //Private Methods

		#endregion //Methods
	}
}
