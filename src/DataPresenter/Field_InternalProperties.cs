/*
 * Resolves the effective value of many per-field options, and caches some of the derived results.
 * Most options are looked up in order: the field's own value, then its settings object, then the
 * owning field layout, then the data presenter, and finally a built-in default. It also keeps the
 * tree-view mapping between this field and a field in another layout, including back-references
 * and copied fixing state. It runs explicit auto-sizing through an AutoSizeFieldHelper and the
 * layout's label layout manager. It supplies a few helpers for converting values, picking a cell
 * value presenter and clearing editor properties.
 */
namespace Infragistics.Windows.DataPresenter
{
    #region Using directives

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Markup;

    using System.Windows.Automation;

    #endregion //Using directives

    /// <summary>
    /// An FieldItem that represents a Field.
    /// </summary>
    public partial class Field : FieldItem, Infragistics.Windows.Selection.ISelectableItem
    {
        #region SchemaMerge

        /// <summary>
        /// Parses SummaryStringFormats into a lookup keyed by calculator name on the first call
        /// that finds it non-empty, and caches the result. The return value is the format stored
        /// for calculatorName, or null when there is no parsed entry for it.
        /// </summary>
        internal string GetSummaryStringFormat(string calculatorName)
        {
            // The cache is only built while it is null. When SummaryStringFormats is null or empty
            // nothing is stored, so this check and the property read run again on every call.
            if (null == this._cachedSummaryStringFormats)
            {
                string formats = this.SummaryStringFormats;
                if (!string.IsNullOrEmpty(formats))
                {
                    string errorMessage;
                    // Any parse error text is received into a local and not used further here.
                    // Whatever lookup the parser returns becomes the cache.
                    this._cachedSummaryStringFormats = SummaryStringFormatsParser.Parse(formats, out errorMessage);
                }
            }

            string format;
            // A null cache means no formats were set, and the method gives null just as it does
            // for an unknown calculator name.
            if (null != this._cachedSummaryStringFormats && this._cachedSummaryStringFormats.TryGetValue(calculatorName, out format))
                return format;

            return null;
        }

        #region ShouldSerializeSummaryStringFormats

        /// <exclude />
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeSummaryStringFormats()
        {
            // Part of the ShouldSerializeX/ResetX pair that designers and the XAML serializer look
            // for. The decision is left to the shared Utilities helper for this dependency
            // property.
            return Utilities.ShouldSerialize(SummaryStringFormatsProperty, this);
        }

        /// <exclude /> 
		/// <summary>
		/// Called to reset <see cref="SummaryStringFormats"/> property for this field.
		/// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ResetSummaryStringFormats()
        {
            // ClearValue removes only the local value, so the property falls back to any style,
            // inherited or default value.
            this.ClearValue(SummaryStringFormatsProperty);
        }

        #endregion // ShouldSerializeSummaryStringFormats

        #endregion // SchemaMerge

        #region SummaryUITypeResolved

        /// <summary>
        /// Returns value of <see cref="FieldSettings.SummaryUIType"/> property in the <see cref="Settings"/>
        /// if set, otheriwse checks value of <see cref="DataPresenter.FieldSettings"/> property and
        /// if set to something, returns that. Otherwise returns default based on <see cref="DataPresenter.ViewSettingsBase.DefaultSummaryUIType"/>
        /// property value.
        /// </summary>
        /// <remarks>
        /// <para class="note"><b>Note: </b>The <see cref="FieldSettings.SummaryUIType"/> defaults to <b>Default</b>
        /// so it can merge with the settings specified at the data presenter level.</para>
        /// </remarks>
        [Bindable(true), Browsable(false), ReadOnly(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SummaryUIType SummaryUITypeResolved
        {
            // Resolution order: a non-Default SummaryUIType on the field's own settings wins, then
            // the owning layout's default for this field. With neither, it falls back to
            // MultiSelectForNumericsOnly. For example, with settings at Default and no owner, the
            // result is MultiSelectForNumericsOnly.
            get
            {
                if ( null != this._settings )
                {
                    SummaryUIType summaryUIType = this._settings.SummaryUIType;
                    if ( SummaryUIType.Default != summaryUIType )
                        return summaryUIType;
                }

                if ( null != this._owner )
                    return this._owner.GetDefaultSummaryUIType( this );

                // For backward compatibility, default the value to MultiSelectForNumericsOnly.
                //
                return SummaryUIType.MultiSelectForNumericsOnly;
            }
        }

        #endregion // SummaryUITypeResolved

		#region SummaryDisplayAreaResolved

		// Where the results of the field's summaries are displayed: the field's, the field layout's or the data
		// presenter's FieldSettings.SummaryDisplayArea, else every area.
		internal SummaryDisplayAreas SummaryDisplayAreaResolved
		{
			get
			{
				// Passes null as the "not set" marker and TopLevel | InGroupByRecords as the final
				// fallback, then unwraps the nullable result with .Value.
				return this.GetResolvedValue<SummaryDisplayAreas?>( FieldSettings.SummaryDisplayAreaProperty, null,
					SummaryDisplayAreas.TopLevel | SummaryDisplayAreas.InGroupByRecords ).Value;
			}
		}

		#endregion // SummaryDisplayAreaResolved

        #region ValueConstraint

        /// <summary>
        /// Property-changed callback for ValueConstraint. It forwards the new value to the shared
        /// editor-property routine, tagged with EditorPropId.ValueConstraint.
        /// </summary>
        private static void OnValueConstraintChanged( DependencyObject target, DependencyPropertyChangedEventArgs e )
        {
            Field instance = target as Field;

            // The instance comes from an "as" cast, so it is null if the target is not a Field. It
            // is passed on as is.
            OnEditorPropChangedCallback( instance, EditorPropId.ValueConstraint, e.NewValue );
        }

        /// <summary>
		/// Gets/sets the <see cref="Infragistics.Windows.Editors.ValueConstraint"/> used to validate the <see cref="DataValueEditorBase.Value"/> of the bound editor.
		/// </summary>
		/// <value>The <see cref="Infragistics.Windows.Editors.ValueConstraint"/> object used to validate the value of an editor that is bound to cell value.</value>
		/// <remarks>
		/// <para class="body">
		/// This property is simply a shortcut to accessing the <see cref="Infragistics.Windows.Editors.ValueEditor.ValueConstraint"/> property of the editor used to display the cell value.
		/// </para>
		/// </remarks>
		/// <seealso cref="Infragistics.Windows.Editors.ValueConstraint"/>
		/// <seealso cref="Infragistics.Windows.Editors.ValueEditor.ValueConstraint"/>
		/// <seealso cref="EditorTypeResolved"/>
		public Infragistics.Windows.Editors.ValueConstraint ValueConstraint
		{
			get
			{
				// Stored as a dependency property, so styles and bindings can supply it, and the
				// change callback above pushes changes on through OnEditorPropChangedCallback.
				return (Infragistics.Windows.Editors.ValueConstraint)this.GetValue( ValueConstraintProperty );
			}
			set
			{
				this.SetValue( ValueConstraintProperty, value );
			}
		}

		#endregion // ValueConstraint

		#region ValueToTextConverte

        /// <summary>
        /// Same routing as the ValueConstraint callback, tagged with
        /// EditorPropId.ValueToTextConverter.
        /// </summary>
        private static void OnValueToTextConverteChanged( DependencyObject target, DependencyPropertyChangedEventArgs e )
        {
            Field instance = target as Field;

            OnEditorPropChangedCallback( instance, EditorPropId.ValueToTextConverter, e.NewValue );
        }

		/// <summary>
		/// Gets/sets the value converter object to use to convert between the record's cell value and the string shown to the user when the cell is in edit mode.
		/// </summary>
		/// <remarks>
		/// <para class="note"><b>Note:</b> This property is simply exposed for convenience. It is the same as the <see cref="Infragistics.Windows.Editors.ValueEditor.ValueToTextConverter"/> that is defined on the <see cref="Infragistics.Windows.Editors.ValueEditor"/>.
		/// </para>
		/// </remarks>
		/// <seealso cref="Infragistics.Windows.Editors.ValueEditor.ValueToTextConverter"/>
		public System.Windows.Data.IValueConverter ValueToTextConverter
		{
			get
			{
				// Reads the dependency property. Changes reach the editor through the callback
				// above, not through this accessor.
				return (System.Windows.Data.IValueConverter)this.GetValue( ValueToTextConverterProperty );
			}

			set
			{
				this.SetValue( ValueToTextConverterProperty, value );
			}
		}

		#endregion // ValueToTextConverter 

		#region VerticalContentAlignment

        /// <summary>
        /// Same routing as the callbacks above, tagged with EditorPropId.VerticalContentAlignment.
        /// </summary>
        private static void OnVerticalContentAlignmentChanged( DependencyObject target, DependencyPropertyChangedEventArgs e )
        {
            Field instance = target as Field;

            OnEditorPropChangedCallback( instance, EditorPropId.VerticalContentAlignment, e.NewValue );
        }

		#region VerticalContentAlignment

		/// <summary>
		/// Returns or sets the vertical content alignment ("vertically aligns" the editor or control that hosts the editor within the cell).
		/// </summary>
		[TypeConverter(typeof(Infragistics.Windows.Helpers.NullableConverter<VerticalAlignment>))]
		public System.Windows.VerticalAlignment? VerticalContentAlignment
		{
			get
			{
				// Null means no alignment is set at the field level. The NullableConverter on the
				// property lets XAML strings set the nullable value.
				return (System.Windows.VerticalAlignment?)GetValue( VerticalContentAlignmentProperty );
			}
			set
			{
				SetValue( VerticalContentAlignmentProperty, value );
			}
		}

		#endregion // VerticalContentAlignment

		#endregion

		#region ExpandEnumerablesByDefault

		/// <summary>
		/// Determines if collections and arrays should be expanded by default. Derived classes can override this.
		/// </summary>
		/// <seealso cref="ExpandEnumerables"/>
		protected virtual bool ExpandEnumerablesByDefault
		{
			get
			{
				// Base answer is true. Derived field types override it to change the default
				// expansion of enumerable values.
				return true;
			}
		}

		#endregion // ExpandEnumerablesByDefault

		#region Non-Public Properties

		#region AllowUnGrouping

		internal override bool AllowUnGrouping
		{
			get
			{
				// Null here means the field's settings leave AllowGroupBy unspecified, so
				// resolution moves on to the owner.
				Nullable<bool > allowGroupBy = null;

				if ( null != this._settings )
					allowGroupBy = this._settings.AllowGroupBy;

				if ( allowGroupBy.HasValue )
					return allowGroupBy.Value;

				// Before the property descriptor has been initialized, the owner is passed true as
				// a hint; afterwards it gets null and decides on its own. With no owner at all,
				// ungrouping is allowed.
				if ( null != this._owner )
					return this._owner.GetDefaultAllowGroupBy( 
                        this, !this._isPropertyDescriptorInitialized ? true : (Nullable<bool >)null );

				return true;
			}
		}

		#endregion // AllowUnGrouping

		// Fields that use name binding don't need an alternate binding value holder
		// since the value is obtained directly from the property descriptor.
		// 
		#region AltBindingValueHolder

		internal ResolvedRecordFilterCollection.AlternatBindingValueHolder AltBindingValueHolder
		{
			get
			{
				// Name-binding fields return null without caching anything, so the binding type is
				// checked again on later calls until a holder has been created. Once created, the
				// holder is returned without re-checking the binding type.
				if ( null == this._altBindingValueHolder )
				{
					BindingType bindingType = this.BindingType;
					if ( BindingType.UseNameBinding == bindingType )
						return null;

					this._altBindingValueHolder = ResolvedRecordFilterCollection.AlternatBindingValueHolder.Create( this, null );
				}

				return this._altBindingValueHolder;
			}
		}

		#endregion // AltBindingValueHolder

		#region CellContentAlignmentBinding

		internal System.Windows.Data.Binding CellContentAlignmentBinding
		{
			get
			{
				// Created on first use as a one-way binding to this field's
				// CellContentAlignmentResolved property, then shared by every caller.
				if ( null == this._cellContentAlignmentBinding )
				{
					this._cellContentAlignmentBinding = Utilities.CreateBindingObject( "CellContentAlignmentResolved",
						System.Windows.Data.BindingMode.OneWay, this );
				}

				return this._cellContentAlignmentBinding;
			}
		}

		#endregion // CellContentAlignmentBinding	

		#region CellValuePresenterStyleResolved

		internal System.Windows.Style CellValuePresenterStyleResolved
		{
			get
			{
				// The field's own CellValuePresenterStyle is tried first, then the FieldSettings
				// chain; see GetFieldSettingsStyleResolved.
				return this.GetFieldSettingsStyleResolved( ( fs ) => fs.CellValuePresenterStyle,
					( f ) => f.CellValuePresenterStyle );
			}
		}

		#endregion // CellValuePresenterStyleResolved	

		#region DataTypeUnderlying

		internal Type DataTypeUnderlying
		{
			get
			{
				// Returns the cached type as is; this getter never computes or refreshes it.
				return this._cachedDataTypeUnderlying;
			}
		}

		#endregion // DataTypeUnderlying

		#region EditAsTypeResolvedUnderlying

		internal Type EditAsTypeResolvedUnderlying
		{
			get
			{
				// Computed from EditAsTypeResolved on first use and cached. A null result is not
				// remembered, so it is computed again on the next call.
				if ( null == this._cachedEditAsTypeResolvedUnderlying )
					this._cachedEditAsTypeResolvedUnderlying = CoreUtilities.GetUnderlyingType( this.EditAsTypeResolved );

				return this._cachedEditAsTypeResolvedUnderlying;
			}
		}

		#endregion // EditAsTypeResolvedUnderlying	

		#region EditorStyleResolved

		internal System.Windows.Style EditorStyleResolved
		{
			get
			{
				// The field's own EditorStyle wins over any EditorStyle in the field, layout or
				// data presenter settings.
				return this.GetFieldSettingsStyleResolved( ( fs ) => fs.EditorStyle, 
					( f ) => f.EditorStyle );
			}
		}

		#endregion // EditorStyleResolved	
    
		#region HasValidBinding

		internal virtual bool HasValidBinding
		{
			get
			{
				// Name binding counts as valid without further checks. Alternate binding is valid
				// only when an AlternateBinding object is set. Every other binding type is
				// reported invalid.
				switch ( this._cachedBindingType )
				{
					case BindingType.UseNameBinding:
						return true;
					case BindingType.UseAlternateBinding:
						return null != this.AlternateBinding;
				}

				return false;
			}
		}

		#endregion // HasValidBinding

		#region IsAutoEditModeEnabledResolved

		internal bool IsAutoEditModeEnabledResolved
		{
			get
			{
				// Passes null as the "not set" marker and false as the final fallback, so auto
				// edit mode stays off unless some level turns it on.
				return this.GetResolvedValue<bool?>( FieldSettings.IsAutoEditModeEnabledProperty, null, false ).Value;
			}
		}

		#endregion // IsAutoEditModeEnabledResolved	

		#region ExcelStyleFilterUniqueValueComparer

		internal System.Collections.IEqualityComparer ExcelStyleFilterUniqueValueComparer
		{
			get
			{
				// We can only use this custom equality comparer if case insensitivity is desired.
				// 
				if ( FieldSortComparisonType.CaseInsensitive != this.FilterStringComparisonTypeResolved
					|| typeof( string ) != this.DataType )
				{
					return null;
				}

				// Compares with the current culture, ignoring case. For example, "Apple" and
				// "APPLE" count as a single unique value in the filter list.
				return new StringCellValueEqualityComparer( StringComparer.CurrentCultureIgnoreCase );
			}
		}

		#endregion // ExcelStyleFilterUniqueValueComparer

		#region FilterEditorTypeResolved

		#region FilterEditAsTypeResolved

		internal Type FilterEditAsTypeResolved
		{
			get
			{
				// Combo, drop-down list and Excel-style operands edit raw objects, and
				// UseFieldEditor reuses the field's own edit-as type. Any other operand UI edits
				// plain strings.
				switch ( this.FilterOperandUITypeResolved )
				{
					case FilterOperandUIType.Combo:
					case FilterOperandUIType.DropDownList:
					case FilterOperandUIType.ExcelStyle:
						return typeof( object );
					case FilterOperandUIType.UseFieldEditor:
						return this.EditAsTypeResolved;
					default:
						return typeof( string );
				}
			}
		}

		#endregion // FilterEditAsTypeResolved

		#region FilterEditorTypeResolved

		internal Type FilterEditorTypeResolved
		{
			get
			{
				// Combo and drop-down operands use XamComboEditor, and UseFieldEditor reuses the
				// field's editor. Everything else, ExcelStyle included, gets XamTextEditor, even
				// though ExcelStyle's edit-as type above is object.
				switch ( this.FilterOperandUITypeResolved )
				{
					case FilterOperandUIType.Combo:
					case FilterOperandUIType.DropDownList:
						return typeof( Infragistics.Windows.Editors.XamComboEditor );
					case FilterOperandUIType.UseFieldEditor:
						return this.EditorTypeResolved;
					default:
						return typeof( Infragistics.Windows.Editors.XamTextEditor );
				}
			}
		}

		#endregion // FilterEditorTypeResolved

		#endregion // FilterEditorTypeResolved

		#region FilterLabelIconDropDownTypeResolved

		internal FilterLabelIconDropDownType FilterLabelIconDropDownTypeResolved
		{
			get
			{
				// Default counts as "not set" at each level, and SingleSelect is used when no
				// level supplies a value.
				return this.GetResolvedValue<FilterLabelIconDropDownType>( FieldSettings.FilterLabelIconDropDownTypeProperty, 
					FilterLabelIconDropDownType.Default, FilterLabelIconDropDownType.SingleSelect );
			}
		}

		#endregion // FilterLabelIconDropDownTypeResolved

		#region HasCellBindings

		internal bool HasCellBindings
		{
			get
			{
				// True only when a cell-binding collection exists and holds at least one binding,
				// of any kind.
				return null != this._cellBindings && this._cellBindings.Count > 0;
			}
		}

		#endregion // HasCellBindings

		#region HasCvpBindings

		internal bool HasCvpBindings
		{
			get
			{
				// Like HasCellBindings, but counts only the bindings that collection tracks as
				// cell value presenter bindings.
				return null != this._cellBindings && this._cellBindings.CvpBindingCount > 0;
			}
		}

		#endregion // HasCvpBindings

		#region HasCellEditorBindings

		internal bool HasCellEditorBindings
		{
			get
			{
				// Counts only the bindings the collection tracks as editor bindings.
				return null != this._cellBindings && this._cellBindings.EditorBindingCount > 0;
			}
		}

		# endregion // HasCellEditorBindings

		#region HasCellValuePresenterStyleSelector

		internal bool HasCellValuePresenterStyleSelector
		{
			get
			{
				// Returns the stored flag; this getter does not inspect any style selector.
				return this._hasCellValuePresenterStyleSelector;
			}
		}

		#endregion // HasCellValuePresenterStyleSelector

		#region HasEditorStyleSelector

		internal bool HasEditorStyleSelector
		{
			get
			{
				return this._hasEditorStyleSelector;
			}
		}

		#endregion // HasEditorStyleSelector

		#region HasFormula

		internal bool HasFormula
		{
			get
			{
				// Requires both a calculation-settings object and a non-empty Formula string on
				// it.
				return null != this._calculationSettings && !string.IsNullOrEmpty( this._calculationSettings.Formula );
			}
		}

		#endregion // HasFormula

		#region IsSortableViaCollectionView

		internal bool IsSortableViaCollectionView
		{
			get
			{
				// A null, empty or whitespace-only name, or a missing owner, rules out
				// collection-view sorting before the owner's property-descriptor check is made.
				if ( string.IsNullOrWhiteSpace( this.Name ) || null == this._owner )
					return false;

				return this._owner.HasComparablePropertyDecsciptor( this );
			}
		}

		#endregion // IsSortableViaCollectionView

		#region IgnoreFieldVisibilityOverrides

		internal bool IgnoreFieldVisibilityOverrides
		{
			get
			{
				return this._ignoreFieldVisibilityOverrides;
			}
			set
			{
				// Setting the same value does nothing. Otherwise the resolved visibility is read
				// before the flag changes and again after it. Only a real change in effective
				// visibility notifies the owner and raises a VisibilityResolved change. Reading
				// the old value after the assignment would hide the change.
				if ( this._ignoreFieldVisibilityOverrides == value )
					return;

				Visibility oldVisibility = this.VisibilityResolved;

				this._ignoreFieldVisibilityOverrides = value;

				if( oldVisibility != this.VisibilityResolved )
				{
					if ( null != this._owner )
						this._owner.OnFieldVisibilityChanged( this );

					this.RaisePropertyChangedEvent( "VisibilityResolved" );
				}
			}
		}

		#endregion // IgnoreFieldVisibilityOverrides

		#region IsBoundToRootProperty

		internal bool IsBoundToRootProperty
		{
			get
			{
				return this._isBoundToRootProperty;
			}
		}

		#endregion // IsBoundToRootProperty

		#region IsDataTypeExplicitySet

		internal bool IsDataTypeExplicitySet
		{
			get
			{
				return this._dataTypeExplicitySet;
			}
		}

		#endregion // IsDataTypeExplicitySet		

		#region IsFieldMapped

		internal override bool IsFieldMapped
		{
			get
			{
				// Goes through MappedTreeField, which makes the owner verify its tree mappings
				// first. The shared UnMappedField sentinel counts as not mapped.
				return null != this.MappedTreeField && ! object.ReferenceEquals( this._mappedTreeField, _UnMappedField );
			}
		}

		#endregion // IsFieldMapped

		#region IsFieldMapped_NoVerify

		internal override bool IsFieldMapped_NoVerify
		{
			get
			{
				// Same test on the raw field without calling VerifyTreeMappings. The
				// MappedTreeField setter uses it on both the old and the new target.
				return null != this._mappedTreeField && ! object.ReferenceEquals( this._mappedTreeField, _UnMappedField );
			}
		}

		#endregion // IsFieldMapped_NoVerify

		#region IsMergingCells

		internal bool IsMergingCells
		{
			get;

			set;
		}

		#endregion // IsMergingCells

		#region IsSortOrGroupBy

		internal bool IsSortOrGroupBy
		{
			get
			{
				// Any SortStatus other than the enum's default value, or being grouped, counts as
				// true.
				return default( Infragistics.Windows.Controls.SortStatus ) != this.SortStatus || this.IsGroupBy;
			}
		}

		#endregion // IsSortOrGroupBy

		#region IsValid

		internal override bool IsValid
		{
			get
			{
				// A negative Index marks the field as not valid.
				return this.Index >= 0;
			}
		}

		#endregion // IsValid

		#region IsTreeViewExpander

		internal bool IsTreeViewExpander
		{
			get
			{
                // The field is the expander when it is the owner's TreeField, and false with no
                // owner. The getter also updates IsTreeField when the cached flag disagrees, so
                // reading it can raise changes.
                bool isTreeField = null != this._owner && this._owner.TreeField == this;

                if (isTreeField != this._cachedIsTreeField)
                    this.IsTreeField = isTreeField;

                return isTreeField;
			}
		}

		#endregion // IsTreeViewExpander

		#region LastFilterOperator

		internal Nullable<Infragistics.Windows.Controls.ComparisonOperator> LastFilterOperator
		{
			get
			{
				// Plain storage with no change notification; it only remembers the operator last
				// used for filtering.
				return this._lastFilterOperator;
			}
			set
			{
				this._lastFilterOperator = value;
			}
		}

		#endregion // LastFilterOperator

		#region MergedCellEvaluationCriteriaResolved

		internal MergedCellEvaluationCriteria MergedCellEvaluationCriteriaResolved
		{
			get
			{
				// A non-Default value set directly on the field wins. Otherwise resolution treats
				// Default as "not set" and falls back to EditAsType.
				MergedCellEvaluationCriteria csh = this.MergedCellEvaluationCriteria;
				if ( MergedCellEvaluationCriteria.Default != csh )
					return csh;

				return this.GetResolvedValue<MergedCellEvaluationCriteria>( MergedCellEvaluationCriteriaProperty, 
					MergedCellEvaluationCriteria.Default, MergedCellEvaluationCriteria.EditAsType );
			}
		}

		#endregion // MergedCellEvaluationCriteriaResolved	

		#region MergedCellEvaluatorResolved

		internal IMergedCellEvaluator MergedCellEvaluatorResolved
		{
			get
			{
				// A non-null evaluator set on the field wins. Otherwise the resolved value is
				// used, and null is the final fallback.
				IMergedCellEvaluator csh = this.MergedCellEvaluator;
				if ( null != csh )
					return csh;

				return this.GetResolvedValue<IMergedCellEvaluator>( MergedCellEvaluatorProperty, null, null );
			}
		}

		#endregion // MergedCellEvaluatorResolved	

		#region MergedCellModeResolved

		internal MergedCellMode MergedCellModeResolved
		{
			get
			{
				// If the field is TreeViewExpander, then never merge it.
				if ( this.IsTreeViewExpander )
					return MergedCellMode.Never;

				// Default on the field means "ask the resolution chain", which itself falls back
				// to Never.
				MergedCellMode csh = this.MergedCellMode;

				if ( MergedCellMode.Default == csh )
					csh = this.GetResolvedValue<MergedCellMode>( MergedCellModeProperty, MergedCellMode.Default, MergedCellMode.Never );

				// Avoid cell merging when not needed such as when there is no horizontal
				// cell compression.
				// 
				if ( MergedCellMode.Never != csh )
				{
					// Throughout this block, horizontal layouts measure in columns and ColumnSpan,
					// and other layouts measure in rows and RowSpan.
					bool isHorizontal = this.Owner.IsHorizontal;

					int totalCellsInRecord = isHorizontal
						? this.Owner.TotalColumnsGenerated
						: this.Owner.TotalRowsGenerated;

					// The check applies only when a record generates more than one row or column
					// and this cell's overall position is known.
					if ( totalCellsInRecord > 1 && this._cellOverallPosition.HasValue )
					{
						int cellSpan = isHorizontal
							? this._cellOverallPosition.Value.ColumnSpan
							: this._cellOverallPosition.Value.RowSpan;

						// If there isn't any horizontal cell compression then cell span is 1.
						// 
						if ( cellSpan < totalCellsInRecord )
							return MergedCellMode.Never;
					}
				}

				return csh;
			}
		}

		#endregion // MergedCellModeResolved

		#region MappedTreeField

		/// <summary>
		/// The field is mapped to another field in the field layout in the tree (when tree-view mapping is in effect).
		/// </summary>
		internal override FieldItem MappedTreeField
		{
			get
			{
                // Verify the tree mappings before returning the mapped field.
                // 
                if ( null != this._owner )
                    this._owner.VerifyTreeMappings( );

				return this._mappedTreeField;
			}
			set
			{
				// Reassigning the same field does nothing. Otherwise the old target is unhooked
				// before the new one is stored, and then the new one is hooked.
				if ( this._mappedTreeField != value )
				{
					if ( this.IsFieldMapped_NoVerify )
					{
						// Removes this field from the old target's list of fields mapped to it and
						// stops listening to its PropertyChanged, so it no longer receives the old
						// target's changes.
						if ( null != this._mappedTreeField._fieldsMappedToThisField
							&& this._mappedTreeField._fieldsMappedToThisField.Contains( this ) )
							this._mappedTreeField._fieldsMappedToThisField.Remove( this );

                        this._mappedTreeField.PropertyChanged -= new PropertyChangedEventHandler( this.OnMappedFieldPropertyChanged );
					}

					// A FieldItem that is not a Field is stored as null, so only Field targets can
					// be mapped.
					this._mappedTreeField = value as Field;

					if ( this.IsFieldMapped_NoVerify )
					{
                        // The UnMappedField sentinel and null fail IsFieldMapped_NoVerify, so this
                        // block never subscribes to them or records a back-reference on them.
                        this._mappedTreeField.PropertyChanged += new PropertyChangedEventHandler( this.OnMappedFieldPropertyChanged );

						if ( null == this._mappedTreeField._fieldsMappedToThisField )
							this._mappedTreeField._fieldsMappedToThisField = new Infragistics.Collections.WeakList<Field>( );

						this._mappedTreeField._fieldsMappedToThisField.Add( this );

						// Set the IsFixed and related properties synchronously instead of using binding.
						// 
						this.SetValue( FieldItem.IsFixedPropertyKey, this._mappedTreeField.IsFixed );
                        this.SetValue( FieldItem.FixedButtonVisibilityPropertyKey, this._mappedTreeField.FixedButtonVisibility );
                        this.SetValue( FieldItem.FixedLocationProperty, this._mappedTreeField.FixedLocation );
					}
					else
					{
						this.ClearValue( FieldItem.IsFixedPropertyKey );
                        this.ClearValue( FieldItem.FixedButtonVisibilityPropertyKey );
                        this.ClearValue( FieldItem.FixedLocationProperty );
					}
				}
			}
		}

		#endregion // MappedTreeField

		#region MappedTreeField_NoVerify

		internal override FieldItem MappedTreeField_NoVerify
		{
			get
			{
				// Returns the raw mapped field without triggering tree-mapping verification.
				return this._mappedTreeField;
			}
		}

		#endregion // MappedTreeField_NoVerify

		#region NavigationIndex

		internal int NavigationIndex
		{
			get
			{
				// A mapped field reports its target's index, so a chain of mappings resolves to
				// the last field in it.
				if ( this.IsFieldMapped )
					return _mappedTreeField.NavigationIndex;

				// The cached index is passed into the grid field map, which returns the current
				// one. When there is no owner or style generator, the last cached value is
				// returned unchanged.
				if ( null != this._owner && null != this._owner.StyleGenerator )
					this._navigationIndex = this._owner.StyleGenerator.GridFieldMap.GetNavigationIndex( this, this._navigationIndex );

				return this._navigationIndex;
			}
		}

		#endregion // NavigationIndex

		#region NavigationIndexCompressedCell

		internal int NavigationIndexCompressedCell
		{
			get
			{
				// Same pattern as NavigationIndex, but refreshed through the cell field map of the
				// owner's template data record cache.
				if ( this.IsFieldMapped )
					return _mappedTreeField.NavigationIndexCompressedCell;

				if ( null != this._owner && null != this._owner.TemplateDataRecordCache )
					this._navigationIndexCompressedCell = this._owner.TemplateDataRecordCache.CellFieldMap.GetNavigationIndex( this, this._navigationIndexCompressedCell );

				return this._navigationIndexCompressedCell;
			}
		}

		#endregion // NavigationIndexCompressedCell

		#region NavigationIndexCompressedLabel

		internal int NavigationIndexCompressedLabel
		{
			get
			{
				// Same pattern, refreshed through the label field map of the template data record
				// cache.
				if ( this.IsFieldMapped )
					return _mappedTreeField.NavigationIndexCompressedLabel;

				if ( null != this._owner && null != this._owner.TemplateDataRecordCache )
					this._navigationIndexCompressedLabel = this._owner.TemplateDataRecordCache.LabelFieldMap.GetNavigationIndex( this, this._navigationIndexCompressedLabel );

				return this._navigationIndexCompressedLabel;
			}
		}

		#endregion // NavigationIndexCompressedLabel

		#region InternalVersion

		internal int InternalVersion
		{
			get
			{
				// Backed by a dependency property, so a change can be observed through WPF
				// property-change mechanisms. BumpVersion increments it.
				return (int)this.GetValue( InternalVersionProperty );
			}
			set
			{
				this.SetValue( InternalVersionProperty, value );
			}
		}

		#endregion // InternalVersion

		#region IsEditAsTypeNumeric

		internal bool IsEditAsTypeNumeric
		{
			get
			{
				// Takes the resolved edit-as type, reduces it to its underlying type, and then
				// tests that type with Utilities.IsNumericType.
				Type editAsType = this.EditAsTypeResolved;
				Type underlyingEditAsType = CoreUtilities.GetUnderlyingType( editAsType );
				return Utilities.IsNumericType( underlyingEditAsType );
			}
		}

		#endregion // IsEditAsTypeNumeric

		#region IsExpandableByDefault

		internal bool IsExpandableByDefault
		{
			get { return this._isExpandableByDefault; }
		}

		#endregion // IsExpandableByDefault	
    
        #region IsPropertyDescriptorInitialized

        internal bool IsPropertyDescriptorInitialized
        {
            get
            {
                return this._isPropertyDescriptorInitialized;
            }
        }

        #endregion // IsPropertyDescriptorInitialized	
    
		#region PropertyDescriptorVersion

		// Incremented by BumpPropertyDescriptorVersion.
		// 
		internal int PropertyDescriptorVersion
		{
			get
			{
				return this._propertyDescriptorVersion;
			}
		}

		#endregion // PropertyDescriptorVersion

		#region SupportDataErrorInfoResolved

		internal bool SupportDataErrorInfoResolved
		{
			get
			{
                Nullable<bool> setting;

				// The cache uses four states: -1 not yet computed, 0 not set at any level, 1 true,
				// 2 false. For example, an explicit false is cached as 2, and the return compares
				// 1 == 2, giving false.
				if ( -1 == this._cachedSupportDataErrorInfoResolved )
				{
                    setting = this.GetResolvedValue<Nullable<bool>>( FieldSettings.SupportDataErrorInfoProperty, null, null );
                    this._cachedSupportDataErrorInfoResolved = setting.HasValue ? ( setting.Value ? 1 : 2 ) : 0;
				}

				if ( 0 != this._cachedSupportDataErrorInfoResolved )
					return 1 == this._cachedSupportDataErrorInfoResolved;

				// When no level sets the option, the owner's default applies on every call: true
				// only for CellsOnly or RecordsAndCells, and false without an owner.
				if ( null != this._owner )
				{
					SupportDataErrorInfo dataErrorInfo = this._owner.SupportDataErrorInfoResolvedDefault;
					return SupportDataErrorInfo.CellsOnly == dataErrorInfo || SupportDataErrorInfo.RecordsAndCells == dataErrorInfo;
				}

				return false;
			}
		}

		#endregion // SupportDataErrorInfoResolved

		#region UnMappedField

		internal static Field UnMappedField
		{
			get
			{
				// If we don't have an UnMappedField, then we are going to need one.  Create it.
				// The creation is wrapped in a lock so that it only happens once.
				//
				if ( null == _UnMappedField )
				{
					// The inner null check makes "only once" hold: a thread that waited on the
					// lock sees the instance the first thread created and skips creating another.
					lock ( typeof( DefaultValueMarker ) )
					{
						if ( null == _UnMappedField )
							_UnMappedField = new Field();
					}
				}

				return _UnMappedField;
			}
		}

		#endregion // UnMappedField

		#endregion // Non-Public Properties

		#region ConverterCultureResolvedImpl

		private System.Globalization.CultureInfo ConverterCultureResolvedImpl
		{
			get
			{
				// A culture set on the field wins. Otherwise the data presenter's
				// DefaultConverterCulture is used, and null when there is no owner or presenter.
				System.Globalization.CultureInfo c = this._converterCulture;
				if ( null != c )
					return c;

				if ( null != this._owner )
				{
					DataPresenterBase dp = this._owner.DataPresenter;
					if ( null != dp )
						return dp.DefaultConverterCulture;
				}

				return null;
			}
		}

		#endregion // ConverterCultureResolvedImpl

		#region ConverterUICultureResolvedImpl

		internal System.Globalization.CultureInfo ConverterUICultureResolvedImpl
		{
			get
			{
				// The field's _converterCulture is checked first here as well, so one field-level
				// culture serves both this and the non-UI culture. Only the presenter fallback
				// differs: DefaultConverterUICulture.
				System.Globalization.CultureInfo c = this._converterCulture;
				if ( null != c )
					return c;

				if ( null != this._owner )
				{
					DataPresenterBase dp = this._owner.DataPresenter;
					if ( null != dp )
						return dp.DefaultConverterUICulture;
				}

				return null;
			}
		}

		#endregion // ConverterUICultureResolvedImpl

		#region DefaultCellHeight

		private double DefaultCellHeight
		{
			get
			{
				// Passes false to the shared default-height calculation.
				return this.GetDefaultHeight( false );
			}
		}

		#endregion // DefaultCellHeight

		#region DefaultCellWidth

		private double DefaultCellWidth
		{
			get
			{
				// Passes false to the shared default-width calculation.
				return this.GetDefaultWidth( false );
			}
		}

		#endregion // DefaultCellWidth

        #region Performance

        /// <summary>
        /// Calculates the field's auto-size extent using the resolved auto-size options and scope.
        /// </summary>
        /// <returns>The field's extent in the direction that auto-sizing was performed.</returns>
        public double CalculateAutoSizeExtent( )
        {
            // Uses the field's resolved auto-size options and scope.
            return this.CalculateAutoSizeExtent( this.AutoSizeOptionsResolved, 
                this.AutoSizeScopeResolved );
        }

        /// <summary>
        /// This explicitly calculates the column widths based on using the specified options applied at the specified scope.
        /// </summary>
        /// <param name="options">
        /// The options that indicate how the field widths or the <see cref="FieldGroupByRecord"/> height are calculated.
        /// </param>
        /// <param name="scope">
        /// The scope of the <see cref="FieldAutoSizeScope"/> that determines where the cell values are taken from to calculate the field widths.
        /// </param>
        /// <returns>The field's extent in the direction that auto-sizing was performed.</returns>
        public double CalculateAutoSizeExtent( FieldAutoSizeOptions options, FieldAutoSizeScope scope )
        {
            // Prepares for an explicit auto-size before calculating. Returns NaN when the
            // calculation reports failure, for example when the helper cannot leave edit mode.
            this.PrepareForExplicitAutoSizeOperation( );

            AutoSizeFieldHelper helper;
            if ( !this.CalculateAutoSizeExtent( options, scope, out helper ) )
                return double.NaN;

            return helper.GetExtent( this );
        }

        private bool CalculateAutoSizeExtent( FieldAutoSizeOptions options, FieldAutoSizeScope scope, 
            out AutoSizeFieldHelper helper )
        {
            // The helper is assigned first so the out parameter is set on every normal return,
            // whether true or false.
            helper = new AutoSizeFieldHelper( this, options, scope );

            FieldLayout fl = this.Owner;
            // Throws InvalidOperationException when the field has no owning layout or the layout
            // has no data presenter.
            if ( null == fl )
                throw new InvalidOperationException( DataPresenterBase.GetString( "LE_NotInFieldLayoutFields" ) );

            DataPresenterBase dp = fl.DataPresenter;
            if ( null == dp )
                throw new InvalidOperationException( DataPresenterBase.GetString( "LE_InvalidOperationException_5" ) );

            // Auto-sizing stops with false when the helper cannot take the grid out of edit mode.
            if ( !helper.ExitEditModeIfNeeded( ) )
                return false;

            AutoSizeCalculationFlags flags =
                AutoSizeCalculationFlags.RecalculateRecords
                | AutoSizeCalculationFlags.UseTemplateRecordAsFallback;

            // Measures across the presenter's root records down to this layout's nesting depth.
            // Record extents are recalculated, and the template record is used when no real record
            // supplies a value.
            bool success = helper.Calculate( dp.Records,
                AutoSizeFieldHelper.GetNestingDepth( fl ), flags, null );
            return success;
        }

        #endregion // Performance

		/// <summary>
		/// Returns the object to expose to the end-user for the specified record.
		/// </summary>
		/// <param name="record">Data record for which to get the export value.</param>
		/// <returns>An object representing the value to export to the child element.</returns>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public object GetExportValue( DataRecord record )
		{
			// For image field, we want to export the actual image.
			//
			if ( this is ImageField )
			{
				// For image fields, the raw cell value is turned into an ImageSource using the
				// field's BaseUri. If that yields null, or the field is not an ImageField, the
				// record's own export value is returned.
				object v = record.GetCellValue( this, false );
				System.Windows.Media.ImageSource image = Editors.ImageEditor.ImageSourceFromRawData( v, ((ImageField)this).BaseUri );

				if ( null != image )
					return image;
			}

			return record.GetExportValue( this );
		}

		/// <summary>
		/// Returns the corresponding <see cref="Field"/> object mapped to the <see cref="EntryNode"/> in the specified <see cref="FieldLayout"/>.
		/// </summary>
		/// <param name="fieldLayout">Field layout in which to find the corresponding field.</param>
		/// <returns> Depending on the <b>tree-view mapping</b>, the corresponding <see cref="Field"/> object or null if there isn't a corresponding field in the specified <paramref name="fieldLayout"/>. Returns this field object if the specified <paramref name="fieldLayout"/> is the field's owner.</returns>
		/// <seealso cref="FieldLayoutSettings.FieldMapping"/>
		/// <seealso cref="FieldLayout.GetFieldFromMappedField"/>
		public Field GetMappedFieldInTree( FieldLayout fieldLayout )
		{
            // A null layout is rejected first. A target layout or this field without a data
            // presenter is logged and answered with null rather than an exception.
            CoreUtilities.ValidateNotNull( fieldLayout, "fieldLayout" );
			
            if ( null == fieldLayout.DataPresenter )
			{
				GridUtilities.LogDebuggerError( "Can't get mapped field in tree from a fieldLayout that hasn't been initialized." );

				return null;
			}

			DataPresenterBase dp = null != this._owner ? this._owner.DataPresenter : null;

			if ( null == this._owner || null == dp )
			{
				GridUtilities.LogDebuggerError( 
					string.Format( "Can't get mapped field in tree from a field that hasn't been initialized:, Field: {0}", this.Name ) );
				return null;
			}

			// If the field layout is the field's owner, the field itself is the mapped field.
			if ( this._owner == fieldLayout )
				return this;

			// Mapping across two different data presenters is an error and throws
			// InvalidOperationException.
			if ( fieldLayout.DataPresenter != dp )
				throw new InvalidOperationException( DataPresenterBase.GetString("LE_InvalidOperationException_29") );

			// Fields of the default layout are looked up directly in the target layout. Other
			// fields go through their mapped tree field, and with no mapping or the UnMappedField
			// sentinel the result is null.
			if ( this._owner.IsDefault )
				return fieldLayout.GetFieldFromMappedField( this ) as Field;

			FieldItem mappedTreeField = this.MappedTreeField;
			if ( null == mappedTreeField || mappedTreeField == UnMappedField )
				return null;

			FieldLayout alignerLayout = this._owner.AlignmentFieldLayout;
			// The owner's alignment layout holds the mapped field itself, so no lookup is needed
			// there. Any other layout is searched for the field mapped to that one.
			if ( fieldLayout == alignerLayout )
				return mappedTreeField as Field;

			return fieldLayout.GetFieldFromMappedField( mappedTreeField ) as Field;
		}

		/// <summary>
		/// Returns the <see cref="System.ComponentModel.PropertyDescriptor"/> created for this field for the specified data record.
		/// </summary>
		/// <param name="dataRecord">Specifies the data record.</param>
		/// <returns>Property descriptor for this field.</returns>
		public PropertyDescriptor GetPropertyDescriptor( DataRecord dataRecord )
		{
			// Delegates to the record, so the descriptor can differ from one record to another.
			return dataRecord.GetPropertyDescriptor( this );
		}

		#region PerformAutoSize

		/// <summary>
		/// Calculates and sets the field width using the resolved auto-size options and scope.
		/// </summary>
		/// <seealso cref="CalculateAutoSizeExtent()"/>
		public void PerformAutoSize( )
		{
			// Uses the field's resolved auto-size options and scope.
			this.PerformAutoSize( this.AutoSizeOptionsResolved, this.AutoSizeScopeResolved );
		}

		/// <summary>
		/// Calculates and sets the field width using the specified options applied at the specified scope.
		/// </summary>
		/// <param name="options">
		/// The options that indicate how the field widths or the <see cref="FieldGroupByRecord"/> height are calculated.
		/// </param>
		/// <param name="scope">
		/// The scope that determines where the cell values are taken from to calculate the field widths.
		/// </param>
		/// <seealso cref="CalculateAutoSizeExtent(FieldAutoSizeOptions,FieldAutoSizeScope)"/>
		public void PerformAutoSize( FieldAutoSizeOptions options, FieldAutoSizeScope scope )
		{
			this.PrepareForExplicitAutoSizeOperation( );
			// Public calls never add the resize to the undo history. Only the internal overload
			// lets callers choose.
			this.PerformAutoSize( options, scope, false );
		}

		internal void PerformAutoSize( FieldAutoSizeOptions options, FieldAutoSizeScope scope, bool addToUndo )
		{
			AutoSizeFieldHelper helper;
			// Nothing is resized when the extent calculation fails or the current view does not
			// allow logical field-width resizing.
			if ( !this.CalculateAutoSizeExtent( options, scope, out helper ) )
				return;

			FieldLayout fl = this.Owner;
			DataPresenterBase dp = fl.DataPresenter;
			ViewBase view = dp.CurrentViewInternal;
			if ( !view.IsLogicalFieldWidthResizingAllowed )
				return;

			bool isHorizontal = fl.IsHorizontal;
			FieldGridBagLayoutManager layoutManager = fl.LabelLayoutManager;
			// Starts from the preferred size of the layout's label layout manager. When grid-bag
			// auto-fit is on, that height or width is replaced by the auto-fit cell area of the
			// first DataRecordPresenter found for this field's layout.
			Size size = layoutManager.CalculatePreferredSize( );
			bool autoFitHeight = fl.IsGridBagAutoFitHeight;
			bool autoFitWidth = fl.IsGridBagAutoFitWidth;

			if ( autoFitHeight || autoFitWidth )
			{
				Utilities.DependencyObjectSearchCallback<DataRecordPresenter> callback =
					new Utilities.DependencyObjectSearchCallback<DataRecordPresenter>( ( rp ) => rp.FieldLayout == this.Owner );

				DataRecordPresenter recordPresenter = Utilities.GetDescendantFromType<DataRecordPresenter>( dp, true, callback,
					new Type[] { typeof( RecordCellAreaBase ), typeof( GroupByAreaBase ) } );

				if ( null != recordPresenter )
				{
					if ( autoFitHeight )
						size.Height = recordPresenter.AutoFitCellAreaHeight;

					if ( autoFitWidth )
						size.Width = recordPresenter.AutoFitCellAreaWidth;
				}
			}

			// The Rect(Size) constructor places the container at 0,0 with the computed size, and
			// the layout manager uses it as its container context.
			object containerContext = new Rect( size );

			List<FieldLayoutItemBase> items = new List<FieldLayoutItemBase>( );
			// The cell item and the label item are looked up separately, and only those that exist
			// are auto-sized.
			FieldLayoutItemBase cellItem = layoutManager.GetLayoutItem( this, true );
			FieldLayoutItemBase labelItem = layoutManager.GetLayoutItem( this, false );

			if ( null != cellItem )
				items.Add( cellItem );

			if ( null != labelItem )
				items.Add( labelItem );

			Dictionary<Infragistics.Controls.Layouts.Primitives.ILayoutItem, Size> preferredSizes = helper.GetPreferredSizes( layoutManager, items );

			Dictionary<Infragistics.Controls.Layouts.Primitives.ILayoutItem, bool> autoSizedWidth;
			Dictionary<Infragistics.Controls.Layouts.Primitives.ILayoutItem, bool> autoSizedHeight;
			Dictionary<Infragistics.Controls.Layouts.Primitives.ILayoutItem, Size> newSizes = layoutManager.PerformAutoSize( CalcSizeLayoutContainer.Instance,
				containerContext, preferredSizes, autoFitWidth, autoFitHeight, out autoSizedWidth, out autoSizedHeight );

			// Non-horizontal layouts pass true with the auto-sized-width map, and horizontal
			// layouts pass false with the height map. The resize is tagged as an explicit
			// auto-size.
			layoutManager.ResizeItems( newSizes, !isHorizontal, null, addToUndo, ItemSizeType.ExplicitAutoSize,
				!isHorizontal ? autoSizedWidth : autoSizedHeight );
		}

		#endregion // PerformAutoSize

		#region Internal Methods

		internal void BumpPropertyDescriptorVersion( )
		{
			// Increments the version and then raises PropertyDescriptorVersion, so listeners read
			// the new value.
			this._propertyDescriptorVersion++;
			this.RaisePropertyChangedEvent( "PropertyDescriptorVersion" );
		}

		internal void BumpVersion( )
		{
			// Raises the dependency-property version and then invalidates the presenter's items
			// host. It reads Owner.DataPresenter directly, so an owner with a data presenter is
			// expected.
			this.InternalVersion++;
			this.Owner.DataPresenter.InvalidateItemsHost( );
		}

		protected internal virtual void ClearEditorProperties( Infragistics.Windows.Editors.ValueEditor editor, bool isInFilterCell )
		{
			// Bit n of _editorPropsSetBits marks EditorPropId n as set by this field. A field that
			// was ever the tree field clears HorizontalContentAlignment even when its bit is not
			// set.
			if ( this._wasEverTreeField && 0L == ( this._editorPropsSetBits & ( 1L << (int)EditorPropId.HorizontalContentAlignment ) ) )
				this.ClearEditorProperty( editor, (int)EditorPropId.HorizontalContentAlignment );

			if ( 0L == this._editorPropsSetBits )
				return;

			long remainingBits = this._editorPropsSetBits;

			// In filter cells, properties are cleared only when the filter uses the field's
			// editor, and IsReadOnly is left alone there.
			if ( isInFilterCell )
			{
				if ( FilterOperandUIType.UseFieldEditor != this.FilterOperandUITypeResolved )
					return;

				long excludedBit = 1L << (int)EditorPropId.IsReadOnly;
				if ( this.GetIsEditorPropSet( excludedBit ) )
					remainingBits &= ~excludedBit;
			}

			int index = 0;
			// Scans bit positions upward, clearing each set bit and its editor property until none
			// remain. Example: bits 0b101 clear index 0, then index 2, then stop.
			while ( 0L != remainingBits )
			{
				long bit = 1L << index;
				if ( this.GetIsPropSet( remainingBits, bit ) )
				{
					remainingBits &= ~bit;
					this.ClearEditorProperty( editor, index );
				}

				index++;
			}
		}

		internal void ClearMergedCellCache( )
		{
			// Forgets the last record and value compared for merging, so the next merge test does
			// not reuse them.
			this._lastRecordTestedForMerge = null;
			this._lastMergedCellValue = null;
		}

		internal Field Clone( bool includeSettings )
		{
			// Creates an instance of the runtime type, so a derived field clones as itself.
			// Activator.CreateInstance(Type) needs a public parameterless constructor on that
			// type.
			Field clone = Activator.CreateInstance( this.GetType( ) ) as Field;
			clone.InitializeFrom( this );

			// Settings are deep-cloned only when requested and present; otherwise the clone has no
			// copied settings.
			if ( includeSettings && this.HasSettings )
				clone.Settings = DataPresenterExportControlBase.CloneHelper( this.Settings, true ) as FieldSettings;

			return clone;
		}

		internal object ConvertValue( object value, DataRecord record )
		{
			if ( null != this._converter )
			{
				// The target type is the allocated cell's edit-as type when one exists, otherwise
				// the field's. With a null record, both the cell and the record-based parameter
				// fallback are null.
				Cell cell = null != record ? record.GetCellIfAllocated( this ) : null;
				Type targetType = null != cell ? cell.EditAsTypeResolved : this.EditAsTypeResolved;
				object parameter = this.GetConverterParameterResolved( record );

				return this._converter.Convert( value, targetType, parameter, this.ConverterCultureResolved );
			}

			// Without a converter, the value comes back unchanged.
			return value;
		}

		internal override void DirtyCellContentAlignmentCache( )
		{
			// Clears the cached resolved alignment.
			this._cachedCellContentAlignmentResolved = null;
		}

		internal void DirtyRecordFilterRelatedCache( bool verify )
		{
			// Marks the filter cache dirty, and verifies it right away only when asked and the
			// field has an owner.
			this._isFilterRecordCacheDirty = true;

			if ( verify && null != this._owner )
				this.VerifyRecordFilterRelatedCache( );
		}

		internal bool DoesPropertyMatch( PropertyDescriptor pd )
		{
			// Only name-binding fields can match, and only with a non-null descriptor. The names
			// are compared with string ==, which is ordinal and case-sensitive.
			if ( null == pd || BindingType.UseNameBinding != this._cachedBindingType )
				return false;

			return this.Name == pd.Name;
		}

		internal object GetConverterParameterResolved( DataRecord record )
		{
			// An explicit ConverterParameter wins. Otherwise the record itself is handed to the
			// converter.
			object parameter = this.ConverterParameter;
			if ( null == parameter )
				parameter = record;

			return parameter;
		}

		internal override FieldLength GetWidthOrHeight( bool width )
		{
			// A mapped field takes its width or height from its target, which keeps the mapped
			// fields in the tree aligned.
			if ( this.IsFieldMapped )
				return this._mappedTreeField.GetWidthOrHeight( width );

			return base.GetWidthOrHeight( width );
		}

		internal CellValuePresenter GetCellValuePresenter( )
		{
			// Verifies the layout version before any cached presenter is considered for reuse.
			this.VerifyLayoutVersion( );

			bool isTreeViewExpander = this.IsTreeViewExpander;

			if ( null != this._cachedCellValuePresenters && this._cachedCellValuePresenters.Count > 0 )
			{
				// A popped presenter is reused only when its kind matches: a
				// TreeCellValuePresenter for the tree expander field, a plain one otherwise. On a
				// mismatch the popped presenter is dropped and the whole cache is cleared.
				CellValuePresenter cvp = this._cachedCellValuePresenters.Pop( );

				if ( isTreeViewExpander )
				{
					if ( cvp is TreeCellValuePresenter )
						return cvp;
				}
				else if ( !( cvp is TreeCellValuePresenter ) )
				{
					return cvp;
				}

				this._cachedCellValuePresenters.Clear( );
			}

			// With nothing reusable, a new presenter of the matching kind is created.
			if ( isTreeViewExpander )
				return new TreeCellValuePresenter( );

			return new CellValuePresenter( );
		}

		internal System.Windows.Style GetFieldSettingsStyleResolved( Func<FieldSettings, System.Windows.Style> fieldSettingsGetter, Func<Field, System.Windows.Style> fieldGetter = null )
		{
			// Resolution order: the optional field getter, the field's settings, the layout's
			// FieldSettings (only if it has any), then the presenter's. The first non-null style
			// wins, and the result is null when none is found.
			System.Windows.Style style = null != fieldGetter ? fieldGetter( this ) : null;

			if ( null == style )
			{
				if ( null != this._settings )
					style = fieldSettingsGetter( this._settings );

				if ( null == style )
				{
					FieldLayout fl = this.Owner;
					if ( null != fl )
					{
						if ( fl.HasFieldSettings )
							style = fieldSettingsGetter( fl.FieldSettings );

						if ( null == style )
						{
							DataPresenterBase dp = fl.DataPresenter;
							if ( null != dp && dp.HasFieldSettings )
								style = fieldSettingsGetter( dp.FieldSettings );
						}
					}
				}
			}

			return style;
		}

		internal bool GetIsEditingAllowed( DataRecord record )
		{
			// A null record never allows editing. Otherwise the record decides for this field.
			if ( null == record )
				return false;

			return record.GetIsEditingAllowed( this );
		}

		#endregion // Internal Methods
	}
}
