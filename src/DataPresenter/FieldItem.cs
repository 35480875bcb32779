using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Threading;
using System.ComponentModel;
using Infragistics.Windows.Helpers;
using Infragistics.Collections;
using Infragistics.Windows.Automation.Peers.DataPresenter;



using Infragistics.Windows.Internal;
using Infragistics.Controls.Layouts.Primitives;
using Infragistics.Windows.DataPresenter.Internal;
using SysMath = System.Math;


using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Data;
using Infragistics.Windows.Controls;
using Infragistics.Windows.Automation;
using Infragistics.Windows.Automation.Peers.DataPresenter;
using Infragistics.Windows.Editors;
using Infragistics.Windows.Editors.Events;
using Infragistics.Windows.Editors.Primitives;




namespace Infragistics.Windows.DataPresenter
{
	#region FieldItem Class














	/// <summary>
	/// Base class for <see cref="Field"/> and <see cref="FieldGroup"/> objects.
	/// </summary>
	/// <remarks>
	/// <para class="body">
	/// <see cref="Field"/> and <see cref="FieldGroup"/> derive from <b>FieldItem</b> and this class provides properties and
	/// methods that are common to both.
	/// </para>
	/// </remarks>
	public abstract partial class FieldItem : DependencyObjectNotifier
	{






		private FieldGroup _parentGroup;
		private int _layoutVersion = 0;
		private Stack<ContentControl> _cachedLabelPresenters;
		private FixedFieldLocation _cachedFixedLocation;
		private Field.FieldFlags _fieldFlags;
		private bool _nameExplicitySet;
		private FilterCellElementKey _filterCellElementKey;
		private CPGridBagLayoutManager _cachedCPLayoutManager;
		private CellElementKey _cellElementKey;
		private LabelElementKey _labelElementKey;
		private Binding _visibilityBinding;
		private FieldLength? _cachedWidth;
		private FieldLength? _cachedHeight;
		private FieldLayoutItem _cellLayoutItem;
		private FieldLayoutItem _labelLayoutItem;
		private GridBagConstraint _layoutConstraint;
		private Field.FieldResizeInfo _explicitResizeInfo;
		private int _labelLineCount;
		private int _indexInParentGroup = -1;
		private int _layoutItemVersion;
		private FieldPosition? _labelOverallPosition;
		private bool _ignoreParentGroupVisibility;

		private FixedFieldLocation _actualFixedLocation;

		private int _autoSizeVersion = 1;

		private object _cachedLabel;
		private TextAlignment? _cachedLabelTextAlignment;
		private TextTrimming? _cachedLabelTextTrimming;
		private TextWrapping? _cachedLabelTextWrapping;
		private Visibility _cachedVisibility;

		private string _cachedName = string.Empty;
		private object _defaultLabel = Field.DefaultValueMarker.Instance;










		internal const double FallbackDefaultHeight = 32d;
		internal const double FallbackDefaultWidth = 120d;

		private int _templateCellIndex = -1;

		internal bool _hasPendingInitialAutoSize = true;



		#region Constructor

		internal FieldItem()
		{
			_cachedFixedLocation = this.FixedLocation;
		}

		#endregion // Constructor

		#region Base overrides

		#region OnPropertyChanged

		/// <summary>
		/// Called when the value of a property has changed on this object.
		/// </summary>
		/// <param name="e">Arguments associated with the property change.</param>
		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
		{
			// get this here before we call base.OnPropertyChanged because that updates the cached resolved
			// version of the new value.
			FieldLayout fl = this.Owner;
			bool? oldAllowLabelVirtualizationResolved = null;
			if (fl != null && e.Property == LabelProperty)
				oldAllowLabelVirtualizationResolved = this.AllowLabelVirtualizationResolved;





			base.OnPropertyChanged(e);


			DependencyProperty property = e.Property;
			if (property == LabelProperty)
			{
				if (fl != null &&
					oldAllowLabelVirtualizationResolved.HasValue && oldAllowLabelVirtualizationResolved.Value != AllowLabelVirtualizationResolved &&
					fl.TemplateDataRecordCache != null)
				{
					fl.BumpTemplateVersion(false);
				}
			}
			else if (property == VisibilityProperty)
			{
				// don't re-generate layout if the owner's DataPresenter isn't set yet
				if (fl != null && fl.DataPresenter != null)
				{
					Field field = this as Field;
					if (field != null)
						fl.Fields.OnIsExpandableFieldInvalidated(field);

					fl.OnFieldVisibilityChanged(this);
				}

				// bump cached version even if not initialized because that will force UI elements 
				// that are locating FieldLayoutItem objects to refresh their cache 
				this.BumpLayoutItemVersion();

				this.RaisePropertyChangedEvent("VisibilityResolved");
			}
		}

		#endregion //OnPropertyChanged

		#endregion // Base overrides

		#region Public Properties

		#region ActualPosition

		/// <summary>
		/// Gets or sets the <see cref="FieldPosition"/> of the field or group. 
		/// </summary>
		/// <remarks>
		/// <para class="body">
		/// <see cref="ActualPosition"/> can be used by an owning <see cref="FieldLayout"/> to determine the actual position
		/// of each field or field group.
		/// </para>
		/// </remarks>
		/// <seealso cref="DataPresenterBase.FieldLayoutResolved"/>
		/// <seealso cref="FieldLayout.AllocateTemplateGridPositions"/>
		/// <seealso cref="FieldLayout.FreeTemplateGridPositions"/>
		/// <seealso cref="FieldLayout.Fields"/>
		/// <seealso cref="FieldLayout.FieldItems"/>
		/// <seealso cref="FieldLayout.FieldSets"/>
		/// <seealso cref="Column"/>
		/// <seealso cref="Row"/>
		/// <seealso cref="ColumnSpan"/>
		/// <seealso cref="RowSpan"/>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public FieldPosition ActualPosition
		{
			get
			{
				FieldLayout fl = this.Owner;

				if (fl != null && fl.IsTreeView && this.IsFieldMapped)
				{
					return this.MappedTreeField.ActualPosition;
				}

				if (fl != null)
				{
					LayoutInfo layoutInfo = fl.GetFieldLayoutInfo(true, false);

					ItemLayoutInfo ili = layoutInfo != null ? layoutInfo[this] : null;

					if (ili != null)
						return new FieldPosition(ili.Column,
							ili.Row,
							ili.ColumnSpan,
							ili.RowSpan);
				}

				// This is only used as a fallback so we preserve the position of fields even 
				// if they have auto generated field layouts.
				//
				Field.FieldGridPosition pos = this.GridPosition;

				if (pos != null && !pos.IsEmpty)
					return new FieldPosition(pos.Column, pos.Row, pos.ColumnSpan, pos.RowSpan);

				return new FieldPosition(
						this.Column,
						this.Row,
						this.ColumnSpan,
						this.RowSpan);
			}
			set
			{
				this.SetActualPosition(value, false);
			}
		}

		#endregion //ActualPosition

		#region AllowCellVirtualizationResolved

		/// <summary>
		/// Returns a resolved version of the AllowCellVirtualization setting
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Bindable(true), ReadOnly(true)]
		public bool AllowCellVirtualizationResolved
		{
			get
			{
				return this.GetAllowCellVirtualizationResolved(null);
			}
		}

		#endregion //AllowCellVirtualizationResolved

		#region AllowLabelVirtualizationResolved

		/// <summary>
		/// Returns a resolved value indicating whether the label of the field or group can be virtualized.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[Bindable(true), ReadOnly(true)]
		public abstract bool AllowLabelVirtualizationResolved
		{
			get;
		}

		#endregion //AllowLabelVirtualizationResolved

		#region AllowFixing

		/// <summary>
		/// Identifies the <see cref="AllowFixing"/> dependency property
		/// </summary>
		public static readonly DependencyProperty AllowFixingProperty = FieldSettings.AllowFixingProperty.AddOwner(typeof(FieldItem),
			new FrameworkPropertyMetadata(new PropertyChangedCallback(OnPromotedPropertyChanged), null));

		private static void OnPromotedPropertyChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			Field field = target as Field;
			if (null != field)
				Field.ProcessResolvedFieldPropertyChanged(field, e);
			else
			{
				FieldItem fieldItem = target as FieldItem;
				fieldItem.RaisePropertyChangedEvent("AllowFixingResolved");
			}
		}

		/// <summary>
		/// Gets/sets whether the field can be fixed.
		/// </summary>
		/// <value>An <see cref="AllowFieldFixing"/> value that indicates whether the field can be fixed.</value>
		/// <remarks>
		/// <para class="body">
		/// <b>AllowFixing</b> determines whether the field can be displayed in a fixed, un-scrollable position.
		/// In layouts that supports fixed fields there will be a fixed location designated for holding fixed fields. 
		/// See the topic <a href="DataPresenter_Features_Fixed_Fields.html" target="_blank">Fixed Fields</a> in the Developer's Guide
		/// for a detailed explanation of fixed fields.
		/// </para>
		/// <para class="body">
		/// When this flag is set for a field that doesn't support fixed fields then run-time logic will ensure
		/// that such fields can not actually be fixed.
		/// </para>
		/// </remarks>
		/// <seealso cref="AllowFixingResolved"/>
		/// <seealso cref="FieldSettings.AllowFixing"/>
		/// <seealso cref="FieldLayoutSettings.AllowFixing"/>
		/// <seealso cref="DataPresenterBase.FieldSettings"/>
		/// <seealso cref="Field.Settings"/>
		/// <seealso cref="FieldLayout.Settings"/>
		[Bindable(true)]
		public AllowFieldFixing AllowFixing
		{
			get
			{
				return (AllowFieldFixing)this.GetValue(FieldItem.AllowFixingProperty);
			}
			set
			{
				this.SetValue(FieldItem.AllowFixingProperty, value);
			}
		}

		/// <summary>
		/// Returns the <see cref="AllowFieldFixing"/> used to determine whether this field can be fixed.
		/// </summary>
		/// <seealso cref="AllowFixing"/>
		/// <seealso cref="FieldSettings.AllowFixing"/>
		/// <seealso cref="FieldLayoutSettings.AllowFixing"/>
		/// <seealso cref="DataPresenterBase.FieldSettings"/>
		/// <seealso cref="Field.Settings"/>
		/// <seealso cref="FieldLayout.Settings"/>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[Bindable(true), ReadOnly(true)]
		public AllowFieldFixing AllowFixingResolved
		{
			get
			{
				if (this.ParentFieldGroup != null)
					return AllowFieldFixing.No;
				AllowFieldFixing allowFixing = this.AllowFixing;
				if (allowFixing != AllowFieldFixing.Default)
					return allowFixing;
				FieldLayout fieldLayout = this.Owner;
				DataPresenterBase dataPresenter = fieldLayout != null ? fieldLayout.DataPresenter : null;
				if (dataPresenter != null && dataPresenter.IsFixedFieldsSupportedResolved)
				{
					Field field = this as Field;
					if (field != null && field.HasSettings)
						allowFixing = field.Settings.AllowFixing;
					if (allowFixing == AllowFieldFixing.Default && fieldLayout != null)
						allowFixing = fieldLayout.GetDefaultAllowFieldFixing();
				}
				if (allowFixing != AllowFieldFixing.Default)
					return allowFixing;
				return AllowFieldFixing.No;
			}
		}

		#endregion //AllowFixing

		#region AllowHiding

		/// <summary>
		/// Identifies the <see cref="AllowHiding"/> dependency property
		/// </summary>
		public static readonly DependencyProperty AllowHidingProperty = FieldSettings.AllowHidingProperty.AddOwner(typeof(FieldItem),
			new FrameworkPropertyMetadata(new PropertyChangedCallback(OnPromotedPropertyChanged), null));

		/// <summary>
		/// Gets/sets whether the field can be hidden.
		/// </summary>
		/// <value>An <see cref="AllowFieldHiding"/> value that indicates whether the field can be hidden.</value>
		/// <remarks>
		/// <para class="body">
		/// <b>AllowHiding</b> determines whether the field can be hidden from the user.
		/// See the topic <a href="DataPresenter_Features_Field_Hiding_in_UI.html" target="_blank">Toggling Field Hiding in UI</a> 
		/// for a detailed explanation of field hiding in the user interface.
		/// </para>
		/// </remarks>
		/// <seealso cref="AllowHidingResolved"/>
		/// <seealso cref="FieldSettings.AllowHiding"/>
		/// <seealso cref="FieldLayoutSettings.AllowHiding"/>
		/// <seealso cref="DataPresenterBase.FieldSettings"/>
		/// <seealso cref="Field.Settings"/>
		/// <seealso cref="FieldLayout.Settings"/>
		[Bindable(true)]
		public AllowFieldHiding AllowHiding
		{
			get
			{
				return (AllowFieldHiding)this.GetValue(FieldItem.AllowHidingProperty);
			}
			set
			{
				this.SetValue(FieldItem.AllowHidingProperty, value);
			}
		}

		/// <summary>
		/// Returns a resolved version of the 'AllowHiding' property
		/// </summary>
		[Browsable(false)]
		
		
		public AllowFieldHiding AllowHidingResolved
		{
			get	{ return this.AllowHidingResolved_internal; }
		}

		#endregion //AllowHiding

		#region AllowResize

		/// <summary>
		/// Identifies the <see cref="AllowResize"/> dependency property
		/// </summary>
		public static readonly DependencyProperty AllowResizeProperty = FieldSettings.AllowResizeProperty.AddOwner(typeof(FieldItem),
			new FrameworkPropertyMetadata(new PropertyChangedCallback(OnPromotedPropertyChanged), null));

		/// <summary>
		/// Gets/sets whether the width/height of this field can be changed by the user. An unset value implies that the resolved value will be taken from either the Field.Settings.AllowResize, FieldLayout.Settings.AllowResize/FieldLayout.FieldSettings.AllowResize or DataPresenterBase.FieldSettings.AllowResize whichever is specified in that order.
		/// </summary>
		/// <value>A Nullable&lt;bool&gt; that indicates whether the width/height of the field can be changed if the user dragging the border to the left/right or top/bottom of the field's header. </value>
		/// <remarks>
		/// <para class="body">
		/// <b>AllowResize</b> property determines whether the field's width/height can be resized by the user. The field cannot be resized by using the left/right edges of the column headers or the top/bottom edges of the row headers. 
		/// <seealso cref="FieldLayoutSettings.AllowResize"/>
		/// <seealso cref="FieldLayout.FieldSettings"/>
		/// <seealso cref="FieldLayout.Settings"/>
		/// <seealso cref="DataPresenterBase.FieldSettings"/>
		/// </para>
		/// When this flag is set to null for a field then <see cref="AllowResizeResolved"/> indicates the resolved value by checking the <see cref="Field.Settings"/>, <see cref="FieldLayout.Settings"/>, <see cref="FieldLayout.FieldSettings"/> and the <see cref="DataPresenterBase.FieldSettings"/>, whichever is specified in that order. If none of these setting are specified, <see cref="AllowResizeResolved"/> defaults to <b>true</b>.
		/// </remarks>
		/// <seealso cref="AllowResizeResolved"/>
		/// <seealso cref="FieldSettings.AllowResize"/>
		/// <seealso cref="FieldLayoutSettings.AllowResize"/>
		/// <seealso cref="DataPresenterBase.FieldSettings"/>
		/// <seealso cref="Field.Settings"/>
		/// <seealso cref="FieldLayout.Settings"/>
		[Bindable(true)]
		[TypeConverter(typeof(NullableConverter<bool>))]
		public Nullable<bool> AllowResize
		{
			get { return (Nullable<bool>)this.GetValue(FieldItem.AllowResizeProperty); }
			set { this.SetValue(FieldItem.AllowResizeProperty, value); }
		}

		/// <summary>
		/// Returns a resolved version of the 'AllowResize' property.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Bindable(true), ReadOnly(true)]
		public bool AllowResizeResolved
		{
			get
			{
				Nullable<bool> allowResize = this.AllowResize;
				if (allowResize.HasValue)
					return allowResize.Value;

				Field field = this as Field;

				if ( null != field && field.SettingsIfAllocated != null)
					allowResize = field.Settings.AllowResize;

				if (allowResize.HasValue)
					return allowResize.Value;

				return this.Owner == null || this.Owner.GetDefaultAllowResize(this);				
			}
		}

		#endregion //AllowResize

		#region CellContentAlignmentResolved

		/// <summary>
		/// Returns the resolved position of the label relative to the cell.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[Bindable(true), ReadOnly(true)]
		public abstract CellContentAlignment CellContentAlignmentResolved
		{
			get;
		}

		#endregion //CellContentAlignmentResolved

		#region Column

		/// <summary>
		/// Identifies the <see cref="Column"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ColumnProperty = DependencyProperty.Register("Column",
			typeof(int), typeof(FieldItem), new FrameworkPropertyMetadata(0, new PropertyChangedCallback(OnRowOrColumnChange)),
			new ValidateValueCallback(OnValidateRowColumnSetting));

		private static bool OnValidateRowColumnSetting(object value)
		{
			return (0 <= (int)value);
		}

		private static void OnRowOrColumnChange(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			FieldItem fieldItem = target as FieldItem;

			if (null != fieldItem 
				&& null != fieldItem.Owner 
				&& null != fieldItem.Owner.DataPresenter
				&& fieldItem.VisibilityResolved != System.Windows.Visibility.Collapsed)
					fieldItem.Owner.PostDelayedInvalidation(true);
		}

		/// <summary>
		/// Gets/sets the index of the column that contains the field/group (a group may span one or more columns).
		/// </summary>
		/// <value>An <see cref="Int32"/> value that indicates the index of the column in which this field/group is located.</value>
		/// <remarks>
		/// <para class="body"><b>Note:</b> The column and row properties are 0-based indexes.</para>
		/// </remarks>
		/// <seealso cref="ColumnSpan"/>
		/// <seealso cref="ActualPosition"/>
		/// <seealso cref="FieldLayout.AllocateTemplateGridPositions"/>
		/// <seealso cref="FieldLayout.FreeTemplateGridPositions"/>
		/// <seealso cref="Row"/>
		/// <seealso cref="RowSpan"/>
		[Bindable(true)]
		public int Column
		{
			get
			{
				return (int)this.GetValue(FieldItem.ColumnProperty);
			}
			set
			{
				this.SetValue(FieldItem.ColumnProperty, value);
			}
		}

		/// <summary>
		/// Determines if the property should be serialized by a VisualDesigner that respects
		/// the EditorBrowsable attribute.
		/// </summary>
		/// <returns>True if the property should be serialized</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeColumn()
		{
			return this.Column > 0;
		}

		/// <summary>
		/// Resets the property to its default value
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetColumn()
		{
			this.ClearValue(FieldItem.ColumnProperty);
		}

		#endregion //Column

		#region ColumnSpan

		/// <summary>
		/// Identifies the <see cref="ColumnSpan"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ColumnSpanProperty = DependencyProperty.Register("ColumnSpan",
			typeof(int), typeof(FieldItem), new FrameworkPropertyMetadata(1, new PropertyChangedCallback(OnRowOrColumnChange), new CoerceValueCallback(OnCoerceRowColumnSpan)));

		private static object OnCoerceRowColumnSpan(DependencyObject target, object value)
		{
			if (1 <= (int)value)
				return value;

			return 1;
		}

		/// <summary>
		/// Gets/sets the number of columns that the field/group spans (groups only).
		/// </summary>
		/// <value>An <see cref="Int32"/> value that indicates the number of columns that a field spans.</value>
		/// <remarks>
		/// <para class="body">
		/// A field can occupy more than one column by setting this property. For example, if a field is two columns wide,
		/// you would set this property so that the field is two columns wide.
		/// </para>
		/// <para class="body"><b>Note:</b> The column and row properties are 0-based indexes.</para>
		/// </remarks>
		/// <seealso cref="Column"/>
		[Bindable(true)]
		public int ColumnSpan
		{
			get
			{
				return (int)this.GetValue(FieldItem.ColumnSpanProperty);
			}
			set
			{
				this.SetValue(FieldItem.ColumnSpanProperty, value);
			}
		}

		/// <summary>
		/// Determines if the property should be serialized by a VisualDesigner that respects
		/// the EditorBrowsable attribute.
		/// </summary>
		/// <returns>True if the property should be serialized</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeColumnSpan()
		{
			return this.ColumnSpan >= 0;
		}

		/// <summary>
		/// Resets the property to its default value
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetColumnSpan()
		{
			this.ClearValue(FieldItem.ColumnSpanProperty);
		}

		#endregion //ColumnSpan















		#region FixedButtonVisibility

		internal static readonly DependencyPropertyKey FixedButtonVisibilityPropertyKey = DependencyProperty.RegisterReadOnly("FixedButtonVisibility",
			typeof(Visibility), typeof(FieldItem), new FrameworkPropertyMetadata(KnownBoxes.VisibilityCollapsedBox));

		/// <summary>
		/// Identifies the <see cref="DependencyProperty"/> of the same name for this object.
		/// </summary>
		public static readonly DependencyProperty FixedButtonVisibilityProperty = FixedButtonVisibilityPropertyKey.DependencyProperty;

		/// <summary>
		/// Returns whether a pin button is associated with the field.
		/// </summary>
		/// <remarks>
		/// <para class="body">This property is used by the element associated with the <see cref="FieldLayout"/> to pin or unpin the field.</para>
		/// </remarks>
		[Bindable(true), ReadOnly(true)]
		public Visibility FixedButtonVisibility
		{
			get { return (Visibility)this.GetValue(FieldItem.FixedButtonVisibilityProperty); }
		} 

		#endregion //FixedButtonVisibility

		#region FixedLocation

		/// <summary>
		/// Identifies the <see cref="FixedLocation"/> dependency property
		/// </summary>
		public static readonly DependencyProperty FixedLocationProperty = DependencyProperty.Register("FixedLocation",
			typeof(FixedFieldLocation), typeof(FieldItem), new FrameworkPropertyMetadata(FixedFieldLocation.Scrollable,
				new PropertyChangedCallback(OnFixedLocationChanged), new CoerceValueCallback(CoerceFixedLocation)));

		private static object FixedFieldLocationScrollable = FixedFieldLocation.Scrollable;

		private static object CoerceFixedLocation(DependencyObject d, object newValue)
		{
			FieldItem field = d as FieldItem;
			FieldLayout fieldLayout = field.Owner;

			if (field.ParentFieldGroup != null)
				return field.ParentFieldGroup.FixedLocation;

			DataPresenterBase dataPresenter = fieldLayout != null ? fieldLayout.DataPresenter : null;

			Field f = field as Field;
			if (f != null && f.IsFieldMapped)
				return f.MappedTreeField_NoVerify.FixedLocation;

			field._actualFixedLocation = (FixedFieldLocation)newValue;
			if (dataPresenter != null && !dataPresenter.IsFixedFieldsSupportedResolved)
				return FieldItem.FixedFieldLocationScrollable;
			return newValue;
		}

		internal FixedFieldLocation ActualFixedLocation
		{
			get
			{
				if (this.IsFieldMapped)
					return this.MappedTreeField.ActualFixedLocation;

				return _actualFixedLocation;
			}
		}

		private static void OnFixedLocationChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
		{
			FieldItem field = dependencyObject as FieldItem;

			field._cachedFixedLocation = (FixedFieldLocation)e.NewValue;

			if (dependencyObject.ReadLocalValue(e.Property) == DependencyProperty.UnsetValue)
				field._actualFixedLocation = (FixedFieldLocation)e.Property.GetMetadata(dependencyObject).DefaultValue;

			field.VerifyFixedState();

			FieldLayout fieldLayout = field.Owner;
			if (fieldLayout != null)
			{
				fieldLayout.DirtyFixedState();

				DataPresenterBase dataPresenter = fieldLayout.DataPresenter;
				if (dataPresenter != null && field.ParentFieldGroup == null && false == dataPresenter.IsApplyingCustomizations)
				{
					if (false == fieldLayout.IsInFieldInitialization)
						fieldLayout.ShouldCreateDragFieldLayout = true;

					if (false == field.GetFlag(Field.FieldFlags.SuppressFixedLocationInvalidate))
						fieldLayout.InvalidateGeneratedStylesAsnyc(false, false);
				}

				if (field is FieldGroup)
				{
					foreach (FieldItem childField in ((FieldGroup)field).Children)
					{
						// force the children to re-evaluate their fixed location
						childField.CoerceValue(FieldItem.FixedLocationProperty);
					}
				}
			}
		}

		/// <summary>
		/// Gets/sets the <see cref="FixedFieldLocation"/> for where a fixed field should be docked.
		/// </summary>
		/// <value>A <see cref="FixedFieldLocation"/> enum that indicates where a fixed field should be positioned.</value>
		/// <remarks>
		/// <para class="body">
		/// This property specifies the area docked <see cref="FixedFieldLocation.FixedToNearEdge">near</see>, 
		/// <see cref="FixedFieldLocation.FixedToFarEdge">far</see> or <see cref="FixedFieldLocation.Scrollable">between</see>
		/// them for the field. For more detailed information about fixed fields go to 
		/// <a href="DataPresenter_Features_Fixed_Fields.html">Fixed Fields</a>.
		/// </para>
		/// </remarks>
		[Bindable(true)]
		public FixedFieldLocation FixedLocation
		{
			get
			{
				if (this.IsFieldMapped)
					return this.MappedTreeField.FixedLocation;

				return _cachedFixedLocation;
			}
			set
			{
				this.SetValue(FieldItem.FixedLocationProperty, value);
			}
		}

		/// <summary>
		/// Determines if the property should be serialized by a VisualDesigner that respects
		/// the EditorBrowsable attribute.
		/// </summary>
		/// <returns>True if the property should be serialized</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeFixedLocation()
		{
			return Utilities.ShouldSerialize(FieldItem.FixedLocationProperty, this);
		}

		/// <summary>
		/// Resets the property to its default value
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetFixedLocation()
		{
			this.ClearValue(FieldItem.FixedLocationProperty);
		}

		#endregion //FixedLocation

		#region HasLabel

		/// <summary>
		/// Returns whether the field or group has a non-empty label.
		/// </summary>
		[ReadOnly(true)]
		[Browsable(false)]
		public bool HasLabel
		{
			get
			{
				return _cachedLabel != null && (!(_cachedLabel is string) || ((string)_cachedLabel).Length > 0);
			}
		}

		#endregion //HasLabel

		#region Height

		/// <summary>
		/// Identifies the <see cref="Height"/> dependency property
		/// </summary>
		public static readonly DependencyProperty HeightProperty = FieldSettings.HeightProperty.AddOwner(typeof(FieldItem),
			new FrameworkPropertyMetadata(new PropertyChangedCallback(OnWidthHeightChanged)));

		private static void OnWidthHeightChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			FieldItem fieldItem = d as FieldItem;

			bool isHeight = e.Property == FieldItem.HeightProperty;

			if (isHeight)
				fieldItem._cachedHeight = null;
			else
				fieldItem._cachedWidth = null;

			if (null != fieldItem.ExplicitResizeInfoMember)
			{
				fieldItem.ExplicitResizeInfoMember.ClearExplicit(true, !isHeight);
				fieldItem.ExplicitResizeInfoMember.ClearExplicit(false, !isHeight);
			}

			if (null != fieldItem.Owner)
			{
				fieldItem.Owner.OnFieldWidthHeightChanged();
			}
		}

		/// <summary>
		/// Gets/sets the height of the field. An unset value implies that the actual height of fields/label will be based on the <see cref="FieldLayout.AutoFit"/> and <see cref="DataPresenterBase.AutoFit"/> which ever is specified first. 
		/// </summary>
		/// <value>A <see cref="Nullable&lt;FieldLength&gt;"/> that specifies the height of the field.</value>
		/// <remarks>
		/// <para class="body">The setting is used to specify a <see cref="FieldLength"/> (auto, fixed, relative/*/'star') for this field and its label. </para>
		/// </remarks>
		/// <seealso cref="FieldLayoutSettings.AutoFit"/>
		/// <seealso cref="FieldLayout.AutoFit"/>
		/// <seealso cref="DataPresenterBase.AutoFit"/>
		/// <seealso cref="FieldSettings.Height"/>
		/// <seealso cref="FieldLayoutSettings.LabelLocation"/>
		/// <seealso cref="FieldLayout.LabelLocation"/>
		/// <seealso cref="DataPresenterBase.LabelLocation"/>
		/// <seealso cref="DataPresenterBase.CardSettings"/>
		/// <seealso cref="DataPresenterBase.FieldSettings"/>
		[Bindable(true)]
		public Nullable<FieldLength> Height
		{
			get { return (Nullable<FieldLength>)this.GetValue(FieldItem.HeightProperty); }
			set { this.SetValue(FieldItem.HeightProperty, value); }
		}

		#endregion //Height

		#region IsFixed

		internal static readonly DependencyPropertyKey IsFixedPropertyKey = DependencyProperty.RegisterReadOnly("IsFixed",
			typeof(bool), typeof(FieldItem), new FrameworkPropertyMetadata(KnownBoxes.FalseBox));

		/// <summary>
		/// Identifies the <see cref="DependencyProperty"/> of the same name for this object.
		/// </summary>
		public static readonly DependencyProperty IsFixedProperty = IsFixedPropertyKey.DependencyProperty;

		/// <summary>
		/// Returns whether the field is currently displayed in a fixed location.
		/// </summary>
		[Bindable(true), ReadOnly(true)]
		public bool IsFixed
		{
			get { return (bool)this.GetValue(FieldItem.IsFixedProperty); }
		} 

		#endregion //IsFixed

		#region IsFixedStateChanging

		internal static readonly DependencyPropertyKey IsFixedStateChangingPropertyKey = DependencyProperty.RegisterReadOnly("IsFixedStateChanging",
			typeof(bool), typeof(FieldItem), new FrameworkPropertyMetadata(KnownBoxes.FalseBox));

		/// <summary>
		/// Identifies the <see cref="DependencyProperty"/> of the same name for this object.
		/// </summary>
		public static readonly DependencyProperty IsFixedStateChangingProperty = IsFixedStateChangingPropertyKey.DependencyProperty;

		/// <summary>
		/// Returns whether the fixed state is currently being changed.
		/// </summary>
		/// <remarks>
		/// <para class="body">This property can be used to attach animations to fields that are being fixed or unfixed.</para>
		/// </remarks>
		[Bindable(true), ReadOnly(true)]
		public bool IsFixedStateChanging
		{
			get { return (bool)this.GetValue(FieldItem.IsFixedStateChangingProperty); }
		} 

		#endregion //IsFixedStateChanging

		#region IsVisibleWhenParentGroupIsCollapsed

		/// <summary>
		/// Identifies the <see cref="IsVisibleWhenParentGroupIsCollapsed"/> dependency property
		/// </summary>
		public static readonly DependencyProperty IsVisibleWhenParentGroupIsCollapsedProperty = DependencyProperty.Register("IsVisibleWhenParentGroupIsCollapsed",
			typeof(bool), typeof(FieldItem), new FrameworkPropertyMetadata(KnownBoxes.FalseBox));

		/// <summary>
		/// Determines whether the field, if a child of a collapsed <see cref="FieldGroup"/>, should still be visible.
		/// </summary>
		/// <value>An <see cref="Boolean"/> value that indicates whether the field will be visible if its parent field group is collapsed.</value>
		/// <remarks>
		/// <para class="body">When the parent <see cref="FieldGroup"/> to a <see cref="Field"/> is collapsed then it is normally hidden from view. By setting the <b>IsVisibleWhenParentGroupIsCollapsed</b> on the field, that field will remain visible when the parent group is collapsed.</para>
		/// </remarks>
		/// <seealso cref="ParentFieldGroup"/>
		/// <seealso cref="FieldGroup.IsCollapsed"/>
		public bool IsVisibleWhenParentGroupIsCollapsed
		{
			get
			{
				return (bool)this.GetValue(FieldItem.IsVisibleWhenParentGroupIsCollapsedProperty);
			}
			set
			{
				this.SetValue(FieldItem.IsVisibleWhenParentGroupIsCollapsedProperty, value);
			}
		}

		#endregion //IsVisibleWhenParentGroupIsCollapsed

		#region Label

		/// <summary>
		/// Identifies the <see cref="Label"/> dependency property
		/// </summary>
		public static readonly DependencyProperty LabelProperty = DependencyProperty.Register("Label",
			typeof(object), typeof(FieldItem), new FrameworkPropertyMetadata(Field.DefaultValueMarker.Instance,
				new PropertyChangedCallback(OnLabelChanged), new CoerceValueCallback(CoerceLabel)));

		private static object CoerceLabel(DependencyObject target, object value)
		{
			if (value == Field.DefaultValueMarker.Instance)
			{
				FieldItem item = target as FieldItem;

				if (item != null && item._defaultLabel != Field.DefaultValueMarker.Instance)
					return item._defaultLabel;

				return null;
			}

			return value;
		}

		private static void OnLabelChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
		{
			FieldItem fieldItem	= (FieldItem)dependencyObject;

			object newValue = e.NewValue;
			object oldValue = fieldItem._cachedLabel;

			if (newValue == Field.DefaultValueMarker.Instance)
			{
				if (fieldItem._defaultLabel == Field.DefaultValueMarker.Instance)
					fieldItem._defaultLabel = null;
				else
					fieldItem._cachedLabel = fieldItem._defaultLabel;

				fieldItem.CoerceValue(FieldItem.LabelProperty);
			}
			else
			{
				fieldItem._cachedLabel = newValue;
			}

			if (fieldItem.IsPlaceholderForTreeViewInternal)
				return;

			int lineCount = Utilities.GetLineCount(fieldItem._cachedLabel as string);

			if (fieldItem._labelLineCount == lineCount && object.Equals(oldValue, fieldItem._cachedLabel))
				return;

			if (fieldItem.Owner != null)
			{
				fieldItem.Owner.OnLabelChanged();

				if (lineCount != fieldItem._labelLineCount)
					fieldItem.Owner.InternalVersion++;

				fieldItem.Owner.AutoSizeInfo.OnLabelChanged(fieldItem);
			}

			fieldItem._labelLineCount = lineCount;

			fieldItem.BumpLayoutItemVersion();
		}

		/// <summary>
		/// Gets/sets the text displayed as the label for the field.
		/// </summary>
		/// <value>An object that gets displayed in the label for the field.</value>
		/// <remarks>
		/// <para class="body">If this property is not set, the value of the <see cref="Name"/> property will be used.</para>
		/// <para class="note"><b>Note:</b> The object assigned to this property can be used by the data cell to determine type specific behavior. For example, if you assign a <see cref="ValueList"/> object to the this property the the <see cref="DataPresenterBase"/> will automatically display that list using a drop-down editor.</para> 
		/// </remarks>
		[Bindable(true)]
		public object Label
		{
			get
			{
				return _cachedLabel;
			}
			set
			{
				this.SetValue(FieldItem.LabelProperty, value);
			}
		}

		internal void InitializeDefaultLabel(object value)
		{
			_defaultLabel = value;
			this.CoerceValue(FieldItem.LabelProperty);
		}

		/// <summary>
		/// Determines if the property should be serialized by a VisualDesigner that respects
		/// the EditorBrowsable attribute.
		/// </summary>
		/// <returns>True if the property should be serialized</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeLabel()
		{
			BaseValueSource source = DependencyPropertyHelper.GetValueSource(this, FieldItem.LabelProperty).BaseValueSource;
			return source >= BaseValueSource.Local;
		}

		/// <summary>
		/// Resets the property to its default value
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetLabel()
		{
			this.ClearValue(FieldItem.LabelProperty);
		}

		#endregion //Label

		#region LabelHeightResolved

		/// <summary>
		/// Gets a resolved value for the height of the label
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Bindable(true), ReadOnly(true)]
		public double LabelHeightResolved
		{
			get
			{
				FieldLayout fl = this.Owner;

				if (fl != null)
				{
					Size s = VirtualizingDataRecordCellPanel.GetTemplateItemSize(this, true);
					double maxHeight = this.LabelMaxHeightResolved;

					if (false == double.IsNaN(maxHeight) && s.Height > maxHeight)
						s.Height = maxHeight;

					return s.Height;
				}

				return this.LabelHeightResolvedInternal;
			}
		}

		internal double LabelHeightResolvedInternal
		{
			get
			{
				double resolvedHeight = this.GetLabelHeightResolvedHelper(false, false);

				if (false == double.IsNaN(resolvedHeight))
					return resolvedHeight;

				#region Veer off into groups to determine actual height
				// if we still haven't gotten a height set then do voodo
				if (this.CellPositionInternal.RowSpan > 1)
					return double.NaN;

				FieldLayout fl = this.Owner;

				bool hasResizableLabel = true;
				if (fl != null)
				{
					if (fl.IsHorizontal)
						hasResizableLabel = false;
					else
						hasResizableLabel = fl.IsDataRecordSizedToContent;
				}
				if (hasResizableLabel)
					return double.NaN;

				resolvedHeight = this.GetCellHeightResolvedHelper(false);

				if (false == double.IsNaN(resolvedHeight))
					return resolvedHeight;
				#endregion // Veer off into groups to determine actual height

				return this.GetDefaultHeight(true);
			}
		}

		internal double GetLabelHeightResolvedHelper(bool provideDefault, bool forceDefault)
		{
			// first see if we have an explict width/height for the field
			FieldSize sizeAux = this.GetResizeSize(true, false);

			if (true == sizeAux.HasExplicitSize)
			{
				ViewBase vw = GridUtilities.GetView(this) as ViewBase;
				Orientation orientation = (Orientation)(vw != null ? vw.LogicalOrientation : Orientation.Vertical);

				// if the fields are horizontal then use the explicit value here since
				// we are using it to size the height of the column header
				if (Orientation.Horizontal == orientation)
					return sizeAux.Value;	
			}

			// then look at height
			FieldLength height = this.GetWidthOrHeight(false);

			// of there is an absolute height and we should sync with the cell, use that
			if (height.IsAbsolute && this.SyncCellLabelHeight)
				return height.Value;
			
			// if the label has an auto height and it still has auto sizing info, 
			// base it off the size (BR22678 - in card view we don't want to do this)
			if (height.IsAnyAuto && sizeAux.HasAutoModeSize)
				return sizeAux.Value;

			// then look on the settings.
			double resolvedHeight = this.GetResolvedValue(FieldSettings.LabelHeightProperty, double.NaN, double.NaN);

			if (false == double.IsNaN(resolvedHeight))
				return resolvedHeight;

			if (provideDefault)
			{
				resolvedHeight = this.GetDefaultHeight(true);

				if ( forceDefault && double.IsNaN(resolvedHeight) )
					return FieldItem.FallbackDefaultHeight;

				return resolvedHeight;
			}

			return double.NaN;
		}

		#endregion //LabelHeightResolved

		#region LabelMaxHeightResolved

		/// <summary>
		/// Gets the resolved <see cref="FieldSettings.LabelMaxHeight"/> taking into account the values specified at the <see cref="DataPresenterBase"/>, <see cref="FieldLayout"/> and field levels.
		/// </summary>
		/// <seealso cref="LabelMaxWidthResolved"/>
		/// <seealso cref="LabelMaxHeightResolved"/>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Bindable(true), ReadOnly(true)]
		public double LabelMaxHeightResolved
		{
			get
			{
				// By default there is no max height for the label in fieldgroups (in horz layouts)
				FieldGroup group = this as FieldGroup;
				if (group != null)
				{
					FieldLayout fieldLayout = this.Owner;

					if (fieldLayout != null && fieldLayout.IsHorizontal)
						return double.PositiveInfinity;
				}

				double resolvedValue = this.GetResolvedValue<double>(FieldSettings.LabelMaxHeightProperty, double.NaN, double.PositiveInfinity);

				return resolvedValue;
			}
		}

		#endregion //LabelMaxHeightResolved

		#region LabelMaxWidthResolved

		/// <summary>
		/// Gets the resolved <see cref="FieldSettings.LabelMaxWidth"/> taking into account the values specified at the <see cref="DataPresenterBase"/>, <see cref="FieldLayout"/> and field levels.
		/// </summary>
		/// <seealso cref="LabelMaxHeightResolved"/>
		/// <seealso cref="LabelMaxWidthResolved"/>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Bindable(true), ReadOnly(true)]
		public double LabelMaxWidthResolved
		{
			get
			{
				// By default there is no max width for the label in fieldgroups (in vert layouts)
				FieldGroup group = this as FieldGroup;
				if (group != null)
				{
					FieldLayout fieldLayout = this.Owner;

					if (fieldLayout != null && fieldLayout.IsHorizontal == false)
						return double.PositiveInfinity;
				}

				double resolvedValue = this.GetResolvedValue(FieldSettings.LabelMaxWidthProperty, double.NaN, double.PositiveInfinity);

				return resolvedValue;
			}
		}

		#endregion //LabelMaxWidthResolved

		#region LabelMinHeightResolved

		/// <summary>
		/// Gets the resolved <see cref="FieldSettings.LabelMinHeight"/> taking into account the values specified at the <see cref="DataPresenterBase"/>, <see cref="FieldLayout"/> and field levels.
		/// </summary>
		/// <seealso cref="LabelMinWidthResolved"/>
		/// <seealso cref="LabelMinHeightResolved"/>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Bindable(true), ReadOnly(true)]
		public double LabelMinHeightResolved
		{
			get
			{
				double resolvedValue = this.GetResolvedValue(FieldSettings.LabelMinHeightProperty, double.NaN, 0d);

				return resolvedValue;
			}
		}

		#endregion //LabelMinHeightResolved

		#region LabelMinWidthResolved

		/// <summary>
		/// Gets the resolved <see cref="FieldSettings.LabelMinWidth"/> taking into account the values specified at the <see cref="DataPresenterBase"/>, <see cref="FieldLayout"/> and field levels.
		/// </summary>
		/// <seealso cref="LabelMinWidthResolved"/>
		/// <seealso cref="LabelMinHeightResolved"/>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Bindable(true), ReadOnly(true)]
		public double LabelMinWidthResolved
		{
			get
			{
				double resolvedValue = this.GetResolvedValue(FieldSettings.LabelMinWidthProperty, double.NaN, 0d);

				return resolvedValue;
			}
		}

		#endregion //LabelMinWidthResolved

		#region LabelTextAlignment

		/// <summary>
		/// Identifies the <see cref="LabelTextAlignment"/> dependency property
		/// </summary>
		public static readonly DependencyProperty LabelTextAlignmentProperty = FieldSettings.LabelTextAlignmentProperty.AddOwner(typeof(FieldItem),
			new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnLabelTextAlignmentChanged)));

		private static void OnLabelTextAlignmentChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
		{
			FieldItem fieldItem	= (FieldItem)dependencyObject;

			TextAlignment? newValue = (TextAlignment?)e.NewValue;

			fieldItem._cachedLabelTextAlignment = newValue;

			fieldItem.RaisePropertyChangedEventHelper("LabelTextAlignmentResolved");
		}

		/// <summary>
		/// Gets/sets the alignment of the text in the labels of the field.
		/// </summary>
		/// <remarks>
		/// <para class="body">If a value of <b>null</b> has been specified for this property, the alignment inherited from the parent <see cref="ViewBase.LabelSettings"/> will be used.</para>
		/// </remarks>
		/// <seealso cref="FieldSettings.LabelTextAlignment"/>
		/// <seealso cref="FieldLayoutSettings.LabelTextAlignment"/>
		/// <seealso cref="DataPresenterBase.FieldSettings"/>
		/// <seealso cref="FieldLayout.Settings"/>
		/// <seealso cref="DataPresenterBase.CardSettings"/>
		/// <seealso cref="CardView.LabelSettings"/>
		[Bindable(true), TypeConverter(typeof(NullableConverter<TextAlignment>))]
		public TextAlignment? LabelTextAlignment
		{
			get
			{
				return _cachedLabelTextAlignment;
			}
			set
			{
				this.SetValue(FieldItem.LabelTextAlignmentProperty, value);
			}
		}

		#endregion //LabelTextAlignment

		#region LabelTextTrimming

		/// <summary>
		/// Identifies the <see cref="LabelTextTrimming"/> dependency property
		/// </summary>
		public static readonly DependencyProperty LabelTextTrimmingProperty = FieldSettings.LabelTextTrimmingProperty.AddOwner(typeof(FieldItem),
			new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnLabelTextTrimmingChanged)));

		private static void OnLabelTextTrimmingChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
		{
			FieldItem fieldItem	= (FieldItem)dependencyObject;

			TextTrimming? newValue = (TextTrimming?)e.NewValue;

			fieldItem._cachedLabelTextTrimming = newValue;

			fieldItem.RaisePropertyChangedEventHelper("LabelTextTrimmingResolved");
		}

		/// <summary>
		/// Gets/sets whether and how trimming of the text in the labels of this field should occur.
		/// </summary>
		/// <value>A TextAlignment enumeration that determines how trimming of the text in the labels of this field should occur.</value>
		/// <remarks>
		/// <para class="body">If a value of <b>null</b> has been specified for this property, the setting inherited from the parent <see cref="ViewBase.LabelSettings"/> will be used.</para>
		/// </remarks>
		/// <seealso cref="FieldSettings.LabelTextTrimming"/>
		/// <seealso cref="FieldLayoutSettings.LabelTextTrimming"/>
		/// <seealso cref="DataPresenterBase.FieldSettings"/>
		/// <seealso cref="FieldLayout.Settings"/>
		/// <seealso cref="DataPresenterBase.CardSettings"/>
		/// <seealso cref="CardView.LabelSettings"/>
		[Bindable(true), TypeConverter(typeof(NullableConverter<TextTrimming>))]
		public TextTrimming? LabelTextTrimming
		{
			get
			{
				return _cachedLabelTextTrimming;
			}
			set
			{
				this.SetValue(FieldItem.LabelTextTrimmingProperty, value);
			}
		}

		#endregion //LabelTextTrimming

		#region LabelTextWrapping

		/// <summary>
		/// Identifies the <see cref="LabelTextWrapping"/> dependency property
		/// </summary>
		public static readonly DependencyProperty LabelTextWrappingProperty = FieldSettings.LabelTextWrappingProperty.AddOwner(typeof(FieldItem),
			new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnLabelTextWrappingChanged)));

		private static void OnLabelTextWrappingChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
		{
			FieldItem fieldItem	= (FieldItem)dependencyObject;

			TextWrapping? newValue = (TextWrapping?)e.NewValue;

			fieldItem._cachedLabelTextWrapping = newValue;

			fieldItem.RaisePropertyChangedEventHelper("LabelTextWrappingResolved");
		}

		/// <summary>
		/// Gets/sets how to wrap text in the labels of the field.
		/// </summary>
		/// <value>A TextWrapping enumeration indicating how to wrap the text in the labels of this field.</value>
		/// <remarks>
		/// <para class="body">If a value of <b>null</b> has been specified for this property, the setting inherited from the parent <see cref="ViewBase.LabelSettings"/> will be used.</para>
		/// </remarks>
		/// <seealso cref="FieldSettings.LabelTextWrapping"/>
		/// <seealso cref="FieldLayoutSettings.LabelTextWrapping"/>
		/// <seealso cref="DataPresenterBase.FieldSettings"/>
		/// <seealso cref="FieldLayout.Settings"/>
		/// <seealso cref="DataPresenterBase.CardSettings"/>
		/// <seealso cref="CardView.LabelSettings"/>
		[Bindable(true), TypeConverter(typeof(NullableConverter<TextWrapping>))]
		public TextWrapping? LabelTextWrapping
		{
			get
			{
				return _cachedLabelTextWrapping;
			}
			set
			{
				this.SetValue(FieldItem.LabelTextWrappingProperty, value);
			}
		}

		/// <summary>
		/// Returns the resolved horizontal alignment of the field's label text.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false), Bindable(true), ReadOnly(true)]
		public virtual TextAlignment LabelTextAlignmentResolved
		{
			get
			{
				if (_cachedLabelTextAlignment.HasValue)
					return _cachedLabelTextAlignment.Value;

				if (this.Owner != null)
					return this.Owner.GetDefaultLabelTextAlignment(this);

				return TextAlignment.Left;
			}
		}

		/// <summary>
		/// Returns the resolved trimming of the field's text within a label.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false), Bindable(true), ReadOnly(true)]
		public virtual TextTrimming LabelTextTrimmingResolved
		{
			get
			{
				if (_cachedLabelTextTrimming.HasValue)
					return _cachedLabelTextTrimming.Value;

				if (this.Owner != null)
					return this.Owner.GetDefaultLabelTextTrimming(this);

				return TextTrimming.None;
			}
		}

		/// <summary>
		/// Returns a resolved value indicating how the text in the label for this field wraps if it extends beyond the edge of the field.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false), Bindable(true), ReadOnly(true)]
		public virtual TextWrapping LabelTextWrappingResolved
		{
			get
			{
				if (_cachedLabelTextWrapping.HasValue)
					return _cachedLabelTextWrapping.Value;

				if (this.Owner != null)
					return this.Owner.GetDefaultLabelTextWrapping(this);

				return TextWrapping.NoWrap;
			}
		}

		#endregion //LabelTextWrapping

		#region LabelWidthResolved

		/// <summary>
		/// Gets a resolved value for the width of the label
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Bindable(true), ReadOnly(true)]
		public double LabelWidthResolved
		{
			get
			{
                FieldLayout fl = this.Owner;
                if ( fl != null )
                {
                    Size s = VirtualizingDataRecordCellPanel.GetTemplateItemSize(this, /*label*/ true);
                    double maxWidth = this.LabelMaxWidthResolved;

                    if (false == double.IsNaN(maxWidth) && s.Width > maxWidth)
                        s.Width = maxWidth;

                    return s.Width;
                }
                
                return this.LabelWidthResolvedInternal;
			}
		}

        internal double LabelWidthResolvedInternal
		{
			get
			{
				double resolvedWidth = this.GetLabelWidthResolvedHelper(false, false);

				if (false == double.IsNaN(resolvedWidth))
					return resolvedWidth;

				#region Veer off into groups to determine actual width
				// if we still haven't gotten a width set then do voodo
				if (this.CellPositionInternal.ColumnSpan > 1)
					return double.NaN;

				FieldLayout fl = this.Owner;

				bool hasResizableLabel = true;
				if (fl != null)
				{
					if ( false == fl.IsHorizontal )
						hasResizableLabel = false;
					else
						hasResizableLabel = fl.IsDataRecordSizedToContent;
				}
				if (hasResizableLabel)
					return double.NaN;

				resolvedWidth = this.GetCellWidthResolvedHelper(false);

				if (false == double.IsNaN(resolvedWidth))
					return resolvedWidth;
				#endregion // Veer off into groups to determine actual width

				return this.GetDefaultWidth(true);
			}
		}

		internal double GetLabelWidthResolvedHelper(bool provideDefault, bool forceDefault)
		{
			// first see if we have an explict width/height for the field
			FieldSize sizeAux = this.GetResizeSize(true, true);

			if (true == sizeAux.HasExplicitSize)
			{
				ViewBase vw = GridUtilities.GetView(this) as ViewBase;

				Orientation orientation = (Orientation)(vw != null ? vw.LogicalOrientation : Orientation.Vertical);

				// if the fields are vertical then use the explicit value here since
				// we are using it to size the width of the column header
				if (Orientation.Vertical == orientation)
					return sizeAux.Value;

			}

			// then look at width
			FieldLength width = this.GetWidthOrHeight(true);

			// of there is an absolute width and we should sync with the cell, use that
			if (width.IsAbsolute && this.SyncCellLabelWidth)
				return width.Value;

			// if the label has an auto width and it still has auto sizing info, 
			// base it off the size (BR22678 - in card view we don't want to do this)
			if (width.IsAnyAuto && sizeAux.HasAutoModeSize)
				return sizeAux.Value;

			// then look on the settings.
			double resolvedWidth = this.GetResolvedValue(FieldSettings.LabelWidthProperty, double.NaN, double.NaN);

			if (false == double.IsNaN(resolvedWidth))
				return resolvedWidth;

			if (provideDefault)
			{
				resolvedWidth = this.GetDefaultWidth(true);
				if ( forceDefault && double.IsNaN(resolvedWidth) )
					return FieldItem.FallbackDefaultWidth;
				return resolvedWidth;
			}

			return double.NaN;
		}

		#endregion //LabelWidthResolved

		#region OverallLabelPosition

		/// <summary>
		/// Returns the range where the label for the field or group appears.
		/// </summary>
		/// <remarks>
		/// <para class="body">This property contains a <see cref="FieldPosition"/> object that describes the <see cref="FieldPosition.Row"/>,
		/// <see cref="FieldPosition.Column"/>, <see cref="FieldPosition.RowSpan"/> and <see cref="FieldPosition.ColumnSpan"/> that the
		/// option occupies. Be aware that the returned value may <b>not</b> reflect the actual position of the label for the field or group
		/// if the field layout resolves any overlaps after the field layout is generated.</para>
		/// </remarks>
		/// <seealso cref="DataPresenterBase.FieldLayoutResolved"/>
		/// <seealso cref="FieldSet"/>
		/// <seealso cref="Field"/>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[ReadOnly(true)]
		public FieldPosition? OverallLabelPosition
		{
			get
			{
				if (this.IsFieldMapped)
					return this.MappedTreeField.OverallLabelPosition;

				return _labelOverallPosition;
			}
		}

		#endregion //OverallLabelPosition

		#region Name

		/// <summary>
		/// Identifies the <see cref="Name"/> dependency property
		/// </summary>
		public static readonly DependencyProperty NameProperty = DependencyProperty.Register("Name",
			typeof(string), typeof(FieldItem), new FrameworkPropertyMetadata(string.Empty, new PropertyChangedCallback(OnNameChanged)));

		private static void OnNameChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			FieldItem fieldItem = target as FieldItem;

			if (null != fieldItem)
			{



				fieldItem._nameExplicitySet = true;

				// if this FieldItem is the place holder for a mapped tree field
				// then don't send the change event, but cahce the new value
				if (fieldItem.IsPlaceholderForTreeViewInternal)
				{
					fieldItem._cachedName = e.NewValue as string;
					
					// also set the DefaultLabel and Label
					fieldItem._defaultLabel = e.NewValue as string;

					fieldItem.CoerceValue(FieldItem.LabelProperty);
					return;
				}

				if (fieldItem.Owner != null)
					fieldItem.Owner.Fields.OnFieldNameChanged(fieldItem, (string)e.NewValue, (string)e.OldValue);

				fieldItem._cachedName = (string)fieldItem.GetValue(FieldItem.NameProperty);

				// if the default label was set to the name then update it
				if (fieldItem._defaultLabel == Field.DefaultValueMarker.Instance ||
					(fieldItem._defaultLabel is string && string.Compare((string)e.OldValue, (string)fieldItem._defaultLabel)==0))
				{
					fieldItem._defaultLabel = fieldItem._cachedName;

					fieldItem.CoerceValue(FieldItem.LabelProperty);
				}
			}
		}

		/// <summary>
		/// Gets/sets the name of this field or group.
		/// </summary>
		public string Name
		{
			get{ return _cachedName;}
			set
			{
				this.SetValue(FieldItem.NameProperty, value);
			}
		}

		/// <summary>
		/// Determines if the property should be serialized by a VisualDesigner that respects
		/// the EditorBrowsable attribute.
		/// </summary>
		/// <returns>True if the property should be serialized</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeName()
		{
			return _nameExplicitySet && _cachedName != null && _cachedName.Length > 0;
		}

		/// <summary>
		/// Resets the Name property to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetName()
		{
			if (this.ShouldSerializeName())
				this.ClearValue(FieldItem.NameProperty);
		}

		#endregion //Name

		#region Owner

		/// <summary>
		/// Returns the <see cref="FieldLayout"/> that owns this field or group.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public abstract FieldLayout Owner
		{
			get;
		}

		#endregion //Owner	

		#region ParentFieldGroup

		/// <summary>
		/// Gets the parent field group for this object.
		/// </summary>
		/// <value>A <see cref="FieldGroup"/> that represents the parent of the object. A null reference implies there is no parent.</value>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public FieldGroup ParentFieldGroup
		{
			get 
			{
				if (null == _parentGroup)
					return null;

				// ignore the group if it isn't from our owner (BR31921)
				if (_parentGroup.Owner == null ||
					_parentGroup.Owner != this.Owner)
					return null;

				return _parentGroup; 
			}
		}

		#endregion //ParentFieldGroup

		#region Row

		/// <summary>
		/// Identifies the <see cref="Row"/> dependency property
		/// </summary>
		public static readonly DependencyProperty RowProperty = DependencyProperty.Register("Row",
			typeof(int), typeof(FieldItem), new FrameworkPropertyMetadata(0, new PropertyChangedCallback(OnRowOrColumnChange)),
			new ValidateValueCallback(OnValidateRowColumnSetting));

		/// <summary>
		/// Gets/sets the index of the row that contains the field/group (a group may span one or more rows).
        /// </summary>
		/// <value>An <see cref="Int32"/> value that indicates the index of the row in which this field/group is located.</value>
		/// <remarks>
		/// <para class="body"><b>Note:</b> The column and row properties are 0-based indexes.</para>
		/// </remarks>
		/// <seealso cref="ColumnSpan"/>
		/// <seealso cref="ActualPosition"/>
		/// <seealso cref="FieldLayout.AllocateTemplateGridPositions"/>
		/// <seealso cref="FieldLayout.FreeTemplateGridPositions"/>
		/// <seealso cref="Column"/>
		/// <seealso cref="RowSpan"/>
		[Bindable(true)]
		public int Row
		{
			get
			{
				return (int)this.GetValue(FieldItem.RowProperty);
			}
			set
			{
				this.SetValue(FieldItem.RowProperty, value);
			}
		}

		/// <summary>
		/// Determines if the property should be serialized by a VisualDesigner that respects
		/// the EditorBrowsable attribute.
		/// </summary>
		/// <returns>True if the property should be serialized</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeRow()
		{
			return this.Row > 0;
		}

		/// <summary>
		/// Resets the property to its default value
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetRow()
		{
			this.ClearValue(FieldItem.RowProperty);
		}

		#endregion //Row

		#region RowSpan

		/// <summary>
		/// Identifies the <see cref="RowSpan"/> dependency property
		/// </summary>
		public static readonly DependencyProperty RowSpanProperty = DependencyProperty.Register("RowSpan",
			typeof(int), typeof(FieldItem), new FrameworkPropertyMetadata(1, new PropertyChangedCallback(OnRowOrColumnChange), new CoerceValueCallback(OnCoerceRowColumnSpan)));

		/// <summary>
		/// Gets/sets the number of rows that the field/group spans.
		/// </summary>
		/// <value>An <see cref="Int32"/> value that indicates the number of rows that a field/group spans.</value>
		/// <remarks>
		/// <para class="body">
		/// A field/group can occupy more than one row by setting this property. For example, if a field/group is two rows tall,
		/// you would set this property so that the field/group is two rows tall and it occupys two rows in the same column.
		/// </para>
		/// <para class="body"><b>Note:</b> The column and row properties are 0-based indexes.</para>
		/// </remarks>
		/// <seealso cref="Column"/>
		/// <seealso cref="ColumnSpan"/>
		[Bindable(true)]
		public int RowSpan
		{
			get
			{
				return (int)this.GetValue(FieldItem.RowSpanProperty);
			}
			set
			{
				this.SetValue(FieldItem.RowSpanProperty, value);
			}
		}

		/// <summary>
		/// Determines if the property should be serialized by a VisualDesigner that respects
		/// the EditorBrowsable attribute.
		/// </summary>
		/// <returns>True if the property should be serialized</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeRowSpan()
		{
			return this.RowSpan >= 0;
		}

		/// <summary>
		/// Resets the property to its default value
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetRowSpan()
		{
			this.ClearValue(FieldItem.RowSpanProperty);
		}

		#endregion //RowSpan

		#region Tag

		/// <summary>
		/// Identifies the <see cref="Tag"/> dependency property
		/// </summary>
		public static readonly DependencyProperty TagProperty = FrameworkElement.TagProperty.AddOwner(typeof(FieldItem));

		/// <summary>
		/// Gets/sets custom data associated with the Field or FieldGroup.
		/// </summary>
		[Localizability(LocalizationCategory.NeverLocalize)]
		[Infragistics.Windows.Internal.CloneBehavior(Infragistics.Windows.Internal.CloneBehavior.Reference)]
		public object Tag
		{
			get
			{
				return this.GetValue(FieldItem.TagProperty);
			}
			set
			{
				this.SetValue(FieldItem.TagProperty, value);
			}
		}

		#endregion //Tag

		#region ToolTip

		/// <summary>
		/// Identifies the <see cref="ToolTip"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ToolTipProperty = DependencyProperty.Register("ToolTip",
			typeof(object), typeof(FieldItem), new FrameworkPropertyMetadata(null));

		/// <summary>
		/// Gets/sets the ToolTip associated with the Field or FieldGroup.
		/// </summary>
		[Bindable(true)]
		public object ToolTip
		{
			get { return this.GetValue(FieldItem.ToolTipProperty); }
			set	{ this.SetValue(FieldItem.ToolTipProperty, value); }
		}

		#endregion //ToolTip

		#region Visibility

		/// <summary>
		/// Identifies the <see cref="Visibility"/> dependency property
		/// </summary>
		public static readonly DependencyProperty VisibilityProperty = DependencyProperty.Register("Visibility",
			typeof(Visibility), typeof(FieldItem), new FrameworkPropertyMetadata(KnownBoxes.VisibilityVisibleBox, new PropertyChangedCallback(OnVisibilityChanged)));

		private static void OnVisibilityChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
		{
			FieldItem fieldItem	= dependencyObject as FieldItem;
			Visibility visibility = (Visibility)e.NewValue;

			fieldItem._cachedVisibility = visibility;

			// bump cached version even if not initialized because that will force UI elements 
			// that are locating FieldLayoutItem objects to refresh their cache 
			fieldItem.BumpLayoutItemVersion();

			fieldItem.RaisePropertyChangedEvent("VisibilityResolved");

			FieldGroup group = fieldItem as FieldGroup;

			if (group != null)
			{
				foreach (FieldItem childField in group.Children.GetFieldItems(true,true,true))
				{
					childField.RaisePropertyChangedEvent("VisibilityResolved");
				}
			}
		}

		/// <summary>
		/// Gets/sets the visibility of the field or FieldGroup.
		/// </summary>
		/// <value>A <see cref="Visibility"/> enumeration that indicates whether the field or FieldGroup is displayed in the layout.</value>
		[Bindable(true)]
		public Visibility Visibility
		{
			get { return _cachedVisibility; }
			set { this.SetValue(FieldItem.VisibilityProperty, value); }
		}

		/// <summary>
		/// Determines if the property should be serialized by a VisualDesigner that respects
		/// the EditorBrowsable attribute.
		/// </summary>
		/// <returns>True if the property should be serialized</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeVisibility()
		{
			return Visibility.Visible != this.Visibility;
		}

		/// <summary>
		/// Resets the property to its default value
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetVisibility()
		{
			this.ClearValue(FieldItem.VisibilityProperty);
		}

		#endregion //Visibility

		#region VisibilityResolved

		/// <summary>
		/// Returns a resolved version of Visibility.
		/// </summary>
		/// <remarks>
		/// <para class="note">
		/// <b>Note:</b> In essense this property returns the 'worst case' visibility by checking the
		/// visibility of any parent <see cref="FieldGroup"/>, if one exists, and the field's own <see cref="Visibility"/> property as well. 
		/// <seealso cref="FieldGroup.IsCollapsed"/>
		/// <seealso cref="IsVisibleWhenParentGroupIsCollapsed"/>
		/// </para>
		/// </remarks>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[Bindable(true), ReadOnly(true)]
		public virtual Visibility VisibilityResolved
		{
			get
			{
				if (this.ParentFieldGroup != null && false == _ignoreParentGroupVisibility)
				{
					Visibility visibility = _parentGroup.VisibilityResolved;
					if (visibility != Visibility.Visible)
						return visibility;

					if (_parentGroup.IsCollapsed && 
						this.IsVisibleWhenParentGroupIsCollapsed == false)
						return Visibility.Collapsed;
				}

				if (this.IsFieldMapped && Visibility.Visible == _cachedVisibility)
					return this.MappedTreeField.VisibilityResolved;

				return _cachedVisibility;
			}
		}

		#endregion //VisibilityResolved

		#region Width

		/// <summary>
		/// Identifies the <see cref="Width"/> dependency property
		/// </summary>
		public static readonly DependencyProperty WidthProperty = FieldSettings.WidthProperty.AddOwner(typeof(FieldItem),
			new FrameworkPropertyMetadata(new PropertyChangedCallback(OnWidthHeightChanged)));

		/// <summary>
		/// Gets/sets the width of the field. An unset value implies that the actual width of fields/label will be based on the <see cref="FieldLayout.AutoFit"/> and <see cref="DataPresenterBase.AutoFit"/> which ever is specified first.
		/// </summary>
		/// <value>A <see cref="Nullable&lt;FieldLength&gt;"/> that specifies the  width of the field.</value>
		/// <remarks>
		/// <para class="body">The setting is used to specify a <see cref="FieldLength"/> (auto, fixed, relative/*/'star') for this field and its label.</para>
		/// </remarks>
		/// <seealso cref="FieldSettings.Width"/>
		/// <seealso cref="FieldLayoutSettings.AutoFit"/>
		/// <seealso cref="FieldLayout.AutoFit"/>
		/// <seealso cref="DataPresenterBase.AutoFit"/>
		/// <seealso cref="FieldLayoutSettings.LabelLocation"/>
		/// <seealso cref="FieldLayout.LabelLocation"/>
		/// <seealso cref="DataPresenterBase.LabelLocation"/>
		/// <seealso cref="DataPresenterBase.CardSettings"/>
		/// <seealso cref="DataPresenterBase.FieldSettings"/>
		/// <seealso cref="DataPresenterBase.CardSettings"/>
		[Bindable(true)]
		public Nullable<FieldLength> Width
		{
			get { return (Nullable<FieldLength>)this.GetValue(FieldItem.WidthProperty); }
			set { this.SetValue(FieldItem.WidthProperty, value); }
		} 

		#endregion //Width

		#endregion // Public Properties

		#region Internal Properties

		#region AllowGroupByResolved_Internal

		internal virtual bool AllowGroupByResolved_Internal
		{
			get { return false; }
		}

		#endregion //AllowGroupByResolved_Internal

		#region AllowHidingResolved_internal

		internal virtual AllowFieldHiding AllowHidingResolved_internal
		{
			get 
			{
				AllowFieldHiding value = this.AllowHiding;

				// If AllowHiding is default then
				// check for resolved values
				if (value == AllowFieldHiding.Default)
				{
					value = this.GetResolvedValue(FieldSettings.AllowHidingProperty, AllowFieldHiding.Default, AllowFieldHiding.Default);

					if (value == AllowFieldHiding.Default)
						value = this.Owner != null && this.Owner.IsFieldChooserUIEnabled ? AllowFieldHiding.Collapse : AllowFieldHiding.Hide;
				}
				
				return value;
			}
		}

		#endregion //AllowHidingResolved_internal

		#region AllowUnGroupByResolved_Internal

		internal virtual bool AllowUnGrouping
		{
			get	{ return false; }
		}

		#endregion //AllowUnGroupByResolved_Internal

		#region AutoSizeOptionsResolved

		internal FieldAutoSizeOptions AutoSizeOptionsResolved
		{
			get
			{
				if (this.IsFieldMapped)
					return this.MappedTreeField.AutoSizeOptionsResolved;

				return 
					this.GetResolvedValue<FieldAutoSizeOptions?>(FieldSettings.AutoSizeOptionsProperty, null, this.AutoSizeOptionsDefault).Value
					& this.AutoSizeOptionsDefault;
			}
		}

		#endregion //AutoSizeOptionsResolved

		#region AutoSizeOptionsDefault

		internal virtual FieldAutoSizeOptions AutoSizeOptionsDefault
		{
			get { return FieldAutoSizeOptions.Label; }
		}

		#endregion //AutoSizeOptionsDefault

		#region AutoSizeScopeResolved

		internal FieldAutoSizeScope AutoSizeScopeResolved
		{
			get
			{
				if (this.IsFieldMapped)
					return this.MappedTreeField.AutoSizeScopeResolved;

				FieldAutoSizeScope scope = this.GetResolvedValue(FieldSettings.AutoSizeScopeProperty, 
					FieldAutoSizeScope.Default, FieldAutoSizeScope.RecordsInView);

				
				// If the scope is RecordsInView check if the dtaapresenter is a report control and
				// if so switch to ViewableRecords mode because in a report there are no scrollbars
				if (scope == FieldAutoSizeScope.RecordsInView)
				{
					FieldLayout fl = this.Owner;
					DataPresenterBase dp = fl != null ? fl.DataPresenter : null;

					if (dp != null && dp.IsReportControl)
						return FieldAutoSizeScope.ViewableRecords;
				}
				
				return scope;
			}
		}

		#endregion //AutoSizeScopeResolved

		#region AutoSizeVersion

		internal int AutoSizeVersion
		{
			get
			{
				if (this.IsFieldMapped)
					return this.MappedTreeField.AutoSizeVersion;

				return _autoSizeVersion;
			}
			set { _autoSizeVersion = value; }
		} 

		#endregion //AutoSizeVersion

		#region CellMaxHeightResolved_Internal

		internal virtual double CellMaxHeightResolved_Internal
		{
			get { return double.PositiveInfinity; }
		}

		#endregion //CellMaxHeightResolved_Internal

		#region CellMaxWidthResolved_Internal

		internal virtual double CellMaxWidthResolved_Internal
		{
			get	{ return double.PositiveInfinity; }
		}

		#endregion //CellMaxWidthResolved_Internal

		#region CellMinHeightResolved_Internal

		internal virtual double CellMinHeightResolved_Internal
		{
			get { return 0; }
		}

		#endregion //CellMinHeightResolved_Internal

		#region CellMinWidthResolved_Internal

		internal virtual double CellMinWidthResolved_Internal
		{
			get	{ return 0; }
		}

		#endregion //CellMinWidthResolved_Internal

		#region CellPresenterStyleResolved

		internal Style CellPresenterStyleResolved
		{
			get
			{
				return this.GetResolvedValue(FieldSettings.CellPresenterStyleProperty, (Style)null, (Style)null);
			}
		}

		#endregion //CellPresenterStyleResolved	
    
		#region CachedLabel

		internal object CachedLabel
		{
			get { return _cachedLabel; }
		}

		#endregion //CachedLabel

		#region CellElementKey

		internal CellElementKey CellElementKey
		{
			get
			{
				this.VerifyLayoutVersion();

				if (null == _cellElementKey)
					_cellElementKey = new CellElementKey(this);

				return _cellElementKey;
			}
		}

		#endregion //CellElementKey

		#region CellLayoutConstraint

		internal IGridBagConstraint CellLayoutConstraint
		{
			get
			{
				if (this.IsFieldMapped)
					return this.MappedTreeField.CellLayoutConstraint;

				if (this.Owner != null && this.Owner.UseCellPresenters == true)
					return this.CellLayoutItem;

				return this.LayoutConstraint;
			}
		}

		#endregion //CellLayoutConstraint

		#region CellLayoutItem

		internal FieldLayoutItem CellLayoutItem
		{
			get
			{
				if ( null == _cellLayoutItem )
					_cellLayoutItem = new FieldLayoutItem(this, false);

				return _cellLayoutItem;
			}
		}

		#endregion //CellLayoutItem	

		#region CellPositionInternal

		internal Field.FieldGridPosition CellPositionInternal
		{
			get
			{
				return _cellPosition;
			}
		}

		#endregion //CellPositionInternal

		#region DataPresenter

		internal DataPresenterBase DataPresenter
		{
			get
			{
				FieldLayout layout = this.Owner;
				if (layout == null )
					return null;

				return layout.DataPresenter;	
			}
		}

		#endregion //DataPresenter

		#region DefaultLabel

		internal object DefaultLabel
		{
			get { return _defaultLabel; }
		}

		#endregion //DefaultLabel

		#region ExplicitResizeInfo

		internal Field.FieldResizeInfo ExplicitResizeInfo
		{
			get
			{
				if (this.IsFieldMapped)
					return this.MappedTreeField.ExplicitResizeInfo;

				if (null == _explicitResizeInfo)
					_explicitResizeInfo = new Field.FieldResizeInfo(this);

				return _explicitResizeInfo;
			}
		}

		internal Field.FieldResizeInfo ExplicitResizeInfoIfAllocated
		{
			get
			{
				if (this.IsFieldMapped)
					return this.MappedTreeField.ExplicitResizeInfoIfAllocated;

				return _explicitResizeInfo;
			}
		}

		internal Field.FieldResizeInfo ExplicitResizeInfoMember
		{
			get { return _explicitResizeInfo; }
		}

		#endregion //ExplicitResizeInfo

		#region FilterCellElementKey

		internal FilterCellElementKey FilterCellElementKey
		{
			get
			{
				this.VerifyLayoutVersion();

				if (null == _filterCellElementKey)
					_filterCellElementKey = new FilterCellElementKey(this);

				return _filterCellElementKey;
			}
		}

		#endregion //FilterCellElementKey

		#region GridPosition

		internal Field.FieldGridPosition GridPosition
		{
			get
			{
				if (this.IsFieldMapped)
					return this.MappedTreeField.GridPosition;

				return _cellPosition;
			}
		}

		#endregion //GridPosition

		#region IndexForCompare

		internal virtual int IndexForCompare
		{
			get
			{
				return -1;
			}
		}

		#endregion //IndexForCompare

		#region IndexInternal

		internal abstract int IndexInternal
		{
			get;
		}

		#endregion //IndexInternal

		#region IndexInParentGroup

		internal int IndexInParentGroup
		{
			get
			{
				FieldLayout layout = this.Owner;
				if (layout == null)
					return -1;

				FieldGroup parentGroup = this.ParentFieldGroup;

				FieldItemCollection items = parentGroup != null ? parentGroup.Children : layout.FieldItems;

				int index = _indexInParentGroup;
				if ( index < 0 || 
					index >= items.Count ||
					items[index] != this )
				{
					// clear the index for all siblings so that we don't
					// make incorrect assumptions 
					_indexInParentGroup = -1;

					int i = 0;
					for (int count = items.Count; i < count; i++)
					{
						items[i]._indexInParentGroup = i;
					}

					index = _indexInParentGroup;
				}

				return index;
			}
		}

		#endregion //IndexInParentGroup

		#region IsCellVirtualized

		internal bool IsCellVirtualized
		{
			get { return this.GetFlag(Field.FieldFlags.CellVirtualized); }
			set { this.SetFlag(Field.FieldFlags.CellVirtualized, value); }
		}

		#endregion //IsCellVirtualized

		#region IsFieldMapped

		internal virtual bool IsFieldMapped
		{
			get
			{
				return this.MappedTreeField != null;
			}
		}

		#endregion //IsFieldMapped

		#region IsFieldMapped_NoVerify

		internal virtual bool IsFieldMapped_NoVerify
		{
			get
			{
				return this.MappedTreeField != null;
			}
		}

		#endregion //IsFieldMapped_NoVerify

		#region IsFilterCellVirtualized

		internal bool IsFilterCellVirtualized
		{
			get { return this.GetFlag(Field.FieldFlags.FilterCellVirtualized); }
			set { this.SetFlag(Field.FieldFlags.FilterCellVirtualized, value); }
		}

		#endregion //IsFilterCellVirtualized

		#region IsGroupBy_Internal

		internal virtual bool IsGroupBy_Internal
		{
			get { return false; }
		}

		#endregion //IsGroupBy_Internal

		#region IsLabelVirtualized

		internal bool IsLabelVirtualized
		{
			get { return this.GetFlag(Field.FieldFlags.LabelVirtualized); }
			set { this.SetFlag(Field.FieldFlags.LabelVirtualized, value); }
		}

		#endregion //IsLabelVirtualized

		#region IsInLayout

		/// <summary>
		/// Indicates whether the field or group is currently in a layout.
		/// </summary>
		internal virtual bool IsInLayout
		{
			get { return this.GetFlag(Field.FieldFlags.IsInLayout); }
			set { this.SetFlag(Field.FieldFlags.IsInLayout, value); }
		}

		#endregion //IsInLayout

		#region IsPlaceholderForTreeView_Internal

		internal virtual bool IsPlaceholderForTreeViewInternal
		{
			get { return false; }
		}

		#endregion //IsPlaceholderForTreeView_Internal

		#region IsValid

		internal abstract bool IsValid
		{
			get;
		}

		#endregion //IsValid

		#region IsVisibleInCellArea

		internal bool IsVisibleInCellArea
		{
			get { return Visibility.Collapsed != this.VisibilityInCellArea; }
		}

		#endregion //IsVisibleInCellArea	
    
		#region LabelElementKey

		internal LabelElementKey LabelElementKey
		{
			get
			{
				this.VerifyLayoutVersion();

				if (null == _labelElementKey)
					_labelElementKey = new LabelElementKey(this);

				return _labelElementKey;
			}
		}

		#endregion //LabelElementKey	
    
		#region LabelLayoutConstraint

		internal IGridBagConstraint LabelLayoutConstraint
		{
			get
			{
				if (this.IsFieldMapped)
					return this.MappedTreeField.LabelLayoutConstraint;

				if (this.Owner != null && this.Owner.UseCellPresenters == true)
					return this.LabelLayoutItem;

				return this.LayoutConstraint;
			}
		}

		#endregion //LabelLayoutConstraint

		#region LabelLineCount

		internal int LabelLineCount
		{
			get
			{
				return _labelLineCount;
			}
		}

		#endregion //LabelLineCount

		#region LayoutConstraint

		internal GridBagConstraint LayoutConstraint
		{
			get
			{
				if (this.IsFieldMapped)
					return this.MappedTreeField.LayoutConstraint;

				if (null == _layoutConstraint)
					_layoutConstraint = new GridBagConstraint();

				return _layoutConstraint;
			}
		}


		#endregion //LayoutConstraint

		#region LayoutItemVersion

		internal int LayoutItemVersion
		{
			get
			{
				return _layoutItemVersion + (this.Owner != null ? this.Owner.LayoutItemVersion : 0);
			}
		}

		#endregion //LayoutItemVersion	
    
		#region LabelLayoutItem

		internal FieldLayoutItem LabelLayoutItem
		{
			get
			{
				if ( null == _labelLayoutItem )
					_labelLayoutItem = new FieldLayoutItem(this, true);

				return _labelLayoutItem;
			}
		}

		#endregion //LabelLayoutItem	


		#region MappedTreeField

		internal virtual FieldItem MappedTreeField
		{
			get { return null; }
			set { throw new NotSupportedException(); }
		}

		#endregion //MappedTreeField

		#region MappedTreeField_NoVerify

		internal virtual FieldItem MappedTreeField_NoVerify
		{
			get { return null; }
		}

		#endregion //MappedTreeField_NoVerify

		#region NestingDepth

		internal int NestingDepth
		{
			get
			{
				if (this.ParentFieldGroup != null)
					return _parentGroup.NestingDepth + 1;

				return 0;
			}
		}

		#endregion //NestingDepth

		#region ParentCollection

		internal FieldItemCollection ParentCollection
		{
			get
			{
				if (this.ParentFieldGroup != null)
					return _parentGroup.Children;

				if (this.Owner != null)
					return this.Owner.FieldItems;

				return null;
			}
		}

		#endregion //ParentCollection	

		#region SyncCellLabelWidth

		internal virtual bool SyncCellLabelWidth
		{
			get 
			{
				FieldLayout fl = this.Owner;
				if (fl != null)
				{
					if ( fl.UseCellPresenters)
					{
						return GridUtilities.IsLabelAboveBelowCell(this.CellContentAlignmentResolved);
					}

					return !fl.IsHorizontal && fl.CellPresentation == CellPresentation.GridView;
				}

				return false;


			}
		}

		#endregion //SyncCellLabelWidth

		#region SyncCellLabelHeight

		internal virtual bool SyncCellLabelHeight
		{
			get 
			{
				FieldLayout fl = this.Owner;
				if (fl != null)
				{
					if ( fl.UseCellPresenters)
					{
						return GridUtilities.IsLabelLeftRightCell(this.CellContentAlignmentResolved);
					}

					return fl.IsHorizontal && fl.CellPresentation == CellPresentation.GridView;
				}

				return false;

			}
		}

		#endregion //SyncCellLabelHeight

		#region TemplateCellIndex

		internal int TemplateCellIndex
		{
			get
			{
                if (this.IsFieldMapped)
                    return this.MappedTreeField.TemplateCellIndex;

				return _templateCellIndex;
			}
			set { _templateCellIndex = value; }
		}

		#endregion //TemplateCellIndex	

		#region VisibilityBinding

		internal Binding VisibilityBinding
		{
			get
			{
				if (_visibilityBinding == null)
					_visibilityBinding = Utilities.CreateBindingObject("VisibilityResolved", BindingMode.OneWay, this);

				return _visibilityBinding;
			}
		}

		#endregion //VisibilityBinding

		#region VisibilityInCellArea

		internal abstract Visibility VisibilityInCellArea
		{
			get;
		}
 
		#endregion //VisibilityInCellArea	

		#region VisibilityResolvedExcludingParentGroup

		internal Visibility VisibilityResolvedExcludingParentGroup
		{
			get
			{
				try
				{
					_ignoreParentGroupVisibility = true;

					return this.VisibilityResolved;
				}
				finally
				{
					_ignoreParentGroupVisibility = false;
				}
			}
		}

		#endregion //VisibilityResolvedExcludingParentGroup

		#endregion // Internal Properties

		#region Public Methods

		#region BumpLayoutItemVersion

		internal void BumpLayoutItemVersion()
		{
			_layoutItemVersion++;
			FieldLayout fl = this.Owner;
			if (fl != null)
				fl.BumpLayoutItemVersion(false);
		}

		#endregion //BumpLayoutItemVersion	

		#region ClearCachedHeight

		internal void ClearCachedHeight()
		{
			_cachedHeight = null;
		}

		#endregion //ClearCachedHeight

		#region ClearCachedWidth

		internal void ClearCachedWidth()
		{
			_cachedWidth = null;
		}

		#endregion //ClearCachedWidth

		#region ClearUserResize

		internal void ClearUserResize()
		{
			if (null != this.ExplicitResizeInfoMember)
			{
				this.ExplicitResizeInfoMember.Reset();

				bool isHorizontal = this.Owner != null && this.Owner.IsHorizontal;

				if (this.GetWidthOrHeight(!isHorizontal).IsInitialAuto)
					_hasPendingInitialAutoSize = true;
			}
		}

		#endregion //ClearUserResize

		#region CreateLabelPresenter

		internal abstract ContentControl CreateLabelPresenter();

		#endregion //CreateLabelPresenter

		#region DirtyCellContentAlignmentCache

		internal virtual void DirtyCellContentAlignmentCache()
		{
		}

		#endregion //DirtyCellContentAlignmentCache

		#region FlipFieldPositions

		internal void FlipFieldPositions()
		{
			int rowVal = this.Row;
			int rowSpan = this.RowSpan;

			this.SetCurrentValue(FieldItem.RowProperty, this.Column);
			this.SetCurrentValue(FieldItem.RowSpanProperty, this.ColumnSpan);
			this.SetCurrentValue(FieldItem.ColumnProperty, rowVal);
			this.SetCurrentValue(FieldItem.ColumnSpanProperty, rowSpan);

			FieldPosition? pos = this.OverallLabelPosition;
			if (pos != null)
				this.SetOverallLabelPosition(pos.Value.FlipRowColumn());

			Field field = this as Field;
			if (field != null)
			{
				pos = field.OverallCellPosition;
				if (pos != null)
					field.SetOverallCellPosition(pos.Value.FlipRowColumn());
			}
		}

		#endregion //FlipFieldPositions	
    
		#region GetAllowCellVirtualizationResolved

		internal bool GetAllowCellVirtualizationResolved(Orientation? orientation)
		{
			FieldLayout fl = this.Owner;
			DataPresenterBase dp = null;

			if (fl != null)
			{
				dp = this.Owner.DataPresenter;
			}

			if (dp != null && dp.IsReportControl)
			{
				return false;
			}

			Nullable<bool> allowCellVirtualization = null;
			Field field = this as Field;

			if (field != null)
			{
				if (field.SettingsIfAllocated != null)
					allowCellVirtualization = field.Settings.AllowCellVirtualization;

				if (dp != null && dp.IsTreeView && fl.TreeField == this)
				{
					return false;
				}
			}

			if (allowCellVirtualization == null && fl != null)
			{
				if (fl.HasFieldSettings)
					allowCellVirtualization = fl.FieldSettings.AllowCellVirtualization;

				if (allowCellVirtualization == null && dp != null && dp.HasFieldSettings)
					allowCellVirtualization = dp.FieldSettings.AllowCellVirtualization;
			}

			if (allowCellVirtualization != null && allowCellVirtualization == false)
				return false;

			if (fl != null && field != null && fl.TemplateDataRecordCache.EditorAllowsVirtualization(field, orientation) == false)
			{
				if (false == this.GetResolvedValue(FieldSettings.ForceCellVirtualizationProperty, (bool?)null, (bool?)false).Value && false == (field.IsPlaceholderForTreeView))
					return false;
			}

			return true;
		}

		#endregion //GetAllowCellVirtualizationResolved	

		#region GetAutoFitWeight


		internal float GetAutoFitWeight(bool cell, bool weightX, AutoFitMode autoFitMode)
		{
			float weight = this.GetAutoFitWeight(cell, weightX);

			if (cell && weight == 0)
			{
				if (autoFitMode == AutoFitMode.Default ||
					autoFitMode == AutoFitMode.Always)
				{
					FieldLayout fl = this.Owner;

					if (fl != null)
					if (fl.CellPresentation == CellPresentation.CardView &&
						fl.LabelLocationResolved == LabelLocation.InCells)
					{
						if (weightX)
						{
							if (false == fl.HasStarFieldsX)
								weight = 1f;
						}
						else if (weightX == false)
						{
							if (false == fl.HasStarFieldsY)
								weight = 1f;
						}
					}
				}
			}

			return weight;
		}

		internal float GetAutoFitWeight(bool cell, bool weightX)
		{
			LayoutItemSize itemSize = weightX
				? LayoutItemSize.Width
				: LayoutItemSize.Height;

			// if this layoutitem has a size of any kind (needed in expandable fields)
			// then return 0 for the weighting since we are resizing the IGridBagconstraint object.
			if (cell == false && FieldLayoutItemBase.ShouldSynchronize(itemSize, this) == false)
				return 0;

			FieldLength fieldLength = GetWidthOrHeight(weightX);

			// If the fieldLength is not star sized, return 0 since the autofit weight is directly tied to the FieldLength weight
			if (fieldLength.IsStar == false)
				return 0f;

			// Return the FieldLength's weight since its star sized.
			return System.Convert.ToSingle(fieldLength.Value);
		}

		#endregion //GetAutoFitWeight

		#region GetCellHeightResolvedHelper

		internal virtual double GetCellHeightResolvedHelper(bool provideDefault)
		{
			return 0;
		}

		#endregion //GetCellHeightResolvedHelper

		#region GetCellWidthResolvedHelper

		internal virtual double GetCellWidthResolvedHelper(bool provideDefault)
		{
			return 0;
		}

		#endregion //GetCellWidthResolvedHelper

		#region GetCPLayoutManager

		internal CPGridBagLayoutManager GetCPLayoutManager(Size constrainedSize)
		{
			CPGridBagLayoutManager lm = _cachedCPLayoutManager;
			if ( null == lm )
			{
				lm = new CPGridBagLayoutManager(this, constrainedSize);
				lm.ExpandToFitHeight = true;
				lm.ExpandToFitWidth = true;
			}
			else
			{
				_cachedCPLayoutManager = null;

				lm.ConstrainedSize = constrainedSize;
			}

			return lm;
		}

		#endregion //GetCPLayoutManager	
    
		#region GetCurrentAutoSizeOptions

		internal FieldAutoSizeOptions GetCurrentAutoSizeOptions()
		{
			// get the currently resolved options
			FieldAutoSizeOptions options = this.AutoSizeOptionsResolved;

			Field.FieldResizeInfo info = this.ExplicitResizeInfoIfAllocated;

			FieldLayout layout = this.Owner;

			if ( options != FieldAutoSizeOptions.None && 
				layout != null && 
				info != null )
			{
				bool isHorizontal = layout.IsHorizontal;

				if (( !isHorizontal && !this.SyncCellLabelWidth ) ||
					( isHorizontal && !this.SyncCellLabelHeight ) )
				{
					// check for explicitly set label and cell sizes
					if ( info.GetSize(true, !isHorizontal).HasExplicitSize )
						options &= ~FieldAutoSizeOptions.Label;

					if ( info.GetSize(false, !isHorizontal).HasExplicitSize )
						options &= FieldAutoSizeOptions.Label;
				}
			}

			return options;
		}

		#endregion //GetCurrentAutoSizeOptions

		#region GetDefaultHeight

		internal double GetDefaultHeight(bool isLabel)
		{
			FieldLayout fl = this.Owner;

			if (fl != null)
			{
				if (fl.IsAutoFitHeight)
				{
					if (fl.IsHorizontal)
					{
						FieldLength width = this.GetWidthOrHeight(false);

						// This field's width is dependent on the autosize height 
						// so give that first chance to figure out its height
						if (width.IsStar)
							return 0;

						return double.NaN;
					}
					else
					{
						// If the field layout is vertical then this field's height must be based on the width of its cell
						return double.NaN;
					}
				}

				Infragistics.Windows.DataPresenter.Internal.TemplateDataRecordCache cache = fl.TemplateDataRecordCache;
				if (cache.IsInitializingCache)
				{
					Field field = this as Field;
					if (null == field)
						return double.NaN;
					else
					{
						object defaultData = Field.GetDefaultDataForType(field.EditAsTypeResolved, field.DataType);
						if (null != defaultData)
							return double.NaN;
						else
							return FieldItem.FallbackDefaultHeight;
					}
				}
				else
				{
					// If we are currently within ensuring the template then just return NaN 
					// because we don't know hat the seed height will be yet.
					if (fl.StyleGenerator != null &&
						fl.StyleGenerator.IsGeneratingTemplates)
					{
						// Don't return a Nan for vertical layouts, they don't depend on the template.
						if (false == fl.IsHorizontal)
							return double.NaN;

						// return a fallback default value instead
						return FieldItem.FallbackDefaultHeight;
					}

					if (isLabel)
					{
						double labelHeight = cache.GetLabelPresenterHeight(this);
						
						if (false == double.IsNaN(labelHeight))
							return labelHeight;

						return 0;
					}
					else
					{
						Field field = this as Field;
						if (null == field)
							return double.NaN;
						
						double cellHeight = cache.GetCellValuePresenterHeight(this);
						bool isCellVirtualizationAllowed = field.GetAllowCellVirtualizationResolved(Orientation.Vertical);

						if (false == double.IsNaN(cellHeight))
						{
							if (false == isCellVirtualizationAllowed)
							{
								cellHeight = System.Math.Max(16, cellHeight);
							}

							return cellHeight;
						}

						// Return the fallback height for the default cell height if cell virtualization is off.
						if (!isCellVirtualizationAllowed)
							return FieldItem.FallbackDefaultHeight;
						
						return 0;
					}
				}
			}

			return FieldItem.FallbackDefaultHeight;
		}

		#endregion //GetDefaultHeight

		#region GetDefaultWidth

		internal double GetDefaultWidth(bool isLabel)
		{
			double defaultWidth = FieldItem.FallbackDefaultWidth;

			FieldLayout fl = this.Owner;

			// This code will only ever be called if the layout property 
			// returns NaN for this field. if this is a vertical layout then AutoFit can't
			// be used to choose a width because the layout doesn't know the cell widths yet.
			if (fl != null && fl.IsAutoFitWidth &&
				!fl.IsHorizontal)
			{
				if ( this.GetWidthOrHeight(true).IsStar)
					return 0;
			}

			Infragistics.Windows.DataPresenter.Internal.TemplateDataRecordCache cache = fl != null ? fl.TemplateDataRecordCache : null;

			if ( cache != null )
			{
				if ( isLabel && 
					fl != null && 
					fl.CellPresentation == CellPresentation.CardView )
				{
					defaultWidth = cache.GetLabelPresenterWidth(this);
					return defaultWidth;
				}

				defaultWidth = cache.GetDefaultCellWidth(this, defaultWidth);
			}

			return defaultWidth;
		}

		#endregion //GetDefaultWidth

		#region GetLabelPresenter

		internal ContentControl GetLabelPresenter()
		{
			this.VerifyLayoutVersion();

			if (_cachedLabelPresenters != null && _cachedLabelPresenters.Count > 0)
				return _cachedLabelPresenters.Pop();

			return this.CreateLabelPresenter();
		}

		#endregion //GetLabelPresenter	
    
		#region GetMappedFields

		internal virtual IEnumerable<FieldItem> GetMappedFields(bool excludeThisField = false)
		{
			yield break;
		}

		#endregion //GetMappedFields

		#region GetResizeSize

		internal FieldSize GetResizeSize(bool label, bool width)
		{
			Field.FieldResizeInfo info = this.ExplicitResizeInfoIfAllocated;

			if (info == null)
				return FieldSize.Empty;

			return info.GetSize(label, width);
		}

		#endregion //GetResizeSize

		#region GetResolvedValue

		internal virtual T GetResolvedValue<T>(DependencyProperty property, T defaultValue, T defaultResolvedValue)
		{
			T value;

			FieldLayout fl = this.Owner;

			if (fl != null)
			{
				FieldSettings settings = fl.FieldSettingsIfAllocated;

				if (settings != null)
				{
					value = (T)settings.GetValue(property);

					if (false == object.Equals(defaultValue, value))
						return value;
				}

				// check the DataPresenter's defaults
				DataPresenterBase dp = fl.DataPresenter;

				settings = dp != null ? dp.FieldSettingsIfAllocated : null;

				if (settings != null)
				{
					value = (T)settings.GetValue(property);

					if (false == object.Equals(defaultValue, value))
						return value;
				}
			}

			return defaultResolvedValue;
		}

		#endregion //GetResolvedValue	
    
		#region GetFlag

		internal bool GetFlag(Field.FieldFlags flag)
		{
			return (flag & _fieldFlags) != 0;
		}

		#endregion //GetFlag

		#region GetWidthOrHeight

		internal virtual FieldLength GetWidthOrHeight(bool width)
		{
			if (width && _cachedWidth.HasValue)
				return _cachedWidth.Value;

			if (!width && _cachedHeight.HasValue)
				return _cachedHeight.Value;

			// first look at the instance setting
			Nullable<FieldLength> fieldLength = width
				? this.Width
				: this.Height;

			// if no instance setting exists then check defaults
			if (false == fieldLength.HasValue)
			{
				DependencyProperty property = width ? FieldSettings.WidthProperty : FieldSettings.HeightProperty;
				fieldLength = this.GetResolvedValue(property, (FieldLength?)null, (FieldLength?)null);
			}

			// last chance - if not set get the Empty value
			if (false == fieldLength.HasValue)
				fieldLength = FieldLength.Empty;

			// set the value so we don't need to recalc it
			if (width)
				_cachedWidth = fieldLength;
			else
				_cachedHeight = fieldLength;

			// now clear the xplicitly sized values if not auto
			if ( false == fieldLength.Value.IsAnyAuto &&
				this.ExplicitResizeInfoMember != null )
			{
				this.ExplicitResizeInfoMember.ClearAuto(true, width);
				this.ExplicitResizeInfoMember.ClearAuto(false, width);
			}

			return fieldLength.Value;
		}

		#endregion //GetWidthOrHeight

		#region Initialize

		internal virtual void Initialize(FieldLayout owner)
		{
			this.CoerceValue(FieldItem.FixedLocationProperty);
		}

		#endregion //Initialize

		#region InitializeFrom

		/// <summary>
		/// Initializes this instance from a collection field item.
		/// </summary>
		/// <param name="source">The source for the initialization.</param>
		protected internal virtual void InitializeFrom(FieldItem source)
		{
			this.AllowFixing = source.AllowFixing;
			this.AllowHiding = source.AllowHiding;
			
			this.AllowResize = source.AllowResize;

			this.Column = source.Column;
			this.ColumnSpan = source.ColumnSpan;

			this.LabelTextAlignment = source.LabelTextAlignment;	
			this.LabelTextTrimming = source.LabelTextTrimming;
			this.LabelTextWrapping = source.LabelTextWrapping;
			
			this.Tag = source.Tag;

			this.Row = source.Row;
			this.RowSpan = source.RowSpan;

			this.Visibility = source.Visibility;
			
			if (source.HasLabel)
				this.Label = source.Label;



			this.Name = source.Name;

			this.Height = source.Height;
			this.Width = source.Width;

			if (source._explicitResizeInfo != null)
			{
				_explicitResizeInfo = new Field.FieldResizeInfo(this, source._explicitResizeInfo);
				_hasPendingInitialAutoSize = source._hasPendingInitialAutoSize;
			}

			

			// in the case of initializing a field being dragged after a field set
			// was being dragged, we need to preserve the calculated overall label position.
			_labelOverallPosition = source._labelOverallPosition;

				_cellPosition		 = source._cellPosition;

			_fieldFlags = source._fieldFlags;

            // We need to clone the GridBagConstraint, since otherwise we will modify both the original and
            // clone, when both clone and original are in layout at the same time (classic scenario after BeginFieldDrag),
            // while the layoutmanager is recalculating the original object.
            this._layoutConstraint = (null == source._layoutConstraint ? null : source._layoutConstraint.Clone());
		}

		#endregion //InitializeFrom

		#region InitializeParentGroup

		internal virtual void InitializeParentGroup(FieldGroup parentGroup)
		{
            if ( _parentGroup != null )
			{
				if ( parentGroup == _parentGroup )
					return;

				// Check if both parents map to the same source
				if ( parentGroup != null && 
					parentGroup.MappedTreeField != null &&
					object.Equals(parentGroup.MappedTreeField, _parentGroup.MappedTreeField) )
					return;

				if ( parentGroup != null )
				{
					// If the new parent group is in placeholder mode and neither the current
					// parent group nor this item are then preserve the current parent group
					if ( parentGroup.IsPlaceholderForTreeViewInternal &&
						_parentGroup.IsPlaceholderForTreeViewInternal == false &&
						this.IsPlaceholderForTreeViewInternal == false)
					{
						return;
					}

					throw new InvalidOperationException(DataPresenterBase.GetString("LE_InvalidOperationException_31"));
				}
			}

			

			if ( this.Owner != null && parentGroup != null && parentGroup.Owner != null && this.Owner != parentGroup.Owner)
				throw new InvalidOperationException(DataPresenterBase.GetString("LE_InvalidOperationException_32"));

			_parentGroup = parentGroup;

			this.RaisePropertyChangedEvent("ParentFieldGroup");
			this.RaisePropertyChangedEvent("NestingDepth");

			if (_parentGroup != null)
			{
				foreach (FieldItem field in _parentGroup.Children.GetFieldItems(true, true, true))
				{
					field.RaisePropertyChangedEvent("NestingDepth");
				}
			}

			if ( false == this.IsPlaceholderForTreeViewInternal )
				this.CoerceValue(FieldItem.FixedLocationProperty);
		}

		#endregion //InitializeParentGroup

		#region IsDescendantOfGroup

		internal bool IsDescendantOfGroup(FieldGroup ancestor)
		{
			if (_parentGroup == ancestor)
				return true;

			if (_parentGroup == null)
				return false;

			return _parentGroup.IsDescendantOfGroup(ancestor);

		}

		#endregion //IsDescendantOfGroup

		#region IsFieldItemEquatable

		internal virtual bool IsFieldItemEquatable(FieldItem fieldItem)
		{
			return object.ReferenceEquals(this, fieldItem);
		}

		#endregion //IsFieldItemEquatable

		#region IsFixedLocationAllowed

		internal bool IsFixedLocationAllowed(FixedFieldLocation fixedFieldLocation)
		{
			switch (this.AllowFixingResolved)
			{
				case AllowFieldFixing.Far:
					return fixedFieldLocation != FixedFieldLocation.FixedToNearEdge;

				case AllowFieldFixing.Near:
					return fixedFieldLocation != FixedFieldLocation.FixedToFarEdge;

				case AllowFieldFixing.No:
					return false;

				case AllowFieldFixing.NearOrFar:
					return true;
			}

			return false;
		}

		#endregion //IsFixedLocationAllowed	

		#region OnFieldLayoutTemplatesGenerated

		/// <summary>
		/// Called after the field layout has generated the templates
		/// </summary>
		internal void OnFieldLayoutTemplatesGenerated()
		{
			this.VerifyFixedState();
		}

		#endregion //OnFieldLayoutTemplatesGenerated	

		#region OnCurrentViewChanged

		internal virtual void OnCurrentViewChanged(bool formatSettingsChanged)
		{
			this.VerifyFixedState();
			this.CoerceValue(FieldItem.FixedLocationProperty);		
		}

		#endregion //OnCurrentViewChanged	

		#region OnLayoutVersionChanged

		internal virtual void OnLayoutVersionChanged()
		{
			_cellElementKey = null;
			_labelElementKey = null;

			if (_cachedLabelPresenters != null)
				_cachedLabelPresenters.Clear();

			_filterCellElementKey = null;
		}

		#endregion //OnLayoutVersionChanged	

		#region OnPropertyDescriptorChanged

		internal virtual void OnPropertyDescriptorChanged(PropertyDescriptor pd, PropertyDescriptorProvider provider)
		{
			string label = null;

			if (this.Owner != null)
				label = this.Owner.GetLabelFromPropertyDescriptor(pd, provider.Source);

			this.Name = pd.Name;
			this.InitializeDefaultLabel(label);
			_nameExplicitySet = false;
		}

		#endregion //OnPropertyDescriptorChanged	
    
		#region ProcessSizeChange

		internal void ProcessSizeChange(bool isCell, bool isWidth, Field.SizeChangeType changeType, double value)
		{
			if (this.Owner != null && this.Owner.StyleGenerator != null)
				this.BumpLayoutItemVersion();
		}

		#endregion //ProcessSizeChange

		#region RaisePropertyChangedEventHelper

		internal static void RaisePropertyChangedEventHelper(IEnumerable<FieldItem> fields, string propertyName)
		{
			if (fields != null)
			{
				foreach (FieldItem field in fields)
				{
					field.RaisePropertyChangedEvent(propertyName);
				}
			}
		}

		internal void RaisePropertyChangedEventHelper(string propertyName)
		{
			this.RaisePropertyChangedEvent(propertyName);
		}

		#endregion //RaisePropertyChangedEventHelper	

		#region ReleaseCPLayoutManager

		internal void ReleaseCPLayoutManager(CPGridBagLayoutManager lm)
		{
			lm.Initialize(null, Rect.Empty, Rect.Empty, Rect.Empty);

			if ( _cachedCPLayoutManager == null )
				_cachedCPLayoutManager = lm;
		}

		#endregion //ReleaseCPLayoutManager

		#region ReleaseLabelPresenter

		internal void ReleaseLabelPresenter(ContentControl presenter)
		{
			if (_cachedLabelPresenters == null)
				_cachedLabelPresenters = new Stack<ContentControl>();

			if (null != presenter)
				_cachedLabelPresenters.Push(presenter);
		}

		#endregion //ReleaseLabelPresenter	
    
		#region SetActualPosition

		internal void SetActualPosition(FieldPosition position, bool ensureItemDoesntOverlap)
		{
			FieldLayout fl = this.Owner;

			if (fl != null)
			{
				LayoutInfo layoutInfo = fl.GetFieldLayoutInfo(true, false);

				if (null == layoutInfo)
					layoutInfo = new LayoutInfo(fl);

				ItemLayoutInfo ili;

				if (layoutInfo.TryGetValue(this, out ili))
				{
					ili.SetPosition(position);
				}
				else
				{
					layoutInfo.Add(this, ili = ItemLayoutInfo.Create(this, position));

				}

				// always update the position timestamp
				ili.UpdateExplicitSetPositionTimeStamp();

				if (ensureItemDoesntOverlap)
					layoutInfo.EnsureItemDoesntOverlap(this);

				layoutInfo.DirtyFlattenedInfo();

				fl.SetFieldLayoutInfo(layoutInfo, true, false, null, null);

				// The SetFieldLayoutInfo call above will invalidate the styles
				// so don't force an invalidate synchronously any more
				fl.InvalidateGeneratedStylesAsnyc(false, false);
			}
			else
			{
				this.Row = position.Row;
				this.Column = position.Column;
				this.RowSpan = position.RowSpan;
				this.ColumnSpan = position.ColumnSpan;
			}
		}

		#endregion //SetActualPosition	

		#region SetFixedLocation

		internal void SetFixedLocation(FixedFieldLocation fixedLocation)
		{
			// Don't force the styles to update immediately. This is done by the caller if required
			// prior to updating dragging or editing mode
			bool originalSuppressValue = this.GetFlag(Field.FieldFlags.SuppressFixedLocationInvalidate);
			this.SetFlag(Field.FieldFlags.SuppressFixedLocationInvalidate, true);

			try
			{
				this.FixedLocation = fixedLocation;
			}
			finally
			{
				this.SetFlag(Field.FieldFlags.SuppressFixedLocationInvalidate, originalSuppressValue);
			}
		}

		#endregion //SetFixedLocation	

		#region SetFlag

		internal void SetFlag(Field.FieldFlags flag, bool value)
		{
			if (value)
			{
				_fieldFlags |= flag;
			}
			else
			{
				_fieldFlags = (Field.FieldFlags)((int)_fieldFlags & ~(int)flag);
			}
		}

		#endregion //SetFlag

		#region SetGridPositions

		internal void SetGridPositions(ref FieldLayoutTemplateGenerator.RowColInfo rcInfo, ref FieldLayoutTemplateGenerator.SpanInfo spanInfo)
		{
			Field.FieldGridPosition gridPosition = this.CellPositionInternal;

			gridPosition.Column = rcInfo.Column;
			gridPosition.ColumnSpan = spanInfo.ColumnSpan;

			gridPosition.Row = rcInfo.Row;
			gridPosition.RowSpan = spanInfo.RowSpan;

			// also update the layout constraint
			GridBagConstraint lc = this.LayoutConstraint;

			lc.Column = rcInfo.Column;
			lc.ColumnSpan = spanInfo.ColumnSpan;

			lc.Row = rcInfo.Row;
			lc.RowSpan = spanInfo.RowSpan;
		}

		#endregion //SetGridPositions

		#region SetOverallLabelPosition

		internal void SetOverallLabelPosition(FieldPosition? value)
		{
			_labelOverallPosition = value;
		}

		#endregion //SetOverallLabelPosition

		#region SetPlaceholderIndex

		internal virtual void SetPlaceholderIndex(int index)
		{
		}

		#endregion //SetPlaceholderIndex	

		#region VerifyFixedState

		internal void VerifyFixedState()
		{
			bool isFixed = false;
			bool showFixedButton = false;

			if (this.ParentFieldGroup == null)
			{
				FieldLayout layout = this.Owner;
				if (layout != null)
				{
					isFixed = this.FixedLocation != FixedFieldLocation.Scrollable;

					DataPresenterBase dp = layout.DataPresenter;

					if (dp == null || !dp.IsFixedFieldsSupportedResolved)
						isFixed = false;
					else if (this.AllowFixingResolved != AllowFieldFixing.No)
					{
						FixedFieldUIType fixedUIType = layout.GetFixedFieldUITypeResolved(isFixed, true);
						if (GridUtilities.IncludesFixedButton(fixedUIType))
							showFixedButton = true;
					}
				}
			}

			this.SetValue(FieldItem.IsFixedPropertyKey, isFixed ? KnownBoxes.TrueBox : DependencyProperty.UnsetValue);
			this.SetValue(FieldItem.FixedButtonVisibilityPropertyKey, showFixedButton ? KnownBoxes.VisibilityVisibleBox : DependencyProperty.UnsetValue);
		}

		#endregion //VerifyFixedState

		#region VerifyLayoutVersion

		internal void VerifyLayoutVersion()
		{
			FieldLayout fl = this.Owner;
			int layoutVersion = fl != null ? fl.InternalVersion + fl.TemplateVersion : -1;

			if (_layoutVersion != layoutVersion)
			{
				_layoutVersion = layoutVersion;
				this.OnLayoutVersionChanged();
			}
		}

		#endregion //VerifyLayoutVersion

		#endregion //Public methods



		private Field.FieldGridPosition _cellPosition = new Field.FieldGridPosition();

		#region NormalizingCompare
		internal static Nullable<int> NormalizingCompareHelper(ref FieldItem x, ref FieldItem y)
		{
			// Normalize X and Y so that they are at the same tree level
			FieldGroup xParent = x.ParentFieldGroup;
			FieldGroup yParent = y.ParentFieldGroup;

			if (xParent != yParent)
			{
				// If X is an ancestor of Y, consider X to be less than Y
				if (x == yParent)
					return -1;

				// If Y is an ancestor of X, consider Y to be less than X
				if (y == xParent)
					return 1;

				// Find a common ancestor of X and Y.
				int xDepth = x.NestingDepth;
				int yDepth = y.NestingDepth;

				while (xDepth != yDepth)
				{
					if (xDepth > yDepth)
					{
						x = x.ParentFieldGroup;
						--xDepth;
						if (x == y) return 1;
					}
					else
					{
						y = y.ParentFieldGroup;
						--yDepth;
						if (x == y) return -1;
					}
				}

				while (x.ParentFieldGroup != y.ParentFieldGroup)
				{
					x = x.ParentFieldGroup;
					y = y.ParentFieldGroup;
				}
			}

			return null;
		}
		#endregion // NormalizingCompare





	}

	#endregion // FieldItem Class



}
