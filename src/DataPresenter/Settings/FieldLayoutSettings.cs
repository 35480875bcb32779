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
	/// Settings of a field layout. An unset property (null, NaN or a Default value) defers to the same property of the
	/// <see cref="DataPresenterBase.FieldLayoutSettings"/>.
	/// </summary>
	public class FieldLayoutSettings : DependencyObjectNotifier
	{
		#region Private Members

		private bool _hasFieldBinding;

		#endregion //Private Members

		#region Constructor

		/// <summary>
		/// Initializes a new <see cref="FieldLayoutSettings"/> with no property set.
		/// </summary>
		public FieldLayoutSettings()
		{
		}

		#endregion //Constructor

		#region Property Names

		// The names raised by PropertyChanged when the property of the same name changes.
		// No property of this class has the name SpecialRecordOrder: the field layout handles that name together
		// with the other special record settings (add record, separators), so it is declared for its switch.

		internal const string PropertyNameAddNewRecordLocation = "AddNewRecordLocation";
		internal const string PropertyNameAllowActiveRecordToBeFiltered = "AllowActiveRecordToBeFiltered";
		internal const string PropertyNameAllowAddNew = "AllowAddNew";
		internal const string PropertyNameAllowClipboardOperations = "AllowClipboardOperations";
		internal const string PropertyNameAllowFieldGroupCollapsing = "AllowFieldGroupCollapsing";
		internal const string PropertyNameAllowRecordFixing = "AllowRecordFixing";
		internal const string PropertyNameAssumeFilteredOutUntilInitialCalculationsComplete = "AssumeFilteredOutUntilInitialCalculationsComplete";
		internal const string PropertyNameAutoFitMode = "AutoFitMode";
		internal const string PropertyNameCalculationScope = "CalculationScope";
		internal const string PropertyNameChildRecordsDisplayOrder = "ChildRecordsDisplayOrder";
		internal const string PropertyNameCopyFieldLabelsToClipboard = "CopyFieldLabelsToClipboard";
		internal const string PropertyNameFieldGroupLabelPresenterStyle = "FieldGroupLabelPresenterStyle";
		internal const string PropertyNameFieldResizingArea = "FieldResizingArea";
		internal const string PropertyNameFilterAction = "FilterAction";
		internal const string PropertyNameFilterClearButtonLocation = "FilterClearButtonLocation";
		internal const string PropertyNameFilterEvaluationMode = "FilterEvaluationMode";
		internal const string PropertyNameFilterRecordLocation = "FilterRecordLocation";
		internal const string PropertyNameFilterUIType = "FilterUIType";
		internal const string PropertyNameFixedFieldUIType = "FixedFieldUIType";
		internal const string PropertyNameFixedRecordLimit = "FixedRecordLimit";
		internal const string PropertyNameFixedRecordSortOrder = "FixedRecordSortOrder";
		internal const string PropertyNameFixedRecordUIType = "FixedRecordUIType";
		internal const string PropertyNameGroupByEvaluationMode = "GroupByEvaluationMode";
		internal const string PropertyNameGroupByExpansionIndicatorVisibility = "GroupByExpansionIndicatorVisibility";
		internal const string PropertyNameGroupBySummaryDisplayMode = "GroupBySummaryDisplayMode";
		internal const string PropertyNameHeaderPrefixAreaDisplayMode = "HeaderPrefixAreaDisplayMode";
		internal const string PropertyNameHeaderPrefixAreaMenuOptions = "HeaderPrefixAreaMenuOptions";
		internal const string PropertyNameLabelLocation = "LabelLocation";
		internal const string PropertyNameRecordFilterScope = "RecordFilterScope";
		internal const string PropertyNameRecordFiltersLogicalOperator = "RecordFiltersLogicalOperator";
		internal const string PropertyNameRecordResizingArea = "RecordResizingArea";
		internal const string PropertyNameRecordSelectorExtent = "RecordSelectorExtent";
		internal const string PropertyNameRecordSelectorLocation = "RecordSelectorLocation";
		internal const string PropertyNameRecordSelectorNumberType = "RecordSelectorNumberType";
		internal const string PropertyNameRecordSeparatorLocation = "RecordSeparatorLocation";
		internal const string PropertyNameReevaluateFiltersOnDataChange = "ReevaluateFiltersOnDataChange";
		internal const string PropertyNameReevaluateFiltersOnRecordsAdded = "ReevaluateFiltersOnRecordsAdded";
		internal const string PropertyNameSortEvaluationMode = "SortEvaluationMode";
		internal const string PropertyNameSpecialRecordOrder = "SpecialRecordOrder";
		internal const string PropertyNameSummaryDescriptionVisibility = "SummaryDescriptionVisibility";
		internal const string PropertyNameSummaryEvaluationMode = "SummaryEvaluationMode";
		internal const string PropertyNameSupportDataErrorInfo = "SupportDataErrorInfo";

		#endregion //Property Names

		#region Properties

		#region Public Properties

		#region AddNewRecordLocation

		/// <summary>
		/// Identifies the <see cref="AddNewRecordLocation"/> dependency property
		/// </summary>
		public static readonly DependencyProperty AddNewRecordLocationProperty = DependencyProperty.Register("AddNewRecordLocation",
			typeof(AddNewRecordLocation), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata(AddNewRecordLocation.Default, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines where the add record is displayed.
		/// </summary>
		/// <seealso cref="AddNewRecordLocationProperty"/>
		public AddNewRecordLocation AddNewRecordLocation
		{
			get
			{
				return (AddNewRecordLocation)this.GetValue(FieldLayoutSettings.AddNewRecordLocationProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.AddNewRecordLocationProperty, value);
			}
		}

		#endregion //AddNewRecordLocation

		#region AllowActiveRecordToBeFiltered

		/// <summary>
		/// Identifies the <see cref="AllowActiveRecordToBeFiltered"/> dependency property
		/// </summary>
		public static readonly DependencyProperty AllowActiveRecordToBeFilteredProperty = DependencyProperty.Register("AllowActiveRecordToBeFiltered",
			typeof(bool?), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines whether the active record may be filtered out.
		/// </summary>
		/// <seealso cref="AllowActiveRecordToBeFilteredProperty"/>
		public bool? AllowActiveRecordToBeFiltered
		{
			get
			{
				return (bool?)this.GetValue(FieldLayoutSettings.AllowActiveRecordToBeFilteredProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.AllowActiveRecordToBeFilteredProperty, value);
			}
		}

		#endregion //AllowActiveRecordToBeFiltered

		#region AllowAddNew

		/// <summary>
		/// Identifies the <see cref="AllowAddNew"/> dependency property
		/// </summary>
		public static readonly DependencyProperty AllowAddNewProperty = DependencyProperty.Register("AllowAddNew",
			typeof(bool?), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines whether the user may add records.
		/// </summary>
		/// <seealso cref="AllowAddNewProperty"/>
		public bool? AllowAddNew
		{
			get
			{
				return (bool?)this.GetValue(FieldLayoutSettings.AllowAddNewProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.AllowAddNewProperty, value);
			}
		}

		#endregion //AllowAddNew

		#region AllowClipboardOperations

		/// <summary>
		/// Identifies the <see cref="AllowClipboardOperations"/> dependency property
		/// </summary>
		public static readonly DependencyProperty AllowClipboardOperationsProperty = DependencyProperty.Register("AllowClipboardOperations",
			typeof(AllowClipboardOperations?), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines which clipboard operations the user may perform.
		/// </summary>
		/// <seealso cref="AllowClipboardOperationsProperty"/>
		public AllowClipboardOperations? AllowClipboardOperations
		{
			get
			{
				return (AllowClipboardOperations?)this.GetValue(FieldLayoutSettings.AllowClipboardOperationsProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.AllowClipboardOperationsProperty, value);
			}
		}

		#endregion //AllowClipboardOperations

		#region AllowDelete

		/// <summary>
		/// Identifies the <see cref="AllowDelete"/> dependency property
		/// </summary>
		public static readonly DependencyProperty AllowDeleteProperty = DependencyProperty.Register("AllowDelete",
			typeof(bool?), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines whether the user may delete records.
		/// </summary>
		/// <seealso cref="AllowDeleteProperty"/>
		public bool? AllowDelete
		{
			get
			{
				return (bool?)this.GetValue(FieldLayoutSettings.AllowDeleteProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.AllowDeleteProperty, value);
			}
		}

		#endregion //AllowDelete

		#region AllowFieldGroupCollapsing

		/// <summary>
		/// Identifies the <see cref="AllowFieldGroupCollapsing"/> dependency property
		/// </summary>
		public static readonly DependencyProperty AllowFieldGroupCollapsingProperty = DependencyProperty.Register("AllowFieldGroupCollapsing",
			typeof(bool?), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines whether the user may collapse field groups.
		/// </summary>
		/// <seealso cref="AllowFieldGroupCollapsingProperty"/>
		public bool? AllowFieldGroupCollapsing
		{
			get
			{
				return (bool?)this.GetValue(FieldLayoutSettings.AllowFieldGroupCollapsingProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.AllowFieldGroupCollapsingProperty, value);
			}
		}

		#endregion //AllowFieldGroupCollapsing

		#region AllowFieldMoving

		/// <summary>
		/// Identifies the <see cref="AllowFieldMoving"/> dependency property
		/// </summary>
		public static readonly DependencyProperty AllowFieldMovingProperty = DependencyProperty.Register("AllowFieldMoving",
			typeof(AllowFieldMoving), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata(AllowFieldMoving.Default, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines whether and how the user may move fields.
		/// </summary>
		/// <seealso cref="AllowFieldMovingProperty"/>
		public AllowFieldMoving AllowFieldMoving
		{
			get
			{
				return (AllowFieldMoving)this.GetValue(FieldLayoutSettings.AllowFieldMovingProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.AllowFieldMovingProperty, value);
			}
		}

		#endregion //AllowFieldMoving

		#region AllowRecordFixing

		/// <summary>
		/// Identifies the <see cref="AllowRecordFixing"/> dependency property
		/// </summary>
		public static readonly DependencyProperty AllowRecordFixingProperty = DependencyProperty.Register("AllowRecordFixing",
			typeof(AllowRecordFixing), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata(AllowRecordFixing.Default, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines whether and where the user may fix records.
		/// </summary>
		/// <seealso cref="AllowRecordFixingProperty"/>
		public AllowRecordFixing AllowRecordFixing
		{
			get
			{
				return (AllowRecordFixing)this.GetValue(FieldLayoutSettings.AllowRecordFixingProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.AllowRecordFixingProperty, value);
			}
		}

		#endregion //AllowRecordFixing

		#region AssumeFilteredOutUntilInitialCalculationsComplete

		/// <summary>
		/// Identifies the <see cref="AssumeFilteredOutUntilInitialCalculationsComplete"/> dependency property
		/// </summary>
		public static readonly DependencyProperty AssumeFilteredOutUntilInitialCalculationsCompleteProperty = DependencyProperty.Register("AssumeFilteredOutUntilInitialCalculationsComplete",
			typeof(bool?), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines whether records are treated as filtered out until the initial calculations are complete.
		/// </summary>
		/// <seealso cref="AssumeFilteredOutUntilInitialCalculationsCompleteProperty"/>
		public bool? AssumeFilteredOutUntilInitialCalculationsComplete
		{
			get
			{
				return (bool?)this.GetValue(FieldLayoutSettings.AssumeFilteredOutUntilInitialCalculationsCompleteProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.AssumeFilteredOutUntilInitialCalculationsCompleteProperty, value);
			}
		}

		#endregion //AssumeFilteredOutUntilInitialCalculationsComplete

		#region AutoArrangeCells

		/// <summary>
		/// Identifies the <see cref="AutoArrangeCells"/> dependency property
		/// </summary>
		public static readonly DependencyProperty AutoArrangeCellsProperty = DependencyProperty.Register("AutoArrangeCells",
			typeof(AutoArrangeCells), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata(AutoArrangeCells.Default, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines how the cells of the fields are arranged automatically.
		/// </summary>
		/// <seealso cref="AutoArrangeCellsProperty"/>
		public AutoArrangeCells AutoArrangeCells
		{
			get
			{
				return (AutoArrangeCells)this.GetValue(FieldLayoutSettings.AutoArrangeCellsProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.AutoArrangeCellsProperty, value);
			}
		}

		#endregion //AutoArrangeCells

		#region AutoFitMode

		/// <summary>
		/// Identifies the <see cref="AutoFitMode"/> dependency property
		/// </summary>
		public static readonly DependencyProperty AutoFitModeProperty = DependencyProperty.Register("AutoFitMode",
			typeof(AutoFitMode), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata(AutoFitMode.Default, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines how the fields are sized to fit the available space.
		/// </summary>
		/// <seealso cref="AutoFitModeProperty"/>
		public AutoFitMode AutoFitMode
		{
			get
			{
				return (AutoFitMode)this.GetValue(FieldLayoutSettings.AutoFitModeProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.AutoFitModeProperty, value);
			}
		}

		#endregion //AutoFitMode

		#region AutoGenerateFields

		/// <summary>
		/// Identifies the <see cref="AutoGenerateFields"/> dependency property
		/// </summary>
		public static readonly DependencyProperty AutoGenerateFieldsProperty = DependencyProperty.Register("AutoGenerateFields",
			typeof(bool?), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines whether fields are generated automatically from the data source.
		/// </summary>
		/// <seealso cref="AutoGenerateFieldsProperty"/>
		public bool? AutoGenerateFields
		{
			get
			{
				return (bool?)this.GetValue(FieldLayoutSettings.AutoGenerateFieldsProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.AutoGenerateFieldsProperty, value);
			}
		}

		#endregion //AutoGenerateFields

		#region CalculationScope

		/// <summary>
		/// Identifies the <see cref="CalculationScope"/> dependency property
		/// </summary>
		public static readonly DependencyProperty CalculationScopeProperty = DependencyProperty.Register("CalculationScope",
			typeof(Events.CalculationScope), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata(Events.CalculationScope.Default, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines which records are included in calculations.
		/// </summary>
		/// <seealso cref="CalculationScopeProperty"/>
		public Events.CalculationScope CalculationScope
		{
			get
			{
				return (Events.CalculationScope)this.GetValue(FieldLayoutSettings.CalculationScopeProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.CalculationScopeProperty, value);
			}
		}

		#endregion //CalculationScope

		#region ChildRecordsDisplayOrder

		/// <summary>
		/// Identifies the <see cref="ChildRecordsDisplayOrder"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ChildRecordsDisplayOrderProperty = DependencyProperty.Register("ChildRecordsDisplayOrder",
			typeof(ChildRecordsDisplayOrder), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata(ChildRecordsDisplayOrder.Default, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines whether child records are displayed before or after their parent record.
		/// </summary>
		/// <seealso cref="ChildRecordsDisplayOrderProperty"/>
		public ChildRecordsDisplayOrder ChildRecordsDisplayOrder
		{
			get
			{
				return (ChildRecordsDisplayOrder)this.GetValue(FieldLayoutSettings.ChildRecordsDisplayOrderProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.ChildRecordsDisplayOrderProperty, value);
			}
		}

		#endregion //ChildRecordsDisplayOrder

		#region CopyFieldLabelsToClipboard

		/// <summary>
		/// Identifies the <see cref="CopyFieldLabelsToClipboard"/> dependency property
		/// </summary>
		public static readonly DependencyProperty CopyFieldLabelsToClipboardProperty = DependencyProperty.Register("CopyFieldLabelsToClipboard",
			typeof(bool?), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines whether the field labels are copied to the clipboard with the cell values.
		/// </summary>
		/// <seealso cref="CopyFieldLabelsToClipboardProperty"/>
		public bool? CopyFieldLabelsToClipboard
		{
			get
			{
				return (bool?)this.GetValue(FieldLayoutSettings.CopyFieldLabelsToClipboardProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.CopyFieldLabelsToClipboardProperty, value);
			}
		}

		#endregion //CopyFieldLabelsToClipboard

		#region DataErrorDisplayMode

		/// <summary>
		/// Identifies the <see cref="DataErrorDisplayMode"/> dependency property
		/// </summary>
		public static readonly DependencyProperty DataErrorDisplayModeProperty = DependencyProperty.Register("DataErrorDisplayMode",
			typeof(DataErrorDisplayMode), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata(DataErrorDisplayMode.Default, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines how data errors are displayed.
		/// </summary>
		/// <seealso cref="DataErrorDisplayModeProperty"/>
		public DataErrorDisplayMode DataErrorDisplayMode
		{
			get
			{
				return (DataErrorDisplayMode)this.GetValue(FieldLayoutSettings.DataErrorDisplayModeProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.DataErrorDisplayModeProperty, value);
			}
		}

		#endregion //DataErrorDisplayMode

		#region DataRecordCellAreaStyle

		/// <summary>
		/// Identifies the <see cref="DataRecordCellAreaStyle"/> dependency property
		/// </summary>
		public static readonly DependencyProperty DataRecordCellAreaStyleProperty = DependencyProperty.Register("DataRecordCellAreaStyle",
			typeof(Style), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// The style applied to the DataRecordCellArea elements.
		/// </summary>
		/// <seealso cref="DataRecordCellAreaStyleProperty"/>
		public Style DataRecordCellAreaStyle
		{
			get
			{
				return (Style)this.GetValue(FieldLayoutSettings.DataRecordCellAreaStyleProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.DataRecordCellAreaStyleProperty, value);
			}
		}

		#endregion //DataRecordCellAreaStyle

		#region DataRecordCellAreaStyleSelector

		/// <summary>
		/// Identifies the <see cref="DataRecordCellAreaStyleSelector"/> dependency property
		/// </summary>
		public static readonly DependencyProperty DataRecordCellAreaStyleSelectorProperty = DependencyProperty.Register("DataRecordCellAreaStyleSelector",
			typeof(StyleSelector), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// A selector that chooses the style for the DataRecordCellArea elements.
		/// </summary>
		/// <seealso cref="DataRecordCellAreaStyleSelectorProperty"/>
		public StyleSelector DataRecordCellAreaStyleSelector
		{
			get
			{
				return (StyleSelector)this.GetValue(FieldLayoutSettings.DataRecordCellAreaStyleSelectorProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.DataRecordCellAreaStyleSelectorProperty, value);
			}
		}

		#endregion //DataRecordCellAreaStyleSelector

		#region DataRecordCellAreaTemplateGrid

		/// <summary>
		/// Identifies the <see cref="DataRecordCellAreaTemplateGrid"/> dependency property
		/// </summary>
		public static readonly DependencyProperty DataRecordCellAreaTemplateGridProperty = DependencyProperty.Register("DataRecordCellAreaTemplateGrid",
			typeof(Grid), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// A grid whose column and row definitions are used for the cell area of the data records.
		/// </summary>
		/// <seealso cref="DataRecordCellAreaTemplateGridProperty"/>
		public Grid DataRecordCellAreaTemplateGrid
		{
			get
			{
				return (Grid)this.GetValue(FieldLayoutSettings.DataRecordCellAreaTemplateGridProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.DataRecordCellAreaTemplateGridProperty, value);
			}
		}

		#endregion //DataRecordCellAreaTemplateGrid

		#region DataRecordPresenterStyle

		/// <summary>
		/// Identifies the <see cref="DataRecordPresenterStyle"/> dependency property
		/// </summary>
		public static readonly DependencyProperty DataRecordPresenterStyleProperty = DependencyProperty.Register("DataRecordPresenterStyle",
			typeof(Style), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// The style applied to the DataRecordPresenter elements.
		/// </summary>
		/// <seealso cref="DataRecordPresenterStyleProperty"/>
		public Style DataRecordPresenterStyle
		{
			get
			{
				return (Style)this.GetValue(FieldLayoutSettings.DataRecordPresenterStyleProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.DataRecordPresenterStyleProperty, value);
			}
		}

		#endregion //DataRecordPresenterStyle

		#region DataRecordPresenterStyleSelector

		/// <summary>
		/// Identifies the <see cref="DataRecordPresenterStyleSelector"/> dependency property
		/// </summary>
		public static readonly DependencyProperty DataRecordPresenterStyleSelectorProperty = DependencyProperty.Register("DataRecordPresenterStyleSelector",
			typeof(StyleSelector), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// A selector that chooses the style for the DataRecordPresenter elements.
		/// </summary>
		/// <seealso cref="DataRecordPresenterStyleSelectorProperty"/>
		public StyleSelector DataRecordPresenterStyleSelector
		{
			get
			{
				return (StyleSelector)this.GetValue(FieldLayoutSettings.DataRecordPresenterStyleSelectorProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.DataRecordPresenterStyleSelectorProperty, value);
			}
		}

		#endregion //DataRecordPresenterStyleSelector

		#region DataRecordSizingMode

		/// <summary>
		/// Identifies the <see cref="DataRecordSizingMode"/> dependency property
		/// </summary>
		public static readonly DependencyProperty DataRecordSizingModeProperty = DependencyProperty.Register("DataRecordSizingMode",
			typeof(DataRecordSizingMode), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata(DataRecordSizingMode.Default, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines whether and how data records may be sized.
		/// </summary>
		/// <seealso cref="DataRecordSizingModeProperty"/>
		public DataRecordSizingMode DataRecordSizingMode
		{
			get
			{
				return (DataRecordSizingMode)this.GetValue(FieldLayoutSettings.DataRecordSizingModeProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.DataRecordSizingModeProperty, value);
			}
		}

		#endregion //DataRecordSizingMode

		#region DefaultColumnDefinition

		/// <summary>
		/// Identifies the <see cref="DefaultColumnDefinition"/> dependency property
		/// </summary>
		public static readonly DependencyProperty DefaultColumnDefinitionProperty = DependencyProperty.Register("DefaultColumnDefinition",
			typeof(ColumnDefinition), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// The column definition used for columns of the cell area that have no explicit definition.
		/// </summary>
		/// <seealso cref="DefaultColumnDefinitionProperty"/>
		public ColumnDefinition DefaultColumnDefinition
		{
			get
			{
				return (ColumnDefinition)this.GetValue(FieldLayoutSettings.DefaultColumnDefinitionProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.DefaultColumnDefinitionProperty, value);
			}
		}

		#endregion //DefaultColumnDefinition

		#region DefaultRowDefinition

		/// <summary>
		/// Identifies the <see cref="DefaultRowDefinition"/> dependency property
		/// </summary>
		public static readonly DependencyProperty DefaultRowDefinitionProperty = DependencyProperty.Register("DefaultRowDefinition",
			typeof(RowDefinition), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// The row definition used for rows of the cell area that have no explicit definition.
		/// </summary>
		/// <seealso cref="DefaultRowDefinitionProperty"/>
		public RowDefinition DefaultRowDefinition
		{
			get
			{
				return (RowDefinition)this.GetValue(FieldLayoutSettings.DefaultRowDefinitionProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.DefaultRowDefinitionProperty, value);
			}
		}

		#endregion //DefaultRowDefinition

		#region ExpansionIndicatorDisplayMode

		/// <summary>
		/// Identifies the <see cref="ExpansionIndicatorDisplayMode"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ExpansionIndicatorDisplayModeProperty = DependencyProperty.Register("ExpansionIndicatorDisplayMode",
			typeof(ExpansionIndicatorDisplayMode), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata(ExpansionIndicatorDisplayMode.Default, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines when the expansion indicator of a record is shown.
		/// </summary>
		/// <seealso cref="ExpansionIndicatorDisplayModeProperty"/>
		public ExpansionIndicatorDisplayMode ExpansionIndicatorDisplayMode
		{
			get
			{
				return (ExpansionIndicatorDisplayMode)this.GetValue(FieldLayoutSettings.ExpansionIndicatorDisplayModeProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.ExpansionIndicatorDisplayModeProperty, value);
			}
		}

		#endregion //ExpansionIndicatorDisplayMode

		#region FieldGroupLabelPresenterStyle

		/// <summary>
		/// Identifies the <see cref="FieldGroupLabelPresenterStyle"/> dependency property
		/// </summary>
		public static readonly DependencyProperty FieldGroupLabelPresenterStyleProperty = DependencyProperty.Register("FieldGroupLabelPresenterStyle",
			typeof(Style), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// The style applied to the label presenters of field groups.
		/// </summary>
		/// <seealso cref="FieldGroupLabelPresenterStyleProperty"/>
		public Style FieldGroupLabelPresenterStyle
		{
			get
			{
				return (Style)this.GetValue(FieldLayoutSettings.FieldGroupLabelPresenterStyleProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.FieldGroupLabelPresenterStyleProperty, value);
			}
		}

		#endregion //FieldGroupLabelPresenterStyle

		#region FieldMovingMaxColumns

		/// <summary>
		/// Identifies the <see cref="FieldMovingMaxColumns"/> dependency property
		/// </summary>
		public static readonly DependencyProperty FieldMovingMaxColumnsProperty = DependencyProperty.Register("FieldMovingMaxColumns",
			typeof(int?), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// The maximum number of columns the user may create by moving fields.
		/// </summary>
		/// <seealso cref="FieldMovingMaxColumnsProperty"/>
		public int? FieldMovingMaxColumns
		{
			get
			{
				return (int?)this.GetValue(FieldLayoutSettings.FieldMovingMaxColumnsProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.FieldMovingMaxColumnsProperty, value);
			}
		}

		#endregion //FieldMovingMaxColumns

		#region FieldMovingMaxRows

		/// <summary>
		/// Identifies the <see cref="FieldMovingMaxRows"/> dependency property
		/// </summary>
		public static readonly DependencyProperty FieldMovingMaxRowsProperty = DependencyProperty.Register("FieldMovingMaxRows",
			typeof(int?), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// The maximum number of rows the user may create by moving fields.
		/// </summary>
		/// <seealso cref="FieldMovingMaxRowsProperty"/>
		public int? FieldMovingMaxRows
		{
			get
			{
				return (int?)this.GetValue(FieldLayoutSettings.FieldMovingMaxRowsProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.FieldMovingMaxRowsProperty, value);
			}
		}

		#endregion //FieldMovingMaxRows

		#region FieldResizingArea

		/// <summary>
		/// Identifies the <see cref="FieldResizingArea"/> dependency property
		/// </summary>
		public static readonly DependencyProperty FieldResizingAreaProperty = DependencyProperty.Register("FieldResizingArea",
			typeof(FieldResizingArea), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata(FieldResizingArea.Default, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines where the user may grab a field to resize it.
		/// </summary>
		/// <seealso cref="FieldResizingAreaProperty"/>
		public FieldResizingArea FieldResizingArea
		{
			get
			{
				return (FieldResizingArea)this.GetValue(FieldLayoutSettings.FieldResizingAreaProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.FieldResizingAreaProperty, value);
			}
		}

		#endregion //FieldResizingArea

		#region FilterAction

		/// <summary>
		/// Identifies the <see cref="FilterAction"/> dependency property
		/// </summary>
		public static readonly DependencyProperty FilterActionProperty = DependencyProperty.Register("FilterAction",
			typeof(RecordFilterAction), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata(RecordFilterAction.Default, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines what happens to records that are filtered out.
		/// </summary>
		/// <seealso cref="FilterActionProperty"/>
		public RecordFilterAction FilterAction
		{
			get
			{
				return (RecordFilterAction)this.GetValue(FieldLayoutSettings.FilterActionProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.FilterActionProperty, value);
			}
		}

		#endregion //FilterAction

		#region FilterClearButtonLocation

		/// <summary>
		/// Identifies the <see cref="FilterClearButtonLocation"/> dependency property
		/// </summary>
		public static readonly DependencyProperty FilterClearButtonLocationProperty = DependencyProperty.Register("FilterClearButtonLocation",
			typeof(FilterClearButtonLocation), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata(FilterClearButtonLocation.Default, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines where the buttons that clear filter conditions are displayed.
		/// </summary>
		/// <seealso cref="FilterClearButtonLocationProperty"/>
		public FilterClearButtonLocation FilterClearButtonLocation
		{
			get
			{
				return (FilterClearButtonLocation)this.GetValue(FieldLayoutSettings.FilterClearButtonLocationProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.FilterClearButtonLocationProperty, value);
			}
		}

		#endregion //FilterClearButtonLocation

		#region FilterEvaluationMode

		/// <summary>
		/// Identifies the <see cref="FilterEvaluationMode"/> dependency property
		/// </summary>
		public static readonly DependencyProperty FilterEvaluationModeProperty = DependencyProperty.Register("FilterEvaluationMode",
			typeof(FilterEvaluationMode), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata(FilterEvaluationMode.Default, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines whether records are filtered by the data presenter or by the data source.
		/// </summary>
		/// <seealso cref="FilterEvaluationModeProperty"/>
		public FilterEvaluationMode FilterEvaluationMode
		{
			get
			{
				return (FilterEvaluationMode)this.GetValue(FieldLayoutSettings.FilterEvaluationModeProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.FilterEvaluationModeProperty, value);
			}
		}

		#endregion //FilterEvaluationMode

		#region FilterRecordLocation

		/// <summary>
		/// Identifies the <see cref="FilterRecordLocation"/> dependency property
		/// </summary>
		public static readonly DependencyProperty FilterRecordLocationProperty = DependencyProperty.Register("FilterRecordLocation",
			typeof(FilterRecordLocation), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata(FilterRecordLocation.Default, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines where the filter record is displayed.
		/// </summary>
		/// <seealso cref="FilterRecordLocationProperty"/>
		public FilterRecordLocation FilterRecordLocation
		{
			get
			{
				return (FilterRecordLocation)this.GetValue(FieldLayoutSettings.FilterRecordLocationProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.FilterRecordLocationProperty, value);
			}
		}

		#endregion //FilterRecordLocation

		#region FilterUIType

		/// <summary>
		/// Identifies the <see cref="FilterUIType"/> dependency property
		/// </summary>
		public static readonly DependencyProperty FilterUITypeProperty = DependencyProperty.Register("FilterUIType",
			typeof(FilterUIType), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata(FilterUIType.Default, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines the kind of UI the user has to filter records.
		/// </summary>
		/// <seealso cref="FilterUITypeProperty"/>
		public FilterUIType FilterUIType
		{
			get
			{
				return (FilterUIType)this.GetValue(FieldLayoutSettings.FilterUITypeProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.FilterUITypeProperty, value);
			}
		}

		#endregion //FilterUIType

		#region FixedFieldUIType

		/// <summary>
		/// Identifies the <see cref="FixedFieldUIType"/> dependency property
		/// </summary>
		public static readonly DependencyProperty FixedFieldUITypeProperty = DependencyProperty.Register("FixedFieldUIType",
			typeof(FixedFieldUIType), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata(FixedFieldUIType.Default, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines the kind of UI the user has to fix fields.
		/// </summary>
		/// <seealso cref="FixedFieldUITypeProperty"/>
		public FixedFieldUIType FixedFieldUIType
		{
			get
			{
				return (FixedFieldUIType)this.GetValue(FieldLayoutSettings.FixedFieldUITypeProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.FixedFieldUITypeProperty, value);
			}
		}

		#endregion //FixedFieldUIType

		#region FixedRecordLimit

		/// <summary>
		/// Identifies the <see cref="FixedRecordLimit"/> dependency property
		/// </summary>
		public static readonly DependencyProperty FixedRecordLimitProperty = DependencyProperty.Register("FixedRecordLimit",
			typeof(int?), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// The maximum number of records that may be fixed.
		/// </summary>
		/// <seealso cref="FixedRecordLimitProperty"/>
		public int? FixedRecordLimit
		{
			get
			{
				return (int?)this.GetValue(FieldLayoutSettings.FixedRecordLimitProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.FixedRecordLimitProperty, value);
			}
		}

		#endregion //FixedRecordLimit

		#region FixedRecordSortOrder

		/// <summary>
		/// Identifies the <see cref="FixedRecordSortOrder"/> dependency property
		/// </summary>
		public static readonly DependencyProperty FixedRecordSortOrderProperty = DependencyProperty.Register("FixedRecordSortOrder",
			typeof(FixedRecordSortOrder), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata(FixedRecordSortOrder.Default, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines how fixed records are ordered.
		/// </summary>
		/// <seealso cref="FixedRecordSortOrderProperty"/>
		public FixedRecordSortOrder FixedRecordSortOrder
		{
			get
			{
				return (FixedRecordSortOrder)this.GetValue(FieldLayoutSettings.FixedRecordSortOrderProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.FixedRecordSortOrderProperty, value);
			}
		}

		#endregion //FixedRecordSortOrder

		#region FixedRecordUIType

		/// <summary>
		/// Identifies the <see cref="FixedRecordUIType"/> dependency property
		/// </summary>
		public static readonly DependencyProperty FixedRecordUITypeProperty = DependencyProperty.Register("FixedRecordUIType",
			typeof(FixedRecordUIType), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata(FixedRecordUIType.Default, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines the kind of UI the user has to fix records.
		/// </summary>
		/// <seealso cref="FixedRecordUITypeProperty"/>
		public FixedRecordUIType FixedRecordUIType
		{
			get
			{
				return (FixedRecordUIType)this.GetValue(FieldLayoutSettings.FixedRecordUITypeProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.FixedRecordUITypeProperty, value);
			}
		}

		#endregion //FixedRecordUIType

		#region GroupByEvaluationMode

		/// <summary>
		/// Identifies the <see cref="GroupByEvaluationMode"/> dependency property
		/// </summary>
		public static readonly DependencyProperty GroupByEvaluationModeProperty = DependencyProperty.Register("GroupByEvaluationMode",
			typeof(GroupByEvaluationMode), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata(GroupByEvaluationMode.Default, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines whether records are grouped by the data presenter or by the data source.
		/// </summary>
		/// <seealso cref="GroupByEvaluationModeProperty"/>
		public GroupByEvaluationMode GroupByEvaluationMode
		{
			get
			{
				return (GroupByEvaluationMode)this.GetValue(FieldLayoutSettings.GroupByEvaluationModeProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.GroupByEvaluationModeProperty, value);
			}
		}

		#endregion //GroupByEvaluationMode

		#region GroupByExpansionIndicatorVisibility

		/// <summary>
		/// Identifies the <see cref="GroupByExpansionIndicatorVisibility"/> dependency property
		/// </summary>
		public static readonly DependencyProperty GroupByExpansionIndicatorVisibilityProperty = DependencyProperty.Register("GroupByExpansionIndicatorVisibility",
			typeof(Visibility?), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// The visibility of the expansion indicators of group-by records.
		/// </summary>
		/// <seealso cref="GroupByExpansionIndicatorVisibilityProperty"/>
		public Visibility? GroupByExpansionIndicatorVisibility
		{
			get
			{
				return (Visibility?)this.GetValue(FieldLayoutSettings.GroupByExpansionIndicatorVisibilityProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.GroupByExpansionIndicatorVisibilityProperty, value);
			}
		}

		#endregion //GroupByExpansionIndicatorVisibility

		#region GroupBySummaryDisplayMode

		/// <summary>
		/// Identifies the <see cref="GroupBySummaryDisplayMode"/> dependency property
		/// </summary>
		public static readonly DependencyProperty GroupBySummaryDisplayModeProperty = DependencyProperty.Register("GroupBySummaryDisplayMode",
			typeof(GroupBySummaryDisplayMode), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata(GroupBySummaryDisplayMode.Default, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines how summaries are displayed in group-by records.
		/// </summary>
		/// <seealso cref="GroupBySummaryDisplayModeProperty"/>
		public GroupBySummaryDisplayMode GroupBySummaryDisplayMode
		{
			get
			{
				return (GroupBySummaryDisplayMode)this.GetValue(FieldLayoutSettings.GroupBySummaryDisplayModeProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.GroupBySummaryDisplayModeProperty, value);
			}
		}

		#endregion //GroupBySummaryDisplayMode

		#region HeaderLabelAreaStyle

		/// <summary>
		/// Identifies the <see cref="HeaderLabelAreaStyle"/> dependency property
		/// </summary>
		public static readonly DependencyProperty HeaderLabelAreaStyleProperty = DependencyProperty.Register("HeaderLabelAreaStyle",
			typeof(Style), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// The style applied to the HeaderLabelArea elements.
		/// </summary>
		/// <seealso cref="HeaderLabelAreaStyleProperty"/>
		public Style HeaderLabelAreaStyle
		{
			get
			{
				return (Style)this.GetValue(FieldLayoutSettings.HeaderLabelAreaStyleProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.HeaderLabelAreaStyleProperty, value);
			}
		}

		#endregion //HeaderLabelAreaStyle

		#region HeaderPlacement

		/// <summary>
		/// Identifies the <see cref="HeaderPlacement"/> dependency property
		/// </summary>
		public static readonly DependencyProperty HeaderPlacementProperty = DependencyProperty.Register("HeaderPlacement",
			typeof(HeaderPlacement), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata(HeaderPlacement.Default, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines where the header with the field labels is placed.
		/// </summary>
		/// <seealso cref="HeaderPlacementProperty"/>
		public HeaderPlacement HeaderPlacement
		{
			get
			{
				return (HeaderPlacement)this.GetValue(FieldLayoutSettings.HeaderPlacementProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.HeaderPlacementProperty, value);
			}
		}

		#endregion //HeaderPlacement

		#region HeaderPlacementInGroupBy

		/// <summary>
		/// Identifies the <see cref="HeaderPlacementInGroupBy"/> dependency property
		/// </summary>
		public static readonly DependencyProperty HeaderPlacementInGroupByProperty = DependencyProperty.Register("HeaderPlacementInGroupBy",
			typeof(HeaderPlacementInGroupBy), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata(HeaderPlacementInGroupBy.Default, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines where the header with the field labels is placed while records are grouped.
		/// </summary>
		/// <seealso cref="HeaderPlacementInGroupByProperty"/>
		public HeaderPlacementInGroupBy HeaderPlacementInGroupBy
		{
			get
			{
				return (HeaderPlacementInGroupBy)this.GetValue(FieldLayoutSettings.HeaderPlacementInGroupByProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.HeaderPlacementInGroupByProperty, value);
			}
		}

		#endregion //HeaderPlacementInGroupBy

		#region HeaderPrefixAreaDisplayMode

		/// <summary>
		/// Identifies the <see cref="HeaderPrefixAreaDisplayMode"/> dependency property
		/// </summary>
		public static readonly DependencyProperty HeaderPrefixAreaDisplayModeProperty = DependencyProperty.Register("HeaderPrefixAreaDisplayMode",
			typeof(HeaderPrefixAreaDisplayMode), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata(HeaderPrefixAreaDisplayMode.Default, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines what is displayed in the header prefix area.
		/// </summary>
		/// <seealso cref="HeaderPrefixAreaDisplayModeProperty"/>
		public HeaderPrefixAreaDisplayMode HeaderPrefixAreaDisplayMode
		{
			get
			{
				return (HeaderPrefixAreaDisplayMode)this.GetValue(FieldLayoutSettings.HeaderPrefixAreaDisplayModeProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.HeaderPrefixAreaDisplayModeProperty, value);
			}
		}

		#endregion //HeaderPrefixAreaDisplayMode

		#region HeaderPrefixAreaMenuOptions

		/// <summary>
		/// Identifies the <see cref="HeaderPrefixAreaMenuOptions"/> dependency property
		/// </summary>
		public static readonly DependencyProperty HeaderPrefixAreaMenuOptionsProperty = DependencyProperty.Register("HeaderPrefixAreaMenuOptions",
			typeof(HeaderPrefixAreaMenuOptions), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata(HeaderPrefixAreaMenuOptions.Default, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines which options the menu of the header prefix area offers.
		/// </summary>
		/// <seealso cref="HeaderPrefixAreaMenuOptionsProperty"/>
		public HeaderPrefixAreaMenuOptions HeaderPrefixAreaMenuOptions
		{
			get
			{
				return (HeaderPrefixAreaMenuOptions)this.GetValue(FieldLayoutSettings.HeaderPrefixAreaMenuOptionsProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.HeaderPrefixAreaMenuOptionsProperty, value);
			}
		}

		#endregion //HeaderPrefixAreaMenuOptions

		#region HeaderPrefixAreaStyle

		/// <summary>
		/// Identifies the <see cref="HeaderPrefixAreaStyle"/> dependency property
		/// </summary>
		public static readonly DependencyProperty HeaderPrefixAreaStyleProperty = DependencyProperty.Register("HeaderPrefixAreaStyle",
			typeof(Style), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// The style applied to the HeaderPrefixArea elements.
		/// </summary>
		/// <seealso cref="HeaderPrefixAreaStyleProperty"/>
		public Style HeaderPrefixAreaStyle
		{
			get
			{
				return (Style)this.GetValue(FieldLayoutSettings.HeaderPrefixAreaStyleProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.HeaderPrefixAreaStyleProperty, value);
			}
		}

		#endregion //HeaderPrefixAreaStyle

		#region HeaderPresenterStyle

		/// <summary>
		/// Identifies the <see cref="HeaderPresenterStyle"/> dependency property
		/// </summary>
		public static readonly DependencyProperty HeaderPresenterStyleProperty = DependencyProperty.Register("HeaderPresenterStyle",
			typeof(Style), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// The style applied to the HeaderPresenter elements.
		/// </summary>
		/// <seealso cref="HeaderPresenterStyleProperty"/>
		public Style HeaderPresenterStyle
		{
			get
			{
				return (Style)this.GetValue(FieldLayoutSettings.HeaderPresenterStyleProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.HeaderPresenterStyleProperty, value);
			}
		}

		#endregion //HeaderPresenterStyle

		#region HighlightAlternateRecords

		/// <summary>
		/// Identifies the <see cref="HighlightAlternateRecords"/> dependency property
		/// </summary>
		public static readonly DependencyProperty HighlightAlternateRecordsProperty = DependencyProperty.Register("HighlightAlternateRecords",
			typeof(bool?), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines whether alternate records are highlighted.
		/// </summary>
		/// <seealso cref="HighlightAlternateRecordsProperty"/>
		public bool? HighlightAlternateRecords
		{
			get
			{
				return (bool?)this.GetValue(FieldLayoutSettings.HighlightAlternateRecordsProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.HighlightAlternateRecordsProperty, value);
			}
		}

		#endregion //HighlightAlternateRecords

		#region HighlightPrimaryField

		/// <summary>
		/// Identifies the <see cref="HighlightPrimaryField"/> dependency property
		/// </summary>
		public static readonly DependencyProperty HighlightPrimaryFieldProperty = DependencyProperty.Register("HighlightPrimaryField",
			typeof(HighlightPrimaryField), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata(HighlightPrimaryField.Default, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines whether the primary field is highlighted.
		/// </summary>
		/// <seealso cref="HighlightPrimaryFieldProperty"/>
		public HighlightPrimaryField HighlightPrimaryField
		{
			get
			{
				return (HighlightPrimaryField)this.GetValue(FieldLayoutSettings.HighlightPrimaryFieldProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.HighlightPrimaryFieldProperty, value);
			}
		}

		#endregion //HighlightPrimaryField

		#region LabelLocation

		/// <summary>
		/// Identifies the <see cref="LabelLocation"/> dependency property
		/// </summary>
		public static readonly DependencyProperty LabelLocationProperty = DependencyProperty.Register("LabelLocation",
			typeof(LabelLocation), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata(LabelLocation.Default, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines where the field labels are displayed.
		/// </summary>
		/// <seealso cref="LabelLocationProperty"/>
		public LabelLocation LabelLocation
		{
			get
			{
				return (LabelLocation)this.GetValue(FieldLayoutSettings.LabelLocationProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.LabelLocationProperty, value);
			}
		}

		#endregion //LabelLocation

		#region MaxFieldsToAutoGenerate

		/// <summary>
		/// Identifies the <see cref="MaxFieldsToAutoGenerate"/> dependency property
		/// </summary>
		public static readonly DependencyProperty MaxFieldsToAutoGenerateProperty = DependencyProperty.Register("MaxFieldsToAutoGenerate",
			typeof(int), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata(0, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// The maximum number of fields that are generated automatically. Zero means not set.
		/// </summary>
		/// <seealso cref="MaxFieldsToAutoGenerateProperty"/>
		public int MaxFieldsToAutoGenerate
		{
			get
			{
				return (int)this.GetValue(FieldLayoutSettings.MaxFieldsToAutoGenerateProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.MaxFieldsToAutoGenerateProperty, value);
			}
		}

		#endregion //MaxFieldsToAutoGenerate

		#region MaxSelectedCells

		/// <summary>
		/// Identifies the <see cref="MaxSelectedCells"/> dependency property
		/// </summary>
		public static readonly DependencyProperty MaxSelectedCellsProperty = DependencyProperty.Register("MaxSelectedCells",
			typeof(int?), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// The maximum number of cells the user may select.
		/// </summary>
		/// <seealso cref="MaxSelectedCellsProperty"/>
		public int? MaxSelectedCells
		{
			get
			{
				return (int?)this.GetValue(FieldLayoutSettings.MaxSelectedCellsProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.MaxSelectedCellsProperty, value);
			}
		}

		#endregion //MaxSelectedCells

		#region MaxSelectedRecords

		/// <summary>
		/// Identifies the <see cref="MaxSelectedRecords"/> dependency property
		/// </summary>
		public static readonly DependencyProperty MaxSelectedRecordsProperty = DependencyProperty.Register("MaxSelectedRecords",
			typeof(int?), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// The maximum number of records the user may select.
		/// </summary>
		/// <seealso cref="MaxSelectedRecordsProperty"/>
		public int? MaxSelectedRecords
		{
			get
			{
				return (int?)this.GetValue(FieldLayoutSettings.MaxSelectedRecordsProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.MaxSelectedRecordsProperty, value);
			}
		}

		#endregion //MaxSelectedRecords

		#region RecordFilterScope

		/// <summary>
		/// Identifies the <see cref="RecordFilterScope"/> dependency property
		/// </summary>
		public static readonly DependencyProperty RecordFilterScopeProperty = DependencyProperty.Register("RecordFilterScope",
			typeof(RecordFilterScope), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata(RecordFilterScope.Default, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines which records the record filters apply to.
		/// </summary>
		/// <seealso cref="RecordFilterScopeProperty"/>
		public RecordFilterScope RecordFilterScope
		{
			get
			{
				return (RecordFilterScope)this.GetValue(FieldLayoutSettings.RecordFilterScopeProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.RecordFilterScopeProperty, value);
			}
		}

		#endregion //RecordFilterScope

		#region RecordFiltersLogicalOperator

		/// <summary>
		/// Identifies the <see cref="RecordFiltersLogicalOperator"/> dependency property
		/// </summary>
		public static readonly DependencyProperty RecordFiltersLogicalOperatorProperty = DependencyProperty.Register("RecordFiltersLogicalOperator",
			typeof(LogicalOperator?), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines how the record filters of different fields are combined.
		/// </summary>
		/// <seealso cref="RecordFiltersLogicalOperatorProperty"/>
		public LogicalOperator? RecordFiltersLogicalOperator
		{
			get
			{
				return (LogicalOperator?)this.GetValue(FieldLayoutSettings.RecordFiltersLogicalOperatorProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.RecordFiltersLogicalOperatorProperty, value);
			}
		}

		#endregion //RecordFiltersLogicalOperator

		#region RecordListControlStyle

		/// <summary>
		/// Identifies the <see cref="RecordListControlStyle"/> dependency property
		/// </summary>
		public static readonly DependencyProperty RecordListControlStyleProperty = DependencyProperty.Register("RecordListControlStyle",
			typeof(Style), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// The style applied to the RecordListControl elements.
		/// </summary>
		/// <seealso cref="RecordListControlStyleProperty"/>
		public Style RecordListControlStyle
		{
			get
			{
				return (Style)this.GetValue(FieldLayoutSettings.RecordListControlStyleProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.RecordListControlStyleProperty, value);
			}
		}

		#endregion //RecordListControlStyle

		#region RecordResizingArea

		/// <summary>
		/// Identifies the <see cref="RecordResizingArea"/> dependency property
		/// </summary>
		public static readonly DependencyProperty RecordResizingAreaProperty = DependencyProperty.Register("RecordResizingArea",
			typeof(RecordResizingArea), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata(RecordResizingArea.Default, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines where the user may grab a record to resize it.
		/// </summary>
		/// <seealso cref="RecordResizingAreaProperty"/>
		public RecordResizingArea RecordResizingArea
		{
			get
			{
				return (RecordResizingArea)this.GetValue(FieldLayoutSettings.RecordResizingAreaProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.RecordResizingAreaProperty, value);
			}
		}

		#endregion //RecordResizingArea

		#region RecordSelectorExtent

		/// <summary>
		/// Identifies the <see cref="RecordSelectorExtent"/> dependency property
		/// </summary>
		public static readonly DependencyProperty RecordSelectorExtentProperty = DependencyProperty.Register("RecordSelectorExtent",
			typeof(double), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata(double.NaN, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// The width (or height, in a horizontal layout) of the record selectors. NaN means not set.
		/// </summary>
		/// <seealso cref="RecordSelectorExtentProperty"/>
		public double RecordSelectorExtent
		{
			get
			{
				return (double)this.GetValue(FieldLayoutSettings.RecordSelectorExtentProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.RecordSelectorExtentProperty, value);
			}
		}

		#endregion //RecordSelectorExtent

		#region RecordSelectorLocation

		/// <summary>
		/// Identifies the <see cref="RecordSelectorLocation"/> dependency property
		/// </summary>
		public static readonly DependencyProperty RecordSelectorLocationProperty = DependencyProperty.Register("RecordSelectorLocation",
			typeof(RecordSelectorLocation), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata(RecordSelectorLocation.Default, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines where the record selectors are displayed.
		/// </summary>
		/// <seealso cref="RecordSelectorLocationProperty"/>
		public RecordSelectorLocation RecordSelectorLocation
		{
			get
			{
				return (RecordSelectorLocation)this.GetValue(FieldLayoutSettings.RecordSelectorLocationProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.RecordSelectorLocationProperty, value);
			}
		}

		#endregion //RecordSelectorLocation

		#region RecordSelectorNumberFormat

		/// <summary>
		/// Identifies the <see cref="RecordSelectorNumberFormat"/> dependency property
		/// </summary>
		public static readonly DependencyProperty RecordSelectorNumberFormatProperty = DependencyProperty.Register("RecordSelectorNumberFormat",
			typeof(RecordSelectorNumberFormat), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata(RecordSelectorNumberFormat.Default, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines how the numbers in the record selectors are formatted.
		/// </summary>
		/// <seealso cref="RecordSelectorNumberFormatProperty"/>
		public RecordSelectorNumberFormat RecordSelectorNumberFormat
		{
			get
			{
				return (RecordSelectorNumberFormat)this.GetValue(FieldLayoutSettings.RecordSelectorNumberFormatProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.RecordSelectorNumberFormatProperty, value);
			}
		}

		#endregion //RecordSelectorNumberFormat

		#region RecordSelectorNumberStart

		/// <summary>
		/// Identifies the <see cref="RecordSelectorNumberStart"/> dependency property
		/// </summary>
		public static readonly DependencyProperty RecordSelectorNumberStartProperty = DependencyProperty.Register("RecordSelectorNumberStart",
			typeof(int?), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// The number displayed in the record selector of the first record.
		/// </summary>
		/// <seealso cref="RecordSelectorNumberStartProperty"/>
		public int? RecordSelectorNumberStart
		{
			get
			{
				return (int?)this.GetValue(FieldLayoutSettings.RecordSelectorNumberStartProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.RecordSelectorNumberStartProperty, value);
			}
		}

		#endregion //RecordSelectorNumberStart

		#region RecordSelectorNumberStyle

		/// <summary>
		/// Identifies the <see cref="RecordSelectorNumberStyle"/> dependency property
		/// </summary>
		public static readonly DependencyProperty RecordSelectorNumberStyleProperty = DependencyProperty.Register("RecordSelectorNumberStyle",
			typeof(Style), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// The style applied to the RecordSelectorNumber elements.
		/// </summary>
		/// <seealso cref="RecordSelectorNumberStyleProperty"/>
		public Style RecordSelectorNumberStyle
		{
			get
			{
				return (Style)this.GetValue(FieldLayoutSettings.RecordSelectorNumberStyleProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.RecordSelectorNumberStyleProperty, value);
			}
		}

		#endregion //RecordSelectorNumberStyle

		#region RecordSelectorNumberStyleSelector

		/// <summary>
		/// Identifies the <see cref="RecordSelectorNumberStyleSelector"/> dependency property
		/// </summary>
		public static readonly DependencyProperty RecordSelectorNumberStyleSelectorProperty = DependencyProperty.Register("RecordSelectorNumberStyleSelector",
			typeof(StyleSelector), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// A selector that chooses the style for the RecordSelectorNumber elements.
		/// </summary>
		/// <seealso cref="RecordSelectorNumberStyleSelectorProperty"/>
		public StyleSelector RecordSelectorNumberStyleSelector
		{
			get
			{
				return (StyleSelector)this.GetValue(FieldLayoutSettings.RecordSelectorNumberStyleSelectorProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.RecordSelectorNumberStyleSelectorProperty, value);
			}
		}

		#endregion //RecordSelectorNumberStyleSelector

		#region RecordSelectorNumberType

		/// <summary>
		/// Identifies the <see cref="RecordSelectorNumberType"/> dependency property
		/// </summary>
		public static readonly DependencyProperty RecordSelectorNumberTypeProperty = DependencyProperty.Register("RecordSelectorNumberType",
			typeof(RecordSelectorNumberType), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata(RecordSelectorNumberType.Default, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines which number, if any, the record selectors display.
		/// </summary>
		/// <seealso cref="RecordSelectorNumberTypeProperty"/>
		public RecordSelectorNumberType RecordSelectorNumberType
		{
			get
			{
				return (RecordSelectorNumberType)this.GetValue(FieldLayoutSettings.RecordSelectorNumberTypeProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.RecordSelectorNumberTypeProperty, value);
			}
		}

		#endregion //RecordSelectorNumberType

		#region RecordSelectorStyle

		/// <summary>
		/// Identifies the <see cref="RecordSelectorStyle"/> dependency property
		/// </summary>
		public static readonly DependencyProperty RecordSelectorStyleProperty = DependencyProperty.Register("RecordSelectorStyle",
			typeof(Style), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// The style applied to the RecordSelector elements.
		/// </summary>
		/// <seealso cref="RecordSelectorStyleProperty"/>
		public Style RecordSelectorStyle
		{
			get
			{
				return (Style)this.GetValue(FieldLayoutSettings.RecordSelectorStyleProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.RecordSelectorStyleProperty, value);
			}
		}

		#endregion //RecordSelectorStyle

		#region RecordSelectorStyleSelector

		/// <summary>
		/// Identifies the <see cref="RecordSelectorStyleSelector"/> dependency property
		/// </summary>
		public static readonly DependencyProperty RecordSelectorStyleSelectorProperty = DependencyProperty.Register("RecordSelectorStyleSelector",
			typeof(StyleSelector), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// A selector that chooses the style for the RecordSelector elements.
		/// </summary>
		/// <seealso cref="RecordSelectorStyleSelectorProperty"/>
		public StyleSelector RecordSelectorStyleSelector
		{
			get
			{
				return (StyleSelector)this.GetValue(FieldLayoutSettings.RecordSelectorStyleSelectorProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.RecordSelectorStyleSelectorProperty, value);
			}
		}

		#endregion //RecordSelectorStyleSelector

		#region RecordSeparatorLocation

		/// <summary>
		/// Identifies the <see cref="RecordSeparatorLocation"/> dependency property
		/// </summary>
		public static readonly DependencyProperty RecordSeparatorLocationProperty = DependencyProperty.Register("RecordSeparatorLocation",
			typeof(RecordSeparatorLocation?), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines after which kinds of records a separator is displayed.
		/// </summary>
		/// <seealso cref="RecordSeparatorLocationProperty"/>
		public RecordSeparatorLocation? RecordSeparatorLocation
		{
			get
			{
				return (RecordSeparatorLocation?)this.GetValue(FieldLayoutSettings.RecordSeparatorLocationProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.RecordSeparatorLocationProperty, value);
			}
		}

		#endregion //RecordSeparatorLocation

		#region ReevaluateFiltersOnDataChange

		/// <summary>
		/// Identifies the <see cref="ReevaluateFiltersOnDataChange"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ReevaluateFiltersOnDataChangeProperty = DependencyProperty.Register("ReevaluateFiltersOnDataChange",
			typeof(bool?), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines whether the record filters are evaluated again when the data of a record changes.
		/// </summary>
		/// <seealso cref="ReevaluateFiltersOnDataChangeProperty"/>
		public bool? ReevaluateFiltersOnDataChange
		{
			get
			{
				return (bool?)this.GetValue(FieldLayoutSettings.ReevaluateFiltersOnDataChangeProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.ReevaluateFiltersOnDataChangeProperty, value);
			}
		}

		#endregion //ReevaluateFiltersOnDataChange

		#region ReevaluateFiltersOnRecordsAdded

		/// <summary>
		/// Identifies the <see cref="ReevaluateFiltersOnRecordsAdded"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ReevaluateFiltersOnRecordsAddedProperty = DependencyProperty.Register("ReevaluateFiltersOnRecordsAdded",
			typeof(bool?), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines whether the record filters are evaluated again when records are added.
		/// </summary>
		/// <seealso cref="ReevaluateFiltersOnRecordsAddedProperty"/>
		public bool? ReevaluateFiltersOnRecordsAdded
		{
			get
			{
				return (bool?)this.GetValue(FieldLayoutSettings.ReevaluateFiltersOnRecordsAddedProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.ReevaluateFiltersOnRecordsAddedProperty, value);
			}
		}

		#endregion //ReevaluateFiltersOnRecordsAdded

		#region ResizingMode

		/// <summary>
		/// Identifies the <see cref="ResizingMode"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ResizingModeProperty = DependencyProperty.Register("ResizingMode",
			typeof(ResizingMode), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata(ResizingMode.Default, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines how fields and records are sized while the user drags their border.
		/// </summary>
		/// <seealso cref="ResizingModeProperty"/>
		public ResizingMode ResizingMode
		{
			get
			{
				return (ResizingMode)this.GetValue(FieldLayoutSettings.ResizingModeProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.ResizingModeProperty, value);
			}
		}

		#endregion //ResizingMode

		#region SelectionTypeCell

		/// <summary>
		/// Identifies the <see cref="SelectionTypeCell"/> dependency property
		/// </summary>
		public static readonly DependencyProperty SelectionTypeCellProperty = DependencyProperty.Register("SelectionTypeCell",
			typeof(SelectionType), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata(SelectionType.Default, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines how the user may select cells.
		/// </summary>
		/// <seealso cref="SelectionTypeCellProperty"/>
		public SelectionType SelectionTypeCell
		{
			get
			{
				return (SelectionType)this.GetValue(FieldLayoutSettings.SelectionTypeCellProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.SelectionTypeCellProperty, value);
			}
		}

		#endregion //SelectionTypeCell

		#region SelectionTypeField

		/// <summary>
		/// Identifies the <see cref="SelectionTypeField"/> dependency property
		/// </summary>
		public static readonly DependencyProperty SelectionTypeFieldProperty = DependencyProperty.Register("SelectionTypeField",
			typeof(SelectionType), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata(SelectionType.Default, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines how the user may select fields.
		/// </summary>
		/// <seealso cref="SelectionTypeFieldProperty"/>
		public SelectionType SelectionTypeField
		{
			get
			{
				return (SelectionType)this.GetValue(FieldLayoutSettings.SelectionTypeFieldProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.SelectionTypeFieldProperty, value);
			}
		}

		#endregion //SelectionTypeField

		#region SelectionTypeRecord

		/// <summary>
		/// Identifies the <see cref="SelectionTypeRecord"/> dependency property
		/// </summary>
		public static readonly DependencyProperty SelectionTypeRecordProperty = DependencyProperty.Register("SelectionTypeRecord",
			typeof(SelectionType), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata(SelectionType.Default, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines how the user may select records.
		/// </summary>
		/// <seealso cref="SelectionTypeRecordProperty"/>
		public SelectionType SelectionTypeRecord
		{
			get
			{
				return (SelectionType)this.GetValue(FieldLayoutSettings.SelectionTypeRecordProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.SelectionTypeRecordProperty, value);
			}
		}

		#endregion //SelectionTypeRecord

		#region SortEvaluationMode

		/// <summary>
		/// Identifies the <see cref="SortEvaluationMode"/> dependency property
		/// </summary>
		public static readonly DependencyProperty SortEvaluationModeProperty = DependencyProperty.Register("SortEvaluationMode",
			typeof(SortEvaluationMode), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata(SortEvaluationMode.Default, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines whether records are sorted by the data presenter or by the data source.
		/// </summary>
		/// <seealso cref="SortEvaluationModeProperty"/>
		public SortEvaluationMode SortEvaluationMode
		{
			get
			{
				return (SortEvaluationMode)this.GetValue(FieldLayoutSettings.SortEvaluationModeProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.SortEvaluationModeProperty, value);
			}
		}

		#endregion //SortEvaluationMode

		#region SummaryDescriptionVisibility

		/// <summary>
		/// Identifies the <see cref="SummaryDescriptionVisibility"/> dependency property
		/// </summary>
		public static readonly DependencyProperty SummaryDescriptionVisibilityProperty = DependencyProperty.Register("SummaryDescriptionVisibility",
			typeof(Visibility?), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata((object)null, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// The visibility of the descriptions of the summary records.
		/// </summary>
		/// <seealso cref="SummaryDescriptionVisibilityProperty"/>
		public Visibility? SummaryDescriptionVisibility
		{
			get
			{
				return (Visibility?)this.GetValue(FieldLayoutSettings.SummaryDescriptionVisibilityProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.SummaryDescriptionVisibilityProperty, value);
			}
		}

		#endregion //SummaryDescriptionVisibility

		#region SummaryEvaluationMode

		/// <summary>
		/// Identifies the <see cref="SummaryEvaluationMode"/> dependency property
		/// </summary>
		public static readonly DependencyProperty SummaryEvaluationModeProperty = DependencyProperty.Register("SummaryEvaluationMode",
			typeof(SummaryEvaluationMode), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata(SummaryEvaluationMode.Default, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines whether summaries are calculated by the data presenter or by the data source.
		/// </summary>
		/// <seealso cref="SummaryEvaluationModeProperty"/>
		public SummaryEvaluationMode SummaryEvaluationMode
		{
			get
			{
				return (SummaryEvaluationMode)this.GetValue(FieldLayoutSettings.SummaryEvaluationModeProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.SummaryEvaluationModeProperty, value);
			}
		}

		#endregion //SummaryEvaluationMode

		#region SupportDataErrorInfo

		/// <summary>
		/// Identifies the <see cref="SupportDataErrorInfo"/> dependency property
		/// </summary>
		public static readonly DependencyProperty SupportDataErrorInfoProperty = DependencyProperty.Register("SupportDataErrorInfo",
			typeof(SupportDataErrorInfo), typeof(FieldLayoutSettings), new FrameworkPropertyMetadata(SupportDataErrorInfo.Default, new PropertyChangedCallback(OnSettingChanged)));

		/// <summary>
		/// Determines whether and how the IDataErrorInfo of the data items is used.
		/// </summary>
		/// <seealso cref="SupportDataErrorInfoProperty"/>
		public SupportDataErrorInfo SupportDataErrorInfo
		{
			get
			{
				return (SupportDataErrorInfo)this.GetValue(FieldLayoutSettings.SupportDataErrorInfoProperty);
			}
			set
			{
				this.SetValue(FieldLayoutSettings.SupportDataErrorInfoProperty, value);
			}
		}

		#endregion //SupportDataErrorInfo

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
			FieldLayoutSettings settings = (FieldLayoutSettings)d;

			settings.RaisePropertyChangedEvent(e.Property.Name);
		}

		#endregion //OnSettingChanged

		#endregion //Private Methods

		#endregion //Methods
	}
}
