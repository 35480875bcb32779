using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Threading;
using Infragistics.Controls.Editors.Primitives;
using Infragistics.Shared;
using Infragistics.Windows.Automation.Peers;
using Infragistics.Windows.Automation.Peers.DataPresenter;
using Infragistics.Windows.Controls;
using Infragistics.Windows.DataPresenter.Events;
using Infragistics.Windows.DataPresenter.Internal;
using Infragistics.Windows.Editors;
using Infragistics.Windows.Editors.Events;
using Infragistics.Windows.Helpers;
using Infragistics.Windows.Licensing;
using Infragistics.Windows.Selection;
using Infragistics.Windows.Themes;
using Infragistics.Windows.Virtualization;
using Infragistics.Windows.Editors.Internal;

namespace Infragistics.Windows.DataPresenter
{
    /// <summary>
    /// Represents a field within a <see cref="DataPresenterBase"/>.
    /// </summary>
    /// <remarks>
    /// <para class="body">A <see cref="Field"/> specifies information about itself such as the type of value expected to be associated with the field, and the editor
    /// that should be used by default when modifying the associated value.</para>
    /// <para class="body">Setting settings on the specific field enables developers to target a specific field and override the behavior of the field related settings that have been specified
    /// on the <see cref="FieldSettings"/> object or properties on either the <see cref="DataPresenterBase"/> or <see cref="FieldLayout"/>.</para>
    /// </remarks>
    /// <seealso cref="FieldLayout.FieldSettings"/>
    /// <seealso cref="DataPresenterBase.FieldSettings"/>
    public partial class Field : FieldItem, ISelectableItem
    {
        #region Public Properties

        #region CellMinWidthResolved

        /// <summary>
        /// Gets the resolved value of the <see cref="FieldSettings.CellMinWidth"/> property.
        /// </summary>
        /// <remarks>
        /// <para class="body">This property
        /// checks the cascading chain and returns the first setting starting with the
        /// <see cref="FieldSettings"/> of the specified field, then the parent's <see cref="FieldLayout.FieldSettings">FieldSettings</see>
        /// or the <see cref="DataPresenterBase.FieldSettings">DataPresenter.FieldSettings</see>. If not found, 0 is returned.</para>
        /// </remarks>
        /// <seealso cref="FieldSettings.CellMinWidth"/>
        /// <seealso cref="CellMaxWidthResolved"/>
        /// <seealso cref="CellWidthResolved"/>

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Bindable(true), ReadOnly(true)]
        public double CellMinWidthResolved
        {
            get
            {
                double value = double.NaN;

                if (null != _settings)
                {
                    value = _settings.CellMinWidth;

                    if (!double.IsNaN(value))
                        return value;
                }

                if (null != _owner)
                {
                    if (_owner.HasFieldSettings)
                    {
                        value = _owner.FieldSettings.CellMinWidth;

                        if (!double.IsNaN(value))
                            return value;
                    }

                    if (null != _owner.DataPresenter && _owner.DataPresenter.HasFieldSettings)
                    {
                        value = _owner.DataPresenter.FieldSettings.CellMinWidth;

                        if (!double.IsNaN(value))
                            return value;
                    }
                }

                return 0;
            }
        }

        #endregion //CellMinWidthResolved

        #region CellValuePresenterStyle

        private static void OnCellValuePresenterStyleChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            Field field = target as Field;
            field._cachedCellValuePresenterStyle = e.NewValue as Style;
            ProcessResolvedFieldPropertyChanged(field, e);
        }


        /// <summary>
        /// Returns or sets the style to used when creating the <see cref="Infragistics.Windows.DataPresenter.CellValuePresenter"/>s that are
        /// used to display the value in cells associated with this field.
        /// </summary>
        /// <value>A <see cref="Style"/>, or null if none is set.</value>
        /// <remarks>
        /// <para class="note"><b>Note:</b> The TargetType of the <see cref="Style"/> must resolve to <see cref="Infragistics.Windows.DataPresenter.CellValuePresenter"/> or a type derived from it,
        /// otherwise the style won't be applied to the <see cref="Infragistics.Windows.DataPresenter.CellValuePresenter"/>.</para>
        /// </remarks>
        /// <seealso cref="Cell"/>
        /// <seealso cref="CellValuePresenter"/>

        [Bindable(true)]
        public Style CellValuePresenterStyle
        {
            get
            {
                return _cachedCellValuePresenterStyle;
            }
            set
            {
                this.SetValue(CellValuePresenterStyleProperty, value);
            }
        }
        #endregion //CellValuePresenterStyle

        #region CellWidthResolved

        /// <summary>
        /// Returns the resolved cell width for cells associated with this field
        /// </summary>
        /// <seealso cref="FieldSettings.CellWidth"/>
        /// <seealso cref="CellMinWidthResolved"/>
        /// <seealso cref="CellMaxWidthResolved"/>
        /// <seealso cref="FieldLayout.FieldSettings"/>
        /// <seealso cref="DataPresenterBase.FieldSettings"/>

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Bindable(true), ReadOnly(true)]
        public double CellWidthResolved
        {
            get
            {
                if (null != _owner)
                {
                    Size result = VirtualizingDataRecordCellPanel.GetTemplateItemSize(this, false);
                    double max = this.CellMaxWidthResolved;

                    if (!double.IsNaN(max) && result.Width > max)
                        result.Width = max;

                    return result.Width;
                }
                else
                    return CellWidthResolvedInternal;
            }
        }

        internal double CellWidthResolvedInternal
        {
            get
            {
                double value = GetCellWidthResolvedHelper(false);

                if (!double.IsNaN(value))
                    return value;

                // Don't allow the cell to be autosize delegated if its colspanned.
                //
                if (this.CellPositionInternal.ColumnSpan > 1)
                    return double.NaN;

                bool anyAutoSizeBehavior = true;
                if (this.Owner != null)
                {
                    anyAutoSizeBehavior = this.Owner.IsHorizontal && this.Owner.IsDataRecordSizedToContent;
                }

                if (anyAutoSizeBehavior)
                    return double.NaN;
                
                // Otherwise consider the label width.
                //
                value = GetLabelWidthResolvedHelper(false, false);

                if (!double.IsNaN(value))
                    return value;

                return this.DefaultCellWidth;
            }
        }

        internal override double GetCellWidthResolvedHelper(bool provideDefault)
        {
            // Need to separate the spanned behavior in horizontal from vertical layouts.
            //
            FieldSize size = this.GetResizeSize(false, true);

            ViewBase view = GridUtilities.GetView(this);
            Orientation logicalOrientation = view != null ? view.LogicalOrientation : Orientation.Vertical;

            if (size.HasExplicitSize)
            {
                // An explicit size is only used in a horizontal view when the
                // DataRecordSizingMode resolves to SizableSynchronized.
                // 
                if (Orientation.Vertical == logicalOrientation
                    || null != _owner && _owner.DataRecordSizingModeResolved == DataRecordSizingMode.SizableSynchronized)
                    return size.Value;
            }

            FieldLength length = this.GetWidthOrHeight(true);

            if (length.IsAbsolute)
                return length.Value;

            if (length.IsAnyAuto && size.HasAutoModeSize)
                return size.Value;

            double cellWidth = double.NaN;

            if (null != _settings)
            {
                cellWidth = _settings.CellWidth;

                if (!double.IsNaN(cellWidth))
                    return cellWidth;
            }

            FieldLayout fieldLayout = this.Owner;

            if (null != fieldLayout)
            {
                if (fieldLayout.HasFieldSettings)
                {
                    cellWidth = fieldLayout.FieldSettings.CellWidth;

                    if (!double.IsNaN(cellWidth))
                        return cellWidth;
                }

                DataPresenterBase dp = fieldLayout.DataPresenter;

                if (null != dp && dp.HasFieldSettings)
                {
                    cellWidth = dp.FieldSettings.CellWidth;

                    if (!double.IsNaN(cellWidth))
                        return cellWidth;
                }
            }

            if (provideDefault)
                return this.DefaultCellWidth;
            else
                return double.NaN;
        }
        #endregion //CellWidthResolved

        #region CollapseWhenEmptyResolved

        /// <summary>
        /// Gets the resolved value of the <see cref="FieldSettings.CollapseWhenEmpty"/> property.
        /// </summary>
        /// <remarks>
        /// <para class="body">This property
        /// checks the cascading chain and returns the first setting starting with the
        /// settings of the associated field, then the FieldSettings property of the parent FieldLayout
        /// or the FieldSettings of the DataPresenterBase. If not found, true is returned.</para>
        /// </remarks>
        /// <seealso cref="FieldSettings.CollapseWhenEmpty"/>
        /// <seealso cref="FieldLayout.FieldSettings"/>
        /// <seealso cref="DataPresenterBase.FieldSettings"/> 


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [Bindable(true), ReadOnly(true)]
        public bool CollapseWhenEmptyResolved
        {
            get
            {
                return this.GetResolvedValue<bool?>(FieldSettings.CollapseWhenEmptyProperty, null, true).Value;
            }
        }
        #endregion //CollapseWhenEmptyResolved

        #region Converter

        private static void OnConverterChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            Field field = target as Field;

            if (field != null)
            {
                field._converter = e.NewValue as IValueConverter;
                field._altBindingValueHolder = null;

                if (null != field.DataPresenter)
                    field._owner.OnFieldConverterChanged(field);
            }
        }

        /// <summary>
        /// Returns or sets a converter to be used when converting the data from its underlying from to the form used in a cell.	
        /// </summary>
        /// <value>An <see cref="IValueConverter"/>, or null if none is specified.</value>
        /// <remarks>
        /// <p class="body">In order to display a value in a cell in a different format from its underlying form one can bind a Field's
        /// Converter to an <see cref="IValueConverter"/> which will be called to provide the translation from the underlying form and
        /// also provide the translation back to the underlying form once its been edited in the cell.</p>
        /// </remarks>
        /// <seealso cref="ConverterCulture"/>
        /// <seealso cref="ConverterParameter"/>

        [Bindable(true)]
        public IValueConverter Converter
        {
            get
            {
                return _converter;
            }
            set
            {
                this.SetValue(ConverterProperty, value);
            }
        }
        #endregion //Converter

        #region ConverterCulture

        private static void OnConverterCultureChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            Field field = target as Field;

            if (field != null)
            {
                field._converterCulture = e.NewValue as CultureInfo;
                field._altBindingValueHolder = null;
                field._cachedCellTextConverterInfo = null;

                if (null != field.DataPresenter)
                {
                    CultureInfo culture = field.ConverterCultureResolved;

                    field._owner.OnFieldConverterChanged(field);
                }
            }
        }

        /// <summary>
        /// Returns or sets a culture that may be passed to the fields <see cref="Converter">Converter</see>.
        /// </summary>
        /// <value>A <see cref="CultureInfo"/> or null if none is specified.</value>
        /// <seealso cref="Converter"/>
        /// <seealso cref="ConverterCultureResolved"/>

        [Bindable(true)]
        [TypeConverter(typeof(System.Windows.CultureInfoIetfLanguageTagConverter))]
        public System.Globalization.CultureInfo ConverterCulture
        {
            get
            {
                return _converterCulture;
            }
            set
            {
                this.SetValue(ConverterCultureProperty, value);
            }
        }

        /// <summary>
        /// Returns the culture that will be passed to the <see cref="Converter"/> for the field.
        /// </summary>
        /// <seealso cref="Converter"/>
        /// <seealso cref="ConverterCulture"/>
        /// <seealso cref="System.Globalization.CultureInfo"/> 

        [Browsable(false)]
        [ReadOnly(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CultureInfo ConverterCultureResolved
        {
            get
            {
                CultureInfo value = this.ConverterCultureResolvedImpl;

                if (value != _converterCultureResolved)
                {
                    _altBindingValueHolder = null;
                    CultureInfo oldValue = _converterCultureResolved;

                    _converterCultureResolved = value;

                    if (null != oldValue)
                        this.RaisePropertyChangedEvent("ConverterCultureResolved");
                }

                return _converterCultureResolved;
            }
        }
        #endregion //ConverterCulture

        #region ConverterParameter

        private static void OnConverterParameterChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            Field field = target as Field; 
            
            if (field != null)
            {
                field._converterParameter = e.NewValue;

                if (null != field.DataPresenter)
                    field._owner.OnFieldConverterChanged(field);
            }
        }

        /// <summary>
        /// Gets or sets an optional parameter to pass into the <see cref="Converter"/>.
        /// </summary>
        /// <value>This optional parameter to pass to the converter if a <see cref="Converter"/> has been specified.</value>
        /// <seealso cref="Converter"/>
        /// <seealso cref="ConverterCulture"/> 

        [Browsable(false)]
        [Bindable(true), Localizability(LocalizationCategory.NeverLocalize)]
        public object ConverterParameter
        {
            get
            {
                return _converterParameter;
            }
            set
            {
                this.SetValue(ConverterParameterProperty, value);
            }
        }
        #endregion //ConverterParameter

        #region DataContext

        private static void OnDataContextChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            Field field = target as Field;

            if (null != field._settings)
            {
                if (field._settings.HasFieldBinding)
                    field._settings.SetCurrentValue(DataContextProperty, e.NewValue);
            }
        }

        /// <summary>
        /// Gets or sets the explicit context object for the field.
        /// </summary>
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        [Localizability( LocalizationCategory.NeverLocalize )]
        public object DataContext
        {
            get
            {
                return this.GetValue( DataContextProperty );
            }
            set
            {
                this.SetValue( DataContextProperty, value );
            }
        } 

        #endregion //DataContext

        #region DataItemUpdateTriggerResolved

        /// <summary>
        /// Returns the resolved value of the <see cref="FieldSettings.DataItemUpdateTrigger"/> property.
        /// </summary>
        /// <value>The <b>DataItemUpdateTriggerResolved</b> is resolved in the following order:
        /// <ol>
        /// <li>The <see cref="FieldSettings.DataItemUpdateTrigger"/> of the field.</li>
        /// <li>The <see cref="FieldSettings"/> of the associated <see cref="FieldLayout.FieldSettings"/>.</li>
        /// <li>The <see cref="FieldSettings.DataItemUpdateTrigger"/> property of the<see cref="DataPresenterBase.FieldSettings"/>.</li>
        /// <li>Otherwise the default of <see cref="Infragistics.Windows.DataPresenter.DataItemUpdateTrigger.OnLeaveCell"/> is used.</li>
        /// </ol>
        /// </value>
        /// <seealso cref="FieldSettings.DataItemUpdateTrigger"/>

        public DataItemUpdateTrigger DataItemUpdateTriggerResolved
        {
            get
            {
                DataItemUpdateTrigger value;

                // first check on the field's FieldSettings
                if (null != _settings)
                {
                    value = _settings.DataItemUpdateTrigger;

                    if (value != DataItemUpdateTrigger.Default)
                        return value;
                }


                // next check on the underlying FieldLayout's FieldSettings
                //
                if (null != _owner)
                {
                    FieldSettings layoutSettings = _owner.FieldSettingsIfAllocated;

                    if (null != layoutSettings)
                    {
                        value = layoutSettings.DataItemUpdateTrigger;

                        if (value != DataItemUpdateTrigger.Default)
                            return value;
                    }

                    // check on the DataPresenter's FieldSettings
                    //
                    layoutSettings = null == _owner.DataPresenter ? null : _owner.DataPresenter.FieldSettingsIfAllocated;

                    if (null != layoutSettings)
                    {
                        value = layoutSettings.DataItemUpdateTrigger;

                        if (value != DataItemUpdateTrigger.Default)
                            return value;
                    }
                }

                return DataItemUpdateTrigger.OnLeaveCell;
            }
        }
        #endregion //DataItemUpdateTriggerResolved

        #region DataType

        private static bool OnValidateDataType(object value)
        {
            Type type = value as Type;

            return null != type;
        }


        /// <summary>
        /// Returns or sets the type associate with the <see cref="FieldItem.Name">field name</see> within the <see cref="RecordCollectionBase"/>.		
        /// </summary>
        /// <value>The Type of data represented in that field of the data underlying the <see cref="DataPresenterBase"/>.</value>
        /// <seealso cref="FieldItem.Name"/>
        /// <seealso cref="RecordCollectionBase"/>
        [Bindable(true)]
        public Type DataType
        {
            get
            {
                return _cachedDataType;
            }
            set
            {
                this.SetValue(DataTypeProperty, value);
            }
        }

        /// <summary>
        /// Returns whether the DataType should be serialized.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeDataType()
        {
            object defaultValue = DataTypeProperty.GetMetadata(this).DefaultValue;

            return _dataTypeExplicitySet && _cachedDataType != defaultValue as Type;
        }
        #endregion //DataType

        #region DataValueChangedHistoryLimitResolved

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Bindable(true), ReadOnly(true)]
        public int DataValueChangedHistoryLimitResolved
        {
            get
            {
                if ( !_cachedDataValueChangedHistoryLimitResolved.HasValue )
                    _cachedDataValueChangedHistoryLimitResolved = this.GetResolvedValue<int?>( FieldSettings.DataValueChangedHistoryLimitProperty, null, 1 );

                return _cachedDataValueChangedHistoryLimitResolved.Value;
            }
        }
        #endregion // DataValueChangedHistoryLimitResolved 

        #region DataValueChangedNotificationsActiveResolved

        [Browsable( false )]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        [Bindable( true ), ReadOnly( true )]
        public bool DataValueChangedNotificationsActiveResolved
        {
            get
            {
                if ( !_cachedDataValueChangedNotificationsActiveResolved.HasValue )
                {
                    _cachedDataValueChangedNotificationsActiveResolved = this.GetResolvedValue<bool?>(
                        FieldSettings.DataValueChangedNotificationsActiveProperty, null, false );
                }

                return _cachedDataValueChangedNotificationsActiveResolved.Value;
            }
        } 

        #endregion // DataValueChangedNotificationsActiveResolved
        
        #region DataValueChangedScopeResolved

        [Browsable( false )]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        [Bindable( true ), ReadOnly( true )]
        public DataValueChangedScope DataValueChangedScopeResolved
        {
            get
            {
                if ( !_cachedDataValueChangedScopeResolved.HasValue )
                {
                    _cachedDataValueChangedScopeResolved = new DataValueChangedScope?(
                        this.GetResolvedValue<DataValueChangedScope>(
                            FieldSettings.DataValueChangedScopeProperty, DataValueChangedScope.Default,
                            DataValueChangedScope.OnlyRecordsInView ) );
                }

                return _cachedDataValueChangedScopeResolved.Value;
            }
        } 

        #endregion // DataValueChangedScopeResolved 

        #region DefaultEditorType

        /// <summary>
        /// This is an overriddable method that derived classes should override to return the default editor type to be used for editing this field.
        /// </summary>
        protected virtual Type DefaultEditorType
        {
            get { return null; }
        }
        #endregion //DefaultEditorType

        #region DefaultEditAsType

        /// <summary>
        /// This is an overriddable method that derived classes should override to return the default EditAs type.
        /// </summary>
        protected virtual Type DefaultEditAsType
        {
            get { return null; }
        }
        #endregion //DefaultEditAsType

        #region DisallowModificationViaClipboard

        /// <summary>
        /// Returns or sets whether cell data associated with this field may be be modified by pasting content into it from the clipboard.
        /// </summary>

        [Bindable( true )]
        public bool DisallowModificationViaClipboard
        {
            get
            {
                return (bool)this.GetValue( DisallowModificationViaClipboardProperty );
            }
            set
            {
                this.SetValue( DisallowModificationViaClipboardProperty, value );
            }
        } 
        #endregion //DisallowModificationViaClipboard

        #region EditorStyle

        /// <summary>
        /// Returns or sets the style to apply to the editors created for this field when they are in their 'active' state.
        /// </summary>
        /// <value>A <see cref="Style"/> instance.</value>
        /// <remarks>
        /// <para class="note"><span class="darkSpanHeader"><b>Note:</b></span> The TargetType of the <see cref="Style"/> must resolve to the
        /// <see cref="Infragistics.Windows.Editors.ValueEditor"/> type, or a type that is derived from it, otherwise
        /// the <b>Style</b> will not be assigned.</para>
        /// </remarks>

        [Category( "Behavior" )]
        [Description( "Description" )]
        public Style EditorStyle
        {
            get
            {
                return (Style)this.GetValue( EditorStyleProperty ); 
            }
            set
            {
                this.SetValue( EditorStyleProperty, value );
            }
        }
        #endregion EditorStyle

        #region EditorType

        /// <summary>
        /// Returns or sets the concrete type to use for editing.
        /// </summary>
        /// <value>A type of <see cref="Infragistics.Windows.Editors.ValueEditor"/> return or set.</value>
        /// <remarks>
        /// <p class="body">The <see cref="EditorTypeResolved"/> is resolved in the following order:
        /// <ol>
        /// <li>The <b>EditorType</b> of the field;</li>
        /// <li>The <see cref="FieldSettings.EditorType"/> of the field's settings;</li>
        /// <li>The <see cref="FieldSettings.EditorType"/> of the <see cref="FieldLayout.FieldSettings"/>;</li>
        /// <li>The <see cref="FieldSettings.EditorType"/> of the <see cref="DataPresenterBase.FieldSettings"/>;</li>
        /// <li>The <see cref="DefaultEditorType"/> of the field; and finally</li>
        /// <li>The default editor for the <see cref="EditAsTypeResolved"/> (see the static <see cref="Infragistics.Windows.Editors.ValueEditor.GetDefaultEditorForType"/> method).</li>
        /// </ol>
        /// </p>
        /// </remarks>
        /// <seealso cref="EditAsType"/>
        /// <seealso cref="EditorStyle"/>
        /// <seealso cref="EditorTypeResolved"/>
        /// <seealso cref="Infragistics.Windows.Editors.ValueEditor"/>
        /// <seealso cref="Infragistics.Windows.Editors.ValueEditor.GetDefaultEditorForType"/>

        [Category( "Behavior" )]
        [Description( "Description" )]
        public Type EditorType
        {
            get
            {
                return (Type)this.GetValue( EditorTypeProperty );
            }
            set
            {
                this.SetValue( EditorTypeProperty, value );
            }
        }

        /// <summary>
        /// Returns the type of editor that is associated with the cell.
        /// </summary>
        /// <value>A type of <see cref="Infragistics.Windows.Editors.ValueEditor"/> that follows the order of preference specified in <see cref="EditorType"/>.</value>

        [Browsable( false )]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        [Bindable( false ), ReadOnly( true )]
        public Type EditorTypeResolved
        {
            get
            {
                Type type = null;

                type = this.EditorType;

                if ( type != null )
                    return type;

                if ( null != _settings )
                    type = _settings.EditorType;

                if ( type != null )
                    return type;


                if ( null != _owner )
                {
                    // First Try the FieldSettings on the owning FieldLayout
                    //
                    if ( _owner.HasFieldSettings )
                        type = _owner.FieldSettings.EditorType;

                    if ( type != null )
                        return type;

                    // Next try the FieldSettings on the owning DataPresenter
                    //
                    if ( null != _owner.DataPresenter && _owner.DataPresenter.HasFieldSettings )
                        type =  _owner.DataPresenter.FieldSettings.EditorType;

                    if ( type != null )
                        return type;
                }

                // Next give the derived type a chance to provide a default
                //
                type = this.DefaultEditorType;

                if ( type != null )
                    return type;

                Type editAsType = this.EditAsTypeResolved;

                return editAsType != null ? ValueEditor.GetDefaultEditorForType( editAsType ) : null;
            }
        }
        #endregion EditorType

        #region EditAsType

        /// <summary>
        /// Returns or sets the concrete type of value that's associated with cells associated with this field not including when in edit mode.
        /// </summary>
        /// <value>A <see cref="Type"/> or null if it is unset.</value>
        /// <remarks>
        /// <p class="body">The <see cref="EditAsTypeResolved"/> property is resolved in the following order:
        /// <ol>
        /// <li>The <b>EditAsType</b> of the field.</li>
        /// <li>The <see cref="FieldSettings.EditAsType"/> of the field's settings.</li>
        /// <li>The <see cref="FieldSettings.EditAsType"/> of the <see cref="FieldLayout.FieldSettings"/>.</li>
        /// <li>The <see cref="FieldSettings.EditAsType"/> of the <see cref="DataPresenterBase.FieldSettings"/>.</li>
        /// <li>The <see cref="DefaultEditAsType"/> of the field.</li>
        /// <li>The <see cref="DataType"/> of the field, or a type of string if unspecified.</li>
        /// </ol>
        /// </p>
        /// </remarks>
        /// <seealso cref="EditorType"/>
        /// <seealso cref="EditorStyle"/>

        [Category( "Behavior" )]
        [Description( "Description" )]
        public Type EditAsType
        {
            get
            {
                return (Type)this.GetValue( EditAsTypeProperty );
            }
            set
            {
                this.SetValue( EditAsTypeProperty, value );
            }
        }

        /// <summary>
        /// Returns the type of value that should be associated with a <see cref="Cell"/>, not including when in edit mode
        /// </summary>
        /// <value>A <see cref="Type"/>. This value is unaffected by edit mode state of a <see cref="Cell"/>.</value>

        [Browsable( false )]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        [Bindable( false ), ReadOnly( true )]
        public Type EditAsTypeResolved
        {
            get
            {
                // Calling virtual method every time is a perf hit. Call it only once.
                // 
                if ( null == _cachedEditAsTypeResolved )
                    _cachedEditAsTypeResolved = this.GetEditAsTypeResolvedInternal( );

                return _cachedEditAsTypeResolved;
            }
        }

        private Type GetEditAsTypeResolvedInternal( )
        {
            Type type = null;

            type = this.EditAsType;

            if ( type != null )
                return type;


            if ( null != _settings )
                type = _settings.EditAsType;

            if ( null == type && null != _owner )
            {
                if ( _owner.HasFieldSettings )
                    type = _owner.FieldSettings.EditAsType;

                if ( null == type )
                {
                    DataPresenterBase dp = _owner.DataPresenter;

                    if ( null != dp && dp.HasFieldSettings )
                        type = dp.FieldSettings.EditAsType;
                }
            }

            if ( type == null )
                type = this.DefaultEditAsType;

            if ( type != null )
                return type;


            if ( null == type )
                type = this.DataType;

            if ( null == type )
                type = typeof( string );

            return type;
        }
        #endregion EditAsType

        #region Underlying Properties Of RecordsBelow

        #region CellVisibilityWhenGroupedResolved

        /// <summary>
        /// Returns the resolved value of the <see cref="FieldSettings.CellVisibilityWhenGrouped"/> property.
        /// </summary>
        /// <remarks>
        /// <p class="body">This property is resolved in the following order:
        /// <ol>
        /// <li>The <see cref="FieldSettings">FieldSettings</see> for the field - <see cref="FieldSettings.CellVisibilityWhenGrouped"/>
        /// property</li>
        /// <li>The <see cref="FieldLayout.FieldSettings">FieldLayout's FieldSettings</see> -
        /// <see cref="FieldSettings.CellVisibilityWhenGrouped"/> property</li>
        /// <li>The <see cref="DataPresenterBase.FieldSettings">DataPresenterBase's FieldSettings</see> -
        /// <see cref="FieldSettings.CellVisibilityWhenGrouped"/> property</li>
        /// <li>The default of <b>Visibility.Visible</b> is used if all of the above do not provide a value.</li>
        /// </ol>
        /// </p>
        /// </remarks>
        /// <seealso cref="FieldSettings.CellVisibilityWhenGrouped"/>
        /// <seealso cref="FieldLayout.FieldSettings"/>
        /// <seealso cref="DataPresenterBase.FieldSettings"/>	

        public Visibility CellVisibilityWhenGroupedResolved
        {
            get
            {
                if ( this._ignoreFieldVisibilityOverrides )
                    return Visibility.Visible;

                Visibility? value = null;

                // first check on the field's FieldSettings
                if ( null != _settings )
                    value = _settings.CellVisibilityWhenGrouped;

                // next check on the underlying FieldLayout's FieldSettings
                //
                if ( null == value && null != _owner )
                {
                    if ( _owner.HasFieldSettings )
                        value = _owner.FieldSettings.CellVisibilityWhenGrouped;

                    // check on the DataPresenter's FieldSettings
                    //
                    if ( null == value )
                    {
                        DataPresenterBase dp = _owner.DataPresenter;

                        if ( null != dp && dp.HasFieldSettings )
                            value = dp.FieldSettings.CellVisibilityWhenGrouped;
                    }
                }

                return value ?? Visibility.Visible;
            }
        } 

        #endregion //CellVisibilityWhenGroupedResolved

        #region EditModeBehaviorOnDataUpdateResolved

        /// <summary>
        /// Returns the resolved value of the <see cref="FieldSettings.EditModeBehaviorOnDataUpdate"/> property.
        /// </summary>
        /// <remarks>
        /// <p class="body">This property is resolved in the following order:
        /// <ol>
        /// <li>The <see cref="FieldSettings">FieldSettings</see> for the field - <see cref="FieldSettings.EditModeBehaviorOnDataUpdate"/>
        /// property</li>
        /// <li>The <see cref="FieldLayout.FieldSettings">FieldLayout's FieldSettings</see> -
        /// <see cref="FieldSettings.EditModeBehaviorOnDataUpdate"/> property</li>
        /// <li>The <see cref="DataPresenterBase.FieldSettings">DataPresenterBase's FieldSettings</see> -
        /// <see cref="FieldSettings.EditModeBehaviorOnDataUpdate"/> property</li>
        /// <li>The default of <see cref="EditModeBehaviorOnDataUpdate.UpdateEditValue"/> is used if all of the above do not provide a value.</li>
        /// </ol>
        /// </p>
        /// </remarks>
        /// <seealso cref="FieldSettings.EditModeBehaviorOnDataUpdate"/>
        /// <seealso cref="FieldLayout.FieldSettings"/>
        /// <seealso cref="DataPresenterBase.FieldSettings"/>	

        public EditModeBehaviorOnDataUpdate EditModeBehaviorOnDataUpdateResolved
        {
            get
            {
                return this.GetResolvedValue<EditModeBehaviorOnDataUpdate>(
                    FieldSettings.EditModeBehaviorOnDataUpdateProperty, EditModeBehaviorOnDataUpdate.Default, EditModeBehaviorOnDataUpdate.UpdateEditValue );
            }
        } 

        #endregion //EditModeBehaviorOnDataUpdateResolved

        #region ExcelStyleFilterSearchOperatorResolved

        /// <summary>
        /// Returns the resolved value of the <see cref="FieldSettings.ExcelStyleFilterSearchOperator"/> property.
        /// </summary>
        /// <remarks>
        /// <p class="body">This property is resolved in the following order:
        /// <ol>
        /// <li>The <see cref="FieldSettings">FieldSettings</see> for the field - <see cref="FieldSettings.ExcelStyleFilterSearchOperator"/>
        /// property</li>
        /// <li>The <see cref="FieldLayout.FieldSettings">FieldLayout's FieldSettings</see> -
        /// <see cref="FieldSettings.ExcelStyleFilterSearchOperator"/> property</li>
        /// <li>The <see cref="DataPresenterBase.FieldSettings">DataPresenterBase's FieldSettings</see> -
        /// <see cref="FieldSettings.ExcelStyleFilterSearchOperator"/> property</li>
        /// <li>The default of <see cref="ExcelStyleFilterSearchOperator.Like"/> is used if all of the above do not provide a value.</li>
        /// </ol>
        /// </p>
        /// </remarks>
        /// <seealso cref="FieldSettings.ExcelStyleFilterSearchOperator"/>
        /// <seealso cref="FieldLayout.FieldSettings"/>
        /// <seealso cref="DataPresenterBase.FieldSettings"/>
        public ExcelStyleFilterSearchOperator ExcelStyleFilterSearchOperatorResolved
        {
            get
            {
                return this.GetResolvedValue<ExcelStyleFilterSearchOperator>(
                    FieldSettings.ExcelStyleFilterSearchOperatorProperty, 
                    ExcelStyleFilterSearchOperator.Default, ExcelStyleFilterSearchOperator.Like );
            }
        } 

        #endregion //ExcelStyleFilterSearchOperatorResolved	
     
        #region ExpandableFieldRecordExpansionModeResolved

        /// <summary>
        /// Returns the resolved value of the <see cref="FieldSettings.ExpandableFieldRecordExpansionMode"/> property.
        /// </summary>
        /// <remarks>
        /// <p class="body">This property is resolved in the following order:
        /// <ol>
        /// <li>The <see cref="FieldSettings">FieldSettings</see> for the field - <see cref="FieldSettings.ExpandableFieldRecordExpansionMode"/>
        /// property</li>
        /// <li>The default provided by the owning <see cref="FieldLayout"/> is used if the above does not provide a value.</li>
        /// </ol>
        /// </p>
        /// </remarks>
        /// <seealso cref="FieldSettings.ExpandableFieldRecordExpansionMode"/>
        /// <seealso cref="FieldLayout.FieldSettings"/>
        /// <seealso cref="DataPresenterBase.FieldSettings"/>	

        [Browsable( false )]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        [Bindable( true ), ReadOnly( true )]
        public ExpandableFieldRecordExpansionMode ExpandableFieldRecordExpansionModeResolved
        {
            get
            {
                // TreeView mode doesn't use expandable field records.
                // 
                if ( null != this._owner && this._owner.IsTreeView )
                    return ExpandableFieldRecordExpansionMode.ExpandAlways;

                ExpandableFieldRecordExpansionMode value = ExpandableFieldRecordExpansionMode.Default;

                if ( null != this._settings )
                    value = this._settings.ExpandableFieldRecordExpansionMode;

                if ( value != ExpandableFieldRecordExpansionMode.Default )
                    return value;


                if (null != _owner)
                    return this._owner.GetDefaultExpandableFieldRecordExpansionMode(this);
                    

                return ExpandableFieldRecordExpansionMode.ShowExpansionIndicatorIfSiblingsExist;
            }
        } 

        #endregion // ExpandableFieldRecordExpansionModeResolved

        #region ExpandableFieldRecordHeaderDisplayMode

        /// <summary>
        /// Returns the resolved value of the <see cref="FieldSettings.ExpandableFieldRecordHeaderDisplayMode"/> property.
        /// </summary>
        /// <remarks>
        /// <p class="body">This property is resolved in the following order:
        /// <ol>
        /// <li>The <see cref="FieldSettings">FieldSettings</see> for the field - <see cref="FieldSettings.ExpandableFieldRecordHeaderDisplayMode"/>
        /// property</li>
        /// <li>The default provided by the owning <see cref="FieldLayout"/>
        /// is used if the above does not provide a value.</li>
        /// </ol>
        /// </p>
        /// </remarks>
        /// <seealso cref="FieldSettings.ExpandableFieldRecordHeaderDisplayMode"/>
        /// <seealso cref="FieldLayout.FieldSettings"/>
        /// <seealso cref="DataPresenterBase.FieldSettings"/>	

        [Browsable( false )]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        [Bindable( true ), ReadOnly( true )]
        public ExpandableFieldRecordHeaderDisplayMode ExpandableFieldRecordHeaderDisplayModeResolved
        {
            get
            {
                // TreeView mode doesn't use expandable field records.
                // 
                if ( null != this._owner && this._owner.IsTreeView )
                    return ExpandableFieldRecordHeaderDisplayMode.NeverDisplayHeader;

                ExpandableFieldRecordHeaderDisplayMode value = ExpandableFieldRecordHeaderDisplayMode.Default;

                if ( null != this._settings )
                    value = this._settings.ExpandableFieldRecordHeaderDisplayMode;

                if ( value != ExpandableFieldRecordHeaderDisplayMode.Default )
                    return value;


                if (null != _owner)
                    return value = this._owner.GetDefaultExpandableFieldRecordHeaderDisplayMode(this);

                return ExpandableFieldRecordHeaderDisplayMode.AlwaysDisplayHeader;
            }
        } 

        #endregion //ExpandableFieldRecordHeaderDisplayMode

        #region ExpandGroupByRecordsByDefault & ExpandGroupByRecordsByDefaultResolved

        private static void OnExpandGroupByRecordsByDefaultChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            Field field = target as Field;
            field._cachedExpandGroupByRecordsByDefault = (bool?)e.NewValue;
        }

        /// <summary>
        /// Returns or sets whether group-by records corresponding to this field should be expanded by default.
        /// </summary>
        /// <value>A nullable boolean value.</value>
        /// <remarks>
        /// <p class="body">If not set, the value is resolved from the <see cref="FieldSettings"/> and
        /// the group-by records are collapsed by default.</p>
        /// </remarks>
        /// <seealso cref="ExpandGroupByRecordsByDefaultResolved"/>
        [Bindable( true )]
        [TypeConverter( typeof( System.Windows.NullableBoolConverter ) )]
        public bool? ExpandGroupByRecordsByDefault
        {
            get
            {
                return (bool?)this.GetValue( ExpandGroupByRecordsByDefaultProperty );
            }
            set
            {
                this.SetValue( ExpandGroupByRecordsByDefaultProperty, value );
            }
        }

        /// <summary>
        /// Returns a boolean value which is a non-null resolved value of the <see cref="ExpandGroupByRecordsByDefault"/> property.
        /// </summary>
        internal bool ExpandGroupByRecordsByDefaultResolved
        {
            get
            {
                if ( !_cachedExpandGroupByRecordsByDefault.HasValue )
                {
                    this._cachedExpandGroupByRecordsByDefault = this.ExpandGroupByRecordsByDefault;

                    if ( !this._cachedExpandGroupByRecordsByDefault.HasValue )
                    {
                        // By default keep the records collapsed.
                        //
                        this._cachedExpandGroupByRecordsByDefault = this.GetResolvedValue<bool?>(
                            FieldSettings.ExpandGroupByRecordsByDefaultProperty, null, false ).Value;
                    }
                }

                return this._cachedExpandGroupByRecordsByDefault.Value;
            }
        }
        #endregion //ExpandGroupByRecordsByDefault & ExpandGroupByRecordsByDefaultResolved

        #region FilterCellEditorStyleResolved

        /// <summary>
        /// Returns the resolved value of the <see cref="FieldSettings.FilterCellEditorStyle"/> property.
        /// </summary>
        [Browsable( false )]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        [Bindable( true ), ReadOnly( true )]
        public Style FilterCellEditorStyleResolved
        {
            get
            {
                // No filter operand UI, so no style.
                // 
                if ( FilterOperandUIType.None == this.FilterOperandUITypeResolved )
                    return null;

                Style value = null;

                // first check on the field's FieldSettings
                if ( null != _settings )
                    value = _settings.FilterCellEditorStyle;

                if ( null != value )
                    return value;


                // then check on the underlying FieldLayout's FieldSettings and then the DataPresenter's FieldSettings
                //
                if ( null != _owner )
                {
                    if ( _owner.HasFieldSettings )
                        value = _owner.FieldSettings.FilterCellEditorStyle;

                    if ( null != value )
                        return value;

                    if ( null != _owner.DataPresenter && _owner.DataPresenter.HasFieldSettings )
                        value = _owner.DataPresenter.FieldSettings.FilterCellEditorStyle;

                    if ( null != value )
                        return value;
                }

                if ( FilterOperandUITypeResolved == FilterOperandUIType.UseFieldEditor )
                    return this.EditorStyleResolved;

                return null;
            }
        }

        #endregion //FilterCellEditorStyleResolved

        #region FilterCellValuePresenterStyleResolved

        /// <summary>
        /// Returns the resolved value of the <see cref="FieldSettings.FilterCellValuePresenterStyle"/> property.
        /// </summary>
        /// <remarks>
        /// <p class="body">This property is resolved in the following order:
        /// <ol>
        /// <li>The <see cref="FieldSettings">FieldSettings</see> for the field - 
        /// <see cref="FieldSettings.FilterCellValuePresenterStyle"/> property</li>
        /// <li>The <see cref="FieldLayout.FieldSettings">FieldLayout's FieldSettings</see> -
        /// <see cref="FieldSettings.FilterCellValuePresenterStyle"/> property</li>
        /// <li>The <see cref="DataPresenterBase.FieldSettings">DataPresenterBase's FieldSettings</see> -
        /// <see cref="FieldSettings.FilterCellValuePresenterStyle"/> property</li>
        /// <li>Otherwise it returns null.</li>
        /// </ol>
        /// </p>
        /// </remarks>
        /// <seealso cref="FieldSettings.FilterCellValuePresenterStyle"/>
        /// <seealso cref="FieldLayout.FieldSettings"/>
        /// <seealso cref="DataPresenterBase.FieldSettings"/>

        [Browsable( false )]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        [Bindable( true ), ReadOnly( true )]
        public Style FilterCellValuePresenterStyleResolved
        {
            get
            {
                Style value = null;

                // first check on the field's FieldSettings
                if ( null != _settings )
                    value = _settings.FilterCellValuePresenterStyle;

                if ( null != value )
                    return value;


                // then check on the underlying FieldLayout's FieldSettings and then the DataPresenter's FieldSettings
                //
                if ( null != _owner )
                {
                    if ( _owner.HasFieldSettings )
                        value = _owner.FieldSettings.FilterCellValuePresenterStyle;

                    if ( null != value )
                        return value;

                    if ( null != _owner.DataPresenter && _owner.DataPresenter.HasFieldSettings )
                        value = _owner.DataPresenter.FieldSettings.FilterCellValuePresenterStyle;

                    if ( null != value )
                        return value;
                }

                return null;
            }
        } 

        #endregion //FilterCellValuePresenterStyleResolved	
    
        #region FilterClearButtonVisibilityResolved

        /// <summary>
        /// Returns the resolved value of the <see cref="FieldSettings.FilterClearButtonVisibility"/> property.
        /// </summary>
        /// <value>This property is resolved in the following order:
        /// <ol>
        /// <li>The <see cref="FieldSettings">FieldSettings</see> for the field - <see cref="FieldSettings.FilterClearButtonVisibility"/>
        /// property</li>
        /// <li>The <see cref="FieldLayout.FieldSettings">FieldLayout's FieldSettings</see> -
        /// <see cref="FieldSettings.FilterClearButtonVisibility"/> property</li>
        /// <li>The <see cref="DataPresenterBase.FieldSettings">DataPresenterBase's FieldSettings</see> -
        /// <see cref="FieldSettings.FilterClearButtonVisibility"/> property</li>
        /// <li>Otherwise it uses the <see cref="FieldLayout.FilterClearButtonLocationResolved"/> value
        /// to determine whether to show the buttons. If it's the <see cref="FilterClearButtonLocation.FilterCell"/> or 
        /// <see cref="FilterClearButtonLocation.RecordSelectorAndFilterCell"/> then the button is shown otherwise
        /// it isn't.</li>
        /// </ol>
        /// </value>
        /// <seealso cref="FieldSettings.FilterClearButtonVisibility"/>
        /// <seealso cref="FieldLayout.FieldSettings"/>
        /// <seealso cref="DataPresenterBase.FieldSettings"/>	
        /// <seealso cref="FilterClearButtonLocation"/>

        public Visibility FilterClearButtonVisibilityResolved
        {
            get
            {
                Visibility? value = null;


                // first check on the field's FieldSettings
                if ( null != _settings )
                {
                    value = _settings.FilterClearButtonVisibility;

                    if ( value.HasValue )
                        return value.Value;
                }

                if ( null != _owner )
                {
                    // next check on the FieldSettings of the FieldLayout containing this field
                    //
                    FieldSettings fls = _owner.FieldSettingsIfAllocated;

                    if ( null != fls )
                    {
                        value = fls.FilterClearButtonVisibility;

                        if ( value.HasValue )
                            return value.Value;
                    }


                    // next check on the FieldSettings of the DataPresenter
                    //
                    DataPresenterBase dp = null != _owner ? _owner.DataPresenter : null;

                    fls = null != dp ? dp.FieldSettingsIfAllocated : null;

                    if ( null != fls )
                    {
                        value = fls.FilterClearButtonVisibility;

                        if ( value.HasValue )
                            return value.Value;
                    }


                    // otherwise base it on the just the buttons setting
                    //
                    FilterClearButtonLocation flags = _owner.FilterClearButtonLocationResolved;

                    value = FilterClearButtonLocation.FilterCell == flags || FilterClearButtonLocation.RecordSelectorAndFilterCell == flags
                        ? Visibility.Visible  : Visibility.Collapsed;
                }

                return value ?? Visibility.Visible;
            }
        } 
        #endregion //FilterClearButtonVisibilityResolved

        #region FilterConditionOptimizationThresholdResolved

        /// <summary>
        /// Returns the resolved value of <see cref="FieldSettings.FilterConditionOptimizationThreshold"/>.
        /// </summary>
        /// <seealso cref="FieldSettings.FilterConditionOptimizationThreshold"/>
        public int FilterConditionOptimizationThresholdResolved
        {
            get
            {
                return this.GetResolvedValue<int?>( FieldSettings.FilterConditionOptimizationThresholdProperty, null,
                    // It's 2 in excel style mode and 3 otherwise.
                    this.FilterOperandUITypeResolved == FilterOperandUIType.ExcelStyle ? 2 : 3 ).Value;
            }
        }

        #endregion // FilterConditionOptimizationThresholdResolved

        #region FilterEvaluationTriggerResolved

        /// <summary>
        /// Returns the resolved value of the <see cref="FieldSettings.FilterEvaluationTrigger"/> property.
        /// </summary>
        /// <value>This property is resolved in the following order:
        /// <ol>
        /// <li>The <see cref="FieldSettings">FieldSettings</see> for the field - <see cref="FieldSettings.FilterEvaluationTrigger"/>
        /// property. If this is anything but the default</li>
        /// <li>The <see cref="FieldLayout.FieldSettings">FieldLayout's FieldSettings</see> -
        /// <see cref="FieldSettings.FilterEvaluationTrigger"/> property. If this is anything but the default</li>
        /// <li>The <see cref="DataPresenterBase.FieldSettings">DataPresenterBase's FieldSettings</see> -
        /// <see cref="FieldSettings.FilterEvaluationTrigger"/> property. If this is anything but the default</li>
        /// <li>Otherwise it returns the default value of <see cref="FilterEvaluationTrigger.OnCellValueChange"/>.</li>
        /// </ol>
        /// </value>
        /// <seealso cref="FieldSettings.FilterEvaluationTrigger"/>
        /// <seealso cref="FieldLayout.FieldSettings"/>
        /// <seealso cref="DataPresenterBase.FieldSettings"/>	

        public FilterEvaluationTrigger FilterEvaluationTriggerResolved
        {
            get
            {
                FilterEvaluationTrigger value;


                // first check on the field's FieldSettings
                if ( null != _settings )
                {
                    value = _settings.FilterEvaluationTrigger;

                    if ( value != FilterEvaluationTrigger.Default )
                        return value;
                }


                if ( null != _owner )
                {
                    // next check on the underlying FieldLayout's FieldSettings
                    //
                    FieldSettings fls = _owner.FieldSettingsIfAllocated;

                    if ( null != fls )
                    {
                        value = fls.FilterEvaluationTrigger;

                        if ( value != FilterEvaluationTrigger.Default )
                            return value;
                    }

                    // next check on the DataPresenter's FieldSettings
                    //
                    DataPresenterBase dp = null != _owner ? _owner.DataPresenter : null;

                    fls = null != dp ? dp.FieldSettingsIfAllocated : null;

                    if ( null != fls )
                    {
                        value = fls.FilterEvaluationTrigger;

                        if ( value != FilterEvaluationTrigger.Default )
                            return value;
                    }
                }


                // otherwise just return the default value
                //
                return FilterEvaluationTrigger.OnCellValueChange;
            }
        }

        #endregion // FilterEvaluationTriggerResolved

        #region FilterOperandUITypeResolved

        /// <summary>
        /// Returns the resolved value of the <see cref="FieldSettings.FilterOperandUIType"/> property.
        /// </summary>
        /// <value>This property is resolved in the following order:
        /// <ol>
        /// <li>If record filtering is not allowed, <see cref="FilterOperandUIType.None"/> is returned.</li>
        /// <li>The <see cref="FieldSettings">FieldSettings</see> for the field - <see cref="FieldSettings.FilterOperandUIType"/>
        /// property. If this is anything but the default</li>
        /// <li>The <see cref="FieldLayout.FieldSettings">FieldLayout's FieldSettings</see> -
        /// <see cref="FieldSettings.FilterOperandUIType"/> property. If this is anything but the default</li>
        /// <li>The <see cref="DataPresenterBase.FieldSettings">DataPresenterBase's FieldSettings</see> -
        /// <see cref="FieldSettings.FilterOperandUIType"/> property. If this is anything but the default</li>
        /// <li>Otherwise it returns a default value determined by the field.</li>
        /// </ol>
        /// </value>
        /// <seealso cref="FieldSettings.FilterOperandUIType"/>
        /// <seealso cref="FieldLayout.FieldSettings"/>
        /// <seealso cref="DataPresenterBase.FieldSettings"/>

        public FilterOperandUIType FilterOperandUITypeResolved
        {
            get
            {
                if ( !this.AllowRecordFilteringResolved )
                    return FilterOperandUIType.None;

                FilterOperandUIType value;


                // first check on the field's FieldSettings
                if ( null != _settings )
                {
                    value = _settings.FilterOperandUIType;

                    if ( value != FilterOperandUIType.Default )
                        return value;
                }


                if ( null != _owner )
                {
                    // next check on the underlying FieldLayout's FieldSettings
                    //
                    FieldSettings fls = _owner.FieldSettingsIfAllocated;

                    if ( null != fls )
                    {
                        value = fls.FilterOperandUIType;

                        if ( value != FilterOperandUIType.Default )
                            return value;
                    }

                    // next check on the DataPresenter's FieldSettings
                    //
                    DataPresenterBase dp = null != _owner ? _owner.DataPresenter : null;

                    fls = null != dp ? dp.FieldSettingsIfAllocated : null;

                    if ( null != fls )
                    {
                        value = fls.FilterOperandUIType;

                        if ( value != FilterOperandUIType.Default )
                            return value;
                    }
                }


                // last resort - return the default value
                //
                this.VerifyRecordFilterRelatedCache( );
                return _cachedDefaultFilterOperandUIType;
            }
        }

        #endregion //FilterOperandUITypeResolved

        #region FilterOperatorDefaultValueResolved

        /// <summary>
        /// Returns the resolved value of the <see cref="FieldSettings.FilterOperatorDefaultValue"/> property.
        /// </summary>
        /// <value>
        /// <para class="body">This property is resolved in the following order</para>
        /// <ol>
        /// <li>The <see cref="FieldSettings">FieldSettings</see> for the field - <see cref="FieldSettings.FilterOperatorDefaultValue"/>
        /// property. If this is anything but null</li>
        /// <li>The <see cref="FieldLayout.FieldSettings">FieldLayout's FieldSettings</see> -
        /// <see cref="FieldSettings.FilterOperatorDefaultValue"/> property. If this is anything but null</li>
        /// <li>The <see cref="DataPresenterBase.FieldSettings">DataPresenterBase's FieldSettings</see> -
        /// <see cref="FieldSettings.FilterOperatorDefaultValue"/> property. If this is anything but null</li>
        /// <li>Otherwise it returns a default value determined by the field.</li>
        /// </ol>
        /// </value>
        /// <seealso cref="FieldSettings.FilterOperatorDefaultValue"/>
        /// <seealso cref="FieldLayout.FieldSettings"/>
        /// <seealso cref="DataPresenterBase.FieldSettings"/>
        public Infragistics.Windows.Controls.ComparisonOperator FilterOperatorDefaultValueResolved
        {
            get
            {
                ComparisonOperator? value;

                // first check on the field's FieldSettings
                if ( null != _settings )
                {
                    value = _settings.FilterOperatorDefaultValue;

                    if ( value.HasValue )
                        return value.Value;
                }


                if ( null != _owner )
                {
                    // next check on the underlying FieldLayout's FieldSettings
                    //
                    FieldSettings fls = _owner.FieldSettingsIfAllocated;

                    if ( null != fls )
                    {
                        value = fls.FilterOperatorDefaultValue;

                        if ( value.HasValue )
                            return value.Value;
                    }

                    // next check on the DataPresenter's FieldSettings
                    //
                    DataPresenterBase dp = null != _owner ? _owner.DataPresenter : null;

                    fls = null != dp ? dp.FieldSettingsIfAllocated : null;

                    if ( null != fls )
                    {
                        value = fls.FilterOperatorDefaultValue;

                        if ( value.HasValue )
                            return value.Value;
                    }
                }

                this.VerifyRecordFilterRelatedCache( );
                return _cachedDefaultFilterOperatorDefaultValue;
            }
        }

        #endregion // FilterOperatorDefaultValueResolved

        #region FilterOperatorDropDownItemsResolved

        /// <summary>
        /// Returns the resolved value of the <see cref="FieldSettings.FilterOperatorDropDownItems"/> property.
        /// </summary>
        /// <value>
        /// <para class="body">This property is resolved in the following order</para>
        /// <ol>
        /// <li>The <see cref="FieldSettings">FieldSettings</see> for the field - <see cref="FieldSettings.FilterOperatorDropDownItems"/>
        /// property. If this is anything but null</li>
        /// <li>The <see cref="FieldLayout.FieldSettings">FieldLayout's FieldSettings</see> -
        /// <see cref="FieldSettings.FilterOperatorDropDownItems"/> property. If this is anything but null</li>
        /// <li>The <see cref="DataPresenterBase.FieldSettings">DataPresenterBase's FieldSettings</see> -
        /// <see cref="FieldSettings.FilterOperatorDropDownItems"/> property. If this is anything but null</li>
        /// <li>Otherwise it returns a default value determined by the field.</li>
        /// </ol>
        /// </value>
        /// <seealso cref="FieldSettings.FilterOperatorDropDownItems"/>
        /// <seealso cref="FieldLayout.FieldSettings"/>
        /// <seealso cref="DataPresenterBase.FieldSettings"/>
        public Infragistics.Windows.Controls.ComparisonOperatorFlags FilterOperatorDropDownItemsResolved
        {
            get
            {
                ComparisonOperatorFlags? value;

                // first check on the field's FieldSettings
                if ( null != _settings )
                {
                    value = _settings.FilterOperatorDropDownItems;

                    if ( null != value )
                        return this.VerifyComparisonOperatorFlags( value.Value );
                }


                if ( null != _owner )
                {
                    // next check on the underlying FieldLayout's FieldSettings
                    //
                    FieldSettings fls = _owner.FieldSettingsIfAllocated;

                    if ( null != fls )
                    {
                        value = fls.FilterOperatorDropDownItems;

                        if ( null != value )
                            return this.VerifyComparisonOperatorFlags( value.Value );
                    }

                    // next check on the DataPresenter's FieldSettings
                    //
                    DataPresenterBase dp = null != _owner ? _owner.DataPresenter : null;

                    fls = null != dp ? dp.FieldSettingsIfAllocated : null;

                    if ( null != fls )
                    {
                        value = fls.FilterOperatorDropDownItems;

                        if ( null != value )
                            return this.VerifyComparisonOperatorFlags( value.Value );
                    }
                }


                // last resort - return the default value
                this.VerifyRecordFilterRelatedCache( );
                return this.VerifyComparisonOperatorFlags( _cachedDefaultFilterOperatorDropDownItems );
            }
        }

        #endregion // FilterOperatorDropDownItemsResolved

        #region FilterOperatorVisibilityResolved

        /// <summary>
        /// Returns the resolved visibility of the filter operator.
        /// </summary>
        /// <value>
        /// <para class="body">The value is the default determined by the field.</para>
        /// </value>
        /// <seealso cref="FieldSettings.FilterOperatorVisibility"/>

        public Visibility FilterOperatorVisibilityResolved
        {
            get
            {
                this.VerifyRecordFilterRelatedCache( );
                return this._cachedDefaultFilterOperatorVisibility;
            }
        }

        #endregion // FilterOperatorVisibilityResolved

        #endregion //Underlying Properties Of RecordsBelow

        #endregion //Public Properties
    }
}
