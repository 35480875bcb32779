using System;

using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Markup;

using Infragistics.Windows.Helpers;
using Infragistics.Windows.Editors;
using System.Windows.Controls.Primitives;

using Infragistics.Windows.DataPresenter.Internal;


namespace Infragistics.Windows.DataPresenter
{
	#region DateTimeField Class

	/// <summary>
	/// A <see cref="Field"/> that is displayed using a date/time editor and whose value must be of a date/time format.
	/// </summary>
	/// <remarks>
	/// <para class="body">By default, this field will use a feature-rich <see cref="XamDateTimeEditor"/> as its <see cref="Field.Editor"/>.</para>
	/// </remarks>
	[StyleTypedPropertyAttribute(Property = "DropDownButtonStyle", StyleTargetType = typeof(ToggleButton))]
	public class DateTimeField : MaskedTextField
	{
		#region Private Members

		#region AllowDropDownProperty

		/// <summary>
		/// Identifies the <see cref="AllowDropDown"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty AllowDropDownProperty = DependencyProperty.Register("AllowDropDown",
			typeof(bool?), typeof(DateTimeField), new FrameworkPropertyMetadata(null,
				new PropertyChangedCallback(OnAllowDropDownChanged)));

		/// <summary>
		/// Forwards AllowDropDown. WPF calls this only on a change of effective value, so the null
		/// default is never sent; per the property remarks, false keeps the drop-down collapsed.
		/// </summary>
		private static void OnAllowDropDownChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			Field.OnEditorPropChangedCallback(target as Field, EditorPropId.AllowDropDown, e.NewValue);
		}

		#endregion //AllowDropDownProperty

		#region DropDownButtonDisplayModeProperty

		/// <summary>
		/// Identifies the <see cref="DropDownButtonDisplayMode"/> dependency property
		/// </summary>
		public static readonly DependencyProperty DropDownButtonDisplayModeProperty = ComboBoxField.DropDownButtonDisplayModeProperty.AddOwner(
			typeof(DateTimeField), new FrameworkPropertyMetadata(null,
				new PropertyChangedCallback(OnDropDownButtonDisplayModeChanged)));

		/// <summary>
		/// The property identity is ComboBoxField's, so one property serves both classes. Reading
		/// ComboBoxField.DropDownButtonDisplayModeProperty in the initializer runs ComboBoxField's
		/// static setup first. This type's metadata supplies its own callback, so changes on a
		/// DateTimeField are forwarded here.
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
		public static readonly DependencyProperty DropDownButtonStyleProperty = ComboBoxField.DropDownButtonStyleProperty.AddOwner(
			typeof(DateTimeField),
			new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnDropDownButtonStyleChanged)));

		/// <summary>
		/// Through ComboBoxField, this is ultimately XamComboEditor's DropDownButtonStyleProperty.
		/// The StyleTypedProperty attribute on the class declares that the style targets
		/// ToggleButton.
		/// </summary>
		private static void OnDropDownButtonStyleChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			Field.OnEditorPropChangedCallback(target as Field, EditorPropId.DropDownButtonStyle, e.NewValue);
		}

		#endregion //DropDownButtonStyleProperty	

		#region EraDisplayMode

		/// <summary>
		/// Identifies the <see cref="EraDisplayMode"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty EraDisplayModeProperty = DependencyProperty.Register("EraDisplayMode",
			typeof(EraDisplayMode?), typeof(DateTimeField), new FrameworkPropertyMetadata(null,
				new PropertyChangedCallback(OnEraDisplayModeChanged)));

		/// <summary>
		/// Forwards EraDisplayMode. A null assigned after a value is forwarded too, but the null
		/// default itself is never sent.
		/// </summary>
		private static void OnEraDisplayModeChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			Field.OnEditorPropChangedCallback(target as Field, EditorPropId.EraDisplayMode, e.NewValue);
		}

		#endregion //EraDisplayMode	

		#endregion //Private Members

		#region Base Class Overrides

		#region DefaultEditorType

		/// <summary>
		/// Returns <see cref="XamDateTimeEditor"/>.
		/// </summary>
		protected override Type DefaultEditorType
		{
			// Overrides the editor that MaskedTextField would otherwise supply with the date/time
			// editor.
			get { return typeof(XamDateTimeEditor); }
			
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
			// Keeps enumerable cell values of this field unexpanded by default. Fields already in
			// the FieldCollection are unaffected.
			get { return false; }
		}

		#endregion //ExpandEnumerablesByDefault 
		  
		#endregion //Base Class Overrides

		#region Public Properties

		#region AllowDropDown
		/// <summary>
		/// Gets or sets whether dropping down the grid is allowed (default: <b>true</b>).
		/// </summary>
		/// <remarks>
		/// <para class="body">When AllowDropDown is False, the DropDown portion of the cell editor will always be collapsed</para>
		/// </remarks>
		/// <seealso cref="AllowDropDownProperty"/>
		[Bindable(true)]
		[TypeConverter(typeof(NullableBoolConverter))]
		public bool? AllowDropDown
		{
			get
			{
				// Null means not set on the field. The remarks describe true as the default
				// behaviour.
				return (bool?)this.GetValue(AllowDropDownProperty);
			}
			set
			{
				this.SetValue(AllowDropDownProperty, value);
			}
		}

		#endregion //AllowDropDown


		#region DropDownButtonDisplayMode

		/// <summary>
		/// Gets or sets the visibility of the drop-down button in the XamDateTimeEditor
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

		#region EraDisplayMode

		/// <summary>
		/// Gets or sets how the era is displayed.
		/// </summary>
		/// <seealso cref="EraDisplayModeProperty"/>
		[Bindable(true)]
		[TypeConverter(typeof(NullableConverter<EraDisplayMode>))]
		public EraDisplayMode? EraDisplayMode
		{
			get
			{
				return (EraDisplayMode?)this.GetValue(EraDisplayModeProperty);
			}
			set
			{
				this.SetValue(EraDisplayModeProperty, value);
			}
		}
		#endregion //EraDisplayMode	
    
		#endregion //Public Properties

		#region Constructor

		/// <summary>
		/// Initializes a new <see cref="DateTimeField"/>
		/// </summary>
		public DateTimeField() : base() { }

		#endregion //Constructor
	}

	#endregion //DateTimeField Class
}
