// Stand-in for the maker's editors library (Infragistics.Windows.Editors): a small working replacement written from this project's callers.
using System;
using System.Globalization;
using System.Windows;

namespace Infragistics.Windows.Editors
{
	#region XamNumericEditor

	/// <summary>
	/// Edits a number (a double by default, see <see cref="ValueEditor.ValueType"/>): text is parsed and formatted with
	/// <see cref="ValueEditor.Format"/> and <see cref="ValueEditor.FormatProvider"/>, or through a numeric
	/// <see cref="XamMaskedEditor.Mask"/> such as "{number:-9.2}"; only characters of a number can be typed; Up and Down spin.
	/// </summary>
	public class XamNumericEditor : XamMaskedEditor
	{
		#region Constructor

		static XamNumericEditor()
		{
			DefaultStyleKeyProperty.OverrideMetadata(typeof(XamNumericEditor), new FrameworkPropertyMetadata(typeof(XamNumericEditor)));
			ValueEditor.ValueTypeProperty.OverrideMetadata(typeof(XamNumericEditor), new FrameworkPropertyMetadata(typeof(double)));
			HorizontalContentAlignmentProperty.OverrideMetadata(typeof(XamNumericEditor), new FrameworkPropertyMetadata(HorizontalAlignment.Right));
		}

		/// <summary>
		/// Creates a numeric editor.
		/// </summary>
		public XamNumericEditor()
		{
		}

		#endregion //Constructor

		#region Methods

		/// <summary>
		/// The number styles text is parsed with.
		/// </summary>
		internal virtual NumberStyles NumberStyles
		{
			get { return NumberStyles.Number | NumberStyles.AllowExponent; }
		}

		internal override object EditTextToValue(string text, Type targetType, CultureInfo culture)
		{
			if (!string.IsNullOrEmpty(this.MaskResolved))
				return base.EditTextToValue(text, targetType, culture);

			if (string.IsNullOrEmpty(text) || text.Trim().Length == 0)
				return null;

			IFormatProvider provider = this.FormatProvider ?? culture;
			Type type = Infragistics.CoreUtilities.GetUnderlyingType(targetType);
			object number;

			if (type == typeof(double) || type == typeof(float))
				number = double.Parse(text, this.NumberStyles, provider);
			else
				number = decimal.Parse(text, this.NumberStyles, provider);

			if (type == null || type == typeof(object))
				return number;

			object result;
			Exception error;
			if (!Internal.ValueConversionHelper.TryConvert(number, targetType, provider, null, out result, out error))
				throw error;

			return result;
		}

		#endregion //Methods
	}

	#endregion //XamNumericEditor
}
