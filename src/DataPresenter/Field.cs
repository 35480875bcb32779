namespace Infragistics.Windows.DataPresenter
{
	#region Using directives

	using System;
	
	using System.Windows;






	using System.ComponentModel;
	using System.Windows.Resources;
	using System.Windows.Controls;
	using Infragistics.Windows.Editors;
	using System.Globalization;
	using Infragistics.Windows.DataPresenter.Calculations;
	using Infragistics.Windows.Selection;

	



	

    	#endregion // Using directives

	#region Field

	/// <summary>
	/// An object that represents a single field and its associated <see cref="Label"/>.
	/// </summary>
	/// <remarks>
	/// <p class="body">Fields are usually created automatically by an <see cref="XamDataGrid"/> based on the data that 
	/// is displayed. Unless you want to exercise finer control over editing behaviors such as <see cref="Field.IsReadOnly"/>, 
	/// <see cref="Field.AllowEdit"/>, etc. simply use <see cref="FieldSettings"/> in the associated <see cref="FieldLayout"/> 
	/// object. The <see cref="FieldSettings"/> form defaults for all fields in a FieldLayout. A field's behavior can be 
	/// individually modified by the settings you apply directly to it.</p>
	/// <p class="body">A Field may be directly tailored to a specific editing experience or display. All the visual characteristics
	/// such as an editor control, label, value to text translation, appearance, cell selectability and merging, can be directly controlled.</p>
	/// </remarks>
	/// <seealso cref="Field.Editor"/>
	/// <seealso cref="Field.Label"/>
	/// <seealso cref="Field.Name"/>
	/// <seealso cref="Field.SortComparer"/>
	/// <seealso cref="Field.Style"/>
	/// <seealso cref="Field.CellValuePresenter"/>
	public partial class Field : FieldItem, ISelectableItem
	{
		#region Member Variables

		/// <summary>
		/// Both caches start at DEFAULT_DATA_TYPE, the same default DataTypeProperty is registered
		/// with, so they agree with the property before Initialize runs.
		/// </summary>
		private Type _cachedDataType = Field.DEFAULT_DATA_TYPE;
		private Type _cachedDataTypeUnderlying = DEFAULT_DATA_TYPE;
		private bool _isFilterRecordCacheDirty = true;
		private int _cachedSupportDataErrorInfoResolved = -1;
		#endregion //Member Variables	
    
		#region Constructors

		/// <summary>
		/// Registers or re-owns every dependency property of Field, then builds the editor property
		/// table. Each registration is guarded by a null check, so a field already assigned by a
		/// static initializer elsewhere in this partial class is left alone.
		/// DependencyProperty.Register throws ArgumentException if the same name is registered
		/// twice for one owner type, which would surface as a TypeInitializationException.
		/// </summary>
		static Field()
		{
			// AddOwner shares the ValueEditor property's identity, but this metadata sets Field's
			// default to null. An unset value on the field therefore reads as null rather than the
			// editor's default.
			if (AcceptsArrowKeysInEditModeProperty == null)
				AcceptsArrowKeysInEditModeProperty = 
					Infragistics.Windows.Editors.ValueEditor.AcceptsArrowKeysInEditModeProperty.AddOwner(typeof(Field), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(Field.OnAcceptsArrowKeysInEditModeChanged)));

			if (AlternateBindingRetentionModeProperty == null)
				AlternateBindingRetentionModeProperty = DependencyProperty.Register("AlternateBindingRetentionMode",
					typeof(Infragistics.Windows.DataPresenter.BindingRetentionMode),
					typeof(Infragistics.Windows.DataPresenter.Field),
					new FrameworkPropertyMetadata(BindingRetentionMode.AutoRelease));

			// Promoted properties reuse the FieldSettings identity, so one key serves both the
			// layout-wide setting and the per-field override. Changes on the field are routed to
			// OnPromotedPropertyChanged.
			if (AllowCrossFieldRecordFilteringProperty == null)
				AllowCrossFieldRecordFilteringProperty = FieldSettings.AllowCrossFieldRecordFilteringProperty.AddOwner(typeof(Field), new FrameworkPropertyMetadata(
				new PropertyChangedCallback(Field.OnPromotedPropertyChanged),
				null
				)
				);
			if (AllowEditProperty == null)
				AllowEditProperty = FieldSettings.AllowEditProperty.AddOwner(typeof(Field), new FrameworkPropertyMetadata(
				new PropertyChangedCallback(Field.OnPromotedPropertyChanged),
				null
				)
				);

			// AllowGroupBy
			if (AllowGroupByProperty == null)
				AllowGroupByProperty = FieldSettings.AllowGroupByProperty.AddOwner(typeof(Field), new FrameworkPropertyMetadata(
				new PropertyChangedCallback(Field.OnPromotedPropertyChanged),
				null
				)
				);


			// AllowRecordFiltering
			if (AllowRecordFilteringProperty == null)
				AllowRecordFilteringProperty = FieldSettings.AllowRecordFilteringProperty.AddOwner(typeof(Field), new FrameworkPropertyMetadata(
				new PropertyChangedCallback(Field.OnPromotedPropertyChanged),
				null
				)
				);

			// AllowSorting
			if (AllowSortingProperty == null)
				AllowSortingProperty = FieldSettings.AllowSortingProperty.AddOwner(typeof(Field), new FrameworkPropertyMetadata(
				new PropertyChangedCallback(Field.OnPromotedPropertyChanged),
				null
				)
				);


			if (AlwaysValidateProperty == null)
				AlwaysValidateProperty = 
					Infragistics.Windows.Editors.ValueEditor.AlwaysValidateProperty.AddOwner(typeof(Field), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(Field.OnAlwaysValidateChanged)));

			// The coerce callback runs on every set and on CoerceValue, so the effective
			// BindingType may differ from the value assigned.
			if (BindingTypeProperty == null)
				BindingTypeProperty = DependencyProperty.Register("BindingType",
					typeof(Infragistics.Windows.DataPresenter.BindingType),
					typeof(Infragistics.Windows.DataPresenter.Field),
					new FrameworkPropertyMetadata(Infragistics.Windows.DataPresenter.BindingType.UseNameBinding, new PropertyChangedCallback(Field.OnBindingTypeChanged), new CoerceValueCallback(Field.CoerceBindingType)));

			if (CalculationSettingsProperty == null)
				CalculationSettingsProperty = DependencyProperty.Register("CalculationSettings",
					typeof(Infragistics.Windows.DataPresenter.Calculations.FieldCalculationSettings),
					typeof(Infragistics.Windows.DataPresenter.Field),
					new FrameworkPropertyMetadata(null, new PropertyChangedCallback(Field.OnCalculationSettingsChanged)));

			if (CellValuePresenterStyleProperty == null)
				CellValuePresenterStyleProperty = FieldSettings.CellValuePresenterStyleProperty.AddOwner(typeof(Field), new FrameworkPropertyMetadata(new PropertyChangedCallback(Field.OnCellValuePresenterStyleChanged)));

			if (ConverterProperty == null)
				ConverterProperty = DependencyProperty.Register("Converter",
					typeof(System.Windows.Data.IValueConverter),
					typeof(Infragistics.Windows.DataPresenter.Field),
					new FrameworkPropertyMetadata(null, new PropertyChangedCallback(Field.OnConverterChanged)));

			if (ConverterCultureProperty == null)
				ConverterCultureProperty = DependencyProperty.Register("ConverterCulture",
					typeof(System.Globalization.CultureInfo),
					typeof(Infragistics.Windows.DataPresenter.Field),
					new FrameworkPropertyMetadata(null, new PropertyChangedCallback(Field.OnConverterCultureChanged)));

			if (ConverterParameterProperty == null)
				ConverterParameterProperty = DependencyProperty.Register("ConverterParameter",
					typeof(System.Object),
					typeof(Infragistics.Windows.DataPresenter.Field),
					new FrameworkPropertyMetadata(new PropertyChangedCallback(Field.OnConverterParameterChanged)));

			// OnValidateDataType runs before any value is stored. A rejected value makes SetValue
			// throw rather than being coerced.
			if (DataTypeProperty == null)
				DataTypeProperty = DependencyProperty.Register("DataType",
					typeof(System.Type),
					typeof(Infragistics.Windows.DataPresenter.Field),
					new FrameworkPropertyMetadata(Field.DEFAULT_DATA_TYPE),
					new ValidateValueCallback(Field.OnValidateDataType));

			if (DisallowModificationViaClipboardProperty == null)
				DisallowModificationViaClipboardProperty = DependencyProperty.Register("DisallowModificationViaClipboard",
					typeof(bool),
					typeof(Infragistics.Windows.DataPresenter.Field),
					new FrameworkPropertyMetadata(KnownBoxes.FalseBox));

			if (EditorStyleProperty == null)
				EditorStyleProperty = FieldSettings.EditorStyleProperty.AddOwner(typeof(Field), new FrameworkPropertyMetadata(
				new PropertyChangedCallback(Field.OnPromotedPropertyChanged),
				null
				)
				);
			
			if (EditorTypeProperty == null)
				EditorTypeProperty = FieldSettings.EditorTypeProperty.AddOwner(typeof(Field), new FrameworkPropertyMetadata(
				new PropertyChangedCallback(Field.OnPromotedPropertyChanged),
				null
				)
				);

			if (EditAsTypeProperty == null)
				EditAsTypeProperty = FieldSettings.EditAsTypeProperty.AddOwner(typeof(Field), new FrameworkPropertyMetadata(
				new PropertyChangedCallback(Field.OnPromotedPropertyChanged),
				null
				)
				);



			if (ExpandGroupByRecordsByDefaultProperty == null)
				ExpandGroupByRecordsByDefaultProperty = FieldSettings.ExpandGroupByRecordsByDefaultProperty.AddOwner(typeof(Field), new FrameworkPropertyMetadata(
				new PropertyChangedCallback(Field.OnExpandGroupByRecordsByDefaultChanged),
				null
				)
				);

			if (FormatProperty == null)
				FormatProperty = Infragistics.Windows.Editors.ValueEditor.FormatProperty.AddOwner(typeof(Field), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(Field.OnFormatChanged)));

			if (FormatProviderProperty == null)
				FormatProviderProperty = Infragistics.Windows.Editors.ValueEditor.FormatProviderProperty.AddOwner(typeof(Field), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(Field.OnFormatProviderChanged)));

			// GroupByMode
			if (GroupByModeProperty == null)
				GroupByModeProperty = FieldSettings.GroupByModeProperty.AddOwner(typeof(Field), new FrameworkPropertyMetadata(
				new PropertyChangedCallback(Field.OnPromotedPropertyChanged),
				null
				)
				);

			if (HorizontalContentAlignmentProperty == null)
				HorizontalContentAlignmentProperty = DependencyProperty.Register("HorizontalContentAlignment",
					typeof(System.Nullable<System.Windows.HorizontalAlignment>),
					typeof(Infragistics.Windows.DataPresenter.Field),
					new FrameworkPropertyMetadata(null, new PropertyChangedCallback(Field.OnHorizontalContentAlignmentChanged)));

			if (InvalidValueBehaviorProperty == null)
				InvalidValueBehaviorProperty = DependencyProperty.Register("InvalidValueBehavior",
					typeof(System.Nullable<Infragistics.Windows.Editors.InvalidValueBehavior>),
					typeof(Infragistics.Windows.DataPresenter.Field),
					new FrameworkPropertyMetadata(null, new PropertyChangedCallback(Field.OnInvalidValueBehaviorChanged)));

			if (IsEnabledProperty == null)
				IsEnabledProperty = DependencyProperty.Register("IsEnabled",
					typeof(bool),
					typeof(Infragistics.Windows.DataPresenter.Field),
					new FrameworkPropertyMetadata(KnownBoxes.TrueBox));

			if (IsEnabledInAddRecordProperty == null)
				IsEnabledInAddRecordProperty = DependencyProperty.Register("IsEnabledInAddRecord",
					typeof(bool),
					typeof(Infragistics.Windows.DataPresenter.Field),
					new FrameworkPropertyMetadata(KnownBoxes.TrueBox));

			if (IsExpandableProperty == null)
				IsExpandableProperty = DependencyProperty.Register("IsExpandable",
					typeof(System.Nullable<System.Boolean>),
					typeof(Infragistics.Windows.DataPresenter.Field),
					new FrameworkPropertyMetadata(null));

			if (IsReadOnlyProperty == null)
				IsReadOnlyProperty = DependencyProperty.Register("IsReadOnly",
					typeof(System.Nullable<bool>),
					typeof(Infragistics.Windows.DataPresenter.Field),
					new FrameworkPropertyMetadata(null, new PropertyChangedCallback(Field.OnIsReadOnlyChanged)));

			// IsSelected has no change callback here. Every value passes through
			// OnCoerceIsSelected, so a set can be overridden by the coerced result.
			if (IsSelectedProperty == null)
				IsSelectedProperty = DependencyProperty.Register("IsSelected",
					typeof(Boolean),
					typeof(Infragistics.Windows.DataPresenter.Field),
					new FrameworkPropertyMetadata(KnownBoxes.FalseBox, null, new CoerceValueCallback(Field.OnCoerceIsSelected)));

			if (IsTabStopProperty == null)
				IsTabStopProperty = DependencyProperty.Register("IsTabStop",
					typeof(bool),
					typeof(Infragistics.Windows.DataPresenter.Field),
					new FrameworkPropertyMetadata(KnownBoxes.TrueBox));

			if (IsTabStopInAddRecordProperty == null)
				IsTabStopInAddRecordProperty = DependencyProperty.Register("IsTabStopInAddRecord",
					typeof(bool),
					typeof(Infragistics.Windows.DataPresenter.Field),
					new FrameworkPropertyMetadata(KnownBoxes.TrueBox));

			// The read-only key must be registered before IsTreeFieldProperty is taken from it
			// below. Reversing the two blocks would dereference a null key.
			if (IsTreeFieldPropertyKey == null)
				IsTreeFieldPropertyKey = DependencyProperty.RegisterReadOnly("IsTreeField",
					typeof(Boolean),
					typeof(Infragistics.Windows.DataPresenter.Field),
					new FrameworkPropertyMetadata(KnownBoxes.FalseBox, new PropertyChangedCallback(Field.OnIsTreeFieldChanged)));

			if (IsTreeFieldProperty == null)
				IsTreeFieldProperty = IsTreeFieldPropertyKey.DependencyProperty;


			// Same order rule as IsTreeField: the key comes first, and the public property is read
			// from it.
			if (IsUnboundPropertyKey == null)
				IsUnboundPropertyKey = DependencyProperty.RegisterReadOnly("IsUnbound",
					typeof(Boolean),
					typeof(Infragistics.Windows.DataPresenter.Field),
					new FrameworkPropertyMetadata(KnownBoxes.FalseBox));

			if (IsUnboundProperty == null)
				IsUnboundProperty = IsUnboundPropertyKey.DependencyProperty;

			if (MergedCellEvaluationCriteriaProperty == null)
				MergedCellEvaluationCriteriaProperty = FieldSettings.MergedCellEvaluationCriteriaProperty.AddOwner(typeof(Field), new FrameworkPropertyMetadata(
				new PropertyChangedCallback(Field.OnPromotedPropertyChanged),
				null
				)
				);
			if (MergedCellEvaluatorProperty == null)
				MergedCellEvaluatorProperty = FieldSettings.MergedCellEvaluatorProperty.AddOwner(typeof(Field), new FrameworkPropertyMetadata(
				new PropertyChangedCallback(Field.OnPromotedPropertyChanged),
				null
				)
				);

			if (MergedCellModeProperty == null)
				MergedCellModeProperty = FieldSettings.MergedCellModeProperty.AddOwner(typeof(Field), new FrameworkPropertyMetadata(
				new PropertyChangedCallback(Field.OnPromotedPropertyChanged),
				null
				)
				);

			if (MergedCellPresenterStyleProperty == null)
				MergedCellPresenterStyleProperty = FieldSettings.MergedCellPresenterStyleProperty.AddOwner(typeof(Field), new FrameworkPropertyMetadata(new PropertyChangedCallback(Field.OnMergedCellPresenterStyleChanged)));

			// SortStatus and SortStatusGroupBy are read-only. Only code holding the keys can set
			// them, and each change raises its own callback.
			if (SortStatusPropertyKey == null)
				SortStatusPropertyKey = DependencyProperty.RegisterReadOnly("SortStatus",
					typeof(Infragistics.Windows.Controls.SortStatus),
					typeof(Infragistics.Windows.DataPresenter.Field),
					new FrameworkPropertyMetadata(Infragistics.Windows.Controls.SortStatus.None, new PropertyChangedCallback(Field.OnSortStatusChanged)));

			if (SortStatusProperty == null)
				SortStatusProperty = SortStatusPropertyKey.DependencyProperty;

			if (SortStatusGroupByPropertyKey == null)
				SortStatusGroupByPropertyKey = DependencyProperty.RegisterReadOnly("SortStatusGroupBy",
					typeof(Infragistics.Windows.Controls.SortStatus),
					typeof(Infragistics.Windows.DataPresenter.Field),
					new FrameworkPropertyMetadata(Infragistics.Windows.Controls.SortStatus.None, new PropertyChangedCallback(Field.OnSortStatusGroupByChanged)));

			if (SortStatusGroupByProperty == null)
				SortStatusGroupByProperty = SortStatusGroupByPropertyKey.DependencyProperty;

			// ValidateSummaryStringFormats rejects values at set time; null is the registered
			// default.
			if (SummaryStringFormatsProperty == null)
				SummaryStringFormatsProperty = DependencyProperty.Register("SummaryStringFormats",
					typeof(System.String),
					typeof(Infragistics.Windows.DataPresenter.Field),
					new FrameworkPropertyMetadata(null, new PropertyChangedCallback(Field.OnSummaryStringFormatsChanged)),
					new ValidateValueCallback(Field.ValidateSummaryStringFormats));

			if (ValueConstraintProperty == null)
				ValueConstraintProperty = 
					Infragistics.Windows.Editors.ValueEditor.ValueConstraintProperty.AddOwner(typeof(Field), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(Field.OnValueConstraintChanged)));

			if (ValueToTextConverterProperty == null)
				ValueToTextConverterProperty = 
					Infragistics.Windows.Editors.ValueEditor.ValueToTextConverterProperty.AddOwner(typeof(Field), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(Field.OnValueToTextConverteChanged)));

			if (VerticalContentAlignmentProperty == null)
				VerticalContentAlignmentProperty = DependencyProperty.Register("VerticalContentAlignment",
					typeof(System.Nullable<System.Windows.VerticalAlignment>),
					typeof(Infragistics.Windows.DataPresenter.Field),
					new FrameworkPropertyMetadata(null, new PropertyChangedCallback(Field.OnVerticalContentAlignmentChanged)));

			// No metadata is passed, so Field takes the metadata FieldLayout registered for this
			// property.
			if (InternalVersionProperty == null)
				InternalVersionProperty = FieldLayout.InternalVersionProperty.AddOwner(typeof(Field));

			// Reuses FrameworkElement's DataContext identity so the same key can be set on a
			// Field. Changes are routed to OnDataContextChanged.
			if (DataContextProperty == null)
				DataContextProperty = FrameworkElement.DataContextProperty.AddOwner(typeof(Field), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnDataContextChanged)));

			#region EditorLibrary

			// This table must be built after all the Field property registrations above. Each
			// entry captures the Field-side property object at construction, and building it
			// earlier would capture nulls. Entries also reference properties on other field and
			// editor types, whose static initialization runs when first touched here.
			Field.EditorPropertyInfo[] props = new Field.EditorPropertyInfo[] 
			{
				new Field.EditorPropertyInfo(EditorPropId.AcceptsArrowKeysInEditMode, ValueEditor.AcceptsArrowKeysInEditModeProperty, Field.AcceptsArrowKeysInEditModeProperty, false),
				new Field.EditorPropertyInfo(EditorPropId.AlwaysValidate, ValueEditor.AlwaysValidateProperty, Field.AlwaysValidateProperty, true),
				new Field.EditorPropertyInfo(EditorPropId.Format, ValueEditor.FormatProperty, Field.FormatProperty, true),
				new Field.EditorPropertyInfo(EditorPropId.FormatProvider, ValueEditor.FormatProviderProperty, Field.FormatProviderProperty, true),
				new Field.EditorPropertyInfo(EditorPropId.HorizontalContentAlignment, Control.HorizontalContentAlignmentProperty, Field.HorizontalContentAlignmentProperty, false),
				new Field.EditorPropertyInfo(EditorPropId.InvalidValueBehavior, ValueEditor.InvalidValueBehaviorProperty, Field.InvalidValueBehaviorProperty, true),
				new Field.EditorPropertyInfo(EditorPropId.IsReadOnly, ValueEditor.IsReadOnlyProperty, Field.IsReadOnlyProperty, true),
				new Field.EditorPropertyInfo(EditorPropId.ValueConstraint, ValueEditor.ValueConstraintProperty, Field.ValueConstraintProperty, true),
				new Field.EditorPropertyInfo(EditorPropId.ValueToTextConverter, ValueEditor.ValueToTextConverterProperty, Field.ValueToTextConverterProperty, true),
				new Field.EditorPropertyInfo(EditorPropId.VerticalContentAlignment, Control.VerticalContentAlignmentProperty, Field.VerticalContentAlignmentProperty, true),

				// TextFieldBase
				new Field.EditorPropertyInfo(EditorPropId.NullText, TextEditorBase.NullTextProperty, TextFieldBase.NullTextProperty, true),
				new Field.EditorPropertyInfo(EditorPropId.ValueToDisplayTextConverter, TextEditorBase.ValueToDisplayTextConverterProperty, TextFieldBase.ValueToDisplayTextConverterProperty, true),

				// TextField
				new Field.EditorPropertyInfo(EditorPropId.AcceptsReturn, XamTextEditor.AcceptsReturnProperty, TextField.AcceptsReturnProperty, false),
				new Field.EditorPropertyInfo(EditorPropId.AcceptsTab, XamTextEditor.AcceptsTabProperty, TextField.AcceptsTabProperty, false),
				new Field.EditorPropertyInfo(EditorPropId.HorizontalScrollbarVisibility, XamTextEditor.HorizontalScrollBarVisibilityProperty, TextField.HorizontalScrollBarVisibilityProperty, false),
				new Field.EditorPropertyInfo(EditorPropId.TextAlignment, XamTextEditor.TextAlignmentProperty, TextField.TextAlignmentProperty, false),
				new Field.EditorPropertyInfo(EditorPropId.TextWrapping, XamTextEditor.TextWrappingProperty, TextField.TextWrappingProperty, true),
				new Field.EditorPropertyInfo(EditorPropId.VerticalScrollbarVisibility, XamTextEditor.VerticalScrollBarVisibilityProperty, TextField.VerticalScrollBarVisibilityProperty, false),

				// CheckEditor
				new Field.EditorPropertyInfo(EditorPropId.IsThreeState, XamCheckEditor.IsThreeStateProperty, CheckBoxField.IsThreeStateProperty, true),

				// ComboEditor
				new Field.EditorPropertyInfo(EditorPropId.ComboBoxStyle, XamComboEditor.ComboBoxStyleProperty, ComboBoxField.ComboBoxStyleProperty, true),
				new Field.EditorPropertyInfo(EditorPropId.DisplayMemberPath, XamComboEditor.DisplayMemberPathProperty, ComboBoxField.DisplayMemberPathProperty, true),
				new Field.EditorPropertyInfo(EditorPropId.DisplayValueSource, XamComboEditor.DisplayValueSourceProperty, ComboBoxField.DisplayValueSourceProperty, true),
				new Field.EditorPropertyInfo(EditorPropId.DropDownButtonDisplayMode, XamComboEditor.DropDownButtonDisplayModeProperty, ComboBoxField.DropDownButtonDisplayModeProperty, false),
				new Field.EditorPropertyInfo(EditorPropId.DropDownButtonStyle, XamComboEditor.DropDownButtonStyleProperty, ComboBoxField.DropDownButtonStyleProperty, false),
				new Field.EditorPropertyInfo(EditorPropId.DropDownResizeMode, XamComboEditor.DropDownResizeModeProperty, ComboBoxField.DropDownResizeModeProperty, false),
				new Field.EditorPropertyInfo(EditorPropId.IsEditable, XamComboEditor.IsEditableProperty, ComboBoxField.IsEditableProperty, true),
				new Field.EditorPropertyInfo(EditorPropId.ItemsSource, XamComboEditor.ItemsSourceProperty, ComboBoxField.ItemsSourceProperty, true),
				new Field.EditorPropertyInfo(EditorPropId.LimitToList, XamComboEditor.LimitToListProperty, ComboBoxField.LimitToListProperty, true),
				new Field.EditorPropertyInfo(EditorPropId.MaxDropDownHeight, XamComboEditor.MaxDropDownHeightProperty, ComboBoxField.MaxDropDownHeightProperty, false),
				new Field.EditorPropertyInfo(EditorPropId.MaxDropDownWidth, XamComboEditor.MaxDropDownWidthProperty, ComboBoxField.MaxDropDownWidthProperty, false),
				new Field.EditorPropertyInfo(EditorPropId.MinDropDownWidth, XamComboEditor.MinDropDownWidthProperty, ComboBoxField.MinDropDownWidthProperty, false),
				new Field.EditorPropertyInfo(EditorPropId.PreDropDownAreaTemplate, XamComboEditor.PreDropDownAreaTemplateProperty, ComboBoxField.PreDropDownAreaTemplateProperty, true),
				new Field.EditorPropertyInfo(EditorPropId.PostDropDownAreaTemplate, XamComboEditor.PostDropDownAreaTemplateProperty, ComboBoxField.PostDropDownAreaTemplateProperty, true),
				new Field.EditorPropertyInfo(EditorPropId.ValuePath, XamComboEditor.ValuePathProperty, ComboBoxField.ValuePathProperty, true),


				// MaskedEditor

				new Field.EditorPropertyInfo(EditorPropId.AllowShiftingAcrossSections, XamMaskedEditor.AllowShiftingAcrossSectionsProperty, MaskedTextField.AllowShiftingAcrossSectionsProperty, false),
				new Field.EditorPropertyInfo(EditorPropId.AutoFillDate, XamMaskedEditor.AutoFillDateProperty, MaskedTextField.AutoFillDateProperty, false),
				new Field.EditorPropertyInfo(EditorPropId.ClipMode, XamMaskedEditor.ClipModeProperty, MaskedTextField.ClipModeProperty, false),
				new Field.EditorPropertyInfo(EditorPropId.DataMode, XamMaskedEditor.DataModeProperty, MaskedTextField.DataModeProperty, false),
				new Field.EditorPropertyInfo(EditorPropId.DisplayMode, XamMaskedEditor.DisplayModeProperty, MaskedTextField.DisplayModeProperty, true),
				new Field.EditorPropertyInfo(EditorPropId.Mask, XamMaskedEditor.MaskProperty, MaskedTextField.MaskProperty, true),
				new Field.EditorPropertyInfo(EditorPropId.PadChar, XamMaskedEditor.PadCharProperty, MaskedTextField.PadCharProperty, true),
				new Field.EditorPropertyInfo(EditorPropId.PromptChar, XamMaskedEditor.PromptCharProperty, MaskedTextField.PromptCharProperty, true),
				new Field.EditorPropertyInfo(EditorPropId.SelectAllBehavior, XamMaskedEditor.SelectAllBehaviorProperty, MaskedTextField.SelectAllBehaviorProperty, false),
				new Field.EditorPropertyInfo(EditorPropId.SpinButtonDisplayMode, XamMaskedEditor.SpinButtonDisplayModeProperty, MaskedTextField.SpinButtonDisplayModeProperty, false),
				new Field.EditorPropertyInfo(EditorPropId.SpinButtonStyle, XamMaskedEditor.SpinButtonStyleProperty, MaskedTextField.SpinButtonStyleProperty, false),
				new Field.EditorPropertyInfo(EditorPropId.SpinIncrement, XamMaskedEditor.SpinIncrementProperty, MaskedTextField.SpinIncrementProperty, false),
				new Field.EditorPropertyInfo(EditorPropId.SpinWrap, XamMaskedEditor.SpinWrapProperty, MaskedTextField.SpinWrapProperty, false),
				new Field.EditorPropertyInfo(EditorPropId.TabNavigation, XamMaskedEditor.TabNavigationProperty, MaskedTextField.TabNavigationProperty, false),
				new Field.EditorPropertyInfo(EditorPropId.TrimFractionalZeros, XamMaskedEditor.TrimFractionalZerosProperty, MaskedTextField.TrimFractionalZerosProperty, true),

				// DateTimeEditor
				new Field.EditorPropertyInfo(EditorPropId.AllowDropDown, XamDateTimeEditor.AllowDropDownProperty, DateTimeField.AllowDropDownProperty, false),
				new Field.EditorPropertyInfo(EditorPropId.EraDisplayMode, XamDateTimeEditor.EraDisplayModeProperty, DateTimeField.EraDisplayModeProperty, true),

				// TemplateEditor
				new Field.EditorPropertyInfo(EditorPropId.DisplayTemplate, TemplateEditor.DisplayDataTemplateProperty, TemplateField.DisplayTemplateProperty, true),
				new Field.EditorPropertyInfo(EditorPropId.DisplayTemplateSelector, TemplateEditor.DisplayDataTemplateSelectorProperty, TemplateField.DisplayTemplateSelectorProperty, true),
				new Field.EditorPropertyInfo(EditorPropId.EditTemplate, TemplateEditor.EditDataTemplateProperty, TemplateField.EditTemplateProperty, false),
				new Field.EditorPropertyInfo(EditorPropId.EditTemplateSelector, TemplateEditor.EditDataTemplateSelectorProperty, TemplateField.EditTemplateSelectorProperty, false),

				new Field.EditorPropertyInfo(EditorPropId.Stretch, ImageEditor.StretchProperty, ImageField.StretchProperty, true),
				new Field.EditorPropertyInfo(EditorPropId.StretchDirection, ImageEditor.StretchDirectionProperty, ImageField.StretchDirectionProperty, true),
				new Field.EditorPropertyInfo(EditorPropId.ImageHeight, ImageEditor.ImageHeightProperty, ImageField.ImageHeightProperty, true),
				new Field.EditorPropertyInfo(EditorPropId.ImageWidth, ImageEditor.ImageWidthProperty, ImageField.ImageWidthProperty, true),
				new Field.EditorPropertyInfo(EditorPropId.BaseUri, ImageEditor.BaseUriProperty, ImageField.BaseUriProperty, true),
			};

			// The table is indexed by EditorPropId and sized by LastValueMarker. Any id without an
			// entry in props stays null, and every entry's index must be below LastValueMarker or
			// the loop throws IndexOutOfRangeException.
			_EditorPropInfos = new EditorPropertyInfo[(int)EditorPropId.LastValueMarker];

			// The mask is rebuilt from zero as the OR of the bits of every entry flagged as
			// affecting equatability.
			_EquatabilityPropsBitMask = 0;

			for (int i = 0; i < props.Length; i++)
			{
				EditorPropertyInfo info = props[i];
				// Entries are placed by their own id, not by their position in props. If two
				// entries shared an id, the later one would overwrite the earlier.
				_EditorPropInfos[(int)info._index] = info;

				// Only the bits of entries flagged here reach the mask. An entry without the flag
				// leaves its bit clear even though it still sits in the table.
				if (info._affectsEquatability)
					_EquatabilityPropsBitMask |= info._bit;
			} 
			#endregion //EditorLibrary

		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Field"/> class using the default constructor.
		/// </summary>
		/// <remarks>
		/// <p class="body">
		/// This constructor is often used to create a <see cref="Field"/> object for data manipulation after a 
		/// <see cref="FieldLayout"/> object has been initialized through binding. The
		/// <see cref="Field"/> object can then be added to the <see cref="FieldCollection"/> through the 
		/// <see cref="FieldLayout.Fields"/> property.
		/// </p>
		/// </remarks>
		/// <seealso cref="FieldCollection.Add(Field)"/>
		/// <seealso cref="FieldCollection.Insert(int, Field)"/>
		public Field()
			: base()
		{
			// Runs before the chained constructors assign Name, DataType or Label. The caches are
			// therefore seeded from the registered defaults, not from those arguments.
			this.Initialize();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Field"/> class by specifying the name of the field.
		/// </summary>
		/// <param name="name">The field name.</param>
		/// <remarks>
		/// <p class="body">
		/// This constructor is often used to create a <see cref="Field"/> object for data manipulation after a 
		/// <see cref="FieldLayout"/> object has been initialized through binding. The
		/// <see cref="Field"/> object can then be added to the <see cref="FieldCollection"/> through the 
		/// <see cref="FieldLayout.Fields"/> property.
		/// </p>
		/// <p class="body">
		/// The name of the Field object must match the name of a data member in the corresponding data 
		/// source object. Otherwise the data for the field is not rendered. 
		/// </p>
		/// </remarks>
		/// <seealso cref="Field.Name"/>
		/// <seealso cref="FieldCollection.Add(Field)"/>
		/// <seealso cref="FieldCollection.Insert(int, Field)"/>
		public Field(string name)
			: this()
		{
			this.Name = name;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Field"/> class by specifying the name and data type of the 
		/// field.
		/// </summary>
		/// <param name="name">The Field name.</param>
		/// <param name="dataType">The data type.</param>
		/// <remarks>
		/// <p class="body">
		/// This constructor is often used to create a <see cref="Field"/> object for data manipulation after a 
		/// <see cref="FieldLayout"/> object has been initialized through binding. The
		/// <see cref="Field"/> object can then be added to the <see cref="FieldCollection"/> through the 
		/// <see cref="FieldLayout.Fields"/> property.
		/// </p>
		/// <p class="body">
		/// The name of the Field object must match the name of a data member in the corresponding data 
		/// source object. Otherwise the data for the field is not rendered. The data type must also match the type of a 
		/// data member in the corresponding data source; otherwise the data may not display correctly or may not allow 
		/// editing if there is no data conversion available for it.
		/// </p>
		/// </remarks>
		/// <seealso cref="Field.Name"/>
		/// <seealso cref="Field.DataType"/>
		/// <seealso cref="FieldCollection.Add(Field)"/>
		/// <seealso cref="FieldCollection.Insert(int, Field)"/>
		public Field(string name, System.Type dataType)
			: this(name)
		{
			// This assignment comes after Initialize has already cached the default data type.
			// Keeping the cache current is left to whatever handles DataType changes.
			this.DataType = dataType;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Field"/> class by specifying the name and label of the 
		/// field.
		/// </summary>
		/// <param name="name">The Field name.</param>
		/// <param name="label">The label for the field.</param>
		/// <remarks>
		/// <p class="body">
		/// This constructor is often used to create a <see cref="Field"/> object for data manipulation after a 
		/// <see cref="FieldLayout"/> object has been initialized through binding. The
		/// <see cref="Field"/> object can then be added to the <see cref="FieldCollection"/> through the 
		/// <see cref="FieldLayout.Fields"/> property.
		/// </p>
		/// <p class="body">
		/// The name of the Field object must match the name of a data member in the corresponding data 
		/// source object. Otherwise the data for the field is not rendered. 
		/// </p>
		/// </remarks>
		/// <seealso cref="Field.Name"/>
		/// <seealso cref="Field.Label"/>
		/// <seealso cref="FieldCollection.Add(Field)"/>
		/// <seealso cref="FieldCollection.Insert(int, Field)"/>
		public Field(string name, object label)
			: this(name)
		{
			this.Label = label;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Field"/> class by specifying the name, data type, and label of the 
		/// field.
		/// </summary>
		/// <param name="name">The Field name.</param>
		/// <param name="dataType">The data type.</param>
		/// <param name="label">The label for the field.</param>
		/// <remarks>
		/// <p class="body">
		/// This constructor is often used to create a <see cref="Field"/> object for data manipulation after a 
		/// <see cref="FieldLayout"/> object has been initialized through binding. The
		/// <see cref="Field"/> object can then be added to the <see cref="FieldCollection"/> through the 
		/// <see cref="FieldLayout.Fields"/> property.
		/// </p>
		/// <p class="body">
		/// The name of the Field object must match the name of a data member in the corresponding data 
		/// source object. Otherwise the data for the field is not rendered. The data type must also match the type of a 
		/// data member in the corresponding data source; otherwise the data may not display correctly or may not allow 
		/// editing if there is no data conversion available for it.
		/// </p>
		/// </remarks>
		/// <seealso cref="Field.Name"/>
		/// <seealso cref="Field.DataType"/>
		/// <seealso cref="Field.Label"/>
		/// <seealso cref="FieldCollection.Add(Field)"/>
		/// <seealso cref="FieldCollection.Insert(int, Field)"/>
		public Field(string name, System.Type dataType, object label)
			: this(name, dataType)
		{
			this.Label = label;
		}

		internal Field(System.Type dataType, string name, object label)
		{
			_autoGenerated = true;

			this.DataType = dataType;
			this.Name = name;
			// The label goes through InitializeDefaultLabel rather than the Label setter used by
			// the public constructors.
			this.InitializeDefaultLabel(label);

			_dataTypeExplicitySet = false;

			// Called after DataType is assigned, so the cache picks up the supplied type. For
			// example, a dataType of typeof(int) is cached as int rather than the default.
			this.Initialize();
		}

		/// <summary>
		/// Seeds the per-instance caches from the current property values. It must run after any
		/// DataType assignment that should be reflected in the cache.
		/// </summary>
		private void Initialize()
		{
			// The `as` cast passes null to CacheDataType if the stored value is not a Type.
			this.CacheDataType(this.GetValue(DataTypeProperty) as Type);
			// The default is read from the metadata of the runtime type, so a derived class that
			// overrides BindingTypeProperty metadata gets its own default. For Field itself this
			// is UseNameBinding.
			_cachedBindingType = (BindingType)BindingTypeProperty.GetMetadata(this.GetType()).DefaultValue;
		}

		#endregion //Constructors

		#region Base overrides

		#region AllowGroupByResolved_Internal

		/// <summary>
		/// Forwards the base's internal hook to this type's AllowGroupByResolved.
		/// </summary>
		internal override bool AllowGroupByResolved_Internal
		{
			get { return this.AllowGroupByResolved; }
		}

		#endregion // AllowGroupByResolved_Internal

		#region AllowHidingResolved_internal
		/// <summary>
		/// For the tree view expander field, hiding resolves in three steps. The field's own
		/// AllowHiding is used first, then the settings object's value, and Never if both are
		/// Default. The base resolution is bypassed entirely for this field.
		/// </summary>
		internal override AllowFieldHiding AllowHidingResolved_internal
		{
			get
			{
				if (this.IsTreeViewExpander)
				{
					// A non-Default value set directly on the field wins over everything else.
					AllowFieldHiding expanderHiding = this.AllowHiding;

					if (expanderHiding != AllowFieldHiding.Default)
						return expanderHiding;

					// When _settings is null this step is skipped and expanderHiding stays
					// Default.
					if (null != this._settings)
						expanderHiding = this._settings.AllowHiding;

					if (expanderHiding != AllowFieldHiding.Default)
						return expanderHiding;

					// by canceling out the call, the inherited implementation we get 
					// back the default value of Never
					return AllowFieldHiding.Never;
				}

				// Fields that are not the tree view expander use the inherited resolution
				// unchanged.
				return base.AllowHidingResolved_internal;
			}
		}
		#endregion // AllowHidingResolved_internal

		#endregion //Base overrides

	}

	#endregion //Field
}
