/*
 * Keeps a Field's editor-related settings in step with its cell editors, validates filter-cell
 * input, and tracks sizing and grid placement for the field. Each editor property has an
 * EditorPropId whose value is a bit position in two long masks: _editorPropsChangedBits, set by
 * OnEditorPropChangedCallback when a property changes, and _editorPropsSetBits, set when that
 * property holds a non-null value. SynchronizeEditorProperty reads both masks to copy values onto
 * an editor or clear them from it, and IsFieldEquatable compares the set bits limited to
 * _EquatabilityPropsBitMask. The nested FieldResizeInfo holds label and cell sizes and raises
 * change notifications through the owning FieldItem.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.ComponentModel;
using System.Collections;
using System.Windows.Controls;
using System.Globalization;
using Infragistics.Windows.Controls;
using Infragistics.Collections;
using CoreUtilities = Infragistics.CoreUtilities;
using Infragistics.Windows.Editors;
using Infragistics.Windows.Selection;
using Infragistics.Windows.DataSources;
using System.Windows.Markup;

namespace Infragistics.Windows.DataPresenter
{
public partial class Field : FieldItem, ISelectableItem
{
	#region Internal Methods

    #region SynchronizeEditorProperty

    /// <summary>
    /// Synchronizes the changed editor related properties of the <see cref="Field"/> with the specified <see cref="ValueEditor"/>.
    /// </summary>
    /// <param name="propertyName">The name of the property</param>
    /// <param name="editor">The editor whose properties are updated</param>
    /// <param name="isInFilterCell">True if the editor is used in a filter cell</param>
    /// <seealso cref="HorizontalContentAlignmentProperty"/>
    protected internal virtual void SynchronizeEditorProperty(string propertyName, ValueEditor editor, bool isInFilterCell )
	{
        // Handled before the early return below, so it runs even when nothing changed. A field
        // that has been a tree field and has no HorizontalContentAlignment of its own is cleared
        // through ClearEditorProperty, which sets Stretch while the field is still a tree field
        // and clears the value otherwise.
        if (this._wasEverTreeField && (this._editorPropsSetBits & (1L << (int)Field.EditorPropId.HorizontalContentAlignment)) == (long)0)
			this.ClearEditorProperty(editor, (int)Field.EditorPropId.HorizontalContentAlignment);

		// if nothing changed then return
		if (this._editorPropsChangedBits == 0)
			return;

        // Works on a local copy, so _editorPropsChangedBits itself is not reset here.
        long clearFlags = this._editorPropsChangedBits;

        // In a filter cell, nothing is synced unless the filter operand uses the field's own
        // editor. The IsReadOnly bit (position 30) is dropped from the local copy so the filter
        // editor's read-only state is left alone.
        if (isInFilterCell)
        {
            // in the filter cell's editor we only synchronize properties when the 
            // editor will be the data editor
            if (this.FilterOperandUITypeResolved != FilterOperandUIType.UseFieldEditor)
                return;

            // skip the IsReadOnly setting
            long flag = 1L << (int)EditorPropId.IsReadOnly;
            if (this.GetIsEditorPropChanged(flag) )
                clearFlags &= ~flag;
        }

		// clear the flags as we loop thru
        int iPropId = 0;
		// Walks bit positions upward from 0 and clears each changed bit as it is handled, so the
		// loop stops after the highest changed bit. For example, with changed bits 0b1010, ids 1
		// and 3 are synced and the loop ends with iPropId at 4.
		while (clearFlags != 0)
		{
			// get the next flag
            long nextFlag = 1L << iPropId;

			// if it changed..
			if (this.GetIsPropSet(clearFlags, nextFlag) )
			{
				// .. clear it
				clearFlags &= ~nextFlag;

				// ..and if it was set locally..
				if (this.GetIsEditorPropSet(nextFlag))
				{
					// ..set the property to value supplied 
					// by the field
					this.SetEditorProperty(editor, iPropId);
				}
				else
				{
					// ..otherwise clear the property to restore default value
					this.ClearEditorProperty(editor, iPropId);
				}
			}

            // iPropId is also the index into _EditorPropInfos used by SetEditorProperty and
            // ClearEditorProperty.
            iPropId++;
		}
	}

    #endregion // SynchronizeEditorProperty

	#endregion //Internal Methods	

    #region IsFilterCellEntryValid
    /// <summary>
    /// Returns true when value can be used as a filter operand for currentOperator; otherwise
    /// returns false with the reason in error. Culture and format come from the field's filter
    /// settings, so text is read the same way it will be evaluated.
    /// </summary>
    internal bool IsFilterCellEntryValid(object value, ComparisonOperator currentOperator, out Exception error)
    {
        // error stays null on every path that returns true.
        error = null;

        // no value is always acceptable
        if (GridUtilities.IsNullOrEmpty(value))
            return true;

        // Conditions, special operands and commands are accepted as they are, without any type
        // checks.
        if (value is ICondition || value is SpecialFilterOperandBase || value is ICommand)
            return true;

        string message = null;

        ValueConstraint constraint;

        CultureInfo cultureInfo = FilterConditionEvaluationContextBase.FilterValueEntryBase.GetCulture(this);

        string format = FilterConditionEvaluationContextBase.FilterValueEntryBase.GetFormat(this);

        // First checks that the value fits the operator at all; this call can set error itself.
        if (!ComparisonCondition.IsCompareValueValid(currentOperator, value, cultureInfo, format, ref error))
            return false;

        // Type checks apply only to quantitative operators, and only when no custom filter
        // evaluator is set, because a custom evaluator does its own comparing.
        if (ComparisonCondition.IsQuantitativeComparison(currentOperator) &&
            this.FilterEvaluatorResolved == null)
        {
            // The type the operand must convert to for a quantitative comparison.
            Type editAsType = FilterConditionEvaluationContextBase.GetValueTypeForQuantitativeFilterComparison(this);

            constraint = new ValueConstraint();

            // ValueConstraintFlags.All applies every constraint check, and message receives the
            // reason when validation fails.
            if (!constraint.Validate(value, editAsType, ValueConstraintFlags.All, cultureInfo, format, ref message))
            {
                // see if the text can be converted as display text so that
                // the user is not warned if the underlying value has a different format
                if (!string.IsNullOrEmpty(value as string))
                {
                    // Fallback for text: if the cached converter can parse the string as display
                    // text, the entry is accepted even though direct validation failed.
                    CellTextConverterInfo info = CellTextConverterInfo.GetCachedConverter(this);

                    if (info != null)
                    {
                        Exception ex;
                        // Only the exception matters here; the converted value is discarded.
                        info.ConvertDisplayText((string)value, out ex);

                        if (ex == null)
                            return true;
                    }
                }

                // The error carries the message produced by the constraint validation, not the
                // converter's exception.
                error = new ArgumentException(message);
                return false;
            }
        }

        return true;
    }
    #endregion //IsFilterCellEntryValid

    #region ValidateBindingSetting

    /// <summary>
    /// An UnboundField that has been given a binding must not also have a BindingPath or a
    /// non-default BindingMode; if either is set, an InvalidOperationException is thrown. A null
    /// binding, or a field that is not an UnboundField, passes without checks.
    /// </summary>
    internal void ValidateBindingSetting( System.Windows.Data.BindingBase binding )
    {
        if ( binding != null )
        {
            UnboundField f = this as UnboundField;

            if (f != null)
            {
                // BindingPath is checked first, so it is the property named in the message when
                // both are set.
                string aboutProperty = null;
                if (f.BindingPath != null)
                    aboutProperty = "BindingPath";
                else if ( false == object.Equals( f.BindingMode, UnboundField.BindingModeProperty.DefaultMetadata.DefaultValue ) )
                    aboutProperty = "BindingMode";

                if (aboutProperty != null)
                {
                    throw new InvalidOperationException(DataPresenterBase.GetString("LE_InvalidOperationException_26B", aboutProperty));                    
                }
            }
        }
    }

    #endregion //ValidateBindingSetting

	#region Private Methods

    #region CacheDataType

    /// <summary>
    /// Stores the data type and its underlying type as computed by CoreUtilities.GetUnderlyingType.
    /// </summary>
    private void CacheDataType(Type dataType)
    {
        _cachedDataType = dataType;
        _cachedDataTypeUnderlying = CoreUtilities.GetUnderlyingType(_cachedDataType);

        // Clear the cached EditAsTypeResolved values
        _cachedEditAsTypeResolved = null;
        // Clearing both EditAsTypeResolved caches makes them be computed again from the new data
        // type.
        _cachedEditAsTypeResolvedUnderlying = null;
    }

    #endregion // CacheDataType

    #region CreateDefaultDataTable

    /// <summary>
    /// Builds one sample value for each supported type, keyed by Type. Types that have no entry
    /// produce null in GetDefaultDataForType.
    /// </summary>
    private static Hashtable CreateDefaultDataTable()
    {
        Hashtable table = new Hashtable(20);

        table[typeof(DateTime)] = DateTime.MaxValue.Date;
        table[typeof(DayOfWeek)] = DayOfWeek.Wednesday;
        table[typeof(int)] = int.MaxValue;
        table[typeof(uint)] = uint.MaxValue;
        table[typeof(short)] = short.MaxValue;
        table[typeof(ushort)] = ushort.MaxValue;
        table[typeof(long)] = long.MaxValue;
        table[typeof(ulong)] = ulong.MaxValue;
        table[typeof(float)] = 9999.889f;
        table[typeof(double)] = 999999.8999999999;
        table[typeof(decimal)] = 9999999.8999999999m;
        table[typeof(byte)] = byte.MaxValue;
        table[typeof(sbyte)] = sbyte.MaxValue;
        table[typeof(string)] = "Text";
        table[typeof(Color)] = Colors.White;
        table[typeof(bool)] = false;

        return table;
    }

    #endregion //CreateDefaultDataTable

    #region GetDefaultDataForType

    /// <summary>
    /// Returns sample data for type. The static table is created on the first call. When a string
    /// is asked for on behalf of another dataType, the text of that type's sample is used. For
    /// example, type string with dataType int gives int.MaxValue.ToString(), which is "2147483647".
    /// If dataType has no entry, the lookup falls back to sampleData[type], which for string is
    /// "Text".
    /// </summary>
    internal static object GetDefaultDataForType(Type type, Type dataType)
    {
        if (sampleData == null)
            sampleData = CreateDefaultDataTable();

        object data = null;

        // when text is requested for another data type use the 
        // text of that data type's sample value
        if (dataType != null && dataType != type && type == typeof(string))
        {
            data = sampleData[dataType];

            if (data != null)
                data = data.ToString();
        }

        if (data == null)
            data = sampleData[type];

        return data;
    }

    #endregion //GetDefaultDataForType

	#region Editor Related Methods

	#region ClearEditorProperty

	/// <summary>
	/// For a tree field, HorizontalContentAlignment is set to Stretch instead of being cleared.
	/// Every other property is cleared on the editor, which brings back the editor's own value.
	/// </summary>
	private void ClearEditorProperty(ValueEditor editor, int propIndex)
	{
        if (Field.EditorPropId.HorizontalContentAlignment == (Field.EditorPropId)propIndex && this.IsTreeField)
        {
            editor.SetValue(Control.HorizontalContentAlignmentProperty, HorizontalAlignment.Stretch);
        }
        else
        {
            editor.ClearValue(_EditorPropInfos[propIndex]._editorProperty);
        }

	}

	#endregion //ClearEditorProperty	

    #region GetIsEditorPropChanged

    /// <summary>
    /// True only when every bit in flag is set in the changed mask. Callers pass a single bit,
    /// built as 1L shifted by an EditorPropId.
    /// </summary>
    private bool GetIsEditorPropChanged(long flag)
    {
        return flag == (this._editorPropsChangedBits & flag);
    }

    #endregion //GetIsEditorPropChanged

    #region GetIsEditorPropSet

    /// <summary>
    /// Same test as above, but against the mask of properties that hold a non-null value on the
    /// field.
    /// </summary>
    private bool GetIsEditorPropSet(long flag)
    {
        return flag == (this._editorPropsSetBits & flag);
    }

    #endregion //GetIsEditorPropSet

    #region SetEditorProperty

    /// <summary>
    /// Copies the field's value of the mapped field property onto the matching editor property,
    /// looking up the pair by propIndex.
    /// </summary>
    private void SetEditorProperty(ValueEditor editor, int propIndex)
	{
		Field.EditorPropertyInfo info = Field._EditorPropInfos[propIndex];

		object value = this.GetValue(info._fieldProperty);

		editor.SetValue(info._editorProperty, value);
	}

	#endregion //SetEditorProperty	

    #region SetIsEditorPropChanged

    /// <summary>
    /// Sets or clears flag in the changed mask; other bits are not touched.
    /// </summary>
    private void SetIsEditorPropChanged(long flag, bool value)
    {
        if (value)
            this._editorPropsChangedBits |= flag;
        else
            this._editorPropsChangedBits &= ~flag;
    }

    #endregion //SetIsEditorPropChanged

    #region SetIsEditorPropSet

    /// <summary>
    /// Sets or clears flag in the set mask; other bits are not touched.
    /// </summary>
    private void SetIsEditorPropSet(long flag, bool value)
    {
        if (value)
            this._editorPropsSetBits |= flag;
        else
            this._editorPropsSetBits &= ~flag;
    }

    #endregion //SetIsEditorPropSet
    
    #region GetIsPropSet

    /// <summary>
    /// Generic form of the bit test, used on local copies of the masks while they are being
    /// consumed bit by bit.
    /// </summary>
    private bool GetIsPropSet(long props, long flag)
    {
        return flag == (props & flag);
    }

    #endregion //GetIsPropSet
	
	#region OnEditorPropChangedCallback

    /// <summary>
    /// Records an editor property change so a later SynchronizeEditorProperty can apply it. For
    /// example, setting Mask (id 34) sets bit 1L&lt;&lt;34 in the changed mask, and in the set mask
    /// too when the new value is not null.
    /// </summary>
    internal static void OnEditorPropChangedCallback(Field field, Field.EditorPropId propId, object newValue)
	{
		if (null == field)
			return;

        switch (propId)
        {
            // These properties affect how cell values are turned into text, so the cached text
            // converter info is dropped and built again later.
            case Field.EditorPropId.Format:
            case Field.EditorPropId.FormatProvider:
            case Field.EditorPropId.Mask:
            case Field.EditorPropId.ValueToTextConverter:
            case Field.EditorPropId.ValueToDisplayTextConverter:
                {
                    field._cachedCellTextConverterInfo = null;
                    break;
                }
        }

        // Each EditorPropId is a bit position in a long, so ids must stay below 64;
        // LastValueMarker is 60.
        long flag = 1L << (int)propId;

		// set the appropriate bits for this property
        field.SetIsEditorPropChanged(flag, true);

        // set the next bit that tells us whether the property was set
        // locally or not
        field.SetIsEditorPropSet(flag, null != newValue);

        // remember the last changed prop
        field._lastEditorPropChanged = propId;

        // A property that affects whether fields are equatable has changed. 
        //
        Field.EditorPropertyInfo info = Field._EditorPropInfos[(int)propId];

        // When a property that affects equatability changes, the owner is asked to run a delayed
        // invalidation so it can compare fields again.
        if (info._affectsEquatability && field.Owner != null)
            field.Owner.PostDelayedInvalidation(true);
    }

	#endregion //OnEditorPropChangedCallback	

	#region OnMappedFieldPropertyChanged

    /// <summary>
    /// Mirrors fixed-state properties from _mappedTreeField onto this field. ActualPosition is only
    /// re-raised as a change notification, and other property names are ignored.
    /// </summary>
    private void OnMappedFieldPropertyChanged(object sender, PropertyChangedEventArgs e)
	{
		switch (e.PropertyName)
		{
            case "ActualPosition":
				this.OnPropertyChanged(e.PropertyName);
				break;
			case "FixedLocation":
				this.SetValue(Field.FixedLocationProperty, _mappedTreeField.FixedLocation);
				break;
			case "IsFixed":
				this.SetValue(Field.IsFixedPropertyKey, _mappedTreeField.IsFixed);
				break;
			case "IsFixedStateChanging":
				this.SetValue(Field.IsFixedStateChangingPropertyKey, _mappedTreeField.IsFixedStateChanging);
				break;
			case "FixedButtonVisibility":
				this.SetValue(Field.FixedButtonVisibilityPropertyKey, _mappedTreeField.FixedButtonVisibility);
				break;
				
			default:
				break;
		}
	}

	#endregion //OnMappedFieldPropertyChanged	
    
	#region OnNewSettings

	/// <summary>
	/// Subscribes to the new settings object's change notifications. When its values bind to row
	/// data and the field has an owner, it also passes on the field's DataContext.
	/// </summary>
	private void OnNewSettings()
	{
		if (null != _settings)
		{
			_settings.PropertyChanged += new PropertyChangedEventHandler(this.OnSettingsPropertyChanged);

			// If the setting has a binding to the row data then set it's DataContext
			if (_settings.HasFieldBinding)
			{
				if (this._owner != null)
				{
					// SetCurrentValue changes the effective value without replacing any binding or
					// local source on the settings.
					_settings.SetCurrentValue(Field.DataContextProperty, this.DataContext);
				}
			}
		}
	}

	#endregion //OnNewSettings	

    #region OnPromotedPropertyChanged

    /// <summary>
    /// Dependency property callback that sends changes to promoted properties through the same path
    /// as changes on the settings object.
    /// </summary>
    private static void OnPromotedPropertyChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
    {
        Field field = target as Field;

        if (field != null)
            ProcessResolvedFieldPropertyChanged(field, e);
    }

    #endregion // OnPromotedPropertyChanged

	#region OnSettingsPropertyChanged

	private void OnSettingsPropertyChanged(object sender, PropertyChangedEventArgs e)
	{
        this.ProcessFieldSettingsPropertyChanged(e);
	}

	#endregion //OnSettingsPropertyChanged	

    #region PrepareForExplicitAutoSizeOperation

    private void PrepareForExplicitAutoSizeOperation()
    {
        FieldLayout fl = this._owner;

        if (fl != null)
        {
            fl.EnsureStyleGeneratorInitialized();

            fl.VerifyStyleGeneratorTemplates();
        }
    }

    #endregion // PrepareForExplicitAutoSizeOperation

    #region ProcessFieldSettingsPropertyChanged
    /// <summary>
    /// Collects the owner layout and its data presenter, which may be null, and passes them to the
    /// shared overload together with flags that say which of them exist.
    /// </summary>
    private void ProcessFieldSettingsPropertyChanged(PropertyChangedEventArgs e)
    {
        FieldLayout fieldLayout = this.Owner;
        DataPresenterBase dp = fieldLayout != null ? fieldLayout.DataPresenter : null;

        ProcessFieldSettingsPropertyChanged(e, this._settings, this, dp != null, fieldLayout != null, this, fieldLayout, dp);
    }
    #endregion //ProcessFieldSettingsPropertyChanged

    #region ProcessResolvedFieldPropertyChanged

    /// <summary>
    /// Forwards a change only when the field belongs to a layout that is attached to a data
    /// presenter, turning the dependency property's name into a PropertyChangedEventArgs.
    /// </summary>
    internal static void ProcessResolvedFieldPropertyChanged(Field field, DependencyPropertyChangedEventArgs e)
    {
        if (field != null && field.Owner != null && field.Owner.DataPresenter != null)
        {
            field.ProcessFieldSettingsPropertyChanged(new PropertyChangedEventArgs(e.Property.Name));
        }
    }

    #endregion // ProcessResolvedFieldPropertyChanged

	#endregion //Editor Related Methods	

	#region Filter related methods

	#region VerifyComparisonOperatorFlags

    /// <summary>
    /// Narrows the requested operators to those the async paging source supports; _owner must not
    /// be null. Without a data presenter or a paging source, the flags are returned unchanged. For
    /// example, requesting Equals|Contains from a source that supports only Equals gives Equals.
    /// </summary>
    private ComparisonOperatorFlags VerifyComparisonOperatorFlags(ComparisonOperatorFlags flagsToVerify)
	{
		DataPresenterBase dp = this._owner.DataPresenter;

		if (null == dp)
			return flagsToVerify;

        IAsyncPagingDataSource asyncPagingSource = dp.AsyncPagingDataSource;

        if ( asyncPagingSource == null )
            return flagsToVerify;

        ComparisonOperatorFlags supportedOps = asyncPagingSource.GetSupportedComparisonOperators();

        ComparisonOperatorFlags returnValue = 0;

        // Loop through each of them so we only keep the operators that 
        // are both requested and supported by the source.
        //
        foreach (ComparisonOperatorFlags value in Enum.GetValues(typeof(ComparisonOperatorFlags)))
        {
            // HasFlag is true only when all of value's bits are set, so a combined enum value is
            // kept only if every one of its bits is both requested and supported.
            if (flagsToVerify.HasFlag(value) && supportedOps.HasFlag(value))
                returnValue |= value;
        }

        return returnValue;
	}

	#endregion //VerifyComparisonOperatorFlags

    #region VerifyRecordFilterRelatedCache
    /// <summary>
    /// Recomputes the default filter operator list, default operator, operand UI type and operator
    /// visibility, but only while the cache is marked dirty.
    /// </summary>
    private void VerifyRecordFilterRelatedCache()
    {
        if (this._isFilterRecordCacheDirty)
        {
            // The dirty flag is cleared before the work, so any call made again during the work
            // returns at once.
            this._isFilterRecordCacheDirty = false;

            this._cachedDefaultFilterOperatorVisibility = Visibility.Visible;
            Type type = this.EditAsTypeResolved;
            Type underlyingType = CoreUtilities.GetUnderlyingType(type);

            // The compatible operators for the edit type; this call also fills in the default
            // operator through the ref argument.
            this._cachedDefaultFilterOperatorDropDownItems =
                ComparisonCondition.GetCompatibleComparisonOperators(type, ref this._cachedDefaultFilterOperatorDefaultValue);

            if (this.IsEditAsTypeNumeric ||
                typeof(DateTime) == underlyingType)
            {
                // Numeric and DateTime values use a combo operand, just like the final else
                // branch.
                this._cachedDefaultFilterOperandUIType = FilterOperandUIType.Combo;
            }
            else if (typeof(Boolean) == underlyingType)
            {
                // Booleans are edited with the field's own editor and the operator selector is
                // hidden.
                this._cachedDefaultFilterOperandUIType = FilterOperandUIType.UseFieldEditor;
                this._cachedDefaultFilterOperatorVisibility = Visibility.Collapsed;
            }
            else
            {
                this._cachedDefaultFilterOperandUIType = FilterOperandUIType.Combo;
            }

            // make sure the default operator is in the list
            ComparisonOperatorFlags defaultOpFlag = ComparisonCondition.GetComparisonOperatorFlag(this.FilterOperatorDefaultValueResolved);
            // The resolved default operator is always added to the default list so it can be
            // picked.
            this._cachedDefaultFilterOperatorDropDownItems |= defaultOpFlag;

            const ComparisonOperatorFlags autoCompleteCompatibleOps = ComparisonOperatorFlags.StartsWith | ComparisonOperatorFlags.Contains;

            // StartsWith and Contains are removed when the operand is entered in the field's own
            // editor and that editor is not a XamTextEditor.
            if ((autoCompleteCompatibleOps & this._cachedDefaultFilterOperatorDropDownItems) != 0 &&
                FilterOperandUIType.UseFieldEditor == this.FilterOperandUITypeResolved &&
                typeof(XamTextEditor) != this.EditorTypeResolved)
            {
                this._cachedDefaultFilterOperatorDropDownItems &= ~autoCompleteCompatibleOps;
            }

            // From here on, the resolved drop-down items are used, which may differ from the
            // defaults above.
            ComparisonOperatorFlags flags = this.FilterOperatorDropDownItemsResolved;

            ComparisonOperator[] ops = ComparisonCondition.GetComparisonOperators(flags);

            // there is no point in showing the operator when there is no choice
            int opsCount = ops.Length;

            // With zero or one operator there is nothing to choose, so the operator selector is
            // hidden.
            if (opsCount <= 1)
            {
                this._cachedDefaultFilterOperatorVisibility = Visibility.Collapsed;
            }

            // Make sure the default operator is included in the drop down operators
            if ((ComparisonCondition.GetComparisonOperatorFlag(this._cachedDefaultFilterOperatorDefaultValue) & flags) == 0)
                this._cachedDefaultFilterOperatorDefaultValue = ComparisonCondition.GetCompatibleComparisonOperator(type, flags);

            // A report control shows no operator selector and no operand input at all, overriding
            // the choices above.
            DataPresenterBase dataPresenter = _owner != null ? _owner.DataPresenter : null;

            if (null != dataPresenter && 
                dataPresenter.IsReportControl)
            {
                this._cachedDefaultFilterOperatorVisibility = Visibility.Collapsed;
                this._cachedDefaultFilterOperandUIType = FilterOperandUIType.None;
            }

            // Notifies listeners of all four resolved filter properties, because any of them may
            // have changed.
            this.RaisePropertyChangedEvent("FilterOperatorDropDownItemsResolved");
            this.RaisePropertyChangedEvent("FilterOperatorDefaultValueResolved");
            this.RaisePropertyChangedEvent("FilterOperandUITypeResolved");
            this.RaisePropertyChangedEvent("FilterOperatorVisibilityResolved");
        }
    }
    #endregion //VerifyRecordFilterRelatedCache

	#endregion //Filter related methods	

    #region IsFieldEquatable

    /// <summary>
    /// Used to determine if this <see cref="Field"/> is considered the same as another as far as its ability to share a <see cref="FieldLayout"/> element.
    /// </summary>
    /// <param name="field">The other <see cref="Field"/> that is being checked.</param>
    /// <returns>True if the fields have the same equatability related properties set to equal values; false otherwise</returns>
    protected internal virtual bool IsFieldEquatable( Field field )
    {
        // check for same instance
        if (this == field)
            return true;

        // check for same type
        if (this.GetType() != field.GetType())
            return false;
        
        // iterate the bitmask for all the 'Set' flags
        long checkFlags = this._editorPropsSetBits & Field._EquatabilityPropsBitMask;
        // Only properties in the equatability mask count; two fields whose set equatability
        // properties differ are never equatable.
        long otherSetFlags = field._editorPropsSetBits & Field._EquatabilityPropsBitMask;

        // if different properties are set we know its not equatable
        if (checkFlags != otherSetFlags)
            return false;

        // Checks set bits from position 0 upward and clears each one, as in
        // SynchronizeEditorProperty. For example, if both fields set Format, but to "C2" and "N2",
        // the method returns false.
        int openPropId = 0;

        while (checkFlags != 0)
        {
            // get the next flag
            long nextFlag = 1L << openPropId;

            if (this.GetIsPropSet(checkFlags, nextFlag))
            {
                checkFlags &= ~nextFlag;

                Field.EditorPropertyInfo info = Field._EditorPropInfos[openPropId];

                // Uses the field-side property when there is one, and otherwise reads the editor
                // property's value on the field objects.
                DependencyProperty dp = info._fieldProperty != null ? info._fieldProperty : info._editorProperty;

                if (dp != null)
                {
                    object valueSelf = this.GetValue(dp);
                    object valueOther = field.GetValue(dp);

                    // Object.Equals handles nulls, and a single differing value is enough to
                    // return false.
                    if (Object.Equals(valueSelf, valueOther) == false)
                        return false;
                }                
            }

            openPropId++;
        }

        return true;
    }

    #endregion //IsFieldEquatable

    #region ISelectableItem Members

    /// <summary>
    /// A field can be dragged only when it has an owner whose resolved AllowFieldMoving is not No.
    /// </summary>
    bool ISelectableItem.IsDraggable
    {
        get { return this._owner != null && AllowFieldMoving.No != this._owner.AllowFieldMovingResolved; }
    }

    /// <summary>
    /// Fields are always selectable but are never tab stops.
    /// </summary>
    bool ISelectableItem.IsSelectable
    {
        get { return true; }
    }

    bool ISelectableItem.IsSelected
    {
        get { return this.IsSelected; }
    }

    bool ISelectableItem.IsTabStop
    {
        get { return false; }
    }

    #endregion //ISelectableItem Members

    #region ResizeValues

    /// <summary>
    /// Width and height values for label and cell; NaN means no value has been recorded.
    /// </summary>
    private class ResizeValues
    {
        internal double	LabelResizeWidth	= double.NaN;
        internal double	LabelResizeHeight	= double.NaN;
        internal double	CellResizeWidth		= double.NaN;
        internal double	CellResizeHeight	= double.NaN;
    }

    #endregion //ResizeValues	

	#region FieldResizeInfo
	/// <summary>
	/// Stores the label and cell sizes of a Field
	/// </summary>
	internal class FieldResizeInfo
	{
		#region Private Members

		/// <summary>
		/// The item whose change notifications and version counters are updated when a size
		/// changes.
		/// </summary>
		private FieldItem	_field;
		private FieldSize	_labelWidth;
		private FieldSize	_labelHeight;
		private FieldSize	_cellWidth;
		private FieldSize	_cellHeight;

		#endregion //Private Members

		#region Constructor

		/// <summary>
		/// All four sizes start as FieldSize.Empty; a null field is rejected by ValidateNotNull.
		/// </summary>
		internal FieldResizeInfo(FieldItem field)
		{
			GridUtilities.ValidateNotNull(field);

			_field = field;

			_labelWidth = _labelHeight = _cellWidth = _cellHeight = FieldSize.Empty;
		}
		#endregion //Constructor

		/// <summary>
		/// Sends the size to one of four slots: label or cell, and width or height. Each slot has
		/// its own resolved property name used for the change notification.
		/// </summary>
		internal void SetSize(bool label, bool width, FieldSize size)
		{
			if (label)
			{
				if (width)
					SetSize(ref _labelWidth, size, "LabelWidthResolved");
				else
					SetSize(ref _labelHeight, size, "LabelHeightResolved");
			}
			else
			{
				if (width)
					SetSize(ref _cellWidth, size, "CellWidthResolved");
				else
					SetSize(ref _cellHeight, size, "CellHeightResolved");
			}
		}

        internal FieldSize GetSize(bool label, bool width)
        {
            if (label)
            {
                if (width)
                    return _labelWidth;
                else
                    return _labelHeight;
            }
            else
            {
                if (width)
                    return _cellWidth;
                else
                    return _cellHeight;
            }
        }

		/// <summary>
		/// Does nothing when the value is equal to the current one. Switching between auto and
		/// non-auto sizing also bumps the layout manager version, and only when the field has an
		/// owner.
		/// </summary>
		private void SetSize(ref FieldSize member, FieldSize newValue, string propertyName)
		{
			if (member.Equals(newValue) == false)
			{
				// need to bump the version so we know to do some other work
                if (member.IsAuto != newValue.IsAuto && _field.Owner != null)
                    _field.Owner.BumpLayoutManagerVersion();

				member = newValue;

				this.OnPropertyChanged(propertyName);
			}
		}

		/// <summary>
		/// Copies all four sizes from initializeFrom without raising any change notification.
		/// </summary>
		internal FieldResizeInfo(FieldItem field, FieldResizeInfo initializeFrom) : this(field)
		{
			GridUtilities.ValidateNotNull(initializeFrom);

			_cellHeight = initializeFrom._cellHeight;
			_cellWidth = initializeFrom._cellWidth;
			_labelHeight = initializeFrom._labelHeight;
			_labelWidth = initializeFrom._labelWidth;
		}

		/// <summary>
		/// Nothing happens when the other object is equal, which Equals defines as the same field
		/// and equal sizes. Otherwise all four sizes are copied and a single notification with an
		/// empty property name is raised, meaning that every property may have changed.
		/// </summary>
		internal void InitializeFrom(FieldResizeInfo resizeInfo)
		{
			if (this.Equals(resizeInfo))
				return;

			_cellHeight = resizeInfo._cellHeight;
			_cellWidth = resizeInfo._cellWidth;
			_labelHeight = resizeInfo._labelHeight;
			_labelWidth = resizeInfo._labelWidth;

            this.OnPropertyChanged(String.Empty);
		}

		/// <summary>
		/// Every size change bumps the field's layout item version before the property change event
		/// is raised.
		/// </summary>
		private void OnPropertyChanged(string propertyName)
		{
			_field.BumpLayoutItemVersion();
			_field.RaisePropertyChangedEventHelper(propertyName);
        }

		// Clears any values that are set in auto mode.
		internal void ClearAuto(bool label, bool width)
		{
			// Resets the slot to Empty only when its size comes from auto mode.
			if (this.GetSize(label, width).HasAutoModeSize)
				this.SetSize(label, width, FieldSize.Empty);
		}

		// Clears any values that are set in explicit mode.
		internal void ClearExplicit(bool label, bool width)
		{
			// Resets the slot to Empty only when it holds an explicit size.
			if (this.GetSize(label, width).HasExplicitSize)
				this.SetSize(label, width, FieldSize.Empty);
		}

		/// <summary>
		/// Clamps the stored size into [min, max] and keeps its size type; SetSize is called only
		/// when the value actually changes.
		/// </summary>
		internal void Restrict(bool label, bool width, double min, double max)
		{
			FieldSize size = this.GetSize(label, width);

			double newSize = RestrictHelper(size.Value, min, max);

			if (newSize.Equals(size.Value) == false)
			{
				this.SetSize(label, width, new FieldSize(newSize, size.Type));
			}
		}

		/// <summary>
		/// A NaN value is returned unchanged, and a NaN bound is ignored. For example, 250 with
		/// bounds 20 and 200 gives 200. If min is greater than max, max wins: 5 with bounds 20 and
		/// 10 becomes 20, then 10.
		/// </summary>
		internal static double RestrictHelper(double val, double min, double max)
		{
			if (double.IsNaN(val))
				return val;

			if (!double.IsNaN(min))
				val = Math.Max(min, val);

			if (!double.IsNaN(max))
				val = Math.Min(max, val);

			return val;
		}

		/// <summary>
		/// MemberwiseClone makes a shallow copy, so the clone refers to the same field instance.
		/// </summary>
		public Field.FieldResizeInfo Clone()
		{
			return (Field.FieldResizeInfo)this.MemberwiseClone();
		}

		/// <summary>
		/// Equality needs the same field instance, not just equal sizes.
		/// </summary>
		public override bool Equals(object obj)
		{
			Field.FieldResizeInfo other = obj as Field.FieldResizeInfo;

			return other != null &&
				_field == other._field && 
				_cellHeight.Equals(other._cellHeight) && 
				_cellWidth.Equals(other._cellWidth) && 
				_labelHeight.Equals(other._labelHeight) && 
				_labelWidth.Equals(other._labelWidth);
		}

		public override int GetHashCode()
		{
			// Combines the field's and the four sizes' hash codes, so objects that are equal get
			// the same hash.
			return _field.GetHashCode() | _cellHeight.GetHashCode() | _cellWidth.GetHashCode() | 
				_labelHeight.GetHashCode() | _labelWidth.GetHashCode(); 
		}

		internal FieldItem Field { get { return _field; } }

		/// <summary>
		/// Sizes that are not in auto mode are reset to a NaN size. The fields are assigned
		/// directly, so no change notification or version bump happens.
		/// </summary>
		internal void Reset()
		{
            ResetNonAutoMode(ref _cellHeight);
            ResetNonAutoMode(ref _cellWidth);
            ResetNonAutoMode(ref _labelHeight);
            ResetNonAutoMode(ref _labelWidth);
		}

		private static void ResetNonAutoMode(ref FieldSize size)
		{
			if (size.Type != ItemSizeType.AutoMode)
			{
				size = new FieldSize(double.NaN);
			}
		}
	}

	#endregion //FieldResizeInfo

    #region FieldGridPosition
    /// <summary>
    /// Internal class that tracks the grid position and spans of a field.
    /// </summary>
    internal class FieldGridPosition
    {
        internal int Row;
        internal int Column;
        internal int RowSpan;
        internal int ColumnSpan;

        public override string ToString()
        {
            return string.Format("{0},{1},{2},{3}", Row, Column, RowSpan, ColumnSpan);
        }

		internal bool IsEmpty
		{
			get { return this.Row == 0 && this.Column == 0 && this.RowSpan == 0 && this.ColumnSpan == 0; }
		}

		/// <summary>
		/// For Horizontal, the slots are read from Row and RowSpan; for Vertical, from Column and
		/// ColumnSpan. end is inclusive: Row 2 with RowSpan 3 gives end 4, and a span of 0 gives
		/// end = start - 1.
		/// </summary>
		internal void GetSlots(Orientation orientation, out int start, out int span, out int end)
		{
			start = 0;
			span = 0;
			if (orientation == Orientation.Horizontal)
			{
				start = this.Row;
				span = this.RowSpan;
			}
			else if (orientation == Orientation.Vertical)
			{
				start = this.Column;
				span = this.ColumnSpan;
			}

			end = start + span - 1;
		}

    }
    #endregion // FieldGridPosition		

    #region DefaultValueMarker

	/// <summary>
	/// A single shared instance used as a marker that can be told apart from null; its text is
	/// empty.
	/// </summary>
	internal class DefaultValueMarker
	{
        internal static DefaultValueMarker Instance = new DefaultValueMarker();

		public override string ToString()
		{
			return string.Empty;
		}
	}

	#endregion //DefaultValueMarker

    #region StringCellValueEqualityComparer

    /// <summary>
    /// Compares two strings with the supplied StringComparer and any other pair with object.Equals.
    /// For example, with a case-insensitive comparer "abc" equals "ABC", but 1 and "1" are not
    /// equal.
    /// </summary>
    private class StringCellValueEqualityComparer : IEqualityComparer
    {
        private System.StringComparer _comparer;

        internal StringCellValueEqualityComparer(System.StringComparer comparer)
        {
            _comparer = comparer;
        }

        bool IEqualityComparer.Equals(object x, object y)
        {
            if (x is string &&
                y is string)
                return _comparer.Equals(x, y);

            return object.Equals(x, y);
        }
        int IEqualityComparer.GetHashCode(object obj)
        {
            // Hashing always goes through the supplied comparer, whether or not the value is a
            // string.
            return _comparer.GetHashCode(obj);
        }
    }

    #endregion //StringCellValueEqualityComparer	
    
	#region EditorPropertyInfo

	/// <summary>
	/// Links an EditorPropId to its editor-side and field-side dependency properties and its bit in
	/// the masks.
	/// </summary>
	private struct EditorPropertyInfo : IComparable<Field.EditorPropertyInfo>
	{
		internal readonly long _bit;
        internal readonly short _index;
        internal readonly DependencyProperty _editorProperty;
        /// <summary>
        /// May be null; IsFieldEquatable then falls back to _editorProperty.
        /// </summary>
        internal readonly DependencyProperty _fieldProperty;

        internal readonly bool _affectsEquatability;

        internal EditorPropertyInfo(
            EditorPropId propId,
            DependencyProperty editorProperty, 
            DependencyProperty fieldProperty,
            bool affectsEquatability = false)
        {
            _index = (short)propId;
            // Bit for this id; for example, IsReadOnly (30) gets 1L << 30.
            _bit = 1L << _index;
            _editorProperty = editorProperty;
            _fieldProperty = fieldProperty;
            _affectsEquatability = affectsEquatability;
        }

		#region IComparable<EditorPropertyInfo> Members

		public int CompareTo(Field.EditorPropertyInfo other)
		{
			// Ordering by bit is the same as ordering by EditorPropId value.
			return _bit.CompareTo(other._bit);
		}

		#endregion
	}

	#endregion //EditorPropertyInfo	

    #region EditorPropId enum

	/// <summary>
	/// The position of each member is its bit index in the editor property masks and its index into
	/// _EditorPropInfos.
	/// </summary>
	internal enum EditorPropId : short
    {
		AcceptsArrowKeysInEditMode,
		AcceptsReturn,
        AcceptsTab,
		AllowDropDown,
		AllowShiftingAcrossSections,
		AlwaysValidate,
        AutoFillDate,
        BaseUri,
        ClipMode,
        ComboBoxStyle,
        DataMode,
		DisplayMemberPath,
		DisplayMode,
		DisplayTemplate,
        DisplayTemplateSelector,
        DisplayValueSource,
        DropDownButtonDisplayMode,
        DropDownButtonStyle,
        DropDownResizeMode,
        EraDisplayMode,
        EditTemplate,
        EditTemplateSelector,
		Format,
		FormatProvider,
		HorizontalContentAlignment,
        HorizontalScrollbarVisibility,
        ImageHeight,
        ImageWidth,
        InvalidValueBehavior,
		IsEditable,
		IsReadOnly,
		IsThreeState,
		ItemsSource,
		LimitToList,
        Mask,
        MaxDropDownHeight,
        MaxDropDownWidth,
        MinDropDownWidth,
        NullText,
        PadChar,
        PreDropDownAreaTemplate,
        PromptChar,
        PostDropDownAreaTemplate,
        SelectAllBehavior,
        SpinButtonDisplayMode,
        SpinButtonStyle,
        SpinIncrement,
        SpinWrap,
        Stretch,
        StretchDirection,
        TabNavigation,
        TextWrapping,
        TextAlignment,
        TrimFractionalZeros,
        ValueConstraint,
        ValueToTextConverter,
        ValueToDisplayTextConverter,
        ValuePath,
        VerticalContentAlignment,
        VerticalScrollbarVisibility,

        // convenience member
        LastValueMarker
    }
    #endregion // EditorPropId enum		

    #region FieldFlags enum
    /// <summary>
    /// Single-bit values that can be combined in one int.
    /// </summary>
    [Flags]
    internal enum FieldFlags : int
	{
		CellVirtualized				= 0x0001,
		LabelVirtualized			= 0x0002,
		FilterCellVirtualized		= 0x0004,
		IsInLayout					= 0x0008,
		SuppressFixedLocationInvalidate	= 0x0010,
	}
    #endregion // FieldFlags enum		

    #region SizeChangeType enum
    internal enum SizeChangeType
	{
		Min = 0,
		Max = 1,
		Size = 2,
	}
    #endregion // SizeChangeType enum

	#endregion //Private Methods
}
}
