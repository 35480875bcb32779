using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using Infragistics.Windows.Reporting;
using System.Windows.Threading;
using System.Windows.Input;

namespace Infragistics.Windows.DataPresenter.Internal
{



	/// <summary>
	/// One instance is tied to one FieldLayout. Because most getters call VerifyCache, the first
	/// read of any field list can create hidden presenters, add them as logical children of the
	/// DataPresenter and run a full measure and arrange.
	/// </summary>
	internal class TemplateDataRecordCache
	{

		#region Private Members

		/// <summary>
		/// Owning layout; it supplies the fields, the DataPresenter, the style generator and the
		/// orientation used by every measurement here.
		/// </summary>
		private FieldLayout _fieldLayout;

		/// <summary>
		/// Hidden template DataRecordPresenter. ReleaseCache does its reset only while this is
		/// non-null, and IsTemplateRecordPresenter compares against it.
		/// </summary>
		private DataRecordPresenter _lastRecordPresenter;
		/// <summary>
		/// A null value tells VerifyCache and GetPlaceHolder that the template presenter has not
		/// been built yet and InitializeCachedCellArea must run.
		/// </summary>
		private DataRecordCellArea _lastCellArea;
		/// <summary>
		/// Panel named "ContentItemGrid" inside the template cell area; it holds one
		/// CellPlaceholder per in-layout field item.
		/// </summary>
		private Panel _lastCellPanel;
		/// <summary>
		/// Panel named "HeaderItemGrid" inside the template header label area; it holds the label
		/// placeholders.
		/// </summary>
		private Panel _lastLabelPanel;
		/// <summary>
		/// Cell placeholders sorted by their field's IndexForCompare; a field's TemplateCellIndex
		/// is its position in this list.
		/// </summary>
		private List<CellPlaceholder> _cellPlaceHolders;
		/// <summary>
		/// Filled through CacheCellElement and cleared by VerifyCellPanel; fields with equal keys
		/// share one entry, and the last write wins.
		/// </summary>
		private Dictionary<CellElementKey, Control> _cellElements;
		/// <summary>
		/// Label counterpart of _cellElements, keyed by the field's LabelElementKey.
		/// </summary>
		private Dictionary<LabelElementKey, Control> _labelElements;

		/// <summary>
		/// Set while the cache is being built or rebuilt; OnTemplateRecordTemplateChanged,
		/// VerifyTemplateRecordPanel and GetCellPresenterMargin check it so they do not release or
		/// re-enter the cache mid-build.
		/// </summary>
		private bool _isInitializingCache;

		// virtualized and unvirtualized cell elements
		private List<FieldItem> _virtualizedCellFields;
		/// <summary>
		/// Fields whose cells are not virtualized, including every non-FieldGroup in PreLoad mode.
		/// </summary>
		private List<FieldItem> _unVirtualizedCellFields;

		private List<FieldItem> _virtualizedFilterCellFields;
		/// <summary>
		/// Non-virtualized filter cells: every non-virtualized cell field plus the first
		/// virtualized field for each filter key, minus fields whose FilterOperandUITypeResolved is
		/// None.
		/// </summary>
		private List<FieldItem> _unVirtualizedFilterCellFields;
		/// <summary>
		/// Maps a filter cell key to the first virtualized field that carries it;
		/// GetFilterFieldToMeasure reads it.
		/// </summary>
		private Dictionary<FilterCellElementKey, FieldItem> _filterCellFieldMap;

		// virtualized and unvirtualized label elements
		private List<FieldItem> _virtualizedLabelFields;
		/// <summary>
		/// Label fields that must always be realized; filled in InitializeCellInfo alongside the
		/// virtualized list.
		/// </summary>
		private List<FieldItem> _unVirtualizedLabelFields;

		// grid definition items (rows and columns)
		private List<GridDefinitionLayoutItem> _rowLayoutItems;
		/// <summary>
		/// Built together with _rowLayoutItems by InitializeGridDefinitionItems; a null value in
		/// either list triggers that method.
		/// </summary>
		private List<GridDefinitionLayoutItem> _colLayoutItems;
		/// <summary>
		/// Holds only fields with a single-span absolute column width or row height; an absent
		/// dimension stays NaN.
		/// </summary>
		private Dictionary<FieldItem, Size> _gridDefinitionSizes;

		/// <summary>
		/// Union of the virtualized and non-virtualized cell fields, sorted by IndexForCompare;
		/// FieldGroups are left out unless cell presenters are used.
		/// </summary>
		private List<FieldItem> _allFields;

		// offsets of the record content and the nested content chrome within the record presenters
		private double _nearOffsetDataRecord;
		/// <summary>
		/// Measured once from the template data record in InitializeCachedCellArea and used for
		/// DataRecord, SummaryRecord and any unrecognized record type.
		/// </summary>
		private double _farOffsetDataRecord;
		/// <summary>
		/// NaN means the offset has not been measured; GetRecordOffset tests the near value only
		/// and then trusts both near and far.
		/// </summary>
		private double _nearOffsetGroupByRecord = double.NaN;
		private double _nearOffsetExpandableFieldRecord = double.NaN;
		private double _farOffsetGroupByRecord = double.NaN;
		private double _farOffsetExpandableFieldRecord = double.NaN;

		/// <summary>
		/// Chrome offsets are the gap between a record's nested content site and the content placed
		/// in it; NaN until measured.
		/// </summary>
		private double _nearOffsetGroupByChrome = double.NaN;
		private double _nearOffsetExpandableFieldChrome = double.NaN;
		private double _nearOffsetDataRecordChrome = double.NaN;
		private double _farOffsetDataRecordChrome = double.NaN;
		private double _farOffsetGroupByChrome = double.NaN;
		private double _farOffsetExpandableFieldChrome = double.NaN;

		/// <summary>
		/// Distance from the edges of the record content site to the "ContentItemGrid" panel along
		/// the layout's orientation.
		/// </summary>
		private double _nearOffsetVirtualizingPanel;
		private double _farOffsetVirtualizingPanel;
		/// <summary>
		/// Same distances, measured from the edges of the whole template record presenter instead
		/// of its content site.
		/// </summary>
		private double _nearOffsetVirtualizingPanelToRP;
		private double _farOffsetVirtualizingPanelToRP;

		// the size of the number shown in the record selector for this level (based on the nesting depth of the record)
		// defaults to the largest of the found sizes
		private List<Size> _levelRecordNumberSizes;
		// also store the largest record number size (used if the record passed into the GetRecordSelectorNumberSize is null)
		private Size _largestRecordNumberSize;

		/// <summary>
		/// Built lazily for report controls and reset to null whenever a cell element is cached, so
		/// the next read sorts again.
		/// </summary>
		private List<Control> _cellElementsInReportOrder;

		/// <summary>
		/// Sentinel for "not known"; _templateGridSize is reset to it whenever the cache is
		/// released.
		/// </summary>
		internal static readonly Size NaNSize = new Size(Double.NaN, Double.NaN);

		/// <summary>
		/// Attached flag; when it becomes true, OnIsTemplateRecordPanelChanged queues a check of
		/// the panel against the cached template panels.
		/// </summary>
		internal static readonly DependencyProperty IsTemplateRecordPanelProperty = DependencyProperty.RegisterAttached(
			"IsTemplateRecordPanel",
			typeof(bool),
			typeof(TemplateDataRecordCache),
			new FrameworkPropertyMetadata(KnownBoxes.FalseBox, new PropertyChangedCallback(TemplateDataRecordCache.OnIsTemplateRecordPanelChanged)));

		/// <summary>
		/// Incremented by BumpCacheVersion(false) and by ReleaseCache; VerifyCache compares it with
		/// _verifiedCacheVersion to decide whether to rebuild.
		/// </summary>
		private int _cacheVersion = 1;
		/// <summary>
		/// Copied from _cacheVersion when a build or rebuild starts, so nested VerifyCache calls
		/// during that work see no mismatch.
		/// </summary>
		private int _verifiedCacheVersion = -1;
		/// <summary>
		/// Sum of four version numbers that was current when _virtualizedSummaryFieldCache was last
		/// cleared.
		/// </summary>
		private int _verifiedSummaryFieldsVersion = -1;

		/// <summary>
		/// Keyed by the indent offset of a record, so records at different depths that resolve to
		/// the same offset share one ReportLayoutInfo.
		/// </summary>
		private Dictionary<double, ReportLayoutInfo> _reportLayoutInfos;
		/// <summary>
		/// Thread-static, so all cache instances on one thread share it; it holds the last explicit
		/// indent offset seen for a nesting depth of 0.
		/// </summary>
		[ThreadStatic]
		private static double s_lastZeroIndentOffset = 20d;
		/// <summary>
		/// Indent offset last used for each nesting depth; cleared together with
		/// _reportLayoutInfos.
		/// </summary>
		private Dictionary<int, double> _reportLayoutNestingDepthOffsetCache;
		/// <summary>
		/// Last pane extent, orientation and span strategy; a change in any of them discards both
		/// report caches.
		/// </summary>
		private double _lastPanelExtent;
		private bool _lastIsHorizontal;
		private CellPageSpanStrategy _lastCellPageSpanStrategy;

		/// <summary>
		/// Makes OnAutoSizeCalculate act only on its first call for this instance; nothing shown
		/// resets it.
		/// </summary>
		private bool _wasOnAutoSizeCalculateCalled = false;
		/// <summary>
		/// Gap between each CellPresenter and its layout element, keyed by cell element key; filled
		/// only when cell presenters are used.
		/// </summary>
		private Dictionary<CellElementKey, Thickness> _cellPresenterMargins;
		/// <summary>
		/// Hidden template GroupByRecordPresenter, built by InitializeGroupByRecordCache and
		/// released with the data record presenter.
		/// </summary>
		private GroupByRecordPresenter _lastGroupByPresenter;
		/// <summary>
		/// Auto-fit cell area extents keyed by record nesting depth; a stored NaN is reported as no
		/// value by the getters.
		/// </summary>
		private Dictionary<int, double> _autoFitCellAreaWidthCache;
		private Dictionary<int, double> _autoFitCellAreaHeightCache;

		/// <summary>
		/// Lazily built by InitializeCompressedFieldMap; BumpCacheVersion and ReleaseCache set both
		/// maps back to null.
		/// </summary>
		private GridFieldMap _cellFieldMap;
		private GridFieldMap _labelFieldMap;

		// cache of the summary fields; each entry is keyed by the SummaryDisplayAreaContext of a record and holds the virtualized and the non-virtualized fields for that record
		private Dictionary<SummaryDisplayAreaContext, Tuple<IList<FieldItem>, IList<FieldItem>>> _virtualizedSummaryFieldCache;

		// the size of the grid defined by the template
		private Size _templateGridSize = NaNSize;

		#endregion //Private Members

		#region Constructor

		/// <summary>
		/// Only stores the layout and creates the summary field cache; presenters and lists are
		/// built on first use.
		/// </summary>
		internal TemplateDataRecordCache(FieldLayout fieldLayout)
		{
			_fieldLayout = fieldLayout;
			_virtualizedSummaryFieldCache = new Dictionary<SummaryDisplayAreaContext, Tuple<IList<FieldItem>, IList<FieldItem>>>();
		}

		#endregion //Constructor	
    
		#region Properties

		#region Internal Properties

		/// <summary>
		/// Verifies the cache first, so the list reflects the current cache version; it can still
		/// be null if the template could not be built.
		/// </summary>
		internal List<FieldItem> AllFields
		{
			get
			{
				this.VerifyCache();

				return _allFields;
			}
		}

		/// <summary>
		/// Lets callers detect a rebuild by comparing against a value they kept.
		/// </summary>
		internal int CacheVersion
		{
			get { return _cacheVersion; }
		}

		/// <summary>
		/// Returns the cell elements sorted for report output. Outside a report control nothing is
		/// built here and the stored value (null until set) is returned.
		/// </summary>
		public List<Control> CellElementsInReportOrder
		{
			get
			{
                if ( _cellElementsInReportOrder == null &&
					_fieldLayout.DataPresenter.IsReportControl)
                {
                    this.VerifyCache();

                    Control[] elements = new Control[_cellElements.Count];

                    // An empty dictionary yields an empty list; sorting is skipped for fewer than
                    // two elements since there is nothing to order.
                    if (elements.Length != 0)
                    {
                        _cellElements.Values.CopyTo(elements, 0);

						// Vertical logical orientation orders elements by grid column, otherwise
						// by grid row; see ReportElementComparer.
						if (elements.Length > 1)
							CoreUtilities.SortMerge(elements, new ReportElementComparer(_fieldLayout.DataPresenter.CurrentViewInternal.LogicalOrientation == Orientation.Vertical));
                    }

					// Cached until CacheCellElement adds or replaces a cell element.
					_cellElementsInReportOrder = new List<Control>(elements);
                }

				return _cellElementsInReportOrder;
			}
		}

		/// <summary>
		/// Built on first read and kept until the cache version is bumped or the cache released.
		/// </summary>
		internal GridFieldMap CellFieldMap
		{
			get
			{
				if (_cellFieldMap == null)
					_cellFieldMap = this.InitializeCompressedFieldMap(false);

				return _cellFieldMap;
			}
		}

		/// <summary>
		/// Reading either the column or the row items rebuilds both lists and the per-field
		/// definition sizes.
		/// </summary>
		internal IList<GridDefinitionLayoutItem> GridColumnLayoutItems
		{
			get
			{
				if (_colLayoutItems == null)
					this.InitializeGridDefinitionItems();

				return _colLayoutItems;
			}
		}

		/// <summary>
		/// Same lazy build as GridColumnLayoutItems; both read the same initialization.
		/// </summary>
		internal IList<GridDefinitionLayoutItem> GridRowLayoutItems
		{
			get
			{
				if (_rowLayoutItems == null)
					this.InitializeGridDefinitionItems();

				return _rowLayoutItems;
			}
		}

		/// <summary>
		/// True only while InitializeCachedCellArea or ReinitializeCellInfo is running.
		/// </summary>
		internal bool IsInitializingCache
		{
			get { return _isInitializingCache; }
		}

		#region Static Methods

		#region GetIsTemplateRecordPanel


		/// <summary>
		/// Typed accessor for the attached IsTemplateRecordPanel flag.
		/// </summary>
		private static bool GetIsTemplateRecordPanel(DependencyObject d)
		{
			return (bool)d.GetValue(TemplateDataRecordCache.IsTemplateRecordPanelProperty);
		} 

		#endregion //GetIsTemplateRecordPanel	
    
		#region SetIsTemplateRecordPanel


		private static void SetIsTemplateRecordPanel(DependencyObject d, bool value)
		{
			d.SetValue(TemplateDataRecordCache.IsTemplateRecordPanelProperty, value);
		}

        #endregion //SetIsTemplateRecordPanel	

		#region OnIsTemplateRecordPanelChanged
		/// <summary>
		/// Acts only when the flag becomes true. The check is posted to the dispatcher at Send
		/// priority instead of run inline, so it happens after the code currently populating the
		/// cache returns.
		/// </summary>
		private static void OnIsTemplateRecordPanelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (true.Equals(e.NewValue))
			{
				// We need to use the dispatcher to ensure that the panel is verified
				// AFTER we've populated the cached elements
				d.Dispatcher.BeginInvoke(DispatcherPriority.Send,
					new DispatcherOperationCallback(VerifyTemplateCache), d);
			}
		}

		/// <summary>
		/// Finds the nearest RecordPresenter above the panel and asks that presenter's field layout
		/// cache to check the panel. Non-panels and panels with no record presenter or field layout
		/// are ignored; null is returned because the dispatcher callback signature needs a result.
		/// </summary>
		private static object VerifyTemplateCache(object param)
		{
			Panel panel = param as Panel;

			if (panel != null)
			{
				// The search includes the panel itself as the starting point.
				RecordPresenter rp = Utilities.GetAncestorFromType(panel, typeof(RecordPresenter), true) as RecordPresenter;
				FieldLayout fl = rp != null ? rp.FieldLayout : null;

				if (fl != null)
					fl.TemplateDataRecordCache.VerifyTemplateRecordPanel(panel, rp);
			}

			return null;
		}

        #endregion //OnIsTemplateRecordPanelChanged	
    
		#endregion //Static Methods	
        
		#endregion //Internal Properties	

		#region Private Properties

		#region LabelFieldMap

		/// <summary>
		/// Built from header positions on first read and cleared with the cell map.
		/// </summary>
		internal GridFieldMap LabelFieldMap
		{
			get
			{
				if (_labelFieldMap == null)
					_labelFieldMap = this.InitializeCompressedFieldMap(true);

				return _labelFieldMap;
			}
		}

		#endregion //LabelFieldMap	

		#region NonVirtualizedCellFields

		/// <summary>
		/// Verifies first; in PreLoad mode this holds every non-FieldGroup field.
		/// </summary>
		internal List<FieldItem> NonVirtualizedCellFields
		{
			get
			{
				this.VerifyCache();

				return _unVirtualizedCellFields;
			}
		}

		#endregion //NonVirtualizedCellFields

		#region NonVirtualizedFilterCellFields

		/// <summary>
		/// Verifies first; see _unVirtualizedFilterCellFields for how membership is decided.
		/// </summary>
		internal List<FieldItem> NonVirtualizedFilterCellFields
		{
			get
			{
				this.VerifyCache();

				return _unVirtualizedFilterCellFields;
			}
		}

		#endregion //NonVirtualizedFilterCellFields

		#region NonVirtualizedLabelFields

		/// <summary>
		/// Verifies first; with cell presenters it matches the non-virtualized cell decision.
		/// </summary>
		internal List<FieldItem> NonVirtualizedLabelFields
		{
			get
			{
				this.VerifyCache();

				return _unVirtualizedLabelFields;
			}
		}

        #endregion //NonVirtualizedLabelFields	

		#region VirtualizedCellFields

		/// <summary>
		/// Verifies first; always empty in PreLoad mode.
		/// </summary>
		internal List<FieldItem> VirtualizedCellFields
		{
			get
			{
				this.VerifyCache();

				return _virtualizedCellFields;
			}
		}

		#endregion //VirtualizedCellFields

		#region VirtualizedFilterCellFields

		/// <summary>
		/// Verifies first; holds only the second and later virtualized fields sharing a filter key.
		/// </summary>
		internal List<FieldItem> VirtualizedFilterCellFields
		{
			get
			{
				this.VerifyCache();

				return _virtualizedFilterCellFields;
			}
		}

		#endregion //VirtualizedFilterCellFields

		#region VirtualizedLabelFields

		/// <summary>
		/// Verifies first; with cell presenters a label is virtualized exactly when its cell is.
		/// </summary>
		internal List<FieldItem> VirtualizedLabelFields
		{
			get
			{
				this.VerifyCache();

				return _virtualizedLabelFields;
			}
		}

		#endregion //VirtualizedLabelFields

		#region TemplateGridSize

		/// <summary>
		/// Size of the generator's template grid. An alignment layout answers for this layout,
		/// otherwise the grid definition items are built if needed, which also sets this size.
		/// </summary>
		internal Size TemplateGridSize
		{
			get
			{
				var alignment = _fieldLayout.AlignmentFieldLayout;

				// The alignment layout's cache is used as the single source so aligned layouts
				// share one grid size.
				if (alignment != null)
					return alignment.TemplateDataRecordCache.TemplateGridSize;

				// The size is set as a side effect of InitializeGridDefinitionItems, so the row
				// item list doubles as the "already built" flag.
				if (_rowLayoutItems == null)
					this.InitializeGridDefinitionItems();

				return _templateGridSize;
			}
		}

        #endregion //TemplateGridSize	
    
		#endregion //Private Properties	

		#endregion //Properties	

		#region Methods

		#region Internal Methods

		#region BumpCacheVersion

		/// <summary>
		/// Always drops the field maps and the summary field cache. With releaseCache true the
		/// hidden presenters and all lists are discarded; otherwise only the version moves, e.g.
		/// from 3 to 4, and the next VerifyCache rebuilds the field lists while keeping the
		/// presenters.
		/// </summary>
		internal void BumpCacheVersion(bool releaseCache)
		{
			_cellFieldMap = null;
			_labelFieldMap = null;
			_virtualizedSummaryFieldCache.Clear();

			// ReleaseCache increments the version itself, so only the else branch increments here.
			if (releaseCache)
				this.ReleaseCache();
			else
				_cacheVersion++;
		}

		#endregion //BumpCacheVersion	
    
		#region CacheCellElement

		/// <summary>
		/// Stores the control under the field's label or cell element key; an existing entry for
		/// the same key is replaced.
		/// </summary>
		internal void CacheCellElement(FieldItem field, Control control, bool label)
		{
			if (label)
			{
				if (_labelElements == null)
					_labelElements = new Dictionary<LabelElementKey, Control>();

				_labelElements[field.LabelElementKey] = control;
			}
			else
			{
				if (_cellElements == null)
					_cellElements = new Dictionary<CellElementKey, Control>();

				_cellElements[field.CellElementKey] = control;
				// Any change to the cell elements invalidates the report ordering.
				_cellElementsInReportOrder = null;
			}
		}

		#endregion //CacheCellElement	
    
		#region EditorAllowsVirtualization

		/// <summary>
		/// Returns true when no cell element is cached for the field, false when the element has no
		/// CellValuePresenter or editor, and otherwise true only if the editor's extent does not
		/// depend on its value along the given orientation.
		/// </summary>
		internal bool EditorAllowsVirtualization(Field field, Orientation? orientation)
		{
			this.VerifyCache();

			var element = this.GetCellElement(field);

			if (element != null)
			{
				CellValuePresenter presenter;
				if (element is CellValuePresenter)
					presenter = (CellValuePresenter)element;
				else if (element is CellPresenter)
					presenter = ((CellPresenter)element).CellValuePresenter;
				else
					presenter = null;

				// The template is applied so the presenter's Editor exists before it is read.
				if (presenter != null)
					presenter.ApplyTemplate();

				// A null orientation falls back to horizontal for horizontal layouts and vertical
				// otherwise.
				if (presenter != null && presenter.Editor != null)
					return !presenter.Editor.IsExtentBasedOnValue(orientation ?? (_fieldLayout.IsHorizontal ? Orientation.Horizontal : Orientation.Vertical));

				return false;
			}

			// No cached element means nothing contradicts virtualization, so it is allowed.
			return true;
		}

		#endregion //EditorAllowsVirtualization	
    
		#region GetCachedAutoFitHeight

		/// <summary>
		/// Returns the height stored for the record's nesting depth, or null when none was stored
		/// or the stored value is NaN; rcd must not be null.
		/// </summary>
		internal double? GetCachedAutoFitHeight(Record rcd)
		{
			double height = double.NaN;

			if (_autoFitCellAreaHeightCache != null &&
				_autoFitCellAreaHeightCache.TryGetValue(rcd.NestingDepth, out height) &&
				!double.IsNaN(height))
			{
				return height;
			}

			return null;
		}

		#endregion //GetCachedAutoFitHeight	
    
		#region GetCachedAutoFitWidth

		/// <summary>
		/// Width counterpart of GetCachedAutoFitHeight, also keyed by nesting depth.
		/// </summary>
		internal double? GetCachedAutoFitWidth(Record rcd)
		{
			double width = double.NaN;

			if (_autoFitCellAreaWidthCache != null && 
				_autoFitCellAreaWidthCache.TryGetValue(rcd.NestingDepth, out width) &&
				!double.IsNaN(width))
			{
				return width;
			}

			return null;
		}

		#endregion //GetCachedAutoFitWidth	

		#region GetCellCount

		/// <summary>
		/// Verifies this cache (and the alignment cache) first, then reports the placeholder count
		/// of the alignment layout if there is one.
		/// </summary>
		internal int GetCellCount()
		{
			this.VerifyCache();

			var alignment = _fieldLayout.AlignmentFieldLayout;

			if (alignment != null)
				return alignment.TemplateDataRecordCache.GetCellCount();

			// Zero when the cell area could not be built and no placeholders exist.
			return _cellPlaceHolders == null ? 0 : _cellPlaceHolders.Count;
		}

		#endregion //GetCellCount

		#region GetCellElement

		/// <summary>
		/// Convenience overload for the cell (non-label) element.
		/// </summary>
		internal Control GetCellElement(FieldItem field)
		{
			return this.GetCellElement(field, false);
		}

		/// <summary>
		/// Does not verify the cache; it returns null when the requested dictionary was never
		/// created or has no entry for the field's key.
		/// </summary>
		internal Control GetCellElement(FieldItem field, bool label)
		{
			if ((!label && _cellElements == null) ||
				(label && _labelElements == null))
			{
				return null;
			}

			Control element;

			if (label)
				_labelElements.TryGetValue(field.LabelElementKey, out element);
			else
				_cellElements.TryGetValue(field.CellElementKey, out element);

			return element;
		}

		#endregion //GetCellElement	

		#region GetCellPlaceHolder

		/// <summary>
		/// The index must lie in the range of current placeholders; the list indexer throws
		/// otherwise.
		/// </summary>
		internal CellPlaceholder GetCellPlaceHolder(int index)
		{
			this.VerifyCache();

			return _cellPlaceHolders[index];
		}

		#endregion //GetCellPlaceHolder

		#region GetCellValuePresenter

		internal CellValuePresenter GetCellValuePresenter(Field field)
		{
			return this.GetCellValuePresenter(field, false);
		}

		/// <summary>
		/// When createIfNull is set and the field is valid but has no cached element, a placeholder
		/// is added to the template cell panel and measured so it creates its content, and the
		/// lookup runs once more with createIfNull false so it cannot loop.
		/// </summary>
		internal CellValuePresenter GetCellValuePresenter(Field field, bool createIfNull)
		{
			this.VerifyCache();

			FrameworkElement element = this.GetCellElement(field);

			// Requires the template cell panel to exist; without it the method returns null rather
			// than adding anything.
			if (createIfNull && element == null && _lastCellPanel != null && field != null &&
				field.IsValid)
			{
				// Measuring with infinite space is what makes the new placeholder realize and
				// register its cell element.
				var placedholder = this.AddPlaceholder(_lastCellPanel, field, false);
				placedholder.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));

				// A CellPresenter wraps the value presenter, so the result is unwrapped below.
				return this.GetCellValuePresenter(field, false);
			}

			if (element is CellPresenter)
				return ((CellPresenter)element).CellValuePresenter;

			return element as CellValuePresenter;
		}

        #endregion //GetCellValuePresenter	
    
		#region GetLabelPresenter

        /// <summary>
        /// Prefers an element cached as a label; otherwise falls back to the cell element, taking
        /// the LabelPresenter of a CellPresenter or the element itself if it is a ContentControl.
        /// </summary>
        private ContentControl GetLabelPresenter(FieldItem field)
		{
			this.VerifyCache();

			var labelPresenter = this.GetCellElement(field, true) as ContentControl;

			if (labelPresenter != null)
				return labelPresenter;

			// Fields shown through cell presenters have their label inside the cell element rather
			// than in the label dictionary.
			var element = this.GetCellElement(field);

			if (element is CellPresenter)
				return ((CellPresenter)element).LabelPresenter;

			return element as ContentControl;
		}

		#endregion //GetLabelPresenter	
    
		#region GetCellPresenterMargin

		/// <summary>
		/// Returns the cached gap around the field's CellPresenter layout element, or an empty
		/// Thickness for non-Field items, missing entries or no cache.
		/// </summary>
		internal Thickness GetCellPresenterMargin(FieldItem fieldItem)
		{
			var field = fieldItem as Field;

			if (field == null)
				return new Thickness();

			// While the cache is being built the margins dictionary may not exist yet; verifying
			// then would re-enter the build, so a zero Thickness is returned instead.
			if (_cellPresenterMargins == null && 
				_isInitializingCache == false)
				this.VerifyCache();

			Thickness margin;

			if (_cellPresenterMargins == null || 
				_cellPresenterMargins.TryGetValue(field.CellElementKey, out margin) == false)
			{
				margin = new Thickness();
			}

			return margin;
		}

        #endregion //GetCellPresenterMargin	
    
		#region GetCellValuePresenterHeight

		/// <summary>
		/// NaN means no CellValuePresenter is available for the field.
		/// </summary>
		internal double GetCellValuePresenterHeight(FieldItem fieldItem)
		{
			var field = fieldItem as Field;

			if (field == null || false == GetCellValuePresenterDesiredSize(field, out Size desiredSize))
				return double.NaN;

			return desiredSize.Height;
		} 
    
		#endregion //GetCellValuePresenterHeight

		#region GetCellValuePresenterDesiredSize

		/// <summary>
		/// Reports the presenter's last measured DesiredSize without measuring again; on failure
		/// size is Size.Empty.
		/// </summary>
		internal bool GetCellValuePresenterDesiredSize(Field field, out Size size)
		{
			CellValuePresenter cellValuePresenter = this.GetCellValuePresenter(field);

			if (cellValuePresenter != null)
			{
				size = cellValuePresenter.DesiredSize;
				return true;
			}

			size = Size.Empty;
			return false;
		} 
    
		#endregion //GetCellValuePresenterDesiredSize	
    
		#region GetDefaultCellWidth

		/// <summary>
		/// Returns the preset absolute column width for the field when one exists, otherwise the
		/// extent passed in. For example, a field in a single 120-pixel absolute column yields 120
		/// whatever extent is given.
		/// </summary>
		internal double GetDefaultCellWidth(FieldItem field, double extent)
		{
			// make sure the grid definition sizes have been initialized
			if (_gridDefinitionSizes == null)
				this.InitializeGridDefinitionItems();

			Size size;

			// NaN width means only the row had a preset size, so the caller's extent is kept.
			if (_gridDefinitionSizes.TryGetValue(field, out size) && !double.IsNaN(size.Width))
				extent = size.Width;

			return extent;
		}

		#endregion //GetDefaultCellWidth	

		#region GetField

		/// <summary>
		/// Throws when the index is outside the placeholder list, as GetCellPlaceHolder does.
		/// </summary>
		internal FieldItem GetField(int index)
		{
			return this.GetCellPlaceHolder(index).Field;
		}

		#endregion //GetField

		#region GetFieldIndex

		/// <summary>
		/// After verification, fields outside the layout carry -1, as set by ReleaseCache and
		/// VerifyCellPanel.
		/// </summary>
		internal int GetFieldIndex(FieldItem field)
		{
			this.VerifyCache();

			return field.TemplateCellIndex;
		}

		#endregion //GetFieldIndex

		#region GetFilterFieldToMeasure

		/// <summary>
		/// Returns the field whose filter cell is realized for the given field's filter key, or
		/// null when no field was mapped for that key.
		/// </summary>
		internal FieldItem GetFilterFieldToMeasure(FieldItem field)
		{
			this.VerifyCache();

			FieldItem fieldToMeasure;
			_filterCellFieldMap.TryGetValue(field.FilterCellElementKey, out fieldToMeasure);
			return fieldToMeasure;
		}

        #endregion //GetFilterFieldToMeasure	
    
		#region GetLabelPresenterHeight

        /// <summary>
        /// NaN means no label presenter could be found for the field.
        /// </summary>
        internal double GetLabelPresenterHeight(FieldItem field)
		{
			Size size;

            if (GetLabelPresenterDesiredSize(field, out size))
                return size.Height;

			return double.NaN;
        } 

		#endregion //GetLabelPresenterHeight

		#region GetLabelPresenterDesiredSize

        /// <summary>
        /// Measures the label with unlimited space when its measure is stale, so DesiredSize is
        /// current before it is read.
        /// </summary>
        private bool GetLabelPresenterDesiredSize(FieldItem field, out Size size)
		{
            if (field != null)
            {
                ContentControl labelPresenter = this.GetLabelPresenter(field);

                if (labelPresenter != null)
                {
					// Unlimited space gives the label's natural size rather than one constrained
					// by a parent.
					if (!labelPresenter.IsMeasureValid)
						labelPresenter.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));

                    size = labelPresenter.DesiredSize;
                    return true;
                }
            }

			size = Size.Empty;
			return false;
		}

		#endregion //GetLabelPresenterDesiredSize

		#region GetLabelPresenterWidth

		/// <summary>
		/// Uses the placeholder (label panel first) with a matching field, measures its child if
		/// needed and returns the label presenter's desired width, or NaN when nothing is found.
		/// </summary>
		internal double GetLabelPresenterWidth(FieldItem field)
		{
			var placeholder = this.GetPlaceHolder(field, true, true);

			if (placeholder != null)
			{
				// The placeholder may not have been measured yet so do it now
				var child = placeholder.ChildCellElement;
				// Templates are applied down the whole subtree first so the label presenter exists
				// when the child is measured.
				if ( child.IsMeasureValid == false )
				{
					VirtualizingDataRecordCellPanel.ApplyTemplateRecursively(child);
					child.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
				}

				var labelPresenter = AutoSizeFieldHelper.GetCellElement(child, true) as LabelPresenter;

				if (labelPresenter != null)
					return labelPresenter.DesiredSize.Width;
			}

			return double.NaN;
		}

		#endregion //GetLabelPresenterWidth	
    
		#region GetNestedContentChrome

		/// <summary>
		/// Returns the gap between a record's nested content site and the items it displays, cached
		/// per record type. Other record types return 0. For a vertical layout with a 500-wide site
		/// whose items presenter spans X 20 to 490, near is 20 and far is 10.
		/// </summary>
		internal double GetNestedContentChrome(Record record, bool near)
		{
			double chrome = double.NaN;

			if (record is DataRecord)
				chrome = near ? _nearOffsetDataRecordChrome : _farOffsetDataRecordChrome;
			else if (record is GroupByRecord)
				chrome = near ? _nearOffsetGroupByChrome : _farOffsetGroupByChrome;
			else if (record is ExpandableFieldRecord)
				chrome = near ? _nearOffsetExpandableFieldChrome : _farOffsetExpandableFieldChrome;
			else
				return 0.0;

			// A cached value is returned without touching the visual tree.
			if (!double.IsNaN(chrome))
				return chrome;

			// Without a realized presenter or nested content there is nothing to measure, so 0 is
			// returned and nothing is cached.
			RecordPresenter recordPresenter = record.AssociatedRecordPresenter;
			if (recordPresenter == null || recordPresenter.NestedContent == null)
				return 0.0;

			FrameworkElement nestedContentSite = recordPresenter.GetNestedContentSite();

			double nearOffset = 0.0;
			double farOffset = 0.0;

			if (nestedContentSite != null)
			{
				// If the NestedContent is a RecordListControl...
				RecordListControl recordListControl = recordPresenter.NestedContent as RecordListControl;

				// check if it contains ItemsPresenter, to do an adjustment based off of its position
				ItemsPresenter itemsPresenter = recordListControl == null ? null : Utilities.GetDescendantFromType(recordListControl, typeof(ItemsPresenter), true) as ItemsPresenter;
				// Offsets are measured and cached only when both elements are arranged; otherwise
				// 0 is returned and the next call tries again.
				if (itemsPresenter != null &&
					itemsPresenter.IsArrangeValid &&
					nestedContentSite.IsArrangeValid)
				{
					Size itemsPresenterSize = itemsPresenter.DesiredSize;
					Size nestedContentSiteSize = nestedContentSite.DesiredSize;

					// Both corners of the items presenter are translated into the nested content
					// site's coordinates.
					Point ipStartPoint = itemsPresenter.TranslatePoint(new Point(), nestedContentSite);
					Point ipEndPoint = itemsPresenter.TranslatePoint(
						new Point(itemsPresenterSize.Width, itemsPresenterSize.Height), nestedContentSite);

					var transform = nestedContentSite.RenderTransform;
					// The site's render transform is applied to the points, since a transform on
					// the site itself is not part of TranslatePoint into that site.
					if (transform != Transform.Identity && transform != null)
					{
						ipStartPoint = transform.Transform(ipStartPoint);
						ipEndPoint = transform.Transform(ipEndPoint);
					}

					// Horizontal layouts stack along Y, so the offsets come from Y coordinates and
					// the height.
					if (_fieldLayout.IsHorizontal)
					{
						nearOffset = ipStartPoint.Y;
						farOffset = nestedContentSiteSize.Height - ipEndPoint.Y;
					}
					else
					{
						nearOffset = ipStartPoint.X;
						farOffset = nestedContentSiteSize.Width - ipEndPoint.X;
					}

					// Near-zero values from floating point rounding are snapped to exact zero.
					if (GridUtilities.AreClose(0, nearOffset))
						nearOffset = 0.0;
					if (GridUtilities.AreClose(0, farOffset))
						farOffset = 0.0;

					// Anything that is not a DataRecord or GroupByRecord here is an
					// ExpandableFieldRecord, given the type checks at the top.
					if (record is DataRecord)
					{
						_nearOffsetDataRecordChrome = nearOffset;
						_farOffsetDataRecordChrome = farOffset;
					}
					else if (record is GroupByRecord)
					{
						_nearOffsetGroupByChrome = nearOffset;
						_farOffsetGroupByChrome = farOffset;
					}
					else
					{
						_nearOffsetExpandableFieldChrome = nearOffset;
						_farOffsetExpandableFieldChrome = farOffset;
					}

					// Bumps the record indent version so indent-dependent layout picks up the new
					// chrome size.
					_fieldLayout.BumpRecordIndentVersion();
				}
			}

			// On the measuring path the value just computed is returned, cached or not.
			if (near)
				return nearOffset;
			else
				return farOffset;
		}

		#endregion //GetNestedContentChrome	
    
		#region GetPlaceHolder

		/// <summary>
		/// Builds the cell area if needed (without a version check), then looks in the label panel
		/// for labels and falls back to the cell placeholder at the field's TemplateCellIndex. With
		/// requireMatchingField, a placeholder showing another field's control is told to create
		/// its own.
		/// </summary>
		internal CellPlaceholder GetPlaceHolder(FieldItem f, bool label, bool requireMatchingField)
		{
			if (_lastCellArea == null)
				this.InitializeCachedCellArea();

			CellPlaceholder placeholder = null;

			if (label && _lastLabelPanel != null)
				placeholder = GetPlacedholder(_lastLabelPanel, f);

			// Fields not in the template have a TemplateCellIndex of -1 and fail this range check.
			if (placeholder == null && _cellPlaceHolders != null && f.TemplateCellIndex >= 0 && f.TemplateCellIndex < _cellPlaceHolders.Count)
				placeholder = _cellPlaceHolders[f.TemplateCellIndex];

			// if we have a placeholder and it has a control then we need to 
			// verify that this is the one corresponsing to the cell
			if (placeholder != null && placeholder.ChildCellElement != null)
			{
				// Fields sharing an element key can share one control; EnsureHasOwnControl gives
				// this placeholder a control for the requested field.
				if (requireMatchingField &&
					f != GridUtilities.GetFieldFromControl(placeholder.ChildCellElement))
					placeholder.EnsureHasOwnControl();
			}

			return placeholder;
		}

		/// <summary>
		/// Linear scan of the panel's visual children for the placeholder bound to the field; null
		/// when there is none.
		/// </summary>
		private static CellPlaceholder GetPlacedholder(Panel parent, FieldItem field)
		{
			int count = VisualTreeHelper.GetChildrenCount(parent);

			for (int i = 0; i < count; i++)
			{
				CellPlaceholder child = VisualTreeHelper.GetChild(parent, i) as CellPlaceholder;

				if (child != null &&
					child.Field == field)
				{
					return child;
				}

			}

			return null;
		}

		#endregion //GetPlaceHolder	
    
		#region GetVirtPanelOffset

		/// <summary>
		/// Sums the requested sides of the cell panel's offset within the content site; for example
		/// near 4 and far 6 with both flags set gives 10, and no flags gives 0.
		/// </summary>
		internal double GetVirtPanelOffset(bool near, bool far)
		{
			this.VerifyCache();

			double offset = 0;

			if (near)
				offset += _nearOffsetVirtualizingPanel;

			if (far)
				offset += _farOffsetVirtualizingPanel;

			return offset;
		}

		#endregion //GetVirtPanelOffset

		#region GetVirtPanelOffsetToRecordPresenter

		/// <summary>
		/// Same as GetVirtPanelOffset but measured against the whole record presenter.
		/// </summary>
		internal double GetVirtPanelOffsetToRecordPresenter(bool near, bool far)
		{
			this.VerifyCache();

			double offset = 0;

			if (near)
				offset += _nearOffsetVirtualizingPanelToRP;

			if (far)
				offset += _farOffsetVirtualizingPanelToRP;

			return offset;
		}

		#endregion //GetVirtPanelOffsetToRecordPresenter

		#region GetVirtualizedSummaryFields

		/// <summary>
		/// Splits a summary record's fields into virtualized and non-virtualized lists, cached per
		/// SummaryDisplayAreaContext until the combined version number changes.
		/// </summary>
		internal void GetVirtualizedSummaryFields(SummaryRecord record, out IList<FieldItem> virtualizedFields, out IList<FieldItem> nonVirtualizedFields)
		{
			this.VerifyCache();
			// Adds the summaries, fields, layout item and cache versions; any change that alters
			// this sum clears every cached split.
			var newVersionNumber = _fieldLayout.SummaryDefinitions.SummariesVersion + _fieldLayout.Fields.Version + _fieldLayout.LayoutItemVersion + _cacheVersion;
			if (_verifiedSummaryFieldsVersion != newVersionNumber)
			{
				_verifiedSummaryFieldsVersion = newVersionNumber;
				_virtualizedSummaryFieldCache.Clear();
			}

			Tuple<IList<FieldItem>, IList<FieldItem>> cachedList;
			// Records with the same display area context share one pair of lists, so callers must
			// not change the returned lists.
			if (!_virtualizedSummaryFieldCache.TryGetValue(record.SummaryDisplayAreaContext, out cachedList))
			{
				TemplateDataRecordCache.CreateVirtualizedSummaryFieldList(record, out virtualizedFields, out nonVirtualizedFields);
				_virtualizedSummaryFieldCache[record.SummaryDisplayAreaContext] = cachedList = Tuple.Create(virtualizedFields, nonVirtualizedFields);
			}
			else
			{
				virtualizedFields = cachedList.Item1;
				nonVirtualizedFields = cachedList.Item2;
			}
		}

		#endregion //GetVirtualizedSummaryFields	
    
		#region GetRecordOffset

		/// <summary>
		/// Returns the near or far offset of a record's content inside its presenter. Null gives 0;
		/// DataRecord, SummaryRecord and unknown types use the template data record offsets;
		/// GroupBy and ExpandableField records use their own cached offsets or measure them from
		/// the record's presenter.
		/// </summary>
		internal double GetRecordOffset(Record record, bool near)
		{
			if (record == null)
				return 0;

			this.VerifyCache();

			double offset;

			if (near)
				offset = _nearOffsetDataRecord;
			else
				offset = _farOffsetDataRecord;

			// Summary records share the data record offsets.
			if ((record is DataRecord) || (record is SummaryRecord))
				return offset;

			// Falls through to the measuring code below when the group-by offsets are still NaN.
			if (record is GroupByRecord)
			{
				if (!double.IsNaN(_nearOffsetGroupByRecord))
				{
					if (near)
						return _nearOffsetGroupByRecord;
					else
						return _farOffsetGroupByRecord;
				}
			}
			else if (record is ExpandableFieldRecord)
			{
				// As with group-by records, an unmeasured ExpandableField offset falls through to
				// be measured from the presenter.
				if (!double.IsNaN(_nearOffsetExpandableFieldRecord))
				{
					if (near)
						return _nearOffsetExpandableFieldRecord;
					else
						return _farOffsetExpandableFieldRecord;
				}
			}
			else
				return offset;

			// Cache the record offsets
			RecordPresenter recordPresenter = record.AssociatedRecordPresenter;

			// An unarranged presenter cannot give reliable positions, so the data record offset is
			// returned instead.
			if (recordPresenter == null ||
				!recordPresenter.IsInitialized ||
				!recordPresenter.IsArrangeValid)
			{
				return offset;
			}

			// From here the result is 0 unless measurement finds a non-zero offset.
			offset = 0;


			if (GetRecordOffset(recordPresenter, out double nearOffset, out double farOffset))
			{
				// Zero offsets are not cached, so later calls measure again until a non-zero
				// result appears.
				if (nearOffset != 0 ||
					farOffset != 0)
				{
					if (record is GroupByRecord)
					{
						_nearOffsetGroupByRecord = nearOffset;
						_farOffsetGroupByRecord = farOffset;
					}
					else
					{
						_nearOffsetExpandableFieldRecord = nearOffset;
						_farOffsetExpandableFieldRecord = farOffset;
					}

					_fieldLayout.BumpRecordIndentVersion();

					// step in the offset for this level / DataRecord
					offset += near ? nearOffset : farOffset;
				}
			}

			return offset;
		} 

		/// <summary>
		/// Measures where the content site (or, for a group-by presenter, the nested content site)
		/// sits inside the presenter. Returns false with NaN outputs when the presenter, its
		/// content site or its field layout is missing.
		/// </summary>
		private static bool GetRecordOffset(RecordPresenter rp, out double nearOffset, out double farOffset)
		{
			nearOffset = Double.NaN;
			farOffset = Double.NaN;
			FrameworkElement recordContentSite = rp == null ? null : rp.GetRecordContentSite();
			
			// Without a content site there is nothing to position, so the NaN outputs are left in
			// place.
			if (recordContentSite == null)
				return false;

			FieldLayout fl = rp.FieldLayout;

			if (fl == null)
				return false;

			Size recordContentSiteSize = recordContentSite.DesiredSize;
			Size recordNestedContentSize;

			FrameworkElement site = rp.GetNestedContentSite();

			if (site != null)
			{
				recordNestedContentSize = site.DesiredSize;
			}
			else
			{
				recordNestedContentSize = Size.Empty;
			}

            //  For a grouped data presenter, we should use the nested content site
            //  to calculate the offset if it's a GroupByRecordPresenter.
            Point point1;
            Point p2;
            // Group-by presenters are measured from their nested content site; the far corner uses
            // the larger of the content and nested sizes in each dimension.
            if (site != null && rp is GroupByRecordPresenter)
            {
                point1 = site.TranslatePoint(new Point(), rp);
                p2 = site.TranslatePoint(new Point(Math.Max(recordContentSiteSize.Width, recordNestedContentSize.Width), Math.Max(recordContentSiteSize.Height, recordNestedContentSize.Height)), rp);
            }
            else
            {
                point1 = recordContentSite.TranslatePoint(new Point(), rp);
                p2 = recordContentSite.TranslatePoint(new Point(Math.Max(recordContentSiteSize.Width, recordNestedContentSize.Width), Math.Max(recordContentSiteSize.Height, recordNestedContentSize.Height)), rp);
            }

			// Example for a horizontal layout: site at Y 5, larger height 40, presenter desired
			// height 50 gives near 5 and far 5.
			if (fl.IsHorizontal)
			{
                nearOffset = point1.Y;
				farOffset = rp.DesiredSize.Height - p2.Y;

				if (GridUtilities.AreClose(farOffset, 0.0))
					farOffset = 0.0;

				// When either offset is non-zero the presenter's top and bottom margins are added
				// to near; in the example margins of 2 and 3 make near 10. Vertical layouts get no
				// margin adjustment.
				if (nearOffset != 0 ||
					farOffset != 0)
				{
					// if the offsets don't converge to 0 we need to account for any margins
					Thickness margin = rp.Margin;

					nearOffset += margin.Top + margin.Bottom;
				}
			}
			else
			{
                nearOffset = point1.X;
				farOffset = rp.DesiredSize.Width - p2.X;

				if (GridUtilities.AreClose(farOffset, 0.0))
					farOffset = 0.0;
			}
			return true;
		}

		#endregion //GetRecordOffset	
    
		#region GetRecordSelectorNumberSize

		/// <summary>
		/// Returns the record selector number size for the record's data-record nesting depth,
		/// falling back to the largest size seen when the layout is a tree view, the record is null
		/// or that depth has no entry.
		/// </summary>
		internal Size GetRecordSelectorNumberSize(Record rcd)
		{
			var alignment = _fieldLayout.AlignmentFieldLayout;

			if (alignment != null)
				return alignment.TemplateDataRecordCache.GetRecordSelectorNumberSize(rcd);

			if (_fieldLayout.IsTreeView == false &&
				rcd != null && 
				_levelRecordNumberSizes != null)
			{
				// Depth counts only data record levels, so group-by levels do not add entries.
				int indentIndex = rcd.NestingDepthOfDataRcds;

				if (indentIndex < _levelRecordNumberSizes.Count)
					return _levelRecordNumberSizes[indentIndex];
			}

			// Also returned before any size was recorded, in which case it is an empty Size.
			return _largestRecordNumberSize;
		} 

		#endregion //GetRecordSelectorNumberSize	
    
		#region GetReportLayoutInfoForRecord



		/// <summary>
		/// Returns the ReportLayoutInfo for a record's indent, or null (clearing both report
		/// caches) unless this is a report control with a report view, section and panel, no
		/// auto-fit, no Scale horizontal pagination and a span strategy other than Continue.
		/// </summary>
		internal ReportLayoutInfo GetReportLayoutInfoForRecord(Record record, double? recordOffset)
		{
			DataPresenterReportControl dataPresenter = _fieldLayout.DataPresenter as DataPresenterReportControl;
            ReportViewBase reportView = null;
            ReportSection section = null;

            if (dataPresenter != null)
            {
                reportView = dataPresenter.CurrentViewInternal as ReportViewBase;
                section = dataPresenter.Section;
            }

			// Any failing condition also throws away earlier report layout data, so it is rebuilt
			// if the conditions later hold.
			if (dataPresenter == null ||
                reportView == null ||
                section == null ||
				 dataPresenter.CurrentPanel == null ||
				_fieldLayout.IsAutoFit ||
				 section.Report.ReportSettings.HorizontalPaginationMode == HorizontalPaginationMode.Scale ||
                 reportView.CellPageSpanStrategy == CellPageSpanStrategy.Continue)
			{
				_reportLayoutInfos = null;
				_reportLayoutNestingDepthOffsetCache = null;
				return null;
			}

			double paneExtent;
			CellPageSpanStrategy strategy = reportView.CellPageSpanStrategy;
			bool isHorz = _fieldLayout.IsHorizontal;

			if (isHorz)
				paneExtent = dataPresenter.CurrentPanel.ActualHeight;
			else
				paneExtent = dataPresenter.CurrentPanel.ActualWidth;

			// The pane extent is height for horizontal layouts and width otherwise; a change in
			// it, the orientation or the strategy invalidates all cached infos.
			if (paneExtent != _lastPanelExtent ||
                isHorz != _lastIsHorizontal ||
                strategy != _lastCellPageSpanStrategy)
			{
				_lastPanelExtent = paneExtent;
                _lastIsHorizontal = isHorz;
                _lastCellPageSpanStrategy = strategy;
				_reportLayoutInfos = null;
				_reportLayoutNestingDepthOffsetCache = null;

			}

			double indentOffset;
			bool isTreeView = _fieldLayout.IsTreeView;

			// Tree views treat every record as depth 0, so all records share one indent.
			int nestingDepth = isTreeView ? 0 : record != null ? record.NestingDepth : 0;

			// use the record offset passed in if there is one, otherwise use the cached
			// offset for this nesting depth or calculate it from the level indentation
			if (recordOffset.HasValue)
			{
				indentOffset = recordOffset.Value;

				// Remembered for later depth-based estimates on this thread.
				if (nestingDepth == 0)
					s_lastZeroIndentOffset = indentOffset;
			}
			else if (nestingDepth > 0 &&
				false == isTreeView && 
				_reportLayoutNestingDepthOffsetCache != null && 
				_reportLayoutNestingDepthOffsetCache.ContainsKey(nestingDepth))
			{
				// Only depths above 0 use this cache; depth 0 without an explicit offset always
				// recomputes from the remembered zero offset.
				indentOffset = _reportLayoutNestingDepthOffsetCache[nestingDepth];
			}
			else
			{
				double levelIndentation;

				if (reportView is TabularReportView)
					levelIndentation = ((TabularReportView)reportView).LevelIndentation;
				else
					levelIndentation = 10d;

				// For example depth 2 with LevelIndentation 15 and a remembered zero offset of 20
				// gives 50; views other than TabularReportView use 10 per level.
				indentOffset = (double)nestingDepth * levelIndentation + TemplateDataRecordCache.s_lastZeroIndentOffset;
			}

			ReportLayoutInfo info = null;
			// A fresh dictionary has nothing to look up, so the lookup is skipped on creation.
			if (_reportLayoutInfos == null)
				_reportLayoutInfos = new Dictionary<double, ReportLayoutInfo>();
			else
				_reportLayoutInfos.TryGetValue(indentOffset, out info);

			if (info == null)
			{
				info = new ReportLayoutInfo(indentOffset, paneExtent, _fieldLayout);
				_reportLayoutInfos[indentOffset] = info;
			}

			if (_reportLayoutNestingDepthOffsetCache == null)
				_reportLayoutNestingDepthOffsetCache = new Dictionary<int, double>();

			// cache the offset for this nesting depth
			_reportLayoutNestingDepthOffsetCache[nestingDepth] = indentOffset;

			return info;
		}

		#endregion //GetReportLayoutInfoForRecord	
    
		#region IsTemplateRecordPresenter

		/// <summary>
		/// True only for the hidden template data record presenter held by this cache.
		/// </summary>
		internal bool IsTemplateRecordPresenter(DataRecordPresenter rp)
		{
			return (rp != null && rp == _lastRecordPresenter);
		}

		#endregion //IsTemplateRecordPresenter	
    
		#region OnAutoSizeCalculate
		/// <summary>
		/// Only the first call on this instance has any effect; in a report control it discards the
		/// cached ReportLayoutInfo objects.
		/// </summary>
		internal void OnAutoSizeCalculate()
		{
			if (!_wasOnAutoSizeCalculateCalled)
			{
				_wasOnAutoSizeCalculateCalled = true;

				// Clear out the cache of ReportLayoutInfo encapsulating the extents of each run of cells
				// since the layout info could change once the fields have been auto-sized.
				DataPresenterBase dp = _fieldLayout.DataPresenter;
				if (dp != null && dp.IsReportControl)
					_reportLayoutInfos = null; 
			}
			
		}
		#endregion //OnAutoSizeCalculate

		#region OnFieldLayoutRemoved

		/// <summary>
		/// Detaches both hidden presenters from the DataPresenter's logical children; the cached
		/// references and lists are kept.
		/// </summary>
		internal void OnFieldLayoutRemoved()
		{
			DataPresenterBase dp = _fieldLayout.DataPresenter;
			if (dp != null)
			{
				if (_lastRecordPresenter != null)
					dp.InternalRemoveLogicalChild(_lastRecordPresenter);
				if (_lastGroupByPresenter != null)
					dp.InternalRemoveLogicalChild(_lastGroupByPresenter);
			}
		}

		#endregion //OnFieldLayoutRemoved	
    
		#region OnRecordSelectorNumberMeasure

		/// <summary>
		/// Grows the largest size and the size for the record's data-record depth to cover
		/// desiredSize, returns whether anything grew and, if so, requests an async record selector
		/// size version bump. An alignment layout records the size itself and this layout bumps too
		/// when it reports growth.
		/// </summary>
		internal bool OnRecordSelectorNumberMeasure(Record rcd, Size desiredSize)
		{
			bool needsUpdate = false;

			try
			{
                var alignment = _fieldLayout.AlignmentFieldLayout;

                if (alignment != null)
                {
                    needsUpdate = alignment.TemplateDataRecordCache.OnRecordSelectorNumberMeasure(rcd, desiredSize);
                    return needsUpdate;
                }

				Size size;
				size = new Size();
				size.Width = Math.Max(_largestRecordNumberSize.Width, desiredSize.Width);
				size.Height = Math.Max(_largestRecordNumberSize.Height, desiredSize.Height);

				// Each dimension grows independently; for example largest (10,12) and desired
				// (14,11) become (14,12).
				if (size != _largestRecordNumberSize)
				{
					needsUpdate = true;
					_largestRecordNumberSize = size;
				}

				// A null record updates only the largest size; the result is false, though the
				// finally block still requests the bump if the largest size grew.
				if (rcd == null)
					return false;

				int indentIndex = rcd.NestingDepthOfDataRcds;

				if (_levelRecordNumberSizes == null)
					_levelRecordNumberSizes = new List<Size>();

				// Missing levels are filled with desiredSize; for a list of 1 entry and depth 3,
				// entries for depths 1 to 3 are added.
				while (_levelRecordNumberSizes.Count <= indentIndex)
					_levelRecordNumberSizes.Add(desiredSize);

				size = _levelRecordNumberSizes[indentIndex];
				size.Width = Math.Max(size.Width, desiredSize.Width);
				size.Height = Math.Max(size.Height, desiredSize.Height);

				if (size != _levelRecordNumberSizes[indentIndex])
				{
					needsUpdate = true;
					_levelRecordNumberSizes[indentIndex] = size;
				}
            }
			finally
			{
				// Runs on every exit path, including the alignment early return, so any growth
				// triggers the async version bump.
				if (needsUpdate)
					_fieldLayout.BumpRecordSelectorNumberSizeVersionAsync();
			}

			return needsUpdate;
		} 

		#endregion //OnRecordSelectorNumberMeasure	
    
		#region OnTemplateRecordTemplateChanged

		/// <summary>
		/// Ignored during cache initialization; a template change on the hidden group-by presenter
		/// releases the whole cache and bumps the layout item version so layout reruns.
		/// </summary>
		internal void OnTemplateRecordTemplateChanged(FrameworkElement fe)
		{
			if (this.IsInitializingCache)
				return;

			bool releaseCache = false;

			if (fe == _lastGroupByPresenter)
				releaseCache = true;

			if (releaseCache)
			{
				this.ReleaseCache();
				_fieldLayout.BumpLayoutItemVersion();
			}
		}

		#endregion //OnTemplateRecordTemplateChanged	
    
		#region ReleaseCache

		/// <summary>
		/// Discards the hidden presenters and everything measured from them. Auto-fit extents,
		/// report caches, record number sizes, virtualizing panel offsets and data record offsets
		/// are kept.
		/// </summary>
		internal void ReleaseCache()
		{
			// A cache that was never built has nothing to release, and the version is left
			// unchanged.
			if (_lastRecordPresenter != null)
			{
				_cellFieldMap = null;
				_labelFieldMap = null;
				_cacheVersion++;

				DataPresenterBase dp = _fieldLayout.DataPresenter;

				if (dp != null)
				{
					// Both presenters are removed from the logical tree before the references are
					// cleared.
					dp.InternalRemoveLogicalChild(_lastRecordPresenter);
					dp.InternalRemoveLogicalChild(_lastGroupByPresenter);
				}

				DataRecordPresenter rp = _lastRecordPresenter;
				GroupByRecordPresenter grp = _lastGroupByPresenter;

				_lastRecordPresenter = null;
				_lastCellArea = null;
				_cellPlaceHolders = null;
				_lastCellPanel = null;
				_lastGroupByPresenter = null;
				_cellElements = null;
				_labelElements = null;

				_virtualizedCellFields = null;
				_unVirtualizedCellFields = null;
				_virtualizedSummaryFieldCache.Clear();

				_virtualizedFilterCellFields = null;
				_unVirtualizedFilterCellFields = null;
				_filterCellFieldMap = null;

				_rowLayoutItems = null;
				_colLayoutItems = null;
				_gridDefinitionSizes = null;
				_templateGridSize = NaNSize;

				_virtualizedLabelFields = null;
				_unVirtualizedLabelFields = null;

				_allFields = null;

				_cellPresenterMargins = null;
				_lastCellPanel = null;
				_lastLabelPanel = null;

				_nearOffsetGroupByRecord = double.NaN;
				_nearOffsetExpandableFieldRecord = double.NaN;
				_farOffsetGroupByRecord = double.NaN;
				_farOffsetExpandableFieldRecord = double.NaN;

				_nearOffsetGroupByChrome = double.NaN;
				_nearOffsetExpandableFieldChrome = double.NaN;
				_nearOffsetDataRecordChrome = double.NaN;
				_farOffsetDataRecordChrome = double.NaN;
				_farOffsetGroupByChrome = double.NaN;
				_farOffsetExpandableFieldChrome = double.NaN;

				// Every field in the collection loses its template index, so GetFieldIndex reports
				// -1 until a rebuild reassigns it.
				foreach (FieldItem field in _fieldLayout.Fields)
					field.TemplateCellIndex = -1;

				// Clearing DataContext detaches the released presenters from the template records.
				if (rp != null)
					rp.ClearValue(DataRecordPresenter.DataContextProperty);

				if (grp != null)
					grp.ClearValue(DataRecordPresenter.DataContextProperty);
			}
		}

		#endregion //ReleaseCache	
    
		#region SetCachedAutoFitHeight

		/// <summary>
		/// Stores the height for the record's nesting depth, replacing any earlier value; rcd must
		/// not be null.
		/// </summary>
		internal void SetCachedAutoFitHeight(Record rcd, double height)
		{
			if (_autoFitCellAreaHeightCache == null)
				_autoFitCellAreaHeightCache = new Dictionary<int, double>();

			_autoFitCellAreaHeightCache[rcd.NestingDepth] = height;
		}

		#endregion //SetCachedAutoFitHeight	
    
		#region SetCachedAutoFitWidth

		internal void SetCachedAutoFitWidth(Record rcd, double width)
		{
			if (_autoFitCellAreaWidthCache == null)
				_autoFitCellAreaWidthCache = new Dictionary<int, double>();

			_autoFitCellAreaWidthCache[rcd.NestingDepth] = width;
		}

		#endregion //SetCachedAutoFitWidth	
    
		#region Verify

		/// <summary>
		/// Public entry point that forces verification without reading any cached value.
		/// </summary>
		internal void Verify()
		{
			this.VerifyCache();
		}

		#endregion //Verify

		#endregion //Internal Methods

		#region Private Methods

		#region AddPlaceholder

		/// <summary>
		/// Creates a placeholder marked as label or cell for the field and adds it to the panel.
		/// Properties are set and the child added between BeginInit and EndInit so the placeholder
		/// initializes with them already in place.
		/// </summary>
		private CellPlaceholder AddPlaceholder(Panel placeholderPanel, FieldItem field, bool isLabel)
		{
			bool isCardView = _fieldLayout.CellPresentation == CellPresentation.CardView;
			bool isUseCellPresenters = isCardView && _fieldLayout.UseCellPresenters;
			var placeholder = new CellPlaceholder(isUseCellPresenters);

			// The constructor flag is true only for card view layouts that also use cell
			// presenters.
			placeholder.BeginInit();
			placeholder.SetValue(CellPlaceholder.IsLabelProperty, isLabel);
			placeholder.SetValue(CellPlaceholder.FieldProperty, field);
			placeholderPanel.Children.Add(placeholder);
			placeholder.EndInit();

			return placeholder;
		}

		#endregion //AddPlaceholder

		#region CreateVirtualizedSummaryFieldList
		/// <summary>
		/// Counts summary results per position field and splits the fields. With no DataPresenter
		/// or PreLoad mode all are non-virtualized; otherwise, within each ActualPosition.Row, the
		/// field with the most results stays non-virtualized and the rest are virtualized.
		/// </summary>
		private static void CreateVirtualizedSummaryFieldList(SummaryRecord record,
			out IList<FieldItem> virtualizedFields, out IList<FieldItem> nonVirtualizedFields)
		{
			// Only visible, in-layout fields with a template cell index are counted.
			Dictionary<FieldItem, int> occurrenceCounts = new Dictionary<FieldItem, int>();

			foreach (var result in record.SummaryResults)
			{
				var field = result.PositionFieldResolved;
				// Fields with a negative TemplateCellIndex are not in the template, so their
				// summaries are skipped.
				if (field != null && field.VisibilityResolved != Visibility.Collapsed && field.TemplateCellIndex >= 0 && field.IsInLayout)
				{
					int existingCount;
					occurrenceCounts.TryGetValue(field, out existingCount);
					occurrenceCounts[field] = existingCount + 1;
				}
			}

			var dp = record.DataPresenter;

			var comparer = CoreUtilities.CreateComparer<FieldItem>((f1, f2) =>
															f1.IndexForCompare.CompareTo(f2.IndexForCompare));

			// In PreLoad mode every summary field is realized, so the virtualized list is empty.
			if (dp == null || dp.SummaryCellContainerGenerationMode == CellContainerGenerationMode.PreLoad)
			{
				FieldItem[] unvirtualized = new FieldItem[occurrenceCounts.Count], virtualized = new FieldItem[0];

				occurrenceCounts.Keys.CopyTo(unvirtualized, 0);

				Array.Sort<FieldItem>(virtualized, comparer);
				Array.Sort<FieldItem>(unvirtualized, comparer);

				virtualizedFields = virtualized;
				nonVirtualizedFields = unvirtualized;
				return;
			}

			// Index is the row of each field's ActualPosition; empty lists are added for rows with
			// no summary fields.
			var columnsList = new List<List<KeyValuePair<FieldItem, int>>>();

			foreach (var keyValuePair in occurrenceCounts)
			{
				FieldItem field = keyValuePair.Key;
				FieldPosition position = field.ActualPosition;
				while (columnsList.Count <= position.Row)
				{
					columnsList.Add(new List<KeyValuePair<FieldItem, int>>());
				}

				columnsList[position.Row].Add(keyValuePair);
			}

			// Sorts by result count, highest first, then by IndexForCompare; for row 0 with A (2
			// results) and B (1 result), A stays non-virtualized and B is virtualized.
			IComparer<KeyValuePair<FieldItem, int>> maxPartsComparer = CoreUtilities.CreateComparer<KeyValuePair<FieldItem, int>>(
				(p1, p2) =>
				{
					int result = p2.Value.CompareTo(p1.Value);
					if (result == 0)
					{
						result = p1.Key.IndexForCompare.CompareTo(p2.Key.IndexForCompare);
					}
					return result;
				});

			List<FieldItem> startingFields = new List<FieldItem>();
			List<FieldItem> subsequentFields = new List<FieldItem>();

			// Iteration order does not matter because both lists are sorted afterwards.
			for (int i = columnsList.Count - 1; i >= 0; i--)
			{
				List<KeyValuePair<FieldItem, int>> column = columnsList[i];

				if (column.Count <= 0)
					continue;
				column.Sort(maxPartsComparer);

				// The first entry after sorting is the field with the most results in that row.
				startingFields.Add(column[0].Key);

				for (int j = 1, column_Count = column.Count; j < column_Count; j++)
				{
					subsequentFields.Add(column[j].Key);
				}
			}

			// Both outputs end ordered by IndexForCompare.
			startingFields.Sort(comparer);
			subsequentFields.Sort(comparer);

			virtualizedFields = subsequentFields;
			nonVirtualizedFields = startingFields;
			
		}
		#endregion //CreateVirtualizedSummaryFieldList

		#region GetCellPanel

		/// <summary>
		/// Called from InitializeCellInfo during a build; by then _lastCellArea is set and the
		/// versions match, so the VerifyCache call here does not start a second build.
		/// </summary>
		internal Panel GetCellPanel()
		{
			this.VerifyCache();

			return _lastCellPanel;
		}

		#endregion //GetCellPanel	
    
		#region InitializeCachedCellArea
		/// <summary>
		/// Builds the hidden DataRecordPresenter for the template data record, fills its header and
		/// cell panels with placeholders, measures and arranges it, initializes the cell info, and
		/// measures content and panel offsets before building the group-by cache.
		/// </summary>
		private void InitializeCachedCellArea()
		{
			if (_lastCellArea != null)
				return;

			// Set before building so VerifyCache calls made during the build see a matching
			// version and return.
			_verifiedCacheVersion = _cacheVersion;

			bool wasInitializingCache = _isInitializingCache;

			try
			{
				_isInitializingCache = true;

				DataPresenterBase dp = _fieldLayout.DataPresenter;

				if (dp != null)
				{
					FieldLayoutTemplateGenerator sg = _fieldLayout.StyleGenerator;

					if (sg != null)
					{
						DataRecordPresenter rp = new DataRecordPresenter();
						_lastRecordPresenter = rp;

						// Marked as a hidden element for measuring so it is not treated as a
						// displayed record.
						Utilities.SetIsHiddenElementForMeasuring(rp, true);

						// While attached, every CanExecute query reaching the hidden presenter is
						// answered true and marked handled; the handler is removed once the
						// group-by cache is set up.
						CanExecuteRoutedEventHandler canExecuteHandler = delegate(object sender, CanExecuteRoutedEventArgs e)
						{
							e.CanExecute = true;
							e.Handled = true;
						};

						CommandManager.AddCanExecuteHandler(rp, canExecuteHandler);

						// The tag identifies the presenter as a template presenter.
						rp.Tag = RecordPresenter.TemplateRecordPresenterId;

						// The presenter is bound to the layout's template data record rather than
						// to a real data item.
						DataRecord record = _fieldLayout.TemplateDataRecord;
						rp.DataContext = record;

						if (_fieldLayout.WasRemovedFromCollection)
						{
							// Just log a debug warning if we're here.
							GridUtilities.LogDebuggerWarning("Should not be initializing a TemplateDataRecordCache for a FieldLayout that was removed from the FieldLayouts collection.");
						}

						// Becoming a logical child lets the presenter resolve resources and styles
						// through the DataPresenter.
						dp.InternalAddLogicalChild(rp);

						// The header content is initialized before templates are applied; the
						// HeaderLabelArea lookup below depends on the resulting visual tree.
						rp.PrepareContainerForItem(record);

						rp.InitializeHeaderContent(true);
                        VirtualizingDataRecordCellPanel.ApplyTemplateRecursively(rp);

						// The expansion indicator is forced visible and laid out so its real size
						// can be recorded on the field layout.
						Infragistics.Windows.Controls.ExpansionIndicator ei = GridUtilities.GetExpansionIndicator(_lastRecordPresenter);

						if (ei != null)
						{
							ei.Visibility = Visibility.Visible;
							ei.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
							ei.Arrange(new Rect(ei.DesiredSize));

							Size eiSize = ei.DesiredSize;

							if (false == eiSize.IsEmpty)
								_fieldLayout.ExpansionIndicatorSize = eiSize;
						}

						// Label placeholders go into the "HeaderItemGrid" panel of the header
						// area, if the template has one.
						HeaderLabelArea labelArea = Utilities.GetDescendantFromType<HeaderLabelArea>(_lastRecordPresenter, true);

						if (labelArea != null)
						{
							_lastLabelPanel = Utilities.GetDescendantFromName(labelArea, "HeaderItemGrid") as Panel;

							this.InitializeCellPanel(_lastLabelPanel, true);
						}

						// Cell placeholders go into the "ContentItemGrid" panel of the cell area;
						// if either is missing, InitializeCellInfo is skipped.
						_lastCellArea = Utilities.GetDescendantFromType<DataRecordCellArea>(_lastRecordPresenter, true);

						if (_lastCellArea != null)
						{
							_lastCellPanel = Utilities.GetDescendantFromName(_lastCellArea, "ContentItemGrid") as Panel;

							this.InitializeCellPanel(_lastCellPanel, false);
						}

						// The whole presenter is measured and arranged before InitializeCellInfo
						// so the placeholders have realized their cell elements.
						_lastRecordPresenter.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));

						_lastRecordPresenter.Arrange(new Rect(rp.DesiredSize));

						// InitializeCellInfo needs the cell panel; without it no placeholders or
						// field lists are built.
						if (_lastCellPanel != null)
							this.InitializeCellInfo();

						// Content offsets are measured only when the template exposes a record
						// content site.
						FrameworkElement content = _lastRecordPresenter.GetRecordContentSite();

						if (content != null)
						{
							bool horz = this._fieldLayout.IsHorizontal;
							Size size = content.RenderSize;
							Size headerAreaSize = labelArea == null ? new Size() : labelArea.RenderSize;
							// The far corner uses the larger of the content and header area sizes
							// in each dimension.
							Point point = content.TranslatePoint(new Point(), rp);
							Point point1 = content.TranslatePoint(new Point(Math.Max(size.Width, headerAreaSize.Width), Math.Max(size.Height, headerAreaSize.Height)), rp);

							FrameworkElement chFE = Utilities.GetDescendantFromName(content, "ContentItemGrid");

							if (chFE != null)
							{
								Size chSize = chFE.RenderSize;
								Size cSize = content.RenderSize;
								Point chPoint = chFE.TranslatePoint(new Point(), content);
								Point chPoint1 = chFE.TranslatePoint(new Point(chSize.Width, chSize.Height), content);

								// Example for a vertical layout: a 280-wide panel at X 12 inside a
								// 300-wide content site gives near 12 and far 8.
								if (horz)
								{
									_nearOffsetVirtualizingPanel = chPoint.Y;
									_farOffsetVirtualizingPanel = cSize.Height - chPoint1.Y;
								}
								else
								{
									_nearOffsetVirtualizingPanel = chPoint.X;
									_farOffsetVirtualizingPanel = cSize.Width - chPoint1.X;
								}

								// The panel's corners are translated a second time, now into the
								// record presenter's coordinates.
								chPoint = chFE.TranslatePoint(new Point(), _lastRecordPresenter);
								chPoint1 = chFE.TranslatePoint(new Point(chSize.Width, chSize.Height), _lastRecordPresenter);

								if (horz)
								{
									_nearOffsetVirtualizingPanelToRP = chPoint.Y;
									_farOffsetVirtualizingPanelToRP = _lastRecordPresenter.RenderSize.Height - chPoint1.Y;
								}
								else
								{
									_nearOffsetVirtualizingPanelToRP = chPoint.X;
									_farOffsetVirtualizingPanelToRP = _lastRecordPresenter.RenderSize.Width - chPoint1.X;
								}
							}

							// These offsets apply to every DataRecord and SummaryRecord in
							// GetRecordOffset.
							if (horz)
							{
								_nearOffsetDataRecord = point.Y;
								_farOffsetDataRecord = _lastRecordPresenter.RenderSize.Height - point1.Y;
							}
							else
							{
								_nearOffsetDataRecord = point.X;
								_farOffsetDataRecord = _lastRecordPresenter.RenderSize.Width - point1.X;
							}
						}

						// setup the GroupByRecord as well
						this.InitializeGroupByRecordCache();

						// Requires that the group-by cache build returned normally; if it throws,
						// the handler is not removed.
						CommandManager.RemoveCanExecuteHandler(rp, canExecuteHandler);
					}
				}
			}
			finally
			{
				// Restores the previous flag instead of clearing it, so a nested build does not
				// end an outer one.
				_isInitializingCache = wasInitializingCache;

				// Bumped even when no DataPresenter or style generator was available and nothing
				// was built.
				_fieldLayout.BumpLayoutItemVersion();
			}
		}
		#endregion //InitializeCachedCellArea	
    
		#region InitializeCellInfo
		/// <summary>
		/// Collects and sorts the cell placeholders, gives each field a sequential
		/// TemplateCellIndex, decides cell, filter cell and label virtualization, sorts all lists
		/// by IndexForCompare and caches CellPresenter margins.
		/// </summary>
		private void InitializeCellInfo()
		{
			Panel cellPanel = this.GetCellPanel();

			List<CellPlaceholder> cells = new List<CellPlaceholder>();

			_virtualizedCellFields = new List<FieldItem>();

			_unVirtualizedCellFields = new List<FieldItem>();

			_virtualizedFilterCellFields = new List<FieldItem>();

			_unVirtualizedFilterCellFields = new List<FieldItem>();

			_filterCellFieldMap = new Dictionary<FilterCellElementKey, FieldItem>();

			_virtualizedLabelFields = new List<FieldItem>();
			_unVirtualizedLabelFields = new List<FieldItem>();

			_allFields = new List<FieldItem>();

			_cellPresenterMargins = new Dictionary<CellElementKey, Thickness>();

			// PreLoad generation mode turns off all virtualization below.
			bool isPreloadRecordMode = _fieldLayout.DataPresenter != null ? _fieldLayout.DataPresenter.CellContainerGenerationMode == CellContainerGenerationMode.PreLoad : false;
			bool isUseCellPresenters = _fieldLayout.UseCellPresenters;

			// find the placeholders for the cells
			for (int i = 0, count = cellPanel.Children.Count; i < count; i++)
			{
				CellPlaceholder ph = cellPanel.Children[i] as CellPlaceholder;
				if (ph != null)
					cells.Add(ph);
			}


			// Placeholders without a field sort first with index -1.
			Comparison<CellPlaceholder> phComparison = ((CellPlaceholder c1, CellPlaceholder c2) =>
			{
				FieldItem f1 = c1.Field;
				FieldItem f2 = c2.Field;

				int index1 = f1 != null ? f1.IndexForCompare : -1;
				int index2 = f2 != null ? f2.IndexForCompare : -1;

				return index1.CompareTo(index2);
			});

			// sort the placeholders
			cells.Sort(CoreUtilities.CreateComparer(phComparison));

			int actualIndex = 0;

			// Iterate the sorted placeholders and assign actual indexes.
			// The actual index is the one that's used to acces the cell.
			for (int i = 0, count = cells.Count; i < count; i++)
			{
				// Entries are never null here; the check is cheap protection.
				CellPlaceholder ph = cells[i];

				if (ph == null)
					continue;

				// Indexes follow sort order, so TemplateCellIndex is the field's position in
				// _cellPlaceHolders.
				FieldItem f = ph.Field;

				// assign the template cell index
				f.TemplateCellIndex = actualIndex++;

				// determine if this is a virtualized cell
				bool isVirtualized = false;

				FieldGroup fg = f as FieldGroup;

				// A FieldGroup gets no cell decision unless cell presenters are used, but still
				// gets a label decision below.
				if (fg == null ||
					isUseCellPresenters)
				{
					// With cell presenters the label lives in the cell, so a cell can be
					// virtualized only if its label can be too.
					isVirtualized = isPreloadRecordMode == false &&
						f.AllowCellVirtualizationResolved &&
						(!isUseCellPresenters || f.AllowLabelVirtualizationResolved);

					// Cache this property so we don't have to compute it again.
					f.IsCellVirtualized = isVirtualized;

					// Every non-virtualized cell field is also a non-virtualized filter cell for
					// now; fields without filter UI are removed further down.
					if (isVirtualized)
						_virtualizedCellFields.Add(f);
					else
					{
						_unVirtualizedFilterCellFields.Add(f);
						f.IsFilterCellVirtualized = false;

						_unVirtualizedCellFields.Add(f);
					}
				}

				// With cell presenters the label follows the cell decision; otherwise it depends
				// only on PreLoad mode and the field's label setting.
				bool isLabelVirtualized = isUseCellPresenters ? isVirtualized :
					isPreloadRecordMode == false && f.AllowLabelVirtualizationResolved;

				// Cache this property so we don't have to compute it again.
				f.IsLabelVirtualized = isLabelVirtualized;

				if (isLabelVirtualized)
					_virtualizedLabelFields.Add(f);
				else
					_unVirtualizedLabelFields.Add(f);
			}

			// Now bucket the virtualized fields that are part of the 
			// filter row. The first field with a given filter cell key
			// is not virtualized, the other fields with the same key are.
			foreach (FieldItem field in _virtualizedCellFields)
            {
				// A virtualized field with no filter UI gets no filter cell at all and goes into
				// neither filter list.
				Field f = field as Field;

				if (f != null && f.FilterOperandUITypeResolved == Infragistics.Windows.DataPresenter.FilterOperandUIType.None)
				{
					f.IsFilterCellVirtualized = false;
					continue;
				}

				// Example: fields A then B share filter key K; A becomes a realized filter cell, B
				// a virtualized one, and GetFilterFieldToMeasure(B) returns A.
				FieldItem filterField;
                _filterCellFieldMap.TryGetValue(field.FilterCellElementKey, out filterField);

                if (filterField == null)
                {
                    // If we didn't already map a filter cell, add it to the map.
                    _filterCellFieldMap[field.FilterCellElementKey] = field;

                    // Cache this property so we don't have to compute it again.
                    field.IsFilterCellVirtualized = false;
                    _unVirtualizedFilterCellFields.Add(field);
                    continue;
                }

                    // Later fields with an already mapped key reuse the first field's realized
                    // filter cell.
                    field.IsFilterCellVirtualized = true;
					_virtualizedFilterCellFields.Add(field);

				
            }

			// Remove any fields which cannot support a filter cell.
			for (int i = _unVirtualizedFilterCellFields.Count - 1; i >= 0; i--)
			{
				// Walks backwards so RemoveAt does not shift entries not yet visited.
				Field field = _unVirtualizedFilterCellFields[i] as Field;

				if (field != null && field.FilterOperandUITypeResolved == Infragistics.Windows.DataPresenter.FilterOperandUIType.None)
					_unVirtualizedFilterCellFields.RemoveAt(i);
			}

			// FieldGroups appear here only when cell presenters are used, since only then do they
			// enter the cell lists.
			_allFields.AddRange(_unVirtualizedCellFields);
			_allFields.AddRange(_virtualizedCellFields);

			// All the FieldItems can be extremely quickly compared because we know they are all valid, and in the same field layout, 
			// and they all have TemplateCellIndexes >= 0.
			Comparison<FieldItem> fieldComparison = ((FieldItem f1, FieldItem f2) => 
			{
				return f1.IndexForCompare.CompareTo(f2.IndexForCompare);
			});

			// One comparer sorts every list so they all share the template index order.
			IComparer<FieldItem> comparer = CoreUtilities.CreateComparer(fieldComparison);
			this._allFields.Sort(comparer);
			this._virtualizedCellFields.Sort(comparer);
			this._virtualizedFilterCellFields.Sort(comparer);
			this._virtualizedLabelFields.Sort(comparer);
			this._unVirtualizedCellFields.Sort(comparer);
			this._unVirtualizedFilterCellFields.Sort(comparer);
			this._unVirtualizedLabelFields.Sort(comparer);

			// Published only after indexes are assigned and lists sorted.
			_cellPlaceHolders = cells;


			// cache the margins around the layout element of each cell presenter
			for (int i = 0, count = cells.Count; i < count; i++)
			{
				CellPlaceholder ph = cells[i];
				if (ph == null)
					continue;

				FieldItem field = ph.Field;

				// Margins are measured once per cell element key, from the first placeholder that
				// holds a child.
				if ( isUseCellPresenters &&
					_cellPresenterMargins.ContainsKey(field.CellElementKey) == false &&
					VisualTreeHelper.GetChildrenCount(ph) > 0)
				{
					CellPresenter cellPresenter = VisualTreeHelper.GetChild(ph, 0) as CellPresenter;
					if (cellPresenter != null)
					{
						cellPresenter.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
						cellPresenter.Arrange(new Rect(cellPresenter.DesiredSize));

						CellPresenterLayoutElementBase layoutElement = Utilities.GetDescendantFromType(
							cellPresenter,
							typeof(CellPresenterLayoutElementBase),
							true) as CellPresenterLayoutElementBase;
						
						if (layoutElement != null)
						{
							Size layoutElementRenderSize = layoutElement.RenderSize;
							Point point = layoutElement.TranslatePoint(new Point(), cellPresenter);
							Point point1 = layoutElement.TranslatePoint(new Point(layoutElementRenderSize.Width, layoutElementRenderSize.Height), cellPresenter);
							// Example: a 100 by 20 layout element at (3,2) inside a 110 by 26
							// presenter gives Thickness(3,2,7,4).
							Thickness margin = new Thickness(point.X, point.Y, cellPresenter.ActualWidth - point1.X, cellPresenter.ActualHeight - point1.Y);

							_cellPresenterMargins[field.CellElementKey] = margin;

							// Call these methods so that the cell element and value presenter are remeasured
							cellPresenter.InvalidateLayoutElement();
							cellPresenter.InvalidateMeasure();
						}
					}
				}
			}
		}
		#endregion //InitializeCellInfo	
    
		#region InitializeCellPanel
		/// <summary>
		/// Adds one placeholder for each in-layout field item of the layout; a null panel is
		/// ignored.
		/// </summary>
		private void InitializeCellPanel(Panel placeholderPanel, bool isLabelPanel)
		{
			if (placeholderPanel == null)
				return;

			// The items are copied into a list before adding placeholders.
			IList<FieldItem> fieldItems = new List<FieldItem>(_fieldLayout.GetAllFieldItems(false, true, true));
			for (int i = 0, count = fieldItems.Count; i < count; i++)
			{
				FieldItem field = fieldItems[i];

				if (field.IsInLayout)
					this.AddPlaceholder(placeholderPanel, field, isLabelPanel);
			}
		}
		#endregion //InitializeCellPanel

		#region InitializeCompressedFieldMap

		// This is similar to the LayoutGrid.FieldMap, except that
		// we don't include rows and columns that contain no fields.
		private GridFieldMap InitializeCompressedFieldMap(bool header)
		{
			// Export layout positions decide where each field sits in the map, for cells or for
			// headers.
			ExportLayoutInformation layoutInfo = new ExportLayoutInformation(_fieldLayout, header);

			// Determine the actual number of rows and columns used by all fields.
			FieldCollection fields = _fieldLayout.Fields;
			// Only Fields are mapped; FieldGroups are not placed in this map.
			int totalFields = fields.Count;
			int totalRows = 0, totalColumns = 0;

			for (int i = 0; i < totalFields; i++)
			{
				Field field = fields[i];

				FieldPosition? fieldPosition = layoutInfo.GetFieldPosition(field, header);

				if (fieldPosition != null)
				{
					totalRows = Math.Max(fieldPosition.Value.Row + fieldPosition.Value.RowSpan, totalRows);
					totalColumns = Math.Max(fieldPosition.Value.Column + fieldPosition.Value.ColumnSpan, totalColumns);
				}
			}

			// When no field has a position, the style generator's own map is returned.
			if (totalRows == 0 || totalColumns == 0)
				return _fieldLayout.StyleGenerator.GridFieldMap;

			Field[,] fieldMap = new Field[totalRows, totalColumns];

			for (int rowIndex = 0; rowIndex < totalRows; rowIndex++)
			{
				for (int columnIndex = 0; columnIndex < totalColumns; columnIndex++)
					fieldMap[rowIndex, columnIndex] = null;
			}

			// Every grid slot a field spans holds that field; where spans overlap, the later field
			// in the collection wins.
			for (int fieldIndex = 0; fieldIndex < totalFields; fieldIndex++)
			{
				Field field = fields[fieldIndex];

				FieldPosition? fieldPosition = layoutInfo.GetFieldPosition(field, header);

				if (fieldPosition != null)
				{
					int startRow = fieldPosition.Value.Row;
					int endRow = startRow + fieldPosition.Value.RowSpan - 1;
					int startColumn = fieldPosition.Value.Column;
					int endColumn = startColumn + fieldPosition.Value.ColumnSpan - 1;

					for (int rowIndex = startRow; rowIndex <= endRow; rowIndex++)
					{
						for (int columnIndex = startColumn; columnIndex <= endColumn; columnIndex++)
							fieldMap[rowIndex, columnIndex] = field;
					}
				}
			}

			// Bounds: a field at row 1 with row span 2 needs at least 3 rows.
			return new GridFieldMap(_fieldLayout.StyleGenerator, header, fieldMap, layoutInfo);
		}

		#endregion //InitializeCompressedFieldMap	
    
		#region InitializeGridDefinitionItems

		/// <summary>
		/// Builds the column and row layout items and the per-field preset sizes from the style
		/// generator's template grid. The collections are created first, so a missing generator
		/// leaves them empty rather than null.
		/// </summary>
		private void InitializeGridDefinitionItems()
		{
			// Creating the lists first also marks the work as done for the lazy getters, even if
			// the method returns early.
			_colLayoutItems = new List<GridDefinitionLayoutItem>();
			_rowLayoutItems = new List<GridDefinitionLayoutItem>();
			_gridDefinitionSizes = new Dictionary<FieldItem, Size>();

			FieldLayoutTemplateGenerator sg = _fieldLayout.StyleGenerator;

			if (sg == null)
				return;

			// Templates are generated only if generation is not already running, which avoids
			// re-entering the generator.
			if (!sg.IsGeneratingTemplates)
			{
				sg.GenerateTemplates();
			}

			ColumnDefinition defaultCD = sg.DefaultColumnDefinition;
			RowDefinition defaultRD = sg.DefaultRowDefinition;
			Grid gd = sg.TemplateGrid;
			bool useCellPresenters = _fieldLayout.UseCellPresenters;

			// A Grid's Width and Height are NaN unless set explicitly, so the template size can
			// stay NaN.
			if (gd != null)
				_templateGridSize = new Size(gd.Width, gd.Height);

			List<ColumnDefinition> cds = new List<ColumnDefinition>();
			List<RowDefinition> rds = new List<RowDefinition>();

			// Definitions beyond those declared on the template grid fall back to the generator's
			// default column or row definition.
			for (int cIndex = 0, cCount = _fieldLayout.TotalColumnsGenerated; cIndex < cCount; cIndex++)
			{
				ColumnDefinition cd = gd == null || cIndex >= gd.ColumnDefinitions.Count ?
					defaultCD : gd.ColumnDefinitions[cIndex];

				cds.Add(cd);
			}

			for (int rIndex = 0, rCount = _fieldLayout.TotalRowsGenerated; rIndex < rCount; rIndex++)
			{
				RowDefinition rd = gd == null || rIndex >= gd.RowDefinitions.Count ?
					defaultRD : gd.RowDefinitions[rIndex];

				rds.Add(rd);
			}

			bool isAutoFitWidth = _fieldLayout.IsAutoFitWidth;
			bool isAutoFitHeight = _fieldLayout.IsAutoFitHeight;

			// These two flags hold whether we need to update the rows or columns
			bool updateColumns = false, updateRows = false;

			// With auto-fit width, items are built only if some column is not a 1* star column;
			// for example 1*,1*,2* needs items while 1*,1*,1* needs none. Without auto-fit, items
			// are always built.
			if (isAutoFitWidth)
			{
				for (int i = 0, count = cds.Count; i < count; i++)
				{
					if (cds[i].Width.IsStar)
					{
						// A star column of default width does not need update.
						if (!GridUtilities.AreClose(1.0, cds[i].Width.Value))
						{
							updateColumns = true;
							break;
						}
					}
					else
					{
						updateColumns = true;
						break;
					}
				}
			}
			else
			{
				updateColumns = true;
			}

			// Same rule for rows under auto-fit height.
			if (isAutoFitHeight)
			{
				for (int i = 0, count = rds.Count; i < count; i++)
				{
					if (rds[i].Height.IsStar)
					{
						// A star row of default height does not need update.
						if (!GridUtilities.AreClose(1.0, rds[i].Height.Value))
						{
							updateRows = true;
							break;
						}
					}
					else
					{
						updateRows = true;
						break;
					}
				}
			}
			else
			{
				updateRows = true;
			}

			// Only definitions that GridDefinitionLayoutItem.IsItemNeeded accepts become layout
			// items, and each keeps its original index.
			if (updateColumns)
			{
				for (int cIndex = 0, cCount = cds.Count; cIndex < cCount; cIndex++)
				{
					ColumnDefinition cd = cds[cIndex];

					if (GridDefinitionLayoutItem.IsItemNeeded(cd))
					{
						_colLayoutItems.Add(new GridDefinitionLayoutItem(cd, cIndex, useCellPresenters));
					}
				}
			}

			if (updateRows)
			{
				for (int rIndex = 0, rCount = rds.Count; rIndex < rCount; rIndex++)
				{
					RowDefinition rd = rds[rIndex];

					if (GridDefinitionLayoutItem.IsItemNeeded(rd))
					{
						_rowLayoutItems.Add(new GridDefinitionLayoutItem(rd, rIndex, useCellPresenters));
					}
				}
			}

			// With labels hidden, FieldGroups are left out of the preset size scan.
			LabelLocation labelLocation = _fieldLayout.LabelLocationResolved;
			bool hideLabels = labelLocation == LabelLocation.Hidden;

			// find out if there are any explicitly sized columns / rows
			IList<FieldItem> fields = new List<FieldItem>(_fieldLayout.GetAllFieldItems(false, true, true));
			for (int i = 0, count = fields.Count; i < count; i++)
			{
				FieldItem f = fields[i];

				if (f.IsInLayout == false)
					continue;

				// A FieldGroup is skipped here only when labels are hidden.
				FieldGroup fg = f as FieldGroup;

				if (fg != null &&
					hideLabels == true)
					continue;

				Field.FieldGridPosition gridPosition = f.GridPosition;
				Size size = new Size(Double.NaN, Double.NaN);

				// Only single-span positions can take a preset size. The column and row indexes
				// must lie within the generated counts, or the list indexers throw.
				if (gridPosition.ColumnSpan == 1)
				{
					ColumnDefinition cd = cds[gridPosition.Column];

					// check for preset column width
					if (cd.Width.IsAbsolute)
						size.Width = cd.Width.Value;
				}

				if (gridPosition.RowSpan == 1)
				{
					RowDefinition rd = rds[gridPosition.Row];

					// check for preset row height
					if (rd.Height.IsAbsolute)
						size.Height = rd.Height.Value;
				}
				// Example: a field in an absolute 80-wide column and an Auto row stores (80, NaN).
				if (!double.IsNaN(size.Width) ||
					!double.IsNaN(size.Height))
				{
					_gridDefinitionSizes.Add(f, size);
				}

			}
		}

		#endregion //InitializeGridDefinitionItems	

		#region InitializeGroupByRecordCache

		/// <summary>
		/// Builds the hidden GroupByRecordPresenter for the template group-by record and measures
		/// its nested content chrome and record offsets. It is called only from
		/// InitializeCachedCellArea after the DataPresenter was checked for null.
		/// </summary>
		private void InitializeGroupByRecordCache()
		{
			GroupByRecordPresenter grp = new GroupByRecordPresenter();

			_lastGroupByPresenter = grp;

			Utilities.SetIsHiddenElementForMeasuring(grp, true);

			grp.Tag = RecordPresenter.TemplateRecordPresenterId;
			_fieldLayout.DataPresenter.InternalAddLogicalChild(grp);

			// Prepare the record presenter for use and initialize its content
			grp.PrepareContainerForItem(_fieldLayout.TemplateGroupByRecord);
			grp.DataContext = _fieldLayout.TemplateGroupByRecord;

			grp.InitializeGroupByRecordContentVisibility(true);

			// An empty FrameworkElement stands in as nested content so the nested content site has
			// something to position.
			FrameworkElement nestedContent = new FrameworkElement();

			grp.InitializeNestedContent(nestedContent);

			VirtualizingDataRecordCellPanel.ApplyTemplateRecursively(grp);

			Infragistics.Windows.Controls.ExpansionIndicator ei = GridUtilities.GetExpansionIndicator(grp);

			if (ei != null)
				ei.Visibility = Visibility.Visible;

			// Measured with unlimited space and arranged at its desired size, as with the data
			// record presenter.
			grp.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
			grp.Arrange(new Rect(_lastGroupByPresenter.DesiredSize));

			bool horz = _fieldLayout.IsHorizontal;
			FrameworkElement content = grp.GetNestedContentSite();

			if (content != null)
			{
				// Example for a vertical layout: placeholder content spanning X 16 to 16 inside a
				// nested site 30 wide gives near 16 and far 14.
				Size size = nestedContent.DesiredSize;
				Size measuredSize = content.DesiredSize;
				Point point = nestedContent.TranslatePoint(new Point(), content);
				Point point1 = nestedContent.TranslatePoint(new Point(size.Width, size.Height), content);

				if (horz)
				{
					_nearOffsetGroupByChrome = point.Y;
					_farOffsetGroupByChrome = measuredSize.Height - point1.Y;
				}
				else
				{
					_nearOffsetGroupByChrome = point.X;
					_farOffsetGroupByChrome = measuredSize.Width - point1.X;
				}
			}

			// Fills the group-by record offsets directly; if measuring fails they are NaN and
			// GetRecordOffset measures from live presenters instead.
			GetRecordOffset(_lastGroupByPresenter,
				out this._nearOffsetGroupByRecord,
				out this._farOffsetGroupByRecord);
		} 

		#endregion //InitializeGroupByRecordCache	
    
		#region ReinitializeCellInfo
		/// <summary>
		/// Brings both template panels in line with the current fields, then rebuilds the cell info
		/// without recreating the presenters.
		/// </summary>
		private void ReinitializeCellInfo()
		{
			bool wasInitializingCache = _isInitializingCache;

			try
			{
				_isInitializingCache = true;

				// make sure the cell panels are in sync with the fields
				this.VerifyCellPanel(_lastCellPanel, false);
				this.VerifyCellPanel(_lastLabelPanel, true);

				this.InitializeCellInfo();
			}
			finally
			{
				_isInitializingCache = wasInitializingCache;

				// The layout item version is bumped only by the outermost build, so a rebuild
				// nested in another causes no extra bump.
				if (_isInitializingCache == false)
					_fieldLayout.BumpLayoutItemVersion();
			}

		} 
		#endregion //ReinitializeCellInfo	
    
		#region VerifyCache
		/// <summary>
		/// Ensures the cache matches the current version: verifies any alignment layout's cache
		/// first, builds the cache when it is missing, otherwise rebuilds it on a version mismatch.
		/// Returns whether anything was (re)built, including on the alignment cache.
		/// </summary>
		private bool VerifyCache(bool suppressUpdateLayout = false)
		{
			bool dirty = false;

			// Verify the cache on the alignment FL if it exists
			var alignment = _fieldLayout.AlignmentFieldLayout;

			// The alignment cache skips the export layout update; only the outer call decides
			// whether to run it.
			if (alignment != null)
				dirty = alignment.TemplateDataRecordCache.VerifyCache(true);

			// If no DataPresenter or generator exists the build leaves _lastCellArea null, so
			// every call retries and reports dirty.
			if (_lastCellArea == null)
			{
				this.InitializeCachedCellArea();

				dirty = true;
			}
			else
			if (_cacheVersion != _verifiedCacheVersion)
			{
				// While a placeholder is measuring, the rebuild is postponed; the verified version
				// is not updated, so a later call tries again.
				if (CellPlaceholder.IsInMeasure)
					return dirty;

				// Marked verified before the template check, so nested VerifyCache calls triggered
				// from it do not rebuild too.
				_verifiedCacheVersion = _cacheVersion;

				// Verifying the generator templates can release this cache, which is why
				// _lastCellArea is checked again below.
				_fieldLayout.VerifyStyleGeneratorTemplates();

				// After we verify the templates, we may get a reset because one of the assigned templates
				// has actually signalled that the generators have changed.  If that happens, we don't want
				// to still continue reinitializing the cell info, since the cached cell area has been cleared
				if (_lastCellArea == null)
					this.InitializeCachedCellArea();
				else
					this.ReinitializeCellInfo();

				dirty = true;
			}

			// update layout if necessary
			if (dirty && !suppressUpdateLayout)
			{
				// If the FieldLayout is on a DataPresenterExportControl, it could be calling VerifyCache when asking for TemplateGridSize or the record offsets.
				// We need to make sure all of the changes stick, so force a synchronous layout.
				if (_fieldLayout.DataPresenter is DataPresenterExportControl)
					_fieldLayout.DataPresenter.UpdateLayout();
			}

			// True when this cache or the alignment cache was built or rebuilt during this call.
			return dirty;
		}
		#endregion //VerifyCache	
    
		#region VerifyCellPanel
		/// <summary>
		/// Synchronizes a template panel with the current fields: clears the element dictionary,
		/// removes placeholders whose shown field is invalid or out of layout, re-caches matching
		/// elements, removes or adds placeholders to match the field items, then measures the panel
		/// so new placeholders realize their elements.
		/// </summary>
		private void VerifyCellPanel(Panel cellPanel, bool isLabel)
		{
			if (cellPanel == null)
				return;

			// Clearing the dictionary first means only elements confirmed by this pass stay
			// cached.
			IDictionary cache = isLabel ? (IDictionary)_labelElements : (IDictionary)_cellElements;

			if (cache != null)
				cache.Clear();

			Dictionary<FieldItem, CellPlaceholder> placeholders = new Dictionary<FieldItem, CellPlaceholder>();

			// remove all children that no longer correspond to in layout, valid fields
			for (int i = cellPanel.Children.Count - 1; i >= 0; i--)
			{
				// The loop runs backwards so RemoveAt does not skip children.
				CellPlaceholder ph = cellPanel.Children[i] as CellPlaceholder;

				if (ph != null)
				{
					FieldItem phField = ph.Field;

					// Placeholders without a child stay and are only recorded below.
					if (ph.ChildCellElement != null)
					{
						FieldItem childField = GridUtilities.GetFieldFromControl(ph.ChildCellElement);

						if (childField == null ||
							!childField.IsValid ||
							!childField.IsInLayout)
						{
							cellPanel.Children.RemoveAt(i);
							continue;
						}

						// A child showing a different field is kept but not cached for this
						// placeholder's field.
						if (childField == phField)
							this.CacheCellElement(phField, ph.ChildCellElement, isLabel);
					}

					// If two placeholders share a field, the one nearer the start of the panel is
					// recorded.
					placeholders[phField] = ph;
				}
			}

			// This time all field items are requested, so items leaving the layout can have their
			// placeholders removed.
			IList<FieldItem> fields = new List<FieldItem>(_fieldLayout.GetAllFieldItems(true, true, true));
			for (int i = 0, count = fields.Count; i < count; i++)
			{
				FieldItem f = fields[i];
				CellPlaceholder placeholder;

				if (placeholders.TryGetValue(f, out placeholder))
				{
					// The placeholder of a field that left the layout is removed and its template
					// index cleared.
					if (f.IsInLayout == false)
					{
						// This might need a refresh when the field becomes visible
						f.TemplateCellIndex = -1;

						cellPanel.Children.Remove(placeholder);
					}
				}
				else
				{
					// Fields out of layout without a placeholder only have their index cleared.
					if (f.IsInLayout == false)
					{
						// This might need a refresh when the field becomes visible
						f.TemplateCellIndex = -1;

						continue;
					}

					// A new in-layout field gets a placeholder at the end of the panel; sorting in
					// InitializeCellInfo fixes its order.
					this.AddPlaceholder(cellPanel, f, isLabel);
				}
			}

			// Unlimited space lets every placeholder, new or old, realize and size its element.
			cellPanel.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
		}

		/// <summary>
		/// Reacts to a panel flagged as a template record panel. For the hidden data record
		/// presenter, any panel other than the two cached ones releases the cache and bumps the
		/// layout item version; other presenters and calls during initialization are ignored.
		/// </summary>
		internal void VerifyTemplateRecordPanel(Panel panel, RecordPresenter rp)
		{
			if (rp == _lastRecordPresenter)
			{
				if (this.IsInitializingCache == true)
					return;

				// The cached panels themselves are expected and need no action.
				if (panel == _lastCellPanel ||
						panel == _lastLabelPanel)
				{
					return;
				}

				// A different panel inside the template presenter means the cached placeholders no
				// longer belong to its current panels.
				this.ReleaseCache();
				_fieldLayout.BumpLayoutItemVersion();
			}
		}
		#endregion //VerifyCellPanel
		#endregion //Private Methods

		#endregion //Methods

		#region ReportElementComparer

		/// <summary>
		/// Orders report cell elements by grid position: identical controls or fields compare
		/// equal, nulls sort first, NormalizingCompareHelper decides when it can, otherwise start
		/// index then end index along columns (vertical) or rows.
		/// </summary>
		private class ReportElementComparer : IComparer
		{
			bool _isVertical;

			internal ReportElementComparer(bool isVertical)
			{
				_isVertical = isVertical;
			}

			public int Compare(object x, object y)
			{
				Control controlX = x as Control;
				Control controlY = y as Control;

                // Null controls sort before non-null ones.
                if (controlX == controlY)
                    return 0;

                if (controlY == null)
                    return 1;

                if (controlX == null)
                    return -1;

                FieldItem fieldX = GridUtilities.GetFieldFromControl(controlX);
                FieldItem fieldY = GridUtilities.GetFieldFromControl(controlY);

                // Controls for the same field compare equal, as do two controls with no field.
                if (fieldX == fieldY)
                    return 0;

                if (fieldY == null)
                    return 1;

                if (fieldX == null)
                    return -1;

                // A non-null result from the helper decides the order outright and the grid
                // positions are not compared.
                int? compareResult = FieldItem.NormalizingCompareHelper(ref fieldX, ref fieldY);

                if (compareResult.HasValue)
                    return compareResult.Value;

                // Grid positions are read after the helper call, which takes both fields by
                // reference and may change them.
                Field.FieldGridPosition gridX = fieldX.GridPosition;
                Field.FieldGridPosition gridY = fieldY.GridPosition;

                int xIndex, xSpan, yIndex, ySpan;

                //use vertical or horizontal ranges
                if (_isVertical)
                {
                    xIndex = gridX.Column;
                    xSpan = gridX.ColumnSpan;
                    yIndex = gridY.Column;
                    ySpan = gridY.ColumnSpan;
                }
                else
                {
                    xIndex = gridX.Row;
                    xSpan = gridX.RowSpan;
                    yIndex = gridY.Row;
                    ySpan = gridY.RowSpan;
                }

                // Example for vertical: X at column 0 span 2 ends at 2, Y at column 0 span 1 ends
                // at 1, so Y sorts first.
                int xEndIndex = xIndex + xSpan;
                int yEndIndex = yIndex + ySpan;

                //if x is on the left of y
                if (xIndex < yIndex)
                {
                    return -1;
                }
                //if x is on the right of y
                else if (xIndex > yIndex)
                {
                    return 1;
                }

                //if x ends before y then x comes first
                if (xEndIndex < yEndIndex)
                {
                    return -1;
                }
                else if (xEndIndex > yEndIndex)
                {
                    return 1;
                }

                // Same start and end along the chosen axis means the elements are treated as
                // equal.
                return 0;
            }
		}

		#endregion
	}
}
