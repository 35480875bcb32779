using System;
using System.Windows;
using System.Windows.Data;
using Infragistics.Windows.Editors;

namespace Infragistics.Windows.DataPresenter
{
	#region TextFieldBase Class

	/// <summary>
	/// Base of the <see cref="Field"/> classes whose values are shown as text by a <see cref="TextEditorBase"/> derived editor
	/// (<see cref="TextField"/>, <see cref="MaskedTextField"/>, <see cref="ComboBoxField"/> ...). It exposes the text editor
	/// properties that the field passes on to the editors of its cells.
	/// </summary>
	/// <seealso cref="TextField"/>
	/// <seealso cref="MaskedTextField"/>
	public abstract class TextFieldBase : Field
	{
		#region Constructor

		/// <summary>
		/// Initializes a new <see cref="TextFieldBase"/>
		/// </summary>
		protected TextFieldBase()
		{
		}

		#endregion //Constructor

		#region Properties

		#region NullText

		/// <summary>
		/// Identifies the <see cref="NullText"/> dependency property
		/// </summary>
		public static readonly DependencyProperty NullTextProperty = TextEditorBase.NullTextProperty.AddOwner(typeof(TextFieldBase),
			new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnNullTextChanged)));

		private static void OnNullTextChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			Field.OnEditorPropChangedCallback(target as Field, Field.EditorPropId.NullText, e.NewValue);
		}

		/// <summary>
		/// Gets or sets the text shown in the cells of the field when they have no value (null or DBNull).
		/// </summary>
		/// <seealso cref="NullTextProperty"/>
		/// <seealso cref="TextEditorBase.NullText"/>
		public string NullText
		{
			get { return (string)this.GetValue(TextFieldBase.NullTextProperty); }
			set { this.SetValue(TextFieldBase.NullTextProperty, value); }
		}

		#endregion //NullText

		#region ValueToDisplayTextConverter

		/// <summary>
		/// Identifies the <see cref="ValueToDisplayTextConverter"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ValueToDisplayTextConverterProperty = TextEditorBase.ValueToDisplayTextConverterProperty.AddOwner(typeof(TextFieldBase),
			new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnValueToDisplayTextConverterChanged)));

		private static void OnValueToDisplayTextConverterChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			Field.OnEditorPropChangedCallback(target as Field, Field.EditorPropId.ValueToDisplayTextConverter, e.NewValue);
		}

		/// <summary>
		/// Gets or sets the converter between the cell value and the text shown in the cells when they are not in edit mode.
		/// </summary>
		/// <seealso cref="ValueToDisplayTextConverterProperty"/>
		/// <seealso cref="TextEditorBase.ValueToDisplayTextConverter"/>
		public IValueConverter ValueToDisplayTextConverter
		{
			get { return (IValueConverter)this.GetValue(TextFieldBase.ValueToDisplayTextConverterProperty); }
			set { this.SetValue(TextFieldBase.ValueToDisplayTextConverterProperty, value); }
		}

		#endregion //ValueToDisplayTextConverter

		#endregion //Properties
	}

	#endregion //TextFieldBase Class
}
