using System;
using System.Collections;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Windows.Controls;
using Infragistics.Windows.Editors;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Default settings of a field. An unset property (null, NaN or a Default value) defers to the same property of the
	/// <see cref="FieldLayout.FieldSettings"/> of the field layout and then of the <see cref="DataPresenterBase.FieldSettings"/>.
	/// </summary>
	public class FieldSettings : DependencyObjectNotifier
	{
		#region Private Members

		private bool _hasFieldBinding;

		#endregion //Private Members

		#region Constructor

		/// <summary>
		/// Initializes a new <see cref="FieldSettings"/> with no property set.
		/// </summary>
		public FieldSettings()
		{
		}

		#endregion //Constructor

		#region Properties

		#region Public Properties

		#region AllowCellVirtualization

		/// <summary>
		/// Identifies the <see cref="AllowCellVirtualization"/> dependency property
		/// </summary>
		public static readonly DependencyProperty AllowCellVirtualizationProperty = DependencyProperty.Register("AllowCellVirtualization",
			typeof(bool?), typeof(FieldSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines whether the cells of the field may be virtualized (created only when in view). An unset value defers to the field layout's and the data presenter's settings.
		/// </summary>
		/// <seealso cref="AllowCellVirtualizationProperty"/>
		public bool? AllowCellVirtualization
		{
			get
			{
				return (bool?)this.GetValue(FieldSettings.AllowCellVirtualizationProperty);
			}
			set
			{
				this.SetValue(FieldSettings.AllowCellVirtualizationProperty, value);
			}
		}

		#endregion //AllowCellVirtualization

		#region AllowCrossFieldRecordFiltering

		/// <summary>
		/// Identifies the <see cref="AllowCrossFieldRecordFiltering"/> dependency property
		/// </summary>
		public static readonly DependencyProperty AllowCrossFieldRecordFilteringProperty = DependencyProperty.Register("AllowCrossFieldRecordFiltering",
			typeof(bool?), typeof(FieldSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines whether the user may define record filter conditions that span several fields.
		/// </summary>
		/// <seealso cref="AllowCrossFieldRecordFilteringProperty"/>
		public bool? AllowCrossFieldRecordFiltering
		{
			get
			{
				return (bool?)this.GetValue(FieldSettings.AllowCrossFieldRecordFilteringProperty);
			}
			set
			{
				this.SetValue(FieldSettings.AllowCrossFieldRecordFilteringProperty, value);
			}
		}

		#endregion //AllowCrossFieldRecordFiltering

		#region AllowEdit

		/// <summary>
		/// Identifies the <see cref="AllowEdit"/> dependency property
		/// </summary>
		public static readonly DependencyProperty AllowEditProperty = DependencyProperty.Register("AllowEdit",
			typeof(bool?), typeof(FieldSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines whether the cells of the field may be edited by the user.
		/// </summary>
		/// <seealso cref="AllowEditProperty"/>
		public bool? AllowEdit
		{
			get
			{
				return (bool?)this.GetValue(FieldSettings.AllowEditProperty);
			}
			set
			{
				this.SetValue(FieldSettings.AllowEditProperty, value);
			}
		}

		#endregion //AllowEdit

		#region AllowFixing

		/// <summary>
		/// Identifies the <see cref="AllowFixing"/> dependency property
		/// </summary>
		public static readonly DependencyProperty AllowFixingProperty = DependencyProperty.Register("AllowFixing",
			typeof(AllowFieldFixing), typeof(FieldSettings), new FrameworkPropertyMetadata(AllowFieldFixing.Default, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines whether and where the user may fix the field.
		/// </summary>
		/// <seealso cref="AllowFixingProperty"/>
		public AllowFieldFixing AllowFixing
		{
			get
			{
				return (AllowFieldFixing)this.GetValue(FieldSettings.AllowFixingProperty);
			}
			set
			{
				this.SetValue(FieldSettings.AllowFixingProperty, value);
			}
		}

		#endregion //AllowFixing

		#region AllowGroupBy

		/// <summary>
		/// Identifies the <see cref="AllowGroupBy"/> dependency property
		/// </summary>
		public static readonly DependencyProperty AllowGroupByProperty = DependencyProperty.Register("AllowGroupBy",
			typeof(bool?), typeof(FieldSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines whether the user may group records by the field.
		/// </summary>
		/// <seealso cref="AllowGroupByProperty"/>
		public bool? AllowGroupBy
		{
			get
			{
				return (bool?)this.GetValue(FieldSettings.AllowGroupByProperty);
			}
			set
			{
				this.SetValue(FieldSettings.AllowGroupByProperty, value);
			}
		}

		#endregion //AllowGroupBy

		#region AllowHiding

		/// <summary>
		/// Identifies the <see cref="AllowHiding"/> dependency property
		/// </summary>
		public static readonly DependencyProperty AllowHidingProperty = DependencyProperty.Register("AllowHiding",
			typeof(AllowFieldHiding), typeof(FieldSettings), new FrameworkPropertyMetadata(AllowFieldHiding.Default, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines whether the field can be hidden by the user and how it is hidden.
		/// </summary>
		/// <seealso cref="AllowHidingProperty"/>
		public AllowFieldHiding AllowHiding
		{
			get
			{
				return (AllowFieldHiding)this.GetValue(FieldSettings.AllowHidingProperty);
			}
			set
			{
				this.SetValue(FieldSettings.AllowHidingProperty, value);
			}
		}

		#endregion //AllowHiding

		#region AllowLabelVirtualization

		/// <summary>
		/// Identifies the <see cref="AllowLabelVirtualization"/> dependency property
		/// </summary>
		public static readonly DependencyProperty AllowLabelVirtualizationProperty = DependencyProperty.Register("AllowLabelVirtualization",
			typeof(bool?), typeof(FieldSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines whether the label of the field may be virtualized.
		/// </summary>
		/// <seealso cref="AllowLabelVirtualizationProperty"/>
		public bool? AllowLabelVirtualization
		{
			get
			{
				return (bool?)this.GetValue(FieldSettings.AllowLabelVirtualizationProperty);
			}
			set
			{
				this.SetValue(FieldSettings.AllowLabelVirtualizationProperty, value);
			}
		}

		#endregion //AllowLabelVirtualization

		#region AllowRecordFiltering

		/// <summary>
		/// Identifies the <see cref="AllowRecordFiltering"/> dependency property
		/// </summary>
		public static readonly DependencyProperty AllowRecordFilteringProperty = DependencyProperty.Register("AllowRecordFiltering",
			typeof(bool?), typeof(FieldSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines whether the user may filter records by the values of the field.
		/// </summary>
		/// <seealso cref="AllowRecordFilteringProperty"/>
		public bool? AllowRecordFiltering
		{
			get
			{
				return (bool?)this.GetValue(FieldSettings.AllowRecordFilteringProperty);
			}
			set
			{
				this.SetValue(FieldSettings.AllowRecordFilteringProperty, value);
			}
		}

		#endregion //AllowRecordFiltering

		#region AllowResize

		/// <summary>
		/// Identifies the <see cref="AllowResize"/> dependency property
		/// </summary>
		public static readonly DependencyProperty AllowResizeProperty = DependencyProperty.Register("AllowResize",
			typeof(bool?), typeof(FieldSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines whether the user may change the width/height of the field.
		/// </summary>
		/// <seealso cref="AllowResizeProperty"/>
		public bool? AllowResize
		{
			get
			{
				return (bool?)this.GetValue(FieldSettings.AllowResizeProperty);
			}
			set
			{
				this.SetValue(FieldSettings.AllowResizeProperty, value);
			}
		}

		#endregion //AllowResize

		#region AllowSorting

		/// <summary>
		/// Identifies the <see cref="AllowSorting"/> dependency property
		/// </summary>
		public static readonly DependencyProperty AllowSortingProperty = DependencyProperty.Register("AllowSorting",
			typeof(bool?), typeof(FieldSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines whether the user may sort records by the field.
		/// </summary>
		/// <seealso cref="AllowSortingProperty"/>
		public bool? AllowSorting
		{
			get
			{
				return (bool?)this.GetValue(FieldSettings.AllowSortingProperty);
			}
			set
			{
				this.SetValue(FieldSettings.AllowSortingProperty, value);
			}
		}

		#endregion //AllowSorting

		#region AllowSummaries

		/// <summary>
		/// Identifies the <see cref="AllowSummaries"/> dependency property
		/// </summary>
		public static readonly DependencyProperty AllowSummariesProperty = DependencyProperty.Register("AllowSummaries",
			typeof(bool?), typeof(FieldSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines whether the user may select summaries for the field.
		/// </summary>
		/// <seealso cref="AllowSummariesProperty"/>
		public bool? AllowSummaries
		{
			get
			{
				return (bool?)this.GetValue(FieldSettings.AllowSummariesProperty);
			}
			set
			{
				this.SetValue(FieldSettings.AllowSummariesProperty, value);
			}
		}

		#endregion //AllowSummaries

		#region AutoSizeOptions

		/// <summary>
		/// Identifies the <see cref="AutoSizeOptions"/> dependency property
		/// </summary>
		public static readonly DependencyProperty AutoSizeOptionsProperty = DependencyProperty.Register("AutoSizeOptions",
			typeof(FieldAutoSizeOptions?), typeof(FieldSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines which parts of the field (label, cells, ...) are considered when the field is auto sized.
		/// </summary>
		/// <seealso cref="AutoSizeOptionsProperty"/>
		public FieldAutoSizeOptions? AutoSizeOptions
		{
			get
			{
				return (FieldAutoSizeOptions?)this.GetValue(FieldSettings.AutoSizeOptionsProperty);
			}
			set
			{
				this.SetValue(FieldSettings.AutoSizeOptionsProperty, value);
			}
		}

		#endregion //AutoSizeOptions

		#region AutoSizeScope

		/// <summary>
		/// Identifies the <see cref="AutoSizeScope"/> dependency property
		/// </summary>
		public static readonly DependencyProperty AutoSizeScopeProperty = DependencyProperty.Register("AutoSizeScope",
			typeof(FieldAutoSizeScope), typeof(FieldSettings), new FrameworkPropertyMetadata(FieldAutoSizeScope.Default, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines which records are considered when the field is auto sized.
		/// </summary>
		/// <seealso cref="AutoSizeScopeProperty"/>
		public FieldAutoSizeScope AutoSizeScope
		{
			get
			{
				return (FieldAutoSizeScope)this.GetValue(FieldSettings.AutoSizeScopeProperty);
			}
			set
			{
				this.SetValue(FieldSettings.AutoSizeScopeProperty, value);
			}
		}

		#endregion //AutoSizeScope

		#region CellClickAction

		/// <summary>
		/// Identifies the <see cref="CellClickAction"/> dependency property
		/// </summary>
		public static readonly DependencyProperty CellClickActionProperty = DependencyProperty.Register("CellClickAction",
			typeof(CellClickAction), typeof(FieldSettings), new FrameworkPropertyMetadata(CellClickAction.Default, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines what happens when the user clicks on a cell of the field.
		/// </summary>
		/// <seealso cref="CellClickActionProperty"/>
		public CellClickAction CellClickAction
		{
			get
			{
				return (CellClickAction)this.GetValue(FieldSettings.CellClickActionProperty);
			}
			set
			{
				this.SetValue(FieldSettings.CellClickActionProperty, value);
			}
		}

		#endregion //CellClickAction

		#region CellContentAlignment

		/// <summary>
		/// Identifies the <see cref="CellContentAlignment"/> dependency property
		/// </summary>
		public static readonly DependencyProperty CellContentAlignmentProperty = DependencyProperty.Register("CellContentAlignment",
			typeof(CellContentAlignment), typeof(FieldSettings), new FrameworkPropertyMetadata(CellContentAlignment.Default, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines the placement of the label relative to the cell value and whether either is shown alone.
		/// </summary>
		/// <seealso cref="CellContentAlignmentProperty"/>
		public CellContentAlignment CellContentAlignment
		{
			get
			{
				return (CellContentAlignment)this.GetValue(FieldSettings.CellContentAlignmentProperty);
			}
			set
			{
				this.SetValue(FieldSettings.CellContentAlignmentProperty, value);
			}
		}

		#endregion //CellContentAlignment

		#region CellHeight

		/// <summary>
		/// Identifies the <see cref="CellHeight"/> dependency property
		/// </summary>
		public static readonly DependencyProperty CellHeightProperty = DependencyProperty.Register("CellHeight",
			typeof(double), typeof(FieldSettings), new FrameworkPropertyMetadata(double.NaN, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// The height of the cells of the field. NaN means not set.
		/// </summary>
		/// <seealso cref="CellHeightProperty"/>
		public double CellHeight
		{
			get
			{
				return (double)this.GetValue(FieldSettings.CellHeightProperty);
			}
			set
			{
				this.SetValue(FieldSettings.CellHeightProperty, value);
			}
		}

		#endregion //CellHeight

		#region CellMaxHeight

		/// <summary>
		/// Identifies the <see cref="CellMaxHeight"/> dependency property
		/// </summary>
		public static readonly DependencyProperty CellMaxHeightProperty = DependencyProperty.Register("CellMaxHeight",
			typeof(double), typeof(FieldSettings), new FrameworkPropertyMetadata(double.NaN, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// The maximum height of the cells of the field. NaN means not set.
		/// </summary>
		/// <seealso cref="CellMaxHeightProperty"/>
		public double CellMaxHeight
		{
			get
			{
				return (double)this.GetValue(FieldSettings.CellMaxHeightProperty);
			}
			set
			{
				this.SetValue(FieldSettings.CellMaxHeightProperty, value);
			}
		}

		#endregion //CellMaxHeight

		#region CellMaxWidth

		/// <summary>
		/// Identifies the <see cref="CellMaxWidth"/> dependency property
		/// </summary>
		public static readonly DependencyProperty CellMaxWidthProperty = DependencyProperty.Register("CellMaxWidth",
			typeof(double), typeof(FieldSettings), new FrameworkPropertyMetadata(double.NaN, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// The maximum width of the cells of the field. NaN means not set.
		/// </summary>
		/// <seealso cref="CellMaxWidthProperty"/>
		public double CellMaxWidth
		{
			get
			{
				return (double)this.GetValue(FieldSettings.CellMaxWidthProperty);
			}
			set
			{
				this.SetValue(FieldSettings.CellMaxWidthProperty, value);
			}
		}

		#endregion //CellMaxWidth

		#region CellMinHeight

		/// <summary>
		/// Identifies the <see cref="CellMinHeight"/> dependency property
		/// </summary>
		public static readonly DependencyProperty CellMinHeightProperty = DependencyProperty.Register("CellMinHeight",
			typeof(double), typeof(FieldSettings), new FrameworkPropertyMetadata(double.NaN, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// The minimum height of the cells of the field. NaN means not set.
		/// </summary>
		/// <seealso cref="CellMinHeightProperty"/>
		public double CellMinHeight
		{
			get
			{
				return (double)this.GetValue(FieldSettings.CellMinHeightProperty);
			}
			set
			{
				this.SetValue(FieldSettings.CellMinHeightProperty, value);
			}
		}

		#endregion //CellMinHeight

		#region CellMinWidth

		/// <summary>
		/// Identifies the <see cref="CellMinWidth"/> dependency property
		/// </summary>
		public static readonly DependencyProperty CellMinWidthProperty = DependencyProperty.Register("CellMinWidth",
			typeof(double), typeof(FieldSettings), new FrameworkPropertyMetadata(double.NaN, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// The minimum width of the cells of the field. NaN means not set.
		/// </summary>
		/// <seealso cref="CellMinWidthProperty"/>
		public double CellMinWidth
		{
			get
			{
				return (double)this.GetValue(FieldSettings.CellMinWidthProperty);
			}
			set
			{
				this.SetValue(FieldSettings.CellMinWidthProperty, value);
			}
		}

		#endregion //CellMinWidth

		#region CellPresenterStyle

		/// <summary>
		/// Identifies the <see cref="CellPresenterStyle"/> dependency property
		/// </summary>
		public static readonly DependencyProperty CellPresenterStyleProperty = DependencyProperty.Register("CellPresenterStyle",
			typeof(Style), typeof(FieldSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// The style applied to the CellPresenter elements of the field.
		/// </summary>
		/// <seealso cref="CellPresenterStyleProperty"/>
		public Style CellPresenterStyle
		{
			get
			{
				return (Style)this.GetValue(FieldSettings.CellPresenterStyleProperty);
			}
			set
			{
				this.SetValue(FieldSettings.CellPresenterStyleProperty, value);
			}
		}

		#endregion //CellPresenterStyle

		#region CellPresenterStyleSelector

		/// <summary>
		/// Identifies the <see cref="CellPresenterStyleSelector"/> dependency property
		/// </summary>
		public static readonly DependencyProperty CellPresenterStyleSelectorProperty = DependencyProperty.Register("CellPresenterStyleSelector",
			typeof(StyleSelector), typeof(FieldSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// A selector that chooses the style for the CellPresenter elements of the field.
		/// </summary>
		/// <seealso cref="CellPresenterStyleSelectorProperty"/>
		public StyleSelector CellPresenterStyleSelector
		{
			get
			{
				return (StyleSelector)this.GetValue(FieldSettings.CellPresenterStyleSelectorProperty);
			}
			set
			{
				this.SetValue(FieldSettings.CellPresenterStyleSelectorProperty, value);
			}
		}

		#endregion //CellPresenterStyleSelector

		#region CellValuePresenterStyle

		/// <summary>
		/// Identifies the <see cref="CellValuePresenterStyle"/> dependency property
		/// </summary>
		public static readonly DependencyProperty CellValuePresenterStyleProperty = DependencyProperty.Register("CellValuePresenterStyle",
			typeof(Style), typeof(FieldSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// The style applied to the CellValuePresenter elements of the field.
		/// </summary>
		/// <seealso cref="CellValuePresenterStyleProperty"/>
		public Style CellValuePresenterStyle
		{
			get
			{
				return (Style)this.GetValue(FieldSettings.CellValuePresenterStyleProperty);
			}
			set
			{
				this.SetValue(FieldSettings.CellValuePresenterStyleProperty, value);
			}
		}

		#endregion //CellValuePresenterStyle

		#region CellValuePresenterStyleSelector

		/// <summary>
		/// Identifies the <see cref="CellValuePresenterStyleSelector"/> dependency property
		/// </summary>
		public static readonly DependencyProperty CellValuePresenterStyleSelectorProperty = DependencyProperty.Register("CellValuePresenterStyleSelector",
			typeof(StyleSelector), typeof(FieldSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// A selector that chooses the style for the CellValuePresenter elements of the field.
		/// </summary>
		/// <seealso cref="CellValuePresenterStyleSelectorProperty"/>
		public StyleSelector CellValuePresenterStyleSelector
		{
			get
			{
				return (StyleSelector)this.GetValue(FieldSettings.CellValuePresenterStyleSelectorProperty);
			}
			set
			{
				this.SetValue(FieldSettings.CellValuePresenterStyleSelectorProperty, value);
			}
		}

		#endregion //CellValuePresenterStyleSelector

		#region CellVisibilityWhenGrouped

		/// <summary>
		/// Identifies the <see cref="CellVisibilityWhenGrouped"/> dependency property
		/// </summary>
		public static readonly DependencyProperty CellVisibilityWhenGroupedProperty = DependencyProperty.Register("CellVisibilityWhenGrouped",
			typeof(Visibility?), typeof(FieldSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// The visibility of the cells of the field while the records are grouped by it.
		/// </summary>
		/// <seealso cref="CellVisibilityWhenGroupedProperty"/>
		public Visibility? CellVisibilityWhenGrouped
		{
			get
			{
				return (Visibility?)this.GetValue(FieldSettings.CellVisibilityWhenGroupedProperty);
			}
			set
			{
				this.SetValue(FieldSettings.CellVisibilityWhenGroupedProperty, value);
			}
		}

		#endregion //CellVisibilityWhenGrouped

		#region CellWidth

		/// <summary>
		/// Identifies the <see cref="CellWidth"/> dependency property
		/// </summary>
		public static readonly DependencyProperty CellWidthProperty = DependencyProperty.Register("CellWidth",
			typeof(double), typeof(FieldSettings), new FrameworkPropertyMetadata(double.NaN, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// The width of the cells of the field. NaN means not set.
		/// </summary>
		/// <seealso cref="CellWidthProperty"/>
		public double CellWidth
		{
			get
			{
				return (double)this.GetValue(FieldSettings.CellWidthProperty);
			}
			set
			{
				this.SetValue(FieldSettings.CellWidthProperty, value);
			}
		}

		#endregion //CellWidth

		#region CollapseWhenEmpty

		/// <summary>
		/// Identifies the <see cref="CollapseWhenEmpty"/> dependency property
		/// </summary>
		public static readonly DependencyProperty CollapseWhenEmptyProperty = DependencyProperty.Register("CollapseWhenEmpty",
			typeof(bool?), typeof(FieldSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines whether the cells of the field are collapsed when they hold no value.
		/// </summary>
		/// <seealso cref="CollapseWhenEmptyProperty"/>
		public bool? CollapseWhenEmpty
		{
			get
			{
				return (bool?)this.GetValue(FieldSettings.CollapseWhenEmptyProperty);
			}
			set
			{
				this.SetValue(FieldSettings.CollapseWhenEmptyProperty, value);
			}
		}

		#endregion //CollapseWhenEmpty

		#region DataItemUpdateTrigger

		/// <summary>
		/// Identifies the <see cref="DataItemUpdateTrigger"/> dependency property
		/// </summary>
		public static readonly DependencyProperty DataItemUpdateTriggerProperty = DependencyProperty.Register("DataItemUpdateTrigger",
			typeof(DataItemUpdateTrigger), typeof(FieldSettings), new FrameworkPropertyMetadata(DataItemUpdateTrigger.Default, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines when an edited cell value is written back to the data item.
		/// </summary>
		/// <seealso cref="DataItemUpdateTriggerProperty"/>
		public DataItemUpdateTrigger DataItemUpdateTrigger
		{
			get
			{
				return (DataItemUpdateTrigger)this.GetValue(FieldSettings.DataItemUpdateTriggerProperty);
			}
			set
			{
				this.SetValue(FieldSettings.DataItemUpdateTriggerProperty, value);
			}
		}

		#endregion //DataItemUpdateTrigger

		#region DataValueChangedHistoryLimit

		/// <summary>
		/// Identifies the <see cref="DataValueChangedHistoryLimit"/> dependency property
		/// </summary>
		public static readonly DependencyProperty DataValueChangedHistoryLimitProperty = DependencyProperty.Register("DataValueChangedHistoryLimit",
			typeof(int?), typeof(FieldSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// The number of value changes kept for each cell of the field when data value change notifications are active.
		/// </summary>
		/// <seealso cref="DataValueChangedHistoryLimitProperty"/>
		public int? DataValueChangedHistoryLimit
		{
			get
			{
				return (int?)this.GetValue(FieldSettings.DataValueChangedHistoryLimitProperty);
			}
			set
			{
				this.SetValue(FieldSettings.DataValueChangedHistoryLimitProperty, value);
			}
		}

		#endregion //DataValueChangedHistoryLimit

		#region DataValueChangedNotificationsActive

		/// <summary>
		/// Identifies the <see cref="DataValueChangedNotificationsActive"/> dependency property
		/// </summary>
		public static readonly DependencyProperty DataValueChangedNotificationsActiveProperty = DependencyProperty.Register("DataValueChangedNotificationsActive",
			typeof(bool?), typeof(FieldSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines whether the DataValueChanged event is raised for the cells of the field.
		/// </summary>
		/// <seealso cref="DataValueChangedNotificationsActiveProperty"/>
		public bool? DataValueChangedNotificationsActive
		{
			get
			{
				return (bool?)this.GetValue(FieldSettings.DataValueChangedNotificationsActiveProperty);
			}
			set
			{
				this.SetValue(FieldSettings.DataValueChangedNotificationsActiveProperty, value);
			}
		}

		#endregion //DataValueChangedNotificationsActive

		#region DataValueChangedScope

		/// <summary>
		/// Identifies the <see cref="DataValueChangedScope"/> dependency property
		/// </summary>
		public static readonly DependencyProperty DataValueChangedScopeProperty = DependencyProperty.Register("DataValueChangedScope",
			typeof(DataValueChangedScope), typeof(FieldSettings), new FrameworkPropertyMetadata(DataValueChangedScope.Default, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines for which records the data value changes of the field are tracked.
		/// </summary>
		/// <seealso cref="DataValueChangedScopeProperty"/>
		public DataValueChangedScope DataValueChangedScope
		{
			get
			{
				return (DataValueChangedScope)this.GetValue(FieldSettings.DataValueChangedScopeProperty);
			}
			set
			{
				this.SetValue(FieldSettings.DataValueChangedScopeProperty, value);
			}
		}

		#endregion //DataValueChangedScope

		#region EditAsType

		/// <summary>
		/// Identifies the <see cref="EditAsType"/> dependency property
		/// </summary>
		public static readonly DependencyProperty EditAsTypeProperty = DependencyProperty.Register("EditAsType",
			typeof(Type), typeof(FieldSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// The type that the values of the field are edited as.
		/// </summary>
		/// <seealso cref="EditAsTypeProperty"/>
		public Type EditAsType
		{
			get
			{
				return (Type)this.GetValue(FieldSettings.EditAsTypeProperty);
			}
			set
			{
				this.SetValue(FieldSettings.EditAsTypeProperty, value);
			}
		}

		#endregion //EditAsType

		#region EditModeBehaviorOnDataUpdate

		/// <summary>
		/// Identifies the <see cref="EditModeBehaviorOnDataUpdate"/> dependency property
		/// </summary>
		public static readonly DependencyProperty EditModeBehaviorOnDataUpdateProperty = DependencyProperty.Register("EditModeBehaviorOnDataUpdate",
			typeof(EditModeBehaviorOnDataUpdate), typeof(FieldSettings), new FrameworkPropertyMetadata(EditModeBehaviorOnDataUpdate.Default, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines what happens to a cell in edit mode when its underlying data changes.
		/// </summary>
		/// <seealso cref="EditModeBehaviorOnDataUpdateProperty"/>
		public EditModeBehaviorOnDataUpdate EditModeBehaviorOnDataUpdate
		{
			get
			{
				return (EditModeBehaviorOnDataUpdate)this.GetValue(FieldSettings.EditModeBehaviorOnDataUpdateProperty);
			}
			set
			{
				this.SetValue(FieldSettings.EditModeBehaviorOnDataUpdateProperty, value);
			}
		}

		#endregion //EditModeBehaviorOnDataUpdate

		#region EditorStyle

		/// <summary>
		/// Identifies the <see cref="EditorStyle"/> dependency property
		/// </summary>
		public static readonly DependencyProperty EditorStyleProperty = DependencyProperty.Register("EditorStyle",
			typeof(Style), typeof(FieldSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// The style applied to the value editors of the field.
		/// </summary>
		/// <seealso cref="EditorStyleProperty"/>
		public Style EditorStyle
		{
			get
			{
				return (Style)this.GetValue(FieldSettings.EditorStyleProperty);
			}
			set
			{
				this.SetValue(FieldSettings.EditorStyleProperty, value);
			}
		}

		#endregion //EditorStyle

		#region EditorStyleSelector

		/// <summary>
		/// Identifies the <see cref="EditorStyleSelector"/> dependency property
		/// </summary>
		public static readonly DependencyProperty EditorStyleSelectorProperty = DependencyProperty.Register("EditorStyleSelector",
			typeof(StyleSelector), typeof(FieldSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// A selector that chooses the style for the value editors of the field.
		/// </summary>
		/// <seealso cref="EditorStyleSelectorProperty"/>
		public StyleSelector EditorStyleSelector
		{
			get
			{
				return (StyleSelector)this.GetValue(FieldSettings.EditorStyleSelectorProperty);
			}
			set
			{
				this.SetValue(FieldSettings.EditorStyleSelectorProperty, value);
			}
		}

		#endregion //EditorStyleSelector

		#region EditorType

		/// <summary>
		/// Identifies the <see cref="EditorType"/> dependency property
		/// </summary>
		public static readonly DependencyProperty EditorTypeProperty = DependencyProperty.Register("EditorType",
			typeof(Type), typeof(FieldSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// The type of value editor used for the cells of the field.
		/// </summary>
		/// <seealso cref="EditorTypeProperty"/>
		public Type EditorType
		{
			get
			{
				return (Type)this.GetValue(FieldSettings.EditorTypeProperty);
			}
			set
			{
				this.SetValue(FieldSettings.EditorTypeProperty, value);
			}
		}

		#endregion //EditorType

		#region ExcelStyleFilterSearchOperator

		/// <summary>
		/// Identifies the <see cref="ExcelStyleFilterSearchOperator"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ExcelStyleFilterSearchOperatorProperty = DependencyProperty.Register("ExcelStyleFilterSearchOperator",
			typeof(ExcelStyleFilterSearchOperator), typeof(FieldSettings), new FrameworkPropertyMetadata(ExcelStyleFilterSearchOperator.Default, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// The operator used when the user searches in the excel style filter drop down.
		/// </summary>
		/// <seealso cref="ExcelStyleFilterSearchOperatorProperty"/>
		public ExcelStyleFilterSearchOperator ExcelStyleFilterSearchOperator
		{
			get
			{
				return (ExcelStyleFilterSearchOperator)this.GetValue(FieldSettings.ExcelStyleFilterSearchOperatorProperty);
			}
			set
			{
				this.SetValue(FieldSettings.ExcelStyleFilterSearchOperatorProperty, value);
			}
		}

		#endregion //ExcelStyleFilterSearchOperator

		#region ExpandableFieldRecordExpansionMode

		/// <summary>
		/// Identifies the <see cref="ExpandableFieldRecordExpansionMode"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ExpandableFieldRecordExpansionModeProperty = DependencyProperty.Register("ExpandableFieldRecordExpansionMode",
			typeof(ExpandableFieldRecordExpansionMode), typeof(FieldSettings), new FrameworkPropertyMetadata(ExpandableFieldRecordExpansionMode.Default, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines whether and when expandable field records can be expanded.
		/// </summary>
		/// <seealso cref="ExpandableFieldRecordExpansionModeProperty"/>
		public ExpandableFieldRecordExpansionMode ExpandableFieldRecordExpansionMode
		{
			get
			{
				return (ExpandableFieldRecordExpansionMode)this.GetValue(FieldSettings.ExpandableFieldRecordExpansionModeProperty);
			}
			set
			{
				this.SetValue(FieldSettings.ExpandableFieldRecordExpansionModeProperty, value);
			}
		}

		#endregion //ExpandableFieldRecordExpansionMode

		#region ExpandableFieldRecordHeaderDisplayMode

		/// <summary>
		/// Identifies the <see cref="ExpandableFieldRecordHeaderDisplayMode"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ExpandableFieldRecordHeaderDisplayModeProperty = DependencyProperty.Register("ExpandableFieldRecordHeaderDisplayMode",
			typeof(ExpandableFieldRecordHeaderDisplayMode), typeof(FieldSettings), new FrameworkPropertyMetadata(ExpandableFieldRecordHeaderDisplayMode.Default, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines when the header of an expandable field record is shown.
		/// </summary>
		/// <seealso cref="ExpandableFieldRecordHeaderDisplayModeProperty"/>
		public ExpandableFieldRecordHeaderDisplayMode ExpandableFieldRecordHeaderDisplayMode
		{
			get
			{
				return (ExpandableFieldRecordHeaderDisplayMode)this.GetValue(FieldSettings.ExpandableFieldRecordHeaderDisplayModeProperty);
			}
			set
			{
				this.SetValue(FieldSettings.ExpandableFieldRecordHeaderDisplayModeProperty, value);
			}
		}

		#endregion //ExpandableFieldRecordHeaderDisplayMode

		#region ExpandableFieldRecordPresenterStyle

		/// <summary>
		/// Identifies the <see cref="ExpandableFieldRecordPresenterStyle"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ExpandableFieldRecordPresenterStyleProperty = DependencyProperty.Register("ExpandableFieldRecordPresenterStyle",
			typeof(Style), typeof(FieldSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// The style applied to the ExpandableFieldRecordPresenter elements of the field.
		/// </summary>
		/// <seealso cref="ExpandableFieldRecordPresenterStyleProperty"/>
		public Style ExpandableFieldRecordPresenterStyle
		{
			get
			{
				return (Style)this.GetValue(FieldSettings.ExpandableFieldRecordPresenterStyleProperty);
			}
			set
			{
				this.SetValue(FieldSettings.ExpandableFieldRecordPresenterStyleProperty, value);
			}
		}

		#endregion //ExpandableFieldRecordPresenterStyle

		#region ExpandableFieldRecordPresenterStyleSelector

		/// <summary>
		/// Identifies the <see cref="ExpandableFieldRecordPresenterStyleSelector"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ExpandableFieldRecordPresenterStyleSelectorProperty = DependencyProperty.Register("ExpandableFieldRecordPresenterStyleSelector",
			typeof(StyleSelector), typeof(FieldSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// A selector that chooses the style for the ExpandableFieldRecordPresenter elements of the field.
		/// </summary>
		/// <seealso cref="ExpandableFieldRecordPresenterStyleSelectorProperty"/>
		public StyleSelector ExpandableFieldRecordPresenterStyleSelector
		{
			get
			{
				return (StyleSelector)this.GetValue(FieldSettings.ExpandableFieldRecordPresenterStyleSelectorProperty);
			}
			set
			{
				this.SetValue(FieldSettings.ExpandableFieldRecordPresenterStyleSelectorProperty, value);
			}
		}

		#endregion //ExpandableFieldRecordPresenterStyleSelector

		#region ExpandedCellStyle

		/// <summary>
		/// Identifies the <see cref="ExpandedCellStyle"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ExpandedCellStyleProperty = DependencyProperty.Register("ExpandedCellStyle",
			typeof(Style), typeof(FieldSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// The style applied to the ExpandedCellPresenter elements of the field.
		/// </summary>
		/// <seealso cref="ExpandedCellStyleProperty"/>
		public Style ExpandedCellStyle
		{
			get
			{
				return (Style)this.GetValue(FieldSettings.ExpandedCellStyleProperty);
			}
			set
			{
				this.SetValue(FieldSettings.ExpandedCellStyleProperty, value);
			}
		}

		#endregion //ExpandedCellStyle

		#region ExpandedCellStyleSelector

		/// <summary>
		/// Identifies the <see cref="ExpandedCellStyleSelector"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ExpandedCellStyleSelectorProperty = DependencyProperty.Register("ExpandedCellStyleSelector",
			typeof(StyleSelector), typeof(FieldSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// A selector that chooses the style for the ExpandedCellPresenter elements of the field.
		/// </summary>
		/// <seealso cref="ExpandedCellStyleSelectorProperty"/>
		public StyleSelector ExpandedCellStyleSelector
		{
			get
			{
				return (StyleSelector)this.GetValue(FieldSettings.ExpandedCellStyleSelectorProperty);
			}
			set
			{
				this.SetValue(FieldSettings.ExpandedCellStyleSelectorProperty, value);
			}
		}

		#endregion //ExpandedCellStyleSelector

		#region ExpandGroupByRecordsByDefault

		/// <summary>
		/// Identifies the <see cref="ExpandGroupByRecordsByDefault"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ExpandGroupByRecordsByDefaultProperty = DependencyProperty.Register("ExpandGroupByRecordsByDefault",
			typeof(bool?), typeof(FieldSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines whether group-by records created for the field start expanded.
		/// </summary>
		/// <seealso cref="ExpandGroupByRecordsByDefaultProperty"/>
		public bool? ExpandGroupByRecordsByDefault
		{
			get
			{
				return (bool?)this.GetValue(FieldSettings.ExpandGroupByRecordsByDefaultProperty);
			}
			set
			{
				this.SetValue(FieldSettings.ExpandGroupByRecordsByDefaultProperty, value);
			}
		}

		#endregion //ExpandGroupByRecordsByDefault

		#region FilterCellEditorStyle

		/// <summary>
		/// Identifies the <see cref="FilterCellEditorStyle"/> dependency property
		/// </summary>
		public static readonly DependencyProperty FilterCellEditorStyleProperty = DependencyProperty.Register("FilterCellEditorStyle",
			typeof(Style), typeof(FieldSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// The style applied to the value editors in the filter cells of the field.
		/// </summary>
		/// <seealso cref="FilterCellEditorStyleProperty"/>
		public Style FilterCellEditorStyle
		{
			get
			{
				return (Style)this.GetValue(FieldSettings.FilterCellEditorStyleProperty);
			}
			set
			{
				this.SetValue(FieldSettings.FilterCellEditorStyleProperty, value);
			}
		}

		#endregion //FilterCellEditorStyle

		#region FilterCellValuePresenterStyle

		/// <summary>
		/// Identifies the <see cref="FilterCellValuePresenterStyle"/> dependency property
		/// </summary>
		public static readonly DependencyProperty FilterCellValuePresenterStyleProperty = DependencyProperty.Register("FilterCellValuePresenterStyle",
			typeof(Style), typeof(FieldSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// The style applied to the filter cell value presenters of the field.
		/// </summary>
		/// <seealso cref="FilterCellValuePresenterStyleProperty"/>
		public Style FilterCellValuePresenterStyle
		{
			get
			{
				return (Style)this.GetValue(FieldSettings.FilterCellValuePresenterStyleProperty);
			}
			set
			{
				this.SetValue(FieldSettings.FilterCellValuePresenterStyleProperty, value);
			}
		}

		#endregion //FilterCellValuePresenterStyle

		#region FilterClearButtonVisibility

		/// <summary>
		/// Identifies the <see cref="FilterClearButtonVisibility"/> dependency property
		/// </summary>
		public static readonly DependencyProperty FilterClearButtonVisibilityProperty = DependencyProperty.Register("FilterClearButtonVisibility",
			typeof(Visibility?), typeof(FieldSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// The visibility of the button that clears the filter conditions of the field.
		/// </summary>
		/// <seealso cref="FilterClearButtonVisibilityProperty"/>
		public Visibility? FilterClearButtonVisibility
		{
			get
			{
				return (Visibility?)this.GetValue(FieldSettings.FilterClearButtonVisibilityProperty);
			}
			set
			{
				this.SetValue(FieldSettings.FilterClearButtonVisibilityProperty, value);
			}
		}

		#endregion //FilterClearButtonVisibility

		#region FilterComparer

		/// <summary>
		/// Identifies the <see cref="FilterComparer"/> dependency property
		/// </summary>
		public static readonly DependencyProperty FilterComparerProperty = DependencyProperty.Register("FilterComparer",
			typeof(IComparer), typeof(FieldSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// The comparer used when the values of the field are compared for record filtering.
		/// </summary>
		/// <seealso cref="FilterComparerProperty"/>
		public IComparer FilterComparer
		{
			get
			{
				return (IComparer)this.GetValue(FieldSettings.FilterComparerProperty);
			}
			set
			{
				this.SetValue(FieldSettings.FilterComparerProperty, value);
			}
		}

		#endregion //FilterComparer

		#region FilterConditionOptimizationThreshold

		/// <summary>
		/// Identifies the <see cref="FilterConditionOptimizationThreshold"/> dependency property
		/// </summary>
		public static readonly DependencyProperty FilterConditionOptimizationThresholdProperty = DependencyProperty.Register("FilterConditionOptimizationThreshold",
			typeof(int?), typeof(FieldSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// The number of filter conditions above which the conditions are evaluated in an optimized way.
		/// </summary>
		/// <seealso cref="FilterConditionOptimizationThresholdProperty"/>
		public int? FilterConditionOptimizationThreshold
		{
			get
			{
				return (int?)this.GetValue(FieldSettings.FilterConditionOptimizationThresholdProperty);
			}
			set
			{
				this.SetValue(FieldSettings.FilterConditionOptimizationThresholdProperty, value);
			}
		}

		#endregion //FilterConditionOptimizationThreshold

		#region FilterEvaluationTrigger

		/// <summary>
		/// Identifies the <see cref="FilterEvaluationTrigger"/> dependency property
		/// </summary>
		public static readonly DependencyProperty FilterEvaluationTriggerProperty = DependencyProperty.Register("FilterEvaluationTrigger",
			typeof(FilterEvaluationTrigger), typeof(FieldSettings), new FrameworkPropertyMetadata(FilterEvaluationTrigger.Default, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines when a filter condition entered in a filter cell is applied.
		/// </summary>
		/// <seealso cref="FilterEvaluationTriggerProperty"/>
		public FilterEvaluationTrigger FilterEvaluationTrigger
		{
			get
			{
				return (FilterEvaluationTrigger)this.GetValue(FieldSettings.FilterEvaluationTriggerProperty);
			}
			set
			{
				this.SetValue(FieldSettings.FilterEvaluationTriggerProperty, value);
			}
		}

		#endregion //FilterEvaluationTrigger

		#region FilterEvaluator

		/// <summary>
		/// Identifies the <see cref="FilterEvaluator"/> dependency property
		/// </summary>
		public static readonly DependencyProperty FilterEvaluatorProperty = DependencyProperty.Register("FilterEvaluator",
			typeof(IFilterEvaluator), typeof(FieldSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// An object that evaluates the filter conditions of the field.
		/// </summary>
		/// <seealso cref="FilterEvaluatorProperty"/>
		public IFilterEvaluator FilterEvaluator
		{
			get
			{
				return (IFilterEvaluator)this.GetValue(FieldSettings.FilterEvaluatorProperty);
			}
			set
			{
				this.SetValue(FieldSettings.FilterEvaluatorProperty, value);
			}
		}

		#endregion //FilterEvaluator

		#region FilterLabelIconDropDownType

		/// <summary>
		/// Identifies the <see cref="FilterLabelIconDropDownType"/> dependency property
		/// </summary>
		public static readonly DependencyProperty FilterLabelIconDropDownTypeProperty = DependencyProperty.Register("FilterLabelIconDropDownType",
			typeof(FilterLabelIconDropDownType), typeof(FieldSettings), new FrameworkPropertyMetadata(FilterLabelIconDropDownType.Default, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines the kind of drop down shown by the filter icon in the label of the field.
		/// </summary>
		/// <seealso cref="FilterLabelIconDropDownTypeProperty"/>
		public FilterLabelIconDropDownType FilterLabelIconDropDownType
		{
			get
			{
				return (FilterLabelIconDropDownType)this.GetValue(FieldSettings.FilterLabelIconDropDownTypeProperty);
			}
			set
			{
				this.SetValue(FieldSettings.FilterLabelIconDropDownTypeProperty, value);
			}
		}

		#endregion //FilterLabelIconDropDownType

		#region FilterOperandUIType

		/// <summary>
		/// Identifies the <see cref="FilterOperandUIType"/> dependency property
		/// </summary>
		public static readonly DependencyProperty FilterOperandUITypeProperty = DependencyProperty.Register("FilterOperandUIType",
			typeof(FilterOperandUIType), typeof(FieldSettings), new FrameworkPropertyMetadata(FilterOperandUIType.Default, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines the kind of UI used to enter filter operands for the field.
		/// </summary>
		/// <seealso cref="FilterOperandUITypeProperty"/>
		public FilterOperandUIType FilterOperandUIType
		{
			get
			{
				return (FilterOperandUIType)this.GetValue(FieldSettings.FilterOperandUITypeProperty);
			}
			set
			{
				this.SetValue(FieldSettings.FilterOperandUITypeProperty, value);
			}
		}

		#endregion //FilterOperandUIType

		#region FilterOperatorDefaultValue

		/// <summary>
		/// Identifies the <see cref="FilterOperatorDefaultValue"/> dependency property
		/// </summary>
		public static readonly DependencyProperty FilterOperatorDefaultValueProperty = DependencyProperty.Register("FilterOperatorDefaultValue",
			typeof(ComparisonOperator?), typeof(FieldSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// The comparison operator initially selected in the filter cells of the field.
		/// </summary>
		/// <seealso cref="FilterOperatorDefaultValueProperty"/>
		public ComparisonOperator? FilterOperatorDefaultValue
		{
			get
			{
				return (ComparisonOperator?)this.GetValue(FieldSettings.FilterOperatorDefaultValueProperty);
			}
			set
			{
				this.SetValue(FieldSettings.FilterOperatorDefaultValueProperty, value);
			}
		}

		#endregion //FilterOperatorDefaultValue

		#region FilterOperatorDropDownItems

		/// <summary>
		/// Identifies the <see cref="FilterOperatorDropDownItems"/> dependency property
		/// </summary>
		public static readonly DependencyProperty FilterOperatorDropDownItemsProperty = DependencyProperty.Register("FilterOperatorDropDownItems",
			typeof(ComparisonOperatorFlags?), typeof(FieldSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// The comparison operators offered in the operator drop down of the filter cells of the field.
		/// </summary>
		/// <seealso cref="FilterOperatorDropDownItemsProperty"/>
		public ComparisonOperatorFlags? FilterOperatorDropDownItems
		{
			get
			{
				return (ComparisonOperatorFlags?)this.GetValue(FieldSettings.FilterOperatorDropDownItemsProperty);
			}
			set
			{
				this.SetValue(FieldSettings.FilterOperatorDropDownItemsProperty, value);
			}
		}

		#endregion //FilterOperatorDropDownItems

		#region FilterStringComparisonType

		/// <summary>
		/// Identifies the <see cref="FilterStringComparisonType"/> dependency property
		/// </summary>
		public static readonly DependencyProperty FilterStringComparisonTypeProperty = DependencyProperty.Register("FilterStringComparisonType",
			typeof(FieldSortComparisonType), typeof(FieldSettings), new FrameworkPropertyMetadata(FieldSortComparisonType.Default, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines whether string comparisons made for record filtering are case sensitive.
		/// </summary>
		/// <seealso cref="FilterStringComparisonTypeProperty"/>
		public FieldSortComparisonType FilterStringComparisonType
		{
			get
			{
				return (FieldSortComparisonType)this.GetValue(FieldSettings.FilterStringComparisonTypeProperty);
			}
			set
			{
				this.SetValue(FieldSettings.FilterStringComparisonTypeProperty, value);
			}
		}

		#endregion //FilterStringComparisonType

		#region ForceCellVirtualization

		/// <summary>
		/// Identifies the <see cref="ForceCellVirtualization"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ForceCellVirtualizationProperty = DependencyProperty.Register("ForceCellVirtualization",
			typeof(bool?), typeof(FieldSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines whether the cells are virtualized even when their editor does not allow it.
		/// </summary>
		/// <seealso cref="ForceCellVirtualizationProperty"/>
		public bool? ForceCellVirtualization
		{
			get
			{
				return (bool?)this.GetValue(FieldSettings.ForceCellVirtualizationProperty);
			}
			set
			{
				this.SetValue(FieldSettings.ForceCellVirtualizationProperty, value);
			}
		}

		#endregion //ForceCellVirtualization

		#region GroupByComparer

		/// <summary>
		/// Identifies the <see cref="GroupByComparer"/> dependency property
		/// </summary>
		public static readonly DependencyProperty GroupByComparerProperty = DependencyProperty.Register("GroupByComparer",
			typeof(IComparer), typeof(FieldSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// The comparer used to order the group-by records created for the field.
		/// </summary>
		/// <seealso cref="GroupByComparerProperty"/>
		public IComparer GroupByComparer
		{
			get
			{
				return (IComparer)this.GetValue(FieldSettings.GroupByComparerProperty);
			}
			set
			{
				this.SetValue(FieldSettings.GroupByComparerProperty, value);
			}
		}

		#endregion //GroupByComparer

		#region GroupByEvaluator

		/// <summary>
		/// Identifies the <see cref="GroupByEvaluator"/> dependency property
		/// </summary>
		public static readonly DependencyProperty GroupByEvaluatorProperty = DependencyProperty.Register("GroupByEvaluator",
			typeof(IGroupByEvaluator), typeof(FieldSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// An object that decides which group-by record each record belongs to.
		/// </summary>
		/// <seealso cref="GroupByEvaluatorProperty"/>
		public IGroupByEvaluator GroupByEvaluator
		{
			get
			{
				return (IGroupByEvaluator)this.GetValue(FieldSettings.GroupByEvaluatorProperty);
			}
			set
			{
				this.SetValue(FieldSettings.GroupByEvaluatorProperty, value);
			}
		}

		#endregion //GroupByEvaluator

		#region GroupByMode

		/// <summary>
		/// Identifies the <see cref="GroupByMode"/> dependency property
		/// </summary>
		public static readonly DependencyProperty GroupByModeProperty = DependencyProperty.Register("GroupByMode",
			typeof(FieldGroupByMode), typeof(FieldSettings), new FrameworkPropertyMetadata(FieldGroupByMode.Default, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines how the values of the field are grouped.
		/// </summary>
		/// <seealso cref="GroupByModeProperty"/>
		public FieldGroupByMode GroupByMode
		{
			get
			{
				return (FieldGroupByMode)this.GetValue(FieldSettings.GroupByModeProperty);
			}
			set
			{
				this.SetValue(FieldSettings.GroupByModeProperty, value);
			}
		}

		#endregion //GroupByMode

		#region GroupByRecordPresenterStyle

		/// <summary>
		/// Identifies the <see cref="GroupByRecordPresenterStyle"/> dependency property
		/// </summary>
		public static readonly DependencyProperty GroupByRecordPresenterStyleProperty = DependencyProperty.Register("GroupByRecordPresenterStyle",
			typeof(Style), typeof(FieldSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// The style applied to the GroupByRecordPresenter elements created for the field.
		/// </summary>
		/// <seealso cref="GroupByRecordPresenterStyleProperty"/>
		public Style GroupByRecordPresenterStyle
		{
			get
			{
				return (Style)this.GetValue(FieldSettings.GroupByRecordPresenterStyleProperty);
			}
			set
			{
				this.SetValue(FieldSettings.GroupByRecordPresenterStyleProperty, value);
			}
		}

		#endregion //GroupByRecordPresenterStyle

		#region GroupByRecordPresenterStyleSelector

		/// <summary>
		/// Identifies the <see cref="GroupByRecordPresenterStyleSelector"/> dependency property
		/// </summary>
		public static readonly DependencyProperty GroupByRecordPresenterStyleSelectorProperty = DependencyProperty.Register("GroupByRecordPresenterStyleSelector",
			typeof(StyleSelector), typeof(FieldSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// A selector that chooses the style for the GroupByRecordPresenter elements created for the field.
		/// </summary>
		/// <seealso cref="GroupByRecordPresenterStyleSelectorProperty"/>
		public StyleSelector GroupByRecordPresenterStyleSelector
		{
			get
			{
				return (StyleSelector)this.GetValue(FieldSettings.GroupByRecordPresenterStyleSelectorProperty);
			}
			set
			{
				this.SetValue(FieldSettings.GroupByRecordPresenterStyleSelectorProperty, value);
			}
		}

		#endregion //GroupByRecordPresenterStyleSelector

		#region Height

		/// <summary>
		/// Identifies the <see cref="Height"/> dependency property
		/// </summary>
		public static readonly DependencyProperty HeightProperty = DependencyProperty.Register("Height",
			typeof(FieldLength?), typeof(FieldSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// The height of the field.
		/// </summary>
		/// <seealso cref="HeightProperty"/>
		public FieldLength? Height
		{
			get
			{
				return (FieldLength?)this.GetValue(FieldSettings.HeightProperty);
			}
			set
			{
				this.SetValue(FieldSettings.HeightProperty, value);
			}
		}

		#endregion //Height

		#region InvalidValueBehavior

		/// <summary>
		/// Identifies the <see cref="InvalidValueBehavior"/> dependency property
		/// </summary>
		public static readonly DependencyProperty InvalidValueBehaviorProperty = DependencyProperty.Register("InvalidValueBehavior",
			typeof(InvalidValueBehavior), typeof(FieldSettings), new FrameworkPropertyMetadata(InvalidValueBehavior.Default, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines what happens when the user tries to leave a cell holding an invalid value.
		/// </summary>
		/// <seealso cref="InvalidValueBehaviorProperty"/>
		public InvalidValueBehavior InvalidValueBehavior
		{
			get
			{
				return (InvalidValueBehavior)this.GetValue(FieldSettings.InvalidValueBehaviorProperty);
			}
			set
			{
				this.SetValue(FieldSettings.InvalidValueBehaviorProperty, value);
			}
		}

		#endregion //InvalidValueBehavior

		#region IsAutoEditModeEnabled

		/// <summary>
		/// Identifies the <see cref="IsAutoEditModeEnabled"/> dependency property
		/// </summary>
		public static readonly DependencyProperty IsAutoEditModeEnabledProperty = DependencyProperty.Register("IsAutoEditModeEnabled",
			typeof(bool?), typeof(FieldSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines whether typing into a selected cell of the field enters edit mode.
		/// </summary>
		/// <seealso cref="IsAutoEditModeEnabledProperty"/>
		public bool? IsAutoEditModeEnabled
		{
			get
			{
				return (bool?)this.GetValue(FieldSettings.IsAutoEditModeEnabledProperty);
			}
			set
			{
				this.SetValue(FieldSettings.IsAutoEditModeEnabledProperty, value);
			}
		}

		#endregion //IsAutoEditModeEnabled

		#region LabelClickAction

		/// <summary>
		/// Identifies the <see cref="LabelClickAction"/> dependency property
		/// </summary>
		public static readonly DependencyProperty LabelClickActionProperty = DependencyProperty.Register("LabelClickAction",
			typeof(LabelClickAction), typeof(FieldSettings), new FrameworkPropertyMetadata(LabelClickAction.Default, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines what happens when the user clicks on the label of the field.
		/// </summary>
		/// <seealso cref="LabelClickActionProperty"/>
		public LabelClickAction LabelClickAction
		{
			get
			{
				return (LabelClickAction)this.GetValue(FieldSettings.LabelClickActionProperty);
			}
			set
			{
				this.SetValue(FieldSettings.LabelClickActionProperty, value);
			}
		}

		#endregion //LabelClickAction

		#region LabelHeight

		/// <summary>
		/// Identifies the <see cref="LabelHeight"/> dependency property
		/// </summary>
		public static readonly DependencyProperty LabelHeightProperty = DependencyProperty.Register("LabelHeight",
			typeof(double), typeof(FieldSettings), new FrameworkPropertyMetadata(double.NaN, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// The height of the label of the field. NaN means not set.
		/// </summary>
		/// <seealso cref="LabelHeightProperty"/>
		public double LabelHeight
		{
			get
			{
				return (double)this.GetValue(FieldSettings.LabelHeightProperty);
			}
			set
			{
				this.SetValue(FieldSettings.LabelHeightProperty, value);
			}
		}

		#endregion //LabelHeight

		#region LabelMaxHeight

		/// <summary>
		/// Identifies the <see cref="LabelMaxHeight"/> dependency property
		/// </summary>
		public static readonly DependencyProperty LabelMaxHeightProperty = DependencyProperty.Register("LabelMaxHeight",
			typeof(double), typeof(FieldSettings), new FrameworkPropertyMetadata(double.NaN, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// The maximum height of the label of the field. NaN means not set.
		/// </summary>
		/// <seealso cref="LabelMaxHeightProperty"/>
		public double LabelMaxHeight
		{
			get
			{
				return (double)this.GetValue(FieldSettings.LabelMaxHeightProperty);
			}
			set
			{
				this.SetValue(FieldSettings.LabelMaxHeightProperty, value);
			}
		}

		#endregion //LabelMaxHeight

		#region LabelMaxWidth

		/// <summary>
		/// Identifies the <see cref="LabelMaxWidth"/> dependency property
		/// </summary>
		public static readonly DependencyProperty LabelMaxWidthProperty = DependencyProperty.Register("LabelMaxWidth",
			typeof(double), typeof(FieldSettings), new FrameworkPropertyMetadata(double.NaN, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// The maximum width of the label of the field. NaN means not set.
		/// </summary>
		/// <seealso cref="LabelMaxWidthProperty"/>
		public double LabelMaxWidth
		{
			get
			{
				return (double)this.GetValue(FieldSettings.LabelMaxWidthProperty);
			}
			set
			{
				this.SetValue(FieldSettings.LabelMaxWidthProperty, value);
			}
		}

		#endregion //LabelMaxWidth

		#region LabelMinHeight

		/// <summary>
		/// Identifies the <see cref="LabelMinHeight"/> dependency property
		/// </summary>
		public static readonly DependencyProperty LabelMinHeightProperty = DependencyProperty.Register("LabelMinHeight",
			typeof(double), typeof(FieldSettings), new FrameworkPropertyMetadata(double.NaN, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// The minimum height of the label of the field. NaN means not set.
		/// </summary>
		/// <seealso cref="LabelMinHeightProperty"/>
		public double LabelMinHeight
		{
			get
			{
				return (double)this.GetValue(FieldSettings.LabelMinHeightProperty);
			}
			set
			{
				this.SetValue(FieldSettings.LabelMinHeightProperty, value);
			}
		}

		#endregion //LabelMinHeight

		#region LabelMinWidth

		/// <summary>
		/// Identifies the <see cref="LabelMinWidth"/> dependency property
		/// </summary>
		public static readonly DependencyProperty LabelMinWidthProperty = DependencyProperty.Register("LabelMinWidth",
			typeof(double), typeof(FieldSettings), new FrameworkPropertyMetadata(double.NaN, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// The minimum width of the label of the field. NaN means not set.
		/// </summary>
		/// <seealso cref="LabelMinWidthProperty"/>
		public double LabelMinWidth
		{
			get
			{
				return (double)this.GetValue(FieldSettings.LabelMinWidthProperty);
			}
			set
			{
				this.SetValue(FieldSettings.LabelMinWidthProperty, value);
			}
		}

		#endregion //LabelMinWidth

		#region LabelPresenterStyle

		/// <summary>
		/// Identifies the <see cref="LabelPresenterStyle"/> dependency property
		/// </summary>
		public static readonly DependencyProperty LabelPresenterStyleProperty = DependencyProperty.Register("LabelPresenterStyle",
			typeof(Style), typeof(FieldSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// The style applied to the LabelPresenter elements of the field.
		/// </summary>
		/// <seealso cref="LabelPresenterStyleProperty"/>
		public Style LabelPresenterStyle
		{
			get
			{
				return (Style)this.GetValue(FieldSettings.LabelPresenterStyleProperty);
			}
			set
			{
				this.SetValue(FieldSettings.LabelPresenterStyleProperty, value);
			}
		}

		#endregion //LabelPresenterStyle

		#region LabelPresenterStyleSelector

		/// <summary>
		/// Identifies the <see cref="LabelPresenterStyleSelector"/> dependency property
		/// </summary>
		public static readonly DependencyProperty LabelPresenterStyleSelectorProperty = DependencyProperty.Register("LabelPresenterStyleSelector",
			typeof(StyleSelector), typeof(FieldSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// A selector that chooses the style for the LabelPresenter elements of the field.
		/// </summary>
		/// <seealso cref="LabelPresenterStyleSelectorProperty"/>
		public StyleSelector LabelPresenterStyleSelector
		{
			get
			{
				return (StyleSelector)this.GetValue(FieldSettings.LabelPresenterStyleSelectorProperty);
			}
			set
			{
				this.SetValue(FieldSettings.LabelPresenterStyleSelectorProperty, value);
			}
		}

		#endregion //LabelPresenterStyleSelector

		#region LabelTextAlignment

		/// <summary>
		/// Identifies the <see cref="LabelTextAlignment"/> dependency property
		/// </summary>
		public static readonly DependencyProperty LabelTextAlignmentProperty = DependencyProperty.Register("LabelTextAlignment",
			typeof(TextAlignment?), typeof(FieldSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// The alignment of the label text of the field.
		/// </summary>
		/// <seealso cref="LabelTextAlignmentProperty"/>
		public TextAlignment? LabelTextAlignment
		{
			get
			{
				return (TextAlignment?)this.GetValue(FieldSettings.LabelTextAlignmentProperty);
			}
			set
			{
				this.SetValue(FieldSettings.LabelTextAlignmentProperty, value);
			}
		}

		#endregion //LabelTextAlignment

		#region LabelTextTrimming

		/// <summary>
		/// Identifies the <see cref="LabelTextTrimming"/> dependency property
		/// </summary>
		public static readonly DependencyProperty LabelTextTrimmingProperty = DependencyProperty.Register("LabelTextTrimming",
			typeof(TextTrimming?), typeof(FieldSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// The trimming of the label text of the field.
		/// </summary>
		/// <seealso cref="LabelTextTrimmingProperty"/>
		public TextTrimming? LabelTextTrimming
		{
			get
			{
				return (TextTrimming?)this.GetValue(FieldSettings.LabelTextTrimmingProperty);
			}
			set
			{
				this.SetValue(FieldSettings.LabelTextTrimmingProperty, value);
			}
		}

		#endregion //LabelTextTrimming

		#region LabelTextWrapping

		/// <summary>
		/// Identifies the <see cref="LabelTextWrapping"/> dependency property
		/// </summary>
		public static readonly DependencyProperty LabelTextWrappingProperty = DependencyProperty.Register("LabelTextWrapping",
			typeof(TextWrapping?), typeof(FieldSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// The wrapping of the label text of the field.
		/// </summary>
		/// <seealso cref="LabelTextWrappingProperty"/>
		public TextWrapping? LabelTextWrapping
		{
			get
			{
				return (TextWrapping?)this.GetValue(FieldSettings.LabelTextWrappingProperty);
			}
			set
			{
				this.SetValue(FieldSettings.LabelTextWrappingProperty, value);
			}
		}

		#endregion //LabelTextWrapping

		#region LabelWidth

		/// <summary>
		/// Identifies the <see cref="LabelWidth"/> dependency property
		/// </summary>
		public static readonly DependencyProperty LabelWidthProperty = DependencyProperty.Register("LabelWidth",
			typeof(double), typeof(FieldSettings), new FrameworkPropertyMetadata(double.NaN, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// The width of the label of the field. NaN means not set.
		/// </summary>
		/// <seealso cref="LabelWidthProperty"/>
		public double LabelWidth
		{
			get
			{
				return (double)this.GetValue(FieldSettings.LabelWidthProperty);
			}
			set
			{
				this.SetValue(FieldSettings.LabelWidthProperty, value);
			}
		}

		#endregion //LabelWidth

		#region MergedCellEvaluationCriteria

		/// <summary>
		/// Identifies the <see cref="MergedCellEvaluationCriteria"/> dependency property
		/// </summary>
		public static readonly DependencyProperty MergedCellEvaluationCriteriaProperty = DependencyProperty.Register("MergedCellEvaluationCriteria",
			typeof(MergedCellEvaluationCriteria), typeof(FieldSettings), new FrameworkPropertyMetadata(MergedCellEvaluationCriteria.Default, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines which value of adjacent cells is compared to decide whether they are merged.
		/// </summary>
		/// <seealso cref="MergedCellEvaluationCriteriaProperty"/>
		public MergedCellEvaluationCriteria MergedCellEvaluationCriteria
		{
			get
			{
				return (MergedCellEvaluationCriteria)this.GetValue(FieldSettings.MergedCellEvaluationCriteriaProperty);
			}
			set
			{
				this.SetValue(FieldSettings.MergedCellEvaluationCriteriaProperty, value);
			}
		}

		#endregion //MergedCellEvaluationCriteria

		#region MergedCellEvaluator

		/// <summary>
		/// Identifies the <see cref="MergedCellEvaluator"/> dependency property
		/// </summary>
		public static readonly DependencyProperty MergedCellEvaluatorProperty = DependencyProperty.Register("MergedCellEvaluator",
			typeof(IMergedCellEvaluator), typeof(FieldSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// An object that decides whether adjacent cells of the field are merged.
		/// </summary>
		/// <seealso cref="MergedCellEvaluatorProperty"/>
		public IMergedCellEvaluator MergedCellEvaluator
		{
			get
			{
				return (IMergedCellEvaluator)this.GetValue(FieldSettings.MergedCellEvaluatorProperty);
			}
			set
			{
				this.SetValue(FieldSettings.MergedCellEvaluatorProperty, value);
			}
		}

		#endregion //MergedCellEvaluator

		#region MergedCellMode

		/// <summary>
		/// Identifies the <see cref="MergedCellMode"/> dependency property
		/// </summary>
		public static readonly DependencyProperty MergedCellModeProperty = DependencyProperty.Register("MergedCellMode",
			typeof(MergedCellMode), typeof(FieldSettings), new FrameworkPropertyMetadata(MergedCellMode.Default, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines whether and when adjacent cells with equal values are merged.
		/// </summary>
		/// <seealso cref="MergedCellModeProperty"/>
		public MergedCellMode MergedCellMode
		{
			get
			{
				return (MergedCellMode)this.GetValue(FieldSettings.MergedCellModeProperty);
			}
			set
			{
				this.SetValue(FieldSettings.MergedCellModeProperty, value);
			}
		}

		#endregion //MergedCellMode

		#region MergedCellPresenterStyle

		/// <summary>
		/// Identifies the <see cref="MergedCellPresenterStyle"/> dependency property
		/// </summary>
		public static readonly DependencyProperty MergedCellPresenterStyleProperty = DependencyProperty.Register("MergedCellPresenterStyle",
			typeof(Style), typeof(FieldSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// The style applied to the MergedCellPresenter elements of the field.
		/// </summary>
		/// <seealso cref="MergedCellPresenterStyleProperty"/>
		public Style MergedCellPresenterStyle
		{
			get
			{
				return (Style)this.GetValue(FieldSettings.MergedCellPresenterStyleProperty);
			}
			set
			{
				this.SetValue(FieldSettings.MergedCellPresenterStyleProperty, value);
			}
		}

		#endregion //MergedCellPresenterStyle

		#region MergedCellPresenterStyleSelector

		/// <summary>
		/// Identifies the <see cref="MergedCellPresenterStyleSelector"/> dependency property
		/// </summary>
		public static readonly DependencyProperty MergedCellPresenterStyleSelectorProperty = DependencyProperty.Register("MergedCellPresenterStyleSelector",
			typeof(StyleSelector), typeof(FieldSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// A selector that chooses the style for the MergedCellPresenter elements of the field.
		/// </summary>
		/// <seealso cref="MergedCellPresenterStyleSelectorProperty"/>
		public StyleSelector MergedCellPresenterStyleSelector
		{
			get
			{
				return (StyleSelector)this.GetValue(FieldSettings.MergedCellPresenterStyleSelectorProperty);
			}
			set
			{
				this.SetValue(FieldSettings.MergedCellPresenterStyleSelectorProperty, value);
			}
		}

		#endregion //MergedCellPresenterStyleSelector

		#region NonSpecificNotificationBehavior

		/// <summary>
		/// Identifies the <see cref="NonSpecificNotificationBehavior"/> dependency property
		/// </summary>
		public static readonly DependencyProperty NonSpecificNotificationBehaviorProperty = DependencyProperty.Register("NonSpecificNotificationBehavior",
			typeof(NonSpecificNotificationBehavior), typeof(FieldSettings), new FrameworkPropertyMetadata(NonSpecificNotificationBehavior.Default, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines how a change notification that does not name a property is handled for the field.
		/// </summary>
		/// <seealso cref="NonSpecificNotificationBehaviorProperty"/>
		public NonSpecificNotificationBehavior NonSpecificNotificationBehavior
		{
			get
			{
				return (NonSpecificNotificationBehavior)this.GetValue(FieldSettings.NonSpecificNotificationBehaviorProperty);
			}
			set
			{
				this.SetValue(FieldSettings.NonSpecificNotificationBehaviorProperty, value);
			}
		}

		#endregion //NonSpecificNotificationBehavior

		#region SortComparer

		/// <summary>
		/// Identifies the <see cref="SortComparer"/> dependency property
		/// </summary>
		public static readonly DependencyProperty SortComparerProperty = DependencyProperty.Register("SortComparer",
			typeof(IComparer), typeof(FieldSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// The comparer used when records are sorted by the field.
		/// </summary>
		/// <seealso cref="SortComparerProperty"/>
		public IComparer SortComparer
		{
			get
			{
				return (IComparer)this.GetValue(FieldSettings.SortComparerProperty);
			}
			set
			{
				this.SetValue(FieldSettings.SortComparerProperty, value);
			}
		}

		#endregion //SortComparer

		#region SortComparisonType

		/// <summary>
		/// Identifies the <see cref="SortComparisonType"/> dependency property
		/// </summary>
		public static readonly DependencyProperty SortComparisonTypeProperty = DependencyProperty.Register("SortComparisonType",
			typeof(FieldSortComparisonType), typeof(FieldSettings), new FrameworkPropertyMetadata(FieldSortComparisonType.Default, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines whether string comparisons made for sorting are case sensitive.
		/// </summary>
		/// <seealso cref="SortComparisonTypeProperty"/>
		public FieldSortComparisonType SortComparisonType
		{
			get
			{
				return (FieldSortComparisonType)this.GetValue(FieldSettings.SortComparisonTypeProperty);
			}
			set
			{
				this.SetValue(FieldSettings.SortComparisonTypeProperty, value);
			}
		}

		#endregion //SortComparisonType

		#region SummaryDisplayArea

		/// <summary>
		/// Identifies the <see cref="SummaryDisplayArea"/> dependency property
		/// </summary>
		public static readonly DependencyProperty SummaryDisplayAreaProperty = DependencyProperty.Register("SummaryDisplayArea",
			typeof(SummaryDisplayAreas?), typeof(FieldSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines where the results of the summaries of the field are displayed. An unset value defers to the field layout's and the data presenter's settings, and else displays them in every area.
		/// </summary>
		/// <seealso cref="SummaryDisplayAreaProperty"/>
		public SummaryDisplayAreas? SummaryDisplayArea
		{
			get
			{
				return (SummaryDisplayAreas?)this.GetValue(FieldSettings.SummaryDisplayAreaProperty);
			}
			set
			{
				this.SetValue(FieldSettings.SummaryDisplayAreaProperty, value);
			}
		}

		#endregion //SummaryDisplayArea

		#region SummaryUIType

		/// <summary>
		/// Identifies the <see cref="SummaryUIType"/> dependency property
		/// </summary>
		public static readonly DependencyProperty SummaryUITypeProperty = DependencyProperty.Register("SummaryUIType",
			typeof(SummaryUIType), typeof(FieldSettings), new FrameworkPropertyMetadata(SummaryUIType.Default, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines the kind of UI the user has to select summaries for the field.
		/// </summary>
		/// <seealso cref="SummaryUITypeProperty"/>
		public SummaryUIType SummaryUIType
		{
			get
			{
				return (SummaryUIType)this.GetValue(FieldSettings.SummaryUITypeProperty);
			}
			set
			{
				this.SetValue(FieldSettings.SummaryUITypeProperty, value);
			}
		}

		#endregion //SummaryUIType

		#region SupportDataErrorInfo

		/// <summary>
		/// Identifies the <see cref="SupportDataErrorInfo"/> dependency property
		/// </summary>
		public static readonly DependencyProperty SupportDataErrorInfoProperty = DependencyProperty.Register("SupportDataErrorInfo",
			typeof(bool?), typeof(FieldSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines whether the IDataErrorInfo of the data items is used for the cells of the field.
		/// </summary>
		/// <seealso cref="SupportDataErrorInfoProperty"/>
		public bool? SupportDataErrorInfo
		{
			get
			{
				return (bool?)this.GetValue(FieldSettings.SupportDataErrorInfoProperty);
			}
			set
			{
				this.SetValue(FieldSettings.SupportDataErrorInfoProperty, value);
			}
		}

		#endregion //SupportDataErrorInfo

		#region Width

		/// <summary>
		/// Identifies the <see cref="Width"/> dependency property
		/// </summary>
		public static readonly DependencyProperty WidthProperty = DependencyProperty.Register("Width",
			typeof(FieldLength?), typeof(FieldSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// The width of the field.
		/// </summary>
		/// <seealso cref="WidthProperty"/>
		public FieldLength? Width
		{
			get
			{
				return (FieldLength?)this.GetValue(FieldSettings.WidthProperty);
			}
			set
			{
				this.SetValue(FieldSettings.WidthProperty, value);
			}
		}

		#endregion //Width

		#endregion //Public Properties

		#region Internal Properties

		#region HasFieldBinding

		/// <summary>
		/// Returns/sets whether a FieldBinding targets a property of this object. If so, the owner pushes its DataContext
		/// to this object so that the binding has a source.
		/// </summary>
		internal bool HasFieldBinding
		{
			get
			{
				return this._hasFieldBinding;
			}
			set
			{
				this._hasFieldBinding = value;
			}
		}

		#endregion //HasFieldBinding

		#endregion //Internal Properties

		#endregion //Properties

		#region Methods

		#region Public Methods

		#region ShouldSerialize

		/// <summary>
		/// Returns true if any property of this object has been set (the DataContext pushed by the owner does not count).
		/// </summary>
		/// <returns>True if the object holds a setting that should be serialized.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerialize()
		{
			return GridUtilities.HasLocalSettings(this);
		}

		#endregion //ShouldSerialize

		#endregion //Public Methods

		#region Private Methods

		#region OnSettingChanged

		// Raises PropertyChanged with the name of the property that changed; the field layouts, fields and the
		// data presenter that use this object listen to it to refresh their resolved values.
		private static void OnSettingChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			FieldSettings settings = (FieldSettings)d;

			settings.RaisePropertyChangedEvent(e.Property.Name);
		}

		#endregion //OnSettingChanged

		#endregion //Private Methods

		#endregion //Methods
	}
}
