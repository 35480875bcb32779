using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Infragistics.Windows.DataPresenter.Calculations;
using Infragistics.Windows.Editors;
using Infragistics.Windows.Helpers;
using Infragistics.Windows.Internal;
using Infragistics.Windows.Selection;

namespace Infragistics.Windows.DataPresenter
{
    #region Field Class

	/// <summary>
	/// Represents a field in a <see cref="DataPresenterBase"/>. Instances of this class are dynamically created and added to the
	/// <see cref="FieldLayout.Fields"/> collection of the FieldLayout associated with
	/// the <see cref="DataRecord"/> being displayed as an item of the <see cref="DataPresenterBase"/>.
	/// </summary>
	public partial class Field : FieldItem, ISelectableItem
	{
		#region Base Class Overrides

			#region AllowLabelVirtualizationResolved

		/// <summary>
		/// Provides an indication of the whether label virtualization will be used on an individual label basis for this item.
		/// </summary>
		/// <remarks>
        /// <para class="note"><b>Note:</b> In order for individual label virtualization to be allowed, all of the following conditions must be met:</para>
        /// <list type="bullet">
        /// <item>the <see cref="DataPresenterBase"/> must not be a report control</item>
        /// <item>the <see cref="LabelPresenter"/> must not be customized via <see cref="FieldSettings.LabelPresenterStyle"/> or <see cref="FieldSettings.LabelPresenterStyleSelector"/></item>
        /// <item>the <see cref="FieldSettings.CellContentAlignment"/> must not be <b>ValueOnly</b></item>
        /// <item>the label must be a non-empty <b>System.String</b></item>
        /// <item>the label text must not be wrapped (see <see cref="LabelTextWrappingResolved"/>)</item>
        /// </list>
		/// <para class="note"><b>Note:</b> Individual label virtualization can also be disabled by setting <see cref="FieldSettings.AllowLabelVirtualization"/> 
        /// to <b>False</b> on the field's settings, on <see cref="FieldLayout.FieldSettings"/> or on <see cref="DataPresenterBase.FieldSettings"/>.</para>
		/// </remarks>
		[Browsable(false), ReadOnly(true), Bindable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override bool AllowLabelVirtualizationResolved
		{
			get
			{
				DataPresenterBase dp = null;
				if ( null != _owner )
					dp = _owner.DataPresenter;

				// No individual label virtualization in the report view.
				// 
				if ( null != dp && dp.IsReportControl )
					return false;

				bool? allow = null;

				if ( null != this._settings )
					allow = this._settings.AllowLabelVirtualization;

				if ( !allow.HasValue && null != _owner )
				{
					if ( _owner.HasFieldSettings )
						allow = _owner.FieldSettings.AllowLabelVirtualization;

					if ( !allow.HasValue && null != dp && dp.HasFieldSettings )
						allow = dp.FieldSettings.AllowLabelVirtualization;
				}

				if ( allow.HasValue && !allow.Value )
					return false;

				if ( null == this.CachedLabel )
					return false;

				// If the field has custom LabelPresenter or custom display setting, don't allow
				// label virtualization.
				// 
                if ( this.HasSettings ) 
                {
                    FieldSettings settings = this.Settings;
                    if ( null != settings.LabelPresenterStyle
                        || null != settings.LabelPresenterStyleSelector 
                        || CellContentAlignment.ValueOnly == settings.CellContentAlignment 
						)
                        return false;
                }

				// Label text cannot be wrapped.
				// 
				if ( this.CachedLabel is string && ! string.IsNullOrEmpty( (string)this.CachedLabel ) 
					&& TextWrapping.NoWrap == this.LabelTextWrappingResolved )
					return true;

				return false;
			}
		}

			#endregion //AllowLabelVirtualizationResolved

            #region AutoSizeOptionsDefault

        internal override FieldAutoSizeOptions AutoSizeOptionsDefault
        {
            get { return FieldAutoSizeOptions.All; }
        }

            #endregion //AutoSizeOptionsDefault 

            #region CellMaxHeightResolved_Internal

        internal override double CellMaxHeightResolved_Internal
        {
            get { return this.CellMaxHeightResolved; }
        }

            #endregion //CellMaxHeightResolved_Internal

            #region CellMaxWidthResolved_Internal

        internal override double CellMaxWidthResolved_Internal
        {
            get { return this.CellMaxWidthResolved; }
        }

            #endregion //CellMaxWidthResolved_Internal

            #region CellMinHeightResolved_Internal

        internal override double CellMinHeightResolved_Internal
        {
            get { return this.CellMinHeightResolved; }
        }

            #endregion //CellMinHeightResolved_Internal

            #region CellMinWidthResolved_Internal

        internal override double CellMinWidthResolved_Internal
        {
            get { return this.CellMinWidthResolved; }
        }

            #endregion //CellMinWidthResolved_Internal

            #region CreateLabelPresenter

        internal override ContentControl CreateLabelPresenter()
        {
            return new LabelPresenter();
        }

            #endregion //CreateLabelPresenter

			#region IndexForCompare

		internal override int IndexForCompare
		{
			get
			{
				if ( this.IsFieldMapped )
					return this._mappedTreeField.Index;

				return this.Index;
			}
		}

			#endregion // IndexForCompare

            #region IndexInternal

        internal override int IndexInternal
        {
            get { return this.Index; }
        }

            #endregion //IndexInternal

            #region IsFieldItemEquatable

        internal override bool IsFieldItemEquatable( FieldItem fieldItem )
        {
            Field field = fieldItem as Field;
            return null != field && this.IsFieldEquatable( field );
        }

            #endregion //IsFieldItemEquatable

            #region IsGroupBy_Internal

        internal override bool IsGroupBy_Internal
        {
            get { return this.IsGroupBy; }
        }

            #endregion //IsGroupBy_Internal

			#region IsInLayout

		internal override bool IsInLayout
		{
			get
			{
				if ( Field.UnMappedField == this._mappedTreeField )
					return false;

				FieldItem fi = this.MappedTreeField_NoVerify;
				if ( null != fi )
				{
					if ( !base.IsInLayout )
						return false;

					return fi.IsInLayout;
				}

				return base.IsInLayout;
			}
			set
			{
				base.IsInLayout = value;
			}
		}

			#endregion // IsInLayout 

            #region IsPlaceholderForTreeViewInternal

        internal override bool IsPlaceholderForTreeViewInternal
        {
            get { return this.IsPlaceholderForTreeView; }
        }

            #endregion //IsPlaceholderForTreeViewInternal

            #region LabelTextAlignmentResolved

        /// <summary>
        /// Returns the <see cref="TextAlignment"/> to use when drawing label text.
        /// </summary>
        [Browsable(false), ReadOnly(true), Bindable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override TextAlignment LabelTextAlignmentResolved
        {
            get
            {
                // first check the local label text alignment
                if (LabelTextAlignment.HasValue)
                    return (TextAlignment)LabelTextAlignment;

                // check FieldSettings if they exist
                if (_settings != null)
                {
                    TextAlignment? ta = _settings.LabelTextAlignment;
                    if (ta.HasValue)
                        return (TextAlignment)ta;
                }

                return base.LabelTextAlignmentResolved;
            }
        }

            #endregion // LabelTextAlignmentResolved

            #region LabelTextTrimmingResolved

        /// <summary>
        /// Returns the <see cref="TextTrimming"/> to use when drawing label text.
        /// </summary>
        [Browsable(false), ReadOnly(true), Bindable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override TextTrimming LabelTextTrimmingResolved
        {
            get
            {
                // first check the local label text trimming
                if (LabelTextTrimming.HasValue)
                    return (TextTrimming)LabelTextTrimming;

                // check FieldSettings if they exist
                if (_settings != null)
                {
                    TextTrimming? ta = _settings.LabelTextTrimming;
                    if (ta.HasValue)
                        return (TextTrimming)ta;
                }

                return base.LabelTextTrimmingResolved;
            }
        }

            #endregion // LabelTextTrimmingResolved

            #region LabelTextWrappingResolved

        /// <summary>
        /// Returns the <see cref="TextWrapping"/> to use when drawing label text.
        /// </summary>
        [Browsable(false), ReadOnly(true), Bindable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override TextWrapping LabelTextWrappingResolved
        {
            get
            {
                // first check the local label text wrapping
                if (LabelTextWrapping.HasValue)
                    return (TextWrapping)LabelTextWrapping;

                // check FieldSettings if they exist
                if (_settings != null)
                {
                    TextWrapping? ta = _settings.LabelTextWrapping;
                    if (ta.HasValue)
                        return (TextWrapping)ta;
                }

                return base.LabelTextWrappingResolved;
            }
        }

            #endregion // LabelTextWrappingResolved

            #region OnLayoutVersionChanged

        internal override void OnLayoutVersionChanged()
        {
            base.OnLayoutVersionChanged();

			// When the layout structure changes, clear the cached cell presenters so they
			// get recreated with the updated layout version the next time they are asked for.
			// 
            if ( null != _cachedCellValuePresenters )
                _cachedCellValuePresenters.Clear( );
        }

            #endregion //OnLayoutVersionChanged

            #region OnPropertyChanged

        /// <summary>
        /// Called when a property has changed.
        /// </summary>
        /// <param name="propertyName">The name of the property that changed</param>
        protected override void OnPropertyChanged(string propertyName)
        {
            long bitsToRestore = this._editorPropsChangedBits;

            base.OnPropertyChanged(propertyName);

            this._editorPropsChangedBits &= ~bitsToRestore;
        }

        /// <summary>
        /// Called when a dependency property has changed.
        /// </summary>
        /// <param name="e">The event arguments</param>
        protected override void OnPropertyChanged(System.Windows.DependencyPropertyChangedEventArgs e)
        {
            DependencyProperty prop = e.Property;
            base.OnPropertyChanged(e);

            if (DataTypeProperty == prop)
            {
                _dataTypeExplicitySet = true;
                this.CacheDataType((Type)this.GetValue(DataTypeProperty));
                bool isExandableResolved_Before = this.IsExpandableResolved;

                if (_cachedDataTypeUnderlying == null || _cachedDataTypeUnderlying == typeof(string))
                    _isExpandableByDefault = false;
                else
                    _isExpandableByDefault = typeof(System.Collections.IEnumerable).IsAssignableFrom(_cachedDataTypeUnderlying);

                if (null != this._owner && isExandableResolved_Before != this.IsExpandableResolved)
                {
                    this._owner.Fields.OnIsExpandableFieldInvalidated(this);
                    this.ProcessIsExpandableChanged();
                }

                this.DirtyRecordFilterRelatedCache(true);
            }
            else if (IsExpandableProperty == prop)
            {
                this._cachedIsExpandable = (bool?)e.NewValue;

                if (null != this._owner)
                    this._owner.Fields.OnIsExpandableFieldInvalidated(this);

                this.ProcessIsExpandableChanged();
            }
            else if (SummaryStringFormatsProperty == prop)
            {
                SummaryDefinitionCollection summaryDefs = null != this._owner ? this._owner.SummaryDefinitionsIfAllocated : null;
                if (null != summaryDefs)
                    summaryDefs.BumpDataVersion();
            }

            base.RaisePropertyChangedEvent(prop.Name);
        }

            #endregion //OnPropertyChanged

            #region OnPropertyDescriptorChanged

        /// <summary>
        /// Called when the field's property descriptor is set.
        /// </summary>
        /// <param name="pd">The value of the property descriptor</param>
        /// <param name="provider">The source of the property descriptor</param>
        internal override void OnPropertyDescriptorChanged(PropertyDescriptor pd, PropertyDescriptorProvider provider)
        {
            base.OnPropertyDescriptorChanged(pd, provider);

            this.DataType = pd.PropertyType;
            _dataTypeExplicitySet = false;

			// Make sure initialization occurs
			this.Initialize();

            this.InitializePropertyDescriptor(pd, true);
        }

            #endregion //OnPropertyDescriptorChanged

            #region ToString

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string containing the name of the field.</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            
            sb.Append("Field: ");
            sb.Append(this.Name);

            return sb.ToString();
        }

            #endregion //ToString	

            #region VisibilityInCellArea

        internal override Visibility VisibilityInCellArea
        {
            get
            {
                if ( this.IsFieldMapped )
                    return this._mappedTreeField.VisibilityInCellArea;

                if ( this.IsExpandableResolved )
                    return Visibility.Collapsed;

                return this.VisibilityResolved;    
            }
        }

            #endregion // VisibilityInCellArea

            #region VisibilityResolved

        /// <summary>
        /// Resolves the visibility of the cell area associated with this field.
        /// </summary>
		/// <seealso cref="FieldSettings.Visibility"/>
		/// <seealso cref="FieldSettings.VisibilityWhenGrouped"/>
        [Browsable(false), ReadOnly(true), Bindable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Visibility VisibilityResolved
        {
            get 
            {
				if ( this._mappedTreeField == Field.UnMappedField )
					return Visibility.Collapsed;

				Visibility visibilityResolved = base.VisibilityResolved;
				if ( Visibility.Visible != visibilityResolved )
					return visibilityResolved;

				if ( null != this._mappedTreeField )
					return this._mappedTreeField.VisibilityResolved;

				// If the field is grouped, the visibility will be altered based on the
				// display setting for grouped fields.
				// 
				if ( _isGroupBy &&
					Visibility.Collapsed != visibilityResolved )
				{
					Visibility visGrouped = CellVisibilityWhenGroupedResolved;
					if ( Visibility.Visible != visGrouped )
						return visGrouped;
				}

                return visibilityResolved;
            }
        }


            #endregion //VisibilityResolved

		#endregion //Base Class Overrides

		#region EditorProps

		#region AcceptsArrowKeysInEditMode

		#region OnAcceptsArrowKeysInEditModeChanged

		private static void OnAcceptsArrowKeysInEditModeChanged( DependencyObject target, DependencyPropertyChangedEventArgs e )
		{
			OnEditorPropChangedCallback( target as Field, EditorPropId.AcceptsArrowKeysInEditMode, e.NewValue );
		}

		#endregion // OnAcceptsArrowKeysInEditModeChanged

		/// <summary>
		/// Returns or sets whether the arrow keys are used by the editor while the cell is in edit mode.
		/// </summary>
		[TypeConverter(typeof(NullableBoolConverter))]
		public bool? AcceptsArrowKeysInEditMode
		{
			get
			{
				return (bool?)GetValue( Field.AcceptsArrowKeysInEditModeProperty );
			}
			set
			{
				this.SetValue( Field.AcceptsArrowKeysInEditModeProperty, value );
			}
		}

		#endregion // AcceptsArrowKeysInEditMode

		#region AlwaysValidate

		#region OnAlwaysValidateChanged

		private static void OnAlwaysValidateChanged( DependencyObject target, DependencyPropertyChangedEventArgs e )
		{
			OnEditorPropChangedCallback( target as Field, EditorPropId.AlwaysValidate, e.NewValue );
		}

		#endregion // OnAlwaysValidateChanged

		/// <summary>
		/// Determines whether the value of editor is synchronized as it is updated or constrained to update only when it is valid.
		/// </summary>
		/// <seealso cref="Editors.ValueEditor.AlwaysValidate"/>
		[Bindable(true)]
		[TypeConverter( typeof(NullableBoolConverter) )]
		public bool? AlwaysValidate
		{
			get
			{
				return (bool?)this.GetValue( Field.AlwaysValidateProperty );
			}
			set
			{
				this.SetValue( Field.AlwaysValidateProperty, value );
			}
		}

		#endregion // AlwaysValidate
			
		#endregion // EditorProps	

		#region Private/Internal Methods

		#region CoerceBindingType
		private static object CoerceBindingType(DependencyObject target, object value)
		{
			Field field = target as Field;
			if (null != field)
			{
				if (null != field._alternateBinding)
					return BindingType.UseAlternateBinding;
				else if (field is UnboundField)
					return BindingType.Unbound;
			}

			return value;
		} 
		#endregion //#region CoerceBindingType

		#region OnBindingTypeChanged

		private static void OnBindingTypeChanged( DependencyObject target, DependencyPropertyChangedEventArgs e )
		{
			Field field = target as Field;
			if (null != field)
			{
				bool oldIsUnbound = (BindingType.Unbound == field._cachedBindingType);
				field._cachedBindingType = (BindingType)e.NewValue;
				field._altBindingValueHolder = null;
				bool isUnbound = (BindingType.Unbound == field._cachedBindingType);

				if ( null != field._owner && oldIsUnbound != isUnbound )
					field._owner.OnFieldIsUnboundChanged(field);

				if ( isUnbound != oldIsUnbound &&
					!(field is UnboundField) &&
					!field._dataTypeExplicitySet )
				{
                    if ( isUnbound )
                    {
						if ( field._cachedDataTypeUnderlying == typeof(object) )
                            field.CacheDataType(typeof(string));
                    }
                    else
                    {
						if ( field._cachedDataTypeUnderlying == typeof(string) )
                            field.CacheDataType(typeof(object));
                    }
				}
			}
		}

		#endregion //#region OnBindingTypeChanged

		#region OnCalculationSettingsChanged

		private static void OnCalculationSettingsChanged( DependencyObject target, DependencyPropertyChangedEventArgs e )
		{
			Field fld = target as Field;
			fld._calculationSettings = e.NewValue as FieldCalculationSettings;

			if ( null != fld.Owner )
				fld.Owner.Fields.OnFieldFormulaChanged( fld );

			if ( null != fld._calcSettingsPropertyTracker )
			{
				fld._calcSettingsPropertyTracker.Deactivate( );
				fld._calcSettingsPropertyTracker = null;
			}

			// Track the changes to the Formula of the assigned FieldCalculationSettings. 
			// 
			if ( null != fld._calculationSettings )
			{
				fld._calcSettingsPropertyTracker = new PropertyValueTracker( fld._calculationSettings, "Formula", delegate
				{
					if ( null != fld.Owner )
						fld.Owner.Fields.OnFieldFormulaChanged( fld );
				}, false );
			}
		}

		#endregion // OnCalculationSettingsChanged

		#endregion //Private/Internal Methods	

		#region Properties

		#region Public Properties

        #region AlternateBinding

		/// <summary>
		/// Returns or sets the <see cref="Binding"/> that provides the cell data for this field.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// When this property is set the <see cref="Field.BindingType"/> is coerced to <b>UseAlternateBinding</b>.
		/// </para>
		/// </remarks>
		[DefaultValue(null)]
		[Bindable(false)]
		public BindingBase AlternateBinding 
		{ 
			get { return this._alternateBinding; }
			set 
			{ 
				if (this._alternateBinding != value)
				{
					this.ValidateBindingSetting(value);

					this._alternateBinding = value;

					this.InitializeIsBoundToRootProperty();

					// This will get the _cachedBindingType updated.
					// 
					this.CoerceValue(Field.BindingTypeProperty);

                    this.RaisePropertyChangedEvent("AlternateBinding");
				}
			}
		} 

        #endregion //AlternateBinding

        #region AlternateBindingRetentionMode

		/// <summary>
		/// Indicates whether the Binding set on the AlternateBinding property should be retained when it is no longer needed.
		/// </summary>
		public BindingRetentionMode AlternateBindingRetentionMode
		{
			get { return (BindingRetentionMode)this.GetValue(AlternateBindingRetentionModeProperty); }
			set { this.SetValue(AlternateBindingRetentionModeProperty, value); }
		}

		#endregion //AlternateBindingRetentionMode

		#region AllowCrossFieldRecordFiltering

		/// <summary>
		/// Gets/sets whether the DataRecords associated with this Field can be filtered based on the values of other fields. If this property remains unset, the value will be resolved from the settings hierarchy. 
		/// </summary>
		/// <seealso cref="Field.AllowCrossFieldRecordFilteringResolved"/>
		[Bindable(true)]
		[TypeConverter(typeof(NullableConverter<bool>))]
		public bool? AllowCrossFieldRecordFiltering
		{
			get { return (bool?)this.GetValue(AllowCrossFieldRecordFilteringProperty); }
			set { this.SetValue(AllowCrossFieldRecordFilteringProperty, value); }
		}

		#region AllowCrossFieldRecordFilteringResolved

		/// <summary>
		/// Returns the resolved value of the <see cref="AllowCrossFieldRecordFiltering"/> property.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// The field's own value is checked first, followed by its FieldSettings and the FieldLayout default. If none of them
		/// provides a value, the value of <see cref="AllowRecordFilteringResolved"/> is returned.
		/// </para>
		/// </remarks>
		/// <seealso cref="Field.AllowCrossFieldRecordFiltering"/>
		public bool AllowCrossFieldRecordFilteringResolved
		{
			get
			{
				// Report layout implies that filtering is not allowed.
				// 
				DataPresenterBase dp = null != this._owner ? this._owner.DataPresenter : null;
				if ( null != dp && dp.IsReportControl )
					return false;

				// If the field is bound but does not have a valid binding, collection view filtering is not possible.
				// 
				if ( BindingType.Unbound != this._cachedBindingType && null != this._owner
					&& FilterEvaluationMode.UseCollectionView == this._owner.FilterEvaluationModeResolved                    
					&& !this.HasValidBinding )
				{
					return false;
				}

                bool? resolved = this.AllowCrossFieldRecordFiltering;
                if (resolved != null)
                    return (bool)resolved;

                if ( null != this._settings)
                {
                    resolved = this._settings.AllowCrossFieldRecordFiltering;
                    if (resolved != null)
                        return (bool)resolved;
                }

                if (this.IsExpandableResolved)
                    return false;

                if (null != this._owner)
                {
                    resolved = this._owner.AllowCrossFieldRecordFilteringResolvedDefault;
                    if (resolved != null)
                        return (bool)resolved;
                }

                return this.AllowRecordFilteringResolved;
            }
        }

		#endregion //AllowCrossFieldRecordFilteringResolved	
    
		#endregion //AllowCrossFieldRecordFiltering
        
		#region AllowEdit

		/// <summary>
		/// Gets/sets whether data within this Field can be edited
		/// </summary>
		/// <seealso cref="Field.AllowEditResolved"/>
		[Bindable(true)]
		[TypeConverter(typeof(NullableConverter<bool>))]
		public bool? AllowEdit
		{
			get
			{
				return (bool?)this.GetValue(Field.AllowEditProperty);
			}
			set
			{
				this.SetValue(Field.AllowEditProperty, value);
			}
		}

		#region AllowEditResolved

		/// <summary>
		/// Gets a resolved value of the AllowEdit property
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// A field with a formula cannot be edited. Otherwise the property values are checked in the listed order: Field.AllowEdit, the field's FieldSettings.AllowEdit, 
		/// FieldLayout.FieldSettings.AllowEdit and DataPresenterBase.FieldSettings.AllowEdit.
		/// </para>
		/// </remarks>
		/// <seealso cref="Field.AllowEdit"/>
		[Browsable(false), ReadOnly(true), Bindable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool AllowEditResolved
		{
			get
			{
				// A formula cannot be edited.
				// 
				if ( this.HasFormula )
					return false;

				bool? resolved = this.AllowEdit;
				if (null != resolved)
					return (bool)resolved;

				if ( null != this._settings )
					resolved = this._settings.AllowEdit;

				if (null != resolved)
					return (bool)resolved;

				if ( null != this._owner )
				{
					DataPresenterBase dp = this._owner.DataPresenter;

					if ( this._owner.HasFieldSettings )
					{
						resolved = this._owner.FieldSettings.AllowEdit;
						if ( null != resolved )
							return (bool)resolved;
					}

					// Changes to a wrapped object will not be detected by the enumerable wrapper so editing
					// them wouldn't result in a change to those objects or underlying list.
					//
					if ( this._owner.WrapsEnumerableObject )
						return false;
					
					if ( null != dp && dp.HasFieldSettings )
					{
						resolved = dp.FieldSettings.AllowEdit;
						if ( null != resolved )
							return (bool)resolved;
					}
				}

				return true;
			}
		}

		#endregion //AllowEditResolved	
    
		#endregion //AllowEdit

		#region AllowGroupBy

		/// <summary>
		/// Determines whether data in a field can be dragged to the <see cref="FieldLayout.GroupByFields"/> collection to create a group-by condition
		/// </summary>
		/// <seealso cref="FieldSettings.AllowGroupBy"/>
		/// <seealso cref="AllowGroupByResolved"/>
		[TypeConverter(typeof(NullableConverter<bool>))]
		[Bindable(true)]
		public bool? AllowGroupBy
		{
			get { return (bool?)this.GetValue(AllowGroupByProperty); }
			set { this.SetValue(AllowGroupByProperty, value); }
		}

		#region AllowGroupByResolved

		/// <summary>
		/// Resolves the AllowGroupBy property against any of the applicable properties in the hierarchy
		/// </summary>
		/// <seealso cref="FieldSettings.AllowGroupBy"/>
		[Browsable(false), ReadOnly(true), Bindable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool AllowGroupByResolved
		{
			get
			{
                bool? resolved = this.AllowGroupBy;

				if (null == resolved && null != this._settings)
				{
					resolved = this._settings.AllowGroupBy;
				}

				if ( null == resolved && null != this._owner)
					resolved = this._owner.GetDefaultAllowGroupBy(this, resolved);

				if (null == resolved)
					resolved = true;

				// For GroupByEvaluationMode.UseCollectionView, disable group-by for bound fields that
				// cannot be grouped through the collection view.
				// 
				if ( (bool)resolved && null != this._owner
					&& BindingType.Unbound != this._cachedBindingType
					&& ( ! this.HasValidBinding 
						|| FieldPropertyGroupDescription.CustomSortPropertyInfo == null )
					&& GroupByEvaluationMode.UseCollectionView == this._owner.GroupByEvaluationModeResolvedDefault )
					resolved = false;

                return (bool)resolved;
            }
        }

        #endregion //AllowGroupByResolved	
    
		#endregion //AllowGroupBy

		#region AllowRecordFiltering

		/// <summary>
		/// Determines whether record filtering is allowed on records associated with this field.
		/// </summary>
		/// <seealso cref="FieldSettings.AllowRecordFiltering"/>
		/// <seealso cref="AllowRecordFilteringResolved"/>
		[TypeConverter(typeof(NullableConverter<bool>))]
		[Bindable(true)]
		public bool? AllowRecordFiltering
		{
			get { return (bool?)this.GetValue(AllowRecordFilteringProperty); }
			set { this.SetValue(AllowRecordFilteringProperty, value); }
		}

		#region AllowRecordFilteringResolved

		/// <summary>
		/// Resolves the AllowRecordFiltering property against the applicable properties in the settings hierarchy
		/// </summary>
		/// <seealso cref="FieldSettings.AllowRecordFiltering"/>
		public bool AllowRecordFilteringResolved
		{
			get
			{
				// Report layout implies that filtering is not allowed.
				// 
				DataPresenterBase dp = null != this._owner ? this._owner.DataPresenter : null;
				if ( null != dp && dp.IsReportControl )
					return false;

				// If the field is bound but does not have a valid binding, collection view filtering is not possible.
				// 
				if ( BindingType.Unbound != this._cachedBindingType 
					&& null != this._owner 
					&& FilterEvaluationMode.UseCollectionView == this._owner.FilterEvaluationModeResolved 
					&& ! this.HasValidBinding )
				{
					return false;
				}

				bool? resolved = this.AllowRecordFiltering;
				if (null != resolved)
					return (bool)resolved;

                if (null != this._settings)
                {
                    resolved = this._settings.AllowRecordFiltering;
                    if (null != resolved)
                        return (bool)resolved;
                }

				if (this is ImageField)
					return false;

				return null != this._owner && this._owner.AllowRecordFilteringResolvedDefault;
            }
        } 


		#endregion //AllowRecordFilteringResolved	
    
		#endregion //AllowRecordFiltering

		#region AllowSorting

		/// <summary>
		/// Gets/sets whether sorting is allowed on records associated with this field
		/// </summary>
		/// <remarks>
		/// <para class="body">When the sort evaluation mode is <b>UseCollectionView</b> only the fields that are sortable via 
		/// the collection view will be sortable by default.</para>
		/// <seealso cref="FieldSettings.AllowSorting"/> 
		/// <seealso cref="AllowSortingResolved"/> 
		/// </remarks>
		[TypeConverter(typeof(NullableConverter<bool>))]
		[Bindable(true)]
		public bool? AllowSorting
		{
			get { return (bool?)this.GetValue(AllowSortingProperty); }
			set { this.SetValue(AllowSortingProperty, value); }
		}

		#region AllowSortingResolved

		/// <summary>
		/// Resolves the AllowSorting property against any applicable properties in the hierarchy
		/// </summary>
		/// <seealso cref="FieldSettings.AllowSorting"/> 
		[Browsable(false), ReadOnly(true), Bindable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool AllowSortingResolved
		{
			get
			{
				bool? resolved = this.AllowSorting;

				// Resolve the value from the settings hierarchy.
				if ( resolved == null )
					resolved = this.GetResolvedValue<bool?>( FieldSettings.AllowSortingProperty, null, null );

				if ( null == resolved )
				{
					resolved = new bool?( true );

					// For SortEvaluationMode.UseCollectionView, disable sorting for bound fields that
					// the collection view cannot sort.
					// 
					if ( null != this._owner
						&& SortEvaluationMode.UseCollectionView == this._owner.SortEvaluationModeResolvedDefault 
						&& BindingType.Unbound != this._cachedBindingType
						&& ! this.IsSortableViaCollectionView )
						resolved = false;

				}

                return (bool)resolved;
            }
        } 

		#endregion //AllowSortingResolved

		#endregion //AllowSorting

		#region AllowSummariesResolved

		/// <summary>
		/// Resolves whether summaries are allowed for this field.
		/// </summary>
		/// <seealso cref="FieldSettings.AllowSummaries"/>
		[Browsable(false), ReadOnly(true), Bindable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool AllowSummariesResolved
		{
			get
			{
				DataPresenterBase dp = this.DataPresenter;
				ViewBase view = null != dp ? dp.CurrentViewInternal : null;

				// The current view must support summary records.
				// 
				if ( null != view && !view.IsSummaryRecordSupported )
					return false;

				if ( null != dp && dp.IsReportControl )
					return false;

				if ( null != this._settings )
				{
					bool? allow = this._settings.AllowSummaries;
					if ( allow.HasValue )
						return allow.Value;
				}

				return null == this._owner || this._owner.GetDefaultAllowSummaries( this );
			}
		}

		#endregion //AllowSummariesResolved

		#region AutoGenerated

		/// <summary>
		/// Indicates whether the field was automatically generated.
		/// </summary>
		[Browsable(false), ReadOnly(true), Bindable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool AutoGenerated
		{
			get { return this._autoGenerated; }
		}

		#endregion //AutoGenerated

		#region BindingType

		/// <summary>
		/// Returns or sets how the field is bound to its data.
		/// </summary>
		public BindingType BindingType
		{
			get { return this._cachedBindingType; }
			set { this.SetValue( BindingTypeProperty, value ); }
		}

		#endregion //BindingType

		#region CalculationSettings

		/// <summary>
		/// Returns or sets the calculation settings, such as the formula, of this field.
		/// </summary>
		public FieldCalculationSettings CalculationSettings
		{
			get { return this._calculationSettings; }
			set { this.SetValue( CalculationSettingsProperty, value ); }
		}

		#endregion //CalculationSettings

		#region CellBindings

		/// <summary>
		/// Returns the collection of cell bindings of this field.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public CellBindingCollection CellBindings
		{
			get
			{
				if ( null == this._cellBindings )
					this._cellBindings = new CellBindingCollection( this );

				return this._cellBindings;
			}
		}

		#endregion //CellBindings

				#region CellClickActionResolved

		/// <summary>
		/// Resolves the CellClickAction property against any of the applicable properties in the hierarchy
		/// </summary>
		[Browsable(false), ReadOnly(true), Bindable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CellClickAction CellClickActionResolved
		{
			get
			{
				CellClickAction resolved = CellClickAction.Default;

                if (null != this._settings)
                    resolved = _settings.CellClickAction;

				if (resolved != CellClickAction.Default)
					return resolved;

                if (null != this._owner)
                    return this._owner.GetDefaultCellClickAction(this);

                return CellClickAction.EnterEditModeIfAllowed;
			}
        }

				#endregion //CellClickActionResolved	
    
				#region CellContentAlignmentResolved

		/// <summary>
		/// Returns the resolved <see cref="FieldSettings.CellContentAlignment"/> 
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// If the field's <see cref="Settings"/> do not provide a value, the default is obtained from the owning <see cref="FieldLayout"/>.
		/// </para>
		/// </remarks>
		/// <seealso cref="FieldSettings.CellContentAlignment"/>
		[Browsable(false), ReadOnly(true), Bindable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override CellContentAlignment CellContentAlignmentResolved
		{
			get
			{
				if (false == this._cachedCellContentAlignmentResolved.HasValue)
				{
					CellContentAlignment resolvedValue = CellContentAlignment.Default;

					if (null != this._settings)
						resolvedValue = _settings.CellContentAlignment;

					if (CellContentAlignment.Default == resolvedValue)
					{
						if (null != this._owner)
							resolvedValue = this._owner.GetDefaultCellContentAlignment(this);
						else
							resolvedValue = CellContentAlignment.LabelAboveValueStretch;
					}

					this._cachedCellContentAlignmentResolved = resolvedValue;
				}

				return this._cachedCellContentAlignmentResolved.Value;
			}
		}

		#endregion //CellContentAlignmentResolved	
    
				#region CellHeightResolved

		/// <summary>
		/// Resolves the CellHeight property against any of the applicable properties in the hierarchy
		/// </summary>
		/// <seealso cref="FieldSettings.CellHeight"/>
		/// <seealso cref="FieldSettings.CellMaxHeight"/>
		[Browsable(false), ReadOnly(true), Bindable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public double CellHeightResolved
        {
            get 
            {
                // When owned by a field layout, use the size of the template item, limited to the maximum cell height.
                if (this.Owner != null)
                {
                    Size size = VirtualizingDataRecordCellPanel.GetTemplateItemSize(this, false);
                    double max = this.CellMaxHeightResolved;
                    if (!double.IsNaN(max) && size.Height > max)
                        size.Height = max;

                    return size.Height;
                }

                return this.CellHeightResolvedInternal;
            }
        }

        internal double CellHeightResolvedInternal
        {
            get
            {
                double res = this.GetCellHeightResolvedHelper(false);
                if (double.IsNaN(res) == false)
                    return res;

                // a disconnected field always need to return NaN in order
                // for the sizing logic to work.
                if (this.CellPositionInternal.RowSpan > 1)
                   return double.NaN;

                FieldLayout fl = this.Owner;
				bool isDataRecordSizedToContent = true;
				if ( null != fl )
				{
					if ( fl.IsHorizontal )
						isDataRecordSizedToContent = false;
					else	
						isDataRecordSizedToContent = fl.IsDataRecordSizedToContent;
				}
                
                if (isDataRecordSizedToContent)
					// Return NaN if the records are sized to content
					return double.NaN;

                res = this.GetLabelHeightResolvedHelper(false, false);
                if (double.IsNaN(res) == false)
                    return res;

                return this.DefaultCellHeight;
            }
        }

        internal override double GetCellHeightResolvedHelper(bool provideDefault)
        {
			FieldSize size = this.GetResizeSize(false, false);
			
			if (size.HasExplicitSize)
			{
				ViewBase view = GridUtilities.GetView(this);
				Orientation logicalOrientation = view != null ? view.LogicalOrientation : Orientation.Vertical;

				if (logicalOrientation == Orientation.Horizontal ||
					(this.Owner != null && this.Owner.DataRecordSizingModeResolved == DataRecordSizingMode.SizableSynchronized) )
					return size.Value;
			}

			FieldLength width = this.GetWidthOrHeight(false);
            if (width.IsAbsolute)
                return width.Value;
            else
				if (width.IsAnyAuto && size.HasAutoModeSize)
                return size.Value;

            double height = double.NaN;

            // cell height setting from FieldSettings
            if (_settings != null)
            {
                height = _settings.CellHeight;

                if (!double.IsNaN(height))
                    return height;
            }

            FieldLayout layout = this.Owner;
            if (null != layout)
            {
                if (layout.HasFieldSettings)
                {
                    // FieldLayout.FieldSettings.CellHeight
                    height = layout.FieldSettings.CellHeight;
                    if (false == double.IsNaN(height))
                        return height;
                }

                DataPresenterBase dp = layout.DataPresenter;
                if (null != dp && dp.HasFieldSettings)
                {
                    height = dp.FieldSettings.CellHeight;
                    if (false == double.IsNaN(height))
                        return height;
                }
            }

			if ( provideDefault )
				return this.DefaultCellHeight;
			else
				return double.NaN;
        }

				#endregion //CellHeightResolved	
    
				#region CellMaxHeightResolved

		/// <summary>
		/// Resolves the maximum cell height against any of the applicable properties in the hierarchy
		/// </summary>
		/// <seealso cref="FieldSettings.CellMaxHeight"/>
		[Browsable(false), ReadOnly(true), Bindable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public double CellMaxHeightResolved
        {
            get 
            {
                double max = double.NaN;
                if (null != this._settings)
                {
                    max = this._settings.CellMaxHeight;
                    if (false == double.IsNaN(max))
                        return max;
                }

                FieldLayout layout = this.Owner;
                if (null != layout)
                {
                    if (layout.HasFieldSettings)
                    {
                        max = layout.FieldSettings.CellMaxHeight;
                        if (false == double.IsNaN(max))
                            return max;
                    }

                    DataPresenterBase dp = layout.DataPresenter;
                    if (null != dp && dp.HasFieldSettings)
                    {
                        max = dp.FieldSettings.CellMaxHeight;
                        if (false == double.IsNaN(max))
                            return max;
                    }
                }

                return double.PositiveInfinity;
            }
        } 

				#endregion //CellMaxHeightResolved	
    
				#region CellMaxWidthResolved

		/// <summary>
		/// Resolves the maximum cell width against any of the applicable properties in the hierarchy
		/// </summary>
		/// <seealso cref="FieldSettings.CellMaxWidth"/>
		[Browsable(false), ReadOnly(true), Bindable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public double CellMaxWidthResolved
        {
            get 
            {
                double max = double.NaN;
                if (null != this._settings)
                {
                    max = this._settings.CellMaxWidth;
                    if (false == double.IsNaN(max))
                        return max;
                }

                FieldLayout layout = this.Owner;
                if (null != layout)
                {
                    if (layout.HasFieldSettings)
                    {
                        max = layout.FieldSettings.CellMaxWidth;
                        if (false == double.IsNaN(max))
                            return max;
                    }

                    DataPresenterBase dp = layout.DataPresenter;
                    if (null != dp && dp.HasFieldSettings)
                    {
                        max = dp.FieldSettings.CellMaxWidth;
                        if (false == double.IsNaN(max))
                            return max;
                    }
                }

                return double.PositiveInfinity;
            }
        } 

				#endregion //CellMaxWidthResolved	

				#region CellMinHeightResolved

		/// <summary>
		/// Resolves the minimum cell height against any of the applicable properties in the hierarchy
		/// </summary>
		/// <seealso cref="FieldSettings.CellMinHeight"/>
		[Browsable(false), ReadOnly(true), Bindable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public double CellMinHeightResolved
        {
            get 
            {
                double min = double.NaN;
                if (null != this._settings)
                {
                    min = this._settings.CellMinHeight;
                    if (false == double.IsNaN(min))
                        return min;
                }

                FieldLayout layout = this.Owner;
                if (null != layout)
                {
                    if (layout.HasFieldSettings)
                    {
                        min = layout.FieldSettings.CellMinHeight;
                        if (false == double.IsNaN(min))
                            return min;
                    }

                    DataPresenterBase dp = layout.DataPresenter;
                    if (null != dp && dp.HasFieldSettings)
                    {
                        min = dp.FieldSettings.CellMinHeight;
                        if (false == double.IsNaN(min))
                            return min;
                    }
                }

                return 0.0;
            }
        }

				#endregion //CellMinHeightResolved	

		#endregion //Public Properties

		#endregion //Properties
	}
	#endregion //Field Class
}
