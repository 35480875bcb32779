// Stand-in for the maker's editors library (Infragistics.Windows.Editors): a small working replacement written from this project's callers.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Infragistics.Windows.Editors.Internal;

namespace Infragistics.Windows.Editors
{
	#region TextEditorBase

	/// <summary>
	/// Base of the editors that show their value as text: besides the edit <see cref="ValueEditor.Text"/> they have a
	/// <see cref="DisplayText"/> shown outside edit mode, made by <see cref="ValueToDisplayTextConverter"/> (or the editor's own
	/// conversion) and <see cref="NullText"/> for no value.
	/// </summary>
	public abstract class TextEditorBase : ValueEditor
	{
		#region Constructor

		/// <summary>
		/// Initializes the editor.
		/// </summary>
		protected TextEditorBase()
		{
		}

		#endregion //Constructor

		#region Properties

		#region DisplayText

		private static readonly DependencyPropertyKey DisplayTextPropertyKey = DependencyProperty.RegisterReadOnly("DisplayText",
			typeof(string), typeof(TextEditorBase), new FrameworkPropertyMetadata(string.Empty));

		/// <summary>
		/// Identifies the read-only <see cref="DisplayText"/> dependency property
		/// </summary>
		public static readonly DependencyProperty DisplayTextProperty = DisplayTextPropertyKey.DependencyProperty;

		/// <summary>
		/// The text shown for the value outside edit mode.
		/// </summary>
		public string DisplayText
		{
			get { return (string)this.GetValue(TextEditorBase.DisplayTextProperty); }
		}

		#endregion //DisplayText

		#region NullText

		/// <summary>
		/// Identifies the <see cref="NullText"/> dependency property
		/// </summary>
		public static readonly DependencyProperty NullTextProperty = DependencyProperty.Register("NullText",
			typeof(string), typeof(TextEditorBase), new FrameworkPropertyMetadata(string.Empty, new PropertyChangedCallback(TextEditorBase.OnDisplayPropertyChanged)));

		/// <summary>
		/// The text shown outside edit mode when there is no value (null or DBNull).
		/// </summary>
		public string NullText
		{
			get { return (string)this.GetValue(TextEditorBase.NullTextProperty); }
			set { this.SetValue(TextEditorBase.NullTextProperty, value); }
		}

		#endregion //NullText

		#region ValueToDisplayTextConverter

		/// <summary>
		/// Identifies the <see cref="ValueToDisplayTextConverter"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ValueToDisplayTextConverterProperty = DependencyProperty.Register("ValueToDisplayTextConverter",
			typeof(IValueConverter), typeof(TextEditorBase), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(TextEditorBase.OnDisplayPropertyChanged)));

		/// <summary>
		/// Converts the value to the display text (and display text back to a value); null for the editor's own conversion.
		/// The converter gets the editor as its parameter.
		/// </summary>
		public IValueConverter ValueToDisplayTextConverter
		{
			get { return (IValueConverter)this.GetValue(TextEditorBase.ValueToDisplayTextConverterProperty); }
			set { this.SetValue(TextEditorBase.ValueToDisplayTextConverterProperty, value); }
		}

		/// <summary>
		/// The display converter in use: <see cref="ValueToDisplayTextConverter"/> if set, else the editor's own conversion.
		/// </summary>
		public IValueConverter ValueToDisplayTextConverterResolved
		{
			get { return this.ValueToDisplayTextConverter ?? EditorTextConverter.DisplayText; }
		}

		#endregion //ValueToDisplayTextConverter

		#endregion //Properties

		#region Methods

		#region ConvertValueToDisplayText

		/// <summary>
		/// Converts a value to its display text through <see cref="ValueToDisplayTextConverterResolved"/>; returns false and the error if it can't.
		/// </summary>
		public bool ConvertValueToDisplayText(object value, ref string displayText, out Exception error)
		{
			return this.ConvertToText(this.ValueToDisplayTextConverterResolved, value, ref displayText, out error);
		}

		#endregion //ConvertValueToDisplayText

		#region ConvertDisplayTextToValue

		/// <summary>
		/// Converts display text to a value of <see cref="ValueEditor.ValueType"/> through <see cref="ValueToDisplayTextConverterResolved"/>;
		/// returns false and the error if it can't.
		/// </summary>
		public bool ConvertDisplayTextToValue(string displayText, out object value, out Exception error)
		{
			return this.ConvertFromText(this.ValueToDisplayTextConverterResolved, displayText, out value, out error);
		}

		#endregion //ConvertDisplayTextToValue

		#region ValueToDisplayText / DisplayTextToValue

		/// <summary>
		/// The editor's own conversion of a value to display text: <see cref="NullText"/> for no value, else the edit text.
		/// </summary>
		internal virtual string ValueToDisplayText(object value, CultureInfo culture)
		{
			if (value == null || value is DBNull)
				return this.NullText ?? string.Empty;

			return this.ValueToEditText(value, culture);
		}

		/// <summary>
		/// The editor's own conversion of display text to a value: no value for empty text or <see cref="NullText"/>.
		/// </summary>
		internal virtual object DisplayTextToValue(string displayText, Type targetType, CultureInfo culture)
		{
			if (string.IsNullOrEmpty(displayText) || displayText == this.NullText)
				return null;

			return this.EditTextToValue(displayText, targetType, culture);
		}

		#endregion //ValueToDisplayText / DisplayTextToValue

		#region UpdateDisplayText

		/// <summary>
		/// Recomputes <see cref="DisplayText"/> from the value.
		/// </summary>
		internal void UpdateDisplayText()
		{
			string displayText = null;
			Exception error;

			if (!this.ConvertValueToDisplayText(this.Value, ref displayText, out error))
				displayText = this.Text;

			this.SetValue(DisplayTextPropertyKey, displayText ?? string.Empty);
		}

		private static void OnDisplayPropertyChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
		{
			((TextEditorBase)target).UpdateDisplayText();
		}

		/// <summary>
		/// Keeps <see cref="DisplayText"/> in step with the value.
		/// </summary>
		protected override void OnValueChanged(object oldValue, object newValue)
		{
			base.OnValueChanged(oldValue, newValue);

			this.UpdateDisplayText();
		}

		internal override void OnConversionInputsChanged()
		{
			base.OnConversionInputsChanged();

			this.UpdateDisplayText();
		}

		#endregion //UpdateDisplayText

		#endregion //Methods
	}

	#endregion //TextEditorBase
}
