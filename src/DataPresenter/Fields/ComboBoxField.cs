using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections;
using System.Windows.Controls.Primitives;

using Infragistics.Windows.Helpers;

using ComboEditor = Infragistics.Windows.Editors.XamComboEditor;
using Infragistics.Windows.Editors;
using System.ComponentModel;


namespace Infragistics.Windows.DataPresenter
{
	#region ComboBoxField Class

	/// <summary>
	/// A <see cref="Field"/> that is displayed using an editable or non-editable combo box.
	/// </summary>
	/// <remarks>
	/// <para class="body">By default, this field will use a <see cref="XamComboEditor"/> as its <see cref="Field.Editor"/>.</para>
	/// </remarks>
	[StyleTypedPropertyAttribute(Property = "ComboBoxStyle", StyleTargetType = typeof(ComboBox))]
	[StyleTypedPropertyAttribute(Property = "DropDownButtonStyle", StyleTargetType = typeof(ToggleButton))]
	public class ComboBoxField : TextFieldBase
	{
		#region Private Members

		#region ComboBoxStyleProperty

		/// <summary>
		/// Identifies the <see cref="ComboBoxStyle"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ComboBoxStyleProperty = ComboEditor.ComboBoxStyleProperty.AddOwner(
			typeof(ComboBoxField),
			new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnComboBoxStyleChanged)));

		/// <summary>
		/// ComboBoxStyleProperty is XamComboEditor's own property with this type added as an owner,
		/// so the field shares its identity with the editor's. This callback is the only path that
		/// pushes the field's value on to the editors. It runs only on a change of effective value,
		/// so the null default is never forwarded.
		/// </summary>
		private static void OnComboBoxStyleChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			Field.OnEditorPropChangedCallback(target as Field, EditorPropId.ComboBoxStyle, e.NewValue);
		}

		#endregion //ComboBoxStyleProperty

		#region DisplayMemberPathProperty

		/// <summary>
		/// Identifies the <see cref="DisplayMemberPath"/> dependency property
		/// </summary>
		public static readonly DependencyProperty DisplayMemberPathProperty = ComboBoxItemsProvider.DisplayMemberPathProperty.AddOwner(
			typeof(ComboBoxField),
			new FrameworkPropertyMetadata((string)null, new PropertyChangedCallback(OnDisplayMemberPathChanged)));

		/// <summary>
		/// DisplayMemberPath and ValuePath come from ComboBoxItemsProvider rather than from the
		/// editor. They still go through the same forwarding route, keyed by their own
		/// EditorPropId.
		/// </summary>
		private static void OnDisplayMemberPathChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			Field.OnEditorPropChangedCallback(target as Field, EditorPropId.DisplayMemberPath, e.NewValue);
		}

		#endregion //DisplayMemberPathProperty

		#region DisplayValueSourceProperty

		/// <summary>
		/// Identifies the <see cref="DisplayValueSource"/> dependency property
		/// </summary>
		public static readonly DependencyProperty DisplayValueSourceProperty = DependencyProperty.Register("DisplayValueSource",
			typeof(DisplayValueSource?), typeof(ComboBoxField), new FrameworkPropertyMetadata(null,
				new PropertyChangedCallback(OnDisplayValueSourceChanged)));

		/// <summary>
		/// DisplayValueSource is nullable so that null can stand for not set on the field. A null
		/// assigned after a real value is forwarded as the new value.
		/// </summary>
		private static void OnDisplayValueSourceChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			Field.OnEditorPropChangedCallback(target as Field, EditorPropId.DisplayValueSource, e.NewValue);
		}

		#endregion //DisplayValueSourceProperty

		#region DropDownButtonDisplayModeProperty

		/// <summary>
		/// Identifies the <see cref="DropDownButtonDisplayMode"/> dependency property
		/// </summary>
		public static readonly DependencyProperty DropDownButtonDisplayModeProperty = DependencyProperty.Register("DropDownButtonDisplayMode",
			typeof(DropDownButtonDisplayMode?), typeof(ComboBoxField), new FrameworkPropertyMetadata(null,
				new PropertyChangedCallback(OnDropDownButtonDisplayModeChanged)));

		/// <summary>
		/// DateTimeField adds itself as an owner of this property. Renaming or re-registering it
		/// here therefore changes DateTimeField as well.
		/// </summary>
		private static void OnDropDownButtonDisplayModeChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			Field.OnEditorPropChangedCallback(target as Field, EditorPropId.DropDownButtonDisplayMode, e.NewValue);
		}

		#endregion //DropDownButtonDisplayModeProperty

		#region DropDownButtonStyleProperty

		/// <summary>
		/// Identifies the <see cref="DropDownButtonStyle"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty DropDownButtonStyleProperty = ComboEditor.DropDownButtonStyleProperty.AddOwner(
			typeof(ComboBoxField),
			new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnDropDownButtonStyleChanged)));

		/// <summary>
		/// DateTimeField also reuses this property, which is itself XamComboEditor's
		/// DropDownButtonStyleProperty. All three types therefore share one property identity.
		/// </summary>
		private static void OnDropDownButtonStyleChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			Field.OnEditorPropChangedCallback(target as Field, EditorPropId.DropDownButtonStyle, e.NewValue);
		}

		#endregion //DropDownButtonStyleProperty

		#region DropDownResizeModeProperty

		/// <summary>
		/// Identifies the <see cref="DropDownResizeMode"/> dependency property
		/// </summary>
		public static readonly DependencyProperty DropDownResizeModeProperty = DependencyProperty.Register("DropDownResizeMode",
			typeof(Infragistics.Windows.Controls.PopupResizeMode?), typeof(ComboBoxField), new FrameworkPropertyMetadata(null,
				new PropertyChangedCallback(OnDropDownResizeModeChanged)));

		/// <summary>
		/// Forwards the nullable PopupResizeMode. No validate callback is attached to this
		/// registration.
		/// </summary>
		private static void OnDropDownResizeModeChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			Field.OnEditorPropChangedCallback(target as Field, EditorPropId.DropDownResizeMode, e.NewValue);
		}

		#endregion //DropDownResizeModeProperty

		#region IsEditableProperty

		/// <summary>
		/// Identifies the <see cref="IsEditable"/> dependency property
		/// </summary>
		public static readonly DependencyProperty IsEditableProperty = DependencyProperty.Register("IsEditable",
			typeof(bool?), typeof(ComboBoxField), new FrameworkPropertyMetadata(null,
				new PropertyChangedCallback(OnIsEditableChanged)));

		/// <summary>
		/// With bool?, null can mean unset on the field. True, false and a later return to null are
		/// all forwarded.
		/// </summary>
		private static void OnIsEditableChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			Field.OnEditorPropChangedCallback(target as Field, EditorPropId.IsEditable, e.NewValue);
		}

		#endregion //IsEditableProperty

		#region ItemsSourceProperty

		/// <summary>
		/// Identifies the <see cref="ItemsSource"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ItemsSourceProperty = ComboBoxItemsProvider.ItemsSourceProperty.AddOwner(
			typeof(ComboBoxField),
			new FrameworkPropertyMetadata(new PropertyChangedCallback(OnItemsSourceChanged)));

		/// <summary>
		/// The metadata here passes only a callback. AddOwner therefore takes the default value
		/// from ComboBoxItemsProvider's registration.
		/// </summary>
		private static void OnItemsSourceChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			Field.OnEditorPropChangedCallback(target as Field, EditorPropId.ItemsSource, e.NewValue);
		}

		#endregion //ItemsSourceProperty

		#region LimitToListProperty

		/// <summary>
		/// Identifies the <see cref="LimitToList"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty LimitToListProperty = DependencyProperty.Register("LimitToList",
			typeof(bool?), typeof(ComboBoxField), new FrameworkPropertyMetadata(null,
				new PropertyChangedCallback(OnLimitToListChanged)));

		/// <summary>
		/// Forwards LimitToList. As with the other bool? properties here, null is the default and
		/// is not sent until a value has been set.
		/// </summary>
		private static void OnLimitToListChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			Field.OnEditorPropChangedCallback(target as Field, EditorPropId.LimitToList, e.NewValue);
		}

		#endregion //LimitToListProperty

		#region MaxDropDownHeightProperty 

		/// <summary>
		/// Identifies the <see cref="MaxDropDownHeight"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MaxDropDownHeightProperty = DependencyProperty.Register("MaxDropDownHeight",
			typeof(double?), typeof(ComboBoxField), new FrameworkPropertyMetadata(null,
				new PropertyChangedCallback(OnMinDropDownHeightChanged)), new ValidateValueCallback(ValidateMaxDropDownHeight));

		/// <summary>
		/// This is the change callback registered for MaxDropDownHeightProperty above. It forwards
		/// under EditorPropId.MaxDropDownHeight.
		/// </summary>
		private static void OnMinDropDownHeightChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			Field.OnEditorPropChangedCallback(target as Field, EditorPropId.MaxDropDownHeight, e.NewValue);
		}

		/// <summary>
		/// WPF runs this before any value is stored, including the registered null default.
		/// Returning false makes SetValue throw ArgumentException, which is the exception the
		/// property documents.
		/// </summary>
		private static bool ValidateMaxDropDownHeight(object objVal)
		{
			// Values arriving here are either null or a boxed double, and both unbox to double?.
			double? val = (double?)objVal;

			// Null is accepted so the property can go back to its unset state.
			if (!val.HasValue)
				return true;

			// Only negative values are rejected. NaN compares false against 0 and PositiveInfinity
			// is not below it, so both pass, as does 0. For example, 200.0 and 0.0 are stored,
			// while -1.0 throws.
			if (val.Value < 0)
				return false;
			
			return true;
		}
		#endregion //MaxDropDownHeightProperty

		#region MaxDropDownWidthProperty 

		/// <summary>
		/// Identifies the <see cref="MaxDropDownWidth"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MaxDropDownWidthProperty = DependencyProperty.Register("MaxDropDownWidth",
			typeof(double?), typeof(ComboBoxField), new FrameworkPropertyMetadata(null,
				new PropertyChangedCallback(OnMaxDropDownWidthChanged)), new ValidateValueCallback(ValidateMaxDropDownWidth));

		/// <summary>
		/// Forwards MaxDropDownWidth under its own EditorPropId.
		/// </summary>
		private static void OnMaxDropDownWidthChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			Field.OnEditorPropChangedCallback(target as Field, EditorPropId.MaxDropDownWidth, e.NewValue);
		}

		/// <summary>
		/// Same rule as ValidateMaxDropDownHeight: null and values of zero or more pass, and
		/// negatives make SetValue throw. NaN passes because it is not less than zero.
		/// </summary>
		private static bool ValidateMaxDropDownWidth(object objVal)
		{
			double? val = (double?)objVal;

			if (!val.HasValue)
				return true;

			if (val.Value < 0)
				return false;

			return true;
		}
		#endregion //MaxDropDownWidthProperty

		#region MinDropDownWidthProperty 

		/// <summary>
		/// Identifies the <see cref="MinDropDownWidth"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MinDropDownWidthProperty = DependencyProperty.Register("MinDropDownWidth",
			typeof(double?), typeof(ComboBoxField), new FrameworkPropertyMetadata(null,
				new PropertyChangedCallback(OnMinDropDownWidthChanged)));

		/// <summary>
		/// Registered without a ValidateValueCallback. Any double is therefore stored and forwarded
		/// without the range check the two Max properties apply.
		/// </summary>
		private static void OnMinDropDownWidthChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			Field.OnEditorPropChangedCallback(target as Field, EditorPropId.MinDropDownWidth, e.NewValue);
		}

		#endregion //MinDropDownWidthProperty

		#region PreDropDownAreaTemplateProperty

		/// <summary>
		/// Identifies the <see cref="PreDropDownAreaTemplate"/> dependency property
		/// </summary>
		public static readonly DependencyProperty PreDropDownAreaTemplateProperty = ComboEditor.PreDropDownAreaTemplateProperty.AddOwner(
			typeof(ComboBoxField), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnPreDropDownAreaTemplateChanged)));

		/// <summary>
		/// The pre and post templates are XamComboEditor properties with this type added as an
		/// owner. Each has its own EditorPropId, so swapping the ids would put the content on the
		/// wrong side of the list.
		/// </summary>
		private static void OnPreDropDownAreaTemplateChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			Field.OnEditorPropChangedCallback(target as Field, EditorPropId.PreDropDownAreaTemplate, e.NewValue);
		}

		#endregion //PreDropDownAreaTemplateProperty	

		#region PostDropDownAreaTemplateProperty

		/// <summary>
		/// Identifies the <see cref="PostDropDownAreaTemplate"/> dependency property
		/// </summary>
		public static readonly DependencyProperty PostDropDownAreaTemplateProperty = ComboEditor.PostDropDownAreaTemplateProperty.AddOwner(
			typeof(ComboBoxField), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnPostDropDownAreaTemplateChanged)));

		private static void OnPostDropDownAreaTemplateChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			Field.OnEditorPropChangedCallback(target as Field, EditorPropId.PostDropDownAreaTemplate, e.NewValue);
		}

		#endregion //PostDropDownAreaTemplateProperty

		#region ValuePathProperty

		/// <summary>
		/// Identifies the <see cref="ValuePath"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ValuePathProperty = ComboBoxItemsProvider.ValuePathProperty.AddOwner(
			typeof(ComboBoxField),
			new FrameworkPropertyMetadata((string)null, new PropertyChangedCallback(OnValuePathChanged)));

		/// <summary>
		/// ValuePath picks the stored value of a selected item, while DisplayMemberPath picks what
		/// is shown. Both are forwarded separately, so changing one never resets the other.
		/// </summary>
		private static void OnValuePathChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			Field.OnEditorPropChangedCallback(target as Field, EditorPropId.ValuePath, e.NewValue);
		}

		#endregion //ValuePathProperty	

		#endregion //Private Members

		#region Base Class Overrides

		#region DefaultEditorType

		/// <summary>
		/// Returns <see cref="XamComboEditor"/>.
		/// </summary>
		protected override Type DefaultEditorType
		{
			// Cells of this field get a XamComboEditor unless another editor type is chosen for
			// the field.
			get { return typeof(XamComboEditor); }
		} 

		#endregion //DefaultEditorType

		#region ExpandEnumerablesByDefault

		/// <summary>
		/// Returns a boolean indicating whether to expand the columns of 
		/// records created for cells containing enumerable objects for this field.
		/// </summary>
		/// <remarks>
		/// <para class="note"><b>Note:</b> Overriding this property will have no effect on columns
		/// that have been explicitly added since once added to the FieldCollection for the FieldLayout, 
		/// the expansion column generator ignores the columns.</para></remarks>
		protected override bool ExpandEnumerablesByDefault
		{
			// Keeps enumerable cell values of this field from being expanded into child records by
			// default. Fields already in the FieldCollection are unaffected, per the remarks.
			get { return false; }
		}

		#endregion //ExpandEnumerablesByDefault

		#endregion //Base Class Overrides

		#region Public Properties

		#region ComboBoxStyle
		/// <summary>
		/// <see cref="ComboBox.Style"/> that will be applied to the ComboBox editor in the drop down portion.
		/// </summary>
		[Bindable(true)]
		public Style ComboBoxStyle
		{
			get
			{
				return (Style)this.GetValue(ComboBoxStyleProperty);
			}
			set
			{
				this.SetValue(ComboBoxStyleProperty, value);
			}
		} 
		#endregion //ComboBoxStyle

		#region DisplayMemberPath

		/// <summary>
		/// Gets or sets the path to a selected item's value to display in the editor.
		/// </summary>
		/// <remarks>
		/// <para class="body">When the combbox is not in edit mode, this is the value that is displayed in the cell.</para>
		/// </remarks>
		/// <seealso cref="DisplayMemberPathProperty"/>
		/// <seealso cref="DisplayValueSourceProperty"/>
		/// <seealso cref="ItemsSourceProperty"/>
		/// <seealso cref="ValuePathProperty"/>
		/// <seealso cref="LimitToListProperty"/>
		[Bindable(true)]
		public string DisplayMemberPath
		{
			get
			{
				return (string) this.GetValue(DisplayMemberPathProperty);
			}
			set
			{
				this.SetValue(DisplayMemberPathProperty, value);
			}
		}

		#endregion //DisplayMemberPath

		#region DisplayValueSource

		/// <summary>
		/// Gets or sets how the data value is to be displayed.
		/// </summary>
		/// <seealso cref="DisplayValueSourceProperty"/>
		[Bindable(true)]
		[TypeConverter(typeof(NullableConverter<DisplayValueSource>))]
		public DisplayValueSource? DisplayValueSource
		{
			get
			{
				return (DisplayValueSource?)this.GetValue(DisplayValueSourceProperty);
			}
			set
			{
				this.SetValue(DisplayValueSourceProperty, value);
			}
		}

		#endregion //DisplayValueSource		
    
		#region DropDownButtonDisplayMode

		/// <summary>
		/// Gets or sets the visibility of the DropDown button in XamComboEditor.
		/// </summary>
		/// <seealso cref="DropDownButtonDisplayModeProperty"/>
		[Bindable(true)]
		[TypeConverter(typeof(Infragistics.Windows.Helpers.NullableConverter<DropDownButtonDisplayMode>))]
		public DropDownButtonDisplayMode? DropDownButtonDisplayMode
		{
			get
			{
				return (DropDownButtonDisplayMode?)this.GetValue(DropDownButtonDisplayModeProperty);
			}
			set
			{
				this.SetValue(DropDownButtonDisplayModeProperty, value);
			}
		}

		#endregion //DropDownButtonDisplayMode

		#region DropDownButtonStyle
		/// <summary>
		/// <see cref="ToggleButton.Style"/> that will be applied to the ToggleButton.
		/// </summary>
		[Bindable(true)]
		public Style DropDownButtonStyle
		{
			get
			{
				return (Style)this.GetValue(DropDownButtonStyleProperty);
			}
			set
			{
				this.SetValue(DropDownButtonStyleProperty, value);
			}
		} 
		#endregion //DropDownButtonStyle

		#region DropDownResizeMode

		/// <summary>
		/// Gets or sets how the dropdown may be resized by the user.
		/// </summary>
		/// <seealso cref="DropDownResizeModeProperty"/>
		[Bindable(true)]
		[TypeConverter(typeof(Infragistics.Windows.Helpers.NullableConverter<Infragistics.Windows.Controls.PopupResizeMode>))]
		public Infragistics.Windows.Controls.PopupResizeMode? DropDownResizeMode
		{
			get
			{
				return (Infragistics.Windows.Controls.PopupResizeMode?)this.GetValue(DropDownResizeModeProperty);
			}
			set
			{
				this.SetValue(DropDownResizeModeProperty, value);
			}
		}
		#endregion //DropDownResizeMode	
    
		#region IsEditable

		/// <summary>
		/// Gets or sets whether or not the value can be edited.
		/// </summary>
		[TypeConverter(typeof(NullableBoolConverter))]
		public bool? IsEditable
		{
			get
			{
				return (bool?)this.GetValue(IsEditableProperty);
			}
			set
			{
				this.SetValue(IsEditableProperty, value);
			}
		}

		#endregion //IsEditable

		#region ItemsSource

		/// <summary>
		/// Gets or sets an enumerable object that will
		/// supply the selection items available in the editor drop down.
		/// </summary>
		/// <seealso cref="ItemsSourceProperty"/>
		/// <seealso cref="ValuePathProperty"/>
		/// <seealso cref="DisplayMemberPathProperty"/>
		[Bindable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IEnumerable ItemsSource
		{
			get
			{
				// The collection is hidden from designer serialization but stays bindable. It is
				// normally supplied by binding or code rather than written out.
				return (IEnumerable)this.GetValue(ItemsSourceProperty);
			}
			set
			{
				this.SetValue(ItemsSourceProperty, value);
			}
		}

		#endregion //ItemsSource

		#region LimitToList

		/// <summary>
		/// Gets or sets if a valid selection is required.
		/// </summary>
		/// <seealso cref="LimitToListProperty"/>
		[TypeConverter(typeof(NullableBoolConverter))]
		public bool? LimitToList
		{
			get
			{
				return (bool?)this.GetValue(LimitToListProperty);
			}
			set
			{
				this.SetValue(LimitToListProperty, value);
			}
		}

		#endregion //LimitToList	

    
		#region MaxDropDownHeight

		/// <summary>
		/// Gets or sets the maximum height the drop down portion may reach.
		/// </summary>
		/// <value>The value must be a <see cref="System.Double"/> that is zero or greater that specifies the largest possible drop down height.</value>
		/// <exception cref="System.ArgumentException">Is thrown if a value less than zero is specified.</exception>
		/// <seealso cref="MaxDropDownHeightProperty"/>  
		[Bindable(true)]
		[TypeConverter(typeof(NullableConverter<double>))]
		public double? MaxDropDownHeight
		{
			get
			{
				// Returns null while unset, so callers need HasValue before reading a height.
				return (double?)this.GetValue(MaxDropDownHeightProperty);
			}
			set
			{
				this.SetValue(MaxDropDownHeightProperty, value);
			}
		}
		#endregion //MaxDropDownHeight	
    
		#region MaxDropDownWidth

		/// <summary>
		/// Gets or sets the maximum width the drop down may reach.
		/// </summary>
		/// <value>The value must be a <see cref="System.Double"/> that is zero or greater that specifies the largest possible drop down width.</value>
		/// <exception cref="System.ArgumentException">Is thrown if a value less than zero is specified.</exception>
		/// <seealso cref="MaxDropDownWidthProperty"/>
		[Bindable(true)]
		[TypeConverter(typeof(NullableConverter<double>))]
		public double? MaxDropDownWidth
		{
			get
			{
				return (double?)this.GetValue(MaxDropDownWidthProperty);
			}
			set
			{
				this.SetValue(MaxDropDownWidthProperty, value);
			}
		}
		#endregion //MaxDropDownWidth	
    
		#region MinDropDownWidth

		/// <summary>
		/// Gets or sets the minimum width the drop down may be.
		/// </summary>
		/// <seealso cref="MinDropDownWidthProperty"/>
		[Bindable(true)]
		[TypeConverter(typeof(NullableConverter<double>))]
		public double? MinDropDownWidth
		{
			get
			{
				return (double?)this.GetValue(MinDropDownWidthProperty);
			}
			set
			{
				this.SetValue(MinDropDownWidthProperty, value);
			}
		}
		#endregion //MinDropDownWidth	
    
		#region PreDropDownAreaTemplate

		/// <summary>
		/// Gets or sets the DataTemplate which is used to create the content that is displayed in the XamComboEditor drop down before the Combo content.
		/// </summary>
		/// <seealso cref="PreDropDownAreaTemplateProperty"/>
		/// <seealso cref="PostDropDownAreaTemplate"/>
		public DataTemplate PreDropDownAreaTemplate
		{
			get
			{
				return (DataTemplate)this.GetValue(PreDropDownAreaTemplateProperty);
			}
			set
			{
				this.SetValue(PreDropDownAreaTemplateProperty, value);
			}
		}	

		#endregion //PreDropDownAreaTemplate	

		#region PostDropDownAreaTemplate

		/// <summary>
		/// Gets or sets the DataTemplate which is used to create the content that is displayed in the XamComboEditor drop down after the Combo content.
		/// </summary>
		/// <seealso cref="PostDropDownAreaTemplateProperty"/>
		/// <seealso cref="PreDropDownAreaTemplate"/>
		public DataTemplate PostDropDownAreaTemplate
		{
			get
			{
				return (DataTemplate)this.GetValue(PostDropDownAreaTemplateProperty);
			}
			set
			{
				this.SetValue(PostDropDownAreaTemplateProperty, value);
			}
		}	

		#endregion //PostDropDownAreaTemplate	

		#region ValuePath

		/// <summary>
		/// Gets or sets the path to the value of a selected item.
		/// </summary>
		/// <seealso cref="ValuePathProperty"/>
		/// <seealso cref="DisplayMemberPathProperty"/>
		/// <seealso cref="DisplayValueSourceProperty"/>
		/// <seealso cref="ItemsSourceProperty"/>
		/// <seealso cref="LimitToListProperty"/>
		[Bindable(true)]
		public string ValuePath
		{
			get
			{
				return (string) this.GetValue(ValuePathProperty);
			}
			set
			{
				this.SetValue(ValuePathProperty, value);
			}
		}
		#endregion //ValuePath	

		#endregion //Public Properties

		#region Constructor

		/// <summary>
		/// Initializes a new <see cref="ComboBoxField"/>
		/// </summary>
		public ComboBoxField() : base() { }

		#endregion //Constructor
	}

	#endregion //ComboBoxField Class
}
