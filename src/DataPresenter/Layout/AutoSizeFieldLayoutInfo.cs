using System.Collections.Generic;
using System.Windows;
using Infragistics.Controls.Layouts.Primitives;

namespace Infragistics.Windows.DataPresenter.Internal
{
	/// <summary>
	/// Keeps the auto sizing of a field layout's fields up to date: it knows which auto size scopes the fields use,
	/// collects what changed (records added or changed, records that became viewable, records in view, labels) and,
	/// when the data presenter processes the pending operations, measures those and stores the sizes in the fields'
	/// resize infos as auto mode sizes.
	/// </summary>
	internal class AutoSizeFieldLayoutInfo
	{
		#region Member Variables

		private FieldLayout _fieldLayout;
		private bool _isSettingsDirty = true;
		private bool _hasAllRecordFields;
		private bool _hasRecordsInViewFields;
		private bool _hasViewableRecordFields;

		private bool _needsWalk;
		private bool _allLabelsPending;
		private bool _replaceCellSizes;
		private bool _recordsInViewPending;
		private bool _isProcessingRequested;
		private HashSet<FieldItem> _labelsPending = new HashSet<FieldItem>();
		private HashSet<Record> _recordsPending = new HashSet<Record>();
		private List<Record> _expandedRecords = new List<Record>();

		#endregion //Member Variables

		#region Constructor

		internal AutoSizeFieldLayoutInfo(FieldLayout fieldLayout)
		{
			GridUtilities.ValidateNotNull(fieldLayout);

			this._fieldLayout = fieldLayout;
		}

		#endregion //Constructor

		#region Properties

		/// <summary>
		/// Returns true if some field sizes its cells to all the viewable records (so all records must be walked).
		/// </summary>
		internal bool HasAllRecordFields
		{
			get
			{
				this.VerifySettings();
				return this._hasAllRecordFields;
			}
		}

		/// <summary>
		/// Gets/sets whether some field sizes its cells to the records in view (counted by the data presenter).
		/// </summary>
		internal bool HasRecordsInViewFields
		{
			get
			{
				this.VerifySettings();
				return this._hasRecordsInViewFields;
			}
			set
			{
				if (value == this._hasRecordsInViewFields)
					return;

				this._hasRecordsInViewFields = value;

				DataPresenterBase dp = this._fieldLayout.DataPresenter;

				if (null != dp)
					dp.FieldLayoutAutoSizeRecordsInViewCount += value ? 1 : -1;

				if (!value)
					this._isSettingsDirty = true;
			}
		}

		/// <summary>
		/// Gets/sets whether some field sizes to the viewable records (counted by the data presenter).
		/// </summary>
		internal bool HasViewableRecordFields
		{
			get
			{
				this.VerifySettings();
				return this._hasViewableRecordFields;
			}
			set
			{
				if (value == this._hasViewableRecordFields)
					return;

				this._hasViewableRecordFields = value;

				DataPresenterBase dp = this._fieldLayout.DataPresenter;

				if (null != dp)
					dp.FieldLayoutAutoSizeViewableCount += value ? 1 : -1;

				if (!value)
					this._isSettingsDirty = true;
			}
		}

		private bool HasAnyFields
		{
			get { return this.HasRecordsInViewFields || this.HasViewableRecordFields; }
		}

		#endregion //Properties

		#region Methods

		#region Change Notifications

		/// <summary>
		/// Called when the auto size options or scope of a field changed: everything is sized again.
		/// </summary>
		internal void OnAutoSizeSettingsChanged()
		{
			this._isSettingsDirty = true;
			this.MarkAllPending();
		}

		/// <summary>
		/// Called when the data of the field layout's records changed.
		/// </summary>
		internal void OnDataChanged(DataChangeType changeType, DataRecord record, Field field, RecordManager recordManager)
		{
			if (!this.HasAnyFields)
				return;

			switch (changeType)
			{
				case DataChangeType.Reset:
					this.MarkAllPending();
					return;
				case DataChangeType.AddRecord:
				case DataChangeType.RecordDataChange:
				case DataChangeType.CellDataChange:
					if (null != record && this._hasViewableRecordFields && record.VisibilityResolved != Visibility.Collapsed)
						this._recordsPending.Add(record);
					break;
				case DataChangeType.RemoveRecord:
					break;
				default:
					return;
			}

			this._recordsInViewPending |= this._hasRecordsInViewFields;
			this.RequestProcessing();
		}

		/// <summary>
		/// Called when the label of a field item changed.
		/// </summary>
		internal void OnLabelChanged(FieldItem fieldItem)
		{
			if (null == fieldItem || !this.HasAnyFields)
				return;

			this._labelsPending.Add(fieldItem);
			this.RequestProcessing();
		}

		/// <summary>
		/// Called when the field layout's records appear at a deeper record manager level.
		/// </summary>
		internal void OnMaxDepthChanged()
		{
			DataPresenterBase dp = this._fieldLayout.DataPresenter;

			if (null != dp && this.HasAllRecordFields)
				dp.ResetAllRecordsAutoSizeMaxDepth();
		}

		/// <summary>
		/// Called when a record was expanded: its descendants may have become viewable.
		/// </summary>
		internal void OnRecordExpanded(Record record)
		{
			DataPresenterBase dp = this._fieldLayout.DataPresenter;

			if (null == record || null == dp || dp.FieldLayoutAutoSizeViewableCount <= 0)
				return;

			this._expandedRecords.Add(record);
			this.RequestProcessing();
		}

		/// <summary>
		/// Called when a record of the field layout was shown or hidden.
		/// </summary>
		internal void OnRecordVisibilityChanged(Record record)
		{
			if (null == record || !this.HasAnyFields)
				return;

			if (record.VisibilityResolved != Visibility.Collapsed && this._hasViewableRecordFields)
			{
				if (record is DataRecord)
					this._recordsPending.Add(record);

				if (record.IsExpanded)
					this._expandedRecords.Add(record);
			}

			this._recordsInViewPending |= this._hasRecordsInViewFields;
			this.RequestProcessing();
		}

		/// <summary>
		/// Called when the records in view changed.
		/// </summary>
		internal void OnRecordsInViewChanged()
		{
			if (!this.HasRecordsInViewFields)
				return;

			this._recordsInViewPending = true;
			this.RequestProcessing();
		}

		#endregion //Change Notifications

		#region Static Processing

		/// <summary>
		/// Collects the viewable data records of the field layouts that need all their records sized again.
		/// </summary>
		internal static void WalkAllRecordItems(List<FieldLayout> fieldLayouts)
		{
			if (null == fieldLayouts)
				return;

			foreach (FieldLayout fl in new List<FieldLayout>(fieldLayouts))
			{
				AutoSizeFieldLayoutInfo info = fl.AutoSizeInfo;
				DataPresenterBase dp = fl.DataPresenter;

				if (!info._needsWalk || null == dp)
					continue;

				info._needsWalk = false;

				if (info.HasViewableRecordFields)
					CollectViewableRecords(dp.Records, fl, info._recordsPending);
			}
		}

		/// <summary>
		/// Hands the data records that became viewable under expanded records to the auto size infos of their field
		/// layouts (adding those layouts to the list).
		/// </summary>
		internal static void TransferViewableRecords(List<FieldLayout> fieldLayouts)
		{
			if (null == fieldLayouts)
				return;

			foreach (FieldLayout fl in new List<FieldLayout>(fieldLayouts))
			{
				AutoSizeFieldLayoutInfo info = fl.AutoSizeInfo;

				if (info._expandedRecords.Count == 0)
					continue;

				List<Record> expanded = info._expandedRecords;
				List<Record> found = new List<Record>();

				info._expandedRecords = new List<Record>();

				foreach (Record record in expanded)
				{
					if (record.IsExpanded && record.HasChildren)
						CollectViewableRecords(record.ViewableChildRecords, null, found);
				}

				foreach (Record record in found)
				{
					FieldLayout targetLayout = record.FieldLayout;

					if (null == targetLayout || !targetLayout.AutoSizeInfo.HasViewableRecordFields)
						continue;

					targetLayout.AutoSizeInfo._recordsPending.Add(record);

					if (!fieldLayouts.Contains(targetLayout))
						fieldLayouts.Add(targetLayout);
				}
			}
		}

		/// <summary>
		/// Measures and applies the pending auto sizes of the field layouts.
		/// </summary>
		internal static void ProcessPendingOperations(List<FieldLayout> fieldLayouts, RecordsInViewHelper helper)
		{
			if (null == fieldLayouts)
				return;

			HashSet<FieldLayout> processed = new HashSet<FieldLayout>();

			foreach (FieldLayout fl in fieldLayouts)
			{
				if (processed.Add(fl))
					fl.AutoSizeInfo.Process(helper);
			}
		}

		// adds the viewable data records (of the field layout, or of any if null) under the records to the set
		private static void CollectViewableRecords(IEnumerable<Record> records, FieldLayout fieldLayout, ICollection<Record> found)
		{
			foreach (Record record in records)
			{
				if (null == record || record.VisibilityResolved == Visibility.Collapsed)
					continue;

				if (record is DataRecord && (null == fieldLayout || record.FieldLayout == fieldLayout))
					found.Add(record);

				if (record.HasChildren && record.IsExpanded)
					CollectViewableRecords(record.ViewableChildRecords, fieldLayout, found);
			}
		}

		#endregion //Static Processing

		#region Process

		private void Process(RecordsInViewHelper recordsInViewHelper)
		{
			this._isProcessingRequested = false;

			FieldLayout fl = this._fieldLayout;
			bool isHorizontal = fl.IsHorizontal;
			Dictionary<FieldItem, AutoSizeFieldSettings> settings = new Dictionary<FieldItem, AutoSizeFieldSettings>();

			foreach (FieldItem fi in fl.GetAllFieldItems(false, true, true))
			{
				if (!IsAutoSized(fi, isHorizontal))
					continue;

				FieldAutoSizeOptions options = fi.GetCurrentAutoSizeOptions();
				FieldAutoSizeScope scope = fi.AutoSizeScopeResolved;
				FieldAutoSizeOptions pending = FieldAutoSizeOptions.None;

				if ((options & FieldAutoSizeOptions.Label) != 0 && (this._allLabelsPending || this._labelsPending.Contains(fi)))
					pending |= FieldAutoSizeOptions.Label;

				if (fi is Field && (options & FieldAutoSizeOptions.DataCells) != 0)
				{
					if (scope == FieldAutoSizeScope.RecordsInView ? this._recordsInViewPending : this._recordsPending.Count > 0)
						pending |= FieldAutoSizeOptions.DataCells;
				}

				if (pending != FieldAutoSizeOptions.None)
					settings[fi] = new AutoSizeFieldSettings(pending, scope);
			}

			List<Record> records = new List<Record>(this._recordsPending);
			bool replace = this._replaceCellSizes;

			this._recordsPending.Clear();
			this._labelsPending.Clear();
			this._allLabelsPending = this._replaceCellSizes = this._recordsInViewPending = false;

			if (settings.Count == 0)
				return;

			AutoSizeFieldHelper helper = new AutoSizeFieldHelper(settings, fl);
			AutoSizeCalculationFlags flags = AutoSizeCalculationFlags.RecalculateRecords;

			if (replace)
				flags |= AutoSizeCalculationFlags.UseTemplateRecordAsFallback;

			if (!helper.Calculate(records, 0, flags, recordsInViewHelper))
				return;

			foreach (KeyValuePair<FieldItem, AutoSizeFieldSettings> pair in settings)
			{
				FieldItem fi = pair.Key;
				bool cellsGrowOnly = !replace && pair.Value.Scope != FieldAutoSizeScope.RecordsInView;
				bool sync = FieldLayoutItemBase.ShouldSynchronize(isHorizontal ? LayoutItemSize.Height : LayoutItemSize.Width, fi);

				if ((pair.Value.Options & FieldAutoSizeOptions.Label) != 0)
					SetAutoSize(fi, true, sync ? helper.GetExtent(fi) : helper.GetExtent(fi, true), !isHorizontal, false);

				if ((pair.Value.Options & FieldAutoSizeOptions.DataCells) != 0)
					SetAutoSize(fi, false, sync ? helper.GetExtent(fi) : helper.GetExtent(fi, false), !isHorizontal, cellsGrowOnly);

				fi._hasPendingInitialAutoSize = false;
			}
		}

		// the field is auto sized when its extent in the auto size dimension is auto (initial auto: until sized once)
		private static bool IsAutoSized(FieldItem fi, bool isHorizontal)
		{
			if (!fi.IsInLayout)
				return false;

			FieldLength length = fi.GetWidthOrHeight(!isHorizontal);

			if (!length.IsAnyAuto)
				return false;

			if (length.IsInitialAuto && !fi._hasPendingInitialAutoSize)
				return false;

			return fi.GetCurrentAutoSizeOptions() != FieldAutoSizeOptions.None;
		}

		private static void SetAutoSize(FieldItem fi, bool label, double extent, bool width, bool growOnly)
		{
			if (double.IsNaN(extent))
				return;

			Field.FieldResizeInfo info = fi.ExplicitResizeInfo;
			FieldSize current = info.GetSize(label, width);

			// an explicit size wins over auto sizing
			if (current.HasExplicitSize)
				return;

			if (growOnly && current.HasAutoModeSize && current.Value >= extent)
				return;

			info.SetSize(label, width, new FieldSize(extent, ItemSizeType.AutoMode));
		}

		#endregion //Process

		#region Private Methods

		private void MarkAllPending()
		{
			if (!this.HasAnyFields)
				return;

			this._needsWalk = this._allLabelsPending = this._replaceCellSizes = true;
			this._recordsInViewPending = this._hasRecordsInViewFields;
			this.RequestProcessing();
		}

		private void RequestProcessing()
		{
			if (this._isProcessingRequested)
				return;

			DataPresenterBase dp = this._fieldLayout.DataPresenter;

			if (null == dp)
				return;

			this._isProcessingRequested = true;
			dp.OnAutoSizePending(this._fieldLayout);
		}

		// works out which scopes the auto sized fields use
		private void VerifySettings()
		{
			if (!this._isSettingsDirty)
				return;

			this._isSettingsDirty = false;

			FieldLayout fl = this._fieldLayout;
			bool isHorizontal = fl.IsHorizontal;
			bool inView = false, viewable = false, all = false;

			foreach (FieldItem fi in fl.GetAllFieldItems(false, true, true))
			{
				if (!IsAutoSized(fi, isHorizontal))
					continue;

				if (fi.AutoSizeScopeResolved == FieldAutoSizeScope.RecordsInView)
				{
					inView = true;
				}
				else
				{
					viewable = true;

					if (fi is Field && (fi.GetCurrentAutoSizeOptions() & FieldAutoSizeOptions.DataCells) != 0)
						all = true;
				}
			}

			this.HasRecordsInViewFields = inView;
			this.HasViewableRecordFields = viewable;

			if (all != this._hasAllRecordFields)
			{
				this._hasAllRecordFields = all;

				DataPresenterBase dp = fl.DataPresenter;

				if (null != dp)
					dp.OnAutoSizeAllRecordsChanged(fl, all);
			}

			this._isSettingsDirty = false;
		}

		#endregion //Private Methods

		#endregion //Methods
	}
}
