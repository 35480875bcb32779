// Stand-in for the maker's editors library (Infragistics.Windows.Editors): a small working replacement written from this project's callers.
using System;
using System.Globalization;
using System.Windows.Data;

namespace Infragistics.Windows.Editors.Internal
{
	#region EditorTextConverter

	/// <summary>
	/// The converter an editor uses when none is set: it asks the editor (passed as the converter parameter) for its own
	/// conversion of the value to edit text or, for the display text converter, to display text, and back.
	/// </summary>
	internal sealed class EditorTextConverter : IValueConverter
	{
		#region Member Variables

		internal static readonly EditorTextConverter EditText = new EditorTextConverter(false);
		internal static readonly EditorTextConverter DisplayText = new EditorTextConverter(true);

		private readonly bool _isDisplayText;

		#endregion //Member Variables

		#region Constructor

		private EditorTextConverter(bool isDisplayText)
		{
			this._isDisplayText = isDisplayText;
		}

		#endregion //Constructor

		#region IValueConverter

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			ValueEditor editor = parameter as ValueEditor;

			if (editor == null)
				return ValueConversionHelper.ToText(value, null, culture);

			TextEditorBase textEditor = editor as TextEditorBase;

			if (this._isDisplayText && textEditor != null)
				return textEditor.ValueToDisplayText(value, culture);

			return editor.ValueToEditText(value, culture);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			ValueEditor editor = parameter as ValueEditor;
			string text = value as string;

			if (editor == null)
			{
				object result;
				Exception error;

				if (!ValueConversionHelper.TryConvert(value, targetType, culture, null, out result, out error))
					throw error;

				return result;
			}

			TextEditorBase textEditor = editor as TextEditorBase;

			if (this._isDisplayText && textEditor != null)
				return textEditor.DisplayTextToValue(text, targetType, culture);

			return editor.EditTextToValue(text, targetType, culture);
		}

		#endregion //IValueConverter
	}

	#endregion //EditorTextConverter
}
