using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls.Primitives;

using Infragistics.Windows.Editors;
using Infragistics.Windows.Editors.Events;
using Infragistics.Windows.Helpers;
using Infragistics.Windows.Selection;
using Infragistics.Collections;
using Infragistics.Windows.Controls;

namespace Infragistics.Windows.DataPresenter
{
	/// <summary>
	/// Defines a column
	/// </summary>
	/// <seealso cref="FieldSettings"/>
	/// <seealso cref="FieldLayout.Fields"/>
    public partial class Field : FieldItem, ISelectableItem
	{
		private const long InvalidValueBehaviorPropFlag = 0x10000000L;

		#region Public properties

			#region FilterComparerResolved

		/// <summary>
		/// Gets the <see cref="IComparer"/> to be used by the <see cref="ExcelStyleFilterEvaluator"/> when grouping items corresponding to the current field into unique values
		/// </summary>
		/// <seealso cref="RecordFilterCollection.FilterEvaluator"/>
		/// <seealso cref="ExcelStyleFilterEvaluator"/>
		/// <seealso cref="FilterComparerPropertyInfo"/>
        /// <seealso cref="FilterEvaluatorResolved"/>
        public IComparer FilterComparerResolved
		{
			get
			{
				// Null is passed for both fallback arguments, so the result is null when no level
				// sets a comparer.
				return this.GetResolvedValue<IComparer>( FieldSettings.FilterComparerProperty, null, null );
			}
		}

			#endregion //FilterComparerResolved	
    
            #region FilterEvaluatorResolved

        /// <summary>
        /// Gets the <see cref="IFilterEvaluator"/> for the current field (column).
        /// </summary>
        /// <remarks>
        /// <para class="body">
        /// If <see cref="FieldSettings.FilterEvaluator"/> is not null, then that is what is returned.
        /// </para>
        /// </remarks>
        /// <seealso cref="RecordFilterCollection.FilterEvaluator"/>
        /// <seealso cref="IFilterEvaluator"/>
        /// <seealso cref="FieldSettings.FilterEvaluator"/>
        /// <seealso cref="FilterCondition.Evaluator"/>
        /// <seealso cref="DataPresenterBase.RecordFilters"/>
        /// <seealso cref="RecordFilterCollection.FilterEvaluator"/>
        /// <seealso cref="RecordFilterCollection.FilterEvaluatorResolved"/>
        /// <see cref="SupportedFilterConditionsListResolved"/>
        public IFilterEvaluator FilterEvaluatorResolved
        {
            get
            {
                // Null is passed for both fallback arguments, so the result is null when no level
                // sets an evaluator.
                return this.GetResolvedValue<IFilterEvaluator>( FieldSettings.FilterEvaluatorProperty, null, null );
            }
        }
        
            #endregion //FilterEvaluatorResolved

            #region FilterStringComparisonTypeResolved

        /// <summary>
        /// Returns the resolved setting for how string values are compared when filtering on the field.
        /// </summary>
        /// <remarks>
        /// <para class="body">
        /// The field's settings are checked first, followed by the settings of the <see cref="FieldLayout"/> and
        /// then those of the <see cref="DataPresenterBase"/>. If none of these specify a value then CaseInsensitive is returned.
        /// </para>
        /// </remarks>
        public FieldSortComparisonType FilterStringComparisonTypeResolved
        {
            get
            {
                FieldSortComparisonType type;

                // The settings of the field, the layout and the data presenter are read through
                // their allocated-if-any forms, so resolving this value never creates settings
                // objects.
                if (null != this._settings)
                {
                    type = this._settings.FilterStringComparisonType;
                    if (type != FieldSortComparisonType.Default)
                        return type;
                }

                if (null != this._owner)
                {
                    FieldSettings settings = this._owner.FieldSettingsIfAllocated;
                    if (null != settings)
                    {
                        type = settings.FilterStringComparisonType;
                        if (type != FieldSortComparisonType.Default)
                            return type;
                    }

                    DataPresenterBase dp = this._owner.DataPresenter;
                    settings = null != dp ? dp.FieldSettingsIfAllocated : null;
                    if (null != settings)
                    {
                        type = settings.FilterStringComparisonType;
                        if (type != FieldSortComparisonType.Default)
                            return type;
                    }
                }

                // The fallback here is CaseInsensitive. SortComparisonTypeResolved falls back to
                // CaseSensitive, so filtering and sorting differ unless one of the settings sets
                // them explicitly.
                return FieldSortComparisonType.CaseInsensitive;
            }
        }

            #endregion //FilterStringComparisonTypeResolved

            #region Format

        private static void OnFormatChanged( DependencyObject target, DependencyPropertyChangedEventArgs e )
        {
            // Each editor-related property forwards its new value, tagged with its EditorPropId,
            // to the shared handler that applies it to editors.
            OnEditorPropChangedCallback( target as Field, EditorPropId.Format, e.NewValue );
        }

        /// <summary>
        /// Gets or sets the format.
        /// </summary>
        /// <seealso cref="FormatProperty"/>
        public string Format
        {
            get
            {
                return (string)this.GetValue( Field.FormatProperty );
            }
            set
            {
                this.SetValue( Field.FormatProperty, value );
            }
        }

            #endregion //Format

            #region FormatProvider

        private static void OnFormatProviderChanged( DependencyObject target, DependencyPropertyChangedEventArgs e )
        {
            OnEditorPropChangedCallback( target as Field, EditorPropId.FormatProvider, e.NewValue );
        }

        /// <summary>
        /// Gets or sets the format provider used to display values in the cells.
        /// </summary>
        /// <seealso cref="FormatProviderProperty"/>
        public IFormatProvider FormatProvider
        {
            get
            {
                return (IFormatProvider)this.GetValue( Field.FormatProviderProperty );
            }
            set
            {
                this.SetValue( Field.FormatProviderProperty, value );
            }
        }

            #endregion //FormatProvider

            #region GroupByComparerResolved

        /// <summary>
        /// Gets the <see cref="IComparer"/> object used when grouping by the field.
        /// </summary>
        /// <value>The object that determines the order of the groups displayed on the UI.</value>
        /// <remarks>
        /// <para class="body">
        /// The <see cref="FieldSettings.GroupByComparer"/> of the field is checked first, followed by that of the
        /// <see cref="FieldLayout"/> and then that of the <see cref="DataPresenterBase"/>. If none of these have been set, null is returned.
        /// </para>
        /// </remarks>
        /// <seealso cref="FieldSettings.GroupByComparer"/>
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        [Browsable( false )]
        [ReadOnly(true)]
        public System.Collections.IComparer GroupByComparerResolved
        {
            get
            {
                System.Collections.IComparer comparer = null;
                // The lookup order is field, layout, then data presenter. The first non-null
                // comparer wins, and null means the caller's own comparison is used.
                if (null != this._settings)
                    comparer =  this._settings.GroupByComparer;
                if (null != comparer)
                    return comparer;

                FieldLayout layout = this.Owner;
                if (layout != null)
                {
                    if (layout.HasFieldSettings)
                    {
                        comparer = layout.FieldSettings.GroupByComparer;
                        if (null != comparer)
                            return comparer;

                    }
                    DataPresenterBase dp = layout.DataPresenter;
                    if (dp != null && dp.HasFieldSettings)
                    {
                        comparer = dp.FieldSettings.GroupByComparer;
                        if (null != comparer)
                            return comparer;
                    }
                }
                
                return null;
            }
        }

            #endregion //GroupByComparerResolved

            #region GroupByEvaluatorResolved

        /// <summary>
        /// Returns the <see cref="IGroupByEvaluator"/> for the current field (column).
        /// </summary>
        /// <value>
        /// Returns the <see cref="IGroupByEvaluator"/> for the current field (column).
        /// </value>
        /// <remarks>
        /// <para class="body">
        /// If the <see cref="FieldSettings.GroupByEvaluator"/> property has been
        /// set on the field, the <see cref="FieldLayout"/> or the <see cref="DataPresenterBase"/> then it is returned;
        /// otherwise an evaluator is created by the <see cref="GroupByEvaluatorFactory"/>.
        /// The result is cached.
        /// </para>
        /// </remarks>
        /// <seealso cref="Field.GroupByModeResolved"/>
        /// <seealso cref="Field.GroupByMode"/>
        /// <seealso cref="FieldSettings.GroupByComparer"/>
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        [Browsable( false )]
        [ReadOnly(true)]
        public IGroupByEvaluator GroupByEvaluatorResolved
        {
            get
            {
                // Null means "not resolved". Once an evaluator is stored, including one produced
                // by GroupByEvaluatorFactory, it is returned unchanged on later reads until the
                // cache field is cleared elsewhere.
                if (this._cachedGroupByEvaluator == null)
                    this._cachedGroupByEvaluator = this.InternalGroupByEvaluatorResolved;
                return this._cachedGroupByEvaluator;
            }
        }

        private IGroupByEvaluator InternalGroupByEvaluatorResolved
        {
            get
            {
                IGroupByEvaluator gbe = null;

                // Explicit evaluators are checked in the order field, layout, then data presenter.
                // Only when none is set does the factory build one for this field.
                if (null != this._settings)
                    gbe = this._settings.GroupByEvaluator;
                if (null != gbe)
                    return gbe;

                FieldLayout layout = this.Owner;

                if (null != layout)
                {
                    if (layout.HasFieldSettings)
                    {
                        gbe = layout.FieldSettings.GroupByEvaluator;
                        if (null != gbe)
                            return gbe;
                    }

                    DataPresenterBase dp = layout.DataPresenter;

                    if (null != dp && dp.HasFieldSettings)
                    {
                        gbe = dp.FieldSettings.GroupByEvaluator;
                        if (null != gbe)
                            return gbe;
                    }
                }

                return GroupByEvaluatorFactory.CreateEvaluator( this );
            }
        }

            #endregion //GroupByEvaluatorResolved

            #region GroupByMode

        /// <summary>
        /// Returns or sets how values implementing <see cref="IComparable"/> that
        /// are being grouped together should be grouped.
        /// </summary>
        /// <value>
        /// How values represented by the current field should be grouped together. The default value is <b>Default</b>.
        /// </value>
        /// <remarks>
        /// <para class="body">
        /// To determine the appropriate <b>GroupByMode</b> for a given <see cref="Field"/>,
        /// the <see cref="Field.GroupByModeResolved"/> property should be used which will return 
        /// the appropriate setting to be used for the current field. If this property if not
        /// set, the resolved value will come from the <see cref="FieldSettings"/> object 
        /// that's in effect for the <see cref="Field"/>.
        /// </para>
        /// </remarks>
        /// <seealso cref="Field.GroupByModeResolved"/>
        /// <seealso cref="Field.GroupByEvaluatorResolved"/>
        /// <seealso cref="Field.GroupByComparerResolved"/>
        [Bindable( true )]
        public FieldGroupByMode GroupByMode
        {
            get
            {
                return (FieldGroupByMode)this.GetValue( Field.GroupByModeProperty );
            }
            set
            {
                this.SetValue( Field.GroupByModeProperty, value );
            }
        }

            #endregion //GroupByMode

            #region GroupByModeResolved

        /// <summary>
        /// Gets how objects of that represent the current field should be grouped together.
        /// </summary>
        /// <remarks>
        /// <para class="body">
        /// The <b>GroupByModeResolved</b> property will return the appropriate setting for 
        /// the current field based on the setting of the <see cref="Field.GroupByMode"/> property,
        /// the <see cref="FieldSettings"/> object for the field and the <see cref="FieldSettings"/>
        /// object at the layout or UI Element level. Each class that can host <see cref="FieldSettings"/>
        /// object can use a different setting therefore depending on where the returned setting is located
        /// it can modify the appearance and behavior of a specific field or all the fields at a given level.
        /// </para>
        /// </remarks>
        /// <seealso cref="Field.GroupByMode"/>
        /// <seealso cref="Field.GroupByEvaluatorResolved"/>
        /// <seealso cref="Field.GroupByComparerResolved"/>
        /// <seealso cref="FieldSettings.GroupByComparer"/>
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        [Browsable( false )]
        [Bindable( true )]
        [ReadOnly(true)]
        public FieldGroupByMode GroupByModeResolved
        {
            get
            {
                // The field's own GroupByMode takes precedence over every FieldSettings level.
                FieldGroupByMode groupByMode = this.GroupByMode;

                if (groupByMode != FieldGroupByMode.Default)
                    return groupByMode;

                if (null != this._settings)
                    groupByMode = this._settings.GroupByMode;

                if (groupByMode != FieldGroupByMode.Default)
                    return groupByMode;

                FieldLayout layout = this.Owner;
                Type resolvedType;

                if (null != layout)
                {
                    if (layout.HasFieldSettings)
                    {
                        groupByMode = layout.FieldSettings.GroupByMode;
                        if (groupByMode != FieldGroupByMode.Default)
                            return groupByMode;
                    }

                    DataPresenterBase dp = layout.DataPresenter;
                    if (null != dp && dp.HasFieldSettings)
                    {
                        groupByMode = dp.FieldSettings.GroupByMode;
                        if (groupByMode != FieldGroupByMode.Default)
                            return groupByMode;
                    }
                }

                // When no level chooses a mode, the choice follows the resolved edit-as type.
                // String values group as Text, DateTime values as OutlookDate, and everything else
                // by Value.
                resolvedType = this.EditAsTypeResolvedUnderlying;

                if (resolvedType == typeof( string ))
                    return FieldGroupByMode.Text;
                
                if (resolvedType == typeof( DateTime ))
                    return FieldGroupByMode.OutlookDate;
                

                return FieldGroupByMode.Value;
            }
        }

            #endregion //GroupByModeResolved

            #region GroupByRecordPresenterStyleResolved

        /// <summary>
        /// Returns the style to apply to the core UI element for representing <see cref="GroupByRecord"/> instances in the UI.
        /// </summary>
        /// <remarks>
        /// <p class="body">The style is taken from the <see cref="FieldSettings"/> of the field if set there, otherwise from the
        /// <see cref="FieldSettings"/> of the <see cref="FieldLayout"/> and then from those of the <see cref="DataPresenterBase"/>.
        /// If none of these specify a style, null is returned.
        /// </p>
        /// </remarks>
        /// <seealso cref="GroupByRecordPresenter"/>
        /// <seealso cref="GroupByRecord"/>
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        [Browsable( false )]
        [Bindable( true )]
        [ReadOnly(true)]
        public System.Windows.Style GroupByRecordPresenterStyleResolved
        {
            get
            {
                Style style = null;

                // The first non-null style found in the order field, layout, then data presenter
                // is returned.
                if (null != this._settings)
                    style = this._settings.GroupByRecordPresenterStyle;

                if (style != null)
                    return style;

                FieldLayout layout = this.Owner;

                if (null != layout)
                {
                    if (layout.HasFieldSettings)
                        style = layout.FieldSettings.GroupByRecordPresenterStyle;

                    if (style != null)
                        return style;

                    DataPresenterBase dp = layout.DataPresenter;

                    if (null != dp && dp.HasFieldSettings)
                        style = dp.FieldSettings.GroupByRecordPresenterStyle;

                    if (style != null)
                        return style;
                }

                return null;
            }
        }

            #endregion //GroupByRecordPresenterStyleResolved

            #region HasSettings

        /// <summary>
        /// Returns true if <see cref="Settings"/> is not null.
        /// </summary>
        [ReadOnly(true)]
        public bool HasSettings
        {
            get { return null != this._settings; }
        }

            #endregion //HasSettings	
    
            #region HorizontalContentAlignment

        private static void OnHorizontalContentAlignmentChanged( DependencyObject target, DependencyPropertyChangedEventArgs e )
        {
            OnEditorPropChangedCallback( target as Field, EditorPropId.HorizontalContentAlignment, e.NewValue );
        }

        /// <summary>
        /// Returns or sets the horizontal alignment of the content of the field editor.
        /// </summary>
        /// <value>
        /// The horizontal alignment of the content of the field editor.
        /// </value>
        /// <seealso cref="HorizontalContentAlignmentProperty"/>
        [TypeConverter( typeof( NullableConverter<HorizontalAlignment> ) )]
        public HorizontalAlignment? HorizontalContentAlignment
        {
            get
            {
                return (HorizontalAlignment?)this.GetValue( Field.HorizontalContentAlignmentProperty );
            }
            set
            {
                this.SetValue( Field.HorizontalContentAlignmentProperty, value );
            }
        }

            #endregion //HorizontalContentAlignment

            #region Index

        /// <summary>
        /// Returns the 0 based index of the field in the owning <see cref="FieldLayout"/>'s Fields collection.
        /// </summary>
        /// <remarks>
        /// <para class="note"><b>Note:</b> The value will be -1 if the field has not yet been added to the field collection.</para>
        /// </remarks>
        /// <seealso cref="FieldLayout"/>
        [ReadOnly(true)]
        public int Index
        {
            get 
            {
                FieldLayout fl = this.Owner;

                if (null == fl)
                    return -1;

                FieldCollection fields = fl.Fields;

                int index = this._index;

                // The cached index is trusted only while it is in range and still points back at
                // this field. Otherwise every field in the collection is renumbered in one pass,
                // so a single stale entry refreshes the indexes of all siblings. For example, if
                // this field cached 3 but now sits at position 1, fields[3] is some other field,
                // the loop runs, and 1 is returned.
                if (index < 0 || index >= fields.Count || fields[index] != this)
                {
                    // This is reset to -1 before renumbering so that a field the layout knows but
                    // its Fields collection does not hold ends up returning -1. The loop only
                    // assigns indexes to fields that are actually in the collection.
                    this._index = -1;
                    int count = fields.Count;

                    for (int i = 0; i < count; i++)
                        fields[i]._index = i;

                    index = this._index;
                }
                return index; 
            }
        }

            #endregion //Index

            #region InvalidValueBehavior

        private static void OnInvalidValueBehaviorChanged( DependencyObject target, DependencyPropertyChangedEventArgs e )
        {
            OnEditorPropChangedCallback( target as Field, EditorPropId.InvalidValueBehavior, e.NewValue );
        }

        /// <summary>
        /// Returns or sets a value indicating the action to take when the value entered in the editor can not be represented as the type specified by the <see cref="Field.EditAsType"/>.
        /// </summary>
        /// <value>
        /// The action to take when the value entered in the editor can not be represented as the type specified by the <see cref="Field.EditAsType"/>.
        /// </value>
        /// <seealso cref="InvalidValueBehaviorResolved"/>
        /// <seealso cref="InvalidValueBehaviorProperty"/>
        [Bindable( true )]
        [TypeConverter( typeof( NullableConverter<InvalidValueBehavior> ) )]
        public InvalidValueBehavior? InvalidValueBehavior
        {
            get
            {
                return (InvalidValueBehavior?)this.GetValue( Field.InvalidValueBehaviorProperty );
            }
            set
            {
                this.SetValue( Field.InvalidValueBehaviorProperty, value );
            }
        }

            #endregion //InvalidValueBehavior

            #region InvalidValueBehaviorResolved

        /// <summary>
        /// Returns the resolved setting for what to do when the value entered in the editor can not be represented as the type specified by the <see cref="Field.EditAsType"/>.
        /// </summary>
        /// <remarks>
        /// <para class="body">
        /// The value set on the field is checked first, then the <see cref="FieldSettings"/> of the field, of the
        /// <see cref="FieldLayout"/> and of the <see cref="DataPresenterBase"/>. If none of these specify a value, Default is returned.
        /// </para>
        /// </remarks>
        /// <seealso cref="InvalidValueBehavior"/>
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        [Browsable( false )]
        [Bindable( true )]
        [ReadOnly(true)]
        public InvalidValueBehavior InvalidValueBehaviorResolved
        {
            get
            {
                InvalidValueBehavior behavior = Infragistics.Windows.Editors.InvalidValueBehavior.Default;

				// The field's own InvalidValueBehavior is consulted only when its editor-property
				// flag is set. A field-level value of Default still falls through to the settings
				// chain.
				if ( this.GetIsEditorPropSet( InvalidValueBehaviorPropFlag ) )
				{
					InvalidValueBehavior? myBehavior = this.InvalidValueBehavior;
					if ( myBehavior.HasValue && myBehavior.Value != Infragistics.Windows.Editors.InvalidValueBehavior.Default )
						return myBehavior.Value;
				}

				if ( null != this._settings )
                    behavior = this._settings.InvalidValueBehavior;

                if (behavior != Infragistics.Windows.Editors.InvalidValueBehavior.Default)
                    return behavior;

                FieldLayout layout = this.Owner;

                if (null != layout)
                {
                    if (layout.HasFieldSettings)
                    {
                        behavior = layout.FieldSettings.InvalidValueBehavior;
                        if (behavior != Infragistics.Windows.Editors.InvalidValueBehavior.Default)
                            return behavior;
                    }

                    DataPresenterBase dp = layout.DataPresenter;

                    if (null != dp && dp.HasFieldSettings)
                    {
                        behavior = dp.FieldSettings.InvalidValueBehavior;
                        if (behavior != Infragistics.Windows.Editors.InvalidValueBehavior.Default)
                            return behavior;
                    }
                }

                return Infragistics.Windows.Editors.InvalidValueBehavior.Default;
            }
        }

            #endregion //InvalidValueBehaviorResolved

            #region IsEnabled

        /// <summary>
        /// Gets or sets a value indicating whether the elements representing the field is enabled.
        /// </summary>
        /// <value>
        /// true if the elements representing the field are enabled; otherwise, false. The default is true.
        /// </value>
        /// <seealso cref="IsEnabledProperty"/>
        [Bindable( true )]
        public bool IsEnabled
        {
            get
            {
                return (bool)this.GetValue( Field.IsEnabledProperty );
            }
            set
            {
                this.SetValue( Field.IsEnabledProperty, value );
            }
        }

            #endregion //IsEnabled

            #region IsEnabledInAddRecord

        /// <summary>
        /// Gets or sets a value indicating whether the cells in the <see cref="AddRecordPresenter"/> representing the field is enabled.
        /// </summary>
        /// <value>
        /// true if the cells within the <see cref="AddRecordPresenter"/> representing the field are enabled; otherwise, false. The default is true.
        /// </value>
        /// <seealso cref="IsEnabledInAddRecordProperty"/>
        /// <seealso cref="FieldLayout.AllowAddNewResolved"/>
        [Bindable( true )]
        public bool IsEnabledInAddRecord
        {
            get
            {
                return (bool)this.GetValue( Field.IsEnabledInAddRecordProperty );
            }
            set
            {
                this.SetValue( Field.IsEnabledInAddRecordProperty, value );
            }
        }

            #endregion //IsEnabledInAddRecord

            #region IsExpandable

        /// <summary>
        /// Returns or sets a flag indicating whether value obtained from a list based datasource should be displayed using an expandable object.
        /// </summary>
        /// <seealso cref="FieldSettings.IsExpandable"/>
        /// <seealso cref="IsExpandableProperty"/>
        [Bindable( true )]
        [TypeConverter( typeof( System.Windows.NullableBoolConverter ) )]
        public bool? IsExpandable
        {
            get
            {
                return (bool?)this.GetValue( IsExpandableProperty );
            }
            set
            {
                this.SetValue( IsExpandableProperty, value );
            }
        }

		#region ShouldSerializeIsExpandable

		/// <summary>
		/// Used by the designer to determine whether the value should be persisted.
		/// </summary>
		/// <returns>True if the value is not null</returns>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public bool ShouldSerializeIsExpandable()
		{
            // Only an explicit true or false is persisted. Null means the value is left to
            // resolution.
            return this.IsExpandable != null;
		}

		#endregion //ShouldSerializeIsExpandable
    
		#region ResetIsExpandable

		/// <summary>
		/// Used by the designer to reset the value of the property.
		/// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
		public void ResetIsExpandable()
		{
			this.ClearValue( Field.IsExpandableProperty );
		}

		#endregion //ResetIsExpandable

			#endregion //IsExpandable	

            #region IsExpandableResolved

        /// <summary>
        /// Gets a value indicating whether value obtained from a list based datasource should be displayed using an expandable object.
        /// </summary>
        /// <seealso cref="Field.IsExpandable"/>
        /// <seealso cref="FieldSettings.IsExpandable"/>
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        [Browsable( false )]
        [Bindable( true )]
        [ReadOnly(true)]
        public bool IsExpandableResolved
        {
            get
            {
                // A cached explicit value wins. Otherwise a value is expandable only when
                // enumerables are expanded by default and this field is expandable by default.
                if ( this._cachedIsExpandable.HasValue )
                    return this._cachedIsExpandable.Value;
				else
				{
				    return this.ExpandEnumerablesByDefault && this._isExpandableByDefault;
				}
            }
        }

            #endregion //IsExpandableResolved

            #region IsGroupBy

		/// <summary>
		/// Returns true if the records are grouped by this field.
		/// </summary>
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        [Browsable( false )]
        [Bindable( true )]
        [ReadOnly(true)]
        public bool IsGroupBy
        {
            get { return this._isGroupBy; }
        }

            #endregion //IsGroupBy

            #region IsPlaceholderForTreeView

        /// <summary>
        /// Indicates whether the Field represents all the template fields of the TreeView
        /// </summary>
        public virtual bool IsPlaceholderForTreeView
        {
            get { return false; }
        }

            #endregion //IsPlaceholderForTreeView	

			#region IsPrimary

		/// <summary>
		/// Returns or sets a flag indicating whether the corresponding field corresponds to
		/// the primary label for a record.
		/// </summary>
        /// <seealso cref="FieldLayout.PrimaryField"/>
        [Bindable( true )]
        public bool IsPrimary
		{
			get 
            {
                FieldLayout fl = this._owner;

                // When the field belongs to a layout, the answer comes from the layout's
                // PrimaryField and _isPrimary is ignored. _isPrimary decides only while the field
                // is unowned, and it is what ShouldSerializeIsPrimary persists.
                return null != fl
                    ? this == fl.PrimaryField
                    : this._isPrimary;
            }
			set 
            {
                this._isPrimary = value;
                // The resolved cell content alignment depends on whether the field is primary, so
                // its cached value is dropped on every set.
                this._cachedCellContentAlignmentResolved = null;

                FieldLayout fl = this._owner;

                if ( null != fl )
                {
                    if (value)
					{
						// Only a field that is in the layout's Fields or FieldItems can become the
						// layout's primary field. Otherwise an ArgumentException is thrown.
						if ( false == fl.Fields.Contains( this ) &&
							false == fl.FieldItems.Contains( this ) )
							throw new ArgumentException( DataPresenterBase.GetString( "LE_ArgumentException_15" ) );

						fl.PrimaryField = this;
					}
					else
					{
						// if the primary field was this field, set
						// it to null
						if ( this == fl.PrimaryField )
							fl.PrimaryField = null;
					}
				}
			}
        }

		#region ShouldSerializeIsPrimary
		
		/// <summary>
		/// Used by the designer to determine whether the value should be persisted.
		/// </summary>
		/// <returns>True if the field was set as primary</returns>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public bool ShouldSerializeIsPrimary()
		{
			// This persists the locally stored flag, not the layout-derived value that the getter
			// returns.
			return this._isPrimary;
		}
		#endregion //ShouldSerializeIsPrimary

		#region ResetIsPrimaryField
		/// <summary>
		/// Used by the designer to reset the value of the property.
		/// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
		public void ResetIsPrimaryField()
		{
			// Setting false through the property also clears the layout's PrimaryField when this
			// field holds it.
			this.IsPrimary = false;
		}
		#endregion //ResetIsPrimaryField

			#endregion //IsPrimary
	
			#region IsReadOnly

		private static void OnIsReadOnlyChanged( DependencyObject target, DependencyPropertyChangedEventArgs e )
		{
			OnEditorPropChangedCallback( target as Field, EditorPropId.IsReadOnly, e.NewValue );
		}

		/// <summary>
		/// Returns or sets a flag that determines whether the editor is read-only.
		/// </summary>
		/// <value>
        /// A flag that determines whether the  editor is read-only.
		/// </value>
        /// <seealso cref="IsReadOnlyProperty"/>
        [TypeConverter( typeof( System.Windows.NullableBoolConverter ) )]
        public bool? IsReadOnly
		{
			get
			{
                return (bool?)this.GetValue( Field.IsReadOnlyProperty );
			}
			set
			{
                this.SetValue( Field.IsReadOnlyProperty, value );
			}
		}

			#endregion //IsReadOnly	
    
			#region IsScrollTipField

		/// <summary>
		/// Returns or sets a flag indicating whether the corresponding field corresponds to
		/// the label that's shown while scrolling a record list.
		/// </summary>
        /// <seealso cref="FieldLayout.ScrollTipField"/>
        [Bindable( true )]
        public bool IsScrollTipField
		{
			get 
            {
                FieldLayout fl = this._owner;

                // This follows the same rule as IsPrimary. Once owned, the layout's ScrollTipField
                // decides, and _isScrollTip matters only while unowned and for serialization.
                return null != fl
                    ? this == fl.ScrollTipField
                    : this._isScrollTip;
            }
			set 
            {
                this._isScrollTip = value;

                FieldLayout fl = this._owner;

                if ( null != fl )
                {
                    if (value)
					{
						// Only a member of the layout's Fields or FieldItems can be made the
						// scroll tip field. Otherwise an ArgumentException is thrown.
						if ( false == fl.Fields.Contains( this ) &&
							false == fl.FieldItems.Contains( this ) )
							throw new ArgumentException( DataPresenterBase.GetString( "LE_ArgumentException_16" ) );

						fl.ScrollTipField = this;
					}
					else
					{
						// if the ScrollTip field was this field, set
						// it to null
						if ( this == fl.ScrollTipField )
							fl.ScrollTipField = null;
					}
				}
			}
        }
    
		#region ShouldSerializeIsScrollTipField
		
		/// <summary>
		/// Used by the designer to determine whether the value should be persisted.
		/// </summary>
		/// <returns>True if the field was set as the scroll tip field</returns>
		[EditorBrowsable( EditorBrowsableState.Never )]
		public bool ShouldSerializeIsScrollTipField()
		{
			return this._isScrollTip;
		}
		#endregion //ShouldSerializeIsScrollTipField

		#region ResetIsScrollTipFieldField
		/// <summary>
		/// Used by the designer to reset the value of the property.
		/// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
		public void ResetIsScrollTipFieldField()
		{
			// Setting false through the property also clears the layout's ScrollTipField when this
			// field holds it.
			this.IsScrollTipField = false;
		}
		#endregion //ResetIsScrollTipFieldField

			#endregion //IsScrollTipField

			#region IsSelected

		private static object OnCoerceIsSelected( DependencyObject target, object value )
		{
			Field field = target as Field;

			// A value that is not a bool, or a target that is not a Field, coerces to false.
			if (null != field &&
				value is bool )
			{
				// If the requested state already matches, the stored flag is returned without
				// going through the data presenter's selection logic.
				if ( field._selected == (bool)value )
					return field._selected;

				// A field with no owning layout has no selection host, so the requested value is
				// accepted as is.
				if (null == field.Owner)
					return value;

                DataPresenterBase dp = field.Owner.DataPresenter;

                if (null != dp)
                {
                    bool singleSelect = true;

                    SelectionStrategyBase strategy = field.Owner.GetSelectionStrategyForItem(field);

                    if (null != strategy)
                        singleSelect = strategy.IsSingleSelect;

                    // The data presenter decides the real outcome. It may refuse the change or
                    // apply single-select rules, and the coerced result is whatever _selected
                    // holds afterwards, not the requested value.
                    bool ret = dp.InternalSelectItem(field, singleSelect, (bool)value);

                    if (ret)
                    {
                        // if only a single selection exists, set
                        // it as the pivot item
                        if (dp.SelectedItems.Fields.Count == 1)
                            ((ISelectionHost)dp).SetPivotItem(field, false);
                    }

                    // If the owner has no data presenter, execution falls through to return false.
                    // A selection request on such a field therefore always coerces to false.
                    return field._selected;
                }
                
			}
			
			return false;
		}

		/// <summary>
		/// Gets or sets a value indicating whether a <b>Field</b> is selected.
		/// </summary>
		/// <value>
		/// A boolean value indicating whether the <b>Field</b> is selected. The default is false.
		/// </value>
		/// <seealso cref="IsSelectedProperty"/>
		/// <seealso cref="DataPresenterBase.SelectedItems"/>
		[Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[Bindable( true )]
		public bool IsSelected
		{
			get
			{
				// This reads the flag maintained by the selection logic, not the dependency
				// property, so it reflects what was actually applied.
				return this._selected;
			}
			set
			{
                // KnownBoxes supplies a shared boxed bool. The value then passes through
                // OnCoerceIsSelected, which can turn the request down.
                this.SetValue( Field.IsSelectedProperty, KnownBoxes.FromValue(value) );
			}
		}

			#endregion //IsSelected

			#region IsTabStop

		/// <summary>
		/// Returns or sets a flag indictaing whether the editor represented by this field can receive focus via the tab key.
		/// </summary>
		/// <value>
		/// True if the association editor can receive focus via the or the tab key, false if it's skipped. The default is true.
		/// </value>
		/// <seealso cref="IsTabStopProperty"/>
        [Bindable( true )]
        public bool IsTabStop
		{
			get
			{
                return (bool)this.GetValue( Field.IsTabStopProperty );
			}
			set
			{
                this.SetValue( Field.IsTabStopProperty, value );
			}
		}

			#endregion //IsTabStop

            #region IsTabStopInAddRecord

        /// <summary>
        /// Returns or sets a flag indictaing whether the editor in the <see cref="AddRecordPresenter"/> represented by this field can receive focus via the tab key.
        /// </summary>
        /// <value>
        /// True if the association editor in the <see cref="AddRecordPresenter"/> can receive focus via the or the tab key, false if it's skipped. The default is true.
        /// </value>
        /// <seealso cref="IsTabStopInAddRecordProperty"/>
        /// <seealso cref="FieldLayout.AllowAddNewResolved"/>
        [Bindable( true )]
        public bool IsTabStopInAddRecord
        {
            get
            {
                return (bool)this.GetValue( Field.IsTabStopInAddRecordProperty );
            }
            set
            {
                this.SetValue( Field.IsTabStopInAddRecordProperty, value );
            }
        }

            #endregion //IsTabStopInAddRecord

		#region IsTreeField

		private static void OnIsTreeFieldChanged( DependencyObject target, DependencyPropertyChangedEventArgs e )
		{
			Field field = target as Field;

			// The callback mirrors the property into a field so that the IsTreeField getter reads
			// it without a dependency-property lookup.
			field._cachedIsTreeField = (bool)e.NewValue;

			// Once the flag has been set, remember that it was ever set.
			if ( field._cachedIsTreeField )
				field._wasEverTreeField = true;
		}
		/// <summary>
		/// Returns a flag indicating whether the corresponding field is a tree field.
		/// </summary>
		public bool IsTreeField
		{
			get
			{
				return this._cachedIsTreeField;
			}
			internal set
			{
				// The property is set through its read-only key, and OnIsTreeFieldChanged updates
				// the cached flag that the getter returns.
				this.SetValue( Field.IsTreeFieldPropertyKey, KnownBoxes.FromValue( value ) );
			}
		}

		#endregion //IsTreeField

            #region IsUnbound

		/// <summary>
		/// Obsolete. Always returns false; use BindingType instead.
		/// </summary>
        [Bindable( true )]
        [ReadOnly( true )]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Use BindingType instead", false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual bool IsUnbound
		{
            get { return false; }
		}

            #endregion //IsUnbound	
    
			#region LabelClickActionResolved

		/// <summary>
		/// Returns the resolved label click action for the field.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// This property will examine the <see cref="FieldSettings"/> object associated with the
		/// field for a value. If one is not found there, the default provided by the <see cref="FieldLayout"/> is used.
		/// Sorting actions resolve to Nothing when sorting is not allowed.
		/// </para>
		/// </remarks>
        /// <seealso cref="FieldSettings.SortComparer"/>
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        [Browsable( false )]
        [Bindable( true )]
        [ReadOnly(true)]
        public LabelClickAction LabelClickActionResolved
		{
			get
			{
				LabelClickAction labelClickAction = LabelClickAction.Default;

				// first check this instance
				if ( null != this._settings )
					labelClickAction = this._settings.LabelClickAction;

				// The layout's default is consulted only when the field's settings leave the
				// action at Default or the field has no settings.
				if ( labelClickAction == LabelClickAction.Default && null != this._owner)
					labelClickAction = this._owner.GetDefaultLabelClickAction(this);

				if (labelClickAction == LabelClickAction.Default)
				{
					// Only default to sorting if a sort comparer was supplied
					// or the data type implements IComparable
					if (null == this._settings || null == this._settings.SortComparer)
					{
						// Without a SortComparer in the field's own settings, sorting is offered
						// only for data types that implement IComparable. Type.IsAssignableFrom
						// returns false for a null type, so an unknown data type also resolves to
						// Nothing.
						if (!typeof(IComparable).IsAssignableFrom(this._cachedDataTypeUnderlying))
							labelClickAction = LabelClickAction.Nothing;
					}
				}

				// This is reached only when nothing specified an action and the comparable check
				// did not rule out sorting.
				if (labelClickAction == LabelClickAction.Default)
					labelClickAction = LabelClickAction.SortByMultipleFields;


				// Any sort-related action is downgraded to Nothing when sorting is not allowed for
				// the field, even if it was set explicitly. Non-sorting actions pass through
				// unchanged.
				switch ( labelClickAction )
				{
					case LabelClickAction.SortByOneFieldOnly:
					case LabelClickAction.SortByMultipleFields:
					case LabelClickAction.SortByOneFieldOnlyTriState:
					case LabelClickAction.SortByMultipleFieldsTriState:
						if ( !this.AllowSortingResolved )
							labelClickAction = LabelClickAction.Nothing;
						
						break;
					default:
						break;
				}

				return labelClickAction;
			}
		}

			#endregion //LabelClickActionResolved

			#region MergedCellEvaluationCriteria
			
		/// <summary>
		/// Returns or sets the criteria used when evaluating whether cells of the field (column) are merged.
		/// </summary>
		///<seealso cref="MergedCellEvaluator"/>
		///<seealso cref="MergedCellMode"/>
		///<seealso cref="FieldSettings.MergedCellEvaluationCriteria"/>
        [Bindable( true )]
        public MergedCellEvaluationCriteria MergedCellEvaluationCriteria
		{
			get
			{
                // This property is stored on the field under the FieldSettings dependency
                // property, not under one declared by Field.
                return (MergedCellEvaluationCriteria)this.GetValue( FieldSettings.MergedCellEvaluationCriteriaProperty );
			}
			set
			{
                this.SetValue( FieldSettings.MergedCellEvaluationCriteriaProperty, value );
			}
		}

			#endregion //MergedCellEvaluationCriteria

			#region MergedCellEvaluator
			
		/// <summary>
		/// Returns or sets the <see cref="IMergedCellEvaluator"/> instance used to evaluate the merged cells for the current field (column).
		/// </summary>
		///<remarks>
		/// <para class="body">The MergedCellEvaluator property specifies the <see cref="IMergedCellEvaluator"/> object that determines how the two
		/// values will be compared.</para>
		/// </remarks>
		///<seealso cref="MergedCellEvaluationCriteria"/>
		///<seealso cref="MergedCellMode"/>
        [Bindable( true )]
        public IMergedCellEvaluator MergedCellEvaluator
		{
			get
			{
                // This property is stored on the field under the FieldSettings dependency
                // property.
                return (IMergedCellEvaluator)this.GetValue( FieldSettings.MergedCellEvaluatorProperty );
			}
			set
			{
                this.SetValue( FieldSettings.MergedCellEvaluatorProperty, value );
			}
		}

			#endregion //MergedCellEvaluator

			#region MergedCellMode
			
		/// <summary>
		/// Returns or sets a value that indicates how <see cref="Infragistics.Windows.DataPresenter.MergedCell">MergedCells</see> will be 
		/// generated for this Field (column).
		/// </summary>
		///<seealso cref="MergedCellEvaluationCriteria"/>
		///<seealso cref="MergedCellEvaluator"/>
		///<seealso cref="FieldSettings.MergedCellMode"/>
        [Bindable( true )]
        public MergedCellMode MergedCellMode
		{
			get
			{
                // This property is stored on the field under the FieldSettings dependency
                // property. Resolution against other levels happens through
                // MergedCellModeResolved.
                return (MergedCellMode)this.GetValue( FieldSettings.MergedCellModeProperty );
			}
			set
			{
                this.SetValue( FieldSettings.MergedCellModeProperty, value );
			}
		}

			#endregion //MergedCellMode

			#region MergedCellPresenterStyle

		private static void OnMergedCellPresenterStyleChanged( DependencyObject target, DependencyPropertyChangedEventArgs e )
		{
			Field field = target as Field;

			// The style is mirrored into a field so that the getter avoids GetValue. The getter
			// and this callback must stay in step.
			field._cachedMergedCellPresenterStyle = e.NewValue as Style;

            // Anything derived from the resolved style is notified after the cache has been
            // updated.
            ProcessResolvedFieldPropertyChanged(field, e);
		}


		/// <summary>
		/// Returns or sets the style to apply to the <see cref="CellValuePresenter"/> for cells that are part of a <see cref="MergedCell"/>
		/// </summary>
		/// <seealso cref="MergedCellPresenterStyleProperty"/>
		/// <seealso cref="Infragistics.Windows.DataPresenter.CellValuePresenter"/>
		/// <seealso cref="Infragistics.Windows.DataPresenter.FieldLayout"/>
        [Bindable( true )]
        public Style MergedCellPresenterStyle
		{
			get
			{
				return this._cachedMergedCellPresenterStyle;
			}
			set
			{
				this.SetValue( Field.MergedCellPresenterStyleProperty, value );
			}
		}

			#endregion //MergedCellPresenterStyle

			#region NonSpecificNotificationBehaviorResolved

		/// <summary>
		/// Gets the behavior to use when a change notification is received from a data item that does not
		/// identify the specific record affected.
		/// </summary>
		/// <remarks>
		/// <para class="body">The <see cref="FieldSettings"/> of the field are checked first, followed by those of the
		/// <see cref="FieldLayout"/> and then those of the <see cref="DataPresenterBase"/>. If none of these specify a value,
		/// RefreshValue is returned. The result is cached.</para>
		/// </remarks>
		/// <seealso cref="FieldSettings.NonSpecificNotificationBehavior"/>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[ReadOnly(true)]
		public NonSpecificNotificationBehavior NonSpecificNotificationBehaviorResolved
		{
			get
			{
				// Default doubles as the "not yet resolved" marker. The internal resolver never
				// returns Default because it falls back to RefreshValue, so after the first read
				// this getter does not resolve again.
				if ( this._cachedNonSpecificNotificationBehavior == NonSpecificNotificationBehavior.Default )
					this._cachedNonSpecificNotificationBehavior = this.GetNonSpecificNotificationBehaviorResolvedInternal( );

				return this._cachedNonSpecificNotificationBehavior;
			}
		}

		private NonSpecificNotificationBehavior GetNonSpecificNotificationBehaviorResolvedInternal( )
		{
			NonSpecificNotificationBehavior behavior = NonSpecificNotificationBehavior.Default;

			if ( null != this._settings )
				behavior = this._settings.NonSpecificNotificationBehavior;

			if ( behavior == NonSpecificNotificationBehavior.Default && null != this._owner )
			{
				if ( this._owner.HasFieldSettings )
					behavior = this._owner.FieldSettings.NonSpecificNotificationBehavior;

				if ( behavior == NonSpecificNotificationBehavior.Default )
				{
					DataPresenterBase dp = this._owner.DataPresenter;
					if ( null != dp && dp.HasFieldSettings )
						behavior = dp.FieldSettings.NonSpecificNotificationBehavior;
				}
			}

			// This is the final fallback when the field, the layout and the data presenter all
			// leave the behavior at Default. It is also what keeps the cached value from ever
			// being Default.
			if ( behavior == NonSpecificNotificationBehavior.Default )
				behavior = NonSpecificNotificationBehavior.RefreshValue;

			return behavior;
		}

			#endregion //NonSpecificNotificationBehaviorResolved

			#region OverallCellPosition

		/// <summary>
		/// Returns the <see cref="FieldPosition"/> of the field (column).
		/// </summary>
		/// <remarks>
        /// <para class="body">
        /// If the field is mapped to a tree field, the position of that field is returned.
        /// </para>
		/// </remarks>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [ReadOnly(true)]
        public FieldPosition? OverallCellPosition
		{
			get 
			{ 
				// A field mapped to a tree field reports that field's position instead of its own.
				if ( this.IsFieldMapped )
					return this._mappedTreeField.OverallCellPosition;
				else
					return this._cellOverallPosition;
			}
		}

			#endregion //OverallCellPosition

			#region Owner

        /// <summary>
        /// Returns the containing <see cref="FieldLayout"/>.
        /// </summary>
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        [Browsable( false )]
        public override FieldLayout Owner
		{
			get 
			{ 
				return this._owner; 
			}
		}

			#endregion //Owner	

			#region Settings

		/// <summary>
		/// Returns the <see cref="FieldSettings"/> object associated with the field.
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// If the field does not already have a <see cref="FieldSettings"/> object 
		/// associated with it, one will be created unless the owning data presenter is in design mode.
		/// </para>
		/// </remarks>
		/// <seealso cref="FieldSettings"/>
		/// <seealso cref="SettingsIfAllocated"/>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Visible )]
		public FieldSettings Settings
		{
			get
			{
                if ( null == this._settings )
                {
                    // The settings object is created on demand except while the owning data
                    // presenter is in design mode. In that case this getter can return null, so
                    // callers that must not allocate use SettingsIfAllocated.
                    if (null == this._owner ||
                        null == this._owner.DataPresenter ||
                        false == DesignerProperties.GetIsInDesignMode(this._owner.DataPresenter))
                    {
                        this._settings = new FieldSettings();
                        // OnNewSettings runs right after creation so that a lazily created
                        // instance is wired up in the same way as one assigned through the setter.
                        this.OnNewSettings();
                    }
                }

				return this._settings; 
			}
			set
			{
				if (value != this._settings)
				{
					// The handler is detached from the outgoing settings so that its later changes
					// no longer reach this field.
					if (null != this._settings)
						this._settings.PropertyChanged -= new PropertyChangedEventHandler(this.OnSettingsPropertyChanged);

					this._settings = value;

					if (null != this._settings)
						this.OnNewSettings();

					// The resolved edit-as type can come from the settings, so both cached forms
					// are cleared whenever the settings object is replaced, including when it is
					// replaced with null.
					this._cachedEditAsTypeResolved			= null;
					this._cachedEditAsTypeResolvedUnderlying = null;

                    // Filter-related caches can also depend on the settings, so they are dirtied
                    // on replacement too.
                    this.DirtyRecordFilterRelatedCache(true);
				}
			}
		}

		internal FieldSettings SettingsIfAllocated
		{
			get { return this._settings; }
		}

        /// <summary>
        /// Used by the designer to determine whether the value should be persisted.
        /// </summary>
        /// <returns>True if the value is not null</returns>
        public bool ShouldSerializeSettings()
		{
            // Settings are persisted only when an instance exists and reports something worth
            // serializing. An allocated but untouched instance is not written out.
            return this._settings != null &&
                this._settings.ShouldSerialize();
        }

        /// <summary>
        /// Used by the designer to reset the value of the property.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        public void ResetSettings()
        {
            // Assigning null goes through the setter, so the old handler is detached and the
            // caches are cleared. The next read of Settings may allocate a fresh instance.
            this.Settings = null;
        }


			#endregion //Settings

			#region SortComparerResolved

		/// <summary>
		/// Gets the <see cref="IComparer"/> object for the field.
		/// </summary>
        /// <value>The object that determines sort order for records displayed on the UI.</value>
		/// <remarks>
        /// <para class="body">
        /// If <see cref="FieldSettings.SortComparer"/> has not been set:
        /// <ol>
        /// <li>if the associated field has <see cref="FieldLayout.FieldSettings"/> that's not null and it contains a non-null <see cref="FieldSettings.SortComparer"/> then that comparer is returned.</li>
        /// <li>next the root <see cref="DataPresenterBase.FieldSettings"/> objects <see cref="FieldSettings.SortComparer"/> is checked and
        /// if not null that's returned.</li>
        /// </ol>
        /// If none of the above have been set, null is returned an the <b>DataPresenterBase</b> uses its own internal algorithm to
        /// compare values found on records.
		/// </para>
		/// </remarks>
        /// <seealso cref="FieldSettings.SortComparer"/>
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        [Browsable( false )]
        [ReadOnly(true)]
        public IComparer SortComparerResolved
		{
			get
			{
				IComparer comparer = null;
				// The lookup order is field, layout, then data presenter. A null result leaves the
				// comparison to the data presenter.
				if (null != this._settings)
					comparer = this._settings.SortComparer;
				if (null != comparer)
					return comparer;

				FieldLayout layout = this.Owner;
				if (layout != null)
				{
					if (layout.HasFieldSettings)
					{
						comparer = layout.FieldSettings.SortComparer;
						if (null != comparer)
							return comparer;
					}
					DataPresenterBase dp = layout.DataPresenter;
					if (dp != null && dp.HasFieldSettings)
					{
						comparer = dp.FieldSettings.SortComparer;
						if (null != comparer)
							return comparer;
					}
				}
				
				return null;
			}
		}

			#endregion //SortComparerResolved
	
            #region SortComparisonTypeResolved

        /// <summary>
        /// Returns the resolved setting for how values on <see cref="Record"/> objects are considered when comparing them as part of a sorting operation.
        /// </summary>
        /// <value>
        /// A value indicating how values on <see cref="Record"/> objects are considered when comparing them as part of a sorting operation.
        /// </value>
        /// <remarks>
        /// <para class="body">
        /// If <see cref="FieldSettings.SortComparisonType"/> is not set to something other than Default the corresponding 
        /// value in the FieldSettings instance associated with the <see cref="FieldLayout"/> will be checked followed by the
        /// FieldSettings instance associated with the <see cref="DataPresenterBase"/>.
        /// If none of these have a value specified then the default of CaseSensitive will be returned.
        /// </para>
        /// </remarks>
        /// <seealso cref="FieldSettings.SortComparisonType"/>
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        [Browsable( false )]
        [Bindable( true )]
        [ReadOnly(true)]
        public FieldSortComparisonType SortComparisonTypeResolved
        {
            get
            {
                FieldSortComparisonType type = FieldSortComparisonType.Default;

                if (null != this._settings)
                    type = this._settings.SortComparisonType;

                if (type != FieldSortComparisonType.Default)
                    return type;

                if (null != this._owner)
                {
                    if (this._owner.HasFieldSettings)
                    {
                        type = this._owner.FieldSettings.SortComparisonType;
                        if (type != FieldSortComparisonType.Default)
                            return type;
                    }

                    DataPresenterBase dp = this._owner.DataPresenter;
                    if (null != dp && dp.HasFieldSettings)
                    {
                        type = dp.FieldSettings.SortComparisonType;
                        if (type != FieldSortComparisonType.Default)
                            return type;
                    }
                }

                // The sort fallback is CaseSensitive. FilterStringComparisonTypeResolved falls
                // back to CaseInsensitive.
                return FieldSortComparisonType.CaseSensitive;
            }
        }

            #endregion //SortComparisonTypeResolved	

			#region SortStatus

		private static void OnSortStatusChanged( DependencyObject target, DependencyPropertyChangedEventArgs e )
		{
			Field field = target as Field;

            field._cachedSortStatus = (SortStatus)e.NewValue;

            if ( null != field._owner )
            {
                // if sorting is being added or removed and we are initialized
                // and the initial list has been loaded then dirty the merged
                // cell field cache
                if (field._cachedSortStatus == SortStatus.NotSorted ||
                    (SortStatus)e.OldValue == SortStatus.NotSorted)
                {
                    // Once the layout is initialized and the first records are loaded, the cache
                    // is dirtied only for fields whose merged cells depend on sorting. Before that
                    // point it is dirtied unconditionally.
                    if ( field._owner.IsInitialized && field._owner.IsInitialRecordLoaded)
                    {
                        if (MergedCellMode.OnlyWhenSorted == field.MergedCellModeResolved)
                        {
                            field._owner.Fields.DirtyMergedCellFieldCache();

						    // The version is bumped so that anything keyed to this field's version
						    // re-evaluates merged cells after the sort change.
						    field.BumpVersion();
                        }
                    }
                    else
                        field._owner.Fields.DirtyMergedCellFieldCache();
                }
            }
		}

		/// <summary>
		/// Gets the <see cref="Controls.SortStatus"/> for the field (column).
		/// </summary>
		[Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[Bindable( true )]
		[ReadOnly(true)]
		public SortStatus SortStatus
		{
			get
			{
                return this._cachedSortStatus;
			}
			internal set
			{
                // The property is set through its read-only key, and OnSortStatusChanged refreshes
                // _cachedSortStatus before any merged-cell work.
                this.SetValue( Field.SortStatusPropertyKey, value );
			}
		}

			#endregion //SortStatus

            #region SortStatusGroupBy

        private static void OnSortStatusGroupByChanged( DependencyObject target, DependencyPropertyChangedEventArgs e )
        {
            Field field = target as Field;
            // This keeps the getter in step with the read-only dependency property without a
            // GetValue call.
            field._cachedSortStatusGroupBy = (SortStatus)e.NewValue;
        }

        /// <summary>
        /// Gets the <see cref="Controls.SortStatus"/> for group-bys for the field (column).
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Bindable(true)]
        [ReadOnly(true)]
        public SortStatus SortStatusGroupBy
        {
            get
            {
                return this._cachedSortStatusGroupBy;
            }
            internal set
            {
                this.SetValue(Field.SortStatusGroupByPropertyKey, value);
            }
        }

            #endregion //SortStatusGroupBy
    
            #region SummaryStringFormats

        private static void OnSummaryStringFormatsChanged( DependencyObject target, DependencyPropertyChangedEventArgs e )
		{
			Field field = target as Field;
			// Dropping this cache forces the formats to be parsed again from the new string on
			// next use.
			field._cachedSummaryStringFormats = null;
		}

		/// <summary>
		/// Returns or sets a string containing one or more formats to use when evaluating and displaying summaries
		/// </summary>
        /// <seealso cref="SummaryStringFormatsProperty"/>
        [Bindable( true )]
        public string SummaryStringFormats
		{
			get
			{
                return (string)this.GetValue( Field.SummaryStringFormatsProperty );
			}
			set
			{
                this.SetValue( Field.SummaryStringFormatsProperty, value );
			}
		}

		private static bool ValidateSummaryStringFormats( Object objVal )
		{
			string val = (string)objVal;
			string error = null;

			// A null, empty or whitespace-only string is always accepted.
			if ( string.IsNullOrWhiteSpace( val ) == false )
			{
				if ( !SummaryStringFormatsParser.IsValid( val, out error ) )
				{
					// When the parser supplies an error message it is raised directly. Returning
					// false with no message leaves WPF to reject the value with its own
					// ArgumentException.
					if ( string.IsNullOrEmpty( error ) == false )
						throw new ArgumentException( error );

					return false;
				}
			}

			return true;
		}

			#endregion //SummaryStringFormats
		#endregion //Public properties
	}
}
