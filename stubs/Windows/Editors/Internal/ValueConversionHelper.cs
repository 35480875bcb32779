// Stand-in for the maker's editors library (Infragistics.Windows.Editors): a small working replacement written from this project's callers.
using System;
using System.ComponentModel;
using System.Globalization;

namespace Infragistics.Windows.Editors.Internal
{
	#region ValueConversionHelper

	/// <summary>
	/// Converts values to and from text and between types for the editors (see <see cref="ValueEditor.ConvertValueToText"/>,
	/// <see cref="ValueEditor.ConvertTextToValue"/> and <see cref="ValueConstraint.Validate"/>).
	/// </summary>
	public static class ValueConversionHelper
	{
		#region IsNullOrEmpty

		/// <summary>
		/// Returns true for null, DBNull and the empty string.
		/// </summary>
		public static bool IsNullOrEmpty(object value)
		{
			return value == null || value is DBNull || (value is string && ((string)value).Length == 0);
		}

		#endregion //IsNullOrEmpty

		#region GetCulture

		/// <summary>
		/// Returns the culture the format provider stands for: the provider itself if it is a culture, else the current culture.
		/// </summary>
		public static CultureInfo GetCulture(IFormatProvider provider)
		{
			return provider as CultureInfo ?? CultureInfo.CurrentCulture;
		}

		#endregion //GetCulture

		#region ToText

		/// <summary>
		/// Returns the text of a value: formatted with the format and provider when it is formattable, empty for null or DBNull.
		/// </summary>
		public static string ToText(object value, string format, IFormatProvider provider)
		{
			if (value == null || value is DBNull)
				return string.Empty;

			if (value is string)
				return (string)value;

			if (provider == null)
				provider = CultureInfo.CurrentCulture;

			IFormattable formattable = value as IFormattable;
			if (formattable != null)
				return formattable.ToString(string.IsNullOrEmpty(format) ? null : format, provider);

			TypeConverter converter = TypeDescriptor.GetConverter(value.GetType());
			if (converter != null && converter.CanConvertTo(typeof(string)))
				return converter.ConvertToString(null, GetCulture(provider), value);

			return value.ToString();
		}

		#endregion //ToText

		#region TryConvert

		/// <summary>
		/// Converts a value (typically the text a user entered) to the target type, parsing text with the format and
		/// provider. Null, DBNull and empty text convert to null (DBNull stays). Returns false and the error if it can't.
		/// </summary>
		public static bool TryConvert(object value, Type targetType, IFormatProvider provider, string format, out object result, out Exception error)
		{
			result = null;
			error = null;

			if (targetType == null || targetType == typeof(object))
			{
				result = value;
				return true;
			}

			if (targetType == typeof(string) && value is string)
			{
				result = value;
				return true;
			}

			if (IsNullOrEmpty(value))
			{
				result = value is DBNull ? value : null;
				return true;
			}

			Type type = Infragistics.CoreUtilities.GetUnderlyingType(targetType);

			if (type.IsInstanceOfType(value))
			{
				result = value;
				return true;
			}

			if (provider == null)
				provider = CultureInfo.CurrentCulture;

			try
			{
				result = ConvertHelper(value, type, provider, format);
				return true;
			}
			catch (Exception e)
			{
				if (e is OutOfMemoryException || e is StackOverflowException)
					throw;

				result = null;
				error = e;
				return false;
			}
		}

		private static object ConvertHelper(object value, Type type, IFormatProvider provider, string format)
		{
			string text = value as string;

			if (type == typeof(string))
				return ToText(value, format, provider);

			if (text != null)
			{
				text = text.Trim();

				if (type == typeof(DateTime))
				{
					DateTime date;
					if (!string.IsNullOrEmpty(format) && DateTime.TryParseExact(text, format, provider, DateTimeStyles.AllowWhiteSpaces, out date))
						return date;

					return DateTime.Parse(text, provider, DateTimeStyles.AllowWhiteSpaces);
				}

				if (type == typeof(DateTimeOffset))
					return DateTimeOffset.Parse(text, provider);

				if (type == typeof(TimeSpan))
					return TimeSpan.Parse(text, provider);

				if (type.IsEnum)
					return Enum.Parse(type, text, true);

				if (type == typeof(Guid))
					return new Guid(text);

				if (type == typeof(bool))
				{
					if (text == "1")
						return true;

					if (text == "0")
						return false;

					return bool.Parse(text);
				}

				if (type == typeof(char))
				{
					if (text.Length != 1)
						throw new FormatException(string.Format("'{0}' is not a single character.", text));

					return text[0];
				}

				if (Infragistics.Windows.Utilities.IsNumericType(type))
				{
					NumberStyles styles = NumberStyles.Any;

					if (type == typeof(double) || type == typeof(float))
						return Convert.ChangeType(double.Parse(text, styles, provider), type, provider);

					// decimal keeps every digit of the integral types
					decimal number = decimal.Parse(text, styles, provider);

					if (type != typeof(decimal) && number != decimal.Truncate(number))
						throw new FormatException(string.Format("'{0}' is not a whole number.", text));

					return Convert.ChangeType(number, type, provider);
				}

				TypeConverter fromText = TypeDescriptor.GetConverter(type);
				if (fromText != null && fromText.CanConvertFrom(typeof(string)))
					return fromText.ConvertFrom(null, GetCulture(provider), text);

				throw new FormatException(string.Format("'{0}' can't be converted to {1}.", text, type.Name));
			}

			if (type.IsEnum)
			{
				if (value is IConvertible)
					return Enum.ToObject(type, value);
			}

			if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(type))
				return Convert.ChangeType(value, type, provider);

			TypeConverter to = TypeDescriptor.GetConverter(value.GetType());
			if (to != null && to.CanConvertTo(type))
				return to.ConvertTo(null, GetCulture(provider), value, type);

			TypeConverter from = TypeDescriptor.GetConverter(type);
			if (from != null && from.CanConvertFrom(value.GetType()))
				return from.ConvertFrom(null, GetCulture(provider), value);

			throw new InvalidCastException(string.Format("A {0} can't be converted to {1}.", value.GetType().Name, type.Name));
		}

		#endregion //TryConvert

		#region Compare

		/// <summary>
		/// Compares two values of the same kind (after converting the second one to the first one's type).
		/// </summary>
		public static int Compare(object x, object y, IFormatProvider provider)
		{
			if (x == null || x is DBNull)
				return y == null || y is DBNull ? 0 : -1;

			if (y == null || y is DBNull)
				return 1;

			if (x.GetType() != y.GetType())
			{
				object converted;
				Exception error;
				if (TryConvert(y, x.GetType(), provider, null, out converted, out error) && converted != null)
					y = converted;
			}

			IComparable comparable = x as IComparable;
			if (comparable != null && x.GetType() == y.GetType())
				return comparable.CompareTo(y);

			return string.Compare(ToText(x, null, provider), ToText(y, null, provider), StringComparison.CurrentCulture);
		}

		#endregion //Compare
	}

	#endregion //ValueConversionHelper
}
