using System;
using System.Collections.Generic;
using System.Windows;
using Infragistics.Controls.Layouts.Primitives;
using Infragistics.Windows.DataPresenter.Internal;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Measures what the labels and cells of some fields of a field layout need: the labels through the template
	/// record's label presenters, the cells by showing each record's value in the template record's cell value
	/// presenter. It then gives the sizes to a layout manager's items for auto sizing.
	/// </summary>
	internal class AutoSizeFieldHelper
	{
		#region Member Variables

		private FieldLayout _fieldLayout;
		private Dictionary<FieldItem, AutoSizeFieldSettings> _settings;
		private Dictionary<FieldItem, Size> _labelSizes = new Dictionary<FieldItem, Size>();
		private Dictionary<FieldItem, Size> _cellSizes = new Dictionary<FieldItem, Size>();

		#endregion //Member Variables

		#region Constructor

		internal AutoSizeFieldHelper(Dictionary<FieldItem, AutoSizeFieldSettings> settings, FieldLayout fieldLayout)
		{
			this._fieldLayout = fieldLayout;
			this._settings = settings ?? new Dictionary<FieldItem, AutoSizeFieldSettings>();
		}

		internal AutoSizeFieldHelper(Field field, FieldAutoSizeOptions options, FieldAutoSizeScope scope)
			: this(new Dictionary<FieldItem, AutoSizeFieldSettings>(), field.Owner)
		{
			this._settings[field] = new AutoSizeFieldSettings(options, scope);
		}

		#endregion //Constructor

		#region Properties

		// true if the auto size extent is the height (fields stacked vertically in a horizontal layout)
		private bool IsHeightExtent
		{
			get { return null != this._fieldLayout && this._fieldLayout.IsHorizontal; }
		}

		#endregion //Properties

		#region Methods

		#region Calculate

		/// <summary>
		/// Measures the labels and the cells of the fields: the cells of the records in view for the fields whose scope
		/// is <see cref="FieldAutoSizeScope.RecordsInView"/>, else of the viewable data records of the field layout found
		/// under the records (down to the nesting depth).
		/// </summary>
		/// <returns>True if anything was measured.</returns>
		internal bool Calculate(IEnumerable<Record> records, int nestingDepth, AutoSizeCalculationFlags flags, RecordsInViewHelper recordsInViewHelper)
		{
			FieldLayout fl = this._fieldLayout;
			TemplateDataRecordCache cache = null != fl ? fl.TemplateDataRecordCache : null;

			if (null == cache || this._settings.Count == 0)
				return false;

			if ((flags & AutoSizeCalculationFlags.RecalculateRecords) != 0)
				this._cellSizes.Clear();

			cache.Verify();
			cache.OnAutoSizeCalculate();

			List<Field> viewableFields = new List<Field>();
			List<Field> inViewFields = new List<Field>();

			foreach (KeyValuePair<FieldItem, AutoSizeFieldSettings> pair in this._settings)
			{
				FieldItem fi = pair.Key;

				if ((pair.Value.Options & FieldAutoSizeOptions.Label) != 0)
					this.MeasureLabel(fi, cache);

				Field field = fi as Field;

				if (null != field && (pair.Value.Options & FieldAutoSizeOptions.DataCells) != 0)
				{
					if (pair.Value.Scope == FieldAutoSizeScope.RecordsInView)
						inViewFields.Add(field);
					else
						viewableFields.Add(field);
				}
			}

			TemplateDataRecord templateRecord = fl.TemplateDataRecord as TemplateDataRecord;

			if (null != templateRecord && (viewableFields.Count > 0 || inViewFields.Count > 0))
			{
				try
				{
					if (viewableFields.Count > 0 && null != records)
						this.WalkRecords(records, 0, nestingDepth, viewableFields, templateRecord, cache);

					if (inViewFields.Count > 0 && null != fl.DataPresenter)
					{
						RecordsInViewHelper helper = recordsInViewHelper ?? new RecordsInViewHelper(fl.DataPresenter);

						foreach (Record record in helper.GetRecordsInView(fl))
						{
							DataRecord dr = record as DataRecord;

							if (null != dr && !(dr is TemplateDataRecord))
								this.MeasureCells(dr, inViewFields, templateRecord, cache);
						}
					}
				}
				finally
				{
					foreach (Field field in viewableFields)
						templateRecord.ClearValue(field);

					foreach (Field field in inViewFields)
						templateRecord.ClearValue(field);
				}

				// no record held a value: fall back on the template record's own cell
				if ((flags & AutoSizeCalculationFlags.UseTemplateRecordAsFallback) != 0)
				{
					foreach (Field field in viewableFields)
						this.MeasureTemplateCell(field, cache);

					foreach (Field field in inViewFields)
						this.MeasureTemplateCell(field, cache);
				}
			}

			return this._labelSizes.Count > 0 || this._cellSizes.Count > 0;
		}

		// measures the cells of the field layout's data records among the records and their viewable descendants
		private void WalkRecords(IEnumerable<Record> records, int depth, int nestingDepth, List<Field> fields,
			TemplateDataRecord templateRecord, TemplateDataRecordCache cache)
		{
			foreach (Record record in records)
			{
				if (null == record || record.VisibilityResolved == Visibility.Collapsed)
					continue;

				DataRecord dr = record as DataRecord;

				if (null != dr && dr.FieldLayout == this._fieldLayout && !(dr is TemplateDataRecord))
					this.MeasureCells(dr, fields, templateRecord, cache);

				if (!record.HasChildren || !record.IsExpanded)
					continue;

				// the children of an expandable field record belong to the next record manager
				int childDepth = record is ExpandableFieldRecord ? depth + 1 : depth;

				if (childDepth <= nestingDepth)
					this.WalkRecords(record.ViewableChildRecords, childDepth, nestingDepth, fields, templateRecord, cache);
			}
		}

		private void MeasureCells(DataRecord record, List<Field> fields, TemplateDataRecord templateRecord, TemplateDataRecordCache cache)
		{
			foreach (Field field in fields)
			{
				templateRecord.SetValue(field, record.GetCellValue(field));

				CellValuePresenter cvp = GetCellPresenter(field, cache);

				if (null != cvp)
					this.Include(this._cellSizes, field, MeasureElement(cvp));
			}
		}

		private void MeasureTemplateCell(Field field, TemplateDataRecordCache cache)
		{
			if (this._cellSizes.ContainsKey(field))
				return;

			CellValuePresenter cvp = GetCellPresenter(field, cache);

			if (null != cvp)
				this.Include(this._cellSizes, field, MeasureElement(cvp));
		}

		private void MeasureLabel(FieldItem field, TemplateDataRecordCache cache)
		{
			double width = cache.GetLabelPresenterWidth(field);
			double height = cache.GetLabelPresenterHeight(field);

			if (!double.IsNaN(width) || !double.IsNaN(height))
				this.Include(this._labelSizes, field, new Size(double.IsNaN(width) ? 0 : width, double.IsNaN(height) ? 0 : height));
		}

		private static Size MeasureElement(FrameworkElement element)
		{
			element.InvalidateMeasure();
			element.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));

			return element.DesiredSize;
		}

		private void Include(Dictionary<FieldItem, Size> sizes, FieldItem field, Size size)
		{
			Size current;

			if (sizes.TryGetValue(field, out current))
				size = new Size(Math.Max(size.Width, current.Width), Math.Max(size.Height, current.Height));

			sizes[field] = size;
		}

		#endregion //Calculate

		#region ExitEditModeIfNeeded

		/// <summary>
		/// Ends the edit mode of the active cell if it belongs to one of the fields being sized, so its value is measured.
		/// </summary>
		/// <returns>False if the cell stays in edit mode.</returns>
		internal bool ExitEditModeIfNeeded()
		{
			DataPresenterBase dp = null != this._fieldLayout ? this._fieldLayout.DataPresenter : null;
			Cell cell = null != dp ? dp.ActiveCell : null;

			if (null == cell || !cell.IsInEditMode || !this._settings.ContainsKey(cell.Field))
				return true;

			return cell.EndEditMode(true, false) && !cell.IsInEditMode;
		}

		#endregion //ExitEditModeIfNeeded

		#region GetCellElement

		/// <summary>
		/// Returns the label presenter or cell value presenter of the element (a cell presenter holds both).
		/// </summary>
		internal static FrameworkElement GetCellElement(FrameworkElement element, bool isLabel)
		{
			if (null == element)
				return null;

			CellPresenter cp = element as CellPresenter;

			if (null != cp)
				return isLabel ? (FrameworkElement)cp.LabelPresenter : cp.CellValuePresenter;

			if (isLabel ? element is LabelPresenter : element is CellValuePresenter)
				return element;

			return Utilities.GetDescendantFromType(element, isLabel ? typeof(LabelPresenter) : typeof(CellValuePresenter), true) as FrameworkElement;
		}

		#endregion //GetCellElement

		#region GetCellPresenter

		/// <summary>
		/// Returns the template record's cell value presenter of the field (created if needed).
		/// </summary>
		internal static CellValuePresenter GetCellPresenter(Field field, TemplateDataRecordCache cache)
		{
			if (null == field || null == cache)
				return null;

			return cache.GetCellValuePresenter(field, true);
		}

		#endregion //GetCellPresenter

		#region GetExtent

		/// <summary>
		/// Returns the extent the field needs in the auto size dimension (the larger of its label and cell), NaN if it
		/// wasn't measured.
		/// </summary>
		internal double GetExtent(FieldItem field)
		{
			bool height = this.IsHeightExtent;
			double extent = double.NaN;
			Size size;

			if (this._labelSizes.TryGetValue(field, out size))
				extent = height ? size.Height : size.Width;

			if (this._cellSizes.TryGetValue(field, out size))
			{
				double cell = height ? size.Height : size.Width;

				if (double.IsNaN(extent) || cell > extent)
					extent = cell;
			}

			return extent;
		}

		/// <summary>
		/// Returns the measured extent of the field's label or cell in the auto size dimension, NaN if not measured.
		/// </summary>
		internal double GetExtent(FieldItem field, bool label)
		{
			Size size;

			if (!(label ? this._labelSizes : this._cellSizes).TryGetValue(field, out size))
				return double.NaN;

			return this.IsHeightExtent ? size.Height : size.Width;
		}

		#endregion //GetExtent

		#region GetNestingDepth

		/// <summary>
		/// Returns the nesting depth of the record manager's records.
		/// </summary>
		internal static int GetNestingDepth(RecordManager recordManager)
		{
			return null != recordManager ? recordManager.NestingDepth : 0;
		}

		/// <summary>
		/// Returns the nesting depth of the field layout's records.
		/// </summary>
		internal static int GetNestingDepth(FieldLayout fieldLayout)
		{
			return null != fieldLayout ? fieldLayout.NestingDepth : 0;
		}

		#endregion //GetNestingDepth

		#region GetPreferredSizes

		/// <summary>
		/// Returns the sizes the items should get in the auto size dimension (the other dimension NaN). Where a field's
		/// label and cell are synchronized in that dimension both take the larger measure.
		/// </summary>
		internal Dictionary<ILayoutItem, Size> GetPreferredSizes(FieldGridBagLayoutManager layoutManager, IList<FieldLayoutItemBase> items)
		{
			Dictionary<ILayoutItem, Size> sizes = new Dictionary<ILayoutItem, Size>();

			if (null == items)
				return sizes;

			bool height = this.IsHeightExtent;

			foreach (FieldLayoutItemBase item in items)
			{
				FieldItem field = item.Field;

				if (null == field)
					continue;

				double extent = this.GetExtent(field, item.IsLabel);

				if (FieldLayoutItemBase.ShouldSynchronize(height ? LayoutItemSize.Height : LayoutItemSize.Width, field))
					extent = this.GetExtent(field);

				if (double.IsNaN(extent))
					continue;

				ILayoutItem layoutItem = (null != layoutManager ? layoutManager.GetLayoutItem(field, item.IsLabel) : null) ?? item;

				sizes[layoutItem] = height ? new Size(double.NaN, extent) : new Size(extent, double.NaN);
			}

			return sizes;
		}

		#endregion //GetPreferredSizes

		#endregion //Methods
	}
}
