using System.Collections.Generic;
using System.Windows;
using Infragistics.Controls.Layouts.Primitives;
using Infragistics.Windows.DataPresenter.Internal;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// The grid bag layout manager of a field layout: it holds a <see cref="FieldLayoutItemBase"/> for the cell (and/or
	/// label) of each field in the layout, placed at the positions the template generator gave the fields, plus the
	/// column and row definitions of the cell area's template grid. A field layout has one for its records and one for
	/// its header; a record sized on its own gets a clone whose items are <see cref="CellLayoutItem"/>s.
	/// </summary>
	internal class FieldGridBagLayoutManager : GridBagLayoutManager
	{
		#region Member Variables

		private FieldLayout _fieldLayout;
		private LayoutManagerType _layoutManagerType;
		private Record _record;
		private VirtualizingDataRecordCellPanel _cellPanel;
		private Dictionary<FieldItem, FieldLayoutItemBase> _cellItems = new Dictionary<FieldItem, FieldLayoutItemBase>();
		private Dictionary<FieldItem, FieldLayoutItemBase> _labelItems = new Dictionary<FieldItem, FieldLayoutItemBase>();
		private int _verifiedLayoutManagerVersion = -1;
		private int _verifiedLayoutItemVersion = -1;
		private bool _isVerifying;

		#endregion //Member Variables

		#region Constructor

		internal FieldGridBagLayoutManager(FieldLayout fieldLayout, LayoutManagerType layoutManagerType)
		{
			GridUtilities.ValidateNotNull(fieldLayout);

			this._fieldLayout = fieldLayout;
			this._layoutManagerType = layoutManagerType;
		}

		#endregion //Constructor

		#region Properties

		/// <summary>
		/// Returns the panel the manager is laying out for while one is hooked up (see <see cref="InitializePanelReference"/>).
		/// </summary>
		internal VirtualizingDataRecordCellPanel CellPanel
		{
			get { return this._cellPanel; }
		}

		internal FieldLayout FieldLayout
		{
			get { return this._fieldLayout; }
		}

		/// <summary>
		/// Gets/sets the record whose own layout manager this is (null for the field layout's managers).
		/// </summary>
		internal Record Record
		{
			get { return this._record; }
			set
			{
				if (this._record != value)
				{
					this._record = value;
					this._verifiedLayoutManagerVersion = -1;
				}
			}
		}

		#endregion //Properties

		#region Methods

		#region Clone

		/// <summary>
		/// Returns a manager for the same field layout and kind whose items wrap this one's field items, so a record can
		/// give them its own sizes.
		/// </summary>
		internal FieldGridBagLayoutManager Clone()
		{
			FieldGridBagLayoutManager clone = new FieldGridBagLayoutManager(this._fieldLayout, this._layoutManagerType);

			// items are (re)created as wrappers on the clone's first verification
			clone._record = this._record;
			clone.ExpandToFitWidth = this.ExpandToFitWidth;
			clone.ExpandToFitHeight = this.ExpandToFitHeight;

			return clone;
		}

		#endregion //Clone

		#region ConvertLayoutItems

		/// <summary>
		/// Returns the field layout items as layout items (null for null).
		/// </summary>
		internal static IEnumerable<ILayoutItem> ConvertLayoutItems(IList<FieldLayoutItemBase> items)
		{
			if (null == items)
				return null;

			List<ILayoutItem> list = new List<ILayoutItem>(items.Count);

			foreach (FieldLayoutItemBase item in items)
				list.Add(item);

			return list;
		}

		#endregion //ConvertLayoutItems

		#region GetLayoutItem

		/// <summary>
		/// Returns the item of the field's label or cell, or null if the manager has none for it.
		/// </summary>
		internal FieldLayoutItemBase GetLayoutItem(FieldItem field, bool isLabel)
		{
			if (null == field)
				return null;

			this.VerifyLayout();

			FieldLayoutItemBase item;
			(isLabel ? this._labelItems : this._cellItems).TryGetValue(field, out item);

			return item;
		}

		#endregion //GetLayoutItem

		#region InitializePanelReference

		/// <summary>
		/// Hooks up (or, with null, releases) the panel that the manager lays out for.
		/// </summary>
		internal void InitializePanelReference(VirtualizingDataRecordCellPanel panel)
		{
			this._cellPanel = panel;
		}

		#endregion //InitializePanelReference

		#region ResizeItems

		/// <summary>
		/// Applies the new sizes of the items in one dimension: to the fields' resize infos (so all records take them),
		/// or, when a record is given, to the items of that record's own layout manager. Sizes are kept within the items'
		/// minimum and maximum unless the item is in ignoreLimits.
		/// </summary>
		/// <returns>True if any size changed.</returns>
		internal bool ResizeItems(Dictionary<ILayoutItem, Size> itemSizes, bool width, Record record, bool addToUndo,
			ItemSizeType sizeType, Dictionary<ILayoutItem, bool> ignoreLimits)
		{
			if (null == itemSizes || itemSizes.Count == 0)
				return false;

			FieldLayout fl = this._fieldLayout;
			DataPresenterBase dp = fl.DataPresenter;
			FieldGridBagLayoutManager target = null != record ? record.GetLayoutManager(true) : null;

			if (addToUndo && null != dp && dp.IsUndoEnabled)
			{
				DataPresenterAction undo = null != record
					? (DataPresenterAction)ResizeRecordAction.Create(record, width)
					: FieldResizeInfoAction.Create(fl, width);

				if (null != undo)
					dp.History.AddUndoActionInternal(undo);
			}

			bool changed = false;

			foreach (KeyValuePair<ILayoutItem, Size> pair in itemSizes)
			{
				double value = width ? pair.Value.Width : pair.Value.Height;

				if (double.IsNaN(value) || double.IsInfinity(value))
					continue;

				if (null == ignoreLimits || !ignoreLimits.ContainsKey(pair.Key))
				{
					Size min = pair.Key.MinimumSize, max = pair.Key.MaximumSize;
					double maxValue = width ? max.Width : max.Height;

					value = System.Math.Max(value, width ? min.Width : min.Height);

					if (maxValue > 0 && !double.IsNaN(maxValue))
						value = System.Math.Min(value, maxValue);
				}

				GridDefinitionLayoutItem gridItem = pair.Key as GridDefinitionLayoutItem;

				if (null != gridItem)
				{
					if (width == gridItem.IsColumn)
					{
						if (width)
							gridItem.SetPreferredWidth(value, sizeType);
						else
							gridItem.SetPreferredHeight(value, sizeType);

						changed = true;
					}

					continue;
				}

				FieldLayoutItemBase item = pair.Key as FieldLayoutItemBase;

				if (null == item)
					continue;

				if (null != target)
				{
					CellLayoutItem cellItem = target.GetLayoutItem(item.Field, item.IsLabel) as CellLayoutItem;

					if (null != cellItem)
					{
						if (width)
							cellItem.ExplicitWidth = value;
						else
							cellItem.ExplicitHeight = value;

						changed = true;
					}

					continue;
				}

				Field.FieldResizeInfo info = item.Field.ExplicitResizeInfo;
				FieldSize newSize = new FieldSize(value, sizeType);

				changed |= SetSize(info, item.IsLabel, width, newSize);

				// the label and the cell share the extent where they are synchronized
				if (FieldLayoutItemBase.ShouldSynchronize(width ? LayoutItemSize.Width : LayoutItemSize.Height, item.Field))
					changed |= SetSize(info, !item.IsLabel, width, newSize);
			}

			if (changed)
			{
				if (null == target)
				{
					fl.BumpLayoutManagerVersion();
					fl.BumpGridColumnWidthVersion();
				}

				(target ?? this).InvalidateLayout();
			}

			return changed;
		}

		private static bool SetSize(Field.FieldResizeInfo info, bool label, bool width, FieldSize size)
		{
			if (info.GetSize(label, width).Equals(size))
				return false;

			info.SetSize(label, width, size);
			return true;
		}

		#endregion //ResizeItems

		#region VerifyLayout

		/// <summary>
		/// Rebuilds the items if the field layout's layout changed since the last verification, and invalidates the
		/// layout if the fields' sizes changed.
		/// </summary>
		internal void VerifyLayout()
		{
			FieldLayout fl = this._fieldLayout;

			if (this._isVerifying)
				return;

			this._isVerifying = true;

			try
			{
				int layoutManagerVersion = fl.LayoutManagerVersion;
				int layoutItemVersion = fl.LayoutItemVersion;

				if (layoutManagerVersion != this._verifiedLayoutManagerVersion)
				{
					this._verifiedLayoutManagerVersion = layoutManagerVersion;
					this._verifiedLayoutItemVersion = layoutItemVersion;
					this.InitializeItems();
				}
				else if (layoutItemVersion != this._verifiedLayoutItemVersion)
				{
					this._verifiedLayoutItemVersion = layoutItemVersion;
					this.InvalidateLayout();
				}

				this.ExpandToFitWidth = fl.IsGridBagAutoFitWidth;
				this.ExpandToFitHeight = fl.IsGridBagAutoFitHeight;
			}
			finally
			{
				this._isVerifying = false;
			}
		}

		// fills the items: for the records the cells (and the labels when they are shown in the cells), for the header
		// the labels; then the template grid's column and row definitions that constrain the layout
		private void InitializeItems()
		{
			FieldLayout fl = this._fieldLayout;
			Dictionary<FieldItem, FieldLayoutItemBase> oldCells = this._cellItems;
			Dictionary<FieldItem, FieldLayoutItemBase> oldLabels = this._labelItems;

			this._cellItems = new Dictionary<FieldItem, FieldLayoutItemBase>();
			this._labelItems = new Dictionary<FieldItem, FieldLayoutItemBase>();
			this.LayoutItems.Clear();

			bool isHeader = this._layoutManagerType == LayoutManagerType.Header;
			bool useCellPresenters = fl.UseCellPresenters;
			bool labelsHidden = fl.LabelLocationResolved == LabelLocation.Hidden;

			foreach (FieldItem fi in fl.GetAllFieldItems(false, true, true))
			{
				if (!fi.IsInLayout)
					continue;

				if (fi is Field && (!isHeader || useCellPresenters))
					this.AddItem(this._cellItems, oldCells, fi.CellLayoutItem);

				// a cell presenter holds the label of a field; the labels of groups are shown in headers only
				if (!labelsHidden && (isHeader || (useCellPresenters && fi is Field)))
					this.AddItem(this._labelItems, oldLabels, fi.LabelLayoutItem);
			}

			TemplateDataRecordCache cache = fl.TemplateDataRecordCache;

			if (null != cache)
			{
				bool horizontal = fl.IsHorizontal;

				// the header shares the columns with the records (the rows when the layout is horizontal)
				if (!isHeader || !horizontal)
				{
					foreach (GridDefinitionLayoutItem item in cache.GridColumnLayoutItems)
						this.LayoutItems.Add(item, item);
				}

				if (!isHeader || horizontal)
				{
					foreach (GridDefinitionLayoutItem item in cache.GridRowLayoutItems)
						this.LayoutItems.Add(item, item);
				}
			}

			this.InvalidateLayout();
		}

		private void AddItem(Dictionary<FieldItem, FieldLayoutItemBase> map, Dictionary<FieldItem, FieldLayoutItemBase> oldMap, FieldLayoutItem fieldItem)
		{
			FieldLayoutItemBase item = fieldItem;

			// a record's manager wraps the field items, keeping the record's own sizes across rebuilds
			if (null != this._record)
			{
				FieldLayoutItemBase old;
				CellLayoutItem wrapper = oldMap.TryGetValue(fieldItem.Field, out old) ? old as CellLayoutItem : null;

				if (null == wrapper || wrapper.InnerLayoutItem != fieldItem)
				{
					CellLayoutItem newWrapper = new CellLayoutItem(this, fieldItem);
					newWrapper.InitializeFrom(wrapper);
					wrapper = newWrapper;
				}

				item = wrapper;
			}

			map[fieldItem.Field] = item;
			this.LayoutItems.Add(item, item);
		}

		#endregion //VerifyLayout

		#endregion //Methods
	}
}
