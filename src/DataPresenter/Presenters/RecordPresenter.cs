using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using Infragistics.Windows.Virtualization;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// The base of the elements that show a <see cref="Record"/>: the container that a record list creates for each record in view.
	/// </summary>
	/// <remarks>
	/// <p class="body">A record presenter shows, from its template, the header of its field layout when it has header content
	/// (PART_HeaderContentSite), the record itself (PART_RecordContentSite) and the site of nested content
	/// (PART_NestedContentSite), whose chrome the field layout measures for the indent of the records.</p>
	/// </remarks>
	/// <seealso cref="DataRecordPresenter"/>
	/// <seealso cref="GroupByRecordPresenter"/>
	/// <seealso cref="ExpandableFieldRecordPresenter"/>
	/// <seealso cref="SummaryRecordPresenter"/>
	[TemplatePart(Name = PartHeaderContentSite, Type = typeof(Decorator))]
	[TemplatePart(Name = PartRecordContentSite, Type = typeof(FrameworkElement))]
	[TemplatePart(Name = PartNestedContentSite, Type = typeof(FrameworkElement))]
	public abstract class RecordPresenter : Control, IWeakEventListener
	{
		#region Member Variables

		private const string PartHeaderContentSite = "PART_HeaderContentSite";
		private const string PartRecordContentSite = "PART_RecordContentSite";
		private const string PartNestedContentSite = "PART_NestedContentSite";

		/// <summary>
		/// The <see cref="FrameworkElement.Tag"/> of the record presenters that are only used to measure a field layout's records.
		/// </summary>
		internal static readonly object TemplateRecordPresenterId = new object();

		private Record _record;
		private WeakReference _weakRef;
		private RecordCellAreaBase _cellArea;
		private FrameworkElement _treeExpander;
		private HeaderPresenter _headerPresenter;
		private FieldLayout _headerFieldLayout;
		private Decorator _headerContentSite;
		private FieldLayoutElementStyleHelper _styleHelper;
		private bool _isRecordContentVisible = true;
		private bool _isArrangedInView = true;
		private bool _isSynchronizingIsExpanded;

		#endregion //Member Variables

		#region Constructor

		static RecordPresenter()
		{
			// the cell panel's inherited properties: a cell panel outside a cell area (the summary cells) inherits them from here
			RecordPresenter.FixedFieldOffsetProperty = VirtualizingDataRecordCellPanel.FixedFieldOffsetProperty.AddOwner(typeof(RecordPresenter), new FrameworkPropertyMetadata(0d, new PropertyChangedCallback(OnFixedFieldOffsetsChanged)));
			RecordPresenter.FixedFieldExtentProperty = VirtualizingDataRecordCellPanel.FixedFieldExtentProperty.AddOwner(typeof(RecordPresenter), new FrameworkPropertyMetadata(0d, new PropertyChangedCallback(OnFixedFieldOffsetsChanged)));
			RecordPresenter.FixedFieldViewportExtentProperty = VirtualizingDataRecordCellPanel.FixedFieldViewportExtentProperty.AddOwner(typeof(RecordPresenter), new FrameworkPropertyMetadata(0d, new PropertyChangedCallback(OnFixedFieldOffsetsChanged)));
		}

		/// <summary>
		/// Initializes a new <see cref="RecordPresenter"/>
		/// </summary>
		protected RecordPresenter()
		{
			// the style set for the record's kind in the field layout settings, if any
			this._styleHelper = new FieldLayoutElementStyleHelper(this, () => this.FieldLayout, dp => dp.InternalRecordStyleSelector);
		}

		#endregion //Constructor

		#region Base class overrides

		#region OnApplyTemplate

		/// <summary>
		/// Called when the template has been applied: places the header content in its site.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			if (null != this._headerContentSite && this._headerContentSite.Child == this._headerPresenter)
				this._headerContentSite.Child = null;

			this._headerContentSite = this.GetTemplateChild(PartHeaderContentSite) as Decorator;

			this.SynchronizeHeaderContentSite();
		}

		#endregion //OnApplyTemplate

		#region ToString

		/// <summary>
		/// Returns a string that describes the presenter and its record.
		/// </summary>
		public override string ToString()
		{
			return this.GetType().Name + ": " + (null != this._record ? this._record.ToString() : string.Empty);
		}

		#endregion //ToString

		#endregion //Base class overrides

		#region Properties

		#region Public Properties

		#region ExpansionIndicatorVisibility

		private static readonly DependencyPropertyKey ExpansionIndicatorVisibilityPropertyKey = DependencyProperty.RegisterReadOnly("ExpansionIndicatorVisibility",
			typeof(Visibility), typeof(RecordPresenter), new FrameworkPropertyMetadata(KnownBoxes.VisibilityCollapsedBox));

		/// <summary>
		/// Identifies the <see cref="ExpansionIndicatorVisibility"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ExpansionIndicatorVisibilityProperty = ExpansionIndicatorVisibilityPropertyKey.DependencyProperty;

		/// <summary>
		/// Returns the visibility of the expansion indicator: that of the record, or, for a header record, hidden (space kept
		/// so the labels line up with the cells) when the records of the field layout show expansion indicators.
		/// </summary>
		/// <seealso cref="Infragistics.Windows.DataPresenter.Record.ExpansionIndicatorVisibility"/>
		public Visibility ExpansionIndicatorVisibility
		{
			get { return (Visibility)this.GetValue(ExpansionIndicatorVisibilityProperty); }
		}

		#endregion //ExpansionIndicatorVisibility

		#region FieldLayout

		private static readonly DependencyPropertyKey FieldLayoutPropertyKey = DependencyProperty.RegisterReadOnly("FieldLayout",
			typeof(FieldLayout), typeof(RecordPresenter), new FrameworkPropertyMetadata(null));

		/// <summary>
		/// Identifies the <see cref="FieldLayout"/> dependency property
		/// </summary>
		public static readonly DependencyProperty FieldLayoutProperty = FieldLayoutPropertyKey.DependencyProperty;

		/// <summary>
		/// Returns the <see cref="Infragistics.Windows.DataPresenter.FieldLayout"/> of the record.
		/// </summary>
		public FieldLayout FieldLayout
		{
			get { return (FieldLayout)this.GetValue(FieldLayoutProperty); }
		}

		#endregion //FieldLayout

		#region FixedFarElementTransform / FixedNearElementTransform / ScrollableElementTransform

		private static readonly DependencyPropertyKey FixedFarElementTransformPropertyKey = DependencyProperty.RegisterReadOnly("FixedFarElementTransform",
			typeof(Transform), typeof(RecordPresenter), new FrameworkPropertyMetadata(Transform.Identity));

		/// <summary>
		/// Identifies the <see cref="FixedFarElementTransform"/> dependency property
		/// </summary>
		public static readonly DependencyProperty FixedFarElementTransformProperty = FixedFarElementTransformPropertyKey.DependencyProperty;

		/// <summary>
		/// Returns the transform of the elements after the cells that stay at the far edge of the visible cells while the cells scroll.
		/// </summary>
		public Transform FixedFarElementTransform
		{
			get { return (Transform)this.GetValue(FixedFarElementTransformProperty); }
		}

		internal static readonly DependencyPropertyKey FixedNearElementTransformPropertyKey = DependencyProperty.RegisterReadOnly("FixedNearElementTransform",
			typeof(Transform), typeof(RecordPresenter), new FrameworkPropertyMetadata(Transform.Identity));

		/// <summary>
		/// Identifies the <see cref="FixedNearElementTransform"/> dependency property
		/// </summary>
		public static readonly DependencyProperty FixedNearElementTransformProperty = FixedNearElementTransformPropertyKey.DependencyProperty;

		/// <summary>
		/// Returns the transform of the elements before the cells (expansion indicator, record selector, description) that stay
		/// in place while the presenter is scrolled (with fixed fields).
		/// </summary>
		public Transform FixedNearElementTransform
		{
			get { return (Transform)this.GetValue(FixedNearElementTransformProperty); }
		}

		internal static readonly DependencyPropertyKey ScrollableElementTransformPropertyKey = DependencyProperty.RegisterReadOnly("ScrollableElementTransform",
			typeof(Transform), typeof(RecordPresenter), new FrameworkPropertyMetadata(Transform.Identity));

		/// <summary>
		/// Identifies the <see cref="ScrollableElementTransform"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ScrollableElementTransformProperty = ScrollableElementTransformPropertyKey.DependencyProperty;

		/// <summary>
		/// Returns the transform of the elements that scroll with the presenter's content.
		/// </summary>
		public Transform ScrollableElementTransform
		{
			get { return (Transform)this.GetValue(ScrollableElementTransformProperty); }
		}

		#endregion //FixedFarElementTransform / FixedNearElementTransform / ScrollableElementTransform

		#region HasHeaderContent

		private static readonly DependencyPropertyKey HasHeaderContentPropertyKey = DependencyProperty.RegisterReadOnly("HasHeaderContent",
			typeof(bool), typeof(RecordPresenter), new FrameworkPropertyMetadata(KnownBoxes.FalseBox));

		/// <summary>
		/// Identifies the <see cref="HasHeaderContent"/> dependency property
		/// </summary>
		public static readonly DependencyProperty HasHeaderContentProperty = HasHeaderContentPropertyKey.DependencyProperty;

		/// <summary>
		/// Returns true if the presenter shows the header of its field layout (a <see cref="HeaderPresenter"/>) above the record.
		/// </summary>
		public bool HasHeaderContent
		{
			get { return (bool)this.GetValue(HasHeaderContentProperty); }
		}

		#endregion //HasHeaderContent

		#region IsExpanded

		/// <summary>
		/// Identifies the <see cref="IsExpanded"/> dependency property
		/// </summary>
		public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register("IsExpanded",
			typeof(bool), typeof(RecordPresenter), new FrameworkPropertyMetadata(KnownBoxes.FalseBox,
				FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, new PropertyChangedCallback(OnIsExpandedChanged)));

		private static void OnIsExpandedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			RecordPresenter rp = (RecordPresenter)d;
			Record record = rp._record;

			if (rp._isSynchronizingIsExpanded || null == record)
				return;

			// the record may refuse (e.g. a canceled expanding event); the presenter then follows the record again
			record.IsExpanded = (bool)e.NewValue;

			rp.SynchronizeIsExpanded();
		}

		/// <summary>
		/// Returns or sets whether the record is expanded, showing its child records.
		/// </summary>
		/// <seealso cref="Infragistics.Windows.DataPresenter.Record.IsExpanded"/>
		public bool IsExpanded
		{
			get { return (bool)this.GetValue(IsExpandedProperty); }
			set { this.SetValue(IsExpandedProperty, KnownBoxes.FromValue(value)); }
		}

		#endregion //IsExpanded

		#region IsOpacityReduced

		/// <summary>
		/// Identifies the <see cref="IsOpacityReduced"/> dependency property
		/// </summary>
		public static readonly DependencyProperty IsOpacityReducedProperty = DependencyProperty.Register("IsOpacityReduced",
			typeof(bool), typeof(RecordPresenter), new FrameworkPropertyMetadata(KnownBoxes.FalseBox));

		/// <summary>
		/// Returns whether the record is filtered out with the <see cref="RecordFilterAction.ReduceOpacity"/> action.
		/// </summary>
		public bool IsOpacityReduced
		{
			get { return (bool)this.GetValue(IsOpacityReducedProperty); }
		}

		#endregion //IsOpacityReduced

		#region IsSelected

		private static readonly DependencyPropertyKey IsSelectedPropertyKey = DependencyProperty.RegisterReadOnly("IsSelected",
			typeof(bool), typeof(RecordPresenter), new FrameworkPropertyMetadata(KnownBoxes.FalseBox));

		/// <summary>
		/// Identifies the <see cref="IsSelected"/> dependency property
		/// </summary>
		public static readonly DependencyProperty IsSelectedProperty = IsSelectedPropertyKey.DependencyProperty;

		/// <summary>
		/// Returns whether the record is selected.
		/// </summary>
		public bool IsSelected
		{
			get { return (bool)this.GetValue(IsSelectedProperty); }
		}

		#endregion //IsSelected

		#region NestedContent

		private static readonly DependencyPropertyKey NestedContentPropertyKey = DependencyProperty.RegisterReadOnly("NestedContent",
			typeof(object), typeof(RecordPresenter), new FrameworkPropertyMetadata(null));

		/// <summary>
		/// Identifies the <see cref="NestedContent"/> dependency property
		/// </summary>
		public static readonly DependencyProperty NestedContentProperty = NestedContentPropertyKey.DependencyProperty;

		/// <summary>
		/// Returns the nested content of the presenter (set on the presenters that measure the chrome of the nested content), or null.
		/// </summary>
		public object NestedContent
		{
			get { return this.GetValue(NestedContentProperty); }
		}

		#endregion //NestedContent

		#region Record

		/// <summary>
		/// Returns the <see cref="Infragistics.Windows.DataPresenter.Record"/> that the presenter shows.
		/// </summary>
		public Record Record
		{
			get { return this._record; }
		}

		#endregion //Record

		#region RecordContentVisibility

		private static readonly DependencyPropertyKey RecordContentVisibilityPropertyKey = DependencyProperty.RegisterReadOnly("RecordContentVisibility",
			typeof(Visibility), typeof(RecordPresenter), new FrameworkPropertyMetadata(KnownBoxes.VisibilityVisibleBox));

		/// <summary>
		/// Identifies the <see cref="RecordContentVisibility"/> dependency property
		/// </summary>
		public static readonly DependencyProperty RecordContentVisibilityProperty = RecordContentVisibilityPropertyKey.DependencyProperty;

		/// <summary>
		/// Returns the visibility of the record's own content (collapsed for a header record, which only shows the header).
		/// </summary>
		public Visibility RecordContentVisibility
		{
			get { return (Visibility)this.GetValue(RecordContentVisibilityProperty); }
		}

		#endregion //RecordContentVisibility

		#endregion //Public Properties

		#region Internal Properties

		#region CellArea

		/// <summary>
		/// The area showing the cells of the record (for a header record, the label area of its header). The areas set
		/// themselves when their data context changes.
		/// </summary>
		internal RecordCellAreaBase CellArea
		{
			get
			{
				RecordCellAreaBase area = this._cellArea;
				bool labels = this.IsHeaderRecord;

				if (null != area && (area is HeaderLabelArea) == labels && this.IsAncestorOf(area))
					return area;

				// the area was set by another kind of record shown before, or belongs to another presenter: take the
				// area of the right kind from the template (not from nested records)
				if (labels)
					area = null != this._headerPresenter ? Utilities.GetDescendantFromType<HeaderLabelArea>(this._headerPresenter, true, null, typeof(RecordPresenter)) : null;
				else
					area = Utilities.GetDescendantFromType<RecordCellAreaBase>(this, true, a => !(a is HeaderLabelArea), typeof(RecordPresenter), typeof(HeaderPresenter));

				if (null != area)
					this._cellArea = area;

				return this._cellArea;
			}
			set
			{
				if (value == this._cellArea)
					return;

				this._cellArea = value;

				this.VerifyFixedFarTransform();
			}
		}

		#endregion //CellArea

		#region FixedFieldInfo

		internal static readonly DependencyProperty FixedFieldInfoProperty = VirtualizingDataRecordCellPanel.FixedFieldInfoProperty.AddOwner(
			typeof(RecordPresenter), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnFixedFieldInfoChanged)));

		private static readonly DependencyProperty FixedFieldOffsetProperty;
		private static readonly DependencyProperty FixedFieldExtentProperty;
		private static readonly DependencyProperty FixedFieldViewportExtentProperty;

		private static void OnFixedFieldInfoChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			RecordPresenter rp = (RecordPresenter)d;
			FixedFieldInfo info = (FixedFieldInfo)e.NewValue;

			if (null != info)
			{
				rp.SetBinding(FixedFieldOffsetProperty, Utilities.CreateBindingObject(FixedFieldInfo.OffsetProperty, BindingMode.OneWay, info));
				rp.SetBinding(FixedFieldExtentProperty, Utilities.CreateBindingObject(FixedFieldInfo.ExtentProperty, BindingMode.OneWay, info));
				rp.SetBinding(FixedFieldViewportExtentProperty, Utilities.CreateBindingObject(FixedFieldInfo.ViewportExtentProperty, BindingMode.OneWay, info));
			}
			else
			{
				BindingOperations.ClearBinding(rp, FixedFieldOffsetProperty);
				BindingOperations.ClearBinding(rp, FixedFieldExtentProperty);
				BindingOperations.ClearBinding(rp, FixedFieldViewportExtentProperty);
			}

			rp.VerifyFixedFarTransform();
		}

		private static void OnFixedFieldOffsetsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			RecordPresenter rp = (RecordPresenter)d;

			// the panel arranges the presenter scrolled by the offset: the elements before the cells are moved back by it to
			// stay in view, as the cell panel moves the fields fixed to the near edge
			if (e.Property == FixedFieldOffsetProperty)
			{
				FieldLayout fl = rp.FieldLayout;
				double offset = (double)e.NewValue;

				rp.SetValue(FixedNearElementTransformPropertyKey, null != fl && fl.IsHorizontal ? new TranslateTransform(0, offset) : new TranslateTransform(offset, 0));
			}

			rp.VerifyFixedFarTransform();
		}

		/// <summary>
		/// The scroll state of the fixed fields of the records of the panel that shows the presenter.
		/// </summary>
		internal FixedFieldInfo FixedFieldInfo
		{
			get { return (FixedFieldInfo)this.GetValue(FixedFieldInfoProperty); }
		}

		#endregion //FixedFieldInfo

		#region InternalClip

		/// <summary>
		/// Returns the clip the presenter is rendered with (set by its panel or from its layout), or null.
		/// </summary>
		internal Geometry InternalClip
		{
			get { return VisualTreeHelper.GetClip(this) ?? this.Clip; }
		}

		#endregion //InternalClip

		#region IsArrangedInView

		/// <summary>
		/// Returns or sets whether the panel arranged the presenter in view (false when it was arranged out of view).
		/// </summary>
		internal bool IsArrangedInView
		{
			get { return this._isArrangedInView; }
			set { this._isArrangedInView = value; }
		}

		#endregion //IsArrangedInView

		#region IsDeactivated

		/// <summary>
		/// Returns true if the presenter is kept, collapsed, by a recycling panel for reuse and shows no record in view.
		/// </summary>
		internal bool IsDeactivated
		{
			get
			{
				return this.Visibility == Visibility.Collapsed &&
					VisualTreeHelper.GetParent(this) is RecyclingItemsPanel;
			}
		}

		#endregion //IsDeactivated

		#region IsHeaderRecord

		/// <summary>
		/// Returns true if the presenter shows a <see cref="HeaderRecord"/>.
		/// </summary>
		internal bool IsHeaderRecord
		{
			get { return this._record is HeaderRecord; }
		}

		#endregion //IsHeaderRecord

		#region IsTemplateRecordPresenter

		// presenters created by the template record cache only measure the layout
		private bool IsTemplateRecordPresenter
		{
			get { return this.Tag == TemplateRecordPresenterId; }
		}

		#endregion //IsTemplateRecordPresenter

		#region ShouldDisplayRecordContent

		/// <summary>
		/// Returns true if the record's own content is shown (false for a header record or when the content was hidden).
		/// </summary>
		internal bool ShouldDisplayRecordContent
		{
			get { return this._isRecordContentVisible && null != this._record && !this.IsHeaderRecord; }
		}

		#endregion //ShouldDisplayRecordContent

		#region TreeExpander

		/// <summary>
		/// Returns or sets the expander element of the tree cell of the record (tree view), used to draw the tree lines.
		/// </summary>
		internal FrameworkElement TreeExpander
		{
			get { return this._treeExpander; }
			set { this._treeExpander = value; }
		}

		#endregion //TreeExpander

		#region WeakRef

		/// <summary>
		/// Returns a weak reference to the presenter (held by the record).
		/// </summary>
		internal WeakReference WeakRef
		{
			get
			{
				if (null == this._weakRef)
					this._weakRef = new WeakReference(this);

				return this._weakRef;
			}
		}

		#endregion //WeakRef

		#endregion //Internal Properties

		#endregion //Properties

		#region Methods

		#region Internal Methods

		#region ClearContainerForItem

		/// <summary>
		/// Releases the record when the presenter stops being the container of the item.
		/// </summary>
		internal virtual void ClearContainerForItem(object item)
		{
			Record record = this._record;

			if (null == record)
				return;

			PropertyChangedEventManager.RemoveListener(record, this, string.Empty);

			if (record.AssociatedRecordPresenter == this)
				record.AssociatedRecordPresenter = null;

			this.InitializeHeaderContent(false);

			this._record = null;
			this._isRecordContentVisible = true;

			this.ClearValue(FieldLayoutPropertyKey);
			this.ClearValue(RecordContentVisibilityPropertyKey);
			this.ClearValue(IsSelectedPropertyKey);
			this.ClearValue(IsOpacityReducedProperty);

			this._isSynchronizingIsExpanded = true;

			try
			{
				this.ClearValue(IsExpandedProperty);
			}
			finally
			{
				this._isSynchronizingIsExpanded = false;
			}
		}

		#endregion //ClearContainerForItem

		#region FocusIfAppropriate

		/// <summary>
		/// Moves the keyboard focus to the presenter when its record is active and the data presenter has the focus within
		/// but not on an element of this record.
		/// </summary>
		internal void FocusIfAppropriate()
		{
			Record record = this._record;
			DataPresenterBase dp = null != record ? record.DataPresenter : null;

			if (null == dp || !record.IsActive || this.IsTemplateRecordPresenter ||
				!dp.IsKeyboardFocusWithin || this.IsKeyboardFocusWithin || !this.IsVisible)
				return;

			if (!this.Focusable)
				this.Focusable = true;

			this.Focus();
		}

		#endregion //FocusIfAppropriate

		#region FromRecord

		/// <summary>
		/// Returns the presenter that shows the record, or null if it is not in view.
		/// </summary>
		internal static RecordPresenter FromRecord(Record record)
		{
			return null != record ? record.AssociatedRecordPresenter : null;
		}

		#endregion //FromRecord

		#region GetNestedContentSite / GetRecordContentSite

		/// <summary>
		/// Returns the element of the template that holds the nested content, or null.
		/// </summary>
		internal FrameworkElement GetNestedContentSite()
		{
			return this.GetTemplateChild(PartNestedContentSite) as FrameworkElement;
		}

		/// <summary>
		/// Returns the element of the template that holds the record's own content, or null.
		/// </summary>
		internal FrameworkElement GetRecordContentSite()
		{
			return this.GetTemplateChild(PartRecordContentSite) as FrameworkElement;
		}

		#endregion //GetNestedContentSite / GetRecordContentSite

		#region InitializeHeaderContent

		/// <summary>
		/// Shows the header of the field layout above the record (a <see cref="HeaderPresenter"/> from the field layout's cache)
		/// when <paramref name="showHeader"/> is true and the field layout shows its labels in a separate header; else removes it.
		/// </summary>
		internal void InitializeHeaderContent(bool showHeader)
		{
			FieldLayout fl = this.FieldLayout;

			showHeader = showHeader && null != fl && null != fl.HeaderAreaTemplate;

			if (null != this._headerPresenter && (!showHeader || this._headerFieldLayout != fl))
			{
				HeaderPresenter oldHeader = this._headerPresenter;
				FieldLayout oldFieldLayout = this._headerFieldLayout;

				this._headerPresenter = null;
				this._headerFieldLayout = null;

				if (null != this._headerContentSite && this._headerContentSite.Child == oldHeader)
					this._headerContentSite.Child = null;

				if (null != oldFieldLayout)
					oldFieldLayout.ReturnHeaderPresenterToCache(oldHeader);
			}

			if (showHeader && null == this._headerPresenter)
			{
				this._headerPresenter = fl.GetHeaderPresenterFromCache();
				this._headerFieldLayout = fl;
			}

			this.SetValue(HasHeaderContentPropertyKey, KnownBoxes.FromValue(null != this._headerPresenter));
			this.SynchronizeHeaderContentSite();
		}

		#endregion //InitializeHeaderContent

		#region InitializeNestedContent

		/// <summary>
		/// Sets the nested content of the presenter.
		/// </summary>
		internal void InitializeNestedContent(object nestedContent)
		{
			if (null == nestedContent)
				this.ClearValue(NestedContentPropertyKey);
			else
				this.SetValue(NestedContentPropertyKey, nestedContent);
		}

		#endregion //InitializeNestedContent

		#region InitializeNestedDataContent

		/// <summary>
		/// Called by the data presenter after a layout pass for the presenters queued for nested content: no view shows
		/// child records in nested panels (<see cref="ViewBase.IsNestedPanelsSupported"/>), so none is queued and the child
		/// records are listed flat by the view's panel.
		/// </summary>
		internal void InitializeNestedDataContent()
		{
		}

		#endregion //InitializeNestedDataContent

		#region Initialize...Visibility

		/// <summary>
		/// Shows or hides the content of a data record's presenter.
		/// </summary>
		internal void InitializeRecordContentVisibility(bool visible)
		{
			if (this is DataRecordPresenter)
				this.SetRecordContentVisible(visible);
		}

		/// <summary>
		/// Shows or hides the content of an expandable field record's presenter.
		/// </summary>
		internal void InitializeExpandableRecordContentVisibility(bool visible)
		{
			if (this is ExpandableFieldRecordPresenter)
				this.SetRecordContentVisible(visible);
		}

		/// <summary>
		/// Shows or hides the content (the description) of a group-by record's presenter.
		/// </summary>
		internal void InitializeGroupByRecordContentVisibility(bool visible)
		{
			if (this is GroupByRecordPresenter)
				this.SetRecordContentVisible(visible);
		}

		#endregion //Initialize...Visibility

		#region OnRecordRemoved

		/// <summary>
		/// Called when the record, which was selected, has been removed from its collection: it is no longer selected.
		/// </summary>
		internal void OnRecordRemoved()
		{
			this.SetValue(IsSelectedPropertyKey, KnownBoxes.FromValue(null != this._record && this._record.IsSelected));
		}

		#endregion //OnRecordRemoved

		#region PrepareContainerForItem

		/// <summary>
		/// Initializes the presenter as the container of the item (a <see cref="Infragistics.Windows.DataPresenter.Record"/>).
		/// </summary>
		internal virtual void PrepareContainerForItem(object item)
		{
			Record record = item as Record;

			if (record != this._record && null != this._record)
				this.ClearContainerForItem(this._record);

			if (null == record)
				return;

			this._record = record;

			if (this.DataContext != record)
				this.DataContext = record;

			this.SetValue(FieldLayoutPropertyKey, record.FieldLayout);

			record.AssociatedRecordPresenter = this;

			PropertyChangedEventManager.RemoveListener(record, this, string.Empty);
			PropertyChangedEventManager.AddListener(record, this, string.Empty);

			this._isRecordContentVisible = !(record is HeaderRecord);
			this.SetValue(RecordContentVisibilityPropertyKey, this._isRecordContentVisible ? KnownBoxes.VisibilityVisibleBox : KnownBoxes.VisibilityCollapsedBox);

			this.SynchronizeIsExpanded();
			this.SynchronizeExpansionIndicatorVisibility();
			this.SynchronizeFilterState();
			this.SetValue(IsSelectedPropertyKey, KnownBoxes.FromValue(record.IsSelected));

			this.InitializeHeaderContent(record is HeaderRecord);

			this._styleHelper.InvalidateStyle();
		}

		#endregion //PrepareContainerForItem

		#region VerifyFixedFarTransform

		/// <summary>
		/// Updates the transform of the far fixed elements so they stay at the far edge of the cells in view: the cells beyond
		/// the viewport are clipped by the cell area and the cell area's render offset shifts them.
		/// </summary>
		internal void VerifyFixedFarTransform()
		{
			FixedFieldInfo info = this.FixedFieldInfo;
			RecordCellAreaBase area = this._cellArea;
			FieldLayout fl = this.FieldLayout;
			double delta = 0;
			bool isHorizontal = false;

			if (null != info && null != area && null != fl)
			{
				isHorizontal = fl.IsHorizontal;

				double offsetFromFar = Math.Max(info.Extent - info.ViewportExtent - info.Offset, 0);
				Vector renderOffset = area.RenderOffset;

				delta = (isHorizontal ? renderOffset.Y : renderOffset.X) - offsetFromFar;
			}

			TranslateTransform current = this.FixedFarElementTransform as TranslateTransform;
			double currentDelta = null == current ? 0 : (isHorizontal ? current.Y : current.X);

			if (GridUtilities.AreClose(delta, currentDelta) && (null != current || delta == 0))
				return;

			if (GridUtilities.AreClose(delta, 0))
				this.ClearValue(FixedFarElementTransformPropertyKey);
			else
				this.SetValue(FixedFarElementTransformPropertyKey, isHorizontal ? new TranslateTransform(0, delta) : new TranslateTransform(delta, 0));
		}

		#endregion //VerifyFixedFarTransform

		#endregion //Internal Methods

		#region Private Methods

		#region OnRecordPropertyChanged

		private void OnRecordPropertyChanged(string propertyName)
		{
			switch (propertyName)
			{
				case "IsExpanded":
					this.SynchronizeIsExpanded();
					break;
				case "ExpansionIndicatorVisibility":
				case "HasChildren":
					this.SynchronizeExpansionIndicatorVisibility();
					break;
				case "IsFilteredOut":
				case "FilterAction":
				case "IsEnabledResolved":
					this.SynchronizeFilterState();
					break;
				case "IsSelected":
					this.SetValue(IsSelectedPropertyKey, KnownBoxes.FromValue(this._record.IsSelected));
					break;
			}
		}

		#endregion //OnRecordPropertyChanged

		#region SetRecordContentVisible

		private void SetRecordContentVisible(bool visible)
		{
			visible = visible && !this.IsHeaderRecord;

			this._isRecordContentVisible = visible;
			this.SetValue(RecordContentVisibilityPropertyKey, visible ? KnownBoxes.VisibilityVisibleBox : KnownBoxes.VisibilityCollapsedBox);
		}

		#endregion //SetRecordContentVisible

		#region SynchronizeExpansionIndicatorVisibility

		private void SynchronizeExpansionIndicatorVisibility()
		{
			Record record = this._record;
			Visibility visibility = Visibility.Collapsed;

			if (record is HeaderRecord)
			{
				FieldLayout fl = record.FieldLayout;
				DataPresenterBase dp = record.DataPresenter;

				// keep the space of the data records' indicators so the labels line up with the cells
				if (null != fl && null != dp && dp.IsNestedDataDisplayEnabled && !dp.IsTreeView && fl.Fields.NotCollapsedExpandableFieldsCount > 0)
					visibility = Visibility.Hidden;
			}
			// in a tree view a data record shows its expansion indicator in its tree cell (TreeCellValuePresenter)
			else if (null != record && !(record is DataRecord && record.DataPresenter.IsTreeView))
				visibility = record.ExpansionIndicatorVisibility;

			this.SetValue(ExpansionIndicatorVisibilityPropertyKey, KnownBoxes.FromValue(visibility));
		}

		#endregion //SynchronizeExpansionIndicatorVisibility

		#region SynchronizeFilterState

		private void SynchronizeFilterState()
		{
			Record record = this._record;

			bool reduceOpacity = null != record &&
				record.InternalIsFilteredOut_NoVerify &&
				(record._cachedFilterState & Record.FilterState.ReduceOpacity) != 0;

			if (reduceOpacity)
				this.SetValue(IsOpacityReducedProperty, KnownBoxes.TrueBox);
			else
				this.ClearValue(IsOpacityReducedProperty);

			// a record that is filtered out with the Disable action (or not enabled) is shown disabled
			if (null != record && !record.IsEnabledResolved)
				this.SetValue(UIElement.IsEnabledProperty, KnownBoxes.FalseBox);
			else
				this.ClearValue(UIElement.IsEnabledProperty);
		}

		#endregion //SynchronizeFilterState

		#region SynchronizeHeaderContentSite

		private void SynchronizeHeaderContentSite()
		{
			Decorator site = this._headerContentSite;

			if (null == site || site.Child == this._headerPresenter)
				return;

			if (site.Child is HeaderPresenter || null == this._headerPresenter)
				site.Child = null;

			if (null != this._headerPresenter)
			{
				Decorator oldSite = VisualTreeHelper.GetParent(this._headerPresenter) as Decorator;

				if (null != oldSite)
					oldSite.Child = null;

				site.Child = this._headerPresenter;
			}
		}

		#endregion //SynchronizeHeaderContentSite

		#region SynchronizeIsExpanded

		// the presenter follows the record's expanded state
		private void SynchronizeIsExpanded()
		{
			Record record = this._record;
			bool isExpanded = null != record && record.IsExpanded;

			if (this.IsExpanded != isExpanded)
			{
				this._isSynchronizingIsExpanded = true;

				try
				{
					this.SetCurrentValue(IsExpandedProperty, KnownBoxes.FromValue(isExpanded));
				}
				finally
				{
					this._isSynchronizingIsExpanded = false;
				}
			}
		}

		#endregion //SynchronizeIsExpanded

		#endregion //Private Methods

		#endregion //Methods

		#region IWeakEventListener Members

		bool IWeakEventListener.ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
		{
			if (managerType != typeof(PropertyChangedEventManager))
				return false;

			if (sender == this._record)
				this.OnRecordPropertyChanged(((PropertyChangedEventArgs)e).PropertyName);

			return true;
		}

		#endregion //IWeakEventListener Members
	}
}
